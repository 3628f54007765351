using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Grid = Xamarin.Forms.Grid;


namespace CalbeNex.ViewModels
{
    /// <summary>
    /// View model for one project's detail screen. It builds the detail, rates and footer views in
    /// code and swaps the content of DetailContentView between the details scroll view and the
    /// more-info tabs. When it is opened for approval, it also drives the approve and decline
    /// popups.
    /// </summary>
    public class ProjectDetailPageViewModel : BaseDetailWithTabViewModel
    {
        #region protected/private objects
        /// <summary>
        /// One instance is reused for every details load. LoadProjectDetailsData replaces its
        /// Content, and LoadNMIOptionsData(0) places this same instance back into
        /// DetailContentView.
        /// </summary>
        private ScrollView _detailsContentScrollview;
        /// <summary>
        /// Wrapper inside the scroll view. It receives the ProjectDetails stack once header data
        /// exists and stays empty otherwise.
        /// </summary>
        private ContentView _detailsContent;
        private Grid _detailsGrid;
        /// <summary>
        /// Header fields from the last successful GetProjectHeaderInfoRequest. The ResourceName and
        /// Rate values may already be blanked by the permission rules in GetProjectDetails.
        /// </summary>
        private ProjectHeaderInfo _projectData;
        /// <summary>
        /// These three spend objects are read only by LoadRatesData, which runs only when a rate
        /// exists and the rates permission is held.
        /// </summary>
        private ActualSpend _actualSpend = null;
        private SpendLimit _spendLimit = null;
        private EstimatedSpend _estimatedSpend = null;
        /// <summary>
        /// LoadMoreInfoData reads this to decide whether the managed projects tab is added, so it
        /// must be set before that method runs.
        /// </summary>
        private ManagedProject _managedProject = null;
        /// <summary>
        /// Status from the header response. It is passed as ObjectStatusID when the notes tab
        /// builds its Note context.
        /// </summary>
        private int _projStatusID = 0;
        /// <summary>
        /// The division label is added only when this is not null or empty.
        /// </summary>
        private string _divisionName = string.Empty;
        /// <summary>
        /// Both track code permission flags are copied from the header response on each successful
        /// load.
        /// </summary>
        private bool _hasAssignTrackcodePermission = false;
        private bool _hasAddTrackcodePermission = false;
        private StackLayout _projectDetails;
        private string _businessUnit;
        private string _projectName;
        /// <summary>
        /// Created empty on first read. It grows by one page of track codes per fetch and is
        /// rebuilt as a new collection each time.
        /// </summary>
        private ObservableCollection<SelectListItem> _projectTrackCodesList;
        private Grid _footerButtonsContent;
        /// <summary>
        /// Passed to every permission check and to the notes context, so permissions are evaluated
        /// for this requisition type within the Projects module.
        /// </summary>
        private int requisitionTypeID;
        /// <summary>
        /// Set once from the constructor. It controls whether the footer buttons are built and,
        /// together with NMIVisibility, whether the Need More Information tab appears.
        /// </summary>
        private bool isApprovalRequest = false;
        /// <summary>
        /// Sent with each approve or decline entry and passed to the Need More Information view
        /// model.
        /// </summary>
        private int approvalStepID;
        /// <summary>
        /// Becomes true only after a response with success IDs. From then on, closing the popup
        /// leaves this page and reloads the approval list.
        /// </summary>
        private bool isBackToList = false;

        /// <summary>
        /// Holds the projects sent in an approve or decline request. On this screen
        /// ApproveOrDeclineProject resets it to a single entry before each action.
        /// </summary>
        private ObservableCollection<ProjectDetails> _selectedProjectsForApprovals;
        #endregion

        #region properties
        /// <summary>
        /// Identifies the project in every request made here: header, track codes, approval, notes
        /// and need more information.
        /// </summary>
        public int ProjectID { get; set; }
        /// <summary>
        /// Version from the header response. It is shown as a label, copied into the approval entry
        /// and used in popup titles.
        /// </summary>
        public string VersionNumber { get; set; }
        /// <summary>
        /// Comes from the constructor's isNMIVisbility argument, which defaults to true. It has an
        /// effect only when isApprovalRequest is also true.
        /// </summary>
        public bool NMIVisibility { get; set; }
        public ICommand NavigateToAddNoteCommand { get; set; }
        /// <summary>
        /// Total track code count reported by the server in the last page response.
        /// LoadProjectTrackCodes compares the loaded count against it to decide whether to fetch
        /// more.
        /// </summary>
        public int RecordCount { get; set; }
        public ScrollView DetailsContentScrollview
        {
            // Created on first read, so bindings and LoadProjectDetailsData can use it before
            // anything is assigned.
            get { return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView()); }
            set
            {
                // Null assignments are ignored, so the getter never has to recreate a scroll view
                // that was cleared on purpose.
                if (value != null)
                {
                    SetProperty(ref _detailsContentScrollview, value);
                }
            }
        }
        /// <summary>
        /// Inner container of the details scroll view. Each call to LoadProjectDetailsData assigns
        /// a fresh instance.
        /// </summary>
        public ContentView DetailsContent
        {
            get
            {
                return _detailsContent;
            }
            set
            {
                SetProperty(ref _detailsContent, value);
            }
        }
        public Grid DetailsGrid
        {
            get
            {
                return _detailsGrid;
            }
            set
            {
                SetProperty(ref _detailsGrid, value);
            }
        }

        public ProjectHeaderInfo ProjectData
        {
            get
            {
                return _projectData;
            }
            set
            {
                SetProperty(ref _projectData, value);
            }
        }

        public ActualSpend ActualSpend
        {
            get
            {
                return _actualSpend;
            }
            set
            {
                SetProperty(ref _actualSpend, value);
            }
        }

        public SpendLimit SpendLimit
        {
            get
            {
                return _spendLimit;
            }
            set
            {
                SetProperty(ref _spendLimit, value);
            }
        }

        public EstimatedSpend EstimatedSpend
        {
            get
            {
                return _estimatedSpend;
            }
            set
            {
                SetProperty(ref _estimatedSpend, value);
            }
        }

        public ManagedProject ManagedProject
        {
            get
            {
                return _managedProject;
            }
            set
            {
                SetProperty(ref _managedProject, value);
            }
        }

        public int ProjStatusID
        {
            get { return _projStatusID; }
            set { SetProperty(ref _projStatusID, value); }
        }

        public string DivisionName
        {
            get { return _divisionName; }
            set { SetProperty(ref _divisionName, value); }
        }

        public bool HasAssignTrackcodePermission
        {
            get { return _hasAssignTrackcodePermission; }
            // Unlike the other properties, this setter does not raise a change notification.
            set { _hasAssignTrackcodePermission = value; }
        }

        public bool HasAddTrackcodePermission
        {
            get { return _hasAddTrackcodePermission; }
            set { SetProperty(ref _hasAddTrackcodePermission, value); }
        }

        /// <summary>
        /// Stack of detail labels built by LoadProjectDetailsData. LoadRatesData appends to the
        /// same instance, so it must be assigned before that call.
        /// </summary>
        public StackLayout ProjectDetails
        {
            get { return _projectDetails; }
            set { SetProperty(ref _projectDetails, value); }
        }

        /// <summary>
        /// The business unit row collapses to zero height unless the field exists and is marked
        /// visible.
        /// </summary>
        public GridLength BusinessUnitHeight
        {
            get
            {
                // Worked case: a BusinessUnit field with IsVisible false gives a height of 0, a
                // null ProjectData or BusinessUnit also gives 0, and only a present, visible field
                // gives Auto.
                return 
                    (ProjectData != null && ProjectData.BusinessUnit != null && ProjectData.BusinessUnit.IsVisible)
                    ? GridLength.Auto : new GridLength(0);
            }
        }

        /// <summary>
        /// Filled from ProjectData.BusinessUnit.FieldValue after a successful load. It stays unset
        /// when the response has no business unit field.
        /// </summary>
        public string BusinessUnit
        {
            get
            {
                return _businessUnit;
            }
            set
            {
                SetProperty(ref _businessUnit, value);
            }
        }

        /// <summary>
        /// Filled from ProjectData.ProjectName.FieldValue after a successful load, alongside
        /// BusinessUnit.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                SetProperty(ref _projectName, value);
            }
        }

        public ObservableCollection<SelectListItem> ProjectTrackCodesList
        {
            // Created empty on first read. LoadProjectTrackCodes assigns a new concatenated
            // collection after each fetched page instead of adding items in place.
            get { return _projectTrackCodesList ?? (_projectTrackCodesList = new ObservableCollection<SelectListItem>()); }
            set { SetProperty(ref _projectTrackCodesList, value); }
        }

        public Grid FooterButtonsContent
        {
            // Starts as an empty grid, so the footer binding has a value before LoadFooterButton
            // builds the real buttons or when none are built.
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty(ref _footerButtonsContent, value); }
        }

        /// <summary>
        /// Its Content is swapped between the approval result popup, the decline reason popup, and
        /// an empty ContentView when a popup closes.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();
        public ContentView ApprovePopOverConentview {
            get
            {
                return _approvePopOverConentview;
            }

            set
            {
                SetProperty(ref _approvePopOverConentview, value);
            }
        }

        public ObservableCollection<ProjectDetails> SelectedProjectsForApprovals {
            // Created empty on first read, so Clear and Add in the approval methods never meet a
            // null collection.
            get { return _selectedProjectsForApprovals ?? (_selectedProjectsForApprovals = new ObservableCollection<ProjectDetails>()); }
            set { SetProperty(ref _selectedProjectsForApprovals, value); }
        }

        private bool _isResubmitConfirmVisible;
        public bool IsResubmitConfirmVisible
        {
            get { return _isResubmitConfirmVisible; }
            set { SetProperty(ref _isResubmitConfirmVisible, value); }
        }
        #endregion

        #region ICommands

        private ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            get
            {
                // Each command property here is created once on first read and cached in its
                // field. Its CanExecute lambda reports false while IsBusy is set.
                return _primaryTabCommand ?? (_primaryTabCommand = new Command(
                obj =>
                {
                    try
                    {
                        // Clicking the primary tab returns to the details content and clears the
                        // remembered secondary tab.
                        LoadNMIOptionsData(0);
                        // Clearing currentTab makes the next LoadMoreInfoData fall back to the
                        // first tab instead of restoring the remembered one.
                        currentTab = null;
                        SecondaryClicked = false;
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                },
                _ => !IsBusy));
            }
            set
            {
                _primaryTabCommand = value;
            }
        }

        private ICommand _openDeclinePopupCommand;
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ??
                       (_openDeclinePopupCommand = new Command(
               obj =>
               {
                   try
                   {                      
                       // Rebuilds the decline reason rows from SelectedProjectsForApprovals and
                       // shows the decline popup. Nothing appears if no selected project is marked
                       // for decline.
                       CallDeclineProcess();
                   }
                   catch (Exception e)
                   {
                       LoggerService.LogException(e);
                   }
               },
               _ => !IsBusy));
            }
            set
            {
                _openDeclinePopupCommand = value;
            }
        }

        private ICommand _closeActionPopupCommand;
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ??
                       (_closeActionPopupCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // Clears the popup state and the selection every time the popup
                               // closes, whether or not the action succeeded.
                               IsApprovePopupVisible = false;
                               SelectedProjectsForApprovals.Clear();
                               ApprovePopOverConentview.Content = new ContentView();

                               // isBackToList is set only by a response with success IDs, so after
                               // a failed action the user stays on this page when the popup
                               // closes.
                               if (isBackToList)
                               {
                                   AppNavigationService.GoBack();

                                   // After GoBack, the approval list page must be the current
                                   // page. The cast result is used without a null check.
                                   ApproveProjectPageViewModel vm = (AppNavigationService.GetCurrentPage("approveprojectlist")).BindingContext as ApproveProjectPageViewModel;
                                   // Both flags are set before LoadApproveProjects is called, so
                                   // that call already sees them.
                                   vm.IsFromFilter = true;
                                   vm.IsReloadRequired = true;
                                   vm.LoadApproveProjects();
                               }
                           }
                           catch (Exception e)
                           {
                               LoggerService.LogException(e);
                           }
                       },
               _ => !IsBusy));
            }
            set
            {
                _closeActionPopupCommand = value;
            }
        }

        private ICommand _approveProjectCommand;
        public ICommand ApproveProjectCommand
        {
            get
            {
                return _approveProjectCommand ?? (_approveProjectCommand = new Command(
                    obj =>
                    {          
                            // Approval goes straight to the service call through
                            // ApproveOrDeclineProject, with no reason step in between.
                            ApproveOrDeclineProject((int)ProjectApproveDeclineActionType.Approve);
                       
                    },
                    _ => !IsBusy));
            }
            set
            {
                _approveProjectCommand = value;
            }
        }

        private ICommand _declineProjectCommand;
        public ICommand DeclineProjectCommand
        {
            get
            {
                return _declineProjectCommand ?? (_declineProjectCommand = new Command(
                    obj =>
                    {
                        // Decline does not call the service yet. It first fetches decline reasons,
                        // and the result decides whether a reason popup is shown or the decline is
                        // sent at once.
                        ApproveOrDeclineProject((int)ProjectApproveDeclineActionType.Decline);
                    },
                    _ => !IsBusy));
            }
            set
            {
                _declineProjectCommand = value;
            }
        }

        private ICommand _declineProcessPopupCommand;
        public ICommand DeclineProcessPopupCommand
        {
            get
            {
                return _declineProcessPopupCommand ?? (_declineProcessPopupCommand = new Command(
                    obj =>
                    {
                        // declineRequest refers to the same collection, not a copy, so writing the
                        // reason and note changes the selected ProjectDetails entry itself. ToList
                        // below copies only the list for the request.
                        var declineRequest = SelectedProjectsForApprovals;
                        // The reason and note are copied only when the first reason row belongs to
                        // the first selected project. Otherwise the decline is sent without a
                        // reason. The indexing assumes SelectedProjectsForApprovals is not empty,
                        // which holds after ApproveOrDeclineProject.
                        if(DeclineReasons.Count > 0 && DeclineReasons[0].PkID == declineRequest[0].ProjectID)
                        {
                            declineRequest[0].RejectionReasonID = DeclineReasons[0].ReasonID;
                            declineRequest[0].Note = DeclineReasons[0].Note;
                        }


                        // The response opens the result popup with the decline caption as title
                        // and IsApproveMessage false.
                        CallApproveDeclineServices(declineRequest.ToList(), (int)ProjectApproveDeclineActionType.Decline, (_) =>
                        {
                            CallApprovePopup(_, CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                        });
                    },
                    _ => !IsBusy));
            }
            set
            {
                _declineProcessPopupCommand = value;
            }
        }

        private ICommand _declineReasonTappedCommand;
        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command(
                obj =>
                {
                    try
                    {
                        // CancelReasons was filled by DeclineRejectReasonList from the server's
                        // reasons. Converting it gives the selection page its own collection to
                        // show.
                        SelectionList = CancelReasons.ToObservableCollection();
                        TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                        // This view model is passed along with the page. SelectedItemCommand reads
                        // SelectedItem and then navigates back.
                        AppNavigationService.NavigateTo<ProjectDetailPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                },
                _ => !IsBusy));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                obj =>
                {
                    try
                    {
                        // ReasonText stores the chosen display name and ReasonID stores the
                        // converted Value. If Value is not numeric, Convert.ToInt32 throws, the
                        // catch logs it, and GoBack is not reached.
                        DropDownItem item = SelectedItem as DropDownItem;
                        // The choice is written into the first decline reason row only. The screen
                        // handles a single project, so there is only one row. If DeclineReasons is
                        // empty or SelectedItem is not a DropDownItem, this throws and the catch
                        // logs it.
                        DeclineReasons.FirstOrDefault().ReasonID = Convert.ToInt32(item.Value);
                        DeclineReasons.FirstOrDefault().ReasonText = item.Name;
                        // DeclineReasons is the same collection the decline popup holds, so the
                        // chosen reason is in place when DeclineProcessPopupCommand sends the
                        // decline.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                },
                _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }
        #endregion

        /// <summary>
        /// Only stores the navigation arguments and starts the header request. All views are built
        /// later in the response callback, so DetailContentView is not changed by the constructor
        /// itself.
        /// </summary>
        public ProjectDetailPageViewModel(int projectId, bool isApprovalRequest = false, int approvalStepID = 0, bool isNMIVisbility = true,int requisitionTypeID = 0)
        {
            try
            {
                this.ProjectID = projectId;
                this.NMIVisibility = isNMIVisbility;
                this.requisitionTypeID = requisitionTypeID;
                this.isApprovalRequest = isApprovalRequest;
                this.approvalStepID = approvalStepID;
                this.DetailPageHeader = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Project_Details");
                this.GetProjectDetails();              
            }
            catch (Exception e)
            {
                // If the request cannot be started, the exception is only logged and the page is
                // left without details.
                LoggerService.LogException(e);
            }
        }

        private void GetProjectDetails()
        {
            // Re-entry guard: this method does nothing when another call is in progress. The flag
            // is cleared in the finally block once the response arrives.
            if (IsBusy)
                return;
                    IsBusy = true;
            // ContactID and LoggedonUser come from the current session, so the header is requested
            // for the signed-in user.
            ProjectHeaderInfoRequest request = new ProjectHeaderInfoRequest()
            {
                ProjectID = ProjectID,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<ProjectHeaderInfoRequest, ProjectHeaderInfoResponse>(request, "GetProjectHeaderInfoRequest", response =>
            {                
                try
                {
                    // On failure no properties change and DialogService shows the response, so any
                    // header data already held remains in place.
                    if (response.ResultSuccess)
                    {
                        this.ProjectData = response.ProjectHeaderInfo;
                        if (ProjectData != null)
                        {
                            // When the hideresourcename permission is absent, the resource name
                            // value is blanked before any label is built. The label therefore
                            // shows an empty value instead of the server's value.
                            if (ProjectData.ResourceName != null && !PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcename", requisitionTypeID, (int)Common.Enums.Module.Projects))
                            {
                                this.ProjectData.ResourceName.FieldValue = string.Empty;
                            }
                            // The same rule applies to the rate: without the hideresourcerates
                            // permission, the value is blanked. LoadProjectDetailsData checks this
                            // permission again before it adds the rates sections.
                            if (ProjectData.Rate != null && !PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcerates", requisitionTypeID, (int)Common.Enums.Module.Projects))
                            {
                                this.ProjectData.Rate.FieldValue = string.Empty;
                            }
                        }
                        // These values are copied even when ProjectData is null. They feed the
                        // rates sections, the managed projects tab and the notes context built
                        // below.
                        this.ManagedProject = response.ManagedProject;
                        this.ProjStatusID = response.ProjStatusID;
                        this.ActualSpend = response.ActualSpend;
                        this.EstimatedSpend = response.EstimatedSpend;
                        this.SpendLimit = response.SpendLimit;
                        this.HasAddTrackcodePermission = response.HasAddTrackcodePermission;
                        this.HasAssignTrackcodePermission = response.HasAssignTrackcodePermission;
                        this.DivisionName = response.Division;
                        this.VersionNumber = response.ProjectVersion;
                        // Order matters here. The details view must exist before
                        // LoadNMIOptionsData(0) places it in DetailContentView. LoadMoreInfoData
                        // must run after ManagedProject is set, because it uses that value to
                        // decide whether to add the managed-projects tab.
                        this.LoadProjectDetailsData();
                        this.LoadMoreInfoData();
                        this.LoadNMIOptionsData(0);
                        // Only approval requests get the Cancel, Decline and Approve footer. Other
                        // views hide the footer area instead.
                        if (isApprovalRequest)
                        {
                            this.LoadFooterButton();
                        }
                        else
                        {
                            IsFooterButtonsVisible = false;
                        }

                        // ProjectData is dereferenced here without a null check. A null header
                        // would throw, and the catch would log the exception.
                        if (this.ProjectData.BusinessUnit != null)
                            this.BusinessUnit = this.ProjectData.BusinessUnit.FieldValue;

                        if (this.ProjectData.ProjectName != null)
                            this.ProjectName = this.ProjectData.ProjectName.FieldValue;
                    }
                    else
                    {
                        DialogService.ShowMessage(response, "");
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    // Cleared on success, failure or exception alike, so a later reload or track
                    // code fetch is not blocked by this request.
                    IsBusy = false;
                }
            });
        }

        private void LoadProjectDetailsData()
        {
            // A new ContentView is made on each load and placed in the reused scroll view, so a
            // reload discards the previous labels.
            DetailsContent = new ContentView();
            DetailsContentScrollview.Content = DetailsContent;
            // The style key must exist in the application resources. A missing key throws, and the
            // catch in the calling callback logs it.
            DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

            ProjectDetails = new StackLayout();

            DetailsGrid = new Grid()
            {
                Padding = new Thickness(0),
                RowSpacing = 0                
            };
            // This creates a new, empty StackLayout. The children below go into this instance,
            // which is then placed in DetailsContent.
            ProjectDetails = new StackLayout();
          
            // With no header data, DetailsContent stays an empty ContentView, so the details tab
            // shows nothing.
            if (ProjectData != null)
            {
                if (!string.IsNullOrEmpty(DivisionName))
                {
                    //Division
                    SmartContentPageLabel lblDivisionValue = new SmartContentPageLabel()
                    {
                        Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Division"),
                        Text = DivisionName,
                        AutomationId = "ProjectDetailDivision"
                    };
                    ProjectDetails.Children.Add(lblDivisionValue);
                }

                //BusinessUnit
                WELNEVIKLabel businessUnitLabelControl = new WELNEVIKLabel
                {
                    PageType = "Detail",
                    WELNEVIKData = ProjectData.BusinessUnit,
                };
                ProjectDetails.Children.Add(businessUnitLabelControl);

                //Project Name
                WELNEVIKLabel ProjectNameControl = new WELNEVIKLabel
                {
                    PageType = "Detail",
                    WELNEVIKData = ProjectData.ProjectName,
                };
                ProjectDetails.Children.Add(ProjectNameControl);

                // VersionNumber
                SmartContentPageLabel lblVersionValue = new SmartContentPageLabel()
                {
                    Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Version"),
                    Text = VersionNumber,
                    AutomationId = "ProjectDetailPageLabelVersion",
                };
                ProjectDetails.Children.Add(lblVersionValue);
                

                //Amendment
                WELNEVIKLabel AmendmentTypeControl = new WELNEVIKLabel
                {
                   PageType = "Detail",
                    WELNEVIKData = ProjectData.AmendmentType,
                };
                ProjectDetails.Children.Add(AmendmentTypeControl);

                //ResourceName
                WELNEVIKLabel ResourceNameControl = new WELNEVIKLabel
                {
                   PageType = "Detail",
                    WELNEVIKData = ProjectData.ResourceName,
                };
                ProjectDetails.Children.Add(ResourceNameControl);

                //Primary Manager
                SmartContentPageLabel lblManagerValue = new SmartContentPageLabel()
                {
                    Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Primary_Manager"),
                    Text = ProjectData.Manager,
                    AutomationId = "ProjectDetailPageLabelManager",
                };
                ProjectDetails.Children.Add(lblManagerValue);

                //PONumber
                WELNEVIKLabel PONumberControl = new WELNEVIKLabel
                {
                    PageType = "Detail",
                    WELNEVIKData = ProjectData.PONumber,
                };
                ProjectDetails.Children.Add(PONumberControl);

                //Start Date
                ProjectData.StartDate.FieldValue = ProjectData.StartDate.FieldValue;
                // StartDate is always added. EndDate and ProjectStatus below are added only when
                // the response includes them.
                WELNEVIKLabel StartDateControl = new WELNEVIKLabel
                {
                   PageType = "Detail",
                    WELNEVIKData = ProjectData.StartDate,
                };
                ProjectDetails.Children.Add(StartDateControl);

                if(ProjectData.EndDate != null)
                {
                    //End Date
                    ProjectData.EndDate.FieldValue = ProjectData.EndDate.FieldValue;
                    WELNEVIKLabel EndDateControl = new WELNEVIKLabel
                    {
                        PageType = "Detail",
                        WELNEVIKData = ProjectData.EndDate,
                    };
                    ProjectDetails.Children.Add(EndDateControl);
                }
                 

                //Project Status
                if(ProjectData.ProjectStatus != null)
                {
                    WELNEVIKLabel ProjectStatusControl = new WELNEVIKLabel
                    {
                        PageType = "Detail",
                        WELNEVIKData = ProjectData.ProjectStatus,
                    };
                    ProjectDetails.Children.Add(ProjectStatusControl);
                }

               // The Estimated Spend, Spend Limit and Actual Spend sections are added only when a
               // rate exists and the user holds the rates permission. LoadRatesData dereferences
               // EstimatedSpend, SpendLimit and ActualSpend without null checks.
               if(ProjectData.Rate != null && PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcerates", requisitionTypeID, (int)Common.Enums.Module.Projects))
                {
                  this.LoadRatesData();
                }

                // Assigned last, after all children are in place, including any rates sections
                // appended by LoadRatesData.
                DetailsContent.Content = ProjectDetails;
            }
          
        }

        /// <summary>
        /// Appends three sections to ProjectDetails in this order: Estimated Spend, Spend Limit and
        /// Actual Spend. Each amount is paired with the currency code of its own section's object.
        /// </summary>
        private void LoadRatesData()
        {
            //Estimated Spend section header
            SectionHeaderWrapper EstimatedSpendSectionHeader = new SectionHeaderWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Estimated_Spend")
            };
            ProjectDetails.Children.Add(EstimatedSpendSectionHeader);

            // Description

            Label noteLabel = new Label()
            {
                FormattedText = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Estimated_Spend_Message"),
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel_smallItalic"]
            };

            ProjectDetails.Children.Add(noteLabel);

            //Regular Rate
            GroupInlineGridWrapper RegularRateGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("REGULAR_RATE_HDR", true),
                Text = string.Format("{0} {1} ({2})", CultureUtility.GetDecimalValueCultureWiseForDisplay(EstimatedSpend.RegularRate, 0),
                EstimatedSpend.CurrancyCode, EstimatedSpend.PayUnit),
                AutomationId = "ProjectDetailPageRegularRate"
            };
            ProjectDetails.Children.Add(RegularRateGrid);

            //Hours
            GroupInlineGridWrapper HoursGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Hours", true),
                Text = string.Format("{0} ({1})", CultureUtility.GetDecimalValueCultureWiseForDisplay(EstimatedSpend.Hours, 0), 
                CalbeNex.Utilities.CultureUtility.GetResxNameByValue("PER_WEEK_HDR")),
                AutomationId = "ProjectDetailPageHours"
            };
            ProjectDetails.Children.Add(HoursGrid);

            //EstimatedDuration 
            GroupInlineGridWrapper EstimatedDurationGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("ESTIMATEDDURATION_HDR", true),
                Text = string.Format("{0} {1}", Convert.ToString(EstimatedSpend.EstimatedDuration), CalbeNex.Utilities.CultureUtility.GetResxNameByValue("LBL_DAYS_PROJECT_RATES")),
                AutomationId = "ProjectDetailPageEstimatedDuration"
            };
            ProjectDetails.Children.Add(EstimatedDurationGrid);

            //Estimated Total
            GroupInlineGridWrapper TotalGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("ESTIMATED_TOTAL_HDR", true),
                Text = string.Format("{0} {1}", CultureUtility.GetDecimalValueCultureWiseForDisplay(EstimatedSpend.EstimatedTotal, 0), EstimatedSpend.CurrancyCode),
                AutomationId = "ProjectDetailPageEstimatedTotal"
            };
            ProjectDetails.Children.Add(TotalGrid);

            //Spend Limit section header
            SectionHeaderWrapper SpendLimitSectionHeader = new SectionHeaderWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("SPEND_LIMIT")
            };
            ProjectDetails.Children.Add(SpendLimitSectionHeader);

            //Paycode
            foreach (RatesPayCode payCode in SpendLimit.PayCodes)
            {
                // The text reads as the spend limit and currency, then in parentheses the delta
                // caption, delta amount and currency again. The AutomationId ends with the pay
                // code description, so each row gets its own ID when descriptions differ.
                GroupInlineGridWrapper paycodeGrid = new GroupInlineGridWrapper
                {
                    Caption = payCode.PayCodeDesc + ": ",
                    Text = string.Format("{0} {1} ({2}{3} {4})", CultureUtility.GetDecimalValueCultureWiseForDisplay(payCode.SpendLimit.GetValueOrDefault(), 0),
                    SpendLimit.CurrancyCode, CalbeNex.Utilities.CultureUtility.GetResxNameByValue("DELTA_HDR", true), CultureUtility.GetDecimalValueCultureWiseForDisplay(0, payCode.DeltaSpend), SpendLimit.CurrancyCode),
                    AutomationId = "ProjectDetailPageRatesSpendLimitPaycodes" + payCode.PayCodeDesc
                };
                ProjectDetails.Children.Add(paycodeGrid);
            }
            //Spend Limit Expensecode spend
            GroupInlineGridWrapper ExpensecodeGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Expenses", true),
                Text = string.Format("{0} {1}", CultureUtility.GetDecimalValueCultureWiseForDisplay(SpendLimit.TotalExpensesSpend, 0), SpendLimit.CurrancyCode),
                AutomationId = "ProjectDetailPageRatesSpendLimitExpenses"
            };
            ProjectDetails.Children.Add(ExpensecodeGrid);

            //Spend Limit Total spend
            GroupInlineGridWrapper TotalSpendGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Total", true),
                Text = string.Format("{0} {1}", CultureUtility.GetDecimalValueCultureWiseForDisplay(SpendLimit.TotalSpend, 0), SpendLimit.CurrancyCode),
                AutomationId = "ProjectDetailPageRatesSpendLimitTotal"
            };

            ProjectDetails.Children.Add(TotalSpendGrid);

            //Actual Spend section header
            SectionHeaderWrapper ActualSpendSectionHeader = new SectionHeaderWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("GRD_ACTUAL_SPEND")
            };
            ProjectDetails.Children.Add(ActualSpendSectionHeader);

            //Paycode
            foreach (RatesPayCode payCode in ActualSpend.PayCodes)
            {
                GroupInlineGridWrapper paycodeGrid = new GroupInlineGridWrapper
                {
                    Caption = payCode.PayCodeDesc + ": ",
                    Text = string.Format("{0} {1}", CultureUtility.GetDecimalValueCultureWiseForDisplay(payCode.TotalSpend.GetValueOrDefault(), 0), ActualSpend.CurrancyCode),
                    AutomationId = "ProjectDetailPageRatesActualSpendPaycodes" + payCode.PayCodeDesc
                };
                ProjectDetails.Children.Add(paycodeGrid);
            }
            //Actual Spend Expensecode spend
            GroupInlineGridWrapper ActualSpendExpensesGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Expenses", true),
                Text = string.Format("{0} {1}", CultureUtility.GetDecimalValueCultureWiseForDisplay(ActualSpend.TotalExpensesSpend, 0), ActualSpend.CurrancyCode),
                AutomationId = "ProjectDetailPageRatesActualSpendExpenses"
            };

            ProjectDetails.Children.Add(ActualSpendExpensesGrid);

            //Actual Spend Total spend
            GroupInlineGridWrapper ActualSpendTotalSpendGrid = new GroupInlineGridWrapper
            {
                Caption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Total", true),
                Text = string.Format("{0} {1}", CultureUtility.GetDecimalValueCultureWiseForDisplay(ActualSpend.TotalSpend, 0), ActualSpend.CurrancyCode),
                AutomationId = "ProjectDetailPageRatesActualSpendTotal"
            };
            ProjectDetails.Children.Add(ActualSpendTotalSpendGrid);
            
        }

        /// <summary>
        /// Rebuilds MoreInfoOptions from scratch on each call, adding tabs in the order Need More
        /// Information, Track Codes, Notes and Managed Projects when each one applies.
        /// </summary>
        private void LoadMoreInfoData()
        {
            this.MoreInfoOptions = new ObservableCollection<MoreInfoTab>();

            // The Need More Information tab appears only for approval requests that have NMI
            // enabled. The tab IDs used here (63, 4, 2, 7) are the same values that
            // LoadNMIOptionsData switches on.
            if (isApprovalRequest && NMIVisibility)
            {
                MoreInfoOptions.Add(new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Need_More_Information"),
                    TabID = 63
                });
            }
            // The track codes tab appears only for users holding this permission for the current
            // requisition type.
            if (PermissionCheck.HasPermission("evvalor.com/vms/projects/restricttrackcodes", requisitionTypeID, (int)Common.Enums.Module.Projects))
            {
                MoreInfoOptions.Add(new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Track_Codes"),
                    TabID = 4
                });
            }
            // Notes is added unconditionally, so MoreInfoOptions always has at least one tab after
            // this method. For example, a non-approval user without the track code permission and
            // without a managed project gets only Notes, which becomes the secondary tab.
            MoreInfoOptions.Add(new MoreInfoTab()
            {
                IsSelectedTab = false,
                TabCaption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Notes"),
                TabID = 2
            });
            // All conditions must hold: the response has a ManagedProject that is marked to show,
            // and the session's custom permission matrix exists and allows managed projects.
            if (ManagedProject != null && ManagedProject.ShowManagedProject && UserSession.CurrentUserInfo.CustomPermissionMatrix != null &&
                UserSession.CurrentUserInfo.CustomPermissionMatrix.ManagedProjectAllowed)
            {
                MoreInfoOptions.Add(new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Managed_Projects"),
                    TabID = 7
                });
            }

            // A tab the user has already chosen is kept when this data reloads. Otherwise the
            // first tab is used, and the caption is empty when there are no tabs.
            if (currentTab != null)
            {
                // currentTab is cleared by PrimaryTabCommand, so this branch applies only while a
                // secondary tab is remembered.
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : "";
            }
        }

        /// <summary>
        /// Routes a tab ID to its content. Case 0 (PageTab.MoreInfo) shows the project details.
        /// Unknown IDs leave the current content unchanged.
        /// </summary>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            switch (nmiOption)
            {
                case (int)PageTab.MoreInfo :
                    // The same scroll view instance is reused, so returning to details shows the
                    // views already built without building them again.
                    DetailContentView.Content = DetailsContentScrollview;
                    break;
                case 63:
                    // A new NeedMoreInformationPageViewModel is created on every selection of this
                    // tab, using this project and the approval step from the constructor.
                    DetailContentView.Content = AppNavigationService.GetContentView(new NeedMoreInformationPageViewModel(ProjectID, approvalStepID));
                    break;
                case 4:
                    // Track codes may need a service call, so DetailContentView changes only when
                    // the callback or the cached branch sets it.
                    LoadProjectTrackCodes();
                    break;
                case 2:
                    // The notes view reads its context from App.ApplicationDataViewModel, so this
                    // value must be set before that view model is created.
                    App.ApplicationDataViewModel = new Note()
                    {
                        ClientID = UserSession.CurrentUserInfo.ClientID,
                        PKID = ProjectID,
                        ObjectID = (int)ObjectType.Projects,
                        ObjectStatusID = ProjStatusID,
                        RequisitionTypeID = requisitionTypeID,
                        NotesTitle = CultureUtility.GetResxNameByValue("Project") + " " +
                        CultureUtility.GetResxNameByValue("Notes"),
                        ShowAddNoteButton = true
                    };
                    DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
                    break;
                case 7:
                    // Unlike the other tabs, this passes this view model into GetContentView
                    // together with the new ManagedProjectPageViewModel.
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new ManagedProjectPageViewModel());
                    break;
                default:
                    break;
            }
        }

        private void LoadProjectTrackCodes()
        {
            // Fetches the next page only when nothing has been loaded yet or fewer items are held
            // than the server's RecordCount. Otherwise the cached list is shown again without a
            // call. Offset is the current count, so with 20 items held and a RecordCount of 45,
            // the next request asks for items from offset 20.
            if (ProjectTrackCodesList.Count <= 0 || ProjectTrackCodesList.Count < RecordCount)
            {
                // When another request is pending, the tab selection is ignored and the content
                // stays as it was.
                if (IsBusy)
                    return;
                IsBusy = true;

                // PageSize is fixed at 20, so each selection loads at most one more page. With a
                // RecordCount of 45, three selections hold 20, 40 and then 45 items, and a fourth
                // shows the cached list without a call.
                ProjectTrackCodesRequest request = new ProjectTrackCodesRequest()
                {
                    ProjectID = ProjectID,
                    Offset = ProjectTrackCodesList.Count,
                    PageSize = 20,
                    IsProjectTrackCodes = true,
                    LoggedonUser = UserSession.LoggedonUser
                };

               ServiceCaller.CallHostService<ProjectTrackCodesRequest, ProjectTrackCodesResponse>(request, "GetProjectTrackCodesRequest", result =>
               {
                    try
                    {
                        if (result.ResultSuccess)
                        {
                            // RecordCount is overwritten by each response. If the server reports
                            // no track codes, the list stays empty, so every later selection of
                            // this tab asks the server again.
                            this.RecordCount = result.RecordCount;
                            if (RecordCount > 0)
                            {
                                List<SelectListItem> trackCodeList = new List<SelectListItem>();
                                foreach (var item in result.ProjectTrackCodes)
                                {
                                    SelectListItem listItem = new SelectListItem()
                                    {
                                        Text = item.TrackCodeName,
                                        Value = item.TrackCode
                                    };
                                    trackCodeList.Add(listItem);
                                }
                                // The page just returned is appended to the items already held,
                                // so the count after this call is the total loaded so far.
                                ProjectTrackCodesList = ProjectTrackCodesList.Concat(trackCodeList).ToObservableCollection();
                            }
                            // The selection view is refreshed even when RecordCount is zero, so an
                            // empty list is still shown.
                            DetailContentView.Content = new SelectionPageWithoutHeader { SelectionItems = ProjectTrackCodesList };
                        }
                        else
                        {
                            // On failure the list and the current content are left unchanged, and
                            // only the message is shown.
                            DialogService.ShowMessage(result);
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
                });
            }
            else
            {
                // Everything is already loaded, so a new selection view is made over the same
                // cached collection.
                DetailContentView.Content = new SelectionPageWithoutHeader { SelectionItems = ProjectTrackCodesList };
            }
        }

        private void LoadFooterButton()
        {
            // A fresh grid replaces any earlier footer, so a repeated load does not stack a second
            // set of buttons.
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnSpacing = 16;
            // The columns split the width 1:1:2, giving Cancel and Decline a quarter each and
            // Approve half.
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            FooterButtonsContent.ColumnSpacing = 16;
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;

            // The column indexes match the three column definitions above: Cancel, Decline and
            // Approve from left to right.
            SetCancelButton(0);
            SetDeclineButton(1);
            SetApproveButton(2);
        }

        private void SetCancelButton(int col)
        {
            Button CancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Cancel"),
                Command = new Command(() =>
                {
                    // Cancel only navigates back. It sends nothing, and its command has no IsBusy
                    // condition.
                    AppNavigationService.GoBack();
                })
            };
            Grid.SetColumn(CancelButton, col);
            FooterButtonsContent.Children.Add(CancelButton);
        }
        

        private void SetDeclineButton(int col)
        {
            // The button uses the shared DeclineProjectCommand, so its enabled state follows that
            // command's CanExecute.
            Button DeclineButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_Decline"),
                Command = DeclineProjectCommand,
                AutomationId = "ProjectDetailDeclineButton",
                IsEnabled = true
            };
            Grid.SetColumn(DeclineButton, col);
            FooterButtonsContent.Children.Add(DeclineButton);
        }

        private void SetApproveButton(int col)
        {
            // Uses the primary button style and the shared ApproveProjectCommand. Its column is
            // the widest of the three.
            Button ApproveButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_Approve"),
                Command = ApproveProjectCommand,
                AutomationId = "ProjectDetailApproveButton",
                IsEnabled = true
            };
            Grid.SetColumn(ApproveButton, col);
            FooterButtonsContent.Children.Add(ApproveButton);
        }

        /// <summary>
        /// Resets the selection to just this project. Approve calls the service at once. Decline
        /// first loads the decline reasons.
        /// </summary>
        private void ApproveOrDeclineProject(int actionTypeID)
        {
            try
            {
                // Clearing first leaves a single entry, which CallApprovePopup and
                // DeclineProcessPopupCommand rely on when they read index 0.
                SelectedProjectsForApprovals.Clear();

                // If ProjectData, its ProjectName field or the field's value is null, the
                // exception goes to the catch below and no request is sent.
                ProjectDetails projectToApproveOrDecline = new ProjectDetails()
                {
                    ProjectID = ProjectID,
                    ApprovalStepID = approvalStepID,
                    ProjectName = ProjectData.ProjectName.FieldValue.ToString(),
                    ProjectVersion= VersionNumber
                };
                if (actionTypeID == (int)ProjectApproveDeclineActionType.Approve)
                {
                    projectToApproveOrDecline.SelectedActionType = ApprovalActionType.Approve;
                    SelectedProjectsForApprovals.Add(projectToApproveOrDecline);

                    CallApproveDeclineServices(SelectedProjectsForApprovals.ToList(), (int)ProjectApproveDeclineActionType.Approve, _ =>
                    {
                        CallApprovePopup(_, CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
                    });
                }
                else
                {
                    projectToApproveOrDecline.SelectedActionType = ApprovalActionType.Decline;
                    SelectedProjectsForApprovals.Add(projectToApproveOrDecline);

                    // The entry stays in SelectedProjectsForApprovals while the reasons load, so
                    // both decline paths send this same entry.
                    DeclineRejectReasonList();
                }              
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Builds the approve or decline request for the given list. ActionID carries the action
        /// type, and the callback receives the raw response.
        /// </summary>
        private void CallApproveDeclineServices(List<ProjectDetails> approveDeclineList, int actionTypeID, Action<GetProjectApproveDeclineResponse> callback)
        {
            // IsBusy stays set until the server responds. While it is set, every command's
            // CanExecute returns false.
            IsBusy = true;

            GetProjectApproveDeclineRequest request = new GetProjectApproveDeclineRequest()
            {
                LoggedonUser = UserSession.LoggedonUser,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                EmailAddress = UserSession.CurrentUserInfo.EmailAddress,
                ActionID = actionTypeID,
                ProjectApprovalActions = approveDeclineList
            };

            ServiceCaller.CallHostService<GetProjectApproveDeclineRequest, GetProjectApproveDeclineResponse>(request, "ProjectApprovalRequest",
                (r) => {
                    try
                    {
                        // Exceptions thrown by the callback, such as while building the popup, are
                        // logged here, and IsBusy is still cleared.
                        callback.Invoke(r);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Shows the result popup in ApprovePopOverConentview. hasDeclines decides whether the
        /// popup gets the open-decline command, and IsApproveMessage selects which action type the
        /// selection filter matches.
        /// </summary>
        private void CallApprovePopup(GetProjectApproveDeclineResponse response, string title, bool hasDeclines = false, bool IsApproveMessage = true)
        {
            // actionList is built here but is not used further in this method.
            var actionList = SelectedProjectsForApprovals.Where(item => item.SelectedActionType == (IsApproveMessage == true ? ApprovalActionType.Approve : ApprovalActionType.Decline)).ToList();
            var approvePopup = new TelnotraApprovalPopup(hasDeclines, false) { HeaderCaption = title };
            if(hasDeclines)
            {
                approvePopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            approvePopup.CloseActionPopupCommand = CloseActionPopupCommand;
                       
             // The popup is placed before its messages are attached. ErrorMessages or
             // SuccessMessages is then set on the same popup object.
             IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvePopup;

            List<MessageApprove> messageApprove = new List<MessageApprove>();
            // An empty SuccessIDs means the action failed. Each server message becomes an error
            // row. When the server sends no messages, a single error row with no title is shown so
            // that the popup is never empty.
            if (string.IsNullOrEmpty(response.SuccessIDs))
            {
                // For example, two server messages produce two error rows, one per message, all
                // marked as not successful.
                if (response.ResultMessages.Count > 0)
                {
                    foreach (var item in response.ResultMessages)
                    {
                        MessageApprove msg = new MessageApprove();
                        msg.Title = item.Message;
                        msg.IsSuccess = false;
                        messageApprove.Add(msg);
                    }
                }
                else
                {
                    MessageApprove msg = new MessageApprove();
                    msg.IsSuccess = false;
                    messageApprove.Add(msg);

                }
                approvePopup.ErrorMessages = messageApprove;
            }
            else
            {
                ObservableCollection<ProjectDetails> successList = new ObservableCollection<ProjectDetails>();
                // Only the first selected project is reported as a success. This holds because
                // ApproveOrDeclineProject clears the collection and adds exactly one entry before
                // each call.
                var singleValue = SelectedProjectsForApprovals.ToObservableCollection()[0];
                MessageApprove msg = new MessageApprove();
                msg.PkID = singleValue.ProjectID.ToString();
                // The title joins name and version with " .. ". A project named Alpha at version 2
                // shows as "Alpha .. 2", the same format used for decline reason rows.
                msg.Title = singleValue.ProjectName + " .. " + singleValue.ProjectVersion;
                msg.IsSuccess = true;
                messageApprove.Add(msg);

                approvePopup.SuccessMessages = messageApprove;
                // After a success, closing the popup goes back to the approval list and reloads
                // it, as handled in CloseActionPopupCommand.
                isBackToList = true;
            }
        }

        /// <summary>
        /// Builds one decline-reason row per project marked for decline. It opens the decline popup
        /// only when at least one such project exists.
        /// </summary>
        private void CallDeclineProcess()
        {
            // Only entries whose action type is Decline become reason rows. On this screen that is
            // the single entry added by ApproveOrDeclineProject for a decline.
            var declineList = SelectedProjectsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
            if (declineList.Any())
            {
                // A new collection on each call, so rows from an earlier attempt are dropped.
                // SelectedItemCommand and DeclineProcessPopupCommand read this collection
                // afterwards.
                DeclineReasons = new ObservableCollection<DeclineReason>();

                foreach (var item in declineList)
                {
                    DeclineReasons.Add(new DeclineReason()
                    {
                        PkID = item.ProjectID,
                        Title = item.ProjectName + " .. " + item.ProjectVersion
                    });                   
                }

                IsApprovePopupVisible = true;
                // The popup's commands are this view model's own command properties, so choosing a
                // reason, sending and closing all run the commands defined above.
                TelnotraDeclinePopup declinePopup = new TelnotraDeclinePopup(true)
                {
                    DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                    DeclineReasons = DeclineReasons,
                    DeclineProccessCommand = DeclineProcessPopupCommand,
                    CloseActionPopupCommand = CloseActionPopupCommand
                };
                ApprovePopOverConentview.Content = declinePopup;
            }
        }

        private void DeclineRejectReasonList()
        {
            // IsBusy is set so that each command's CanExecute turns false until the reasons
            // arrive. The finally in the callback clears it.
            IsBusy = true;
            ProjectDeclineReasonRequest request = new ProjectDeclineReasonRequest()
            {
                ClientID = UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ProjectDeclineReasonRequest, ProjectDeclineReasonResponse>(request, "GetProjectDeclineReasonsRequest", response =>
            {
                try
                {
                    // If the server returns no reasons, the decline is sent straight away without
                    // asking for a reason. If there are reasons, the reason popup opens first.
                    if (response.DeclineReasons.Any())
                    {
                        // Rebuilt on each fetch from the response's Text and Value pairs. Value
                        // later goes through Convert.ToInt32 in SelectedItemCommand.
                        CancelReasons = new List<DropDownItem>();
                        foreach (var item in response.DeclineReasons)
                        {
                            CancelReasons.Add(new DropDownItem()
                            {
                                Name = item.Text,
                                Value = item.Value,
                            });
                        }

                        // Shows the decline popup built from SelectedProjectsForApprovals, which
                        // ApproveOrDeclineProject filled with the decline entry.
                        CallDeclineProcess();
                    }
                    else
                    {
                        CallDeclineProcessWhenZeroReason();

                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void CallDeclineProcessWhenZeroReason()
        {
            // Sends the selection without a RejectionReasonID or Note set, then shows the result
            // popup the same way DeclineProcessPopupCommand does.
            CallApproveDeclineServices(SelectedProjectsForApprovals.ToList(), (int)ProjectApproveDeclineActionType.Decline, (_) =>
            {
                CallApprovePopup(_, CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
            });
        }
    }
}
