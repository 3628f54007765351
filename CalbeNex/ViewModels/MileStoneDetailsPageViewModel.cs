/*
 * Drives the milestone detail screen: it builds a read-only grid of purchase-order labels from the
 * given milestone item, a list of more-info tabs, and a footer with Cancel and, when permitted,
 * Add. The constructor runs these builders in order, then LoadNMIOptionsData swaps the shared
 * DetailContentView content between the details scroll view, a line-items view, a track-code view
 * and a custom-fields view. The fields currentTab and secondaryTab record what the secondary area
 * shows, and the tab commands read and update them. The list view model passed in is handed on to
 * the line-item pages opened from here.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using Xamarin.Forms;
using CalbeNex.Utilities;
using CalbeNex.Models;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
    public class MilestoneDetailsPageViewModel : BaseDetailViewModel
    {
        int engagementID;
        bool isAddEngagement;
        MilestoneItemField milestoneItem;
        /// <summary>
        /// currentTab is the tab shown in the secondary area and is null while the details grid is
        /// shown; secondaryTab is the last tab picked from the more-info list, or the first option
        /// by default, and is what the secondary button reopens.
        /// </summary>
        MoreInfoTab currentTab, secondaryTab;
        bool isFromApprove;
        int requisitionTypeID, clientID;
        /// <summary>
        /// Copied from the session user before LoadFooterButtons runs, which reads it to decide
        /// whether an Add button is shown.
        /// </summary>
        CustomPermissionMatrix customPermissionMatrix;
        MilestoneLineItemListPageViewModel milestoneLineItemListPageVM;

        /// <summary>
        /// The call order matters: LoadMilestoneDetails must fill DetailsContentScrollview before
        /// LoadNMIOptionsData places it in DetailContentView, LoadMoreInfoData sets secondaryTab
        /// for the secondary button, and the permission matrix is stored before LoadFooterButtons
        /// reads it. Any exception is logged and swallowed, so construction still succeeds with
        /// whatever was built up to that point.
        /// </summary>
        public MilestoneDetailsPageViewModel(int engagementID, bool isAddEngagement, MilestoneItemField milestone, bool isFromApprove = false, int reqTypeID = 0, int clientID = 0, MilestoneLineItemListPageViewModel milestoneLineItemListPageViewModel = null)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Milestone_Details", false);
                this.engagementID = engagementID;
                this.isAddEngagement = isAddEngagement;
                this.milestoneItem = milestone;
                this.isFromApprove = isFromApprove;
                this.requisitionTypeID = reqTypeID;
                this.clientID = clientID;
                this.milestoneLineItemListPageVM = milestoneLineItemListPageViewModel;
                this.customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null ? App.UserSession.CurrentUserInfo.CustomPermissionMatrix : null;
                LoadMilestoneDetails();
                LoadMoreInfoData();
                LoadNMIOptionsData((int)NMITabType.MilestoneLineItems);

                LoadFooterButtons();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        MilestoneLineItemField _selectedMilestoneLineItemField;
        public MilestoneLineItemField SelectedMilestoneLineItemField
        {
            get { return _selectedMilestoneLineItemField; }
            set
            {
                SetProperty(ref _selectedMilestoneLineItemField, value);
            }
        }

        string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                SetProperty(ref _headerText, value);
            }
        }

        CustomizedField _trackCodeName;
        public CustomizedField TrackCodeName
        {
            get
            {
                return _trackCodeName;
            }
            set
            {
                SetProperty(ref _trackCodeName, value);
            }
        }

        List<UserDefinedFields> _mileStoneCustomFields;
        public List<UserDefinedFields> MileStoneCustomFields
        {
            get
            {
                return _mileStoneCustomFields;
            }
            set
            {
                SetProperty(ref _mileStoneCustomFields, value);
            }
        }

        ScrollView _detailsContentScrollview;
        public ScrollView DetailsContentScrollview
        {
            // Created on first read so LoadMilestoneDetails can set its content and style at once;
            // a null assignment is ignored, so this property never returns null.
            get { return _detailsContentScrollview ??= new ScrollView(); }
            set
            {
                if (value != null)
                    SetProperty(ref _detailsContentScrollview, value);
            }
        }

        ContentView _detailsContent;
        public ContentView DetailsContent
        {
            get { return _detailsContent; }
            set
            {
                SetProperty(ref _detailsContent, value);
            }
        }

        StackLayout _detailsStackLayout;

        public StackLayout DetailsStackLayout
        {
            get { return _detailsStackLayout; }
            set { SetProperty(ref _detailsStackLayout, value); }
        }

        Grid _detailsGrid;

        public Grid DetailsGrid
        {
            get { return _detailsGrid; }
            set { SetProperty(ref _detailsGrid, value); }
        }

        ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            get
            {
                // Shows the details grid again and clears currentTab, so the next secondary click
                // falls back to secondaryTab, the last more-info choice. Like the other tab
                // commands, it cannot run while IsBusy is set.
                return _primaryTabCommand ??= new Command((obj) =>
                {
                    try
                    {
                        LoadNMIOptionsData((int)NMITabType.MilestoneLineItems);
                        currentTab = null;
                        SecondaryClicked = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                 (_) => { return !IsBusy; });
            }
            set
            {
                _primaryTabCommand = value;
            }
        }

        ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get
            {
                return _secondaryTabCommand ??= new Command((obj) =>
                {
                    try
                    {
                        // After the primary tab has been shown, currentTab is null, so the
                        // secondary button reopens the last more-info choice.
                        if (currentTab == null)
                        {
                            currentTab = secondaryTab;
                        }
                        // Only a tab whose ID is greater than the MilestoneLineItems value is
                        // loaded; with no secondary tab at all the click does nothing.
                        if (currentTab != null && currentTab.TabID > (int)NMITabType.MilestoneLineItems)
                        {
                            LoadNMIOptionsData(currentTab.TabID);
                            SecondaryClicked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                 (_) => { return !IsBusy; });
            }
            set
            {
                _secondaryTabCommand = value;
            }
        }

        ICommand _moreTabsOpenCommand;
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                return _moreTabsOpenCommand ??= new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = true;
                },
               (_) => { return !IsBusy; });
            }
            set
            {
                _moreTabsOpenCommand = value;
            }
        }

        ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                return _moreTabsCloseCommand ??= new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = false;
                },
                 (_) => { return !IsBusy; });
            }
            set
            {
                _moreTabsCloseCommand = value;
            }
        }

        ICommand _navigateToMoreInfoPageCommand;
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                return _navigateToMoreInfoPageCommand ??= new Command<MoreInfoTab>((selectedTab) =>
                {
                    try
                    {
                        // Content is reloaded only when nothing is current or a different tab is
                        // chosen; picking the tab already shown just closes the popup. Either way
                        // SetSecondaryCaption then shortens the caption, e.g. the View_Track_Code
                        // text becomes the Track_Code text.
                        if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                        {
                            LoadNMIOptionsData(selectedTab.TabID);
                            // Both fields move to the new tab, so the secondary button and later
                            // comparisons use it.
                            currentTab = secondaryTab = selectedTab;
                            SecondaryCaption = selectedTab.TabCaption;
                            SecondaryClicked = true;
                        }
                        IsMoreInfoPopupVisible = false;
                        SetSecondaryCaption();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
             (_) => { return !IsBusy; });
            }
            set
            {
                _navigateToMoreInfoPageCommand = value;
            }
        }

        Grid _footerButtonsContent;
        public Grid FooterButtonsContent
        {
            // Created lazily so it is never null when read; LoadFooterButtons replaces it with a
            // fresh grid.
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty(ref _footerButtonsContent, value); }
        }

        ICommand _addLineItemCommand;
        public ICommand AddLineItemCommand
        {
            get
            {
                return _addLineItemCommand ??= new Command(() =>
                {
                    // Opens the add page in Add mode with a new line item tied to this client,
                    // engagement and the milestone's purchase order, whose ID is parsed from the
                    // PurchaseOrderID field text with Convert.ToInt32.
                    POLineItem pOLineItem = new POLineItem() { ClientID = clientID, ControlModeId = (int)OperationType.Add, EngagementId = engagementID, PurchaseOrderId = Convert.ToInt32(milestoneItem.PurchaseOrderID.FieldValue) };
                    AppNavigationService.NavigateTo(new MileStoneAddEditLineItemPageViewModel(OperationType.Add, pOLineItem, false, isFromApprove, milestoneLineItemListPageVM));
                });
            }
            set
            {
                _addLineItemCommand = value;
            }
        }

        #region Private Methods

        /// <summary>
        /// Load milestone Details
        /// </summary>
        void LoadMilestoneDetails()
        {
            // Builds the nesting ScrollView, ContentView, StackLayout, Grid, with one Auto-height
            // row per label; row is advanced after each label, so adding a label also needs
            // another RowDefinition. With a null milestoneItem each label is created with null
            // data.
            int row = 0;
            DetailsContent = new ContentView();
            DetailsContentScrollview.Content = DetailsContent;
            DetailsContentScrollview.Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style;
            DetailsStackLayout = new StackLayout();

            DetailsGrid = new Grid() { Padding = new Thickness(0), RowSpacing = 0 };

            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); //purchaseOrderID
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); // po title and requisitionNo
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); // Po Description 
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); //Po Amount
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); //Po Amount Remaining
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); //engagimentSpend Available Amount
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto }); //Po TotalInvoiced Amount

            // The seven labels fill rows 0 through 6 in the same order as the row definitions
            // above.
            WELNEVIKLabel purchaseOrderID = new WELNEVIKLabel() { WELNEVIKData = milestoneItem?.PurchaseOrderID, AutomationId = "MilestoneDetailsPurchaseOrderIDLabel", PageType = "Detail" };
            Grid.SetRow(purchaseOrderID, row);
            DetailsGrid.Children.Add(purchaseOrderID);
            row++;

            WELNEVIKLabel pOTitle = new WELNEVIKLabel() { PageType = "Detail", WELNEVIKData = milestoneItem?.POTitle, AutomationId = "MilestoneDetailsPOTitleLabel" };
            Grid.SetRow(pOTitle, row);
            DetailsGrid.Children.Add(pOTitle);
            row++;

            WELNEVIKLabel pODescription = new WELNEVIKLabel() { PageType = "Detail", WELNEVIKData = milestoneItem?.PODescription, AutomationId = "MilestoneDetailsPODescriptionLabel" };
            Grid.SetRow(pODescription, row);
            DetailsGrid.Children.Add(pODescription);
            row++;

            WELNEVIKLabel pOamount = new WELNEVIKLabel() { WELNEVIKData = milestoneItem?.POAmount, AutomationId = "MilestoneDetailsPOAmountLabel", PageType = "Detail" };
            Grid.SetRow(pOamount, row);
            DetailsGrid.Children.Add(pOamount);
            row++;

            WELNEVIKLabel pOamountRemaining = new WELNEVIKLabel() { WELNEVIKData = milestoneItem?.POAmountRemaining, AutomationId = "MilestoneDetailsPOAmountRemainingLabel", PageType = "Detail" };
            Grid.SetRow(pOamountRemaining, row);
            DetailsGrid.Children.Add(pOamountRemaining);
            row++;

            WELNEVIKLabel pOSpendAvailableForInvoicing = new WELNEVIKLabel() { WELNEVIKData = milestoneItem?.POSpendAvailableForInvoicing, AutomationId = "MilestoneDetailsPOSpendAvailableForInvoicingLabel", PageType = "Detail" };
            Grid.SetRow(pOSpendAvailableForInvoicing, row);
            DetailsGrid.Children.Add(pOSpendAvailableForInvoicing);
            row++;

            // The last label takes row 6, so row is not advanced again.
            WELNEVIKLabel pOTotalInvoiced = new WELNEVIKLabel() { WELNEVIKData = milestoneItem?.POTotalInvoiced, AutomationId = "MilestoneDetailsPOTotalInvoicedLabel", PageType = "Detail" };
            Grid.SetRow(pOTotalInvoiced, row);
            DetailsGrid.Children.Add(pOTotalInvoiced);

            // The finished grid goes into the stack layout, which becomes the content of the view
            // already placed inside the scroll view.
            DetailsStackLayout.Children.Add(DetailsGrid);

            DetailsContent.Content = DetailsStackLayout;
        }

        void LoadMoreInfoData()
        {
            // Three fixed more-info tabs with localized captions: line items, track code and
            // custom fields.
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>()
                    {
                        new MoreInfoTab()
                        {
                            TabCaption = CultureUtility.GetResxNameByValue("Line_Items", false),
                            TabID = (int)NMITabType.MilestoneLineItem
                        },
                        new MoreInfoTab()
                        {
                            TabCaption = CultureUtility.GetResxNameByValue("View_Track_Code", false),
                            TabID = (int)NMITabType.ViewTrackCode
                        },
                        new MoreInfoTab() {
                            TabCaption=CultureUtility.GetResxNameByValue("View_Custom_Fields", false),
                            TabID= (int)NMITabType.ViewCustomField
                        }
                    };

            // At construction currentTab is still null, so secondaryTab becomes the first option,
            // Line Items, and takes its caption; the Count check gives an empty caption if the
            // list were empty.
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
            SetSecondaryCaption();
        }
        void LoadNMIOptionsData(int nmiOption)
        {
            // The footer is made visible for every option, including IDs not handled below, which
            // leave DetailContentView unchanged.
            IsFooterButtonsVisible = true;
            switch (nmiOption)
            {
                case (int)NMITabType.MilestoneLineItems:
                    DetailContentView.Content = DetailsContentScrollview;
                    break;
                case (int)NMITabType.MilestoneLineItem:
                    // A new line-items view model is built on each visit to this tab, so its view
                    // is recreated every time.
                    DetailContentView.Content = AppNavigationService.GetContentView(new MilestonePOLineItemsPageViewModel(engagementID, isAddEngagement, milestoneItem, isFromApprove, requisitionTypeID, clientID, milestoneLineItemListPageVM));
                    break;
                case (int)NMITabType.ViewTrackCode:
                    // HeaderText and TrackCodeName are set before the content view is created with
                    // this view model, so they already hold this milestone's values when it is
                    // built.
                    HeaderText = milestoneItem != null ? milestoneItem.POrderID.ToString() : string.Empty;
                    TrackCodeName = milestoneItem != null ? milestoneItem.TrackCodeName : new CustomizedField();
                    // TrackCodeName refers to the milestone's own field object, so the handled
                    // text is written back into milestoneItem.
                    if (TrackCodeName != null)
                        TrackCodeName.FieldValue = EntryTextValidation.HandleSpecialCharacters(TrackCodeName.FieldValue);
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new MileStoneTrackCodesPageViewModel());
                    break;
                case (int)NMITabType.ViewCustomField:
                    // For example, with POrderID 42 the header is the localized Engagement_Item
                    // text, a space, then 42.
                    HeaderText = CultureUtility.GetResxNameByValue("Engagement_Item", false) + " " + (milestoneItem != null ? milestoneItem.POrderID.ToString() : string.Empty);
                    MileStoneCustomFields = milestoneItem.UserDefinedFields;
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new MileStoneCustomFieldsPageViewModel());
                    break;
            }
        }
        void SetSecondaryCaption()
        {
            // Maps the two long View captions to their short forms and leaves any other caption,
            // such as the Line_Items one, unchanged.
            SecondaryCaption = SecondaryCaption == CultureUtility.GetResxNameByValue("View_Track_Code", false) ? CultureUtility.GetResxNameByValue("Track_Code") 
                : SecondaryCaption == CultureUtility.GetResxNameByValue("View_Custom_Fields", false) ? CultureUtility.GetResxNameByValue("Custom_Fields") : SecondaryCaption;
        }
        void LoadFooterButtons()
        {
            // Rebuilt as a new grid on each call, so buttons are never added to an old one.
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;
            // Add is shown only if all three checks pass; a missing permission matrix counts as
            // no permission.
            if (isAddEngagement
                && customPermissionMatrix?.EngPermissionMatrix?.EngManageMilestone == true
                    && PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictaddmilestoneline", requisitionTypeID, 1))
            {
                // Two equal half-star columns: Cancel on the left, Add on the right.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength((double)1 / 2, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength((double)1 / 2, GridUnitType.Star) });
                SetCancelButton(0);
                SetAddButton(1);
            }
            else
            {
                // Without permission a single full-width column holds Cancel alone.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength((double)1, GridUnitType.Star) });
                SetCancelButton(0);
            }
        }
        void SetCancelButton(int col)
        {
            // Cancel reuses the base class GoBackCommand.
            Button btnCancel = new Button() { Style = Application.Current.Resources["formPage_button"] as Style, Text = CultureUtility.GetResxNameByValue("Cancel"), AutomationId = "MilestoneDetailsCancelButton", Command = GoBackCommand };
            Grid.SetColumn(btnCancel, col);
            FooterButtonsContent.Children.Add(btnCancel);
        }

        void SetAddButton(int col)
        {
            // Reading AddLineItemCommand here creates the command if it does not exist yet.
            Button btnAdd = new Button() { Style = Application.Current.Resources["formPage_buttonPrimary"] as Style, Text = CultureUtility.GetResxNameByValue("Add"), AutomationId = "MilestoneDetailsAddButton", Command = AddLineItemCommand };
            Grid.SetColumn(btnAdd, col);
            FooterButtonsContent.Children.Add(btnAdd);
        }
        #endregion
    }
}
