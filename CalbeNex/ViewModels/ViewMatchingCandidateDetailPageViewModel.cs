/*
 * Loads one candidate's details for a requisition from the host service and turns them into label
 * grids that are swapped into DetailContentView. The constructor asks for the details and builds a
 * first tab list from the empty placeholder response. When the response arrives, its callback
 * stores it and rebuilds the tab list with the real visibility flags. It then decides whether the
 * submit button and deadline warning show, builds the combined name, location and contact fields,
 * and lays out the main grid. The tab commands pass a TabID to LoadNMIOptionsData, which shows the
 * main grid, builds and caches an address, employment or rates grid, embeds a view made from
 * another view model, or navigates away; currentTab and secondaryTab carry the chosen tab across
 * rebuilds of the tab list. A separate path, RequestInterview then NextInterviewScreen, fetches
 * interview details and picks the next interview page from the push flag, user type, edit mode and
 * action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{

    /// <summary>
    /// IsBusy, DetailContentView, MoreInfoOptions, SecondaryCaption, SecondaryClicked and the other
    /// members set here but not declared here come from BaseDetailViewModel or from the statically
    /// imported App.
    /// </summary>
    public class ViewMatchingCandidateDetailPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Tab last chosen through NavigateToMoreInfoPageCommand, or copied from secondaryTab the
        /// first time SecondaryTabCommand runs. It stays null until then, and while it is null
        /// LoadMoreInfoData points the secondary button at the first tab of the list.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// Tab the secondary button stands for. LoadMoreInfoData sets it to currentTab when one
        /// exists, else to the first tab of the new list, and SecondaryTabCommand falls back to it
        /// only while currentTab is still null.
        /// </summary>
        private MoreInfoTab secondaryTab;
        private List<DropDownItem> cancelReasonCollection;

        #region Defining when  submit from CurrentSubmissions

        /// <summary>
        /// ReqID keys the details request, the interview request and the competency and attachment
        /// views. ReqCandID keys the details request, the submit page, the resume page and the
        /// certificates view. Both are set once in the constructor.
        /// </summary>
        public int ReqID { get; set; }
        /// <summary>
        /// HideSubmitButton, IsFromSubmission and IsInterview raise no change notice and are not
        /// set by the constructor. The details callback reads the first two, and LoadMoreInfoData
        /// reads the last two. A value set after construction therefore takes effect only in work
        /// done after it is set, such as the callback if it has not yet run.
        /// </summary>
        public bool HideSubmitButton { get; set; }
        public bool IsFromSubmission { get; set; }
        public bool IsInterview { get; set; }
        public int ReqCandID { get; set; }
        public string ReqName { get; set; }

        /// <summary>
        /// Filled by the RequestInterview callback with the response plus ReqID and two derived
        /// fields. NextInterviewScreen reads it without a null check, so it must run after a
        /// successful RequestInterview has stored a response.
        /// </summary>
        public InterviewDetailsResponse interviewDetails;

        /// <summary>
        /// Passed unchanged to the submit page, and read for ReqTypeID when an interview request
        /// page is opened.
        /// </summary>
        public OpenRequisition ObjRequisition { get; set; }

        /// <summary>
        /// Set once in the constructor and raises no change notice, so a later change to ReqName
        /// does not update the text.
        /// </summary>
        public string ButtonText { get; set; }

        #endregion

        /// <summary>
        /// ContactInfo, CandidateName and Location stay null until the details callback builds them
        /// from parts of the response. LoadCandidateDetails then binds each into its own row.
        /// </summary>
        private CustomizedField _contactInfo;
        public CustomizedField ContactInfo
        {
            get => _contactInfo;
            set => SetProperty(ref _contactInfo, value);
        }

        private CustomizedField _candidateName;
        public CustomizedField CandidateName
        {
            get => _candidateName;
            set => SetProperty(ref _candidateName, value);
        }

        private CustomizedField _location;
        public CustomizedField Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        /// <summary>
        /// Scratch list for the three combined-field builders. Each builder clears it first, so
        /// after the callback it holds only the two phone fields.
        /// </summary>
        private List<CustomizedField> tempWELNEVIKData = new List<CustomizedField>();

        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            // The getter creates an empty collection on first read and the setter drops null, so a
            // binding never reads null here.
            get => _bottomMoreInfoOptions ?? (_bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>());
            set
            {
                if (value != null)
                    SetProperty(ref _bottomMoreInfoOptions, value);
            }
        }

        private Grid _footerButtonsContent;
        public Grid FooterButtonsContent
        {
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set => SetProperty(ref _footerButtonsContent, value);
        }

        private ContentView _confirmPopUpContentView;
        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set => SetProperty(ref _confirmPopUpContentView, value);
        }

        private ContentView _approvePopOverConentview = new ContentView();
        public ContentView ApprovePopOverConentview
        {
            get => _approvePopOverConentview;
            set => SetProperty(ref _approvePopOverConentview, value);
        }

        private GetCandidateDetailsResponse _candidateDetailsResponse;
        public GetCandidateDetailsResponse CandidateDetailsResponse
        {
            // Until a response is stored, the getter hands out a new empty
            // GetCandidateDetailsResponse, which the first LoadMoreInfoData call reads, so its
            // visibility flags are whatever that empty object holds. Null assignments are dropped,
            // so a stored response stays until another non-null one replaces it.
            get => _candidateDetailsResponse ?? (_candidateDetailsResponse = new GetCandidateDetailsResponse());
            set
            {
                if (value != null)
                    SetProperty(ref _candidateDetailsResponse, value);
            }
        }

        private bool _isWarningMesssageVisible;
        public bool IsWarningMessageVisible
        {
            get => _isWarningMesssageVisible;
            set => SetProperty(ref _isWarningMesssageVisible, value);
        }

        private Note _note;
        public Note Note
        {
            // Created on first read and filled only when the Notes tab is opened. The setter
            // assigns directly without raising a change notice, unlike the other properties here.
            get { return _note ?? (_note = new Note()); }
            set { _note = value; }
        }

        /// <summary>
        /// Starts true so the button shows before the response arrives. The details callback sets
        /// it true again and then may hide it.
        /// </summary>
        private bool _isSubmitButtonVisible=true;

        public bool IsSubmitButtonVisible
        {
            get { return _isSubmitButtonVisible; }
            set { SetProperty(ref _isSubmitButtonVisible, value);}
        }

        private CustomizedField _submitProposalsByDateDetail;
        public CustomizedField SubmitProposalsByDateDetail
        {
            get => _submitProposalsByDateDetail;
            set => SetProperty(ref _submitProposalsByDateDetail, value);
        }

        private string _warningMessage;
        public string WarningMessage
        {
            get => _warningMessage;
            set => SetProperty(ref _warningMessage, value);
        }

        /// <summary>
        /// Holds the main grid. Like the three scroll views below, it is created on first read and
        /// ignores null assignments, so LoadNMIOptionsData can show it even before
        /// LoadCandidateDetails has filled it.
        /// </summary>
        private ScrollView _candidateDetailScrollview;
        public ScrollView CandidateDetailScrollview
        {
            get => _candidateDetailScrollview ?? (_candidateDetailScrollview = new ScrollView());
            set
            {
                if (value != null)
                    SetProperty(ref _candidateDetailScrollview, value);
            }
        }


        /// <summary>
        /// Address, employment and rates views are built once. LoadNMIOptionsData treats a null
        /// Content as not yet built and reuses the filled view on later visits, so a second details
        /// load does not refresh them.
        /// </summary>
        private ScrollView _candidateAddressScrollview;

        public ScrollView CandidateAddressScrollview
        {
            get => _candidateAddressScrollview ?? (_candidateAddressScrollview = new ScrollView());
            set
            {
                if (value != null)
                    SetProperty(ref _candidateAddressScrollview, value);
            }
        }

        private ScrollView _candidateEmploymentScrollview;
        public ScrollView CandidateEmploymentScrollview
        {
            get => _candidateEmploymentScrollview ?? (_candidateEmploymentScrollview = new ScrollView());
            set
            {
                if (value != null)
                    SetProperty(ref _candidateEmploymentScrollview, value);
            }
        }

        private ScrollView _candidateRatesScrollview;
        public ScrollView CandidateRatesScrollview
        {
            get => _candidateRatesScrollview ?? (_candidateRatesScrollview = new ScrollView());
            set
            {
                if (value != null)
                    SetProperty(ref _candidateRatesScrollview, value);
            }
        }


        /// <summary>
        /// The details request returns through a callback, so LoadMoreInfoData may run before any
        /// response has arrived. In that case the tab list reads the empty placeholder from the
        /// CandidateDetailsResponse getter, and it is built again when the response arrives. Any
        /// exception here is logged and the view model is still returned, but it may be only
        /// partly set up.
        /// </summary>
        public ViewMatchingCandidateDetailPageViewModel(int reqCanID, int reqID, string reqName, OpenRequisition RequisitionObj, CustomizedField SubmitProposalByDate = null)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Candidate");
                // May be null. Every later read of SubmitProposalsByDateDetail checks for null,
                // and LoadCandidateDetails passes it straight to a label.
                SubmitProposalsByDateDetail = SubmitProposalByDate;
                ReqCandID = reqCanID;
                ReqID = reqID;
                ReqName = reqName;
                ObjRequisition = RequisitionObj;
                // The text is the localized caption, a colon and a space, then the name. A null
                // ReqName gives the caption followed by ": ", since string concatenation treats
                // null as empty.
                ButtonText = CultureUtility.GetResxNameByValue("Submit_to_Req") + ": " + ReqName;
                // Sets IsBusy to true. It is cleared again when the details response arrives. Every
                // tab command is disabled while IsBusy is true.
                LoadMatchingCandidateDetails();
                LoadMoreInfoData();
                IsFooterButtonsVisible = true;
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        private ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            get
            {
                // Tab ID 0 is the main details grid, and LoadNMIOptionsData clears
                // SecondaryClicked for it. currentTab is left as it was, so the secondary button
                // keeps its last tab.
                return _primaryTabCommand ?? (_primaryTabCommand = new Command
                           (obj =>
                           {
                               try
                               {
                                   LoadNMIOptionsData(0);
                               }
                               catch (Exception exception)
                               {

                                   LoggerService.LogException(exception);
                               }
                           }, _ => !IsBusy));
            }

            set { _primaryTabCommand = value; }
        }

        private ICommand _moreTabsOpenCommand;
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                // Only shows the popup. The tabs it lists are MoreInfoOptions, built by
                // LoadMoreInfoData.
                return _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command(
                           obj =>
                           {
                               IsMoreInfoPopupVisible = true;
                           }, _ => !IsBusy));
            }

            set { _moreTabsOpenCommand = value; }
        }

        private ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                return _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command
                           (obj =>
                           {
                               IsMoreInfoPopupVisible = false;
                           }, _ => !IsBusy));
            }

            set { _moreTabsCloseCommand = value; }
        }

        private ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get
            {
                return _secondaryTabCommand ?? (_secondaryTabCommand = new Command
                           (obj =>
                           {
                               try
                               {
                                   // Before any tab has been picked, the secondary button acts for
                                   // secondaryTab, which LoadMoreInfoData sets to the first tab.
                                   // Copying it into currentTab makes later rebuilds of the tab
                                   // list keep it.
                                   if (currentTab == null)
                                       currentTab = secondaryTab;

                                   // TabID 0 means the main view in LoadNMIOptionsData, so only
                                   // positive IDs count as a secondary tab here. With a null
                                   // secondaryTab the command does nothing.
                                   if (currentTab != null && currentTab.TabID > 0)
                                   {
                                       LoadNMIOptionsData(currentTab.TabID);
                                       SecondaryClicked = true;
                                   }
                               }
                               catch (Exception exception)
                               {
                                   LoggerService.LogException(exception);
                               }
                           }, _ => !IsBusy));
            }

            set { _secondaryTabCommand = value; }
        }

        private Command<MoreInfoTab> _navigateToMoreInfoPageCommand;
        public Command<MoreInfoTab> NavigateToMoreInfoPageCommand
        {
            get
            {
                return _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>
                           ((selectedTab) =>
                           {
                               try
                               {
                                   // Picking the tab already shown skips the reload and only
                                   // closes the popup. A null parameter throws at
                                   // selectedTab.TabID and is only logged, leaving the popup open.
                                   if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                                   {
                                       LoadNMIOptionsData(selectedTab.TabID);
                                       // LoadNMIOptionsData logs its own exceptions and returns,
                                       // so currentTab still moves to the new tab even when
                                       // building its content failed.
                                       currentTab = selectedTab;
                                       SecondaryCaption = selectedTab.TabCaption;
                                       SecondaryClicked = true;
                                   }
                                   IsMoreInfoPopupVisible = false;
                               }
                               catch (Exception exception)
                               {
                                   LoggerService.LogException(exception);
                               }
                           }, (_) => !IsBusy));
            }

            set { _navigateToMoreInfoPageCommand = value; }
        }

        private ICommand _submitCandidateCommand;

        public ICommand SubmitCandidateCommand
        {
            get
            {
                // Unlike the tab commands, this command has no can-execute test, so IsBusy does
                // not block it. It opens the submit page with the candidate and requisition given
                // to the constructor.
                return _submitCandidateCommand ?? (_submitCandidateCommand = new Command(() =>
                       {
                           try
                           {
                               AppNavigationService.NavigateTo(new SubmitCandidatePageViewModel(ReqCandID, ObjRequisition));
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       }));
            }

            set
            {
                _submitCandidateCommand = value;
            }
        }

        /// <summary>
        /// Public, so it can be called again to reload. Each reload rebuilds the tab list and the
        /// main grid, but not the cached address, employment and rates views.
        /// </summary>
        public void LoadMatchingCandidateDetails()
        {
            IsBusy = true;
            // ClientID and the logged-on user come from UserSession, and the two IDs come from the
            // constructor.
            var request = new GetCandidateDetailsRequest()
            {
                ReqID = ReqID,
                ReqCandID = ReqCandID,
                ClientID = UserSession.VendorContatcs.ClientID,
                LoggedonUser = UserSession.LoggedonUser
            };

            // The callback does all the work that needs the response. Nothing after this call in
            // the method waits for it.
            ServiceCaller.CallHostService(request, "GetCandidateDetailsRequest", (GetCandidateDetailsResponse r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // Storing the response must come first. LoadMoreInfoData reads its
                        // Competencies and Certifications flags, and the builders below read its
                        // fields through CandidateDetailsResponse.
                        CandidateDetailsResponse = r;
                        LoadMoreInfoData();
                        // Reset to true before the rules below, so a reload starts from a shown
                        // button before deciding again.
                        IsSubmitButtonVisible = true;


                        // If the deadline has passed, the button is hidden; otherwise
                        // IsFromSubmission or HideSubmitButton hide it, and if neither is set it
                        // stays shown. FieldValue is parsed by Convert.ToDateTime with the current
                        // culture. A value it cannot parse throws, the catch below logs it, the
                        // steps after are skipped and IsBusy is still cleared.
                        if (SubmitProposalsByDateDetail != null && SubmitProposalsByDateDetail.IsVisible && !string.IsNullOrEmpty(SubmitProposalsByDateDetail.FieldValue)
                            && Convert.ToDateTime(SubmitProposalsByDateDetail.FieldValue) < DateTime.Now)
                        {
                            IsSubmitButtonVisible = false;
                        }
                        else
                        {
                            if (IsFromSubmission)
                            {
                                IsSubmitButtonVisible = false;
                            }

                            if (HideSubmitButton)
                            {
                                IsSubmitButtonVisible = false;
                            }
                        }

                        // The warning depends only on the deadline field being visible and
                        // non-empty, whether or not the date has passed. Its text is the localized
                        // message with the raw FieldValue appended and no separator added.
                        if (SubmitProposalsByDateDetail != null && SubmitProposalsByDateDetail.IsVisible && !string.IsNullOrEmpty(SubmitProposalsByDateDetail.FieldValue))
                        {
                            WarningMessage = CultureUtility.GetResxNameByValue("LBL_Candidate_Submit_Warning_MSG") + SubmitProposalsByDateDetail.FieldValue;
                            IsWarningMessageVisible = true;
                        }

                        // These three build the combined fields that LoadCandidateDetails binds
                        // into its grid, so they must run first. They share tempWELNEVIKData, so they
                        // must run one after another, never interleaved.
                        GetCandidateName();
                        GetCandidateLocation();
                        GetCandidateContactInfo();
                        LoadCandidateDetails();
                    }
                    else
                    {
                        // Shows only the first result message. An empty ResultMessages list would
                        // throw here and be logged instead.
                        DialogService.InfoDailog(r.ResultMessages[0].Message, "");
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs on success, on a failed result and on an exception, so IsBusy is
                    // cleared on every path through the callback.
                    IsBusy = false;
                }
            });

        }

        /// <summary>
        /// Rebuilds the main grid from scratch each time and puts it in DetailContentView. A
        /// details load therefore switches the page back to the main view, even if a secondary tab
        /// was showing.
        /// </summary>
        private void LoadCandidateDetails()
        {
            try
            {
                int row = 0;
                // The scroll view style comes from application resources. A key not in the
                // resources throws here, and the catch below logs it, leaving the previous content
                // in place.
                CandidateDetailScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

                // Fourteen Auto rows hold thirteen labels. The last row holds nothing and, with
                // Auto height and zero row spacing, takes no space.
                var parentGrid = new Grid { Margin = new Thickness(0),
                    RowSpacing= 0,
                    RowDefinitions =
                    {
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto}
                    }
                };
                // Each label goes into the next row and row is then advanced, so the order of
                // these blocks is the order on screen: name, summary, job or skill, pay rate,
                // client, national ID, unique resource ID, month and day of birth, submit-by date,
                // email, location, status, contact info.
                WELNEVIKLabel welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateName, AutomationId = "ViewMatchingCandidateNameLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                // Null-conditional access lets a label get a null WELNEVIKData. How WELNEVIKLabel renders
                // null is decided by that control.
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.CandidateSummary, AutomationId = "ViewMatchingCandidateSummaryLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.PreferredJobOrSkill, AutomationId = "ViewMatchingCandidateJobOrSkillLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.PayRate, AutomationId = "ViewMatchingCandidatePayRateLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.ClientName, AutomationId = "ViewMatchingCandidateClientNameLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.NationalID, AutomationId = "ViewMatchingCandidateCNationalIDLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.UniqueResourceID, AutomationId = "ViewMatchingCandidateUniqueResourceIDLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.MonthAndDayOfBirth, AutomationId = "ViewMatchingCandidateMonthAndDayOfBirthLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = SubmitProposalsByDateDetail, AutomationId = "ViewMatchingCandidateSubmitProposalLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.EmailAddress, AutomationId = "ViewMatchingCandidateEmailAddressLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = Location, AutomationId = "ViewMatchingCandidateLocationLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse?.Status, AutomationId = "ViewMatchingCandidateStatusLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;
                welnevikLabel = new WELNEVIKLabel { WELNEVIKData = ContactInfo, AutomationId = "ViewMatchingCandidateContactInfoLabel", PageType = "Detail" };
                Grid.SetRow(welnevikLabel, row);
                parentGrid.Children.Add(welnevikLabel);
                row++;


                // The scroll view object is kept and only its content is replaced, so the same
                // object that LoadNMIOptionsData shows for tab 0 now holds the new grid.
                CandidateDetailScrollview.Content = parentGrid;
                DetailContentView.Content = CandidateDetailScrollview;

            }
            catch (Exception ecx)
            {
                LoggerService.LogException(ecx);
            }

        }

        private void GetCandidateName()
        {
            // tempWELNEVIKData is shared by the name, location and contact builders. Clearing it keeps
            // parts from one field out of the next.
            tempWELNEVIKData.Clear();

            // The order here is the order in the joined value. With FirstName "A", an empty
            // MiddleName and LastName "B", all visible, FieldValue becomes "A B" and IsVisible is
            // true. A null part throws when the helpers read its IsVisible, which ends the
            // callback before LoadCandidateDetails runs.
            tempWELNEVIKData.Add(CandidateDetailsResponse.FirstName);
            tempWELNEVIKData.Add(CandidateDetailsResponse.MiddleName);
            tempWELNEVIKData.Add(CandidateDetailsResponse.LastName);

            CandidateName = new CustomizedField
            {
                FieldValue = GetFormatedValue(tempWELNEVIKData),
                IsVisible = GetAnyVisible(tempWELNEVIKData),
                Caption = CultureUtility.GetResxNameByValue("Candidate_Name")
            };
        }

        private void GetCandidateLocation()
        {
            tempWELNEVIKData.Clear();

            // City, then State, then Country. Visible values "X" for City and "Y" for Country with
            // a hidden State give "X Y". If none has a visible non-empty value, FieldValue is ""
            // and IsVisible is false, and the label gets that hidden field.
            tempWELNEVIKData.Add(CandidateDetailsResponse.City);
            tempWELNEVIKData.Add(CandidateDetailsResponse.State);
            tempWELNEVIKData.Add(CandidateDetailsResponse.Country);

            Location = new CustomizedField()
            {
                FieldValue = GetFormatedValue(tempWELNEVIKData),
                IsVisible = GetAnyVisible(tempWELNEVIKData),
                Caption = CultureUtility.GetResxNameByValue("Location")
            };
        }

        private void GetCandidateContactInfo()
        {
            tempWELNEVIKData.Clear();

            // Phone and AltPhone are joined with a single space. When only one has a visible
            // non-empty value, it appears alone with no extra space.
            tempWELNEVIKData.Add(CandidateDetailsResponse.Phone);
            tempWELNEVIKData.Add(CandidateDetailsResponse.AltPhone);

            ContactInfo = new CustomizedField
            {
                FieldValue = GetFormatedValue(tempWELNEVIKData),
                IsVisible = GetAnyVisible(tempWELNEVIKData),
                Caption = CultureUtility.GetResxNameByValue("Contact_Information")
            };
        }

        /// <summary>
        /// True when at least one field is visible with a non-empty value. The loop does not stop
        /// early, so every field is read, and an empty list gives false.
        /// </summary>
        private bool GetAnyVisible(List<CustomizedField> fieldData)
        {
            var result = false;
            foreach (var field in fieldData)
            {
                if (field.IsVisible && field.FieldValue != null && field.FieldValue.Length > 0)
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Same test as GetAnyVisible. GetFormatedValue uses it as a guard because Aggregate
        /// without a seed throws on an empty sequence.
        /// </summary>
        private bool CheckAnyFeildHasValue(List<CustomizedField> fieldData)
        {
            var result = false;
            foreach (var field in fieldData)
            {
                if (field.IsVisible && field.FieldValue != null && field.FieldValue.Length > 0)
                {
                    result = true;
                }
            }
            return result;
        }

        private string GetFormatedValue(List<CustomizedField> fieldData)
        {
            var noneIsBlank = CheckAnyFeildHasValue(fieldData);
            var finalValue = "";
            if (noneIsBlank)
            {
                // Hidden, null and empty parts are dropped before joining, so none of them adds a
                // doubled or trailing space. A value that itself holds spaces is kept as is.
                // Example: "A", a hidden "M" and "B" give "A B".
                finalValue = fieldData.Where(field => field.IsVisible && field.FieldValue != null && field.FieldValue.Length > 0).
                Select(field => field.FieldValue).Aggregate((current, next) => current + " " + next);
            }
            else
            {
                finalValue = "";
            }
            return finalValue;
        }

        /// <summary>
        /// Builds a new collection on every call rather than editing the old one, so a binding sees
        /// a replaced MoreInfoOptions. Each TabID added here is a case key in LoadNMIOptionsData.
        /// </summary>
        public void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>();
            // Address, Employment, Rates, Resume and Attachments are always added, so the list
            // never has fewer than five tabs. The other tabs depend on the response flags and on
            // IsFromSubmission and IsInterview as they stand at the time of the call.
            MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Address"), TabID = 65 });
            MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Employment"), TabID = 66 });
            MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Rates"), TabID = 67 });
            MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Resume"), TabID = 29 });
            if (CandidateDetailsResponse.IsCompetenciesVisible)
                MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Competencies"), TabID = 9 });
            if (CandidateDetailsResponse.IsCertificationsVisible)
                MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Certifications"), TabID = 32});
            MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = 5 });
            if (IsFromSubmission)
                MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Notes"), TabID = 2 });
            if (IsInterview)
                MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Interview"), TabID = 21 });


            // Keeps the user's tab across a rebuild. secondaryTab then refers to the object from
            // the earlier list, not to an item of the new one; only its TabID and TabCaption are
            // read later.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                // The count test is always true here because five tabs are always added. With no
                // chosen tab, the secondary button therefore starts on Address.
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }


        /// <summary>
        /// Switches DetailContentView to the content for one TabID. IDs that build a local grid or
        /// embed another view model change the content. 29 navigates to a new page instead, and IDs
        /// with no case leave the content as it was.
        /// </summary>
        private void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                // The footer content buttons are hidden for every tab, including ones that
                // navigate away.
                IsFooterContentButtonsVisible = false;
                switch (nmiOption)
                {
                    // Shows the main grid without rebuilding it. If the details have not arrived
                    // yet, this is the empty scroll view from the lazy getter.
                    case 0:
                        SecondaryClicked = false;
                        DetailContentView.Content = CandidateDetailScrollview;
                        break;
                    // Content is null only before the first build, so the address grid is built
                    // once, from the response as it stood at that moment.
                    case 65:
                        if (CandidateAddressScrollview.Content == null)
                        {
                            LoadCandidateAddress();
                        }
                        // LoadCandidateAddress sets DetailContentView itself, but this line is
                        // still needed on later visits, when the build is skipped.
                        DetailContentView.Content = CandidateAddressScrollview;


                        break;
                    case 66:
                        if (CandidateEmploymentScrollview.Content == null)
                        {
                            LoadCandidateEmployment();
                        }
                        DetailContentView.Content = CandidateEmploymentScrollview;


                        break;
                    case 67:
                        if ((CandidateRatesScrollview.Content == null))
                        {
                            LoadRates();
                        }
                        DetailContentView.Content = CandidateRatesScrollview;
                        break;
                    case 29:
                        // Resume opens a separate page rather than filling DetailContentView,
                        // using the submission ID from the response.
                        AppNavigationService.NavigateTo(new CandidateViewResumeContentPageViewModel(ReqCandID, CandidateDetailsResponse.ReqSubID, false));
                        break;

                    case 32:

                        // The certificates and competency views are created again on every visit.
                        // The certificates are keyed by the candidate, the competencies by ReqID.
                        DetailContentView.Content = AppNavigationService.GetContentView(new ViewOpenRequisitionCandidateDetailNMICertificatesPageViewModel(ReqCandID));
                        break;

                    case 9:
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionCompetenciesPageViewModel(ReqID, "requisitiondetailpage"));
                        break;
                    case 2:

                        // Each visit fills the shared Note from the session and the response: PKID
                        // and ReqSubID both take ReqSubID, and the status comes from
                        // ReqSubStatusID. RequisitionTypeID converts the session's selected type
                        // value to int. That conversion throws if the value cannot be converted,
                        // and the catch below then logs and leaves the content unchanged.
                        Note.ClientID = UserSession.VendorContatcs.ClientID;
                        Note.PKID = CandidateDetailsResponse.ReqSubID;
                        Note.ObjectID = (int)ObjectType.ReqSubmission;
                        Note.RequisitionTypeID = Convert.ToInt32(UserSession.SelectedRequisionType.Value);
                        Note.IsPIReq = false;
                        Note.ReqSubID = CandidateDetailsResponse.ReqSubID;
                        Note.ObjectStatusID = CandidateDetailsResponse.ReqSubStatusID;
                        Note.NotesTitle = CultureUtility.GetResxNameByValue("Submissions") + " " + CultureUtility.GetResxNameByValue("Notes");
                        Note.ShowAddNoteButton = true;

                        // NotesListContentPageViewModel is created with no arguments, so in this
                        // class the Note reaches it only through App.ApplicationDataViewModel,
                        // which is assigned first.
                        App.ApplicationDataViewModel = Note;
                        DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
                        break;
                    case 5:
                        // Attachments are keyed by ReqID, not by the candidate.
                        DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionAttachmentsPageViewModel(ReqID));
                        break;
                    // Starts the interview flow with RequestInterview's defaults: action -1 and no
                    // push.
                    case 27:
                        RequestInterview();
                        break;

                    // Changes nothing else, since the footer buttons were already hidden above.
                    default:
                        IsFooterContentButtonsVisible = false;
                        break;
                }

            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Six Auto rows for six labels: Address1, Address2, City, Country, State and PostalCode,
        /// in that order. The response getter never returns null, so only a null field of the
        /// response reaches a label as null.
        /// </summary>
        private void LoadCandidateAddress()
        {
            int row = 0;
            CandidateAddressScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

            var parentGrid = new Grid { Margin = new Thickness(0),
                RowSpacing= 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };
            WELNEVIKLabel welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Address1, AutomationId = "ViewMatchingCandidateAddressLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Address2, AutomationId = "ViewMatchingCandidateAddress2Label", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.City, AutomationId = "ViewMatchingCandidateCityLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Country, AutomationId = "ViewMatchingCandidateCountryLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;

            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.State, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;

            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.PostalCode, AutomationId = "ViewMatchingCandidateCNationalIDLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;

            

            // The filled scroll view stays cached. LoadNMIOptionsData decides when it is reused.
            CandidateAddressScrollview.Content = parentGrid;
            DetailContentView.Content = CandidateAddressScrollview;
        }

        /// <summary>
        /// Fourteen Auto rows hold twelve labels, so the last two rows stay empty and take no
        /// height. Label order: status, date available, preferred job or skill, available, former
        /// contractor, former FTE, former subcontractor, travel, open to direct hire, relocate,
        /// unique resource ID, notes.
        /// </summary>
        private void LoadCandidateEmployment()
        {
            int row = 0;
            CandidateEmploymentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];


            var parentGrid = new Grid { Margin = new Thickness(0),
            RowSpacing= 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };
            WELNEVIKLabel welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Status, AutomationId = "ViewMatchingCandidateAddressLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.DateAvailable, AutomationId = "ViewMatchingCandidateAddress2Label", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.PreferredJobOrSkill, AutomationId = "ViewMatchingCandidateCityLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Available, AutomationId = "ViewMatchingCandidateCountryLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.FormerContractor, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.FormerFTE, AutomationId = "ViewMatchingCandidateCNationalIDLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.FormerSubContractor, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Travel, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.OpenToDirectHire, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Relocate, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.UniqueResourceID, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.Notes, AutomationId = "ViewMatchingCandidateStateLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;



            // Cached the same way as the address view, so these values reflect the response stored
            // when the tab was first opened.
            CandidateEmploymentScrollview.Content = parentGrid;
            DetailContentView.Content = CandidateEmploymentScrollview;
        }

        /// <summary>
        /// Three rows for bill rate, pay rate and the paycode bill rate type, read from the
        /// response stored when the tab was first opened.
        /// </summary>
        private void LoadRates()
        {
            int row = 0;
            CandidateRatesScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];


            var parentGrid = new Grid { Margin = new Thickness(0),
                RowSpacing= 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };
            WELNEVIKLabel welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.BillRate, AutomationId = "ViewMatchingCandidateAddressLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel {WELNEVIKData = CandidateDetailsResponse.PayRate, AutomationId = "ViewMatchingCandidateAddress2Label", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            welnevikLabel = new WELNEVIKLabel { WELNEVIKData = CandidateDetailsResponse.PaycodeBillRatetypeID, AutomationId = "ViewMatchingCandidateCityLabel", PageType = "Detail" };
            Grid.SetRow(welnevikLabel, row);
            parentGrid.Children.Add(welnevikLabel);
            row++;
            



            CandidateRatesScrollview.Content = parentGrid;
            DetailContentView.Content = CandidateRatesScrollview;
        }

        /// <summary>
        /// Sets IsBusy and asks the host service for interview details of this submission. The
        /// callback stores them and calls NextInterviewScreen with the same action and push flag.
        /// ReqSubID is read from CandidateDetailsResponse, so before the details arrive it holds
        /// the empty placeholder's value.
        /// </summary>
        public void RequestInterview(int action = -1, bool isFromPush = false)
        {
            IsBusy = true;
            var request = new InterviewDetailsRequest
            {
                InterviewDetailsRequestData = new InterviewDetailsRequestData
                {
                    Action = action,
                    ContactID = UserSession.LoggedonUser.UserID,
                    ReqID = ReqID,
                    ReqSubID = CandidateDetailsResponse.ReqSubID
                },
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "GetInterviewDetailsRequest",
                  (InterviewDetailsResponse response) =>
                  {
                      try
                      {
                          if (response.ResultSuccess)
                          {
                              if (response.ResultSuccess)
                              {
                                  // Stamps ReqID onto the response, then keeps that same object as
                                  // interviewDetails. The two derived fields below are therefore
                                  // written onto the response itself.
                                  response.ReqID = ReqID;
                                  interviewDetails = response;
                                  interviewDetails.InterviewStatus = response.ReqSubActivityStatus;
                                  // Date, time and time-zone abbreviation are joined with single
                                  // spaces. With "D", "T" and "Z" the result is "D T Z". A null
                                  // time gives "D  Z", because concatenation treats null as empty
                                  // and both spaces stay.
                                  interviewDetails.InterviewFormattedDateTime = response.ReqSubActIntrvDate + " " + interviewDetails.ReqSubActIntrvTime + " " + interviewDetails.TZAbbreviation;
                                  // Navigation happens inside the try, so a navigation error is
                                  // logged and IsBusy is still cleared in the finally.
                                  NextInterviewScreen(action, isFromPush);
                              }
                              else
                              {
                                  DialogService.ShowMessage(response);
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


                  });
        }

        /// <summary>
        /// Chooses the next interview page. A push goes by user type: clients get the interview
        /// request page, vendors the add/edit page, and any other type gets no navigation.
        /// Otherwise, edit mode opens the add/edit page titled for editing. In request mode,
        /// RequestNewTime opens the add/edit page with a SupplierInterviewRequestPageViewModel
        /// passed along, and any other action opens the interview request page. The default action
        /// here is 0, while RequestInterview defaults to -1.
        /// </summary>
        public void NextInterviewScreen(int action = 0, bool isPush = false)
        {
            try
            {
                if (isPush)
                {
                    if (UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                    {
                        AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(interviewDetails, true, isPush, false, ObjRequisition.ReqTypeID), true);
                    }
                    else if (UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor)
                    {
                        AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(interviewDetails, action, false, false), true);
                    }
                }
                else
                {
                    // PageTitle is set on the shared interviewDetails before navigating, so the
                    // next page receives the object already titled.
                    if (interviewDetails.IsEditMode)
                    {
                        interviewDetails.PageTitle = CultureUtility.GetResxNameByValue("Edit_Interview");
                        AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(interviewDetails, action, false, false));
                    }
                    else
                    {
                        if (action != (int)RequsestInterviewType.RequestNewTime)
                        {
                            interviewDetails.PageTitle = CultureUtility.GetResxNameByValue("Interview_Request");
                            AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(interviewDetails, true, false, false, ObjRequisition.ReqTypeID), true);
                        }
                        else if (action == (int)RequsestInterviewType.RequestNewTime)
                        {
                            interviewDetails.PageTitle = CultureUtility.GetResxNameByValue("Interview_Request");
                            AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(interviewDetails, action, true, false), new SupplierInterviewRequestPageViewModel(), true);
                        }
                        else
                        {
                            AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(interviewDetails, false, false, false, ObjRequisition.ReqTypeID), true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }
    }
}
