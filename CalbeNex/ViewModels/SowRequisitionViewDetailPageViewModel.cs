/*
 * Shows the detail page for one statement-of-work requisition and switches its body between a
 * details grid, an attachments view and a requisition steps view. The constructor picks the
 * manager or vendor service request by the session's user type. That request's callback stores the
 * returned model, builds the matching grid, fills the more-info tab list and then loads the first
 * body. The details grid is built once per response into a lazily created scroll view, while the
 * attachments and steps views get fresh view models each time they are opened. IsBusy is raised
 * before the service call and cleared only in its callback, and every command here reports it
 * cannot execute while IsBusy is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Writes inherited page state it does not declare, such as DetailContentView, MoreInfoOptions,
    /// SecondaryCaption, SecondaryClicked, IsBusy and the footer and popup visibility flags.
    /// currentTab, secondaryTab and SecondaryClicked together decide which tab the secondary button
    /// opens and whether picking a tab rebuilds its view.
    /// </summary>
    public class SowRequisitionViewDetailPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Tab last opened through the more-info popup, or adopted from secondaryTab by the
        /// secondary button; null until one of those happens. Its TabID is compared with a newly
        /// picked tab to decide whether the view is rebuilt.
        /// </summary>
        MoreInfoTab currentTab;
        /// <summary>
        /// Tab the secondary button falls back to while currentTab is null. LoadMoreInfoData sets
        /// it to currentTab when one exists, otherwise to the first option. The attachments deep
        /// link in the load callbacks sets it to the Attachments tab.
        /// </summary>
        MoreInfoTab secondaryTab;
        /// <summary>
        /// Model from the last successful service response. Both grid builders read it, and they
        /// append text to its date captions in place rather than to copies made here.
        /// </summary>
        SOWRequisitionModel SOWRequisitionModel;
        /// <summary>
        /// Taken from the constructor argument and read only in the service callbacks; when true,
        /// the page opens on the Attachments tab instead of the details body.
        /// </summary>
        private bool _needToPerformActionRequiredActionFromAttachmentTab;

        /// <summary>
        /// Stores the list item and flag, hides the footer buttons and bottom popup, then starts
        /// the manager or vendor load. An exception thrown here, including one from the synchronous
        /// part of either load method, is logged and swallowed, so construction still completes
        /// with whatever state was set before the failure.
        /// </summary>
        public SowRequisitionViewDetailPageViewModel(SOWRequisitionList sOWRequisitionList, bool needToPerformActionRequiredActionFromAttachmentTab = false)
        {
            try
            {
                // Joins three localized strings with single spaces; if they resolve to "SOW",
                // "Requisition" and "Details", the header reads "SOW Requisition Details".
                DetailPageHeader = CultureUtility.GetResxNameByValue("VEN_RES_HDR_SOW") + " " + CultureUtility.GetResxNameByValue("Requisition") + " " + CultureUtility.GetResxNameByValue("Details");
                _needToPerformActionRequiredActionFromAttachmentTab = needToPerformActionRequiredActionFromAttachmentTab;
                SelectedSowRequisitionItem = sOWRequisitionList;
                IsFooterButtonsVisible = false;
                IsBottomMoreInfoPopupVisible = false;
                // Only the Manager user type takes the manager request; every other user type goes
                // through the vendor request.
                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager)
                    GetManagerRequisitionDetails();
                else
                    GetVendorRequisitionDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        private SOWRequisitionList _selectedSowRequisitionItem;

        /// <summary>
        /// The list row this page was opened for. Its ReqID keys both service requests and the
        /// attachments view model, and the whole item is handed to the steps view model. Both load
        /// methods may overwrite its RequisitionTypeID before sending.
        /// </summary>
        public SOWRequisitionList SelectedSowRequisitionItem
        {
            get { return _selectedSowRequisitionItem; }
            set { SetProperty(ref _selectedSowRequisitionItem, value); }
        }

        private ContentView _sowReqDetailsContent;

        /// <summary>
        /// Body that receives the details StackLayout; each grid build replaces it with a new
        /// ContentView and sets it into the scroll view.
        /// </summary>
        public ContentView SOWReqDetailsContent
        {
            get { return _sowReqDetailsContent; }
            set { SetProperty(ref _sowReqDetailsContent, value); }
        }
        private StackLayout _sowReqDetailsStackLayout;

        /// <summary>
        /// Wrapper holding the single details grid; recreated on each grid build.
        /// </summary>
        public StackLayout SOWReqDetailsStackLayout
        {
            get { return _sowReqDetailsStackLayout; }
            set { SetProperty(ref _sowReqDetailsStackLayout, value); }
        }

        private Grid _sowReqDetailsGrid;

        /// <summary>
        /// Grid holding every detail row, with zero padding and row spacing so rows sit flush, one
        /// Auto-height row per field.
        /// </summary>
        public Grid SOWReqDetailsGrid
        {
            get { return _sowReqDetailsGrid; }
            set { SetProperty(ref _sowReqDetailsGrid, value); }
        }

        private ScrollView _sowReqDetailsContentScrollview;
        /// <summary>
        /// The getter creates an empty ScrollView on first read, so the details body is never null,
        /// even when the service call failed and no grid was built; the details option then shows
        /// that empty view. The setter ignores null, so once created this property keeps returning
        /// a view.
        /// </summary>
        public ScrollView SOWReqDetailsContentScrollview
        {
            get { return _sowReqDetailsContentScrollview ?? (_sowReqDetailsContentScrollview = new ScrollView()); }
            set
            {
                if (value != null)
                    SetProperty(ref _sowReqDetailsContentScrollview, value);
            }
        }

        private AttachmentsPageViewModel _attachmentsVM;

        /// <summary>
        /// Replaced with a new instance each time the Attachments option is loaded.
        /// </summary>
        public AttachmentsPageViewModel AttachmentsVM
        {
            get { return _attachmentsVM; }
            set { SetProperty(ref _attachmentsVM, value); }
        }

        private RequisitionStepsPageViewModel _requisitionStepsVM;

        /// <summary>
        /// Replaced with a new instance each time the RequisitionSteps option is loaded.
        /// </summary>
        public RequisitionStepsPageViewModel RequisitionStepsVM
        {
            get { return _requisitionStepsVM; }
            set { SetProperty(ref _requisitionStepsVM, value); }
        }

        private ContentView _confirmPopUpContentView;
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set { SetProperty(ref _confirmPopUpContentView, value); }
        }
        private ICommand _primaryTabCommand;
        /// <summary>
        /// Passes option 0 to LoadNMIOptionsData, the same value the load callbacks use to open the
        /// page on its primary body.
        /// </summary>
        public ICommand PrimaryTabCommand
        {
            get
            {
                // The command is created on first read and cached; its canExecute lambda returns
                // false while IsBusy is set. The setter lets a caller replace the cached command.
                return _primaryTabCommand ?? (_primaryTabCommand = new Command((obj) =>
                {
                    try
                    {
                        LoadNMIOptionsData(0);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _primaryTabCommand = value; }
        }
        private ICommand _secondaryTabCommand;

        public ICommand SecondaryTabCommand
        {
            get
            {
                return _secondaryTabCommand ?? (_secondaryTabCommand = new Command((obj) =>
                {
                    try
                    {
                          // Until the popup has been used, currentTab is still null after the data
                          // load, so the first tap adopts secondaryTab and keeps it as currentTab
                          // from then on. Example: on a normal open, LoadMoreInfoData sets
                          // secondaryTab to Attachments; the first tap copies it into currentTab
                          // and loads attachments.
                          if (currentTab == null)
                        {
                            currentTab = secondaryTab;
                        }
                        // A tab with a TabID of zero or less is not loaded, and the null check
                        // covers the case where secondaryTab was never set.
                        if (currentTab != null && currentTab.TabID > 0)
                        {
                            LoadNMIOptionsData(currentTab.TabID);
                            // Marks the secondary body as showing; NavigateToMoreInfoPageCommand
                            // reads this to decide whether a repeat pick of the same tab must
                            // rebuild it.
                            SecondaryClicked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _secondaryTabCommand = value; }
        }
        #region MoreInfoTabCommand

        private ICommand _moreTabsOpenCommand;
        /// <summary>
        /// Opening and closing only toggle the popup flag; the tabs listed in the popup are the
        /// MoreInfoOptions built by LoadMoreInfoData.
        /// </summary>
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                return _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = true;
                }, (_) => { return !IsBusy; }));
            }
            set { _moreTabsOpenCommand = value; }
        }

        private ICommand _moreTabsCloseCommand;
        /// <summary>
        /// Closes the popup without changing the current tab or body.
        /// </summary>
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                return _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = false;
                }, (_) => { return !IsBusy; }));
            }
            set { _moreTabsCloseCommand = value; }
        }

        private ICommand _navigateToMoreInfoPageCommand;
        /// <summary>
        /// Command&lt;MoreInfoTab&gt; passes the picked tab as a typed parameter; its TabID selects
        /// the option to load and its caption becomes the secondary button's caption.
        /// </summary>
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                return _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>((selectedTab) =>
                {
                    try
                    {
                        // Picking the tab that is already current and shown does not rebuild its
                        // view model or content. The popup still closes below.
                        if (currentTab == null || selectedTab.TabID != currentTab.TabID || !SecondaryClicked)
                        {
                            // Example: Attachments is current, the user returns to the primary
                            // body through a DetailGrid load, which clears SecondaryClicked, then
                            // picks Attachments again. The IDs match, but SecondaryClicked is
                            // false, so attachments are rebuilt and shown.
                            LoadNMIOptionsData(selectedTab.TabID);
                            currentTab = selectedTab;
                            // The secondary button's caption follows the last pick, and currentTab
                            // now holds that tab, so the button reopens it later.
                            SecondaryCaption = selectedTab.TabCaption;
                            SecondaryClicked = true;
                        }
                        IsMoreInfoPopupVisible = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _navigateToMoreInfoPageCommand = value; }
        }

        /// <summary>
        /// Swaps the body of DetailContentView by option value and hides the footer content buttons
        /// first on every call. DetailGrid reuses the scroll view the grid loader filled, so
        /// returning to it does not rebuild the details. Attachments and RequisitionSteps each
        /// build a new view model and ask AppNavigationService for its content view, so their state
        /// starts fresh on every open. A value matching no case changes only the footer flag.
        /// </summary>
        void LoadNMIOptionsData(int nmiOption)
        {
            IsFooterContentButtonsVisible = false;
            switch (nmiOption)
            {
                case (int)DetailNeedMoreInfoType.DetailGrid:
                    {
                        DetailContentView.Content = SOWReqDetailsContentScrollview;
                        // Clearing SecondaryClicked here is what lets a later pick of the same
                        // secondary tab rebuild it instead of being skipped.
                        SecondaryClicked = false;
                    }
                    break;
                case (int)DetailNeedMoreInfoType.Attachments:
                    {
                        // Keyed by the item's ReqID and ReqTypeID with the StatementOfWork
                        // requisition type; the boolean arguments are passed positionally as
                        // given. The initializer adds the source flag and the item's status ID
                        // after construction.
                        AttachmentsVM = new AttachmentsPageViewModel(SelectedSowRequisitionItem.ReqID, (int)RequisitionType.StatementOfWork, true, false, true, true, true, SelectedSowRequisitionItem.ReqTypeID)
                        {
                            IsFromSowRequisitionViewDetailPageViewModel = true,
                            ReqStatusID = SelectedSowRequisitionItem.ReqStatusID
                        };
                        DetailContentView.Content = AppNavigationService.GetContentView(AttachmentsVM);
                    }
                    break;
                case (int)DetailNeedMoreInfoType.RequisitionSteps:
                    {
                        // The steps view model takes the whole list item rather than only its ID.
                        RequisitionStepsVM = new RequisitionStepsPageViewModel(SelectedSowRequisitionItem);
                        DetailContentView.Content = AppNavigationService.GetContentView(RequisitionStepsVM);
                    }
                    break;
                default:
                    IsFooterContentButtonsVisible = false;
                    break;
            }
        }

        #endregion

        #region Manager

        /// <summary>
        /// Requests the manager detail for the item's ReqID. The callback builds the manager grid
        /// only on success with a non-null model, and on failure shows the response through
        /// DialogService. In both cases it then builds the tab list and loads the first body, so
        /// once a response arrives the page has tabs and a body even if the grid is empty.
        /// </summary>
        void GetManagerRequisitionDetails()
        {
            IsBusy = true;
            RequisitionHeaderRequest request = new RequisitionHeaderRequest();
            // Fills a missing RequisitionTypeID, meaning below 1, from the session's selected
            // requisition type when that value is non-empty. Example: item value 0 and session
            // value "4" give 4; an item value of 2 is kept. Convert.ToInt32 throws FormatException
            // on non-numeric text, and the constructor's catch logs it.
            if (this.SelectedSowRequisitionItem != null && this.SelectedSowRequisitionItem.RequisitionTypeID < 1 && App.UserSession.SelectedRequisionType != null && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value))
            {
                this.SelectedSowRequisitionItem.RequisitionTypeID = Convert.ToInt32(App.UserSession.SelectedRequisionType.Value);
            }

            // The request carries only the ReqID and the session's logged-on user; the string
            // names the operation for ServiceCaller, and the lambda handles the response.
            ServiceCaller.CallHostService<SOWRequisitionDetailRequest, SOWRequisitionDetailResponse>(new SOWRequisitionDetailRequest() { ReqID = SelectedSowRequisitionItem.ReqID, LoggedonUser = App.UserSession.LoggedonUser },
                                                                                                        "SOWRequisitionDetailRequest", (response) =>
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                if (response.ResultSuccess)
                                                                                                                {
                                                                                                                    // Stored before the null check, so a successful
                                                                                                                    // response without a model clears any earlier model.
                                                                                                                    SOWRequisitionModel = response.SOWRequisitionModel;
                                                                                                                    if (null != SOWRequisitionModel)
                                                                                                                    {
                                                                                                                        LoadManagerSOWReqDetailsGrid();
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    DialogService.ShowMessage(response);
                                                                                                                }
                                                                                                                // Must run before the tab choice below, because the
                                                                                                                // Attachments lookup searches MoreInfoOptions, which
                                                                                                                // this call rebuilds.
                                                                                                                LoadMoreInfoData();
                                                                                                                if (_needToPerformActionRequiredActionFromAttachmentTab) //From Home page on Selecting requistions in 'Attachments - Action Required' section
                                                                                                                {
                                                                                                                    // LoadMoreInfoData always puts an Attachments tab
                                                                                                                    // first, so this lookup finds it. currentTab stays
                                                                                                                    // null, so the secondary button later reopens this
                                                                                                                    // tab through secondaryTab.
                                                                                                                    secondaryTab = MoreInfoOptions.Where(item => item.TabID == (int)DetailNeedMoreInfoType.Attachments).FirstOrDefault();
                                                                                                                    SecondaryCaption = secondaryTab != null ? secondaryTab.TabCaption : string.Empty;
                                                                                                                    SecondaryClicked = true;
                                                                                                                    LoadNMIOptionsData((int)DetailNeedMoreInfoType.Attachments);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    LoadNMIOptionsData(0);
                                                                                                                }
                                                                                                            }
                                                                                                            catch (Exception ex)
                                                                                                            {
                                                                                                                LoggerService.LogException(ex);
                                                                                                            }
                                                                                                            finally
                                                                                                            {
                                                                                                                // Runs even when building the grid or tabs throws,
                                                                                                                // so the busy guard on the commands is released.
                                                                                                                IsBusy = false;
                                                                                                            }
                                                                                                        });
        }

        /// <summary>
        /// Builds the manager details as a scroll view holding a ContentView, holding a
        /// StackLayout, holding one Grid. For most fields an Auto-height RowDefinition is added,
        /// the control is placed at rowIndex with Grid.SetRow and added to Children, and rowIndex
        /// advances, so controls stack in the order written. WELNEVIKLabel takes a model field
        /// object through WELNEVIKData, while SmartContentPageLabel takes a localized Caption and a
        /// plain Text string.
        /// </summary>
        void LoadManagerSOWReqDetailsGrid()
        {
            SOWReqDetailsContent = new ContentView();
            // The content view is attached to the scroll view before it is filled, so the rows
            // added later appear without another assignment.
            SOWReqDetailsContentScrollview.Content = SOWReqDetailsContent;
            // Style looked up in the application resources by key; the as cast gives null when the
            // entry is not a Style.
            SOWReqDetailsContentScrollview.Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style;
            SOWReqDetailsStackLayout = new StackLayout();


            // Row index for the next control; advanced after each row is placed.
            int rowIndex = 0;
            SOWReqDetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The first row shows the requisition ID.
            WELNEVIKLabel welneVikLabel = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqID,AutomationId = "SowReqDetailPageBusinessUnitWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(welneVikLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(welneVikLabel);
            rowIndex++;


            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            welneVikLabel = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqStatusID,AutomationId = "SowReqDetailPageRequisitionStatusWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(welneVikLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(welneVikLabel);
            rowIndex++;


            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("LBL_EVALUATION_STATUS"), AutomationId = "SowReqDetailPageServiceProviderLabel", Text = SOWRequisitionModel.EvaluationStatus };
            Grid.SetRow(smartContentPageLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(smartContentPageLabel);
            rowIndex++;


            //WELNEVIK BU
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var lblBusinessUnits = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.BusinessUnits, AutomationId = "SowReqDetailPageBusinessUnitWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblBusinessUnits, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblBusinessUnits);
            rowIndex++;

            //WELNEVIK resource
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var lblResource = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ResourceTracking, AutomationId = "SowReqDetailPageBusinessUnitWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblResource, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblResource);
            rowIndex++;

            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            //WELNEVIK Req Name
            var lblReqName = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqName, AutomationId = "SowReqDetailPageRequisitionNameWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblReqName, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblReqName);
            rowIndex++;

            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            //WELNEVIK Estimated Cost
            var lblEstimatedCost = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.EstimatedCost, AutomationId = "SowReqDetailPageRequisitionNameWELNEVIKLable", PageType = "Detail" };
            // Replaces the caption on the label's data with a localized text after the label is
            // constructed.
            lblEstimatedCost.WELNEVIKData.Caption = CultureUtility.GetResxNameByValue("ESTIMATED_WITH_ITALIC");
            Grid.SetRow(lblEstimatedCost, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblEstimatedCost);
            rowIndex++;

            // The expense cap row appears only when ExpenseCap exists and IsVisible is true;
            // otherwise the job category takes that row index. Example: with the cap hidden, job
            // category sits directly after estimated cost.
            if (SOWRequisitionModel.ExpenseCap != null && SOWRequisitionModel.ExpenseCap.IsVisible)
            {
                var lblExpenseCap = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ExpenseCap, AutomationId = "SowReqDetailPageExpenseCapWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblExpenseCap, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblExpenseCap);
                rowIndex++;
            }

            //WELNEVIK Job Cat
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var lblJobCatName = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.JobCatName, AutomationId = "SowReqDetailPageJobCatNameWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblJobCatName, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblJobCatName);
            rowIndex++;

            //WELNEVIK Requisition Type
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var smartContentPageRequisitionTypeLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Requisition_Type"), AutomationId = "SowReqDetailPageServiceProviderLabel", Text = SOWRequisitionModel.RequisitionTypeDesc };
            Grid.SetRow(smartContentPageRequisitionTypeLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(smartContentPageRequisitionTypeLabel);
            rowIndex++;

            // The price list row needs both SOWUseRateCards and a non-empty PriceDropdownList, and
            // it shows PriceListName rather than the list itself.
            if (SOWRequisitionModel.SOWUseRateCards)
            {
                if (SOWRequisitionModel.PriceDropdownList.Count > 0)
                {
                    SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var smartContentPagePriceNameLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("HDR_PRICE_LIST"), AutomationId = "SowReqDetailPageServiceProviderLabel", Text = SOWRequisitionModel.PriceListName };
                    Grid.SetRow(smartContentPagePriceNameLabel, rowIndex);
                    SOWReqDetailsGrid.Children.Add(smartContentPagePriceNameLabel);
                    rowIndex++;
                }
            }

            //WELNEVIK Estimated Start Date
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Appends a space and a localized suffix to the caption on the model itself. Example:
            // a caption of "Start Date" becomes "Start Date " followed by the suffix text.
            SOWRequisitionModel.EstimatedStartDate.Caption = SOWRequisitionModel.EstimatedStartDate.Caption + " " + CultureUtility.GetResxNameByValue("LBL_ESTIMATED_WITH_BRACKET");
            var lblEstStartDate = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.EstimatedStartDate, AutomationId = "SowReqDetailPageEstimatedStartDateWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblEstStartDate, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblEstStartDate);
            rowIndex++;

            //WELNEVIK Estimated End Date
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The end date caption is suffixed the same way as the start date.
            SOWRequisitionModel.EstimatedEndDate.Caption = SOWRequisitionModel.EstimatedEndDate.Caption + " " + CultureUtility.GetResxNameByValue("LBL_ESTIMATED_WITH_BRACKET");
            var lblEstEndDate = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.EstimatedEndDate, AutomationId = "SowReqDetailPageEstimatedEndDateWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblEstEndDate, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblEstEndDate);
            rowIndex++;

            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var smartContentPageServiceProviderNameLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider"), AutomationId = "SowReqDetailPageServiceProviderNameLabel", Text = SOWRequisitionModel.ServiceProviderName };
            Grid.SetRow(smartContentPageServiceProviderNameLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(smartContentPageServiceProviderNameLabel);
            rowIndex++;

            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var smartContentPageProjectLocationLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("LBL_PROJLOC"), AutomationId = "SowReqDetailPagelocationOfProjectLabel", Text = SOWRequisitionModel.LocationOfProject };
            Grid.SetRow(smartContentPageProjectLocationLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(smartContentPageProjectLocationLabel);
            rowIndex++;

            // Example: name "Alpha" with ID 42 gives "Alpha (42)"; an empty or null name gives an
            // empty string whatever the ID is.
            string projectBudget = string.IsNullOrEmpty(SOWRequisitionModel.ProjectBudgetName) ? string.Empty : SOWRequisitionModel.ProjectBudgetName + " (" + SOWRequisitionModel.ProjectBudgetID.ToString() + ")";
            // The caption joins two localized strings with a space.
            var smartContentPageManagedProjectLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("LBL_MANAGED_PROJECT") + " " + CultureUtility.GetResxNameByValue("LBL_NAME_ID"), AutomationId = "SowReqDetailPagelocationOfProjectLabel", Text = projectBudget };
            Grid.SetRow(smartContentPageManagedProjectLabel, rowIndex);
            SOWReqDetailsGrid.Children.Add(smartContentPageManagedProjectLabel);
            rowIndex++;

            //WELNEVIK contact
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Last row, so rowIndex is not advanced afterwards.
            var lblVelvaNix = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.VelvanixContactName, AutomationId = "SowReqDetailPageVelvanixContactNameWELNEVIKLable", PageType = "Detail" };
            Grid.SetRow(lblVelvaNix, rowIndex);
            SOWReqDetailsGrid.Children.Add(lblVelvaNix);

            // Nests the finished grid inside the stack layout and makes that layout the content
            // view's body, completing the chain the scroll view already displays.
            SOWReqDetailsStackLayout.Children.Add(SOWReqDetailsGrid);
            SOWReqDetailsContent.Content = SOWReqDetailsStackLayout;
        }
        #endregion

        #region Vendor

        /// <summary>
        /// Same flow as GetManagerRequisitionDetails, but with the vendor request and response
        /// types and LoadVendorSOWReqDetailsGrid. Success with a model builds the grid, failure
        /// shows the response, and the tab list and first body are loaded either way.
        /// </summary>
        void GetVendorRequisitionDetails()
        {
            IsBusy = true;
            RequisitionHeaderRequest request = new RequisitionHeaderRequest();
            // Same fill rule for a missing RequisitionTypeID as in the manager load.
            if (this.SelectedSowRequisitionItem != null && this.SelectedSowRequisitionItem.RequisitionTypeID < 1 && App.UserSession.SelectedRequisionType != null && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value))
            {
                this.SelectedSowRequisitionItem.RequisitionTypeID = Convert.ToInt32(App.UserSession.SelectedRequisionType.Value);
            }

            // Sends the same two fields as the manager request: the ReqID and the logged-on user.
            ServiceCaller.CallHostService<VendorSOWRequisitionDetailRequest, VendorSOWRequisitionDetailResponse>(new VendorSOWRequisitionDetailRequest() { ReqID = SelectedSowRequisitionItem.ReqID, LoggedonUser = App.UserSession.LoggedonUser },
                                                                                                        "VendorSOWRequisitionDetailRequest", (response) =>
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                if (response.ResultSuccess)
                                                                                                                {
                                                                                                                    SOWRequisitionModel = response.SOWRequisitionModel;
                                                                                                                    if (null != SOWRequisitionModel)
                                                                                                                    {
                                                                                                                        LoadVendorSOWReqDetailsGrid();
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    DialogService.ShowMessage(response);
                                                                                                                }
                                                                                                                // Builds the tab list before the Attachments lookup
                                                                                                                // below, for the same reason as in the manager
                                                                                                                // callback.
                                                                                                                LoadMoreInfoData();
                                                                                                                if (_needToPerformActionRequiredActionFromAttachmentTab) //From Home page on Selecting requistions in 'Attachments - Action Required' section
                                                                                                                {
                                                                                                                    secondaryTab = MoreInfoOptions.Where(item => item.TabID == (int)DetailNeedMoreInfoType.Attachments).FirstOrDefault();
                                                                                                                    SecondaryCaption = secondaryTab != null ? secondaryTab.TabCaption : string.Empty;
                                                                                                                    SecondaryClicked = true;
                                                                                                                    LoadNMIOptionsData((int)DetailNeedMoreInfoType.Attachments);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    LoadNMIOptionsData(0);
                                                                                                                }
                                                                                                            }
                                                                                                            catch (Exception ex)
                                                                                                            {
                                                                                                                LoggerService.LogException(ex);
                                                                                                            }
                                                                                                            finally
                                                                                                            {
                                                                                                                // Always clears IsBusy, even if the grid or tab
                                                                                                                // setup throws.
                                                                                                                IsBusy = false;
                                                                                                            }
                                                                                                        });
        }

        /// <summary>
        /// Uses the same row pattern as the manager grid but shows client name and requisition type
        /// name. It omits estimated cost, expense cap, requisition type description, price list,
        /// managed project and contact. Everything sits inside a try; if a row throws, the
        /// exception is logged and the grid is never attached. The scroll view then keeps the empty
        /// ContentView set at the start.
        /// </summary>
        void LoadVendorSOWReqDetailsGrid()
        {
            try
            {
                SOWReqDetailsContent = new ContentView();
                SOWReqDetailsContentScrollview.Content = SOWReqDetailsContent;
                SOWReqDetailsContentScrollview.Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style;
                SOWReqDetailsStackLayout = new StackLayout();


                int rowIndex = 0;
                SOWReqDetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The first row shows the requisition ID.
                WELNEVIKLabel welneVikLabel = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqID, AutomationId = "SowReqDetailPageReqIDFCMLable", PageType = "Detail" };
                Grid.SetRow(welneVikLabel, rowIndex);
                SOWReqDetailsGrid.Children.Add(welneVikLabel);
                rowIndex++;


                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                welneVikLabel = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqStatusID, AutomationId = "SowReqDetailPageRequisitionStatusWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(welneVikLabel, rowIndex);
                SOWReqDetailsGrid.Children.Add(welneVikLabel);
                rowIndex++;


                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The evaluation status row takes a localized caption and the model's text.
                var smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("LBL_EVALUATION_STATUS"), AutomationId = "SowReqDetailPageEvaluationStatusLabel", Text = SOWRequisitionModel.EvaluationStatus };
                Grid.SetRow(smartContentPageLabel, rowIndex);
                SOWReqDetailsGrid.Children.Add(smartContentPageLabel);
                rowIndex++;

                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblClientName = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ClientName, AutomationId = "SowReqDetailPageClientNameWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblClientName, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblClientName);
                rowIndex++;


                //WELNEVIK BU
                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblBusinessUnits = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.BusinessUnits, AutomationId = "SowReqDetailPageBusinessUnitWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblBusinessUnits, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblBusinessUnits);
                rowIndex++;

                //WELNEVIK resource
                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblResource = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ResourceTracking, AutomationId = "SowReqDetailPageBusinessUnitWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblResource, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblResource);
                rowIndex++;

                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                //WELNEVIK Req Name
                var lblReqName = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqName, AutomationId = "SowReqDetailPageRequisitionNameWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblReqName, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblReqName);
                rowIndex++;

                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                //WELNEVIK Req Type Name
                var lblReqTypeName = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.ReqTypeName, AutomationId = "SowReqDetailPageReqTypeNameWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblReqTypeName, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblReqTypeName);
                rowIndex++;

                //WELNEVIK STP
                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var smartContentPageServiceProviderNameLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider"), AutomationId = "SowReqDetailPageServiceProviderNameLabel", Text = SOWRequisitionModel.ServiceProviderName };
                Grid.SetRow(smartContentPageServiceProviderNameLabel, rowIndex);
                SOWReqDetailsGrid.Children.Add(smartContentPageServiceProviderNameLabel);
                rowIndex++;

                //WELNEVIK JobCat
                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblJobCatName = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.JobCatName, AutomationId = "SowReqDetailPageJobCatNameWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblJobCatName, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblJobCatName);
                rowIndex++;

                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var smartContentPageProjectLocationLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("LBL_PROJLOC"), AutomationId = "SowReqDetailPagelocationOfProjectLabel", Text = SOWRequisitionModel.LocationOfProject };
                Grid.SetRow(smartContentPageProjectLocationLabel, rowIndex);
                SOWReqDetailsGrid.Children.Add(smartContentPageProjectLocationLabel);
                rowIndex++;

                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The caption is suffixed only when the start date object exists; the label is
                // still added, with null data if it does not.
                if (SOWRequisitionModel.EstimatedStartDate != null)
                {
                    SOWRequisitionModel.EstimatedStartDate.Caption = SOWRequisitionModel.EstimatedStartDate.Caption + " " + CultureUtility.GetResxNameByValue("LBL_ESTIMATED_WITH_BRACKET");
                }
                var lblEstStartDate = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.EstimatedStartDate, AutomationId = "SowReqDetailPageEstimatedStartDateWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblEstStartDate, rowIndex);
                SOWReqDetailsGrid.Children.Add(lblEstStartDate);
                rowIndex++;

                //WELNEVIK Estimated End Date
                SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The end date caption is suffixed under the same null check as the start date.
                if (SOWRequisitionModel.EstimatedEndDate != null)
                {
                    SOWRequisitionModel.EstimatedEndDate.Caption = SOWRequisitionModel.EstimatedEndDate.Caption + " " + CultureUtility.GetResxNameByValue("LBL_ESTIMATED_WITH_BRACKET");
                }
                var lblEstEndDate = new WELNEVIKLabel() { WELNEVIKData = SOWRequisitionModel.EstimatedEndDate, AutomationId = "SowReqDetailPageEstimatedEndDateWELNEVIKLable", PageType = "Detail" };
                Grid.SetRow(lblEstEndDate, rowIndex);
                // Last row, so rowIndex is not advanced afterwards.
                SOWReqDetailsGrid.Children.Add(lblEstEndDate);

                SOWReqDetailsStackLayout.Children.Add(SOWReqDetailsGrid);
                SOWReqDetailsContent.Content = SOWReqDetailsStackLayout;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds MoreInfoOptions from scratch on each call: Attachments first for every user,
        /// then Requisition Steps for some user types. It then chooses secondaryTab and its
        /// caption, keeping a tab the user already picked and otherwise falling back to the first
        /// option.
        /// </summary>
        void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>()
            {
                new MoreInfoTab{IsSelectedTab=false,TabCaption=CultureUtility.GetResxNameByValue("Attachments"),TabID = (int)DetailNeedMoreInfoType.Attachments },
            };

            // Example: a Manager or ServiceProvider gets two tabs, Attachments and Requisition
            // Steps; any other user type gets Attachments only.
            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager || App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider)
            {
                MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Requisitions_Steps"), TabID = (int)DetailNeedMoreInfoType.RequisitionSteps });
            }

            // Keeps the user's current tab and its caption across a rebuild, so the secondary
            // button still points at the last pick.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                // The list is created with Attachments as its first entry, so on this branch the
                // fallback is always the Attachments tab.
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }


        }
    }
}
