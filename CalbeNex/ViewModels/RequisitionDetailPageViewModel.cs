using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using Enums = CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Class RequisitionDetailPageViewModel.
    /// </summary>
    /// <seealso cref="CalbeNex.ViewModels.BaseDetailWithTabViewModel" />
    public class RequisitionDetailPageViewModel : BaseDetailWithTabViewModel
    {
        /// <summary>
        /// The action identifier sent to the service to approve a requisition
        /// </summary>
        private const int ApproveActionID = 3;

        /// <summary>
        /// The action identifier sent to the service to decline a requisition
        /// </summary>
        private const int DeclineActionID = 4;

        /// <summary>
        /// The is back to list
        /// </summary>
        private bool isBackToList;

        /// <summary>
        /// Custom fields for the selected requisition
        /// </summary>
        private UDFListPageViewModel _customFieldsVM;

        /// <summary>
        /// The approve decline button 
        /// </summary>
        private bool _isApproveDeclineButtonVisible;

        /// <summary>
        /// The footer buttons content
        /// </summary>
        private Grid _footerButtonsContent;

        /// <summary>
        /// The requisition buttons content
        /// </summary>
        private Grid _requisitionDetailsGrid;

        /// <summary>
        /// The requisition header result
        /// </summary>
        private RequisitionHeaderResponse _requisitionHeaderDetails;

        /// <summary>
        /// The is compare button visible
        /// </summary>
        private bool _isCompareButtonVisible;
        private ObservableCollection<ApproveDeclineRequisitionInfo> _selectedRequisitionsForApprovals;
        /// <summary>
        /// Hosts the approve, decline and result popups. It is reset to an empty ContentView when
        /// the popup closes.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();
        DeclineReason _selectedDeclineItem;
        private NotesListContentPageViewModel _notesViewModel;
        private ScrollView _detailsContentScrollview;
        public UDFListPageViewModel CustomFieldsVM
        {
            // Created on first read, so bindings and the custom-fields tab always get an instance,
            // even before the service has returned any fields.
            get { return _customFieldsVM ?? (_customFieldsVM = new UDFListPageViewModel()); }
            set { SetProperty(ref _customFieldsVM, value); }
        }

        public bool IsApproveDeclineButtonVisible
        {
            get { return _isApproveDeclineButtonVisible; }
            set { SetProperty(ref _isApproveDeclineButtonVisible, value); }
        }


        public Grid FooterButtonsContent
        {
            get
            {
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }
        public Grid RequisitionDetailsGrid

        {
            get { return _requisitionDetailsGrid; }
            set { SetProperty(ref _requisitionDetailsGrid, value); }
        }

        public ManageSubmissionRequisitionsInfo SelectedRequisition { get; set; }

        public RequisitionHeaderResponse RequisitionHeaderDetails
        {
            get { return _requisitionHeaderDetails; }
            set { SetProperty(ref _requisitionHeaderDetails, value); }
        }
        public bool IsCompareButtonVisible
        {
            get { return _isCompareButtonVisible; }
            set { SetProperty(ref _isCompareButtonVisible, value); }
        }


        public ContentView ApprovePopOverConentview
        {
            get { return _approvePopOverConentview; }
            set { SetProperty(ref _approvePopOverConentview, value); }
        }

        public ObservableCollection<ApproveDeclineRequisitionInfo> SelectedRequisitionsForApprovals
        {
            get { return _selectedRequisitionsForApprovals ?? (_selectedRequisitionsForApprovals = new ObservableCollection<ApproveDeclineRequisitionInfo>()); }
            set { SetProperty(ref _selectedRequisitionsForApprovals, value); }
        }

        public DeclineReason SelectedDeclineItem
        {
            get { return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason()); }
            // Null assignments are ignored, so the getter never hands back null. It creates an
            // empty DeclineReason the first time it is read.
            set { if (value != null) { SetProperty(ref _selectedDeclineItem, value); } }
        }

        public NotesListContentPageViewModel NotesViewModel
        {
            get { return _notesViewModel; }
            set { SetProperty(ref _notesViewModel, value); }
        }
        public ScrollView DetailsContentScrollview
        {
            get { return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView()); }
            // Null is ignored here too. The scroll view attached on construction stays the same
            // object that LoadRequisitionDetailsGrid later fills.
            set { if (value != null) { SetProperty(ref _detailsContentScrollview, value); } }
        }

        private ManagedProject _managedProject;
        public ManagedProject ManagedProject
        {
            get { return _managedProject; }
            set { SetProperty(ref _managedProject, value); }
        }

        /// <summary>
        /// Reopens the decline step from the result popup. That popup wires this command in only
        /// when it is built with hasDeclines set.
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            CallDeclineProcess();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _openDeclinePopupCommand = value;
            }
        }

        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // The selection is cleared and the popup content is emptied, so the
                            // next approve or decline starts from nothing.
                            IsApprovePopupVisible = false;

                            SelectedRequisitionsForApprovals.Clear();
                            ApprovePopOverConentview.Content = new ContentView();
                            // Set only after at least one requisition came back as successful. A
                            // plain close after a failure leaves the user on this page.
                            if (isBackToList)
                            {
                                AppNavigationService.GoBack();
                                // Key used to find the list page that is current after GoBack. Its
                                // BindingContext is cast and used directly, so that page must be
                                // the approval list.
                                var pageName = "approvesarequisition";
                                var approveSARequisitionListPage = AppNavigationService.GetCurrentPage(pageName).BindingContext as ApproveSARequisitionListPageViewModel;
                                approveSARequisitionListPage.IsFromFilter = true;
                                approveSARequisitionListPage.IsReloadRequired = true;
                                // When no requisition type is selected in the session, "0" is
                                // sent.
                                approveSARequisitionListPage.DisplayManageSubmissionListPage(App.UserSession.SelectedRequisionType == null ? "0" : App.UserSession.SelectedRequisionType.Value, true, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }

                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _closeActionPopupCommand = value;
            }
        }

        public ICommand ApproveCommand
        {
            get
            {
                return _approveCommand ?? (_approveCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            ApproveOrDeclineRequisition(ApproveActionID);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _approveCommand = value;
            }
        }

        public ICommand DeclineCommand
        {
            get
            {
                return _declineCommand ?? (_declineCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            ApproveOrDeclineRequisition(DeclineActionID);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _declineCommand = value;
            }
        }

        public ICommand CompareButtonCommand
        {
            get
            {
                return _compareButtonCommand ?? (_compareButtonCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            HandelCompare();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _compareButtonCommand = value;
            }
        }

        public ICommand DeclineProcessPopupCommand
        {
            get
            {
                return _declineProcessPopupCommand ?? (_declineProcessPopupCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // Only rows marked Decline are sent. Each takes the note typed against
                            // the DeclineReason whose PkID equals its RequisitionID.
                            List<ApproveDeclineRequisitionInfo> approveDeclineInfoList = SelectedRequisitionsForApprovals.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();

                            // Nested match by id. A requisition with no matching reason keeps its
                            // ReasonNotes unchanged.
                            foreach (var decItem in DeclineReasons)
                            {
                                foreach (var item in approveDeclineInfoList)
                                {
                                    if (item.RequisitionID == decItem.PkID)
                                    {
                                        item.ReasonNotes = decItem.Note;
                                    }
                                }
                            }

                            CallApproveDeclineServices(approveDeclineInfoList, DeclineActionID, (result, message) =>
                             {
                                 // Cleared here as well as in the service callback's finally, so
                                 // the popup opens with the commands enabled.
                                 IsBusy = false;
                                 // hasApprovals is false, so the result popup lists only the
                                 // declined rows.
                                 CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                             });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _declineProcessPopupCommand = value;
            }
        }


        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<DeclineReason>(
                    (selectedDeclineItem) =>
                    {
                        try
                        {
                            // Keeps the tapped DeclineReason, which is the same instance held in
                            // DeclineReasons. Later edits in SelectedItemCommand land on that list
                            // entry and so on the decline popup.
                            SelectedDeclineItem = selectedDeclineItem;
                            // CancelReasons is filled by DeclineRejectReasonList before the
                            // decline popup is shown. This list reflects the last successful
                            // fetch.
                            SelectionList = CancelReasons.ToObservableCollection();
                            TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                            // This view model is passed as the SelectionPage's binding context.
                            // The pick comes back through SelectedItem and SelectedItemCommand.
                            AppNavigationService.NavigateTo<RequisitionDetailPageViewModel>(new Controls.SelectionPage(), this);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }


        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                        (obj) =>
                        {
                            try
                            {

                                // SelectedItem is set by the SelectionPage. If it is not a
                                // DropDownItem, the cast yields null and the next line throws;
                                // that exception is logged below.
                                SelectedCancelReason = SelectedItem as DropDownItem;

                                // The reason value must be an integer string. Any other value
                                // makes Convert.ToInt32 throw, the exception is logged, and the
                                // page is not popped.
                                SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                                SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;

                                // Returns from the SelectionPage to the decline popup, which now
                                // shows the chosen reason text.
                                AppNavigationService.GoBack();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                (_) =>
                {

                    return (!IsBusy);
                }));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequisitionDetailPageViewModel"/> class.
        /// </summary>
        /// <param name="isFromApproveSA">if set to <c>true</c> [is from approve SA].</param>
        public RequisitionDetailPageViewModel(bool isFromApproveSA)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Requisition_Details");
                SecondaryCaption = CultureUtility.GetResxNameByValue("Requirements");
                // The approve and decline buttons are shown only when the page is opened from the
                // approval list.
                IsApproveDeclineButtonVisible = isFromApproveSA;
                GetRequisitionDetails(isFromApproveSA);
                // Option 0 attaches DetailsContentScrollview before the header has arrived. The
                // grid is put into that same scroll view later, so the details appear when the
                // response lands.
                LoadNMIOptionsData(0);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the requisition details.
        /// </summary>
        private void GetRequisitionDetails(bool isFromApproveSA)
        {
            try
            {
                IsBusy = true;
                RequisitionHeaderRequest request = new RequisitionHeaderRequest();
                // App.ApplicationDataViewModel must hold a ManageSubmissionRequisitionsInfo when
                // this page is created. Otherwise SelectedRequisition is null, the next line
                // throws, and the exception is logged.
                SelectedRequisition = (App.ApplicationDataViewModel) as ManageSubmissionRequisitionsInfo;
                request.ReqID = SelectedRequisition.ReqID;
                request.ClientID = App.UserSession.CurrentUserInfo.ClientID;
                request.ContactID = App.UserSession.CurrentUserInfo.ContactID;
                request.LoggedonUser = App.UserSession.LoggedonUser;
                request.Requested = SelectedRequisition.Requested;
                request.IsFirstLastFormat = true;
                // Submit and offer counts are copied onto the request only for the non-approval
                // entry.
                if (!isFromApproveSA)
                {
                    request.Submits = SelectedRequisition.Submits;
                    request.OfferAccepted = SelectedRequisition.OfferAccepted;
                }

                ServiceCaller.CallHostService<RequisitionHeaderRequest, RequisitionHeaderResponse>(
                      request,
                      "GetRequisitionHeaderRequest",
                      (response) =>
                      {
                          try
                          {
                              if (response.ResultSuccess)
                              {
                                  RequisitionHeaderDetails = response;
                                  // Compares the request's Submits, not the response's. On the
                                  // approval entry path Submits is never copied onto the request,
                                  // so this reads the request's unset value. Example: a count of 2
                                  // shows the button, and 1 does not.
                                  IsCompareButtonVisible = request.Submits > 1;
                                  // The footer shows when either button group applies. The same
                                  // rule is applied again in LoadNMIOptionsData on every tab
                                  // switch.
                                  IsFooterButtonsVisible = (IsApproveDeclineButtonVisible || IsCompareButtonVisible) ? true : false;
                                  ManagedProject = response.ManagedProject;
                                  // The grid has to be built before LoadFooterButton. The compare
                                  // button reads RequisitionHeaderDetails.Submits for its bubble
                                  // count.
                                  LoadRequisitionDetailsGrid();
                                  LoadFooterButton();
                              }
                              else
                              {
                                  DialogService.ShowMessage(response);
                              }

                              // Runs whether or not the call succeeded. It reads
                              // RequisitionHeaderDetails, so it relies on a previously loaded
                              // header when this response failed.
                              LoadMoreInfoData();
                          }
                          catch (Exception ex)
                          {
                              LoggerService.LogException(ex);
                          }
                          finally
                          {
                              // The busy flag is cleared in finally, so a failure in any step
                              // above still re-enables the commands.
                              IsBusy = false;
                          }
                      }
                  );
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Loads the footer button.
        /// </summary>
        private void LoadFooterButton()
        {
            try
            {
                // A new Grid replaces the old one on every load, so buttons from an earlier load
                // are not carried over.
                FooterButtonsContent = new Grid();
                FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                FooterButtonsContent.ColumnSpacing = 16;
                // Columns 0, 1 and 2 hold Cancel, Decline and Approve. No ColumnDefinitions are
                // added, so the grid creates the columns implicitly.
                if (IsApproveDeclineButtonVisible)
                {
                    SetCancelButton(0);
                    SetDeclineButton(1);
                    SetApproveButton(2);
                }
                // The compare button needs both the submit count rule and this permission on the
                // requisition type. It also goes into column 0, the same column Cancel uses when
                // both groups are shown.
                if (IsCompareButtonVisible && PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictcandidateaccess", SelectedRequisition.RequisitionTypeID, 8, false))
                {
                    SetCompareButton(0);
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary> 
        /// Makes CancelButton.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetCancelButton(int col)
        {
            try
            {

                var cancelButton = new Button
                {
                    Style = (Style)Application.Current.Resources["formPage_button"],
                    Command = new Command(() => { AppNavigationService.GoBack(); }),
                    Text = CultureUtility.GetResxNameByValue("Cancel"),
                    AutomationId = "RequisitionDetailCancelButton",

                };
                Grid.SetColumn(cancelButton, col);
                FooterButtonsContent.Children.Add(cancelButton);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// Makes DeclineButton.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetDeclineButton(int col)
        {
            try
            {
                var declineButton = new Button
                {
                    Style = (Style)Application.Current.Resources["formPage_button"],
                    Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                    Command = DeclineCommand,
                    AutomationId = "RequisitionDetailDeclineButton",
                    IsEnabled = true,
                };
                Grid.SetColumn(declineButton, col);
                FooterButtonsContent.Children.Add(declineButton);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Makes ApproveButton.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetApproveButton(int col)
        {
            try
            {
                Button approveButton = new Button
                {
                    Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                    Text = CultureUtility.GetResxNameByValue("Btn_Approve"),
                    Command = ApproveCommand,
                    AutomationId = "RequisitionDetailApproveButton",
                    IsEnabled = true,
                };
                Grid.SetColumn(approveButton, col);
                FooterButtonsContent.Children.Add(approveButton);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary> 
        /// Makes compareButton.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetCompareButton(int col)
        {
            try
            {
                var CompareButton = new TelnotraBubbleCountButton
                {
                    BackgroundColor = Color.FromHex("#7b7b7b"),
                    BubbleCount = (RequisitionHeaderDetails.Submits != null && !string.IsNullOrEmpty(RequisitionHeaderDetails.Submits.FieldValue)) ? (RequisitionHeaderDetails.Submits.FieldValue) : "0",
                    ButtonTitle = CultureUtility.GetResxNameByValue("Compare_Candidates"),
                    ButtonCommand = CompareButtonCommand,
                    AutomationId = "RequisitionDetailCompareButton",

                };
                Grid.SetColumn(CompareButton, col);
                FooterButtonsContent.Children.Add(CompareButton);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// Load Requisition header Details
        /// </summary>
        private void LoadRequisitionDetailsGrid()
        {
            try
            {
                // A fresh grid is built on every load. Its row definitions and its children must
                // be added in the same order, because rows are placed by a running index.
                RequisitionDetailsGrid = new Grid();
                RequisitionDetailsGrid.RowSpacing = 0;

                // The scroll view already attached by LoadNMIOptionsData(0) only has its content
                // swapped, so the visible tab updates without reattaching.
                DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
                DetailsContentScrollview.Content = RequisitionDetailsGrid;

                int row = 0;

                if (RequisitionHeaderDetails != null)
                {
                    // First pass: one Auto row per visible field, using the same conditions as the
                    // second pass below. Adding, removing or reordering a field must change both
                    // passes together.
                    if (RequisitionHeaderDetails.ReqName != null && RequisitionHeaderDetails.ReqName.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.ReqID != null && RequisitionHeaderDetails.ReqID.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    // Division and Status each take two rows, one for the caption and one for the
                    // value. Example: with all fields visible the grid has 17 rows.
                    if (!string.IsNullOrEmpty(RequisitionHeaderDetails.Division))
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.BussinessUnitID != null && RequisitionHeaderDetails.BussinessUnitID.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (!string.IsNullOrEmpty(RequisitionHeaderDetails.StatusName))
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.PrimaryManager != null && RequisitionHeaderDetails.PrimaryManager.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }


                    if (RequisitionHeaderDetails.VelvanixContactName != null && RequisitionHeaderDetails.VelvanixContactName.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.ReqStartDate != null && RequisitionHeaderDetails.ReqStartDate.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.ReqEndDate != null && RequisitionHeaderDetails.ReqEndDate.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.MaxBillRate != null && RequisitionHeaderDetails.MaxBillRate.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.JobClass != null && RequisitionHeaderDetails.JobClass.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.CategoryName != null && RequisitionHeaderDetails.CategoryName.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.Requested != null && RequisitionHeaderDetails.Requested.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.ReqEstimatedSpend != null && RequisitionHeaderDetails.ReqEstimatedSpend.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.Submits != null && RequisitionHeaderDetails.Submits.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.OfferAccepted != null && RequisitionHeaderDetails.OfferAccepted.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    if (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.IsVisible)
                    {
                        RequisitionDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }

                    // Second pass: each visible field takes the next row index, and the index is
                    // incremented after each use.
                    if (RequisitionHeaderDetails.ReqName != null && RequisitionHeaderDetails.ReqName.IsVisible)
                    {
                        WELNEVIKLabel reqName = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.ReqName };
                        Grid.SetRow(reqName, row);
                        RequisitionDetailsGrid.Children.Add(reqName);
                        row++;
                    }

                    if (RequisitionHeaderDetails.ReqID != null && RequisitionHeaderDetails.ReqID.IsVisible)
                    {
                        WELNEVIKLabel reqId = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.ReqID };
                        Grid.SetRow(reqId, row);
                        RequisitionDetailsGrid.Children.Add(reqId);
                        row++;
                    }

                    // Division and Status are plain strings, not field objects. They show whenever
                    // they are non-empty, with no IsVisible flag.
                    if (!string.IsNullOrEmpty(RequisitionHeaderDetails.Division))
                    {
                        Label divisionLabelLabel = new Label
                        {
                            Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"],
                            FormattedText = CultureUtility.GetResxNameByValue("Division"),
                            AutomationId = "RequisitionDetailDivisionLabel",

                        };
                        Grid.SetRow(divisionLabelLabel, row);
                        RequisitionDetailsGrid.Children.Add(divisionLabelLabel);
                        row++;

                        Label divisionValue = new Label
                        {
                            Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"],
                            Text = RequisitionHeaderDetails.Division,
                            AutomationId = "RequisitonDetailDivisionValue",
                            Margin = new Thickness(0, 0, 0, 10)
                        };
                        Grid.SetRow(divisionValue, row);
                        RequisitionDetailsGrid.Children.Add(divisionValue);
                        row++;
                    }

                    if (RequisitionHeaderDetails.BussinessUnitID != null && RequisitionHeaderDetails.BussinessUnitID.IsVisible)
                    {
                        WELNEVIKLabel businessUnit = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.BussinessUnitID };
                        Grid.SetRow(businessUnit, row);
                        RequisitionDetailsGrid.Children.Add(businessUnit);
                        row++;
                    }

                    if (!string.IsNullOrEmpty(RequisitionHeaderDetails.StatusName))
                    {
                        Label requisitionStatusLabel = new Label
                        {
                            Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"],
                            FormattedText = CultureUtility.GetResxNameByValue("Status"),
                            AutomationId = "RequisitionDetailStatusLabel",
                        };
                        Grid.SetRow(requisitionStatusLabel, row);
                        RequisitionDetailsGrid.Children.Add(requisitionStatusLabel);
                        row++;

                        Label requisitionStatusValue = new Label
                        {
                            Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"],
                            Text = RequisitionHeaderDetails.StatusName,
                            AutomationId = "RequisitonDetailStatusValueLabel",
                        };
                        Grid.SetRow(requisitionStatusValue, row);
                        RequisitionDetailsGrid.Children.Add(requisitionStatusValue);
                        row++;
                    }

                    if (RequisitionHeaderDetails.PrimaryManager != null && RequisitionHeaderDetails.PrimaryManager.IsVisible)
                    {
                        WELNEVIKLabel primaryMgr = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.PrimaryManager };
                        Grid.SetRow(primaryMgr, row);
                        RequisitionDetailsGrid.Children.Add(primaryMgr);
                        row++;
                    }

                    if (RequisitionHeaderDetails.VelvanixContactName != null && RequisitionHeaderDetails.VelvanixContactName.IsVisible)
                    {
                        WELNEVIKLabel velvaNixContact = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.VelvanixContactName };
                        Grid.SetRow(velvaNixContact, row);
                        RequisitionDetailsGrid.Children.Add(velvaNixContact);
                        row++;
                    }

                    if (RequisitionHeaderDetails.ReqStartDate != null && RequisitionHeaderDetails.ReqStartDate.IsVisible)
                    {
                        WELNEVIKLabel reqStartDate = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.ReqStartDate };
                        Grid.SetRow(reqStartDate, row);
                        RequisitionDetailsGrid.Children.Add(reqStartDate);
                        row++;
                    }

                    if (RequisitionHeaderDetails.ReqEndDate != null && RequisitionHeaderDetails.ReqEndDate.IsVisible)
                    {
                        WELNEVIKLabel reqEndDate = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.ReqEndDate };
                        Grid.SetRow(reqEndDate, row);
                        RequisitionDetailsGrid.Children.Add(reqEndDate);
                        row++;
                    }


                    if (RequisitionHeaderDetails.MaxBillRate != null && RequisitionHeaderDetails.MaxBillRate.IsVisible)
                    {
                        WELNEVIKLabel maxBillRate = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.MaxBillRate };
                        Grid.SetRow(maxBillRate, row);
                        RequisitionDetailsGrid.Children.Add(maxBillRate);
                        row++;
                    }

                    if (RequisitionHeaderDetails.JobClass != null && RequisitionHeaderDetails.JobClass.IsVisible)
                    {
                        WELNEVIKLabel jobClass = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.JobClass };
                        Grid.SetRow(jobClass, row);
                        RequisitionDetailsGrid.Children.Add(jobClass);
                        row++;
                    }

                    if (RequisitionHeaderDetails.CategoryName != null && RequisitionHeaderDetails.CategoryName.IsVisible)
                    {
                        WELNEVIKLabel reqCategory = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.CategoryName };
                        Grid.SetRow(reqCategory, row);
                        RequisitionDetailsGrid.Children.Add(reqCategory);
                        row++;
                    }

                    if (RequisitionHeaderDetails.Requested != null && RequisitionHeaderDetails.Requested.IsVisible)
                    {
                        WELNEVIKLabel requested = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.Requested };
                        Grid.SetRow(requested, row);
                        RequisitionDetailsGrid.Children.Add(requested);
                        row++;
                    }

                    if (RequisitionHeaderDetails.ReqEstimatedSpend != null && RequisitionHeaderDetails.ReqEstimatedSpend.IsVisible)
                    {
                        WELNEVIKLabel reqEstimatedSpend = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.ReqEstimatedSpend };
                        Grid.SetRow(reqEstimatedSpend, row);
                        RequisitionDetailsGrid.Children.Add(reqEstimatedSpend);
                        row++;
                    }

                    if (RequisitionHeaderDetails.Submits != null && RequisitionHeaderDetails.Submits.IsVisible)
                    {
                        WELNEVIKLabel submits = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.Submits };
                        Grid.SetRow(submits, row);
                        RequisitionDetailsGrid.Children.Add(submits);
                        row++;
                    }

                    if (RequisitionHeaderDetails.OfferAccepted != null && RequisitionHeaderDetails.OfferAccepted.IsVisible)
                    {
                        WELNEVIKLabel offerAccepted = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.OfferAccepted };
                        Grid.SetRow(offerAccepted, row);
                        RequisitionDetailsGrid.Children.Add(offerAccepted);
                        row++;
                    }

                    // This is the last field, so the index is not advanced after it.
                    if (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.IsVisible)
                    {
                        WELNEVIKLabel preIdentifiedReq = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = RequisitionHeaderDetails.PreIdentifiedReq };
                        Grid.SetRow(preIdentifiedReq, row);
                        RequisitionDetailsGrid.Children.Add(preIdentifiedReq);

                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }



        }

        /// <summary>
        /// Depending on ReqDetails items loads the Flyout menu Items 
        /// for Staff Aug requisitions
        /// </summary>
        private void LoadMoreInfoData()
        {
            try
            {
                // Requirements always comes first, so the list is never empty and the
                // FirstOrDefault fallback below always finds a tab.
                MoreInfoOptions = new ObservableCollection<MoreInfoTab>()
                                  {
                                      new Models.MoreInfoTab { IsSelectedTab = false, TabCaption=CultureUtility.GetResxNameByValue("Requirements"),TabID =(int)Enums.DetailNeedMoreInfoType.Requirements },
                                    };
                // The Competencies tab is added only when the requisition uses competencies.
                if (RequisitionHeaderDetails.UseCompetency)
                {
                    MoreInfoOptions.Add(new MoreInfoTab
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("Competencies"),
                        TabID = (int)Enums.DetailNeedMoreInfoType.Competencies
                    });
                }

                //Add other option like Work schedule, Location etc
                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Work_Schedule"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.WorkSchedule
                });

                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Work_Location"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.WorkLocation
                });

                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Pricing"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.Pricing
                });

                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Managers"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.Managers
                });

                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Attachments"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.Attachments
                });

                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Custom_Fields"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.CustomFields
                });
                // The Submittals tab needs both the section flag from the response and the same
                // permission check used for the compare button.
                if (RequisitionHeaderDetails.SubmittalsSectionVisibility && PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictcandidateaccess", SelectedRequisition.RequisitionTypeID, 8, false))
                {
                    MoreInfoOptions.Add(new MoreInfoTab
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("Submittals"),
                        TabID = (int)Enums.DetailNeedMoreInfoType.Submittals,
                    });
                }

                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Approval_History"),
                    TabID = (int)Enums.DetailNeedMoreInfoType.ApprovalHistory
                });

                // When the session has no CustomPermissionMatrix, the Managed Projects tab is left
                // out.
                if (App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ManagedProjectAllowed)
                {
                    MoreInfoOptions.Add(new MoreInfoTab
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("Managed_Projects"),
                        TabID = (int)Enums.DetailNeedMoreInfoType.MangedProject
                    });
                }

                // Pre-identified requisitions get separate requisition and submission note tabs
                // instead of a single Notes tab. The check ignores case, so "True" and "TRUE" both
                // count.
                if (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue.ToLower() == "true")
                {
                    MoreInfoOptions.Add(new MoreInfoTab
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("View_Requisition_Notes"),
                        TabID = (int)Enums.DetailNeedMoreInfoType.ViewRequisitionNotes,
                    });

                    // The submission notes tab appears only when there is a submission id, meaning
                    // ReqSubID is greater than 0.
                    if (RequisitionHeaderDetails.ReqSubID > 0)
                    {
                        MoreInfoOptions.Add(new MoreInfoTab
                        {
                            IsSelectedTab = false,
                            TabCaption = CultureUtility.GetResxNameByValue("View_Submission_Notes"),
                            TabID = (int)Enums.DetailNeedMoreInfoType.ViewSubmissionNotes,
                        });
                    }

                }
                else
                {
                    MoreInfoOptions.Add(new MoreInfoTab
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("Notes"),
                        TabID = (int)Enums.DetailNeedMoreInfoType.NoteGrid
                    });
                }

                // The tab chosen earlier is kept when the header reloads. Only a first load falls
                // back to the first tab, Requirements.
                if (currentTab != null)
                {
                    secondaryTab = currentTab;
                    SecondaryCaption = secondaryTab.TabCaption;
                }
                else
                {
                    secondaryTab = MoreInfoOptions.FirstOrDefault();
                    SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the NMI options data.
        /// </summary>
        /// <param name="nmiOption">The nmi option.</param>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                bool isPIReq = false;
                // Each switch first hides the footer content buttons. It then restores footer
                // visibility from the approve and compare rules, which option 15 overrides.
                IsFooterContentButtonsVisible = false;
                IsFooterButtonsVisible = (IsApproveDeclineButtonVisible || IsCompareButtonVisible) ? true : false;
                // The case values are MoreInfoTab TabIDs, with 0 meaning the header details. Any
                // other value only hides the footer content buttons.
                switch (nmiOption)
                {
                    case 0: //Details
                        SecondaryClicked = false;
                        DetailContentView.Content = DetailsContentScrollview;
                        break;
                    case 8: //Requirements
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionRequirementsPageViewModel(App.UserSession.CurrentUserInfo.ClientID, SelectedRequisition.ReqID));
                        break;
                    case 2: //Notes
                        // Convert.ToBoolean accepts only "True" or "False" text, in any case. Any
                        // other value throws, and the exception is logged, leaving the tab
                        // unchanged.
                        isPIReq = (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue != null) ? Convert.ToBoolean(RequisitionHeaderDetails.PreIdentifiedReq.FieldValue) : false;
                        // The notes view model reads its context from
                        // App.ApplicationDataViewModel. That is why it is assigned before the view
                        // model is created.
                        App.ApplicationDataViewModel = new Note
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            PKID = SelectedRequisition.ReqID,
                            ObjectID = 51,
                            RequisitionTypeID = SelectedRequisition.RequisitionTypeID,
                            IsPIReq = isPIReq,
                            ShowAddNoteButton = true,
                            ObjectStatusID = RequisitionHeaderDetails.ReqStatusID,
                            NotesTitle=CultureUtility.GetResxNameByValue("Requisition_Notes")
                        };
                        DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
                        break;
                    case 9: //Competencies
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionCompetenciesPageViewModel(SelectedRequisition.ReqID, "requisitiondetailpage"));
                        break;
                    case 10: //WorkSchedule
                        isPIReq = (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue != null) ? Convert.ToBoolean(RequisitionHeaderDetails.PreIdentifiedReq.FieldValue) : false;
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionWorkSchedulePageViewModel(SelectedRequisition.ReqID, isPIReq));
                        break;
                    case 5: //Attachments
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionAttachmentsPageViewModel(SelectedRequisition.ReqID, 0));
                        break;
                    case 11: //Work Location
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionWorkLocationPageViewModel(SelectedRequisition.ReqID, 1));
                        break;
                    case 7: //Managed Projects
                        // This overload passes the page view model as well, so the managed project
                        // view can reach the ManagedProject set from the header response.
                        DetailContentView.Content = AppNavigationService.GetContentView(this, new ManagedProjectPageViewModel());
                        break;
                    case 12: //Price
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionPricePageViewModel(SelectedRequisition.ReqID));
                        break;
                    case 13: //Assigned Managers
                        //Show Pre-identified Req - Assigned Managers 
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionAssignedManagersPageViewModel(SelectedRequisition.ReqID, false));
                        break;
                    case 14: // Custom Fields
                        // Custom fields load asynchronously. The content view is replaced in the
                        // service callback, not here.
                        GetRequisitionCustomFields();
                        break;
                    case 15: // Compare Submission
                        // The footer is hidden while comparing, and any later switch to another
                        // tab brings it back.
                        IsFooterButtonsVisible = false;
                        HandelCompare();
                        break;
                    case 16: // Approval History
                        DetailContentView.Content = AppNavigationService.GetContentView(new ApprovalHistoryPageViewModel((int)Enums.ApprovalTypeID.StaffAugRequisition, SelectedRequisition.ReqID));
                        break;
                    case 17: //View Requisition Notes
                        // The same pre-identified test is used, but short-circuited. A missing
                        // value gives false, and invalid text still throws.
                        isPIReq = (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue != null && Convert.ToBoolean(RequisitionHeaderDetails.PreIdentifiedReq.FieldValue));
                        App.ApplicationDataViewModel = new Note { ClientID = App.UserSession.CurrentUserInfo.ClientID, PKID = SelectedRequisition.ReqID, ObjectID = 51, ShowAddNoteButton = true, RequisitionTypeID = SelectedRequisition.RequisitionTypeID, IsPIReq = isPIReq, ObjectStatusID = RequisitionHeaderDetails.ReqStatusID, NotesTitle = CultureUtility.GetResxNameByValue("Requisition_Notes") };
                        NotesViewModel = new NotesListContentPageViewModel();
                        DetailContentView.Content = AppNavigationService.GetContentView(NotesViewModel);
                        break;
                    case 18: //View Submission Notes
                        isPIReq = (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue != null && Convert.ToBoolean(RequisitionHeaderDetails.PreIdentifiedReq.FieldValue));
                        // Submission notes use the submission status and ReqSubID instead of the
                        // requisition status. The title joins two resource strings with a space.
                        App.ApplicationDataViewModel = new Note { ClientID = App.UserSession.CurrentUserInfo.ClientID, PKID = SelectedRequisition.ReqID, ObjectID = 14, RequisitionTypeID = SelectedRequisition.RequisitionTypeID, IsPIReq = isPIReq, ShowAddNoteButton = true, ObjectStatusID = RequisitionHeaderDetails.ReqSubStatusID, NotesTitle = CultureUtility.GetResxNameByValue("Submissions") + " " + CultureUtility.GetResxNameByValue("Notes"), ReqSubID = RequisitionHeaderDetails.ReqSubID };
                        NotesViewModel = new NotesListContentPageViewModel();
                        DetailContentView.Content = AppNavigationService.GetContentView(NotesViewModel);
                        break;
                    default:
                        IsFooterContentButtonsVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// Approves or declines the requisition.
        /// </summary>
        /// <param name="actionTypeID">The action type identifier.</param>
        private void ApproveOrDeclineRequisition(int actionTypeID)
        {
            try
            {
                // The popup works on a one-item selection. It is rebuilt on each press, so an
                // earlier approve or decline does not leak into this one.
                SelectedRequisitionsForApprovals.Clear();
                ApproveDeclineRequisitionInfo selectedRequisitionForApprovals = new ApproveDeclineRequisitionInfo();
                selectedRequisitionForApprovals.RequisitionID = SelectedRequisition.ReqID;
                selectedRequisitionForApprovals.ReasonName = SelectedRequisition.ReqName.FieldValue;
                // Display name is the requisition name, " .. ", and the id. Example: "Nurse ..
                // 1042".
                selectedRequisitionForApprovals.Name = SelectedRequisition.ReqName.FieldValue + " .. " + SelectedRequisition.ReqID.ToString();
                if (actionTypeID == ApproveActionID)
                {
                    selectedRequisitionForApprovals.SelectedActionType = Enums.ApprovalActionType.Approve;
                    SelectedRequisitionsForApprovals.Add(selectedRequisitionForApprovals);

                    // A copy is sent, so the service request keeps the same list even if the
                    // collection is cleared while the call runs.
                    CallApproveDeclineServices(SelectedRequisitionsForApprovals.ToList(), ApproveActionID, (result, message) =>
                    {
                        CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Approve"));
                    });
                }
                else
                {
                    selectedRequisitionForApprovals.SelectedActionType = Enums.ApprovalActionType.Decline;
                    SelectedRequisitionsForApprovals.Add(selectedRequisitionForApprovals);
                    // Decline first fetches the client's decline reasons. The service call happens
                    // only after reasons are chosen, or straight away when there are none.
                    DeclineRejectReasonList();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Call the service method to approve or decline the requisition.s
        /// </summary>
        /// <param name="approveDeclineList"></param>
        /// <param name="actionTypeID"></param>
        private void CallApproveDeclineServices(List<ApproveDeclineRequisitionInfo> approveDeclineList, int actionTypeID, Action<List<int>, List<ResultMessage>> callback)
        {
            try
            {
                // Set here and cleared in the callback's finally. Every command's CanExecute is
                // !IsBusy, so the buttons stay disabled while the call runs.
                IsBusy = true;
                ApproveOrDeclineRequisitionRequest request = new ApproveOrDeclineRequisitionRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    ActionID = actionTypeID,
                    RequisitionInfo = approveDeclineList,
                };
                ServiceCaller.CallHostService<ApproveOrDeclineRequisitionRequest, ApproveDeclineRequisitionResponse>(
                    request,
                    "ApproveOrDeclineRequisitionRequest",
                    (response) =>
                    {
                        try
                        {
                            // On success the callback gets the ids that succeeded and no messages.
                            // On failure it gets an empty id list and the service messages. That
                            // split is how CallApprovePopup tells the two cases apart.
                            if (response.ResultSuccess)
                            {
                                callback(response.SuccessIds, new List<ResultMessage>());
                            }
                            else
                            {
                                callback(new List<int>(), response.ResultMessages);
                            }
                        }
                        catch (Exception ex)
                        {

                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                );
            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex);
            }
        }



        /// <summary>
        /// Call the approve popup.
        /// </summary>
        /// <param name="resultSuccessIDs"></param>
        /// <param name="title"></param>
        /// <param name="hasDeclines"></param>
        private void CallApprovePopup(List<int> resultSuccessIDs, List<ResultMessage> messages, string title, bool hasDeclines = false, bool hasApprovals=true)
        {
            try
            {
                List<int> resultIDs = resultSuccessIDs;
                // Only the rows of the action that was sent are listed: declines when hasApprovals
                // is false, approvals otherwise.
                List<ApproveDeclineRequisitionInfo> approveDeclineList = SelectedRequisitionsForApprovals.Where(item => (int)item.SelectedActionType == ((hasApprovals == false) ? (int)Enums.ApprovalActionType.Decline : (int)Enums.ApprovalActionType.Approve)).ToList();
                TelnotraApprovalPopup successApprovalPopup = new TelnotraApprovalPopup(hasDeclines, false)
                {
                    HeaderCaption = title,
                };
                if (hasDeclines)
                {
                    successApprovalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
                }
                successApprovalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
                IsApprovePopupVisible = true;
                ApprovePopOverConentview.Content = successApprovalPopup;

                List<MessageApprove> successMessages = new List<MessageApprove>();
                // No successful ids counts as failure. If the service also gave no messages, one
                // entry with no title is added so the popup still shows an error state.
                if (resultIDs.Count == 0)
                {
                    if (messages.Count > 0)
                    {
                        foreach (ResultMessage item in messages)
                        {
                            var message = new MessageApprove();
                            message.Title = item.Message.ToString();
                            message.IsSuccess = false;
                            successMessages.Add(message);
                        }
                    }
                    else
                    {
                        var message = new MessageApprove();
                        message.IsSuccess = false;
                        successMessages.Add(message);
                    }
                    successApprovalPopup.ErrorMessages = successMessages;
                }
                else
                {
                    foreach (ApproveDeclineRequisitionInfo selectedrequisition in approveDeclineList)
                    {
                        MessageApprove successMessage = new MessageApprove
                        {
                            PkID = selectedrequisition.RequisitionID.ToString(),
                            Title = selectedrequisition.Name,
                            IsSuccess = false
                        };
                        // A row is marked successful only if its RequisitionID is among the
                        // returned ids. Every other row stays failed.
                        foreach (int resuccessID in resultIDs)
                        {
                            if (resuccessID == selectedrequisition.RequisitionID)
                            {
                                successMessage.IsSuccess = true;
                            }
                        }
                        successMessages.Add(successMessage);
                    }
                    successApprovalPopup.SuccessMessages = successMessages;
                    // Closing the popup after any success returns to the approval list and reloads
                    // it.
                    isBackToList = true;
                }

            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex);
            }
        }

        private void CallDeclineProcess()
        {

            try
            {
                // Only rows marked Decline get a reason entry. With none, no popup opens.
                List<ApproveDeclineRequisitionInfo> declineApproveDeclineInfo = SelectedRequisitionsForApprovals.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();

                if (declineApproveDeclineInfo.Any())
                {
                    DeclineReasons = new ObservableCollection<DeclineReason>();
                    foreach (var declineItem in declineApproveDeclineInfo)
                    {
                        // Each reason row is keyed by the requisition id, which
                        // DeclineProcessPopupCommand uses to match notes. Every row starts with
                        // the "Select_Reason" placeholder text.
                        DeclineReasons.Add(new DeclineReason { PkID = declineItem.RequisitionID, Title = declineItem.ReasonName.ToString() + " .. " + declineItem.RequisitionID.ToString(), ReasonText = CultureUtility.GetResxNameByValue("Select_Reason") });
                    }

                    if (DeclineReasons.Any())
                    {
                        IsApprovePopupVisible = true;
                        TelnotraDeclinePopup declinePopup = new TelnotraDeclinePopup(true)
                        {
                            DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                            DeclineReasons = DeclineReasons,
                            DeclineProccessCommand = DeclineProcessPopupCommand,
                            CloseActionPopupCommand = CloseActionPopupCommand,
                        };
                        ApprovePopOverConentview.Content = declinePopup;
                    }
                }
               
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        private void DeclineRejectReasonList()
        {
            try
            {

                IsBusy = true;
                RequisitionDeclineReasonsRequest request = new RequisitionDeclineReasonsRequest()
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,

                };
                ServiceCaller.CallHostService<RequisitionDeclineReasonsRequest, RequisitionDeclineReasonsResponse>(
                    request,
                    "GetRequisitionDeclineReasonsRequest",
                    (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // With reasons available, the reason popup opens. With none, the
                                // decline is sent at once without reasons.
                                if (response.DeclineReasons.Any())
                                {
                                    // Rebuilt on each fetch. The selection page binds to the list
                                    // it was given when it opened.
                                    CancelReasons = new List<DropDownItem>();

                                    foreach (var item in response.DeclineReasons)
                                    {
                                        CancelReasons.Add(new DropDownItem { Name = item.Text, Value = item.Value });
                                    }
                                    CallDeclineProcess();
                                }
                                else
                                {
                                    CallDeclineProcessWhenZeroReason();
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                        }
                        catch (Exception ex)
                        {

                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void CallDeclineProcessWhenZeroReason()
        {
            try
            {
                List<ApproveDeclineRequisitionInfo> approveDeclineInfoList = SelectedRequisitionsForApprovals.Where(x => x.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();

                CallApproveDeclineServices(approveDeclineInfoList, DeclineActionID, (result, message) =>
                {
                    try
                    {
                        CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared again after the popup is built, the same as in the
                        // decline-process command.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private ICommand _openDeclinePopupCommand;
        private ICommand _closeActionPopupCommand;
        private ICommand _approveCommand;
        private ICommand _declineCommand;
        private ICommand _compareButtonCommand;
        private ICommand _declineProcessPopupCommand;
        private ICommand _declineReasonTappedCommand;
        private ICommand _selectedItemCommand;

        /// <summary>
        /// Handle the compare
        /// </summary>
        private void HandelCompare()
        {
            try
            {
                bool isPIReq = (RequisitionHeaderDetails.PreIdentifiedReq != null && RequisitionHeaderDetails.PreIdentifiedReq.FieldValue != null) ? Convert.ToBoolean(RequisitionHeaderDetails.PreIdentifiedReq.FieldValue) : false;
                // The object id sent for the submittal list depends on the pre-identified flag.
                // The submittal view model reads this Note from App.ApplicationDataViewModel.
                App.ApplicationDataViewModel = new Note { ClientID = App.UserSession.CurrentUserInfo.ClientID, PKID = SelectedRequisition.ReqID, ObjectID = isPIReq ? 51 : 3, RequisitionTypeID = SelectedRequisition.RequisitionTypeID, IsPIReq = isPIReq, ObjectStatusID = RequisitionHeaderDetails.ReqStatusID };
                // Replaces DetailContentView itself rather than its Content, which the other tabs
                // set. The final true argument is what opens the list for comparison.
                DetailContentView = AppNavigationService.GetContentView(new ManageSubmittalsListPageViewModel(SelectedRequisition.ReqID, SelectedRequisition.ReqName != null ? SelectedRequisition.ReqName.FieldValue : string.Empty, false, SelectedRequisition.RequisitionTypeID, true));
                
            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Gets the requisition Custom Fields.
        /// </summary>
        private void GetRequisitionCustomFields()
        {
            try
            {
                // A second tap while a load is running is dropped instead of starting another
                // call.
                if (this.IsBusy)
                    return;

                IsBusy = true;
                RequisitionCustomFieldsRequest request = new RequisitionCustomFieldsRequest
                {
                    RequisitionID = SelectedRequisition.ReqID,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ObjectTypeID = 3,
                    ObjectSubTypeID = 1,
                    ObjectSubTypeID2 = SelectedRequisition.RequisitionTypeID,
                };

                ServiceCaller.CallHostService<RequisitionCustomFieldsRequest, RequisitionCustomFieldsResponse>(
                    request,
                    "GetRequisitionCustomFieldsForSupplierRequest",
                    r =>
                    {
                        try
                        {
                            if (r.ResultSuccess)
                            {
                                CustomFieldsVM.CustomFields = r.RequisitionCustomFields.ToObservableCollection();
                                // An empty result shows the no-records state rather than an empty
                                // list.
                                CustomFieldsVM.IsVisibleNoRecords = r.RequisitionCustomFields.Count == 0;
                                CustomFieldsVM.IsUdfEditVisible = false;
                                CustomFieldsVM.IsUdfListVisible = true;
                                // Passes this view model together with CustomFieldsVM. The list is
                                // shown read-only because editing is switched off above.
                                DetailContentView = AppNavigationService.GetContentView(this, CustomFieldsVM);
                            }
                            else
                            {
                                DialogService.ShowMessage(r);
                            }
                        }
                        catch (Exception ex)
                        {

                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                );
            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex);
            }
        }
    }
}
