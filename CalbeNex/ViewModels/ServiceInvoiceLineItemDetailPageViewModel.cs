/*
 * Shows the details of one service invoice line item and lets the user move between a details view
 * and a history view. The constructor copies ids and link flags from the line item, then
 * LoadItemDetail asks the host service for the details. On success the callback builds the label
 * grid, builds the footer buttons, shows the details and sets up the More Info tab list, in that
 * order. The tab commands swap content through LoadNMIOptionsData and track the shown tab in
 * currentTab and secondaryTab. IsFromApprovalInvoices decides whether content goes into
 * ApprovalDetailContentView or into the inherited DetailContentView.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Xamarin.Forms;
    using CalbeNex.Controls;
    using CalbeNex.CoreServices;
    using CalbeNex.Models;
    using CalbeNex.Utilities;

    public class ServiceInvoiceLineItemDetailPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Tab picked through the More Info options. Null means the details view was last chosen
        /// through PrimaryTabCommand, or no tab has been picked yet.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// Tab that SecondaryTabCommand falls back to when currentTab is null. LoadMoreInfoData
        /// sets it, and so does choosing a tab in the More Info popup.
        /// </summary>
        private MoreInfoTab secondaryTab;
        private LineItem selectedLineItem;
        private int serviceInvoiceID;
        private string customerManager;
        private bool isEditTrackCodeLinkVisible;
        private bool isVetoItemLinkVisible;
        private bool isVisibleApproveServiceInvoice;
        /// <summary>
        /// Records whether LoadFooterButtons created any buttons. LoadNMIOptionsData copies it back
        /// into IsFooterButtonsVisible each time the details view is shown again.
        /// </summary>
        private bool isFooterButton;
        private ContentView _detailsContent;
        private StackLayout _detailsStackLayout;
        private ScrollView _detailsContentScrollview;
        private Grid _detailsGrid;
        private Grid _footerButtonsContent;
        private ServiceInvoiceLineItemDetailsResponse _lineItemDetailResponse;
        private string _dateLabel;
        private string _lineItemTypeName;
        private string _totalAmount;
        private bool _isFromApprovalInvoices;
        private ContentView _approvalDetailContentView;

        public ContentView DetailsContent
        {
            get => _detailsContent;
            set => _ = this.SetProperty(ref _detailsContent, value);
        }

        public StackLayout DetailsStackLayout
        {
            get => _detailsStackLayout;
            set => _ = this.SetProperty(ref _detailsStackLayout, value);
        }

        public ScrollView DetailsContentScrollview
        {
            // Created on first read and then reused, so BindItemDetail and LoadNMIOptionsData
            // always work with the same ScrollView instance.
            get => _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView());
            // A null assignment is ignored, so the getter never has to rebuild the view after a
            // reset.
            set { if (value != null) _ = this.SetProperty(ref _detailsContentScrollview, value); }
        }

        public Grid DetailsGrid
        {
            get => _detailsGrid;
            set => _ = this.SetProperty(ref _detailsGrid, value);
        }

        public Grid FooterButtonsContent
        {
            // Created on first read so a binding has a Grid before the service reply arrives.
            // LoadFooterButtons later replaces it with a new one.
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set => _ = this.SetProperty(ref _footerButtonsContent, value);
        }

        public ServiceInvoiceLineItemDetailsResponse LineItemDetailResponse
        {
            get => _lineItemDetailResponse;
            set => _ = this.SetProperty(ref _lineItemDetailResponse, value);
        }

        public string DateLabel
        {
            get => _dateLabel;
            set => _ = this.SetProperty(ref _dateLabel, value);
        }

        public string LineItemTypeName
        {
            get => _lineItemTypeName;
            set => _ = this.SetProperty(ref _lineItemTypeName, value);
        }

        public string TotalAmount
        {
            get => _totalAmount;
            set => _ = this.SetProperty(ref _totalAmount, value);
        }

        public bool IsFromApprovalInvoices
        {
            get => _isFromApprovalInvoices;
            set => _ = this.SetProperty(ref _isFromApprovalInvoices, value);
        }
        public ContentView ApprovalDetailContentView
        {
            // Created on first read, because LoadNMIOptionsData writes into its Content when the
            // page comes from approval invoices.
            get => _approvalDetailContentView ?? (_approvalDetailContentView = new ContentView());
            set => _ = this.SetProperty(ref _approvalDetailContentView, value);
        }
        #region Constructors

        #region ServiceInvoice
        /// <summary>
        /// Copies everything later steps need out of serviceInvoiceLineItem, then starts the
        /// asynchronous load. Any exception, including one from a null argument, is logged and not
        /// rethrown, which leaves the page without details.
        /// </summary>
        public ServiceInvoiceLineItemDetailPageViewModel(ServiceInvoiceLineItem serviceInvoiceLineItem, bool isFromApprovalInvoices)
        {
            try
            {
                this.DetailPageHeader = CultureUtility.GetResxNameByValue("Service_Invoice");
                this.selectedLineItem = serviceInvoiceLineItem.SelectedLineItem;
                this.serviceInvoiceID = serviceInvoiceLineItem.ServiceInvoiceId;
                this.customerManager = serviceInvoiceLineItem.CustomerManager;
                this.isEditTrackCodeLinkVisible = serviceInvoiceLineItem.IsEditTrackCodeLinkVisible;
                this.isVetoItemLinkVisible = serviceInvoiceLineItem.IsVetoItemLinkVisible;
                // Stored inverted. LoadItemDetail uses it to choose the date caption and whether
                // the engagement id is appended to the engagement name.
                this.isVisibleApproveServiceInvoice = !serviceInvoiceLineItem.IsFromApproveInvoice;
                this.IsFromApprovalInvoices = isFromApprovalInvoices;
                // Must run last, because the request and its callback read selectedLineItem,
                // serviceInvoiceID and the link flags set above.
                this.LoadItemDetail();

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion ServiceInvoice

        #endregion Constructors

        #region  Commands
        private ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            get
            {
                return _primaryTabCommand ?? (this._primaryTabCommand = new Xamarin.Forms.Command((obj) =>
                {
                    try
                    {

                        // Shows the details view again. Clearing currentTab makes the next
                        // SecondaryTabCommand fall back to the remembered secondaryTab.
                        this.LoadNMIOptionsData(0);
                        this.currentTab = null;
                        this.SecondaryClicked = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
            (_) => { return !IsBusy; }));
            }
            set { _primaryTabCommand = value; }
        }


        private ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get
            {
                return _secondaryTabCommand ?? (this._secondaryTabCommand = new Xamarin.Forms.Command((obj) =>
                {
                    try
                    {
                        // After PrimaryTabCommand has cleared currentTab, the remembered secondary
                        // tab is restored so the same More Info view comes back.
                        if (this.currentTab == null)
                        {
                            this.currentTab = this.secondaryTab;
                        }

                        // Loads nothing unless a tab with a positive TabID is known. If both
                        // fields are null the command does nothing.
                        if (this.currentTab != null && this.currentTab.TabID > 0)
                        {
                            this.LoadNMIOptionsData(this.currentTab.TabID);
                            this.SecondaryClicked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
            (_) => { return !IsBusy; }));
            }

            set { _secondaryTabCommand = value; }
        }


        private ICommand _moreTabsOpenCommand;
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                return _moreTabsOpenCommand ?? (this._moreTabsOpenCommand = new Xamarin.Forms.Command((obj) =>
                {
                    this.IsMoreInfoPopupVisible = true;
                },
            (_) => { return !IsBusy; }));
            }

            set { _moreTabsOpenCommand = value; }
        }


        private ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                return this._moreTabsCloseCommand ?? (this._moreTabsCloseCommand = new Xamarin.Forms.Command((obj) =>
                {
                    this.IsMoreInfoPopupVisible = false;
                },
            (_) => { return !IsBusy; }));
            }

            set { _moreTabsCloseCommand = value; }
        }


        private ICommand _navigateToMoreInfoPageCommand;
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                return this._navigateToMoreInfoPageCommand ?? (this._navigateToMoreInfoPageCommand = new Xamarin.Forms.Command<MoreInfoTab>((MoreInfoTab selectedTab) =>
                {
                    try
                    {
                        // Reloads only when a different tab is picked, so picking the tab already
                        // shown just closes the popup. A null selectedTab throws here and the
                        // catch logs it.
                        if (this.currentTab == null || selectedTab.TabID != this.currentTab.TabID)
                        {
                            this.LoadNMIOptionsData(selectedTab.TabID);
                            // Both fields take the chosen tab, so the secondary button now shows
                            // its caption and SecondaryTabCommand reopens it later.
                            currentTab = secondaryTab = selectedTab;
                            this.SecondaryCaption = selectedTab.TabCaption;
                            this.SecondaryClicked = true;
                        }

                        // The popup closes whether or not the content changed.
                        this.IsMoreInfoPopupVisible = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
            (_) => { return !IsBusy; }));
            }

            set { _navigateToMoreInfoPageCommand = value; }
        }


        private ICommand _assignTrackCodeCommand;
        public ICommand AssignTrackCodeCommand
        {
            get
            {
                return _assignTrackCodeCommand ?? (this._assignTrackCodeCommand = new Xamarin.Forms.Command<ServiceInvoice>((ServiceInvoice item) =>
                {
                    try
                    {
                        // Reads EngagementID from the loaded response, so this only works after
                        // LoadItemDetail has succeeded. The footer button that uses it is created
                        // only in that success path.
                        ServiceInvoiceTrackCodesPageViewModel serviceInvoiceTrackCodesPageViewModel = new ServiceInvoiceTrackCodesPageViewModel(this.LineItemDetailResponse.EngagementID, this.selectedLineItem, true);
                        this.AppNavigationService.NavigateTo(serviceInvoiceTrackCodesPageViewModel, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
            (_) => { return !IsBusy; }));
            }

            set { _assignTrackCodeCommand = value; }
        }


        private ICommand _vetoCommand;
        public ICommand VetoCommand
        {
            get
            {
                return this._vetoCommand ?? (this._vetoCommand = new Xamarin.Forms.Command<ServiceInvoice>((ServiceInvoice item) =>
                {
                    try
                    {
                        // Opens the veto page for this invoice and for the selected line's
                        // ServiceInvoiceDetailID.
                        ServiceInvoiceVetoPageViewModel serviceInvoiceVetoPageViewModel = new ServiceInvoiceVetoPageViewModel(this.serviceInvoiceID, this.selectedLineItem.ServiceInvoiceDetailID, true);
                        this.AppNavigationService.NavigateTo(serviceInvoiceVetoPageViewModel, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
            (_) => { return !IsBusy; }));
            }

            set { _vetoCommand = value; }
        }
        #endregion  Commands

        #region Load Item Details
        /// <summary>
        /// Sends one request for the selected line item. The reply arrives in a callback, and that
        /// callback does all of the view building.
        /// </summary>
        private void LoadItemDetail()
        {
            // A second call while a load is running returns at once, so overlapping requests are
            // never sent from here.
            if (this.IsBusy)
            {
                return;
            }

            this.IsBusy = true;

            ServiceInvoiceLineItemDetailsRequest itemDetailRequest = new ServiceInvoiceLineItemDetailsRequest()
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                ServiceInvoiceDetailID = this.selectedLineItem.ServiceInvoiceDetailID,
                ServiceInvoiceID = this.serviceInvoiceID,
                ServiceInvoiceTypeID = this.selectedLineItem.ServiceInvoiceTypeID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // Every command's CanExecute returns !IsBusy, so the page's commands stay disabled
            // while the request is running.
            ServiceCaller.CallHostService<ServiceInvoiceLineItemDetailsRequest, ServiceInvoiceLineItemDetailsResponse>(itemDetailRequest, "GetServiceInvoiceLineItemDetailsRequest", (ServiceInvoiceLineItemDetailsResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        this.LineItemDetailResponse = response;
                        // Edits the stored response object itself. For example, when
                        // isVisibleApproveServiceInvoice is false, a name of "Acme" with
                        // EngagementID 12 becomes "Acme (12)". When it is true the name is left
                        // unchanged.
                        this.LineItemDetailResponse.EngagementName = this.isVisibleApproveServiceInvoice ? response.EngagementName : response.EngagementName + " (" + response.EngagementID.ToString() + ")";
                        this.DateLabel = this.isVisibleApproveServiceInvoice ? CultureUtility.GetResxNameByValue("Submitted") : CultureUtility.GetResxNameByValue("Updated_Date");
                        this.LineItemTypeName = this.selectedLineItem.LineItemTypeName;
                        this.TotalAmount = this.LineItemDetailResponse.TotalAmount.FieldValue;
                        // BindItemDetail reads LineItemTypeName and LineItemDetailResponse, so
                        // both must be set before it runs.
                        this.BindItemDetail();
                        // IsBusy is cleared here, before the footer buttons are built, so the
                        // commands those buttons bind to report CanExecute as true. The finally
                        // block clears it again on every other path.
                        this.IsBusy = false;
                        this.LoadFooterButtons();
                        // Has to run after LoadFooterButtons. It first hides the footer and then
                        // shows it only if isFooterButton is true, which undoes the visible flag
                        // LoadFooterButtons sets when no buttons were added.
                        this.LoadNMIOptionsData(0);
                        // Runs last, because it reads currentTab to decide which tab the secondary
                        // caption shows.
                        this.LoadMoreInfoData();
                    }
                    else
                    {
                        // When the service reports failure, the response is shown as a message and
                        // nothing is built. The details content stays as it was.
                        this.DialogService.ShowMessage(response, "");
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    this.IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Builds the nesting ScrollView, ContentView, StackLayout, Grid. Each call creates new
        /// inner views, while the ScrollView itself is reused.
        /// </summary>
        private void BindItemDetail()
        {
            // Each control goes into the next grid row, and this counter supplies that row and
            // then moves forward.
            int currentRowNumber = 0;

            this.DetailsContent = new ContentView();
            this.DetailsContentScrollview.Content = this.DetailsContent;
            this.DetailsContentScrollview.Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style;
            this.DetailsStackLayout = new StackLayout();

            this.DetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            // Fifteen auto-height rows, one per control added below: the type label, ten field
            // labels, the total header, subtotal, tax and total. Adding a control needs another
            // RowDefinition, or it will share a row with an existing one.
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The type text comes from the selected line item, not from the service response.
            SmartContentPageLabel typeLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Type"), AutomationId = "ServiceInvoiceLineItemDetailTypeLabel", Text = this.LineItemTypeName };
            Grid.SetRow(typeLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(typeLabel);
            currentRowNumber = currentRowNumber + 1;

            // Each of these labels takes a whole field object from the response through
            // WELNEVIKData. The null-conditional means a missing response gives null data, not an
            // exception.
            WELNEVIKLabel poLineItemTitleLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.POLineItemTitle, AutomationId = "ServiceInvoiceLineItemDetailPOLineItemTitleLabel", PageType = "Detail" };
            Grid.SetRow(poLineItemTitleLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(poLineItemTitleLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel descriptionLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.Description, AutomationId = "ServiceInvoiceLineItemDetailDescriptionLabel", PageType = "Detail" };
            Grid.SetRow(descriptionLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(descriptionLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel trackCodeLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.TrackCode, AutomationId = "ServiceInvoiceLineItemDetailTrackCodeLabel", PageType = "Detail" };
            Grid.SetRow(trackCodeLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(trackCodeLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel categoryDescriptionLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.CategoryDescription, AutomationId = "ServiceInvoiceLineItemDetailCategoryDescriptionLabel", PageType = "Detail" };
            Grid.SetRow(categoryDescriptionLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(categoryDescriptionLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel rateCardIDLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.RateCardID, AutomationId = "ServiceInvoiceLineItemDetailRateCardIDLabel", PageType = "Detail" };
            Grid.SetRow(rateCardIDLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(rateCardIDLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel rateLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.Rate, AutomationId = "ServiceInvoiceLineItemDetailRateLabel", PageType = "Detail" };
            Grid.SetRow(rateLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(rateLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel unitsLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.Units, AutomationId = "ServiceInvoiceLineItemDetailUnitsLabel", PageType = "Detail" };
            Grid.SetRow(unitsLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(unitsLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel taxPercentLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.TaxPercent, AutomationId = "ServiceInvoiceLineItemDetailTaxPercentLabel", PageType = "Detail" };
            Grid.SetRow(taxPercentLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(taxPercentLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel postalCodeLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.PostalCode, AutomationId = "ServiceInvoiceLineItemDetailPostalCodeLabel", PageType = "Detail" };
            Grid.SetRow(postalCodeLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(postalCodeLabel);
            currentRowNumber = currentRowNumber + 1;

            WELNEVIKLabel unitsOfMeasureCodeLabel = new WELNEVIKLabel { WELNEVIKData = this.LineItemDetailResponse?.UnitsOfMeasure, AutomationId = "ServiceInvoiceLineItemDetailUnitsOfMeasureLabel", PageType = "Detail" };
            Grid.SetRow(unitsOfMeasureCodeLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(unitsOfMeasureCodeLabel);
            currentRowNumber = currentRowNumber + 1;

            // A section header separates the amount rows from the descriptive fields above.
            SectionHeaderWrapper totalTitleLabel = new SectionHeaderWrapper { Caption = CultureUtility.GetResxNameByValue("Total") };
            Grid.SetRow(totalTitleLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(totalTitleLabel);
            currentRowNumber = currentRowNumber + 1;

            // The amount rows show only FieldValue. The second null-conditional also covers an
            // amount field that is itself null.
            SmartContentPageLabel subTotalLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Sub_total"), AutomationId = "ServiceInvoiceLineItemDetailTypeLabel", Text = this.LineItemDetailResponse?.PreTaxSubtotal?.FieldValue };
            Grid.SetRow(subTotalLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(subTotalLabel);
            currentRowNumber = currentRowNumber + 1;

            SmartContentPageLabel taxLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Tax"), AutomationId = "ServiceInvoiceLineItemDetailTypeLabel", Text = this.LineItemDetailResponse?.TaxAmount?.FieldValue };
            Grid.SetRow(taxLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(taxLabel);
            currentRowNumber = currentRowNumber + 1;

            SmartContentPageLabel totalAmountLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Total"), AutomationId = "ServiceInvoiceLineItemDetailTypeLabel", Text = this.LineItemDetailResponse?.TotalAmount?.FieldValue };
            Grid.SetRow(totalAmountLabel, currentRowNumber);
            this.DetailsGrid.Children.Add(totalAmountLabel);
            currentRowNumber = currentRowNumber + 1;

            this.DetailsStackLayout.Children.Add(this.DetailsGrid);

            // Only now does the grid become visible inside the reused scroll view.
            // LoadNMIOptionsData then puts that scroll view into the page.
            this.DetailsContent.Content = this.DetailsStackLayout;
        }
        #endregion

        #region More Info
        /// <summary>
        /// Builds a one-entry More Info list, so the popup offers only View_History, with TabID 44
        /// passed on to LoadNMIOptionsData when chosen.
        /// </summary>
        private void LoadMoreInfoData()
        {
            this.MoreInfoOptions = new ObservableCollection<MoreInfoTab>
                                       {
                                            new MoreInfoTab
                                                { TabCaption = CultureUtility.GetResxNameByValue("View_History"), TabID = 44 }
                                       };

            // Keeps a tab chosen before this reload as the secondary tab. Otherwise the first list
            // entry is used.
            if (this.currentTab != null)
            {
                this.secondaryTab = this.currentTab;
                this.SecondaryCaption = this.secondaryTab.TabCaption;
            }
            else
            {
                this.secondaryTab = this.MoreInfoOptions.FirstOrDefault();
                // With the one-item list built above, Count is 1 here, so the caption comes from
                // that entry.
                this.SecondaryCaption = this.MoreInfoOptions.Count > 0 ? this.MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }

        /// <summary>
        /// Puts the view for the given option into the content view chosen by
        /// IsFromApprovalInvoices. A value that matches no case leaves the content unchanged but
        /// still hides the footer.
        /// </summary>
        private void LoadNMIOptionsData(int nmiOption)
        {
            // Hidden first, so only the details case can show the footer again. The history view
            // never shows it.
            this.IsFooterButtonsVisible = false;
            switch (nmiOption)
            {
                case (int)TabNMIOption.Detail:
                    if (this.IsFromApprovalInvoices)
                    {
                        // The same scroll view instance built by BindItemDetail is placed again,
                        // so returning to details does not rebuild the grid.
                        this.ApprovalDetailContentView.Content = this.DetailsContentScrollview;
                    }
                    else
                    {
                        this.DetailContentView.Content = this.DetailsContentScrollview;
                    }
                    // Shows the footer again only if LoadFooterButtons actually added buttons.
                    this.IsFooterButtonsVisible = this.isFooterButton;
                    break;

                case (int)TabNMIOption.ViewHistory:
                    // Each visit builds a new history view model for the whole invoice, not for
                    // the single line.
                    ViewModels.AdjustmentHistoryPageViewModel adjustmentHistoryPageViewModel = new ViewModels.AdjustmentHistoryPageViewModel(this.serviceInvoiceID);
                    if (this.IsFromApprovalInvoices)
                    {
                        this.ApprovalDetailContentView.Content = this.AppNavigationService.GetContentView(adjustmentHistoryPageViewModel);
                    }
                    else
                    {
                        this.DetailContentView.Content = this.AppNavigationService.GetContentView(adjustmentHistoryPageViewModel);
                    }
                    break;
            }
        }
        #endregion

        #region Footer Buttons
        /// <summary>
        /// Chooses the layout from the two link flags. Each layout has Cancel in column 0, then
        /// Assign Track Code, then Veto, and only the allowed buttons are added.
        /// </summary>
        private void LoadFooterButtons()
        {
            // Both flags are set to true up front. The last else branch clears only
            // isFooterButton, and LoadNMIOptionsData then hides the empty footer.
            this.IsFooterButtonsVisible = this.isFooterButton = true;
            this.FooterButtonsContent = new Grid { ColumnSpacing = 16, BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"] };
            this.FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;

            if (this.isEditTrackCodeLinkVisible && this.isVetoItemLinkVisible)
            {
                // Star widths 0.3, 0.4 and 0.3 split the width 30/40/30, so the middle Assign
                // Track Code button gets the widest column.
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.3, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.4, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.3, GridUnitType.Star) });

                this.SetCancelButton(0);
                this.SetAssignTrackCodeButton(1);
                this.SetVetoButton(2);
            }
            else if (this.isEditTrackCodeLinkVisible)
            {
                // Two equal columns, each half the width, for Cancel and Assign Track Code.
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                this.SetCancelButton(0);
                this.SetAssignTrackCodeButton(1);
            }
            else if (this.isVetoItemLinkVisible)
            {
                // Same two-column layout, with Veto taking the second column.
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                this.SetCancelButton(0);
                this.SetVetoButton(1);
            }
            else
            {
                // Neither link is allowed, so no columns or buttons are added.
                this.isFooterButton = false;
            }
        }

        private void SetCancelButton(int col)
        {
            // Cancel uses the inherited GoBackCommand, so it leaves the page and does not reset
            // any state here.
            var btnCancel = new Button() { Text = CultureUtility.GetResxNameByValue("Cancel"), Style = Application.Current.Resources["formPage_button"] as Style, AutomationId = "ServiceInvoiceLineItemDetailCancelButton", IsEnabled = true, Command = this.GoBackCommand };
            Grid.SetColumn(btnCancel, col);
            this.FooterButtonsContent.Children.Add(btnCancel);
        }

        private void SetAssignTrackCodeButton(int col)
        {
            // Bound to AssignTrackCodeCommand, which opens the track-code page for the loaded
            // engagement and the selected line.
            var btnAssignTrackCode = new Button() { Text = CultureUtility.GetResxNameByValue("Assign_Track_Code"), Style = Application.Current.Resources["formPage_buttonPrimary"] as Style, Command = this.AssignTrackCodeCommand, AutomationId = "ServiceInvoiceLineItemDetailAssignTrackCodeButton", IsEnabled = true };
            Grid.SetColumn(btnAssignTrackCode, col);
            this.FooterButtonsContent.Children.Add(btnAssignTrackCode);
        }

        private void SetVetoButton(int col)
        {
            // Bound to VetoCommand, which opens the veto page for this invoice line.
            var btnVeto = new Button() { Text = CultureUtility.GetResxNameByValue("Veto"), Style = Application.Current.Resources["formPage_buttonGreen"] as Style, Command = this.VetoCommand, AutomationId = "ServiceInvoiceLineItemDetailVetoButton", IsEnabled = true };
            Grid.SetColumn(btnVeto, col);
            this.FooterButtonsContent.Children.Add(btnVeto);
        }
        #endregion
    }
}
