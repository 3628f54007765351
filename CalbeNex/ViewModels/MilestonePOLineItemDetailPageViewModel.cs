/*
 * Builds a read-only detail view for one milestone purchase-order line item and lets the user
 * switch between the field list and secondary tabs: track code, custom fields, and, in
 * add-engagement mode, history. The constructor stores its arguments, renders ten label rows into
 * a scroll view, fills the more-info tab list, shows the detail tab and builds the footer, in that
 * order. Tab commands call LoadNMIOptionsData, which swaps the content of the base-class
 * DetailContentView, while currentTab and secondaryTab record which secondary tab is active. When
 * add-engagement mode and permissions allow, a More button offers edit, remove and copy actions;
 * remove makes a confirm call, shows a popup, then deletes the item and refreshes the list view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using CalbeNex.Models;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using CalbeNex.Common.Enums;
using System.Windows.Input;
using CalbeNex.Common;

namespace CalbeNex.ViewModels
{
    public class MilestonePOLineItemDetailPageViewModel : BaseDetailViewModel
    {
        #region Variables
        /// <summary>
        /// The secondary tab currently on screen; null while the detail tab (ID 0) is showing,
        /// which PrimaryTabCommand enforces by clearing it.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// The tab the secondary button opens when no tab is current; set to the first more-info
        /// option at load and replaced whenever the user picks a tab from the more popup.
        /// </summary>
        private MoreInfoTab secondaryTab;
        private int engagementID;
        private bool isAddEngagement;
        private bool isFromApprove;
        private int requisitionTypeID;
        private int clientID;
        /// <summary>
        /// Kept as text and read only by the copy action, which passes it on as both the line-item
        /// and order remaining amounts.
        /// </summary>
        private string milestoneAmountRemaining;
        /// <summary>
        /// Copied from the session at construction and read once, in LoadFooterButtons; a null
        /// matrix hides the More button.
        /// </summary>
        private CustomPermissionMatrix customPermissionMatrix;
        /// <summary>
        /// The line item this page shows; every label, tab and action reads from it, and the edit,
        /// copy and remove paths dereference it without a null check.
        /// </summary>
        MilestoneLineItemField poLineItemsMilestoneFieldDetails;
        /// <summary>
        /// Optional list page view model; when present it is reset and reloaded after a successful
        /// delete, and it is handed to the add/edit page on edit or copy.
        /// </summary>
        MilestoneLineItemListPageViewModel milestoneLineItemListPageVM;
        #endregion
        #region view Properties
        /// <summary>
        /// Caption bound by the track-code and custom-fields views; both tab cases set it to the
        /// line item's POLItemOrderId, or to an empty string when no item is held.
        /// </summary>
        public string HeaderText
        {
            get { return _headerText; }
            set { SetProperty(ref _headerText, value, nameof(HeaderText)); }
        }
        /// <summary>
        /// Track-code field shown on tab 4; its FieldValue is passed through special-character
        /// handling each time that tab loads.
        /// </summary>
        public CustomizedField TrackCodeName
        {
            get { return _trackCodeName; }
            set { SetProperty(ref _trackCodeName, value, nameof(TrackCodeName)); }
        }
        /// <summary>
        /// User-defined fields shown on tab 14; assigned directly from the line item each time that
        /// tab loads.
        /// </summary>
        public List<UserDefinedFields> MileStoneCustomFields
        {
            get { return _mileStoneCustomFields; }
            set { SetProperty(ref _mileStoneCustomFields, value, nameof(MileStoneCustomFields)); }
        }
        /// <summary>
        /// Lazily created so LoadMilestonePOLineItemDetail can set its content and style on first
        /// access without creating it first.
        /// </summary>
        public ScrollView DetailsContentScrollview
        {
            get { return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView()); }
            set
            {
                // Assigning null is ignored, so the getter never has to rebuild a view that
                // already holds the detail grid.
                if (value != null)
                {
                    SetProperty(ref _detailsContentScrollview, value, nameof(DetailsContentScrollview));
                }
            }
        }
        /// <summary>
        /// Sits between the scroll view and DetailsStackLayout; rebuilt on each call to
        /// LoadMilestonePOLineItemDetail.
        /// </summary>
        public ContentView DetailsContent
        {
            get { return _detailsContent; }
            set { SetProperty(ref _detailsContent, value, nameof(DetailsContent)); }
        }

        public StackLayout DetailsStackLayout
        {
            get { return _detailsStackLayout; }
            set { SetProperty(ref _detailsStackLayout, value, nameof(DetailsStackLayout)); }
        }
        /// <summary>
        /// Holds the ten field labels, one per auto-height row, with no padding or row spacing.
        /// </summary>
        public Grid DetailsGrid
        {
            get { return _detailsGrid; }
            set { SetProperty(ref _detailsGrid, value, nameof(DetailsGrid)); }
        }
        /// <summary>
        /// Lazily created like the scroll view, but LoadFooterButtons always replaces it with a
        /// fresh grid before adding buttons.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty(ref _footerButtonsContent, value, nameof(FooterButtonsContent)); }
        }
        /// <summary>
        /// Backing list for the bottom actions popup; the setter ignores null so the popup binding
        /// always has a collection to show.
        /// </summary>
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            get { return _bottomMoreInfoOptions ?? (_bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>()); }
            set
            {
                if (value != null)
                    SetProperty(ref _bottomMoreInfoOptions, value, nameof(BottomMoreInfoOptions));
            }
        }
        /// <summary>
        /// Holds the remove-confirmation popup built in RemoveMileStoneLineItem; visibility is
        /// driven separately by IsConfirmPopupVisible.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set { SetProperty(ref _confirmPopUpContentView, value, nameof(ConfirmPopUpContentView)); }
        }
        #endregion
        #region constructors

        /// <summary>
        /// Only the first three arguments are required. milestoneAmountRemaining defaults to empty
        /// and is used only when copying; clientID is stored but not read again in this class.
        /// </summary>
        public MilestonePOLineItemDetailPageViewModel(MilestoneLineItemField selectedItem, bool isAddEngagement, int engagementID,string milestoneAmountRemaining = "",bool isFromApprove = false,int reqTypeID = 0, int clientID = 0, MilestoneLineItemListPageViewModel milestoneLineItemListPageViewModel = null)
        {
            // Any exception during setup is logged rather than rethrown, so the page can open with
            // only the parts built before the failure.
            try
            {

                DetailPageHeader = CultureUtility.GetResxNameByValue("Line_Item_Details");
                this.isAddEngagement = isAddEngagement;
                this.engagementID = engagementID;
                this.isFromApprove = isFromApprove;
                requisitionTypeID = reqTypeID;
                this.clientID = clientID;
                this.milestoneAmountRemaining = milestoneAmountRemaining;
                poLineItemsMilestoneFieldDetails = selectedItem;
                milestoneLineItemListPageVM = milestoneLineItemListPageViewModel;
                // Reads the matrix from the current session user; this assumes CurrentUserInfo is
                // set, and a null matrix later hides the More button.
                customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null ? App.UserSession.CurrentUserInfo.CustomPermissionMatrix : null;
                // Must run before LoadNMIOptionsData(0), which places the scroll view this method
                // fills into DetailContentView.
                LoadMilestonePOLineItemDetail();
                // At this point currentTab is still null, so LoadMoreInfoData picks the first
                // listed tab as the secondary tab.
                LoadMoreInfoData();
                LoadNMIOptionsData(0);
                // Runs last, after customPermissionMatrix, isAddEngagement and requisitionTypeID
                // have been stored, because it reads all three to decide on the More button.
                LoadFooterButtons();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Commands
        private ICommand _primaryTabCommand;
        /// <summary>
        /// Command to change tabs when default tab is clicked
        /// </summary>
        public ICommand PrimaryTabCommand
        {
            get
            {
                // Created once on first access and then reused; the setter lets another caller
                // replace it.
                return _primaryTabCommand ??
                    (_primaryTabCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            // Tab 0 puts the field grid back into DetailContentView; clearing
                            // currentTab afterwards makes the next secondary tap reopen
                            // secondaryTab.
                            LoadNMIOptionsData(0);
                            currentTab = null;
                            SecondaryClicked = false;
                        }

                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);

                        }
                    },
                    obj =>
                    {
                        // Each command in this class can run only while IsBusy is false, so tab
                        // switches and actions stay disabled during a service call.
                        return !IsBusy;
                    }));
            }
            set { _primaryTabCommand = value; }
        }

        #region var
        private ICommand _secondaryTabCommand;
        private ICommand _moreTabsOpenCommand;
        private ICommand _moreTabsCloseCommand;
        private ICommand _navigateToMoreInfoPageCommand;
        private ICommand _bottomMoreTabsOpenCommand;
        private ICommand _bottomMoreTabsCloseCommand;
        private ICommand _bottomMoreInfoPageTappedCommand;
        private string _headerText;
        private CustomizedField _trackCodeName;
        private List<UserDefinedFields> _mileStoneCustomFields;
        private ScrollView _detailsContentScrollview;
        private ContentView _detailsContent;
        private StackLayout _detailsStackLayout;
        private Grid _detailsGrid;
        private Grid _footerButtonsContent;
        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;
        private ContentView _confirmPopUpContentView;
        private ICommand _removeMileStoneLineItemCommand;
        #endregion

        /// <summary>
        /// Command to change tabs when secondary tab is clicked
        /// </summary>
        public ICommand SecondaryTabCommand
        {
            get
            {
                return _secondaryTabCommand ??
                    (_secondaryTabCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            // Coming from the detail tab, currentTab is null, so the tab last
                            // chosen or set at load is reopened.
                            if (currentTab == null)
                            {
                                currentTab = secondaryTab;
                            }
                            // The TabID check keeps tab 0, the detail view, from being treated as
                            // a secondary tab; if no tab is available nothing changes.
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
                    },
                    obj =>
                    {
                        return !IsBusy;
                    }));
            }
            set { _secondaryTabCommand = value; }
        }

        /// <summary>
        /// Command to open more tabs popup
        /// </summary>
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                return _moreTabsOpenCommand ??
                    (_moreTabsOpenCommand = new Command(
                    obj =>
                    {
                        // Only toggles visibility; the popup lists MoreInfoOptions, which
                        // LoadMoreInfoData filled at construction.
                        IsMoreInfoPopupVisible = true;

                    },
                    obj =>
                    {
                        return !IsBusy;
                    }));
            }
            set { _moreTabsOpenCommand = value; }
        }


        /// <summary>
        /// Command to close more tabs popup
        /// </summary>
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                return _moreTabsCloseCommand ??
                    (_moreTabsCloseCommand = new Command(
                    obj =>
                    {
                        IsMoreInfoPopupVisible = false;

                    },
                    obj =>
                    {
                        return !IsBusy;
                    }));
            }
            set { _moreTabsCloseCommand = value; }
        }

        /// <summary>
        /// Command to change tabs based on option selected in more popup
        /// </summary>
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                return _navigateToMoreInfoPageCommand ??
                    (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>(
                    (selectedTab) =>
                    {
                        try
                        {
                            // Content reloads only when the choice differs from the tab on screen;
                            // picking the current tab just closes the popup. selectedTab must not
                            // be null, because TabID is read before any check.
                            if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                            {
                                LoadNMIOptionsData(selectedTab.TabID);
                                // Setting both fields makes the secondary button reopen this tab
                                // after the user goes back to the detail tab.
                                currentTab = secondaryTab = selectedTab;
                                // Replaces the caption LoadNMIOptionsData just set with the menu
                                // caption. For example, picking the View_Track_Code entry sets the
                                // View_Track_Code text here, and SetSecondaryCaption below turns
                                // it back into Track_Code.
                                SecondaryCaption = selectedTab.TabCaption;
                                SecondaryClicked = true;
                            }
                            IsMoreInfoPopupVisible = false;
                            SetSecondaryCaption();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);

                        }
                    },
                     _ =>
                     {
                         return !IsBusy;
                     }));
            }
            set { _navigateToMoreInfoPageCommand = value; }
        }

        /// <summary>
        /// Command to open bottom options popup
        /// </summary>
        public ICommand BottomMoreTabsOpenCommand
        {
            get
            {
                return _bottomMoreTabsOpenCommand ??
                    (_bottomMoreTabsOpenCommand = new Command(
                    obj =>
                    {
                        try
                        {

                            // The popup is shown first and its list rebuilt right after, so the
                            // options are refreshed on every open.
                            IsBottomMoreInfoPopupVisible = true;
                            LoadEngagementActionsBottomPopup();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                    obj =>
                    {
                        return !IsBusy;
                    }));
            }
            set { _bottomMoreTabsOpenCommand = value; }
        }

        /// <summary>
        /// Command to close bottom options popup
        /// </summary>
        public ICommand BottomMoreTabsCloseCommand
        {
            get
            {
                return _bottomMoreTabsCloseCommand ??
                    (_bottomMoreTabsCloseCommand = new Command(
                    obj =>
                    {
                        IsBottomMoreInfoPopupVisible = false;
                    },
                    obj =>
                    {
                        return !IsBusy;
                    }));
            }
            set { _bottomMoreTabsCloseCommand = value; }
        }


        /// <summary>
        /// Command to perform bottom options popup action
        /// </summary>
        public ICommand BottomMoreInfoPageTappedCommand
        {
            get
            {
                return _bottomMoreInfoPageTappedCommand ??
                    (_bottomMoreInfoPageTappedCommand = new Command<BottomMoreInfoOption>(
                    selectedOption =>
                    {
                        try
                        {
                            // Closes the popup before running the action, because edit and copy
                            // navigate away and remove may open a confirm popup of its own.
                            IsBottomMoreInfoPopupVisible = false;
                            PerformFooterButtonAction(selectedOption.ID);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                     _ =>
                     {
                         return !IsBusy;
                     }));
            }
            set { _bottomMoreInfoPageTappedCommand = value; }
        }

        /// <summary>
        /// Command to remove the milestone line item after confirmation
        /// </summary>
        public ICommand RemoveMileStoneLineItemCommand
        {
            get
            {
                return _removeMileStoneLineItemCommand ??
                    (_removeMileStoneLineItemCommand = new Command(
                    _ =>
                    {
                        try
                        {
                            // Wired as the OK button of the confirmation popup built in
                            // RemoveMileStoneLineItem, so this deletes the item only after the
                            // user confirms.
                            IsConfirmPopupVisible = false;
                            RemoveItem(poLineItemsMilestoneFieldDetails);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                     _ =>
                     {
                         return !IsBusy;
                     }));
            }
            set { _removeMileStoneLineItemCommand = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Each call rebuilds the whole tree from scratch: scroll view, then ContentView, then
        /// StackLayout, then Grid. The ten rows match the ten labels added below.
        /// </summary>
        private void LoadMilestonePOLineItemDetail()
        {
            // Row index for the next label; it goes from 0 to 9 and is not increased after the
            // tenth label, which fills the last of the ten rows.
            int _rowCnt = 0;
            DetailsContent = new ContentView();
            DetailsContentScrollview.Content = DetailsContent;
            DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            DetailsStackLayout = new StackLayout();
            DetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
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
            // The null-conditional reads let the grid build even with no selected item; each label
            // then gets null data.
            WELNEVIKLabel _poLineItemView = new WELNEVIKLabel { WELNEVIKData = poLineItemsMilestoneFieldDetails?.PurchaseOrderLineItemID, AutomationId = "MilestonePOLineItemPurchaseOrderLineItemIDLabel", PageType = "Detail" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLTitle, AutomationId = "MilestonePOLineItemPOLTitleLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLDescription, AutomationId = "MilestonePOLineItemPOLDescriptionLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLStartDate, AutomationId = "MilestonePOLineItemPOLStartDateLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLEstimatedCompletionDate, AutomationId = "MilestonePOLineItemPOLEstimatedCompletionDateLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLActualCompletionDate, AutomationId = "MilestonePOLineItemPOLActualCompletionDateLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLAmount, AutomationId = "MilestonePOLineItemPOLAmountLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLAmountReleasedForInvoicing, AutomationId = "MilestonePOLineItemPOLAmountReleasedForInvoicingLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLAmountInvoiced, AutomationId = "MilestonePOLineItemPOLAmountInvoicedLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            _rowCnt++;
            _poLineItemView = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = poLineItemsMilestoneFieldDetails?.POLAmountRemaining, AutomationId = "MilestonePOLineItemPOLAmountRemainingLabel" };
            Grid.SetRow(_poLineItemView, _rowCnt);
            DetailsGrid.Children.Add(_poLineItemView);
            // The grid joins the stack layout only after all ten labels are placed.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
        }

        /// <summary>
        /// Load more info at the time of initialization
        /// </summary>
        private void LoadMoreInfoData()
        {
            // Replaced on each call; the order of insertion decides which tab becomes the default
            // secondary tab.
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>();
            // History is offered only in add-engagement mode, so outside it the track-code tab (4)
            // comes first and becomes the default.
            if (isAddEngagement)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("View_History"), TabID = 44 }); //  44 - history
            }
            MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("View_Track_Code"), TabID = 4 });
            MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("View_Custom_Fields"), TabID = 14 });
            // At construction currentTab is null, so the else branch runs. With isAddEngagement
            // true, secondaryTab becomes tab 44 with caption View_History; otherwise it becomes
            // tab 4.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                // Guards the caption read, since FirstOrDefault gives null on an empty list; with
                // the two fixed entries the list always has at least two items here.
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
            // Turns a View_Track_Code or View_Custom_Fields caption into its short form; a
            // View_History caption is left as it is.
            SetSecondaryCaption();
        }

        /// <summary>
        /// Method to Load contents of given tab according to ID
        /// </summary>
        /// <param name="nmiOption">TabID</param>
        void LoadNMIOptionsData(int nmiOption)
        {
            // The footer is shown again on every tab switch, including the detail tab and IDs no
            // case handles.
            IsFooterButtonsVisible = true;
            // An ID with no matching case leaves the current content and captions as they were.
            switch (nmiOption)
            {
                case 0:
                    DetailContentView.Content = DetailsContentScrollview;
                    break;
                case 4: // track code tab
                    // HeaderText and TrackCodeName are set before the view is built, because
                    // GetContentView is given this view model, which holds them.
                    HeaderText = poLineItemsMilestoneFieldDetails != null ? poLineItemsMilestoneFieldDetails.POLItemOrderId.ToString() : string.Empty;
                    // Without a selected item an empty CustomizedField is used, so the null check
                    // below only skips when the item's own TrackCodeName is null.
                    TrackCodeName = poLineItemsMilestoneFieldDetails != null ? poLineItemsMilestoneFieldDetails.TrackCodeName : new CustomizedField();
                    if (TrackCodeName != null)
                    {
                        TrackCodeName.FieldValue = EntryTextValidation.HandleSpecialCharacters(TrackCodeName.FieldValue);
                    }
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new MileStoneTrackCodesPageViewModel());
                    SecondaryCaption = CultureUtility.GetResxNameByValue("Track_Code");
                    break;
                case 14: // custom fields tab
                    HeaderText = poLineItemsMilestoneFieldDetails != null ? poLineItemsMilestoneFieldDetails.POLItemOrderId.ToString() : string.Empty;
                    // Unlike case 4, this reads the item without a null check, so the
                    // custom-fields tab expects an item to be held.
                    MileStoneCustomFields = poLineItemsMilestoneFieldDetails.UserDefinedFields;
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new MileStoneCustomFieldsPageViewModel());
                    SecondaryCaption = CultureUtility.GetResxNameByValue("Custom_Fields");
                    break;
                case 44: // view history tab
                    // A missing or blank line-item ID becomes 0 and is passed to the history view
                    // model as is. For example, a FieldValue of "1532" gives 1532.
                    int Id = poLineItemsMilestoneFieldDetails.PurchaseOrderLineItemID != null && !string.IsNullOrWhiteSpace(poLineItemsMilestoneFieldDetails.PurchaseOrderLineItemID.FieldValue) ? Convert.ToInt32(poLineItemsMilestoneFieldDetails.PurchaseOrderLineItemID.FieldValue) : 0;
                    // Unlike the other tabs, this view is given only the new history view model,
                    // not this one.
                    DetailContentView.Content = AppNavigationService.GetContentView(new MilestonePOLineItemHistoryPageViewModel(Id));
                    break;
            }
        }

        /// <summary>
        /// Method to change secondary tab name depending on type
        /// </summary>
        private void SetSecondaryCaption()
        {
            // Checks the two long captions in turn and maps each to its short form; any other
            // caption, including View_History, passes through unchanged. Captions are compared as
            // localized text, so both sides use the same resource lookup.
            SecondaryCaption = SecondaryCaption == CultureUtility.GetResxNameByValue("View_Track_Code") ? CultureUtility.GetResxNameByValue("Track_Code") : SecondaryCaption == CultureUtility.GetResxNameByValue("View_Custom_Fields") ? CultureUtility.GetResxNameByValue("Custom_Fields") : SecondaryCaption;
        }

        /// <summary>
        /// Load data for more bottom options popup
        /// </summary>
        private void LoadEngagementActionsBottomPopup()
        {
            // Cleared first so reopening the popup does not add the same actions again.
            BottomMoreInfoOptions.Clear();
            // Outside add-engagement mode the list stays empty, though the More button that opens
            // it is also only built in that mode.
            if (isAddEngagement)
            {
                // 52 - edit, 53 - remove, 54 - copy
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption { Caption = CultureUtility.GetResxNameByValue("Btn_Edit"), ID = 52 });
                // These IDs are the ones PerformFooterButtonAction switches on; a change here must
                // match a case there.
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption { Caption = CultureUtility.GetResxNameByValue("Btn_Remove"), ID = 53 });
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption { Caption = CultureUtility.GetResxNameByValue("Btn_Copy"), ID = 54 });
            }
        }

        /// <summary>
        /// Load footer buttons
        /// </summary>
        private void LoadFooterButtons()
        {
            // A fresh grid each time, so the columns below are added to an empty definition list.
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;

            // The More button appears only in add-engagement mode, and only when the user has both
            // the manage-milestone permission and passes the restrict-add-milestone-line check for
            // this requisition type. A missing permission matrix counts as no permission.
            if (isAddEngagement && customPermissionMatrix?.EngPermissionMatrix?.EngManageMilestone == true && PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictaddmilestoneline", requisitionTypeID,1))//Setting both addMilestone and ManageMilestone permission for Add
            {
                // Two equal star columns put Cancel on the left and More on the right, each taking
                // half the width.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                SetCancelButton(0);
                SetMoreButton(1);
            }
            else
            {
                // Without the More button, Cancel alone spans the full single column.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                SetCancelButton(0);
            }
        }


        /// <summary>
        /// Method to set a cancel button with go back command
        /// </summary>
        /// <param name="col">column index of the button</param>
        private void SetCancelButton(int col)
        {
            // Uses the base-class GoBackCommand, so Cancel only leaves the page and saves nothing.
            Button cancelButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                AutomationId = "MilestonePOLineItemCancelButton",
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = GoBackCommand,
            };

            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        /// <summary>
        /// Method to set a more button
        /// </summary>
        /// <param name="col">column index of the button</param>
        private void SetMoreButton(int col)
        {
            // Opening this button's command also fills the action list, through
            // LoadEngagementActionsBottomPopup.
            Button moreButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("More"),
                AutomationId = "MilestonePOLineItemMoreButton",
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = BottomMoreTabsOpenCommand,
            };

            Grid.SetColumn(moreButton, col);
            FooterButtonsContent.Children.Add(moreButton);
        }


        /// <summary>
        /// Method to perform footer button actions
        /// </summary>
        /// <param name="action">action ID</param>
        private void PerformFooterButtonAction(int action)
        {
            // Handles the three IDs set in LoadEngagementActionsBottomPopup; any other ID does
            // nothing.
            switch (action)
            {
                case 52: // edit        
                case 54: // copy
                    {
                        // Edit and copy build the same base request; copy then overrides the ID
                        // and adds amounts.
                        bool isCopy = action == 54;
                        POLineItem selectedPOLItem = new POLineItem
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            ControlModeId = 3,
                            EngagementId = engagementID,
                            PurchaseOrderId = poLineItemsMilestoneFieldDetails.PurchaseOrderID.Value,
                            PurchaseOrderLineItemID = poLineItemsMilestoneFieldDetails.POLItemOrderId,
                        };
                        if (isCopy)
                        {
                            if (poLineItemsMilestoneFieldDetails.PurchaseOrderLineItemID != null && poLineItemsMilestoneFieldDetails.PurchaseOrderLineItemID.FieldValue != null)
                            {
                                selectedPOLItem.PurchaseOrderLineItemID = Convert.ToInt32(poLineItemsMilestoneFieldDetails.PurchaseOrderLineItemID.FieldValue);
                            }
                            if (poLineItemsMilestoneFieldDetails.POLAmount != null && poLineItemsMilestoneFieldDetails.POLAmount.FieldValue != null)
                            {
                                selectedPOLItem.POLAmount = poLineItemsMilestoneFieldDetails.POLAmount.FieldValue;
                            }
                            // Both remaining amounts come from the single value given to the
                            // constructor, which defaults to an empty string when none was given.
                            selectedPOLItem.POLAmountRemaining = milestoneAmountRemaining;
                            selectedPOLItem.POAmountRemaining = milestoneAmountRemaining;
                        }
                        // Both actions open the add/edit page with OperationType.Edit; the isCopy
                        // flag tells the two apart, and the list view model is passed so that page
                        // can refresh the list.
                        AppNavigationService.NavigateTo(new MileStoneAddEditLineItemPageViewModel(OperationType.Edit, selectedPOLItem, isCopy, isFromApprove, milestoneLineItemListPageVM), false);
                    }
                    break;
                case 53: // remove
                    // Starts the two-step remove: a confirm call here, then the actual delete in
                    // RemoveItem after the user accepts the popup.
                    RemoveMileStoneLineItem(poLineItemsMilestoneFieldDetails);
                    break;
            }
        }

        /// <summary>
        /// method to remove given item
        /// </summary>
        /// <param name="selectedItem">selected item</param>
        private void RemoveMileStoneLineItem(MilestoneLineItemField selectedItem)
        {
            // Returns at once while a service call is running, so repeated taps cannot start two
            // requests.
            if (IsBusy)
            {
                return;
            }
            // Convert.ToInt32 throws when PurchaseOrderLineItemID is null or its value is not
            // numeric. IsBusy is set only after the request is built, so that exception leaves
            // the guarded actions usable.
            ConfirmDeleteEngagementPOLineItemRequest request = new ConfirmDeleteEngagementPOLineItemRequest
            {
                IsServiceInvoiceExist = selectedItem.IsServiceInvoiceExist ,
                PurchaseOrderLineItemID = Convert.ToInt32(selectedItem.PurchaseOrderLineItemID.FieldValue),
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // Set only after the request is built, and reset in the callback's finally block on
            // every path, including when the popup is shown.
            IsBusy = true;
            ServiceCaller.CallHostService<ConfirmDeleteEngagementPOLineItemRequest, ConfirmDeleteEngagementPOLineItemResponse>(request, "ConfirmDeleteEngagementPOLineItemRequest", response =>
            {
                try
                {
                    // A failed result shows the server's message. On success, an alert-type
                    // response only shows a message and ends the flow, and any other response
                    // opens the confirmation popup.
                    if (response.ResultSuccess)
                    {
                        if (response.IsAlertType)
                        {
                            DialogService.ShowMessage(response, "");
                        }
                        else
                        {
                            // Uses the first result message as the popup text, so a successful
                            // non-alert response is expected to carry at least one message.
                            TelnotraConfirmDiloagPopup confirmPopup = new TelnotraConfirmDiloagPopup("Alert", response.ResultMessages.FirstOrDefault().Message, CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Cancel"), true, App.IsUSerLoggedIn, true)
                            {
                                CloseButtonCommand = CloseConfirmPopupCommand,
                                CancelButtonCommand = CloseConfirmPopupCommand,
                                OkButtonCommand = RemoveMileStoneLineItemCommand
                            };
                            confirmPopup.AutomationId = "MilestonePOLineItemRemoveMileStoneLineItemPopup"; // Automation
                            ConfirmPopUpContentView = confirmPopup;
                            // Set after the popup is assigned to the property, so the layout
                            // options apply to the popup instance itself.
                            ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                            ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                            IsConfirmPopupVisible = true;
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response, "");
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
        /// Sends the delete request and, on success, leaves the page and reloads the list. It skips
        /// when busy, like RemoveMileStoneLineItem.
        /// </summary>
        private void RemoveItem(MilestoneLineItemField selectedItem)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            DeleteEngagementMilestonePOLineItemsRequest request = new DeleteEngagementMilestonePOLineItemsRequest
            {
                PurchaseOrderLineItemIDs = selectedItem.PurchaseOrderLineItemID != null && selectedItem.PurchaseOrderLineItemID.FieldValue != null ? new List<int> { Convert.ToInt32(selectedItem.PurchaseOrderLineItemID.FieldValue) } : new List<int>(),
                PurchaseOrderID = selectedItem.PurchaseOrderID.Value,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<DeleteEngagementMilestonePOLineItemsRequest, ResponseBase>(request, "DeleteEngagementMilestonePOLineItemsRequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Pops two pages off the navigation stack, not just this detail page.
                        AppNavigationService.GoBack();
                        AppNavigationService.GoBack();
                        if (milestoneLineItemListPageVM != null)
                        {
                            // Both collections are replaced with empty ones before
                            // LoadEngagementLineItem(false) runs, so the reload starts from an
                            // empty list instead of adding to the old items.
                            milestoneLineItemListPageVM.MileStoneLineItemCollection = new ObservableCollection<MilestoneItemField>();
                            milestoneLineItemListPageVM.TempPOItemsMilestoneFieldCollection = new List<MilestoneItemField>();
                            milestoneLineItemListPageVM.LoadEngagementLineItem(false);
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response, "");
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Reset on every outcome, so the commands work again after either a success or
                    // a failure.
                    IsBusy = false;
                }
            });
        }
        #endregion
    }
}
