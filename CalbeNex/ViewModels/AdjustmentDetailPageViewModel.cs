/*
 * Runs an adjustment detail screen that supports approving and declining the adjustment. The
 * constructor stores the adjustment it is given, asks the host service for the adjustment's
 * details, and shows a scroll view; the scroll view is filled once the response arrives. On a
 * successful response, the captions and values are derived, a grid of labels is built, and the
 * footer buttons are added. Approving can first ask the user to confirm, then sends action 3;
 * declining first opens a reason popup, and that popup sends action 4. Both actions share the one
 * step held in SelectedApproveAdjustmentData and are gated on IsBusy. After a successful result,
 * closing the popup returns to the list and reloads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;


namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Depends on inherited members such as IsBusy, DetailContentView, IsFooterButtonsVisible,
    /// MoreInfoOptions, DeclineReasons and IsApprovePopupVisible. Those members carry the busy
    /// state, tab content and popup visibility that the methods below read and write.
    /// </summary>
    public class AdjustmentDetailPageViewModel : BaseDetailWithTabViewModel
    {
        #region Properties

        /// <summary>
        /// Holds the StackLayout with the details grid; it is recreated on every call to
        /// BindAdjustmentDetailGrid.
        /// </summary>
        ContentView _detailsContent;
        public ContentView DetailsContent
        {
            get { return _detailsContent; }
            set
            {
                SetProperty(ref _detailsContent, value);
            }
        }
        ScrollView _detailsContentScrollview;

        /// <summary>
        /// LoadNMIOptionsData(0) places this scroll view into DetailContentView while the
        /// constructor runs, before any data exists. BindAdjustmentDetailGrid later sets only its
        /// Content. Because both use the same instance, the details appear once the response has
        /// been bound.
        /// </summary>
        public ScrollView DetailsContentScrollview
        {
            get { return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView()); }
            set
            {
                // Null assignments are ignored so that the instance already placed in
                // DetailContentView stays in place.
                if (value != null)
                {
                    SetProperty(ref _detailsContentScrollview, value);
                }
            }
        }

        StackLayout _detailsStackLayout;

        public StackLayout DetailsStackLayout
        {
            get { return _detailsStackLayout; }
            set
            {
                SetProperty(ref _detailsStackLayout, value);
            }
        }

        Grid _detailsGrid;
        public Grid DetailsGrid
        {
            get { return _detailsGrid; }
            set
            {
                SetProperty(ref _detailsGrid, value);
            }
        }
        Grid _footerButtonsContent;

        /// <summary>
        /// Lazily created, but LoadFooterButton replaces it with a new Grid after each successful
        /// detail load, and the replacement raises a property change for the binding.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }
        /// <summary>
        /// The backing field is initialized where it is declared, so the popup methods can set
        /// Content without a null check unless a caller assigns null.
        /// </summary>
        public ContentView ApprovePopOverConentview
        {
            get { return _approvePopOverConentview; }
            set
            {
                SetProperty(ref _approvePopOverConentview, value);
            }
        }

        string _sickTimeAccrualBalanceCaption;
        public string SickTimeAccrualBalanceCaption
        {
            get { return _sickTimeAccrualBalanceCaption; }
            set
            {
                SetProperty<string>(ref _sickTimeAccrualBalanceCaption, value);
            }
        }

        string _projectNameCaption;
        public string ProjectNameCaption
        {
            get { return _projectNameCaption; }
            set
            {
                SetProperty<string>(ref _projectNameCaption, value);
            }
        }
        /// <summary>
        /// Shown as the adjustment amount. For document type "I" it is copied from the adjustment
        /// passed in. It is overwritten from the response only when ShouldDisplayBillRate is set.
        /// </summary>
        string _customerAmount;
        public string CustomerAmount
        {
            get { return _customerAmount; }
            set
            {
                SetProperty<string>(ref _customerAmount, value);
            }
        }

        string _sickTimeAccrualBalance;
        public string SickTimeAccrualBalance
        {
            get { return _sickTimeAccrualBalance; }
            set
            {
                SetProperty<string>(ref _sickTimeAccrualBalance, value);
            }
        }
        string _resourceNameCaption;
        public string ResourceNameCaption
        {
            get { return _resourceNameCaption; }
            set
            {
                SetProperty<string>(ref _resourceNameCaption, value);
            }
        }

        /// <summary>
        /// Adjustment summary passed to the constructor. Its DocumentType code ("T", "E" or "I")
        /// chooses captions, the permission checks, and which page opens the original document.
        /// </summary>
        AdjustmentInfo _adjustment;
        public AdjustmentInfo Adjustment
        {
            get { return _adjustment; }
            set
            {
                SetProperty<AdjustmentInfo>(ref _adjustment, value);
            }
        }
        /// <summary>
        /// True when Adjustment.ClientName is not null, even if it is empty. The grid then adds a
        /// leading division row whose text is blank.
        /// </summary>
        bool _divisionVisibility;
        public bool DivisionVisibility
        {
            get { return _divisionVisibility; }
            set
            {
                SetProperty<bool>(ref _divisionVisibility, value);
            }
        }
        string _cancelNote;
        public string CancelNote
        {
            get { return _cancelNote; }
            set
            {
                SetProperty<string>(ref _cancelNote, value);
            }
        }
        bool _adjustmentTitleVisibility;
        public bool AdjustmentTitleVisibility
        {
            get { return _adjustmentTitleVisibility; }
            set
            {
                SetProperty<bool>(ref _adjustmentTitleVisibility, value);
            }
        }
        bool _sickTimeAccrualBalanceVisibility;
        public bool SickTimeAccrualBalanceVisibility
        {
            get { return _sickTimeAccrualBalanceVisibility; }
            set
            {
                SetProperty<bool>(ref _sickTimeAccrualBalanceVisibility, value);
            }
        }
        string _resourceName;
        public string ResourceName
        {
            get { return _resourceName; }
            set
            {
                SetProperty<string>(ref _resourceName, value);
            }
        }
        string _originalDocument;
        public string OriginalDocument
        {
            get { return _originalDocument; }
            set
            {
                SetProperty<string>(ref _originalDocument, value);
            }
        }
        string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                SetProperty<string>(ref _projectName, value);
            }
        }
        /// <summary>
        /// Empty when the response says the pay rate should not be displayed; otherwise it holds
        /// the pay amount from the response details.
        /// </summary>
        string _payAmount;
        public string PayAmount
        {
            get { return _payAmount; }
            set
            {
                SetProperty<string>(ref _payAmount, value);
            }
        }
        /// <summary>
        /// Hide flags for invoice captions. They are read only for document type "I", and then they
        /// must not be null.
        /// </summary>
        AdjustmentProperties _adjustmentProperties;
        public AdjustmentProperties AdjustmentProperties
        {
            get { return _adjustmentProperties; }
            set
            {
                SetProperty<AdjustmentProperties>(ref _adjustmentProperties, value);
            }
        }
        bool ReadOnly { get; set; }
        /// <summary>
        /// Set only after a successful approve or decline result. It makes CloseActionPopupCommand
        /// navigate back and reload the approval list.
        /// </summary>
        bool isBackToList = false;
        bool _originalDocumentEnabled;
        /// <summary>
        /// The requested value is kept unless the permission matrix exists and disallows this
        /// document type. For example, DocumentType "E" with ExpenseAllowed false yields false even
        /// when true was requested. With a null matrix or any other type code, the requested value
        /// stands. The setter reads Adjustment, so Adjustment must be assigned first.
        /// </summary>
        public bool OriginalDocumentEnabled
        {
            get { return _originalDocumentEnabled; }
            set
            {
                _originalDocumentEnabled = value;
                if (Adjustment != null && Adjustment.DocumentType == "T" && App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && !App.UserSession.CurrentUserInfo.CustomPermissionMatrix.TimesheetAllowed)
                {
                    SetProperty<bool>(ref _originalDocumentEnabled, false);
                }
                if (Adjustment != null && Adjustment.DocumentType == "E" && App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && !App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ExpenseAllowed)
                {
                    SetProperty<bool>(ref _originalDocumentEnabled, false);
                }
                if (Adjustment != null && Adjustment.DocumentType == "I" && App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && !App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ServiceInvoiceAllowed)
                {
                    SetProperty<bool>(ref _originalDocumentEnabled, false);
                }
            }
        }
        /// <summary>
        /// Response from the details request. The grid labels, the resource name and the navigation
        /// to an invoice all read from it, so they depend on the load having succeeded.
        /// </summary>
        TimesheetAdjustmentDetailsResponse _timesheetAdjustmentDetailsResponse;
        public TimesheetAdjustmentDetailsResponse TimesheetAdjustmentDetailsResponse
        {
            get { return _timesheetAdjustmentDetailsResponse; }
            set { SetProperty<TimesheetAdjustmentDetailsResponse>(ref _timesheetAdjustmentDetailsResponse, value); }
        }
        ObservableCollection<AdjustmentApprovalStep> _selectedApproveOrDeclineAdjustment;
        public ObservableCollection<AdjustmentApprovalStep> SelectedApproveOrDeclineAdjustment
        {
            get { return _selectedApproveOrDeclineAdjustment ?? (_selectedApproveOrDeclineAdjustment = new ObservableCollection<AdjustmentApprovalStep>()); }
            set { SetProperty<ObservableCollection<AdjustmentApprovalStep>>(ref _selectedApproveOrDeclineAdjustment, value); }
        }
        /// <summary>
        /// Holds the single approval step built by the approve or decline command.
        /// CallApprovePopup, CallDeclineProcess and DeclineProcessCommand read index 0 of it, and
        /// closing the popup clears it.
        /// </summary>
        ObservableCollection<AdjustmentApprovalStep> _selectedApproveAdjustmentData;
        public ObservableCollection<AdjustmentApprovalStep> SelectedApproveAdjustmentData
        {
            get => _selectedApproveAdjustmentData ?? (_selectedApproveAdjustmentData = new ObservableCollection<AdjustmentApprovalStep>());
            set => SetProperty(ref _selectedApproveAdjustmentData, value);
        }
        ContentView _approvePopOverConentview = new ContentView();
        /// <summary>
        /// Commands are created lazily and cached in these fields. RefreshCommandStates reads the
        /// fields directly and skips any command not yet created.
        /// </summary>
        ICommand _openOriginalDocumentCommand, _cancelCommand, _approveAdjustmentCommand, _declineAdjustmentCommand, _declineProcessCommand, _openDeclinePopupCommand, _closeActionPopupCommand;
        #endregion

        #region Contructors
        /// <summary>
        /// The order of steps matters. Adjustment is set before OriginalDocumentEnabled because
        /// that setter reads it. The details request starts asynchronously; the tabs are then
        /// prepared and the empty details scroll view is shown. Any exception is logged, which can
        /// leave the page partly initialized.
        /// </summary>
        public AdjustmentDetailPageViewModel(AdjustmentInfo adjustment, bool isReadOnly, bool isEnableDocumentSelect, AdjustmentProperties adjustmentProperties)
        {
            try
            {
                ReadOnly = isReadOnly;
                Adjustment = adjustment;
                OriginalDocumentEnabled = isEnableDocumentSelect;
                AdjustmentProperties = adjustmentProperties;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Adjustment", false);
                // Starts the host call; the grid and footer are built later, in its callback.
                LoadAdjustmentDetailData();
                LoadMoreInfoData();
                // Option 0 is the main details view, which also shows the footer buttons.
                LoadNMIOptionsData(0);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Commands
        public ICommand OpenOriginalDocumentCommand
        {
            get
            {
                // Checks OriginalDocumentEnabled again when it runs, so a tap while that flag is
                // false does nothing.
                return _openOriginalDocumentCommand = _openOriginalDocumentCommand ?? new Command(() =>
                {
                    if (OriginalDocumentEnabled)
                    {
                        NavigateToDocumentDetailPage();
                    }
                });
            }
            set { _openOriginalDocumentCommand = value; }
        }
        public ICommand CancelCommand
        {
            get
            {
                // Goes back without any busy check, because this command has no CanExecute.
                return _cancelCommand = _cancelCommand ?? new Command(() =>
                {
                    AppNavigationService.GoBack();
                });
            }
            set
            {
                _cancelCommand = value;
            }
        }
        public ICommand ApproveAdjustmentCommand
        {
            get
            {
                // Disabled while IsBusy is set. For type "I" the display name is the supplier;
                // otherwise it comes from the loaded response. The footer button that binds this
                // command is only built after a successful load.
                return _approveAdjustmentCommand ?? (_approveAdjustmentCommand = new Command((obj) =>
                {
                    string name = Adjustment.DocumentType == "I" ?
                                               Adjustment.SupplierName : TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.ResourceName;

                    // Replaces the selection with one step using action 3. Its title joins name
                    // and ID, so a name N and AdjustmentID 42 give "N .. 42". CancelNote fills the
                    // reason.
                    SelectedApproveAdjustmentData = new ObservableCollection<AdjustmentApprovalStep>();
                    SelectedApproveAdjustmentData.Add(new AdjustmentApprovalStep()
                    {
                        ActionID = 3,
                        AdjustmentID = Adjustment.AdjustmentID,
                        ApprovalStepID = Adjustment.ApprovalStepID,
                        DeclineReason = CancelNote,
                        DisplayDeclineTitle = name + " .. " + Adjustment.AdjustmentID.ToString()
                    });
                    // May stop to ask for confirmation before the service is called.
                    PerformApprovals();
                }, (_) => !IsBusy));
            }
            set { _approveAdjustmentCommand = value; }
        }
        public ICommand DeclineAdjustmentCommand
        {
            get
            {
                // Builds the same single step as approval but with action 4.
                // ApproveOrDeclineAdjustment(4) only opens the reason popup, so no service call
                // happens here.
                return _declineAdjustmentCommand ?? (_declineAdjustmentCommand = new Command((obj) =>
                {
                    string name = Adjustment.DocumentType == "I" ?
                                               Adjustment.SupplierName : TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.ResourceName;

                    SelectedApproveAdjustmentData = new ObservableCollection<AdjustmentApprovalStep>();
                    SelectedApproveAdjustmentData.Add(new AdjustmentApprovalStep()
                    {
                        ActionID = 4,
                        AdjustmentID = Adjustment.AdjustmentID,
                        ApprovalStepID = Adjustment.ApprovalStepID,
                        DeclineReason = CancelNote,
                        DisplayDeclineTitle = name + " .. " + Adjustment.AdjustmentID.ToString()
                    });

                    ApproveOrDeclineAdjustment(4);

                }, (_) => !IsBusy));
            }
            set { _declineAdjustmentCommand = value; }
        }
        public ICommand DeclineProcessCommand
        {
            get
            {
                // Invoked from the decline popup. When the popup's reason matches the selected
                // adjustment by ID, its Note replaces the reason; otherwise CancelNote stays. The
                // step is then sent with action 4, and the result popup is titled with the Decline
                // caption.
                return _declineProcessCommand = _declineProcessCommand ?? new Command((obj) =>
                {
                    // Reads index 0 of the selection, which DeclineAdjustmentCommand fills before
                    // the popup that raises this command is opened.
                    if (DeclineReasons.Count > 0 && DeclineReasons[0].PkID == SelectedApproveAdjustmentData[0].AdjustmentID)
                    {
                        SelectedApproveAdjustmentData[0].DeclineReason = DeclineReasons[0].Note;
                    }
                    CallApproveDeclineServices(SelectedApproveAdjustmentData.ToList(), 4, (result) =>
                    {
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline", false));
                    });




                }, (_) => !IsBusy);
            }
            set { _declineProcessCommand = value; }
        }
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                // Given to the result popup only when hasDeclines is true. It reopens the reason
                // popup for the step that is still selected.
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command((obj) =>
                {
                    try
                    {
                        CallDeclineProcess();

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }


                }, (_) => !IsBusy));
            }
            set { _openDeclinePopupCommand = value; }
        }
        public ICommand CloseActionPopupCommand
        {
            get
            {
                // Hides the popup, clears the selection and blanks the popup host. After a
                // successful result it also returns to the list page and reloads it.
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        IsApprovePopupVisible = false;
                        SelectedApproveAdjustmentData.Clear();
                        ApprovePopOverConentview.Content = new ContentView();
                        if (isBackToList)
                        {
                            // Navigating back first is what makes the approvals page the current
                            // page for the lookup that follows.
                            AppNavigationService.GoBack();
                            ApproveAdjustmentPageViewModel currentpage = AppNavigationService.GetCurrentPage("ApproveAdjustments").BindingContext as ApproveAdjustmentPageViewModel;
                            currentpage.IsFromFilter = true;
                            // Both flags are set before LoadApproveAdjustments(false) so the list
                            // page reloads its data instead of reusing it.
                            currentpage.IsReloadRequired = true;
                            currentpage.LoadApproveAdjustments(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _closeActionPopupCommand = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// Swaps the tab content. Option 0 shows the details scroll view and is the only case that
        /// shows the footer; 36 and 16 match the tab IDs from LoadMoreInfoData. Any other value
        /// leaves the footer hidden and the content unchanged.
        /// </summary>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            // The footer is hidden first so that every option other than 0 ends with it hidden.
            IsFooterButtonsVisible = false;
            switch (nmiOption)
            {
                case 0:
                    DetailContentView.Content = DetailsContentScrollview;
                    IsFooterButtonsVisible = true;
                    break;
                case 36:
                    DetailContentView.Content = AppNavigationService.GetContentView(new AdjustmentDetailsPageViewModel(Adjustment.AdjustmentID, Adjustment.DocumentType));
                    break;
                case 16:
                    DetailContentView.Content = AppNavigationService.GetContentView(new ApprovalHistoryPageViewModel(7, Adjustment.AdjustmentID));
                    break;
            }
        }
        /// <summary>
        /// Builds a one-row footer with Cancel, Decline and Approve in columns 0, 1 and 2. It runs
        /// only after a successful detail load, so the approve and decline commands can rely on the
        /// response.
        /// </summary>
        void LoadFooterButton()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            FooterButtonsContent.ColumnSpacing = 16d;
            SetCancelButton(0);
            SetDeclineButton(1);
            SetApproveButton(2);
        }
        /// <summary>
        /// Uses its own inline back-navigation command instead of CancelCommand. With no
        /// CanExecute, it stays usable while a request is busy.
        /// </summary>
        void SetCancelButton(int col)
        {
            var cancelButton = new Button
            {
                Style = Application.Current.Resources["formPage_button"] as Style,
                AutomationId = "AdjustmentDetailCancelButton",
                Command = new Xamarin.Forms.Command(() =>
                {
                    AppNavigationService.GoBack();
                })
            };
            cancelButton.Text = CultureUtility.GetResxNameByValue("Cancel", false);
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);

        }
        /// <summary>
        /// Binds DeclineAdjustmentCommand, so RefreshCommandStates re-evaluates its !IsBusy check.
        /// </summary>
        void SetDeclineButton(int col)
        {
            var declineButton = new Button
            {
                Style = Application.Current.Resources["formPage_button"] as Style,
            };
            declineButton.Text = CultureUtility.GetResxNameByValue("Btn_Decline", false);
            declineButton.Command = DeclineAdjustmentCommand;
            declineButton.AutomationId = "AdjustmentDetailDeclineButton";
            declineButton.IsEnabled = true;
            Grid.SetColumn(declineButton, col);
            FooterButtonsContent.Children.Add(declineButton);
        }
        /// <summary>
        /// Uses the primary button style and binds ApproveAdjustmentCommand.
        /// </summary>
        void SetApproveButton(int col)
        {

            var approvalButton = new Button()
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Approve", false),
                Style = Application.Current.Resources["formPage_buttonPrimary"] as Style,
            };
            approvalButton.Command = ApproveAdjustmentCommand;
            approvalButton.AutomationId = "AdjustmentDetailApproveButton";
            approvalButton.IsEnabled = true;
            Grid.SetColumn(approvalButton, col);
            FooterButtonsContent.Children.Add(approvalButton);
        }
        /// <summary>
        /// Offers two tabs whose IDs, 36 and 16, are the LoadNMIOptionsData cases. An existing
        /// currentTab is kept; otherwise the first tab becomes the secondary tab. The count check
        /// always passes here because the list is built with two entries.
        /// </summary>
        void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab> {
                new MoreInfoTab{IsSelectedTab=false, TabCaption=CultureUtility.GetResxNameByValue("Adjustment_Details",false),
                    TabID= 36},
                new MoreInfoTab{IsSelectedTab=false, TabCaption=CultureUtility.GetResxNameByValue("Approval_History",false),
                    TabID=16}
            };

            //Selected Tab
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                //Default tab option Adjustment_Details
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }
        /// <summary>
        /// Ignores the call while busy; otherwise it sets busy and requests details by AdjustmentID
        /// for every document type. On success the callback stores the response, binds values and
        /// builds the footer; on failure it shows the response message. In every case the callback
        /// clears busy and refreshes command states.
        /// </summary>
        void LoadAdjustmentDetailData()
        {
            if (IsBusy)
            {
                // A second call made while a request is in flight is dropped rather than queued.
                return;
            }
            IsBusy = true;
            var input = new TimesheetAdjustmentDetailsRequest()
            {
                TimeSheetAdjustmentID = Adjustment.AdjustmentID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<TimesheetAdjustmentDetailsRequest, TimesheetAdjustmentDetailsResponse>
         (input, "GetTimesheetAdjustmentDetailsRequest", (TimesheetAdjustmentDetailsResponse response) =>
         {
             try
             {
                 if (response.ResultSuccess)
                 {
                     // Stored before binding because BindAdjustmentDetailPage and the grid read
                     // everything from this property.
                     TimesheetAdjustmentDetailsResponse = response;
                     BindAdjustmentDetailPage();
                     LoadFooterButton();
                 }
                 else
                 {
                     DialogService.ShowMessage(response, string.Empty);
                 }
             }
             catch (Exception ex)
             {
                 LoggerService.LogException(ex);
             }
             finally
             {
                 IsBusy = false;
                 RefreshCommandStates();
             }
         });
        }

        /// <summary>
        /// Derives the captions and display values that the grid reads, then builds the grid. For
        /// type "I" it also copies fields from Adjustment into the response details, so the grid
        /// labels that read the response show the list's invoice data.
        /// </summary>
        private void BindAdjustmentDetailPage()
        {
            AdjustmentTitleVisibility = true;

            DivisionVisibility = Adjustment.ClientName != null;
            ProjectNameCaption = CultureUtility.GetResxNameByValue("Project_Name", false);
            ResourceNameCaption = CultureUtility.GetResxNameByValue("Resource_Name", false);
            if (Adjustment.DocumentType == "I")
            {
                // The first flag that is not hidden wins. For example, HideSupplier true and
                // HideSupplierServiceProvider false give "Supplier / Service Provider" from
                // resources. If all three are hidden, the caption stays Resource_Name.
                if (!AdjustmentProperties.HideSupplier)
                {
                    ResourceNameCaption = CultureUtility.GetResxNameByValue("Supplier");
                }
                else if (!AdjustmentProperties.HideSupplierServiceProvider)
                {
                    ResourceNameCaption = CultureUtility.GetResxNameByValue("Supplier") + " / " + CultureUtility.GetResxNameByValue("Service_Provider");
                }
                else if (!AdjustmentProperties.HideServiceProvider)
                {
                    ResourceNameCaption = CultureUtility.GetResxNameByValue("Service_Provider");
                }


                // Engagement_Name wins when it is not hidden. Otherwise the combined "Project
                // Name(ID) / Engagement Name(ID)" caption is used. If both are hidden,
                // Project_Name stays.
                if (!AdjustmentProperties.HideEngagement)
                {
                    ProjectNameCaption = CultureUtility.GetResxNameByValue("Engagement_Name");
                }
                else if (!AdjustmentProperties.HideProjectEngagement)
                {
                    string project = CultureUtility.GetResxNameByValue("Project_Name") + "(" + CultureUtility.GetResxNameByValue("ID") + ")";
                    string engagement = CultureUtility.GetResxNameByValue("Engagement_Name") + "(" + CultureUtility.GetResxNameByValue("ID") + ")";
                    ProjectNameCaption = project + " / " + engagement;

                }
                // These writes change the stored response, so later readers such as the grid
                // labels and NavigateToDocumentDetailPage see the invoice values.
                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.SupplierName = Adjustment.SupplierName;
                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.ProjectName = Adjustment.ProjectName;
                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.ProjectEngagementName = Adjustment.ProjectEngagementName;
                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentTitle = Adjustment.AdjustmentTitle;
                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.OriginalDocument = Convert.ToString(Adjustment.DocumentID);
                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentCustomerAmount = Adjustment.AdjustmentCustomerAmount;
                CustomerAmount = TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentCustomerAmount;
                AdjustmentTitleVisibility = false;
                // Appends the engagement ID in parentheses, so a project name P with EngagementID
                // 12 gives "P(12)".
                ProjectName = Adjustment.ProjectName + "(" + Adjustment.EngagementID.ToString() + ")";
            }
            else
            {
                ProjectName = TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.ProjectName;
            }
            ResourceName = Adjustment.DocumentType == "I" ?
                                               Adjustment.SupplierName : TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.ResourceName;
            // For "I" this is the Service_Invoice caption, a space and the document ID. For other
            // types it is the original document text, a space and the timesheet or expense date
            // from the response.
            OriginalDocument = Adjustment.DocumentType == "I" ?
                                                CultureUtility.GetResxNameByValue("Service_Invoice") + " " + TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.OriginalDocument :
                                                TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.OriginalDocument + " " + TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.TimesheetOrExpenseDate;

            PayAmount = TimesheetAdjustmentDetailsResponse.ShouldDisplayPayRate ?
                                            TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentPayAmount : string.Empty;
            // When the bill rate is hidden, CustomerAmount keeps its earlier value: the invoice
            // amount for "I", otherwise whatever was set before.
            if (TimesheetAdjustmentDetailsResponse.ShouldDisplayBillRate)
            {
                CustomerAmount = TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentCustomerAmount;
            }

            // The balance row appears only when tracking is on, at least one field exists, the
            // user is of client type and the first field is marked visible to the manager. The
            // collection must not be null when tracking is on.
            if (Adjustment.SickTimeAccrualTracking && Adjustment.SickTimeCustomizedFieldsCollection.Count > 0 &&
                App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Client &&
                Adjustment.SickTimeCustomizedFieldsCollection[0].VisibleToManager)
            {
                SickTimeAccrualBalanceVisibility = true;
                SickTimeAccrualBalanceCaption = Adjustment.SickTimeCustomizedFieldsCollection[0].Caption;
                // DefaultValue must parse as a number, or this throws. The exception is logged
                // by the caller and the footer is not built. Example: "5" gives "5(Hours)". "1",
                // "0" and negative values use the singular, e.g. "-2(Hour)".
                SickTimeAccrualBalance = Convert.ToDouble(Adjustment.SickTimeCustomizedFieldsCollection[0].DefaultValue) > 1 ?
                   Adjustment.SickTimeCustomizedFieldsCollection[0].DefaultValue + "(" + CultureUtility.GetResxNameByValue("Hours") + ")" :
                   Adjustment.SickTimeCustomizedFieldsCollection[0].DefaultValue + "(" + CultureUtility.GetResxNameByValue("Hour") + ")";
            }
            else
            {
                SickTimeAccrualBalanceVisibility = false;
            }
            // Runs last because the grid reads every value derived above.
            BindAdjustmentDetailGrid();
        }
        /// <summary>
        /// Rebuilds the labels into the scroll view that is already shown. There are ten fixed rows
        /// plus one row each for division and sick time when they are visible, and rowCount places
        /// each label on the next free row.
        /// </summary>
        private void BindAdjustmentDetailGrid()
        {
            DetailsContent = new ContentView { };

            // Sets the content of the existing scroll view instead of replacing it, so the
            // instance already placed in DetailContentView shows the new grid.
            DetailsContentScrollview.Content = DetailsContent;
            DetailsContentScrollview.Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style;
            DetailsStackLayout = new StackLayout();
            int rowCount = 0;
            DetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            // Adding the division row first shifts everything down. With a division, business unit
            // lands on row 1 and sick time on row 11; without one, sick time lands on row 10.
            if (DivisionVisibility)
            {
                DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Ten fixed rows, one for each label from business unit through the original document
            // value below.
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            if (SickTimeAccrualBalanceVisibility)
            {
                DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            if (DivisionVisibility)
            {
                var divisionLabel = new SmartContentPageLabel
                {
                    AutomationId = "AdjustmentDetailDivisionLabel",
                    Caption = CultureUtility.GetResxNameByValue("Division", false),
                    Text = Adjustment != null && !string.IsNullOrWhiteSpace(Adjustment.ClientName) ?
                            Adjustment.ClientName : string.Empty
                };
                Grid.SetRow(divisionLabel, rowCount);
                DetailsGrid.Children.Add(divisionLabel);
                rowCount++;
            }
            // Each label falls back to an empty string when the response or the field is missing
            // or whitespace.
            var businessUnitLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailBULabel",
                Caption = CultureUtility.GetResxNameByValue("Business_Unit", false),
                Text = TimesheetAdjustmentDetailsResponse != null && !string.IsNullOrWhiteSpace(TimesheetAdjustmentDetailsResponse.BusinessUnit) ?
                            TimesheetAdjustmentDetailsResponse.BusinessUnit : string.Empty
            };
            Grid.SetRow(businessUnitLabel, rowCount);
            DetailsGrid.Children.Add(businessUnitLabel);
            rowCount++;


            var adjustmentIDLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailAdjustmentIDLabel",
                Caption = CultureUtility.GetResxNameByValue("ID", false),
                Text = TimesheetAdjustmentDetailsResponse != null && TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails != null
                           && !string.IsNullOrWhiteSpace(TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentID) ?
                            TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentID : string.Empty
            };
            Grid.SetRow(adjustmentIDLabel, rowCount);
            DetailsGrid.Children.Add(adjustmentIDLabel);
            rowCount++;

            var adjustmentTypeLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailAdjustmentITypeLabel",
                Caption = CultureUtility.GetResxNameByValue("Type", false),
                Text = TimesheetAdjustmentDetailsResponse != null && TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails != null
                          && !string.IsNullOrWhiteSpace(TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentType) ?
                            TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentType : string.Empty
            };
            Grid.SetRow(adjustmentTypeLabel, rowCount);
            DetailsGrid.Children.Add(adjustmentTypeLabel);
            rowCount++;

            var submittedLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailSubmitDateLabel",
                Caption = CultureUtility.GetResxNameByValue("Submitted", false),
                Text = TimesheetAdjustmentDetailsResponse != null && TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails != null
                        && !string.IsNullOrWhiteSpace(TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.SubmitDate) ?
                            TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.SubmitDate : string.Empty
            };
            Grid.SetRow(submittedLabel, rowCount);
            DetailsGrid.Children.Add(submittedLabel);
            rowCount++;

            var payAmountLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailPayAmountLabel",
                Caption = CultureUtility.GetResxNameByValue("Pay_Amount", false),
                Text = !string.IsNullOrWhiteSpace(PayAmount) ?
                            PayAmount : string.Empty
            };
            Grid.SetRow(payAmountLabel, rowCount);
            DetailsGrid.Children.Add(payAmountLabel);
            rowCount++;

            var adjustmentAmountLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailAdjustmentAmountLabel",
                Caption = CultureUtility.GetResxNameByValue("Adjustment_Amount", false),
                Text = !string.IsNullOrWhiteSpace(CustomerAmount) ?
                            CustomerAmount : string.Empty
            };
            Grid.SetRow(adjustmentAmountLabel, rowCount);
            DetailsGrid.Children.Add(adjustmentAmountLabel);
            rowCount++;

            var originalAmountLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailOriginalAmountLabel",
                Caption = CultureUtility.GetResxNameByValue("Original_Amount", false),
                Text = TimesheetAdjustmentDetailsResponse != null && TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails != null
                          && !string.IsNullOrWhiteSpace(TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.OriginalAmount) ?
                            TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.OriginalAmount : string.Empty
            };
            Grid.SetRow(originalAmountLabel, rowCount);
            DetailsGrid.Children.Add(originalAmountLabel);
            rowCount++;

            var adjustmentTitleLabel = new SmartContentPageLabel
            {
                AutomationId = "AdjustmentDetailAdjustmentTitleLabel",
                Caption = CultureUtility.GetResxNameByValue("Adjustment", false),
                Text = TimesheetAdjustmentDetailsResponse != null && TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails != null
                          && !string.IsNullOrWhiteSpace(TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentTitle) ?
                            TimesheetAdjustmentDetailsResponse.TimesheetAdjustmentDetails.AdjustmentTitle : string.Empty
            };
            Grid.SetRow(adjustmentTitleLabel, rowCount);
            DetailsGrid.Children.Add(adjustmentTitleLabel);
            rowCount++;

            // A plain Label acts as the header above the original document value instead of a
            // captioned label, so the value can be styled as a link separately.
            var originalDocumentHeader = new Label
            {
                AutomationId = "AdjustmentDetailOriginalDocumentLabel",
                Style = Application.Current.Resources["formPage_readOnlyGroup_label"] as Style,
                Padding = new Thickness(0, 0, 0, 8),
                FormattedText = CultureUtility.GetResxNameByValue("Item", false)
            };
            Grid.SetRow(originalDocumentHeader, rowCount);
            DetailsGrid.Children.Add(originalDocumentHeader);
            rowCount++;


            var originalDocument = new Label
            {
                AutomationId = "AdjustmentDetailOriginalDocumentValue",
                Style = Application.Current.Resources["formPage_readOnlyGroup_data"] as Style,
                Padding = new Thickness(0, 0, 0, 14),
                Text = !string.IsNullOrWhiteSpace(OriginalDocument) ?
                            OriginalDocument : string.Empty
            };
            // When enabled, the value gets the link style and a tap that runs
            // OpenOriginalDocumentCommand; otherwise it stays a plain, non-tappable data label.
            if (OriginalDocumentEnabled)
            {
                originalDocument.Style = Application.Current.Resources["linkLabelWithoutMargin"] as Style;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Command = OpenOriginalDocumentCommand;
                // Binds the parameter to the binding context; the command ignores any parameter it
                // receives.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                originalDocument.GestureRecognizers.Add(tapGestureRecognizer);
            }
            Grid.SetRow(originalDocument, rowCount);
            DetailsGrid.Children.Add(originalDocument);
            rowCount++;

            // The last row, so rowCount is not advanced after it.
            if (SickTimeAccrualBalanceVisibility)
            {
                var sickTimeAccrualBalanceLabel = new SmartContentPageLabel
                {
                    AutomationId = "AdjustmentDetailSickTimeAccrualBalanceLabel",
                    Caption = !string.IsNullOrWhiteSpace(SickTimeAccrualBalanceCaption) ?
                 SickTimeAccrualBalanceCaption : string.Empty,
                    Text = !string.IsNullOrWhiteSpace(SickTimeAccrualBalance) ?
                            SickTimeAccrualBalance : string.Empty
                };
                Grid.SetRow(sickTimeAccrualBalanceLabel, rowCount);
                DetailsGrid.Children.Add(sickTimeAccrualBalanceLabel);
            }

            // The grid is wrapped in the stack layout, and that layout becomes DetailsContent,
            // which already sits inside the scroll view.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
        }

        /// <summary>
        /// Opens the page for the source document by type: "T" a timesheet, "E" an expense report,
        /// and "I" a service invoice with the engagement and division. Any other code does nothing,
        /// and exceptions are logged.
        /// </summary>
        void NavigateToDocumentDetailPage()
        {
            try
            {
                switch (Adjustment.DocumentType)
                {
                    case "T":
                        AppNavigationService.NavigateTo(new TimesheetDetailPageViewModel(new Timesheet()
                        {
                            TimesheetID = Adjustment.DocumentID
                        }, false, false));
                        break;
                    case "E":
                        AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(new ExpenseReport()
                        {
                            ExpRptID = Adjustment.DocumentID
                        }));
                        break;
                    case "I":
                        AppNavigationService.NavigateTo(new ServiceInvoiceDetailPageViewModel
                        (Adjustment.DocumentID.ToString(), string.Empty, false, null, new ServiceInvoiceActivityRes()
                        {
                            EngagementID = Adjustment.EngagementID,
                            DivisionName = TimesheetAdjustmentDetailsResponse.Division,
                            IsFinalInvoice = string.Empty
                        }));
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Wraps Adjustment in a one-item list and keeps it only if it has exactly one sick-time
        /// field with a negative DefaultValue. A DefaultValue of "-3" prompts for confirmation,
        /// while "0" or "2" approves at once, and so does a collection with two fields.
        /// </summary>
        void PerformApprovals()
        {
            try
            {
                var queryAdjustments = new List<AdjustmentInfo> { Adjustment }?.Where(p => p.SickTimeCustomizedFieldsCollection != null && p.SickTimeCustomizedFieldsCollection.Count == 1 &&
                                  p.SickTimeCustomizedFieldsCollection.FirstOrDefault() != null && Convert.ToDouble(p.SickTimeCustomizedFieldsCollection.FirstOrDefault().DefaultValue) < 0);

                if (queryAdjustments != null && queryAdjustments.Any())
                {

                    var queryCollection = queryAdjustments;
                    foreach (AdjustmentInfo item in queryCollection)
                    {
                        // Create the message to display to current user
                        string errorMessage = CultureUtility.GetResxNameByValue("validation_adjustment1")
                        + Environment.NewLine
                        + item.ResourceName
                        + "\n(" + CultureUtility.GetResxNameByValue("Adjustment_ID") + ":"
                        + item.AdjustmentID.ToString() + ")\n"
                        + CultureUtility.GetResxNameByValue("Validation_AccrualBalance") + " "
                        + item.SickTimeCustomizedFieldsCollection.FirstOrDefault().DefaultValue
                        + CultureUtility.GetResxNameByValue("Hours")
                        + "\n\n" + CultureUtility.GetResxNameByValue("Continue_with_approval")
                        + CultureUtility.GetResxNameByValue("For_This") + CultureUtility.GetResxNameByValue("Adjustment_que");

                        // The dialog is asynchronous. Approval goes ahead only when Continue is
                        // chosen and the selection still holds the step.
                        DialogService.ConfirmDailog(errorMessage, "", CultureUtility.GetResxNameByValue("Continue"),
                       CultureUtility.GetResxNameByValue("Cancel"), (re) =>
                       {
                           if (re)
                           {
                               if (SelectedApproveAdjustmentData.Count > 0)
                               {
                                   ApproveOrDeclineAdjustment(3);
                               }
                           }
                       });
                    }

                }
                else
                {
                    ApproveOrDeclineAdjustment(3);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Action 3 sends the approval and shows the result popup. Any other value only opens the
        /// decline reason popup; the decline itself is sent later by DeclineProcessCommand.
        /// </summary>
        void ApproveOrDeclineAdjustment(int actionTypeID)
        {
            try
            {
                if (actionTypeID == 3)
                {
                    CallApproveDeclineServices(SelectedApproveAdjustmentData.ToList(), 3,
                        (result) =>
                        {
                            CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve", false));
                        });
                }
                else
                {
                    CallDeclineProcess();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Sets busy and refreshes the commands so the buttons disable. It stamps the action on
        /// every step and sends them all in one request. In the response callback it runs the
        /// caller's callback, logs any error, and always clears busy and refreshes the commands.
        /// </summary>
        void CallApproveDeclineServices(List<AdjustmentApprovalStep> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineAdjustmentResponse> callback)
        {
            try
            {
                IsBusy = true;
                RefreshCommandStates();
                // Writes actionTypeID onto each step, so every entry goes out with the same
                // action.
                approveDeclineList = approveDeclineList.Select(p => { p.ActionID = actionTypeID; return p; }).ToList();

                var input = new ApproveOrDeclineAdjustmentRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    AdjustmentApprovals = approveDeclineList
                };
                ServiceCaller.CallHostService<ApproveOrDeclineAdjustmentRequest, ApproveOrDeclineAdjustmentResponse>
                   (input, "ApproveOrDeclineAdjustmentRequest", (ApproveOrDeclineAdjustmentResponse r) =>
                   {
                       try
                       {
                           callback.Invoke(r);
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                       finally
                       {
                           IsBusy = false;
                           RefreshCommandStates();
                       }
                   });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Makes the bound buttons re-read their !IsBusy check after IsBusy changes. The
        /// open-document and cancel commands have no CanExecute and are not included.
        /// </summary>
        private void RefreshCommandStates()
        {
            (_approveAdjustmentCommand as Command)?.ChangeCanExecute();
            (_declineAdjustmentCommand as Command)?.ChangeCanExecute();
            (_declineProcessCommand as Command)?.ChangeCanExecute();
            (_openDeclinePopupCommand as Command)?.ChangeCanExecute();
            (_closeActionPopupCommand as Command)?.ChangeCanExecute();
        }

        /// <summary>
        /// Shows the result popup in the popover host. When SuccessIDs is empty, it lists one error
        /// entry per result message, or one entry with no title if there are none. Otherwise it
        /// lists one success entry for the selected step and arms the return to the list. Both
        /// calls here leave hasDeclines false.
        /// </summary>
        void CallApprovePopup(ApproveOrDeclineAdjustmentResponse response, string title, bool hasDeclines = false)
        {
            try
            {
                var popup = new Controls.TelnotraApprovalPopup(hasDeclines, false)
                {
                    HeaderCaption = title,
                };
                if (hasDeclines)
                {
                    popup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
                }

                popup.CloseActionPopupCommand = CloseActionPopupCommand;

                IsApprovePopupVisible = true;
                ApprovePopOverConentview.Content = popup;
                var successMessages = new List<MessageApprove>();
                // An empty SuccessIDs is treated as failure; isBackToList stays unchanged, so
                // closing keeps the user on this page.
                if (string.IsNullOrEmpty(response.SuccessIDs))
                {
                    if (response.ResultMessages.Count > 0)
                    {
                        foreach (var item in response.ResultMessages)
                        {
                            var erMessage = new MessageApprove();
                            erMessage.Title = item.Message.ToString();
                            erMessage.IsSuccess = false;
                            successMessages.Add(erMessage);
                        }
                    }
                    else
                    {
                        var erMessage = new MessageApprove();
                        erMessage.IsSuccess = false;
                        successMessages.Add(erMessage);
                    }
                    popup.ErrorMessages = successMessages;
                }
                else
                {
                    // Reads the single step the approve or decline command put in the selection.
                    Models.AdjustmentApprovalStep selectedData = SelectedApproveAdjustmentData.ToObservableCollection()[0];
                    var sucessMessage = new MessageApprove();
                    sucessMessage.PkID = selectedData.AdjustmentID.ToString();
                    sucessMessage.Title = selectedData.DisplayDeclineTitle.Replace(",", " .. ");
                    // In this branch SuccessIDs is non-empty, so IsSuccess is true.
                    sucessMessage.IsSuccess = string.IsNullOrEmpty(response.SuccessIDs) ? false : true;
                    successMessages.Add(sucessMessage);
                    popup.SuccessMessages = successMessages;
                    isBackToList = true;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Builds one decline reason from the first selected step and shows the decline popup. The
        /// popup is wired so that submitting runs DeclineProcessCommand and closing runs
        /// CloseActionPopupCommand. The selection must hold a step before this is called.
        /// </summary>
        void CallDeclineProcess()
        {
            try
            {
                var aDeclineMessage = SelectedApproveAdjustmentData[0];

                // A new collection is made each time, so any note typed in an earlier popup is
                // discarded.
                DeclineReasons = new ObservableCollection<DeclineReason>();
                DeclineReasons.Add(new DeclineReason()
                {
                    PkID = aDeclineMessage.AdjustmentID,
                    Title = aDeclineMessage.DisplayDeclineTitle.Replace(",", " .. "),
                    ReasonText = CultureUtility.GetResxNameByValue("Select_Reason")
                });
                IsApprovePopupVisible = true;
                var popup = new Controls.TelnotraDeclinePopup(false)
                {
                    DeclineReasons = DeclineReasons,
                    DeclineProccessCommand = DeclineProcessCommand,
                    CloseActionPopupCommand = CloseActionPopupCommand
                };
                ApprovePopOverConentview.Content = popup;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
