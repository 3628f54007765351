using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class RFPListPageViewModel : BaseApproveListViewModel
    {
        #region Fields
        /// <summary>
        /// The is decline rejection reasons available.
        /// </summary>
        private bool isDeclineReasonsAvailable;

        /// <summary>
        ///  The _ selected approve RFP.
        /// </summary>
        private SOWProposalRequestApprovalData _selectedApproveRFP;

        /// <summary>
        /// The View Model list of SowAndProposalApproval
        /// </summary>
        private List<SOWProposalRequestApprovalData> _selectedRFPsForApproval;

        /// <summary>
        /// The ApproveOrDecline RFP Request
        /// </summary>
        private FilterSOWRFPApprovalRequest _rfpApprovalRequest;

        /// <summary>
        /// The ApprovalIds
        /// </summary>
        private ObservableCollection<SOWProposalRequestApprovalData> _rfpApprovals;

        /// <summary>
        /// Temp RFP approvals
        /// </summary>
        private List<SOWProposalRequestApprovalData> _tempRFPApprovals;

        /// <summary>
        /// The _filter RFP list page vm.
        /// </summary>
        private FilterRFPListPageViewModel _filterRFPListPageVM;

        /// <summary>
        /// The SelectedDeclineItem.
        /// </summary>
        private DeclineReason _selectedDeclineItem;

        #region Commands

        /// <summary>
        /// The _selected item command.
        /// </summary>
        private ICommand _selectedItemCommand;

        /// <summary>
        /// The _Filter command.
        /// </summary>
        private ICommand _searchCommand;

        /// <summary>
        /// The _reset command.
        /// </summary>
        private ICommand _resetCommand;

        /// <summary>
        /// The _apply command.
        /// </summary>
        private ICommand _applyCommand;

        /// <summary>
        /// The _ apply action command.
        /// </summary>
        private ICommand _applyActionCommand;

        /// <summary>
        /// The _decline process command.
        /// </summary>
        private ICommand _declineProcessCommand;

        /// <summary>
        /// The _decline reason tapped command.
        /// </summary>
        private ICommand _declineReasonTappedCommand;

        /// <summary>
        /// The _apply action decision command.
        /// </summary>
        private ICommand _applyActionDecisionCommand;

        /// <summary>
        /// The Decline button click command.
        /// </summary>
        private ICommand _openDeclinePopupCommand;

        /// <summary>
        /// The _set decision command.
        /// </summary>
        private ICommand _setDecisionCommand;

        /// <summary>
        /// The CloseActionPopup command.
        /// </summary>
        private ICommand _closeActionPopupCommand;

        /// <summary>
        /// The OpenActionPopup command.
        /// </summary>
        private ICommand _openActionPopupCommand;

        /// <summary>
        /// The _detail page command.
        /// </summary>
        private Command<SOWProposalRequestApprovalData> _detailPageCommand;

        #endregion
        #endregion
        public RFPListPageViewModel()
        {
            try
            {
                DetailPageHeader = "Request_for_Proposal".GetResxNameByValue();

                // Load Initial Page Data.
                IsApprovePopupVisible = false;
                IsVisibleNoRecords = false;
                IsAllSelected = false;
                // The first page is requested as soon as the view model is built.
                LoadApproveRFPs();

                // Load-more fires when the list nears its end, and is disabled while any request
                // is running.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadApproveRFPs(true);
                },
                _ =>
                {
                    return !IsBusy;
                });
            }
            catch (Exception ex)
            {
                // log the exception.
                LoggerService.LogException(ex);
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the SelectedApproveRFP
        /// </summary>
        public SOWProposalRequestApprovalData SelectedApproveRFP
        {
            // Never returns null; an empty object stands in when no row is selected.
            get { return _selectedApproveRFP ?? (_selectedApproveRFP = new SOWProposalRequestApprovalData()); }
            set { SetProperty(ref _selectedApproveRFP, value); }
        }

        /// <summary>
        /// Gets or sets the SelectedRFPsForApproval
        /// </summary>
        public List<SOWProposalRequestApprovalData> SelectedRFPsForApproval
        {
            get { return _selectedRFPsForApproval ?? (_selectedRFPsForApproval = new List<SOWProposalRequestApprovalData>()); }
            set { SetProperty(ref _selectedRFPsForApproval, value); }
        }

        /// <summary>
        /// Gets or sets the RFPApprovalRequest
        /// </summary>
        public FilterSOWRFPApprovalRequest RFPApprovalRequest
        {
            // The same request object is reused and refilled on every load.
            get { return _rfpApprovalRequest ?? (_rfpApprovalRequest = new FilterSOWRFPApprovalRequest()); }

            set { _rfpApprovalRequest = value; }
        }

        /// <summary>
        /// Gets or sets the ApprovalRFPIds
        /// </summary>
        public ObservableCollection<SOWProposalRequestApprovalData> RFPApprovals
        {
            get
            {
                return _rfpApprovals ?? (_rfpApprovals = new ObservableCollection<SOWProposalRequestApprovalData>());
            }

            set
            {
                SetProperty(ref _rfpApprovals, value);
            }
        }
        /// <summary>
        /// Collection to avoid the duplicates.
        /// </summary>
        public List<SOWProposalRequestApprovalData> TempRFPApprovals
        {
            get
            {
                // Holds every distinct row loaded so far; it is the source RFPApprovals is rebuilt
                // from.
                return _tempRFPApprovals ?? (_tempRFPApprovals = new List<SOWProposalRequestApprovalData>());
            }

            set
            {
                _tempRFPApprovals = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter RFP list page vm.
        /// </summary>
        public FilterRFPListPageViewModel FilterRFPListPageVM
        {
            get
            {
                return _filterRFPListPageVM ?? (_filterRFPListPageVM = new FilterRFPListPageViewModel());
            }

            set
            {
                SetProperty(ref _filterRFPListPageVM, value);
            }
        }

        /// <summary>
        /// Gets or sets the decline reason object.
        /// </summary>
        public DeclineReason SelectedDeclineItem
        {
            get { return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason()); }

            set
            {
                // Null is ignored so the getter never has to rebuild an empty row mid-edit.
                if (value != null)
                {
                    SetProperty(ref _selectedDeclineItem, value);
                }
            }
        }

        #endregion
        #region Commands
        /// <summary>
        /// Gets or sets the command that is executed when an item in the list of approve rfps is tapped.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                // Runs when a reason is picked on the selection page: it copies the choice into
                // the decline row being edited, then returns to the popup.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                obj =>
                {
                    try
                    {
                        SelectedCancelReason = SelectedItem as DropDownItem;
                        // SelectedDeclineItem points to the same DeclineReason object held in
                        // DeclineReasons, so writing to it updates that row in place.
                        SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                        SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }

            set
            {
                _selectedItemCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the search RFPs command.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(this, FilterRFPListPageVM);
                    }

                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _searchCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the reset command.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(
                obj =>
                {
                    try
                    {
                        // A new filter view model clears every field at once; the list is not
                        // reloaded until Apply.
                        FilterRFPListPageVM = new FilterRFPListPageViewModel();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _resetCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the apply command.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command(
                obj =>
                {
                    try
                    {
                        var message = string.Empty;

                        // Date and cost ranges are checked only when both ends are filled in; an
                        // invalid range shows the message and keeps the filter page open.
                        if (ValidateFilterRequest(out message))
                        {
                            IsFromFilter = true;
                            // The list is emptied before loading so the early exit in
                            // LoadApproveRFPs does not treat it as fully loaded.
                            RFPApprovals = new ObservableCollection<SOWProposalRequestApprovalData>();
                            LoadApproveRFPs();

                            // Navigate back to the list page.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _applyCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the apply action command.
        /// </summary>
        public ICommand ApplyActionCommand
        {
            get
            {
                return _applyActionCommand ??
                       (_applyActionCommand = new Command<ApprovalActionType>(
                       selectedActionType =>
                       {
                           try
                           {
                               IsActionPopupVisible = false;
                               SelectRFPToPerformAction(selectedActionType);
                           }
                           catch (Exception ex)
                           {
                               // log the exception.
                               LoggerService.LogException(ex);
                           }
                       },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _applyActionCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command that is executed when the decline button is tapped.
        /// </summary>
        public ICommand DeclineProcessCommand
        {
            get
            {
                return _declineProcessCommand ?? (_declineProcessCommand = new Command(
                obj =>
                {
                    try
                    {
                        // Only items marked Decline are sent; approvals were already submitted in
                        // an earlier step.
                        var declinedApprovals =
                            SelectedRFPsForApproval.Where(
                                item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                        // Each reason row is matched to its request by PkID, so an item with no
                        // matching row keeps whatever reason it already had.
                        foreach (var reason in DeclineReasons)
                        {
                            foreach (var declinedApproval in declinedApprovals)
                            {
                                if (declinedApproval.ProposalRequestID == reason.PkID)
                                {
                                    declinedApproval.ReasonsID = reason.ReasonID;
                                    declinedApproval.ReasonText = reason.Note;
                                }
                            }
                        }

                        // The result popup is built with no further decline step and lists only
                        // the declined items.
                        CallApproveDeclineServices(declinedApprovals, (int)ApprovalActionType.Decline, (result) =>
                        {
                            // Cleared before the popup is built so its commands are usable at
                            // once.
                            IsBusy = false;
                            this.CallApprovePopup(result, "Btn_Decline".GetResxNameByValue(), false, false);
                        });

                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }

            set
            {
                _declineProcessCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command is executed when a decline reason is tapped.
        /// </summary>
        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<DeclineReason>(
                selectedDeclineItem =>
                {
                    try
                    {
                        // The tapped row is kept so the later pick on the selection page can write
                        // back to it.
                        this.SelectedDeclineItem = selectedDeclineItem;

                        SelectionList = this.CancelReasons.ToObservableCollection();
                        TitleName = "Decline_Reason".GetResxNameByValue();
                        // Navigate to selection page.
                        AppNavigationService.NavigateTo<RFPListPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command that is executed when the apply action decision button is tapped.
        /// </summary>
        public ICommand ApplyActionDecisionCommand
        {
            get
            {
                return _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command(
                obj =>
                {
                    try
                    {
                        this.PerformApprovesAndDeclines();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _applyActionDecisionCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command that is executed when the open decline popup button is clicked.
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(
                obj =>
                {
                    try
                    {
                        this.DeclineRejectReasonList();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }

            set
            {
                _openDeclinePopupCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the SetDecision Comamnd
        /// </summary>
        public ICommand SetDecisionCommand
        {
            get
            {
                return _setDecisionCommand ??
                       (_setDecisionCommand = new Command<SOWProposalRequestApprovalData>(
                           selectedRFP =>
                           {
                               try
                               {
                                   // Reset the action select ALL checkbox selection
                                   IsAllSelected = false;
                                   // Set the clicked row SOW object.
                                   this.SelectedApproveRFP = selectedRFP;
                                   this.IsActionPopupVisible = true;
                                   ShowActionPopup();
                               }
                               catch (Exception ex)
                               {
                                   // log the exception.
                                   LoggerService.LogException(ex);
                               }
                           }));
            }
            set
            {
                _setDecisionCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the CloseActionPopup Comamnd
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(
                obj =>
                {
                    try
                    {
                        this.IsApprovePopupVisible = false;
                        this.IsActionPopupVisible = false;
                        this.IsVisibleApplyDecision = false;
                        // Closing discards all pending decisions and resets every row to no
                        // action.
                        SelectedRFPsForApproval.Clear();
                        RFPApprovals.Select(
                           c =>
                           {
                               c.SelectedActionType = ApprovalActionType.None;
                               return c;
                           }).ToObservableCollection();
                        // Reload from the first page only after the server acted on something,
                        // since approved or declined items may leave the list.
                        if (IsReloadRequired)
                        {
                            this.IsFromFilter = true;
                            this.LoadApproveRFPs();
                        }

                        // The popover content is replaced with an empty view so the old popup is
                        // no longer shown.
                        ApprovePopOverConentview.Content = new ContentView();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _closeActionPopupCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the OpenActionPopup Comamnd
        /// </summary>
        public ICommand OpenActionPopupCommand
        {
            get
            {
                return _openActionPopupCommand ?? (_openActionPopupCommand = new Command(
                obj =>
                {
                    try
                    {
                        // Set the flag for all is selected
                        IsAllSelected = true;
                        // Bulk mode has no single selected row; the getter will hand back an empty
                        // object if read.
                        SelectedApproveRFP = null;
                        IsActionPopupVisible = true;
                        ShowActionPopup();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _openActionPopupCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command is executed when a rfp is tapped.
        /// </summary>
        public Command<SOWProposalRequestApprovalData> DetailPageNavigationCommand
        {
            get
            {
                return _detailPageCommand ?? (_detailPageCommand = new Command<SOWProposalRequestApprovalData>(
                item =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(
                            new RFPDetailPageViewModel(item));
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _detailPageCommand = value;
            }
        }
        #endregion

        /// <Summary>
        /// Shows the action popup
        /// </Summary>
        private void ShowActionPopup()
        {
            // The popup control is built once and reused; its checkbox state follows IsAllSelected
            // by binding.
            if (this.ActionSelectionPopupContent == null)
            {
                var actionPopup = new TelnotraActionSelectionPopup(useTemplate: false, useRFPs: true);
                actionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, "IsAllSelected");
                actionPopup.ApplyActionCommand = this.ApplyActionCommand;
                var stackLayout = new ContentView { Content = actionPopup };
                stackLayout.VerticalOptions = LayoutOptions.Center;
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.ActionSelectionPopupContent = stackLayout;
            }
        }

        /// <summary>
        /// Selects the approve decline rfp to perform the action
        /// </summary>
        /// <param name="actionType">The selected action type</param>
        private void SelectRFPToPerformAction(ApprovalActionType actionType)
        {
            // Check whether All (CheckBox) is not selected.
            if (!this.IsAllSelected)
            {
                // Set the selected action option
                RFPApprovals.Where(x => x.ProposalRequestID == this.SelectedApproveRFP.ProposalRequestID).Select(
                       c =>
                       {
                           c.SelectedActionType = actionType;
                           return c;
                       }).ToObservableCollection();

                // To check whether the item is already added to the SelectedRFPsForApproval collection based on the RFP ID.
                var approval =
                        SelectedRFPsForApproval.Where(
                            x =>
                            x.ProposalRequestID == this.SelectedApproveRFP.ProposalRequestID).FirstOrDefault();

                // Choosing SelectAction means "no decision", so the row is dropped from the
                // pending set instead of stored.
                if (actionType != ApprovalActionType.None)
                {
                    // If the selected item is already added; if not, just add the item to the 'SelectedRFPsForApproval' collection
                    if (approval == null)
                    {
                        // A new object is stored, not the list row, so pending decisions survive
                        // when the list is rebuilt from the server.
                        SelectedRFPsForApproval.Add(new SOWProposalRequestApprovalData()
                        {
                            SelectedActionType = actionType,
                            ApprovalStepID = this.SelectedApproveRFP.ApprovalStepID,
                            ProposalRequestID = this.SelectedApproveRFP.ProposalRequestID,
                            Title = (this.SelectedApproveRFP.ProposalRequestName.ToString() + " .. " + this.SelectedApproveRFP.ProposalRequestID.ToString()),
                            ReasonsID = this.SelectedApproveRFP.ReasonsID,
                            ReasonText = this.SelectedApproveRFP.ReasonText,
                            ProposalRequestName = this.SelectedApproveRFP.ProposalRequestName,
                            ClientID = this.SelectedApproveRFP.ClientID,
                            OrgLevelID = this.SelectedApproveRFP.OrgLevelID,
                            ExpectedStartDate = this.SelectedApproveRFP.ExpectedStartDate,
                            ExpectedEndDate = this.SelectedApproveRFP.ExpectedEndDate,
                        });
                    }
                    else
                    {
                        // If the selected item already exists in the collection, update the action option.
                        approval.SelectedActionType = actionType;
                    }
                }
                else
                {
                    // Handles to remove the selected item from the SelectedRFPsForApproval collection
                    if (approval != null)
                    {
                        SelectedRFPsForApproval.Remove(approval);
                    }

                    approval = null;
                }
            }
            else
            {
                // If IsAllSelected is selected then option is selected.
                // Set the 'SelectActionType' for all items in the current list.
                RFPApprovals.Select(
                       c =>
                       {
                           c.SelectedActionType = actionType;
                           return c;
                       }).ToObservableCollection();

                // Clear the 'SelectedRFPsForApproval' collection
                SelectedRFPsForApproval.Clear();

                // Loop the ApprovalIds collection and add to the 'SelectedRFPsForApproval' collection
                // if the selected option (actionType param) is not 'SelectAction'
                if (actionType != ApprovalActionType.None)
                {
                    foreach (SOWProposalRequestApprovalData approval in this.RFPApprovals)
                    {
                        SelectedRFPsForApproval.Add(new SOWProposalRequestApprovalData()
                        {
                           ApprovalStepID = approval.ApprovalStepID,
                           ProposalRequestID = approval.ProposalRequestID,
                           SelectedActionType = actionType,
                           Title = (approval.ProposalRequestName + " .. " + approval.ProposalRequestID.ToString()),
                           ReasonsID = approval.ReasonsID,
                           ReasonText = approval.ReasonText,
                           ProposalRequestName = approval.ProposalRequestName,
                           ClientID = approval.ClientID,
                           OrgLevelID = approval.OrgLevelID,
                           ExpectedStartDate = approval.ExpectedStartDate,
                           ExpectedEndDate = approval.ExpectedEndDate,
                        });
                    }
                }

                // The bulk flag is cleared once used, so the next action from a row applies to
                // that row only.
                this.IsAllSelected = false;
            }

            // So the Apply Decision button is visible if at least one approve/decline item is selected.
            IsVisibleApplyDecision = this.SelectedRFPsForApproval.Any();
        }

        /// <summary>
        /// Calls the approve popup to show the approves or declines results
        /// </summary>
        /// <param name="response">The response object</param>
        /// <param name="title">Thetitle for the popover</param>
        /// <param name="hasDeclines">Whether the request has declines</param>
        private void CallApprovePopup(ApproveOrDeclineSOWRFPResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            List<SuccessFailRFP> successItems = new List<SuccessFailRFP>();
            List<SuccessFailRFP> failItems = new List<SuccessFailRFP>();
            successItems = response.SuccessRFPs;
            failItems = response.FailedRFPs;
            // Get the list of done approval or decline list from the 'SelectedRFPsForApproval' collection.
            var approvedDeclinedList = SelectedRFPsForApproval.Where(item => (int)item.SelectedActionType == (hasApprovals ? (int)ApprovalActionType.Approve : (int)ApprovalActionType.Decline)).ToList();

            // Create the control to show the 'Approve' or ' Decline' successful popup
            var approvePopup = new TelnotraApprovalPopup(hasDeclines) { HeaderCaption = title };

            // Only a popup shown after approvals that still have pending declines gets the command
            // that continues into the decline flow.
            if (hasDeclines)
            {
                approvePopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }

            approvePopup.CloseActionPopupCommand = CloseActionPopupCommand;
            this.IsApprovePopupVisible = true;

            ApprovePopOverConentview.Content = approvePopup;

            List<MessageApprove> lstMessages = new List<MessageApprove>();

            // When nothing succeeded and the server sent messages, those messages are shown
            // instead of per-item results.
            if (successItems.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var item in response.ResultMessages)
                {
                    MessageApprove msg = new MessageApprove();
                    msg.Title = item.Message.ToString();
                    msg.IsSuccess = false;

                    lstMessages.Add(msg);
                }
                approvePopup.ErrorMessages = lstMessages;
            }
            else
            {
                // Each submitted item starts as failed and is marked successful only if its ID
                // appears in the success list; a failure entry wins over success because it is
                // applied after and appends the server error to the title.
                foreach (SOWProposalRequestApprovalData approvedItem in approvedDeclinedList)
                {
                    MessageApprove item = new MessageApprove();
                    item.PkID = approvedItem.ProposalRequestID.ToString();
                    item.Title = approvedItem.Title.Replace(",", " .. ");
                    item.IsSuccess = false;
                    foreach (var successItem in successItems)
                    {
                        // Any item in either list means the server acted, so the list must be
                        // reloaded when the popup closes.
                        IsReloadRequired = true;
                        // The server returns IDs as strings, so the local integer ID is converted
                        // before comparing.
                        if (successItem.ProposalRequestID == approvedItem.ProposalRequestID.ToString())
                        {
                            item.IsSuccess = true;
                        }
                    }

                    foreach (var FailItem in failItems)
                    {
                        IsReloadRequired = true;
                        if (FailItem.ProposalRequestID == approvedItem.ProposalRequestID.ToString())
                        {
                            item.IsSuccess = false;
                            item.Title = item.Title + " : " + FailItem.ErrorMessage;
                        }
                    }

                    lstMessages.Add(item);
                }

                approvePopup.SuccessMessages = lstMessages;
            }
        }

        /// <summary>
        /// Calls the approve / reject rfp service
        /// </summary>
        /// <param name="approveDeclineList">The approve / reject rfp list</param>
        /// <param name="actionTypeID">The action type id</param>
        /// <param name="callback">The callback method for the result</param>
        private void CallApproveDeclineServices(List<SOWProposalRequestApprovalData> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWRFPResponse> callback)
        {
            // Set the loading to true
            IsBusy = true;

            // Prepare the request
            var requestParam = new ApproveOrDeclineSOWRFPRequest()
            {
                LoggedonUser = UserSession.LoggedonUser,
                ClientID = UserSession.CurrentUserInfo.ClientID,
                ActionTypeID = actionTypeID,
                SOWProposalRequests = approveDeclineList.ToList(),
                IsDeclineReasonsAvailable = isDeclineReasonsAvailable
            };

            // Call the approve/decline rfp service
            ServiceCaller.CallHostService<ApproveOrDeclineSOWRFPRequest, ApproveOrDeclineSOWRFPResponse>(
                requestParam,
                "ApproveOrDeclineSOWRFPRequest", 
                (r) =>
                {
                    try
                    {
                        callback.Invoke(r);
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // IsBusy is released whether or not the callback throws, so the screen
                        // cannot stay locked after a failed response.
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Performs the approval and decline
        /// </summary>
        private void PerformApprovesAndDeclines()
        {
            try
            {
                // Set here so the approve command cannot run twice while the request is being
                // prepared.
                IsBusy = true;
                if (this.SelectedRFPsForApproval != null && this.SelectedRFPsForApproval.Count > 0)
                {
                    // Get the approved/ declined rfps from the selected items.
                    var approvedList = SelectedRFPsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                    var declinedList = SelectedRFPsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                    // With both approvals and declines pending, approvals go first; the result
                    // popup then offers the decline step, which fetches reasons before declines
                    // are sent.
                    if (approvedList != null && approvedList.Any() && declinedList != null && declinedList.Any())
                    {
                        // To check whether any of approval or decline items are exists if again perform the approve and decline separately.
                        this.CallApproveDeclineServices(approvedList, (int)ApprovalActionType.Approve, (result) =>
                        {
                            try
                            {
                                this.CallApprovePopup(result, "Btn_Approve".GetResxNameByValue(), true);

                            }
                            catch (Exception ex)
                            {
                                // log the exception.
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                IsBusy = false;
                            }
                        });
                    }
                    else if (approvedList != null && approvedList.Count > 0)
                    {
                        // To check whether any of approval or decline items are exists if yes perform the approve and decline separately.
                        this.CallApproveDeclineServices(approvedList, (int)ApprovalActionType.Approve, (result) =>
                        {
                            try
                            {
                                this.CallApprovePopup(result, "Btn_Approve".GetResxNameByValue(), false);
                            }
                            catch (Exception ex)
                            {
                                // log the exception.
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                IsBusy = false;
                            }
                        });
                    }
                    else if (declinedList != null && declinedList.Any())
                    {
                        IsBusy = false;
                        this.DeclineRejectReasonList();
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // log the exception.
                LoggerService.LogException(ex);
            }
        }

        // Shows the declined/rejected Reasons Selection List
        private void DeclineRejectReasonList()
        {
            try
            {
                // IsBusy is set before the request so the popup commands stay disabled until
                // reasons arrive or the call ends.
                IsBusy = true;
                var requestParam = new SOWRFPDeclineReasonsRequest()
                {
                    ClientID = UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = UserSession.LoggedonUser,
                };

                ServiceCaller.CallHostService<SOWRFPDeclineReasonsRequest, SOWRFPDeclineReasonsResponse>(requestParam, "SOWRFPDeclineReasonsRequest", (response) =>
                {
                    try
                    {
                        if (response != null)
                        {
                            // The previous reason list is kept when the server returns none.
                            if (response.DeclineReasons.Any())
                            {
                                CancelReasons = new List<DropDownItem>();
                                foreach (var reason in response.DeclineReasons)
                                {
                                    CancelReasons.Add(new DropDownItem { Name = reason.Text, Value = reason.Value });
                                }
                            }

                            // Recorded for the decline popup and later sent with the decline
                            // request, so the server knows whether reasons were offered.
                            isDeclineReasonsAvailable = response.DeclineReasons.Any();
                        }

                        // The decline popup opens even when the response is null, using whatever
                        // reasons were already loaded.
                        CallDeclineProcess();
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // log the exception.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Calls the decline reason selection process 
        /// </summary>
        private void CallDeclineProcess()
        {
            // To get the collection of rfp's which action is selected as decline.
            var declinedList = SelectedRFPsForApproval.Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();

            if (declinedList.Any())
            {
                // One entry per declined item, linked by PkID to its proposal request ID so
                // DeclineProcessCommand can copy the chosen reason back.
                DeclineReasons = new ObservableCollection<DeclineReason>();

                // Bind the decline reasons with the declined rfp list
                foreach (SOWProposalRequestApprovalData rfp in declinedList)
                {
                    DeclineReasons.Add(new DeclineReason()
                    {
                        PkID = rfp.ProposalRequestID,
                        Title = rfp.Title.ToString(),
                        ReasonText = "Select_Reason".GetResxNameByValue()
                    });
                }

                // Shown only when at least one item is marked for decline; otherwise nothing
                // changes on screen.
                if (DeclineReasons.Any())
                {
                    // Create the decline reason control
                    this.IsApprovePopupVisible = true;
                    var declinePopup = new TelnotraDeclinePopup(isDeclineReasonsAvailable) { DeclineReasons = DeclineReasons, DeclineReasonTappedCommand = this.DeclineReasonTappedCommand, DeclineProccessCommand = this.DeclineProcessCommand, CloseActionPopupCommand = CloseActionPopupCommand };
                    ApprovePopOverConentview.Content = declinePopup;
                }
            }
        }

        /// <summary>
        ///  To load rfp approve and decline items.
        /// </summary>
        public void LoadApproveRFPs(bool isFromLoadMore = false)
        {
            // Every load is refused while another operation holds IsBusy, which also guards
            // against the load-more command firing twice.
            if (this.IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Early exit once every record the server reported is already shown, unless a decision
            // made earlier requires a fresh load; ItemTreshold -1 stops further load-more
            // triggers.
            if (RFPApprovals.Any() && RFPApprovals.Count.Equals(RecordCount) && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // No need to load the activity when the record count reaches the max count.
            if (RFPApprovals.Count <= 0 || RFPApprovals.Count < RecordCount || IsFromFilter)
            {
                // Only a first or filtered load re-enables the threshold trigger; a load-more
                // leaves it as it was.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // prepare the request param.
                RFPApprovalRequest.ContactID = UserSession.LoggedonUser.UserID;
                // A filter load restarts at offset 0; a load-more continues after the rows already
                // shown, so with 20 rows loaded the next page asks for offset 20 and page size 10.
                RFPApprovalRequest.Offset = IsFromFilter ? 0 : RFPApprovals.Count;

                RFPApprovalRequest.PageSize = 10;

                RFPApprovalRequest.LoggedonUser = UserSession.LoggedonUser;

                // For binding filter values.
                if (IsFromFilter)
                {
                    // The filter reset happens here, before the call, and the callback checks
                    // IsFromFilter again; because the flag is cleared here, the callback's branch
                    // only runs if something sets IsFromFilter again while the request is in
                    // flight.
                    SelectedRFPsForApproval.Clear();
                    IsFromFilter = false;
                    TempRFPApprovals = new List<SOWProposalRequestApprovalData>();
                    RFPApprovals = new ObservableCollection<SOWProposalRequestApprovalData>();
                    IsReloadRequired = false;
                }

                // Filter values.
                RFPApprovalRequest.SortColumnName = FilterRFPListPageVM.SortBy;
                RFPApprovalRequest.IsSortInAscendingOrder = FilterRFPListPageVM.IsSortInAscendingOrder;
                // An empty ID filter is sent as 0.
                RFPApprovalRequest.RFPId = !string.IsNullOrEmpty(FilterRFPListPageVM.ID) ? FilterRFPListPageVM.ID.ConvertToInteger() : 0;
                RFPApprovalRequest.RFPName = FilterRFPListPageVM.Name;
                RFPApprovalRequest.PrimaryManager = FilterRFPListPageVM.PrimaryManager;
                RFPApprovalRequest.MinEstimatedBudget = FilterRFPListPageVM.MinEstimatedCost;
                RFPApprovalRequest.MaxEstimatedBudget = FilterRFPListPageVM.MaxEstimatedCost;
                // An empty date filter is sent as DateTime.MinValue; Convert.ToDateTime throws on
                // text it cannot parse, which is caught by the service callback's caller chain
                // only if thrown inside a try, so this runs before the request is sent.
                RFPApprovalRequest.MinStartDate = !string.IsNullOrEmpty(FilterRFPListPageVM.MinStartDate) ? Convert.ToDateTime(FilterRFPListPageVM.MinStartDate) : DateTime.MinValue;
                RFPApprovalRequest.MaxStartDate = !string.IsNullOrEmpty(FilterRFPListPageVM.MaxStartDate) ? Convert.ToDateTime(FilterRFPListPageVM.MaxStartDate) : DateTime.MinValue;
                RFPApprovalRequest.MinEndDate = !string.IsNullOrEmpty(FilterRFPListPageVM.MinEndDate) ? Convert.ToDateTime(FilterRFPListPageVM.MinEndDate) : DateTime.MinValue;
                RFPApprovalRequest.MaxEndDate = !string.IsNullOrEmpty(FilterRFPListPageVM.MaxEndDate) ? Convert.ToDateTime(FilterRFPListPageVM.MaxEndDate) : DateTime.MinValue;

                // call the service.
                ServiceCaller.CallHostService<FilterSOWRFPApprovalRequest, SOWProposalRequestApprovalResponse>(RFPApprovalRequest, "FilterSOWRFPApprovalRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            RecordCount = r.RecordCount;
                            if (IsFromFilter)
                            {
                                IsFromFilter = false;
                                IsReloadRequired = false;
                                SelectedRFPsForApproval.Clear();
                                TempRFPApprovals = new List<SOWProposalRequestApprovalData>();
                                RFPApprovals.Clear();
                                IsVisibleApplyDecision = false;
                            }

                            // Coming back from a detail page, a successful reload also pops that
                            // page off the navigation stack.
                            if (this.IsFromDetail)
                            {
                                this.IsFromDetail = false;
                                this.IsVisibleApplyDecision = false;
                                AppNavigationService.GoBack();
                            }

                            IsVisibleNoRecords = RecordCount == 0;

                            // An empty page means the end of the list, so load-more is turned off;
                            // RecordCount and the no-records flag have already been updated above.
                            if (r.SOWProposalRequests.Count == 0)
                            {
                                // No need to load the activity when the below check is satisfied. 
                                ItemTreshold = -1;
                                return;
                            }

                            foreach (SOWProposalRequestApprovalData rfp in r.SOWProposalRequests)
                            {
                                // Rows are keyed by the pair of proposal request ID and approval
                                // step ID, so the same request may appear once per approval step
                                // but a page that overlaps earlier pages adds nothing twice.
                                if (!TempRFPApprovals.Any(p => p.ProposalRequestID == rfp.ProposalRequestID && p.ApprovalStepID == rfp.ApprovalStepID))
                                {
                                    // To check if any duplicate ids are in the response.
                                    TempRFPApprovals.Add(rfp);
                                }
                            }

                            // The bound collection is replaced with a new one built from the
                            // accumulated list instead of being appended to, so the view always
                            // shows TempRFPApprovals in full.
                            RFPApprovals = TempRFPApprovals.ToObservableCollection();
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                        }
                    }
                    catch (Exception ex)
                    {
                        // log the exception.
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            else
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Validates the filter request date range values.
        /// </summary>
        /// <returns>true, when filter is valid</returns>
        /// <param name="errorMessage">Error message</param>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            // Any exception during validation is logged and the filter is treated as valid.
            bool isValid = true;
            errorMessage = string.Empty;
            try
            {
                // Validate Min and Max Start Date in Filter.
                if (!string.IsNullOrEmpty(FilterRFPListPageVM.MinStartDate) && !string.IsNullOrEmpty(FilterRFPListPageVM.MaxStartDate)
                    && !EntryTextValidation.ValidateMaxMin(FilterRFPListPageVM.MinStartDate, FilterRFPListPageVM.MaxStartDate, true, out errorMessage))
                {
                    return false;
                }

                // Validate Min and Max End Date in Filter.
                if (!string.IsNullOrEmpty(FilterRFPListPageVM.MinEndDate) && !string.IsNullOrEmpty(FilterRFPListPageVM.MaxEndDate)
                    && !EntryTextValidation.ValidateMaxMin(FilterRFPListPageVM.MinEndDate, FilterRFPListPageVM.MaxEndDate, true, out errorMessage))
                {
                    return false;
                }

                // Validate Min and Max Estimated Cost Date in Filter.
                if (!string.IsNullOrEmpty(FilterRFPListPageVM.MinEstimatedCost) && !string.IsNullOrEmpty(FilterRFPListPageVM.MaxEstimatedCost)
                    && !EntryTextValidation.ValidateMaxMin(FilterRFPListPageVM.MinEstimatedCost, FilterRFPListPageVM.MaxEstimatedCost, false, out errorMessage))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // log the exception.
                LoggerService.LogException(ex);
            }

            return isValid;
        }
    }
}
