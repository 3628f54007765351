/*
 * Runs the detail screen for one request for proposal and sends it through the approve or decline
 * service. The footer buttons start both paths. Approve copies the shown record into
 * SelectedRFPsForApproval and calls the host service at once. Decline first fetches decline
 * reasons. If reasons exist, the user picks one per record in a decline popup and a selection page
 * before the service call; if none exist, the decline is sent directly. Every service result is
 * shown in an approval popup, and closing that popup after a success returns to the list page and
 * reloads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The base view model supplies the shared state used here, such as IsBusy, the popup
    /// visibility flags, CancelReasons, DeclineReasons and the selection-page members.
    /// </summary>
    public class RFPDetailPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Set from the latest decline-reasons response and sent with every approve or decline
        /// request, so the service knows whether reasons were offered.
        /// </summary>
        bool isDeclineReasonsAvailable = false;
        /// <summary>
        /// Set to true only when a response carries success IDs and never reset, so after one
        /// success every later close of the popup navigates back to the list.
        /// </summary>
        bool isBackToList = false;
        private SOWProposalRequestApprovalData _selectedRFP;
        /// <summary>
        /// The record passed to the constructor; its fields are copied into a new item for each
        /// approve or decline, and its name and ID label the success message.
        /// </summary>
        public SOWProposalRequestApprovalData SelectedRFP
        {
            get { return _selectedRFP; }
            set { SetProperty(ref _selectedRFP, value); }
        }

        private ContentView _approvePopOverConentview = new ContentView();
        /// <summary>
        /// Single host whose Content is swapped between the approval popup, the decline popup and
        /// an empty view, so only one popup shows at a time.
        /// </summary>
        public ContentView ApprovePopOverConentview
        {
            get { return _approvePopOverConentview; }
            set { SetProperty(ref _approvePopOverConentview, value); }
        }
        private DeclineReason _selectedDeclineItem;
        public DeclineReason SelectedDeclineItem
        {
            get
            {
                // Created on first read so callers never get null, and the setter below ignores
                // null for the same reason.
                return this._selectedDeclineItem ?? (this._selectedDeclineItem = new Models.DeclineReason());
            }
            set
            {
                if (value != null)
                    SetProperty(ref this._selectedDeclineItem, value, "SelectedDeclineItem");
            }
        }



        ObservableCollection<SOWProposalRequestApprovalData> _selectedRFPsForApproval;

        /// <summary>
        /// Holds the records of the current action; ApproveOrDeclineRFP clears it before adding one
        /// copy, and closing the popup clears it again.
        /// </summary>
        public ObservableCollection<SOWProposalRequestApprovalData> SelectedRFPsForApproval
        {
            get
            {
                return this._selectedRFPsForApproval ?? (this._selectedRFPsForApproval = new ObservableCollection<SOWProposalRequestApprovalData>());
            }
            set
            {
                SetProperty(ref this._selectedRFPsForApproval, value, "SelectedRFPsForApproval");

            }
        }

        private Grid _footerButtonsContent;
        public Grid FooterButtonsContent
        {
            get
            {
                // Created on first read so bindings never see null; LoadFooterButton replaces it
                // with the built grid.
                return this._footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value, "FooterButtonsContent");
            }
        }


        /// <summary>
        /// Any failure while setting up is logged and swallowed, so the view model can still exist
        /// with an incomplete header or footer.
        /// </summary>
        public RFPDetailPageViewModel(SOWProposalRequestApprovalData selectedRFP)
        {
            try
            {
                SelectedRFP = selectedRFP;
                // Joins two localized resource strings with a space to form the page title.
                DetailPageHeader = "Request_for_Proposal".GetResxNameByValue() + " " + "Details".GetResxNameByValue();
                LoadFooterButton();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private ICommand _selectedItemCommand;

        public ICommand SelectedItemCommand
        {
            get
            {
                // Runs when the user picks a reason on the selection page and writes that reason
                // into the DeclineReason row being edited.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {

                        // If SelectedItem is not a DropDownItem the cast yields null, the next
                        // line throws, the catch logs it, and the page is not popped.
                        SelectedCancelReason = SelectedItem as DropDownItem;
                        // DropDownItem.Value holds the reason ID from the service, so it is
                        // converted to the int the row stores.
                        SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                        SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (arg) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _declineReasonTappedCommand;

        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                // Runs when a row in the decline popup is tapped; the parameter is that row's
                // DeclineReason.
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<DeclineReason>((selectedDeclineItem) =>
                {

                    try
                    {
                        // Holds the tapped row instance itself, so SelectedItemCommand later
                        // writes the chosen reason straight into the row shown in the popup.
                        SelectedDeclineItem = selectedDeclineItem;
                        // Fills the selection page from the reasons loaded by
                        // DeclineRejectReasonList.
                        SelectionList = CancelReasons.ToObservableCollection();
                        TitleName = "Decline_Reason".GetResxNameByValue();
                        // Passes this instance with the page, so the selection works on the list,
                        // title and row set just above.
                        AppNavigationService.NavigateTo<RFPDetailPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (arg) => !IsBusy));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }

        private ICommand _declineProcessPopupCommand;

        public ICommand DeclineProcessPopupCommand
        {
            get
            {
                // Submits the decline popup: copies each row's chosen reason onto the matching
                // decline record, then calls the service with the decline action.
                return _declineProcessPopupCommand ?? (_declineProcessPopupCommand = new Command((obj) =>
                {

                    try
                    {
                        var DeclneList = SelectedRFPsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                        // Rows are matched to records by ID; for example a row with PkID 42
                        // updates the record whose ProposalRequestID is 42, and a record with no
                        // row keeps its earlier reason values.
                        foreach (var dr in DeclineReasons)
                        {
                            foreach (var declineitem in DeclneList)
                            {

                                if (declineitem.ProposalRequestID == dr.PkID)
                                {
                                    declineitem.ReasonsID = dr.ReasonID;
                                    declineitem.ReasonText = dr.Note;
                                }
                            }
                        }
                        // The action ID comes from the enum value here, while the other decline
                        // paths pass the literal 4.
                        CallApproveDeclineServices(DeclneList, (int)ApprovalActionType.Decline, (result) =>
                        {
                            // CallApproveDeclineServices also clears IsBusy in its finally block
                            // after this callback.
                            IsBusy = false;


                            CallApprovePopup(result, "Btn_Decline".GetResxNameByValue(), false, false);
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (arg) => !IsBusy));
            }
            set
            {
                _declineProcessPopupCommand = value;
            }
        }


        private ICommand _closeActionPopupCommand;

        public ICommand CloseActionPopupCommand
        {
            get
            {
                // Closes whichever popup is shown and, after a successful action, returns to the
                // list and asks it to reload.
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
                {

                    try
                    {
                        IsApprovePopupVisible = false;
                        // Clearing here means a later approve or decline starts from an empty
                        // selection.
                        SelectedRFPsForApproval.Clear();
                        ApprovePopOverConentview.Content = new ContentView();
                        if (isBackToList)
                        {

                            // Goes back first so the list page is the current page when it is
                            // looked up by the "rfplistpage" key.
                            AppNavigationService.GoBack();
                            var listPageViewModel = (AppNavigationService.GetCurrentPage("rfplistpage").BindingContext) as RFPListPageViewModel;
                            // The flags are set before LoadApproveRFPs so the reload sees them.
                            listPageViewModel.IsFromFilter = true;
                            listPageViewModel.IsReloadRequired = true;
                            listPageViewModel.LoadApproveRFPs(false);

                        }

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (arg) => !IsBusy));
            }
            set
            {
                _closeActionPopupCommand = value;
            }
        }

        private ICommand _openDeclinePopupCommand;

        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                // Given to the approval popup only when it is built with hasDeclines true; it
                // reloads decline reasons and restarts the decline flow.
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command((obj) =>
                {
                    try
                    {

                        DeclineRejectReasonList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }


                }, (arg) => !IsBusy));
            }
            set
            {
                _openDeclinePopupCommand = value;
            }
        }

        private ICommand _aproveRFPCommand;

        public ICommand ApproveRFPCommand
        {
            get
            {
                return _aproveRFPCommand ?? (_aproveRFPCommand = new Command((obj) =>
                {
                    // The value 3 takes the approve branch of ApproveOrDeclineRFP.
                    ApproveOrDeclineRFP(3);

                }, (arg) => !IsBusy));
            }
            set
            {
                _aproveRFPCommand = value;
            }
        }

        private ICommand _declineRFPCommand;

        public ICommand DeclineRFPCommand
        {
            get
            {
                return _declineRFPCommand ?? (_declineRFPCommand = new Command((obj) =>
                {
                    // Any value other than 3 takes the decline branch; 4 is also the decline
                    // action ID sent by CallDeclineProcessWhenZeroReason.
                    ApproveOrDeclineRFP(4);

                }, (arg) => !IsBusy));
            }
            set
            {
                _declineRFPCommand = value;
            }
        }

        /// <summary>
        /// Builds a one-row, three-column footer: Cancel, Decline, then Approve.
        /// </summary>
        void LoadFooterButton()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnSpacing = 16;

            // Star widths 0.25, 0.25 and 0.50 split the space after spacing in a 1:1:2 ratio; on a
            // 400-unit width, two 16-unit gaps leave 368, giving 92, 92 and 184.
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            FooterButtonsContent.ColumnSpacing = 16;

            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;

            SetCancelButton(0);
            SetDeclineButton(1);
            SetApproveButton(2);

        }

        private void SetCancelButton(int col)
        {
            // Cancel only pops the page and sends nothing to the service.
            var button = new Button()
            {
                Style = ((Style)Application.Current.Resources["formPage_button"]),
                AutomationId= "RFPDetailCancelButton",
                Command = new Command(() => { AppNavigationService.GoBack(); }),
                Text = "Cancel".GetResxNameByValue()
            };
            Grid.SetColumn(button, col);
            FooterButtonsContent.Children.Add(button);
        }

        private void SetDeclineButton(int col)
        {
            // Bound to the cached DeclineRFPCommand, so the button shares the !IsBusy rule of that
            // command.
            var button = new Button()
            {
                Style = ((Style)Application.Current.Resources["formPage_button"]),
                Text = "Btn_Decline".GetResxNameByValue(),
                Command = DeclineRFPCommand,
                AutomationId= "RFPDetailDeclineButton",
                IsEnabled = true
            };
            Grid.SetColumn(button, col);
            FooterButtonsContent.Children.Add(button);

        }

        private void SetApproveButton(int col)
        {
            // Uses the primary style so Approve stands out from the other two buttons.
            var button = new Button
            {
                Text = "Btn_Approve".GetResxNameByValue(),
                Style = ((Style)Application.Current.Resources["formPage_buttonPrimary"]),
                Command = ApproveRFPCommand,
                AutomationId= "RFPDetailApproveButton",
                IsEnabled = true
            };
            Grid.SetColumn(button, col);
            FooterButtonsContent.Children.Add(button);

        }


        /// <summary>
        /// Copies selected fields of SelectedRFP into a fresh record, marks it with the action, and
        /// places it as the only item in SelectedRFPsForApproval.
        /// </summary>
        void ApproveOrDeclineRFP(int actionTypeID)
        {
            try
            {
                // Clears earlier items so the service and the popups see only this record.
                SelectedRFPsForApproval.Clear();
                var approveDeclineRFP = new SOWProposalRequestApprovalData();
                approveDeclineRFP.ApprovalStepID = SelectedRFP.ApprovalStepID;
                approveDeclineRFP.ProposalRequestID = SelectedRFP.ProposalRequestID;
                approveDeclineRFP.Title = SelectedRFP.Title;
                approveDeclineRFP.ReasonsID = SelectedRFP.ReasonsID;
                approveDeclineRFP.ReasonText = SelectedRFP.ReasonText;


                approveDeclineRFP.ProposalRequestName = SelectedRFP.ProposalRequestName;
                approveDeclineRFP.ClientID = SelectedRFP.ClientID;
                approveDeclineRFP.OrgLevelID = SelectedRFP.OrgLevelID;
                approveDeclineRFP.ExpectedStartDate = SelectedRFP.ExpectedStartDate;
                approveDeclineRFP.ExpectedEndDate = SelectedRFP.ExpectedEndDate;

                if (actionTypeID == 3)
                {

                    approveDeclineRFP.SelectedActionType = ApprovalActionType.Approve;
                    SelectedRFPsForApproval.Add(approveDeclineRFP);
                    var approveList = SelectedRFPsForApproval.ToList();
                    // The approve path calls the service at once; the callback shows the result
                    // popup in approve mode.
                    CallApproveDeclineServices(approveList, 3, (result) =>
                    {
                        CallApprovePopup(result, "Btn_Approve".GetResxNameByValue(), false, true);

                    });
                }
                else
                {
                    approveDeclineRFP.SelectedActionType = ApprovalActionType.Decline;
                    SelectedRFPsForApproval.Add(approveDeclineRFP);
                    // The decline path does not call the service yet; it fetches reasons first and
                    // continues from their response.
                    DeclineRejectReasonList();

                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Wraps the host service call for approve or decline; IsBusy is true from the call until
        /// the response callback finishes, and an exception thrown by the caller's callback is
        /// logged rather than raised.
        /// </summary>
        void CallApproveDeclineServices(List<SOWProposalRequestApprovalData> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWRFPResponse> callback)
        {
            try
            {
                IsBusy = true;
                var request = new ApproveOrDeclineSOWRFPRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ActionTypeID = actionTypeID,
                    SOWProposalRequests = approveDeclineList.ToList(),
                    IsDeclineReasonsAvailable = isDeclineReasonsAvailable
                };

                ServiceCaller.CallHostService<ApproveOrDeclineSOWRFPRequest, ApproveOrDeclineSOWRFPResponse>(
                    request, "ApproveOrDeclineSOWRFPRequest", (response) =>
                    {
                        try
                        {
                            callback(response);

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Runs even when the callback throws, so the commands are not left
                            // blocked by IsBusy.
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Builds the result popup from a service response; with no SuccessIDs it lists the result
        /// messages as errors, otherwise it shows one success line for SelectedRFP.
        /// </summary>
        void CallApprovePopup(ApproveOrDeclineSOWRFPResponse response, string title, bool hasDeclines = false, bool IsApproveMessage = true)
        {

            try
            {
                var selectedList = SelectedRFPsForApproval.Where(item => item.SelectedActionType == ((!IsApproveMessage) ? ApprovalActionType.Decline : ApprovalActionType.Approve)).ToList();

                var popUp = new TelnotraApprovalPopup(hasDeclines)
                {
                    HeaderCaption = title
                };
                // Only with hasDeclines does the popup get a command to restart the decline flow.
                if (hasDeclines)
                {
                    popUp.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
                }
                popUp.CloseActionPopupCommand = CloseActionPopupCommand;
                IsApprovePopupVisible = true;
                // Replacing Content removes any decline popup that was shown before.
                ApprovePopOverConentview.Content = popUp;



                List<MessageApprove> messages = new List<MessageApprove>();
                if (string.IsNullOrEmpty(response.SuccessIDs))
                {
                    // With no messages, a single message with no title is added so the error list
                    // is not empty.
                    if (response.ResultMessages.Count > 0)
                    {
                        foreach (var result in response.ResultMessages)
                        {
                            var msg = new MessageApprove();
                            msg.Title = result.Message.ToString();
                            msg.IsSuccess = false;
                            messages.Add(msg);
                        }
                    }
                    else
                    {
                        var msg = new MessageApprove();

                        msg.IsSuccess = false;
                        messages.Add(msg);
                    }
                    popUp.ErrorMessages = messages;
                }
                else
                {
                    // The title has the form name, two dots, ID; for example name Alpha and ID 42
                    // give "Alpha .. 42".
                    var msg = new MessageApprove();
                    msg.PkID = SelectedRFP.ProposalRequestID.ToString();
                    msg.Title = SelectedRFP.ProposalRequestName.ToString() + " .. " + SelectedRFP.ProposalRequestID.ToString();
                    msg.IsSuccess = false;
                    messages.Add(msg);
                    popUp.SuccessMessages = messages;
                    // Marks the success so the next close returns to the list and reloads it.
                    isBackToList = true;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }



        /// <summary>
        /// Builds one DeclineReason row per record marked for decline and shows them in the decline
        /// popup, where each row waits for a reason.
        /// </summary>
        void CallDeclineProcess()
        {
            try
            {
                var declineActionRFPs = SelectedRFPsForApproval
                        .Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                        .ToList();

                if (declineActionRFPs.Any())
                {
                    DeclineReasons = new ObservableCollection<DeclineReason>();
                    foreach (var rfp in declineActionRFPs)
                    {
                        // PkID keeps the record's ID so DeclineProcessPopupCommand can match the
                        // row back to its record; ReasonText starts as a localized placeholder.
                        DeclineReasons.Add(new Models.DeclineReason
                        {
                            PkID = rfp.ProposalRequestID,
                            Title = rfp.ProposalRequestName.ToString() + " .. " + rfp.ProposalRequestID.ToString(),
                            ReasonText = "Select_Reason".GetResxNameByValue(),

                        });
                    }

                    if (DeclineReasons.Any())
                    {
                        IsApprovePopupVisible = true;
                        // The popup's commands wire tapping a row, submitting and closing back to
                        // this view model.
                        var popup = new TelnotraDeclinePopup(true)
                        {
                            DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                            DeclineReasons = DeclineReasons,
                            DeclineProccessCommand = DeclineProcessPopupCommand,
                            CloseActionPopupCommand = CloseActionPopupCommand
                        };
                        ApprovePopOverConentview.Content = popup;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the client's decline reasons and picks the next step from the response: the
        /// reason popup when any exist, or a direct decline when none do.
        /// </summary>
        private void DeclineRejectReasonList()
        {
            try
            {
                IsBusy = true;
                var request = new SOWRFPDeclineReasonsRequest() { ClientID = App.UserSession.CurrentUserInfo.ClientID, LoggedonUser = App.UserSession.LoggedonUser };
                ServiceCaller.CallHostService<SOWRFPDeclineReasonsRequest, SOWRFPDeclineReasonsResponse>(request, "SOWRFPDeclineReasonsRequest", (response) =>
                {
                    try
                    {
                        // Stored for the later approve or decline request as well as for the
                        // branch below.
                        isDeclineReasonsAvailable = response.DeclineReasons.Any();
                        if (isDeclineReasonsAvailable)
                        {
                            // A new list replaces any reasons from an earlier fetch.
                            CancelReasons = new List<DropDownItem>();
                            foreach (var reason in response.DeclineReasons)
                            {
                                CancelReasons.Add(new DropDownItem
                                {
                                    Name = reason.Text,
                                    Value = reason.Value

                                });
                            }
                            // Runs only after CancelReasons is filled, because the rows' tap
                            // command reads it.
                            CallDeclineProcess();
                        }
                        else
                        {
                            CallDeclineProcessWhenZeroReason();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Clears the busy flag set before the request, whether the branch
                        // succeeded or threw.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }
        /// <summary>
        /// Declines every record in SelectedRFPsForApproval with action ID 4 and no reason chosen,
        /// then shows the result in decline mode.
        /// </summary>
        void CallDeclineProcessWhenZeroReason()
        {
            CallApproveDeclineServices(SelectedRFPsForApproval.ToList(), 4, (result) =>
             {
                 CallApprovePopup(result, "Btn_Decline".GetResxNameByValue(), false, false);
             });
        }
    }
}
