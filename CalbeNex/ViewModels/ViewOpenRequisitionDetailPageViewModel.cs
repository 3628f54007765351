/*
 * Shows the supplier-side detail page for one open requisition. The constructor keeps the list
 * item and starts a summary request. The success callback merges name/ID and start/end pairs into
 * combined fields, then builds the detail grid, the secondary tab list and the footer buttons.
 * LoadNMIOptionsData swaps DetailContentView to match the selected tab: the header tab reuses one
 * ScrollView, and most other tabs build a fresh child view model on each selection. IsBusy is
 * shared by both service calls and blocks a second request while one is in flight.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ViewOpenRequisitionDetailPageViewModel : BaseDetailWithTabViewModel
    {
        #region Fields
        /// <summary>
        /// The list item this page was opened from. It supplies ReqID, ReqDistID,
        /// RequisitionTypeID, the matching-candidate count and ShowSubmitLink to every request, tab
        /// and footer decision.
        /// </summary>
        private OpenRequisition openRequisition;
        /// <summary>
        /// Holds the last successful summary response; it is replaced as a whole in the LoadDetail
        /// callback.
        /// </summary>
        private GetRequisitionSummaryForSupplierResponse _requisitionResponseDetail;
        private CustomizedField _reqNameAndReqID;
        private CustomizedField _duration;
        /// <summary>
        /// The single ScrollView shown on the header tab. LoadOpenRequisitionDetailsGrid refills it
        /// in place rather than replacing it.
        /// </summary>
        private ScrollView _reqDetailsContentScrollview;
        private Grid _footerButtonsContent;
        private NotesListContentPageViewModel _notesViewModel;
        private ManagedProject _managedProject;
        private UDFListPageViewModel _customFieldsVM;

        #endregion

        #region Constructors
        public ViewOpenRequisitionDetailPageViewModel(OpenRequisition openRequisitionObject)
        {
            try
            {
                DetailPageHeader = "Open_Requisition".GetResxNameByValue();
                openRequisition = openRequisitionObject;
                LoadDetail();
                LoadNMIOptionsData(0);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            finally
            {
                // Runs even if loading throws, so IsBusy is never left set by construction. The
                // CloseActionPopupCommand guard depends on that flag.
                IsBusy = false;
            }
        }
        #endregion

        #region Parameters  
        /// <summary>
        /// Never returns null: before the summary loads, readers get an empty response object
        /// instead.
        /// </summary>
        public GetRequisitionSummaryForSupplierResponse RequisitionResponseDetail
        {
            get { return _requisitionResponseDetail ?? (_requisitionResponseDetail = new GetRequisitionSummaryForSupplierResponse()); }
            set { this.SetProperty(ref _requisitionResponseDetail, value); }
        }

        public CustomizedField ReqNameAndReqID
        {
            get { return _reqNameAndReqID ?? (_reqNameAndReqID = new CustomizedField()); }
            set { this.SetProperty(ref _reqNameAndReqID, value); }
        }
        public CustomizedField Duration
        {
            get { return _duration ?? (_duration = new CustomizedField()); }
            set { this.SetProperty(ref _duration, value); }
        }
        /// <summary>
        /// A null assignment is ignored, so the lazily created ScrollView, which may already be
        /// inside DetailContentView, cannot be dropped.
        /// </summary>
        public ScrollView ReqDetailsContentScrollview
        {
            get { return _reqDetailsContentScrollview ?? (_reqDetailsContentScrollview = new ScrollView()); }
            set
            {
                if (value != null)
                {
                    this.SetProperty(ref _reqDetailsContentScrollview, value);
                }
            }
        }
        /// <summary>
        /// LoadFooterButton assigns a new Grid on each call, so bindings see a replaced object
        /// rather than an edited one.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { this.SetProperty(ref _footerButtonsContent, value); }
        }
        public NotesListContentPageViewModel NotesViewModel { get { return _notesViewModel; } set { this.SetProperty(ref _notesViewModel, value); } }
        public ManagedProject ManagedProject { get { return _managedProject; } set { this.SetProperty(ref _managedProject, value); } }

        /// <summary>
        /// Starts as an empty ContentView, so the popup content is never null even before anything
        /// is shown in it.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();
        public ContentView ApprovePopOverConentview { get { return _approvePopOverConentview; } set { this.SetProperty(ref _approvePopOverConentview, value); } }
        public UDFListPageViewModel CustomFieldsVM { get { return _customFieldsVM ?? (_customFieldsVM = new UDFListPageViewModel()); } set { this.SetProperty(ref _customFieldsVM, value); } }
        #endregion

        #region Command
        private ICommand _closeActionPopupCommand;
        /// <summary>
        /// Can run only while IsBusy is false. It hides the popup and swaps in an empty
        /// ContentView, so the next opening does not briefly show the old content.
        /// </summary>
        public ICommand CloseActionPopupCommand { get { return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) => {
                    try
                    {
                        IsApprovePopupVisible = false;
                        ////For Clear Previous Data In Pop-up
                        ApprovePopOverConentview.Content = new ContentView();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    } }, (_) => { return (!IsBusy); })); } set { _closeActionPopupCommand = value; } }

        private ICommand _matchingCandidateCommand;
        /// <summary>
        /// Opens the matching-candidates page with the list item and the proposal deadline field.
        /// Because of the lazy getter, before the summary loads this passes the field of an empty
        /// placeholder response.
        /// </summary>
        public ICommand MatchingCandidateCommand { get { return _matchingCandidateCommand ?? (_matchingCandidateCommand = new Command((obj) => {
                    try
                    {
                        AppNavigationService.NavigateTo(new ViewMatchingCandidatePageViewModel(openRequisition, RequisitionResponseDetail.SubmitProposalsByDate), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    } }));} set { _matchingCandidateCommand = value; }}

        private ICommand _viewAllCanidateCommand;
        /// <summary>
        /// Same as the matching command, but it opens the full candidate list. It is wired to the
        /// footer button shown when ShowSubmitLink is set.
        /// </summary>
        public ICommand ViewAllCanidateCommand { get { return _viewAllCanidateCommand ?? (_viewAllCanidateCommand = new Command((obj) => {
                    try
                    {
                        AppNavigationService.NavigateTo(new ViewAllCandidatePageViewModel(openRequisition, RequisitionResponseDetail.SubmitProposalsByDate), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    } }));} set { _viewAllCanidateCommand = value; }}

        #endregion
        #region Method

        /// <summary>
        /// Does nothing while another request holds IsBusy. Otherwise it sets the flag and requests
        /// the summary by requisition ID, using the vendor contact's ClientID and the logged-on
        /// user. The callback clears the flag in its finally block.
        /// </summary>
        void LoadDetail()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            ServiceCaller.CallHostService<GetRequisitionSummaryForSupplierRequest, GetRequisitionSummaryForSupplierResponse>
                    (

                            new GetRequisitionSummaryForSupplierRequest
                            {
                                RequisitionID = openRequisition.ReqID,
                                ClientID = App.UserSession.VendorContatcs.ClientID,
                                LoggedonUser = App.UserSession.LoggedonUser,
                            },
                             "GetRequisitionSummaryForSupplierRequest",
                             (response) =>
                             {
                                try
                                {
                                    if (response.ResultSuccess)
                                    {
                                        // Only FieldValue is checked for empty, so Description
                                        // itself must be non-null here.
                                        if (!string.IsNullOrEmpty(response.Description.FieldValue))
                                        {
                                            response.Description.FieldValue = response.Description.FieldValue.Replace(Environment.NewLine, Environment.NewLine);
                                            // Turns each bare carriage return into
                                            // Environment.NewLine. For example, with "\n" as
                                            // NewLine, "Line1\rLine2" becomes "Line1\nLine2".
                                            response.Description.FieldValue = response.Description.FieldValue.Replace("\r", Environment.NewLine);
                                        }

                                        // Stored before the derived fields are built, because
                                        // everything below reads the response through this
                                        // property.
                                        RequisitionResponseDetail = response;
                                        // Visible and modifiable is the default. Only the branch
                                        // where both parts are hidden turns them off.
                                        ReqNameAndReqID.IsVisible = true;
                                        ReqNameAndReqID.IsModify = true;
                                        if (RequisitionResponseDetail.RequisitionID.IsVisible && RequisitionResponseDetail.RequisitionName.IsVisible)
                                        {
                                            // Both parts are visible, so they are joined as name
                                            // then ID in parentheses. For example, name "Nurse"
                                            // and ID "1042" give "Nurse (1042)", and the captions
                                            // are joined the same way.
                                            ReqNameAndReqID.Caption = RequisitionResponseDetail.RequisitionName.Caption + " (" + RequisitionResponseDetail.RequisitionID.Caption + ")";
                                            ReqNameAndReqID.FieldValue = RequisitionResponseDetail.RequisitionName.FieldValue + " (" + RequisitionResponseDetail.RequisitionID.FieldValue + ")";
                                        }
                                        else if (RequisitionResponseDetail.RequisitionID.IsVisible && !RequisitionResponseDetail.RequisitionName.IsVisible)
                                        {
                                            ReqNameAndReqID.Caption = RequisitionResponseDetail.RequisitionID.Caption;
                                            ReqNameAndReqID.FieldValue = RequisitionResponseDetail.RequisitionID.FieldValue;
                                        }
                                        else if (!RequisitionResponseDetail.RequisitionID.IsVisible && RequisitionResponseDetail.RequisitionName.IsVisible)
                                        {
                                            ReqNameAndReqID.Caption = RequisitionResponseDetail.RequisitionName.Caption;
                                            ReqNameAndReqID.FieldValue = RequisitionResponseDetail.RequisitionName.FieldValue;
                                        }
                                        else
                                        {
                                            ReqNameAndReqID.IsVisible = false;
                                            ReqNameAndReqID.IsModify = false;
                                            ReqNameAndReqID.Caption = string.Empty;
                                            ReqNameAndReqID.FieldValue = string.Empty;
                                        }
                                        // Copied onto the response because
                                        // LoadOpenRequisitionDetailsGrid reads the combined field
                                        // from RequisitionResponseDetail, not from this property.
                                        RequisitionResponseDetail.ReqNameAndReqID = ReqNameAndReqID;

                                        // The caption is localized here and kept in every case;
                                        // only the value depends on which dates are visible.
                                        Duration.Caption = "Duration".GetResxNameByValue();
                                        Duration.IsVisible = true;
                                        Duration.IsModify = true;
                                        if (RequisitionResponseDetail.StartDate.IsVisible && RequisitionResponseDetail.EndDate.IsVisible)
                                        {
                                            // Both dates are visible, so the value reads start
                                            // then end with " - " between, for example "S - E". If
                                            // only one is visible, that one is shown alone.
                                            Duration.FieldValue = RequisitionResponseDetail.StartDate.FieldValue + " - " + RequisitionResponseDetail.EndDate.FieldValue;
                                        }
                                        else if (RequisitionResponseDetail.StartDate.IsVisible && !RequisitionResponseDetail.EndDate.IsVisible)
                                        {
                                            Duration.FieldValue = RequisitionResponseDetail.StartDate.FieldValue;
                                        }
                                        else if (!RequisitionResponseDetail.StartDate.IsVisible && RequisitionResponseDetail.EndDate.IsVisible)
                                        {
                                            Duration.FieldValue = RequisitionResponseDetail.EndDate.FieldValue;
                                        }
                                        else
                                        {
                                            Duration.IsVisible = false;
                                            Duration.IsModify = false;
                                            Duration.FieldValue = string.Empty;
                                        }
                                        // Attached to the response for the same reason as
                                        // ReqNameAndReqID: the detail grid reads Duration from
                                        // there.
                                        RequisitionResponseDetail.Duration = Duration;

                                        ManagedProject = response.ManagedProject;
                                        // This order matters. The grid needs the merged fields set
                                        // above, LoadMoreInfoData reads ManagedProject and
                                        // PreIdentifiedReq from the stored response, and the
                                        // footer only reads the list item.
                                        LoadOpenRequisitionDetailsGrid();
                                        LoadMoreInfoData();
                                        LoadFooterButton();
                                    }
                                    else
                                    {
                                        // On a failed result the user sees the response message,
                                        // and the grid, tabs and footer are left as they were.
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


        /// <summary>
        /// Builds a fresh Grid each call and places it in the existing ScrollView, so the header
        /// tab already showing that ScrollView updates without reassigning DetailContentView. The
        /// resource key must exist in the application resources, or the lookup fails.
        /// </summary>
        void LoadOpenRequisitionDetailsGrid()
        {
            ReqDetailsContentScrollview.Style = (Style)Xamarin.Forms.Application.Current.Resources["modalPanelPage_scrollView"];
            var reqDetailContentGrid = new Grid()
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            ReqDetailsContentScrollview.Content = reqDetailContentGrid;
            // Tracks the next free row. Each visible field adds one Auto-height row and takes it,
            // so hidden fields leave no gaps. For example, if the name/ID row is hidden and
            // Description is visible, Description lands in row 0.
            var rowIndex = 0;
            if (RequisitionResponseDetail != null)
            {
                // The merged name/ID field is shown with the shared WELNEVIKLabel control;
                // PageType "Detail" is passed to every such label in this grid.
                if (RequisitionResponseDetail.ReqNameAndReqID != null && RequisitionResponseDetail.ReqNameAndReqID.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var reqNameAndReqIDFCMLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.ReqNameAndReqID, AutomationId = "ReqDetailPageReqNameWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(reqNameAndReqIDFCMLable, rowIndex);
                    reqDetailContentGrid.Children.Add(reqNameAndReqIDFCMLable);
                    rowIndex = rowIndex + 1;
                }
                // Description uses SmartContentPageLabel with a separate caption and text rather
                // than passing the whole field, and shows the newline-normalized value from
                // LoadDetail.
                if (RequisitionResponseDetail.Description != null && RequisitionResponseDetail.Description.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var descriptionLable = new SmartContentPageLabel() { AutomationId = "DetailPageDescriptionValue", Caption = RequisitionResponseDetail.Description.Caption, Text = RequisitionResponseDetail.Description.FieldValue };
                    Grid.SetRow(descriptionLable, rowIndex);
                    reqDetailContentGrid.Children.Add(descriptionLable);
                    rowIndex = rowIndex + 1;
                }
                if (RequisitionResponseDetail.Duration != null && RequisitionResponseDetail.Duration.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var durationWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.Duration, AutomationId = "ReqDetailPageDurationWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(durationWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(durationWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }
                // The proposal deadline shown here is the same field passed to both candidate
                // pages by the footer commands.
                if (RequisitionResponseDetail.SubmitProposalsByDate != null && RequisitionResponseDetail.SubmitProposalsByDate.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var submitProposalsByDateWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.SubmitProposalsByDate, AutomationId = "ReqDetailPageSubmitProposalsByDateWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(submitProposalsByDateWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(submitProposalsByDateWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }

                if (RequisitionResponseDetail.BusinessUnit != null && RequisitionResponseDetail.BusinessUnit.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var businessUnitWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.BusinessUnit, AutomationId = "ReqDetailPageBusinessUnitWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(businessUnitWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(businessUnitWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }

                if (RequisitionResponseDetail.VelvaNixContact != null && RequisitionResponseDetail.VelvaNixContact.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var velvaNixContactWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.VelvaNixContact, AutomationId = "ReqDetailPageVelvaNixContactWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(velvaNixContactWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(velvaNixContactWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }

                if (RequisitionResponseDetail.VelvaNixEmail != null && RequisitionResponseDetail.VelvaNixEmail.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var velvaNixEmailWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.VelvaNixEmail, AutomationId = "ReqDetailPageVelvaNixEmailWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(velvaNixEmailWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(velvaNixEmailWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }

                if (RequisitionResponseDetail.PONumber != null && RequisitionResponseDetail.PONumber.IsVisible)
                {
                    reqDetailContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var welnevikPONumberWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.PONumber, AutomationId = "ReqDetailPagefcmPONumberWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(welnevikPONumberWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(welnevikPONumberWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }

                if (RequisitionResponseDetail.ReferenceNumber != null && RequisitionResponseDetail.ReferenceNumber.IsVisible)
                {
                    var referenceNumberWELNEVIKLable = new WELNEVIKLabel() { WELNEVIKData = RequisitionResponseDetail.ReferenceNumber, AutomationId = "ReqDetailPagefcmPONumberWELNEVIKLable", PageType = "Detail" };
                    Grid.SetRow(referenceNumberWELNEVIKLable, rowIndex);
                    reqDetailContentGrid.Children.Add(referenceNumberWELNEVIKLable);
                    rowIndex = rowIndex + 1;
                }
            }
        }

        /// <summary>
        /// Called with 0 from the constructor and with a tab ID on selection. It hides the submit
        /// and decline footer buttons first, and only the header case turns the page's own footer
        /// buttons back on.
        /// </summary>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            IsFooterContentButtonsVisible = false;//To turn off submit and decline buttons
            switch (nmiOption)
            {
                // The primary tab and the constructor pass 0 for the header tab.
                case 0:
                case (int)NMIOptions.NMIHeader:
                    // Reuses the one ScrollView, so returning to the header shows the grid already
                    // built, with no new request.
                    DetailContentView.Content = ReqDetailsContentScrollview;
                    SecondaryClicked = false;
                    // Uses the same two conditions LoadFooterButton uses to add buttons. For
                    // example, count 0 with ShowSubmitLink false shows no footer.
                    IsFooterButtonsVisible = openRequisition.MatchingCandidatesCount > 0 || openRequisition.ShowSubmitLink;
                    break;
                case (int)NMIOptions.NMIRequirements:
                    // Each of these tab cases builds a new child view model every time the tab is
                    // selected, so its data is loaded again on each visit.
                    DetailContentView.Content = AppNavigationService.GetContentView(new ViewOpenRequisitionRequirementsPageViewModel(openRequisition.ReqID, this));
                    break;
                case (int)NMIOptions.NMISubmissions:
                    DetailContentView.Content = AppNavigationService.GetContentView(new ViewOpenRequisitionSubmissionsListPageViewModel(openRequisition.ReqID, openRequisition.ReqDistID, openRequisition.RequisitionName, openRequisition));
                    break;
                case (int)NMIOptions.NMICompetencies:
                    DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionCompetenciesPageViewModel(openRequisition.ReqID, "viewopenrequistiondetailpage"));
                    break;
                case (int)NMIOptions.NMICertificates:
                    DetailContentView.Content = AppNavigationService.GetContentView(new ViewOpenRequisitionCertificationPageViewModel(openRequisition.ReqID));
                    break;
                case (int)NMIOptions.NMIUDF:
                    // Custom fields take a service round trip; DetailContentView changes only in
                    // that call's success callback.
                    GetRequisitionCustomFields();
                    break;
                case (int)NMIOptions.NMIWorkSchedule:
                    DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionWorkSchedulePageViewModel(openRequisition.ReqID, false));
                    break;
                case (int)NMIOptions.NMIWorkLocation:
                    DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionWorkLocationPageViewModel(openRequisition.ReqID, 1));
                    break;
                case (int)NMIOptions.NMIPricing:
                    DetailContentView.Content = AppNavigationService.GetContentView(new OpenRequisitionPricePageViewModel(openRequisition.ReqID));
                    break;
                case (int)NMIOptions.NMIAttachments:
                    DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionAttachmentsPageViewModel(openRequisition.ReqID, 0));
                    break;
                case (int)NMIOptions.NMIManagedProject:
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new ManagedProjectPageViewModel());
                    break;
                case (int)NMIOptions.NMINotes:
                    // The note context is placed in the app-wide ApplicationDataViewModel just
                    // before the notes view model is created. ObjectID and IsPIReq both follow the
                    // response's PreIdentifiedReq flag.
                    App.ApplicationDataViewModel = new Note { ClientID = App.UserSession.VendorContatcs.ClientID, PKID = openRequisition.ReqID, ObjectID = (RequisitionResponseDetail != null && RequisitionResponseDetail.PreIdentifiedReq) ? (int)NoteType.PreIdentifiedReq : (int)NoteType.Requisition, RequisitionTypeID = openRequisition.RequisitionTypeID, IsPIReq = RequisitionResponseDetail != null && RequisitionResponseDetail.PreIdentifiedReq, ObjectStatusID = RequisitionResponseDetail.ReqStatusID, NotesTitle = "Notes".GetResxNameByValue(), ReqDistID = openRequisition.ReqDistID };
                    NotesViewModel = new NotesListContentPageViewModel();
                    DetailContentView.Content = AppNavigationService.GetContentView(NotesViewModel);
                    break;
                default:
                    IsFooterContentButtonsVisible = false;//To turn off submit and decline buttons
                    break;
            }
        }
        #endregion

        #region API CALL and HANDLE RESPONSE

        /// <summary>
        /// Rebuilds the tab list from scratch. It always has nine fixed tabs, plus Managed Projects
        /// when the response enables it and Notes unless the requisition is pre-identified.
        /// </summary>
        private void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab> { new MoreInfoTab { IsSelectedTab = false, TabCaption = "Requirements".GetResxNameByValue(), TabID = (int)NMIOptions.NMIRequirements },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Submissions".GetResxNameByValue(), TabID = (int)NMIOptions.NMISubmissions },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Competencies".GetResxNameByValue(), TabID = (int)NMIOptions.NMICompetencies },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Certifications".GetResxNameByValue(), TabID = (int)NMIOptions.NMICertificates },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Custom_Fields".GetResxNameByValue(), TabID = (int)NMIOptions.NMIUDF },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Work_Schedule".GetResxNameByValue(), TabID = (int)NMIOptions.NMIWorkSchedule },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Work_Location".GetResxNameByValue(), TabID = (int)NMIOptions.NMIWorkLocation },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Pricing".GetResxNameByValue(), TabID = (int)NMIOptions.NMIPricing },
                                        new MoreInfoTab { IsSelectedTab = false, TabCaption = "Attachments".GetResxNameByValue(), TabID = (int)NMIOptions.NMIAttachments }
                                    };
            if (RequisitionResponseDetail.ManagedProject != null && RequisitionResponseDetail.ManagedProject.ShowManagedProject)
            {
                MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = "Managed_Projects".GetResxNameByValue(), TabID = (int)NMIOptions.NMIManagedProject });
            }
            if (!RequisitionResponseDetail.PreIdentifiedReq)
            {
                MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = "Notes".GetResxNameByValue(), TabID = Convert.ToInt32(NMIOptions.NMINotes) });
            }
            ////Restored the previous tap while passing data to another view model
            if (currentTab != null)
            {
                this.secondaryTab = this.currentTab;
                this.SecondaryCaption = this.secondaryTab.TabCaption;
            }
            else
            {
                this.secondaryTab = MoreInfoOptions.FirstOrDefault(); ////secondaryTab will act as reference for NMI
                this.SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }

        /// <summary>
        /// Replaces the footer grid. There is always one star column, and a second equal column is
        /// added only when there are matching candidates.
        /// </summary>
        private void LoadFooterButton()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            FooterButtonsContent.ColumnSpacing = 16;
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // With a count of 3 and ShowSubmitLink set, this gives two equal columns 16 units
            // apart: Matching Candidates on the left and View All on the right.
            if (openRequisition.MatchingCandidatesCount > 0)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            ////Matching Candidates
            if (openRequisition.MatchingCandidatesCount > 0)
            {
                SetMatchingCanidateButton();
            }
            ////Submit Button
            if (openRequisition.ShowSubmitLink)
            {
                SetViewAllCandidateButton();
            }
        }

        /// <summary>
        /// Places a bubble button in column 0 that shows the matching-candidate count as text and
        /// runs MatchingCandidateCommand.
        /// </summary>
        private void SetMatchingCanidateButton()
        {
            var bubbleButton = new TelnotraBubbleCountButton()
            {
                ButtonTitle = "Matching_Candidates".GetResxNameByValue(),
                ButtonCommand = MatchingCandidateCommand,
                AutomationId = "RequisitionDetailCompareButton",
                BubbleCount = openRequisition.MatchingCandidatesCount.ToString(),
                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Color_7B7B7B"],
            };
            bubbleButton.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Color_7B7B7B"];
            Grid.SetColumn(bubbleButton, 0);
            FooterButtonsContent.Children.Add(bubbleButton);
        }

        private void SetViewAllCandidateButton()
        {
            var viewAllCandidate = new Button()
            {
                Text = "View_All_Candidates".GetResxNameByValue(),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_buttonPrimary"],
                Command = ViewAllCanidateCommand,
                AutomationId = "RequisitionDetailApproveButton",
                IsEnabled = true
            };
            // Takes the second column only when the matching button holds the first. With no
            // matching candidates it sits alone in column 0 of the single-column grid.
            Grid.SetColumn(viewAllCandidate, openRequisition.MatchingCandidatesCount > 0 ? 1 : 0);
            FooterButtonsContent.Children.Add(viewAllCandidate);
        }
        /// <summary>
        /// Shares the IsBusy guard with LoadDetail, so selecting Custom Fields while the summary is
        /// still loading sends no request and leaves the content unchanged.
        /// </summary>
        private void GetRequisitionCustomFields()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Unlike the summary request, this one takes ClientID from CurrentUserInfo. The object
            // type, common subtype and requisition type together select which custom fields come
            // back.
            ServiceCaller.CallHostService<RequisitionCustomFieldsRequest, RequisitionCustomFieldsResponse>
                    (
                            new RequisitionCustomFieldsRequest
                            {
                                RequisitionID = openRequisition.ReqID,
                                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                                LoggedonUser = App.UserSession.LoggedonUser,                              
                                ObjectTypeID = (int)CustomFieldObjectType.Req,
                                ObjectSubTypeID = (int)EntityObjectTypeFilters.Common,
                                ObjectSubTypeID2 = openRequisition.RequisitionTypeID
                            },
                            "GetRequisitionCustomFieldsForSupplierRequest",
                                  (r) =>
                                  {
                                      try
                                      {
                                          if (r.ResultSuccess)
                                          {
                                              // The same lazily created CustomFieldsVM is refilled
                                              // on each visit rather than rebuilt.
                                              CustomFieldsVM.CustomFields = r.RequisitionCustomFields.ToObservableCollection();
                                              // An empty list turns on the no-records view, and
                                              // the edit view is hidden so the fields are
                                              // read-only on this page.
                                              CustomFieldsVM.IsVisibleNoRecords = r.RequisitionCustomFields.Count == 0;
                                              CustomFieldsVM.IsUdfEditVisible = false;
                                              CustomFieldsVM.IsUdfListVisible = true;
                                              // DetailContentView itself is replaced here, while
                                              // the other tabs set its Content.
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
        #endregion
    }
}
