using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using CalbeNex.Views;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// View model for the interview request screen. It builds the details grid and footer in code,
    /// switches the body between the details view and the more-info tabs, and sends accept, cancel,
    /// complete, re-interview, offer and decline requests. After a successful update it refreshes
    /// whichever earlier page opened this one.
    /// </summary>
    public class InterviewRequestPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// The more-info tab currently shown. It is null while the details view is shown, so the
        /// next secondary-tab tap falls back to secondaryTab.
        /// </summary>
        private MoreInfoTab currentTab;

        /// <summary>
        /// The tab the secondary button reopens. It is set to the first more-info option at load
        /// and replaced whenever a tab is picked from the popup.
        /// </summary>
        private MoreInfoTab secondaryTab;

        /// <summary>
        /// Built lazily on the first reason tap from CancelInterviewCollection, then reused for
        /// every later tap.
        /// </summary>
        List<DropDownItem> cancelReasonCollection;

        private ContentView _confirmPopUpContentView;

        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set => SetProperty(ref _confirmPopUpContentView, value);
        }

        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;

        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            get
            {
                // Created on first read so Clear and Add in LoadInterviewBottomPopup never run
                // against null.
                return _bottomMoreInfoOptions ?? (_bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>());
            }
            set
            {
                // A null assignment is ignored, so bindings always see a collection.
                if (value != null)
                {
                    SetProperty(ref _bottomMoreInfoOptions, value);
                }
            }
        }

        public bool IsFromSubmission { get; set; }

        public bool IsFromPush { get; set; }

        public int ReqTypeID { get; set; }

        public bool IsFromInterviesList { get; set; }

        private InterviewDetailsResponse _interviewDetailsResponse;

        public InterviewDetailsResponse InterviewDetailsResponse
        {
            get => _interviewDetailsResponse;
            set => SetProperty(ref _interviewDetailsResponse, value);
        }

        private string _cancelNote;

        public string CancelNote
        {
            get => _cancelNote;
            set => SetProperty(ref _cancelNote, value);
        }

        private string _reasonText;

        public string ReasonText
        {
            get => _reasonText;
            set => SetProperty(ref _reasonText, value);
        }

        private string _reqSubActIntrvDuration;

        public string ReqSubActIntrvDuration
        {
            get => _reqSubActIntrvDuration;
            set => SetProperty(ref _reqSubActIntrvDuration, value);
        }

        private Grid _preferredDateContent;
        public Grid PreferredDateContent
        {
            get => _preferredDateContent;
            set => SetProperty(ref _preferredDateContent, value);
        }

        private ScrollView _detailsContentScrollview;

        public ScrollView DetailsContentScrollview
        {
            get
            {
                // Created on first read because LoadDetailsGrid sets its Content and Style before
                // anything assigns it.
                return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView());
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _detailsContentScrollview, value);
                }
            }
        }


        private ContentView _detailsContent;
        public ContentView DetailsContent
        {
            get => _detailsContent;
            set => SetProperty(ref _detailsContent, value);
        }

        private StackLayout _detailsStackLayout;

        public StackLayout DetailsStackLayout
        {
            get => _detailsStackLayout;
            set => SetProperty(ref _detailsStackLayout, value);
        }

        private Grid _detailsGrid;
        public Grid DetailsGrid
        {
            get => _detailsGrid;
            set => SetProperty(ref _detailsGrid, value);
        }

        private Grid _footerButtonsContent;

        public Grid FooterButtonsContent
        {
            get
            {
                // Created on first read so bindings get a grid even before LoadFooterButtons
                // replaces it.
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set => SetProperty(ref _footerButtonsContent, value);
        }

        /// <summary>
        /// Starts with an empty view so closing a reason popup can replace its Content without a
        /// null check.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();

        public ContentView ApprovePopOverConentview
        {
            get => _approvePopOverConentview;
            set => SetProperty(ref _approvePopOverConentview, value);
        }

        /// <summary>
        /// The flags record which page opened this screen. UpdateInterviewMethod,
        /// LoadInterviewBottomPopup and RequestNewInterview use them to choose actions and to
        /// decide which page to refresh.
        /// </summary>
        public InterviewRequestPageViewModel(InterviewDetailsResponse interviewDetailsresponse, bool isFromSubmission = false, bool isFromPush = false, bool isFromInterviesList = false, int reqTypeId = 0)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Interview_Request", false);
                InterviewDetailsResponse = interviewDetailsresponse;
                // Must be set before LoadDetailsGrid, which reads it for the duration row. For
                // example, a duration of 45 gives "45 minutes".
                ReqSubActIntrvDuration = InterviewDetailsResponse.ReqSubActIntrvDuration + " " + CultureUtility.GetResxNameByValue("minutes", false);
                IsFromSubmission = isFromSubmission;
                IsFromPush = isFromPush;
                ReqTypeID = reqTypeId;
                IsFromInterviesList = isFromInterviesList;
                // The grid must exist before LoadNMIOptionsData(0), because tab 0 shows
                // DetailsContentScrollview, whose content this call fills.
                LoadDetailsGrid();
                LoadMoreInfoData();
                // Starts on the details view, which is also the only view that shows the footer
                // buttons.
                LoadNMIOptionsData(0);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private ICommand _extendOfferCandidateCommand;
        public ICommand ExtendOfferCandidateCommand
        {
            // The OK button of the extend-offer confirmation. The confirmation is hidden before
            // the request is sent.
            get => _extendOfferCandidateCommand ?? (_extendOfferCandidateCommand = new Command(obj =>
            {
                try
                {
                    IsConfirmPopupVisible = false;
                    ExtendOfferCandidate();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                // Every command here is disabled while a request is in flight. The request methods
                // also check IsBusy, so a second tap before the button refreshes does nothing.
                return !IsBusy;
            }));
            set => _extendOfferCandidateCommand = value;
        }

        private ICommand _declineInterviewCommand;
        public ICommand DeclineInterviewCommand
        {
            // The OK button of the decline confirmation. It fetches decline reasons before
            // anything is declined.
            get => _declineInterviewCommand ?? (_declineInterviewCommand = new Command(obj =>
            {
                try
                {
                    IsConfirmPopupVisible = false;
                    DeclineInterview();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set => _declineInterviewCommand = value;
        }

        private ICommand _cancelInterviewCommand;
        public ICommand CancelInterviewCommand
        {
            // The OK button of the plain cancel confirmation, shown when ShowCancelReasons is
            // false. It sends the cancel with isUpdate false, so no update payload (note, reason,
            // time) is attached.
            get => _cancelInterviewCommand ?? (_cancelInterviewCommand = new Command(obj =>
            {
                try
                {
                    IsConfirmPopupVisible = false;
                    UpdateInterviewMethod((int)CandidateInterviewAction.CancelOK, false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }

            }
            , _ =>
            {
                return !IsBusy;
            }));
            set => _cancelInterviewCommand = value;
        }

        private ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            // Returns to the details view. Clearing currentTab makes the next secondary tap reopen
            // secondaryTab.
            get => _primaryTabCommand ?? (_primaryTabCommand = new Command(obj =>
            {
                try
                {
                    LoadNMIOptionsData(0);
                    currentTab = null;
                    SecondaryClicked = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set => _primaryTabCommand = value;
        }

        private ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get => _secondaryTabCommand ?? (_secondaryTabCommand = new Command(obj =>
            {
                try
                {
                    // After the details view was shown, currentTab is null, so the tab last
                    // remembered in secondaryTab is reopened.
                    if (currentTab == null)
                    {
                        currentTab = secondaryTab;
                    }

                    // A TabID of 0 means the details view and is not a secondary tab, so only
                    // positive IDs switch content.
                    if (currentTab != null && currentTab.TabID > 0)
                    {
                        LoadNMIOptionsData(currentTab.TabID);
                        SecondaryClicked = true;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _secondaryTabCommand = value; }
        }

        private ICommand _newInterviewCommand;
        public ICommand NewInterviewCommand
        {
            get => _newInterviewCommand ?? (_newInterviewCommand = new Command(obj =>
            {
                RequestNewInterview();
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set
            {
                _newInterviewCommand = value;
            }
        }


        private ICommand _bottomMoreTabsOpenCommand;
        public ICommand BottomMoreTabsOpenCommand
        {
            // The options are rebuilt on every open, so they reflect the current button visibility
            // and permissions.
            get => _bottomMoreTabsOpenCommand ?? (_bottomMoreTabsOpenCommand = new Command(obj =>
            {
                try
                {
                    IsBottomMoreInfoPopupVisible = true;
                    LoadInterviewBottomPopup();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _bottomMoreTabsOpenCommand = value; }
        }

        private ICommand _moreTabsOpenCommand;
        public ICommand MoreTabsOpenCommand
        {
            get => _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command(obj =>
            {
                IsMoreInfoPopupVisible = true;
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _moreTabsOpenCommand = value; }
        }

        private ICommand _bottomMoreTabsCloseCommand;
        public ICommand BottomMoreTabsCloseCommand
        {
            get => _bottomMoreTabsCloseCommand ?? (_bottomMoreTabsCloseCommand = new Command(obj =>
            {
                IsBottomMoreInfoPopupVisible = false;
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _bottomMoreTabsCloseCommand = value; }
        }

        private ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get => _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command(obj =>
            {
                IsMoreInfoPopupVisible = false;
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _moreTabsCloseCommand = value; }
        }

        private ICommand _bottomMoreInfoPageTappedCommand;
        public ICommand BottomMoreInfoPageTappedCommand
        {
            // Index is only meaningful for Api_Accept_Interview_Time options, where it selects
            // which proposed time to accept.
            get => _bottomMoreInfoPageTappedCommand ?? (_bottomMoreInfoPageTappedCommand = new Command<BottomMoreInfoOption>(selectedOption =>
            {
                try
                {
                    IsBottomMoreInfoPopupVisible = false;
                    //performing action
                    PerformInterviewAction(selectedOption.ID, selectedOption.Index);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _bottomMoreInfoPageTappedCommand = value; }
        }

        private ICommand _navigateToMoreInfoPageCommand;
        public ICommand NavigateToMoreInfoPageCommand
        {
            get => _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>(selectedTab =>
            {
                try
                {
                    // Only load when a different tab is tapped.
                    if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                    {
                        LoadNMIOptionsData(selectedTab.TabID);
                        // Both are updated so the secondary button keeps reopening the tab chosen
                        // here after the user returns to details.
                        currentTab = secondaryTab = selectedTab;
                        SecondaryCaption = selectedTab.TabCaption;
                        SecondaryClicked = true;
                    }
                    // The popup closes even when the tapped tab is already shown.
                    IsMoreInfoPopupVisible = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _navigateToMoreInfoPageCommand = value; }
        }

        private ICommand _closeActionPopupCommand;
        public ICommand CloseActionPopupCommand
        {
            get => _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(obj =>
            {
                try
                {
                    IsApprovePopupVisible = false;
                    // Replacing the content drops the reason popup view, so a new one is built on
                    // the next open.
                    ApprovePopOverConentview.Content = new ContentView();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _closeActionPopupCommand = value; }
        }

        private ICommand _cancelInterviewProcessPopupCommand;
        public ICommand CancelInterviewProcessPopupCommand
        {
            get => _cancelInterviewProcessPopupCommand ?? (_cancelInterviewProcessPopupCommand = new Command(obj =>
            {
                try
                {
                    // ShowCancelReason always creates DeclineReasons with exactly one entry, and
                    // the comment typed in the popup is read from that entry.
                    CancelNote = DeclineReasons.First().Note;
                    // This path also sends isUpdate false, so the copied note and reason are not
                    // attached to the request.
                    UpdateInterviewMethod((int)CandidateInterviewAction.CancelOK, false);
                    IsApprovePopupVisible = false;
                    ApprovePopOverConentview.Content = new ContentView();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _cancelInterviewProcessPopupCommand = value; }
        }

        private ICommand _declineInterviewProcessPopupCommand;
        public ICommand DeclineInterviewProcessPopupCommand
        {
            get => _declineInterviewProcessPopupCommand ?? (_declineInterviewProcessPopupCommand = new Command(obj =>
            {
                // DeclineCandidate sends CancelNote and SelectedCancelReason, so the note must be
                // copied before the call.
                CancelNote = DeclineReasons.First().Note;
                DeclineCandidate();
                IsApprovePopupVisible = false;
                ApprovePopOverConentview.Content = new ContentView();
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _declineInterviewProcessPopupCommand = value; }
        }

        private ICommand _reasonTappedCommand;
        public ICommand ReasonTappedCommand
        {
            get => _reasonTappedCommand ?? (_reasonTappedCommand = new Command(obj =>
            {
                try
                {
                    // The list is built once per screen. The first reason is preselected only on
                    // that first build.
                    if (cancelReasonCollection == null)
                    {
                        cancelReasonCollection = new List<DropDownItem>();
                        foreach (var keyValue in InterviewDetailsResponse.CancelInterviewCollection)
                        {
                            cancelReasonCollection.Add(new DropDownItem { Name = keyValue.Value, Value = keyValue.Key });
                        }
                        if (cancelReasonCollection.Any())
                        {
                            SelectedCancelReason = cancelReasonCollection.FirstOrDefault();
                            IsVisibleNoRecords = false;
                        }
                        else
                        {
                            // Shows the empty-state message on the selection page when the
                            // response holds no reasons.
                            IsVisibleNoRecords = true;
                        }
                    }
                    SelectionList = cancelReasonCollection.ToObservableCollection();
                    TitleName = CultureUtility.GetResxNameByValue("Choose_Reason", false);
                    // The selection page binds to this view model's SelectionList and TitleName,
                    // and its choice comes back through SelectedItemCommand.
                    AppNavigationService.NavigateTo<InterviewRequestPageViewModel>(new SelectionPage(), this, false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _reasonTappedCommand = value; }
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
            {
                try
                {
                    // A tap on anything other than a DropDownItem only closes the page.
                    if (SelectedItem is DropDownItem item)
                    {
                        // Writes into the single DeclineReason entry created by ShowCancelReason.
                        // The reason ID is parsed from the item's string value.
                        DeclineReasons.FirstOrDefault().ReasonID = Convert.ToInt32(item.Value);
                        DeclineReasons.FirstOrDefault().ReasonText = item.Name;
                    }
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            , _ =>
            {
                return !IsBusy;
            }));
            set { _selectedItemCommand = value; }
        }

        #region methods
        /// <summary>
        /// Swaps the body content. 0 is the details view, and other values are MoreInfoOption IDs.
        /// Unknown values leave the body as it was with the footer hidden.
        /// </summary>
        private void LoadNMIOptionsData(int nmiOption)
        {
            // The footer is hidden first and only turned back on for the details view, so no tab
            // ever shows action buttons.
            IsFooterButtonsVisible = false;
            switch (nmiOption)
            {
                case 0: // details
                    DetailContentView.Content = DetailsContentScrollview;
                    IsFooterButtonsVisible = true;
                    break;
                case (int)DetailNeedMoreInfoType.RequisitionSummary:
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new InterviewReqSummaryPageViewModel());
                    break;
                case (int)DetailNeedMoreInfoType.LatestInterview:
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new LatestInterviewPageViewModel());
                    break;
                case (int)DetailNeedMoreInfoType.InterviewHistory:
                    DetailContentView.Content = AppNavigationService.GetContentView(new InterviewHistoryPageViewModel(InterviewDetailsResponse));
                    break;
                case (int)DetailNeedMoreInfoType.ViewSubmissionNotes:
                    // Must run before the notes view is built, because it sets
                    // App.ApplicationDataViewModel to the note context for this submission.
                    LoadNotesHistory();
                    DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
                    break;
                case (int)DetailNeedMoreInfoType.SubmissionHistory:
                    DetailContentView.Content = AppNavigationService.GetContentView(new SubmissionHistoryPageViewModel(InterviewDetailsResponse));
                    break;

            }
        }

        /// <summary>
        /// Builds the read-only details as a grid of ten label rows plus the preferred-dates block,
        /// 11 rows in all (0 to 10), then builds the footer.
        /// </summary>
        private void LoadDetailsGrid()
        {
            DetailsContent = new ContentView();
            DetailsContentScrollview.Content = DetailsContent;
            DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

            DetailsStackLayout = new StackLayout();

            var r = 0;
            DetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            // One Auto row per entry below. Adding or removing an entry means changing this count
            // and the r increments together.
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
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            //Requisition

            var requisionId = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailRequisitionLabel",
                Caption = CultureUtility.GetResxNameByValue("Requisition", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ReqName) ? InterviewDetailsResponse.ReqName : string.Empty
            };
            Grid.SetRow(requisionId, r);
            DetailsGrid.Children.Add(requisionId);
            r++; // Increment Row Index by one.

            //Interview Date
            var interviewDate = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailInterviewDateLabel",
                Caption = CultureUtility.GetResxNameByValue("Interview_Date", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ReqSubActIntrvDate) ? InterviewDetailsResponse.ReqSubActIntrvDate : string.Empty
            };
            Grid.SetRow(interviewDate, r);
            DetailsGrid.Children.Add(interviewDate);
            r++; // Increment Row Index by one.

            //Candidate Name
            var candidateName = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailCandidateNameLabel",
                Caption = CultureUtility.GetResxNameByValue("Candidate_Name", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.CandidateName) ? InterviewDetailsResponse.CandidateName : string.Empty
            };
            Grid.SetRow(candidateName, r);
            DetailsGrid.Children.Add(candidateName);
            r++; // Increment Row Index by one.

            //Interview Status
            var status = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetaillInterviewStatusLabel",
                Caption = CultureUtility.GetResxNameByValue("Interview_Status", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ReqSubActivityStatus) ? InterviewDetailsResponse.ReqSubActivityStatus : string.Empty
            };
            Grid.SetRow(status, r);
            DetailsGrid.Children.Add(status);
            r++; // Increment Row Index by one.

            //Interviewer Name
            var interviewerName = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailInterviewerLabel",
                Caption = CultureUtility.GetResxNameByValue("Interviewer", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ReqSubActIntrvBy) ? InterviewDetailsResponse.ReqSubActIntrvBy : string.Empty
            };
            Grid.SetRow(interviewerName, r);
            DetailsGrid.Children.Add(interviewerName);
            r++; // Increment Row Index by one.

            //Contact Information
            var contactInfo = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailContactInformationLabel",
                Caption = CultureUtility.GetResxNameByValue("Contact_Information", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ContactInfo) ? InterviewDetailsResponse.ContactInfo : string.Empty
            };
            Grid.SetRow(contactInfo, r);
            DetailsGrid.Children.Add(contactInfo);
            r++; // Increment Row Index by one.

            //Interview Type
            var interviewType = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailInterviewTypeLabel",
                Caption = CultureUtility.GetResxNameByValue("Interview_Type", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.InterviewTypeName) ? InterviewDetailsResponse.InterviewTypeName : string.Empty
            };
            Grid.SetRow(interviewType, r);
            DetailsGrid.Children.Add(interviewType);
            r++; // Increment Row Index by one.

            //Interview Location
            var interviewLocation = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailInterviewLocationLabel",
                Caption = CultureUtility.GetResxNameByValue("Interview_Location", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ReqSubActIntrvLocPhone) ? InterviewDetailsResponse.ReqSubActIntrvLocPhone : string.Empty
            };
            Grid.SetRow(interviewLocation, r);
            DetailsGrid.Children.Add(interviewLocation);
            r++; // Increment Row Index by one.

            //Interview Duration
            var interviewDuration = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailInterviewDurationLabel",
                Caption = CultureUtility.GetResxNameByValue("Interview_Duration", false),
                Text = !string.IsNullOrWhiteSpace(ReqSubActIntrvDuration) ? ReqSubActIntrvDuration : string.Empty
            };
            Grid.SetRow(interviewDuration, r);
            DetailsGrid.Children.Add(interviewDuration);
            r++; // Increment Row Index by one.

            //Preferred Date and Interview Date and Time
            LoadPreferredDates();
            Grid.SetRow(PreferredDateContent, r);
            DetailsGrid.Children.Add(PreferredDateContent);
            r++; // Increment Row Index by one.

            //Notes
            var notes = new SmartContentPageLabel
            {
                AutomationId = "InterviewDetailNotesLabel",
                Caption = CultureUtility.GetResxNameByValue("Notes", false),
                Text = InterviewDetailsResponse != null && !string.IsNullOrWhiteSpace(InterviewDetailsResponse.ReqSubActNote) ? InterviewDetailsResponse.ReqSubActNote : string.Empty
            };
            Grid.SetRow(notes, r);
            DetailsGrid.Children.Add(notes);
            // The notes row is last, so r is not incremented after it.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
            LoadFooterButtons();
        }
        /// <summary>
        /// Builds two rows per proposed interview time: a caption, then the date text above the
        /// converted date, time and time-zone line. With no entries the grid stays empty.
        /// </summary>
        private void LoadPreferredDates()
        {
            PreferredDateContent = new Grid();
            PreferredDateContent.RowSpacing = 0;
            PreferredDateContent.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_gridWrapper"];
            PreferredDateContent.VerticalOptions = LayoutOptions.FillAndExpand;
            // Rows are reserved two per entry before any child is placed.
            int r = 0; // row index
            if (InterviewDetailsResponse.ReqSubActivityInterviewDetails != null && InterviewDetailsResponse.ReqSubActivityInterviewDetails.Any())
            {
                var requestedInterviewsCount = InterviewDetailsResponse.ReqSubActivityInterviewDetails.Count;
                for (int i = 0; i < requestedInterviewsCount; i++)
                {
                    PreferredDateContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    PreferredDateContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                foreach (var interviewDetail in InterviewDetailsResponse.ReqSubActivityInterviewDetails)
                {

                    // Preferred Date Caption
                    var caption = new Label
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        AutomationId = r == 0 ? "InterviewDetailPreferredInterviewDateLabel" : "InterviewDetailAlternateInterviewDateLabel",
                        FormattedText = r == 0 ? CultureUtility.GetResxNameByValue("Preferred_Interview_Date", false) : CultureUtility.GetResxNameByValue("Alternate_Interview_Date", false),
                        Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_label"]
                    };
                    Grid.SetRow(caption, r);
                    r++;

                    // Preferred Date Values
                    var dates = new StringBuilder();
                    var dateInTimeZone = new StringBuilder();
                    // Without an InterviewDate both value lines stay empty. The time and time zone
                    // are added only when InterviewDateTime is also set.
                    if (interviewDetail.InterviewDate.HasValue)
                    {
                        dates.Append(interviewDetail.PreferedInterviewDateTime); // Append Preferred Date
                        // For example, 5 March 2024 gives "05-Mar-2024".
                        dateInTimeZone.Append(interviewDetail.InterviewDate.Value.Date.ToString("dd-MMM-yyyy")); // Preferred Date
                        if (interviewDetail.InterviewDateTime.HasValue)
                        {
                            dateInTimeZone.Append(" ");
                            // The "hh" and "tt" format gives a 12-hour clock, for example
                            // "02:30:00 PM", followed by the response's time-zone abbreviation.
                            dateInTimeZone.Append(interviewDetail.InterviewDateTime.Value.ToString("hh:mm:ss tt")); // Time
                            dateInTimeZone.Append(" ");
                            dateInTimeZone.Append(InterviewDetailsResponse.TZAbbreviation);  // Timezone
                        }
                    }
                    var stackLayout = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand };
                    var dateInfo = new Label { Text = dates.ToString(), VerticalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"], AutomationId = "InterviewDetailPreferredInterviewDateValueLabel", Padding = new Thickness(0, 0, 0, 5) };
                    stackLayout.Children.Add(dateInfo);
                    var dateInTimeZoneInfo = new Label { Text = dateInTimeZone.ToString(), VerticalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"], AutomationId = "InterviewDetailPreferredInterviewTZValueLabel" };
                    stackLayout.Children.Add(dateInTimeZoneInfo);
                    Grid.SetRow(stackLayout, r);

                    PreferredDateContent.Children.Add(caption);
                    PreferredDateContent.Children.Add(stackLayout);

                    // With one entry, the caption sits in row 0 and the dates in row 1. When there
                    // is more than one entry, each entry advances r by three in total.
                    r++;

                    if (requestedInterviewsCount > 1)  //Increment index by two for the second entry..
                    {
                        r++;
                    }
                }
            }
        }

        /// <summary>
        /// The layout depends on New button visibility and the interview-access permission. Cancel
        /// and More are always present, and New is added only when both allow it.
        /// </summary>
        private void LoadFooterButtons()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;
            // A null response or visibility block counts as hidden.
            if (InterviewDetailsResponse?.ReqSubActivityButtonVisibility?.IsNewButtonVisible == true)
            {
                if (PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictinterviewsaccess", ReqTypeID, (int)Module.StaffAugRequisitions))
                {
                    // With New shown, the columns are 1:1:2, so New takes half the width and
                    // Cancel and More a quarter each.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;

                    SetCancelButton(0);
                    SetMoreButton(1);
                    SetNewButton(2);
                }
                else
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                    SetCancelButton(0);
                    SetMoreButton(1);
                }
            }
            else
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                SetCancelButton(0);
                SetMoreButton(1);
            }
        }

        private void SetCancelButton(int col)
        {
            var cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = new Command(() =>
                {
                    // Footer Cancel only leaves the screen. It does not cancel the interview.
                    AppNavigationService.GoBack();
                }),
                AutomationId = "InterviewDetailCancelButton",
                Text = CultureUtility.GetResxNameByValue("Cancel", false)
            };
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }
        private void SetMoreButton(int col)
        {
            var moreButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("More", false),
                Command = BottomMoreTabsOpenCommand,
                AutomationId = "InterviewDetailSMoreButton",
            };
            Grid.SetColumn(moreButton, col);
            FooterButtonsContent.Children.Add(moreButton);
        }
        private void SetNewButton(int col)
        {
            var newButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("New_Small", false),
                Command = NewInterviewCommand,
                AutomationId = "InterviewDetailNewButton"
            };
            Grid.SetColumn(newButton, col);
            FooterButtonsContent.Children.Add(newButton);
        }

        /// <summary>
        /// Fills the more-info popup options and picks the tab that the secondary button starts on.
        /// </summary>
        private void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>
            {
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Requisition" , false) + " " + CultureUtility.GetResxNameByValue("Summary" , false), TabID = (int)DetailNeedMoreInfoType.RequisitionSummary},
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Latest_Interview" , false), TabID = (int)DetailNeedMoreInfoType.LatestInterview},
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Interview_History" , false), TabID = (int)DetailNeedMoreInfoType.InterviewHistory},
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Manage_Notes" , false), TabID = (int)DetailNeedMoreInfoType.ViewSubmissionNotes},
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Submission_History" , false), TabID = (int)DetailNeedMoreInfoType.SubmissionHistory},
            };

            // Keeps a tab already chosen. Otherwise the first option, Summary, becomes the
            // secondary tab.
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
            // Clears the busy state so the commands, which are disabled while IsBusy, become
            // usable once loading ends.
            IsBusy = false;
        }

        /// <summary>
        /// Stores the notes context globally, read by the notes view built right after. Notes are
        /// keyed by requisition, submission and the submission's status.
        /// </summary>
        private void LoadNotesHistory()
        {
            try
            {
                App.ApplicationDataViewModel = new Models.Note
                {
                    PKID = InterviewDetailsResponse.ReqID,
                    ObjectID = (int)ObjectType.ReqSubActivity,
                    ReqSubID = InterviewDetailsResponse.ReqSubID,
                    ObjectStatusID = InterviewDetailsResponse.ReqSubStatusID,
                    NotesTitle = CultureUtility.GetResxNameByValue("Interview", false) + " " + CultureUtility.GetResxNameByValue("Notes", false),
                    ShowAddNoteButton = true
                };
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the action sheet from the visibility flags in the response, the screen that
        /// opened this one, and the user's permissions.
        /// </summary>
        private void LoadInterviewBottomPopup()
        {
            // The list is cleared first because this runs on every open, and without it the
            // options would be duplicated.
            BottomMoreInfoOptions.Clear();
            // Accept options appear only when there is at least one proposed time.
            if (InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsAcceptButtonVisible && InterviewDetailsResponse.ReqSubActivityInterviewDetails != null && InterviewDetailsResponse.ReqSubActivityInterviewDetails.Any())
            {
                // The first time uses Api_Accept_Interview with the default Index 0, so the
                // request is built from the first entry.
                var preferedInterviewDateTime = InterviewDetailsResponse.ReqSubActivityInterviewDetails.FirstOrDefault()?.PreferedInterviewDateTime;
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                {
                    Caption = CultureUtility.GetResxNameByValue("ACCEPT_INTERVIEW", false) + " - " + (preferedInterviewDateTime != null ? preferedInterviewDateTime : String.Empty),
                    ID = (int)DetailNeedMoreInfoType.AcceptInterviewPrefferedDate
                });

                // Each later time gets its own option carrying its list position, which
                // UpdateInterviewMethod uses as the index of the entry to send.
                if (InterviewDetailsResponse.ReqSubActivityInterviewDetails.Count > 1)
                {
                    for (int i = 1; i < InterviewDetailsResponse.ReqSubActivityInterviewDetails.Count; i++)
                    {
                        var interviewDetail = InterviewDetailsResponse.ReqSubActivityInterviewDetails[i];
                        BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                        {
                            Caption = CultureUtility.GetResxNameByValue("ACCEPT_INTERVIEW", false) + " - " + (interviewDetail.PreferedInterviewDateTime != null ? interviewDetail.PreferedInterviewDateTime?.ToString() : String.Empty),
                            ID = (int)DetailNeedMoreInfoType.AcceptInterviewAlternateDate,
                            Index = i
                        });
                    }
                }
            }

            // Requesting new times is offered only when this screen was opened from a submission,
            // while complete, offer, re-interview and decline are offered only when it was not.
            if (IsFromSubmission && InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsNewButtonVisible)
            {
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                {
                    Caption = CultureUtility.GetResxNameByValue("REQUEST_INTERVIEW_TIME", false),
                    ID = (int)DetailNeedMoreInfoType.RequestInterview
                });
            }

            if (InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsCancelButtonVisible)
            {
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                {
                    Caption = CultureUtility.GetResxNameByValue("LBL_CANCEL_INTERVIEW", false),
                    ID = (int)DetailNeedMoreInfoType.CancelInterview
                });
            }

            if (InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsCompleteButtonVisible && !IsFromSubmission)
            {
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                {
                    Caption = CultureUtility.GetResxNameByValue("LBL_COMPLETE_INETVIEW", false),
                    ID = (int)DetailNeedMoreInfoType.CompleteInterview
                });
            }

            if (InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsExtendOfferButtonVisible && !IsFromSubmission)
            {
                var customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix;
                // With no custom permission matrix, extending offers is allowed. With a matrix,
                // its SAReqExtendOffer flag must be set. The permission check below applies in
                // both cases.
                if (customPermissionMatrix == null || (customPermissionMatrix != null && customPermissionMatrix.SAPermissionMatrix != null && customPermissionMatrix.SAPermissionMatrix.SAReqExtendOffer))
                {
                    if (PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictoffersaccess", ReqTypeID, (int)Module.StaffAugRequisitions))
                    {
                        BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                        {
                            Caption = CultureUtility.GetResxNameByValue("BTN_EXTEND_OFFER", false),
                            ID = (int)DetailNeedMoreInfoType.ExtendOffer
                        });
                    }
                }
            }

            if (InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsReInterviewButtonVisible && !IsFromSubmission)
            {
                if (PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictinterviewsaccess", ReqTypeID, (int)Module.StaffAugRequisitions))
                {
                    BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                    {
                        Caption = CultureUtility.GetResxNameByValue("BTN_REINTERVIEW", false),
                        ID = (int)DetailNeedMoreInfoType.ReinterView
                    });
                }
            }

            if (InterviewDetailsResponse.ReqSubActivityButtonVisibility.IsDeclineButtonVisible && !IsFromSubmission)
            {
                if (PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictdeclinecandidate", ReqTypeID, (int)Module.StaffAugRequisitions))
                {
                    BottomMoreInfoOptions.Add(new BottomMoreInfoOption()
                    {
                        Caption = CultureUtility.GetResxNameByValue("BTN_DECLINE_CANDIDATE", false),
                        ID = (int)DetailNeedMoreInfoType.DeclineInterview
                    });
                }
            }
        }

        /// <summary>
        /// Sends an interview status change. With isUpdate false, UpdateInterviewRequestData is
        /// null, so no note, reason or time goes with the request. On success it refreshes the page
        /// this screen was opened from.
        /// </summary>
        private void UpdateInterviewMethod(int action, bool isUpdate = true, int index = 0)
        {
            // The flag is set here and cleared only in the callback's finally block, so one update
            // runs at a time.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            var interviewTime = string.Empty;
            // index selects which proposed time to send, and 0 means the first. The chosen entry's
            // InterviewDateTime must have a value.
            if (index > 0)
            {
                interviewTime = InterviewDetailsResponse.ReqSubActivityInterviewDetails.Any() && InterviewDetailsResponse.ReqSubActivityInterviewDetails.Count > 1 ? CultureUtility.GetDateValueStringInEnglish(InterviewDetailsResponse.ReqSubActivityInterviewDetails[index].InterviewDateTime.Value) : string.Empty;
            }
            else
            {
                // With no entries, the time is null rather than empty.
                interviewTime = InterviewDetailsResponse.ReqSubActivityInterviewDetails.Any() ? CultureUtility.GetDateValueStringInEnglish(InterviewDetailsResponse.ReqSubActivityInterviewDetails.FirstOrDefault().InterviewDateTime.Value) : (String)null;
            }

            var request = new UpdateInterviewDetailsRequest
            {
                InterviewDetailsRequestData = new Models.InterviewDetailsRequestData
                {
                    Action = action,
                    ContactID = App.UserSession.LoggedonUser.UserID,
                    ReqID = InterviewDetailsResponse.ReqID,
                    ReqSubID = InterviewDetailsResponse.ReqSubID,
                    UpdateInterviewRequestData = isUpdate ? new Models.UpdateInterviewRequestData
                    {
                        ContactInfo = InterviewDetailsResponse.ContactInfo,
                        Note = CancelNote,
                        InterviewDateTime = interviewTime,
                        StatusReasonID = Convert.ToInt32(SelectedCancelReason.Value),
                        ReqSubActivityInterviewDetailID = InterviewDetailsResponse.ReqSubActivityInterviewDetails.Any() ? InterviewDetailsResponse.ReqSubActivityInterviewDetails.FirstOrDefault().ReqSubActivityInterviewDetailID : 0,
                        StandardName = InterviewDetailsResponse.StandardName
                    } : null
                },
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<UpdateInterviewDetailsRequest, InterviewDetailsResponse>(request, "UpdateInterviewDetailsRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // based on the screen calling we need to update the earlier screen
                        if (IsFromInterviesList)
                        {
                            Page currentPage = AppNavigationService.GetCurrentPage("interviewslist");
                            // GetCurrentPage is matched by StyleId, and the check confirms that
                            // the page found is the expected one before its BindingContext is
                            // cast.
                            if (currentPage != null && currentPage.StyleId == "interviewslist")
                            {
                                InterviewListPageViewModel listPageContext = currentPage.BindingContext as InterviewListPageViewModel;
                                listPageContext.IsFromSubmission = IsFromSubmission;
                                if (action == (int)CandidateInterviewAction.ReInterview)
                                {
                                    listPageContext.InterviewDetailsResponse.IsEditMode = true;
                                    listPageContext.RequestInterview((int)CandidateInterviewAction.ReInterview);
                                }
                                else
                                {
                                    // The list is emptied before reloading. The interview is
                                    // fetched again only once the reload's callback runs.
                                    listPageContext.Interviews = new ObservableCollection<Interview>();
                                    listPageContext.LoadInterviews(callback: () =>
                                    {
                                        listPageContext.RequestInterview((int)CandidateInterviewAction.GetData);
                                    });
                                }

                            }
                        }
                        else
                        {
                            Page PageDetail = AppNavigationService.GetCurrentPage("candidatedetailpage");
                            CandidateDetailPageViewModel candidateDetailContext = null;
                            if (PageDetail != null && PageDetail.StyleId == "candidatedetailpage")
                            {
                                candidateDetailContext = PageDetail.BindingContext as CandidateDetailPageViewModel;
                            }
                            if (!IsFromSubmission)
                            {
                                if (!IsFromPush)
                                {
                                    if (candidateDetailContext != null)
                                    {
                                        if (action == (int)CandidateInterviewAction.ReInterview)
                                        {
                                            candidateDetailContext.interviewDetails.IsEditMode = true;
                                            candidateDetailContext.RequestInterview((int)CandidateInterviewAction.ReInterview, candidateDetailContext.submittalsInterviewData.IsFromCompare);
                                        }
                                        else
                                        {
                                            Page previousPage = AppNavigationService.GetCurrentPage("submittalslistcontentpage");
                                            ManageSubmittalsListContentPageViewModel manageSubmittalContext = null;
                                            if (previousPage != null && previousPage.StyleId == "submittalslistcontentpage")
                                            {
                                                manageSubmittalContext = previousPage.BindingContext as ManageSubmittalsListContentPageViewModel;
                                                if (manageSubmittalContext != null)
                                                {
                                                    manageSubmittalContext.ManageSubmittalsListPageVM.TempSubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                                                    manageSubmittalContext.ManageSubmittalsListPageVM.SubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                                                    // The candidate's interview is fetched again only
                                                    // after the submittal list finishes loading, and the
                                                    // list page is rebound to the same context.
                                                    manageSubmittalContext.ManageSubmittalsListPageVM.LoadSumittalList(callback: () =>
                                                    {
                                                        (AppNavigationService.GetCurrentPage("submittalslistcontentpage")).BindingContext = manageSubmittalContext;
                                                        candidateDetailContext.RequestInterview((int)CandidateInterviewAction.GetData, candidateDetailContext.submittalsInterviewData.IsFromCompare);
                                                    });
                                                }
                                            }
                                            else
                                            {
                                                candidateDetailContext.RequestInterview((int)CandidateInterviewAction.GetData, candidateDetailContext.submittalsInterviewData.IsFromCompare);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For permission based we are calling SubmittalListPage
                                        if (action == (int)CandidateInterviewAction.ReInterview)
                                        {
                                            candidateDetailContext.interviewDetails.IsEditMode = true;
                                            candidateDetailContext.RequestInterview((int)CandidateInterviewAction.ReInterview, candidateDetailContext.submittalsInterviewData.IsFromCompare);
                                        }
                                        else
                                        {
                                            Page managesubmittalPage = AppNavigationService.GetCurrentPage("managesubmittalslistpage");
                                            ManageSubmittalsListPageViewModel manageSubmittalsListPageViewModel = null;
                                            if (PageDetail != null && PageDetail.StyleId == "candidatedetailpage")
                                            {
                                                manageSubmittalsListPageViewModel = managesubmittalPage.BindingContext as ManageSubmittalsListPageViewModel;
                                            }
                                            if (manageSubmittalsListPageViewModel != null && PageDetail != null)
                                            {
                                                manageSubmittalsListPageViewModel.LoadSumittalList(callback: () =>
                                                {
                                                    candidateDetailContext.RequestInterview((int)CandidateInterviewAction.GetData, candidateDetailContext.submittalsInterviewData.IsFromCompare);
                                                });
                                            }

                                            // For compare candidate LIST
                                            Page previousPage = AppNavigationService.GetCurrentPage("submittalslistcontentpage");
                                            if (previousPage != null && previousPage.StyleId == "submittalslistcontentpage")
                                            {
                                                var manageSubmittalContext = previousPage.BindingContext as ManageSubmittalsListContentPageViewModel;
                                                var compareCandidatePage = AppNavigationService.GetCurrentPage("comparecandidatepage");
                                                CompareCandidatePageViewModel compareCandidateListPageContext = null;
                                                if (compareCandidatePage != null && compareCandidatePage.StyleId == "comparecandidatepage")
                                                {
                                                    compareCandidateListPageContext = compareCandidatePage.BindingContext as CompareCandidatePageViewModel;
                                                }

                                                manageSubmittalContext.ManageSubmittalsListPageVM.TempSubmittalsList = new ObservableCollection<Models.RequisitionSubmittal>();
                                                manageSubmittalContext.ManageSubmittalsListPageVM.SubmittalsList = new ObservableCollection<Models.RequisitionSubmittal>();
                                                manageSubmittalContext.ManageSubmittalsListPageVM.LoadSumittalList(callback: () =>
                                                {
                                                    if (compareCandidateListPageContext != null)
                                                    {
                                                        compareCandidateListPageContext.RequestInterview((int)CandidateInterviewAction.GetData, true);
                                                    }
                                                });
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Opened from a push notification: the interview list is
                                    // reloaded, and then the interview is fetched again.
                                    using (var interviewListPageVM = (InterviewListPageViewModel)AppNavigationService.GetPageViewModel("interviewslist"))
                                    {
                                        interviewListPageVM.Interviews = new ObservableCollection<Interview>();
                                        interviewListPageVM.LoadInterviews(callback: () =>
                                        {
                                            interviewListPageVM.RequestInterview((int)CandidateInterviewAction.GetData);
                                        });
                                    }
                                }
                            }
                            else
                            {
                                // This flag is set so the candidate detail page requests the
                                // interview in submission mode.
                                candidateDetailContext.submittalsInterviewData.IsFromSubmission = true;

                                if (action == (int)CandidateInterviewAction.ReInterview)
                                {
                                    candidateDetailContext.RequestInterview((int)CandidateInterviewAction.ReInterview);
                                }
                                else
                                {
                                    candidateDetailContext.RequestInterview((int)CandidateInterviewAction.GetData);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any failed result is shown to the user, and no page is refreshed.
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
        /// Maps an action-sheet choice to a request or a confirmation. index is used only when
        /// accepting a non-first time.
        /// </summary>
        private void PerformInterviewAction(int action, int index)
        {
            switch (action)
            {
                case (int)DetailNeedMoreInfoType.AcceptInterviewPrefferedDate:
                    UpdateInterviewMethod((int)CandidateInterviewAction.Accept, true, 0);
                    break;
                case (int)DetailNeedMoreInfoType.AcceptInterviewAlternateDate:
                    UpdateInterviewMethod((int)CandidateInterviewAction.Accept, true, index);
                    break;
                case (int)DetailNeedMoreInfoType.CancelInterview:
                    CancelInterview();
                    break;
                case (int)DetailNeedMoreInfoType.CompleteInterview:
                    UpdateInterviewMethod((int)CandidateInterviewAction.Complete, false);
                    break;
                case (int)DetailNeedMoreInfoType.ExtendOffer:
                    // The offer is sent only after OK in this confirmation, through
                    // ExtendOfferCandidateCommand.
                    ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                        CultureUtility.GetResxNameByValue("Confirm_BTN", false),
                        CultureUtility.GetResxNameByValue("sure_you_want_extendoffer_que", false),
                        CultureUtility.GetResxNameByValue("Btn_OK", false),
                        CultureUtility.GetResxNameByValue("Cancel", false),
                        true,
                        App.IsUSerLoggedIn,
                        true,
                        null)
                    {
                        AutomationId = "InterviewExtendOfferPopup",
                        CloseButtonCommand = CloseConfirmPopupCommand,
                        CancelButtonCommand = CloseConfirmPopupCommand,
                        OkButtonCommand = ExtendOfferCandidateCommand
                    };
                    ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                    ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                    IsConfirmPopupVisible = true;
                    break;
                case (int)DetailNeedMoreInfoType.ReinterView:
                    UpdateInterviewMethod((int)CandidateInterviewAction.ReInterview, false);
                    break;
                case (int)DetailNeedMoreInfoType.DeclineInterview:
                    ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                        CultureUtility.GetResxNameByValue("Confirm_BTN", false),
                        CultureUtility.GetResxNameByValue("sure_you_want_to_Decline_que", false),
                        CultureUtility.GetResxNameByValue("Btn_OK", false),
                        CultureUtility.GetResxNameByValue("Cancel", false),
                        true,
                        App.IsUSerLoggedIn,
                        true,
                        null)
                    {
                        AutomationId = "InterviewDeclinePopup",
                        CloseButtonCommand = CloseConfirmPopupCommand,
                        CancelButtonCommand = CloseConfirmPopupCommand,
                        OkButtonCommand = DeclineInterviewCommand
                    };
                    ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                    ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                    IsConfirmPopupVisible = true;
                    break;
                case (int)DetailNeedMoreInfoType.RequestInterview:
                    // This option only does something when the screen was opened from the
                    // interview list.
                    if (IsFromInterviesList)
                    {
                        Page PageDetail = AppNavigationService.GetCurrentPage("interviewslist");
                        if (PageDetail != null)
                        {
                            InterviewListPageViewModel listPageContext = PageDetail.BindingContext as InterviewListPageViewModel;
                            listPageContext.IsFromSubmission = true; // which has to be done in the InterviewList
                            listPageContext.RequestInterview((int)CandidateInterviewAction.New);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Cancels either through the reason popup, when the response asks for reasons, or through
        /// a plain OK/Cancel confirmation.
        /// </summary>
        private void CancelInterview()
        {
            if (InterviewDetailsResponse.ShowCancelReasons)
            {
                ShowCancelReason(true);
            }
            else
            {
                ConfirmPopUpContentView = null;
                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                    CultureUtility.GetResxNameByValue("Confirm_BTN", false),
                    CultureUtility.GetResxNameByValue("sure_you_want_to_cancel_que", false),
                    CultureUtility.GetResxNameByValue("Btn_OK", false),
                    CultureUtility.GetResxNameByValue("Cancel", false),
                    true,
                    App.IsUSerLoggedIn,
                    true,
                    null)
                {
                    CloseButtonCommand = CloseConfirmPopupCommand,
                    CancelButtonCommand = CloseConfirmPopupCommand,
                    OkButtonCommand = CancelInterviewCommand,
                };
                ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                IsConfirmPopupVisible = true;
            }
        }

        /// <summary>
        /// Loads the client's decline reasons first. When there are any, the reason popup is shown
        /// instead of declining directly.
        /// </summary>
        private void DeclineInterview()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            var request = new RequisitionSubmissionDeclineReasonsRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<RequisitionSubmissionDeclineReasonsRequest, RequisitionSubmissionDeclineReasonsResponse>(request, "GetRequisitionSubmissionDeclineReasonsRequest", (response) =>
            {
                try
                {
                    if (response.DeclineReasons.Any())
                    {
                        ShowCancelReason(false);
                    }
                    else
                    {
                        DeclineCandidate();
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
        /// Opens the reason popup for cancel (isCancel true) or decline. The submit command sends
        /// the request using the reason and note collected here.
        /// </summary>
        private void ShowCancelReason(bool isCancel)
        {
            // The placeholder value -1 stands until a reason is picked from the selection page.
            if (InterviewDetailsResponse.CancelInterviewCollection.Any())
            {
                SelectedCancelReason = new DropDownItem { Name = CultureUtility.GetResxNameByValue("Select", false), Value = Convert.ToString(-1) };
            }

            IsApprovePopupVisible = true;

            // Recreated on every open with one empty entry, so a previous note or reason does not
            // carry over.
            DeclineReasons = new ObservableCollection<DeclineReason> { new DeclineReason() };
            var approvePopOverView = new TELNOTRAInterviewReasonPopup(new ReasonPopupUI
            {
                PopupTitle = isCancel ? CultureUtility.GetResxNameByValue("Cancel_Interview", false) : CultureUtility.GetResxNameByValue("Btn_Decline", false),
                CancelButtonText = CultureUtility.GetResxNameByValue("Cancel", false),
                CommentLabel = CultureUtility.GetResxNameByValue("Comments", false),
                IsVisibalReason = true,
                TelnotraDropDownCaption = CultureUtility.GetResxNameByValue("Choose_Reason", false),
                SubmitButtonText = CultureUtility.GetResxNameByValue("Submit", false)
            })
            {
                ReasonsUpdateList = DeclineReasons,
                ReasonTappedCommand = ReasonTappedCommand,
                SubmitProccessCommand = isCancel ? CancelInterviewProcessPopupCommand : DeclineInterviewProcessPopupCommand,
                CloseActionPopupCommand = CloseActionPopupCommand
            };
            ApprovePopOverConentview.Content = approvePopOverView;
        }

        /// <summary>
        /// Sends the offer or hire for this candidate, then leaves the screen on success.
        /// </summary>
        private void ExtendOfferCandidate()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            
            var request = new ExtendHireOrOfferCandidateRequest
            {
                ReqCandID = InterviewDetailsResponse.ReqCandID,
                ReqSubID = InterviewDetailsResponse.ReqSubID,
                ReqID = InterviewDetailsResponse.ReqID,
                OrgLevelID = InterviewDetailsResponse.OrgLevelID,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                RequireVendorToAcceptOffer = InterviewDetailsResponse.RequireVendorToAcceptOffer,
                PreQualifiedCandidateOnly = InterviewDetailsResponse.PreQualifiedCandidateOnly,
                CandidateScore = (float?)InterviewDetailsResponse.CandidateScore,
                LoggedonUser = App.UserSession.LoggedonUser,
                HireorOfferAction = InterviewDetailsResponse.IsHire ? CultureUtility.GetResxNameByValue("Hire", false) : CultureUtility.GetResxNameByValue("Offer", false)
            };

            ServiceCaller.CallHostService<ExtendHireOrOfferCandidateRequest, ExtendHireOrOfferCandidateResponse>(request, "ExtendHireOrOfferCandidateRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Navigates back first, so the interview list page is found by
                        // GetCurrentPage afterward.
                        AppNavigationService.NavigateBack();
                        if (IsFromInterviesList)
                        {
                            InterviewListPageViewModel listPageContext = AppNavigationService.GetCurrentPage("interviewslist").BindingContext as InterviewListPageViewModel;
                            listPageContext.Interviews = new ObservableCollection<Interview>();
                            listPageContext.LoadInterviews();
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
        /// Declines the candidate with the reason and note collected in the reason popup. On
        /// success it returns to the interview list and reloads it.
        /// </summary>
        private void DeclineCandidate()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            var request = new DeclineCandidateRequest
            {
                DeclineReason = CancelNote,
                DeclineReasonID = Convert.ToInt32(SelectedCancelReason.Value),
                ReqCandID = InterviewDetailsResponse.ReqCandID,
                ReqSubID = InterviewDetailsResponse.ReqSubID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<DeclineCandidateRequest, DeclineCandidateResponse>(request, "DeclineCandidateRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        AppNavigationService.NavigateBack();
                        InterviewListPageViewModel listPageContext = AppNavigationService.GetCurrentPage("interviewslist").BindingContext as InterviewListPageViewModel;
                        listPageContext.Interviews = new ObservableCollection<Interview>();
                        listPageContext.LoadInterviews();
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
        /// Opens the new-interview form on whichever page opened this screen. From a submission,
        /// nothing happens here.
        /// </summary>
        private void RequestNewInterview()
        {
            if (IsFromInterviesList)
            {
                Page PageDetail = AppNavigationService.GetCurrentPage("interviewslist");
                if (PageDetail != null)
                {
                    InterviewListPageViewModel listPageContext = PageDetail.BindingContext as InterviewListPageViewModel;
                    listPageContext.IsFromSubmission = true; // which has to be done in the InterviewList
                    listPageContext.InterviewDetailsResponse.IsEditMode = true;
                    listPageContext.RequestInterview((int)CandidateInterviewAction.New);
                }
            }
            else if (!IsFromSubmission)
            {
                Page candidateDetailPage = AppNavigationService.GetCurrentPage("candidatedetailpage");
                if (candidateDetailPage != null && candidateDetailPage.StyleId == "candidatedetailpage")
                {
                    var candidateDetailContext = candidateDetailPage.BindingContext as CandidateDetailPageViewModel;
                    candidateDetailContext.interviewDetails.IsEditMode = true;
                    candidateDetailContext.RequestInterview((int)CandidateInterviewAction.New, candidateDetailContext.submittalsInterviewData.IsFromCompare);
                }

                // The compare-candidate page is asked too, so it shows the new request when it is
                // on the stack.
                var compareCandidatePage = AppNavigationService.GetCurrentPage("comparecandidatepage");
                CompareCandidatePageViewModel compareCandidateListPageContext = null;
                if (compareCandidatePage != null && compareCandidatePage.StyleId == "comparecandidatepage")
                {
                    compareCandidateListPageContext = compareCandidatePage.BindingContext as CompareCandidatePageViewModel;
                }
                if (compareCandidateListPageContext != null)
                {
                    compareCandidateListPageContext.RequestInterview((int)CandidateInterviewAction.New, true);
                }
            }
        }
    }
}
