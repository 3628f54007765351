/*
 * Shows the service-invoice totals for one engagement and hosts the paged invoice list as a
 * secondary tab. The constructor stores the engagement, client and naming context, then requests
 * one page at offset 0. On success the response is kept in a field, BindServiceInvoiceData builds
 * a grid of seven amount labels inside a reusable scroll view, tab 0 puts that view into the
 * detail area, the "Invoices" tab is registered and an empty footer grid is built. Choosing tab 48
 * creates a new list view model from the same context and shows its content view. IsBusy guards
 * the summary request, so a call made while one is pending sends nothing.
 */
#region ~~~~~~~~~~~~~~~~~~~~ Name Spaces ~~~~~~~~~~~~~~~~~~~~
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
#endregion

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// Summary tab for service invoices: amount labels, plus a secondary tab (ID 48) that hosts the
    /// paged invoice list.
    /// </summary>
    public class ViewServiceInvoicePageViewModel : BaseDetailWithTabViewModel
    {
        #region ~~~~~~~~~~~~~~~~~~~~ Members ~~~~~~~~~~~~~~~~~~~~
        /// <summary>
        /// True only when the current user has a permission matrix and that matrix allows service
        /// invoices. A null matrix gives false.
        /// </summary>
        bool isDetailSectionVisible;
        string divisionName;
        string engagementName;
        int clientID;
        int engagementID;
        string customerManager;
        int reqTypeID;
        /// <summary>
        /// Holds the last successful summary response. It stays null until the first success
        /// callback, which is why BindServiceInvoiceData reads it with null-conditional access.
        /// </summary>
        ServiceInvoiceActivitListResponse serviceInvoiceListResponse;
        #endregion

        #region ~~~~~~~~~~~~~~~~~~~~ Constructor ~~~~~~~~~~~~~~~~~~~~

        /// <summary>
        /// reqTypeId is only a fallback requisition type. When the session's selected requisition
        /// type has a non-empty value, that value is used instead, both here and for the list tab.
        /// </summary>
        public ViewServiceInvoicePageViewModel(int engagementID, int clientID,string customerManager, string divisionName = "", string engagementName = "", int reqTypeId = 0)
        {
            try
            {
                // The header text is looked up from resources by key.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Service_Invoices");
                isDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ServiceInvoiceAllowed ? true : false;
                this.divisionName = divisionName;
                this.engagementName = engagementName;
                this.clientID = clientID;
                this.engagementID = engagementID;
                this.customerManager = customerManager;
                this.reqTypeID = reqTypeId;
                // Only one summary page is requested, at offset 0. The totals come from the
                // response header fields, not from its invoice rows.
                GetServiceInvoiceData();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the view model is still returned,
                // possibly with only some fields set.
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region ~~~~~~~~~~~~~~~~~~~~ Properties ~~~~~~~~~~~~~~~~~~~~

        ContentView _detailsContent;
        /// <summary>
        /// The view placed inside the summary scroll view. Each bind replaces it with a new
        /// instance.
        /// </summary>
        public ContentView DetailsContent
        {
            get
            {
                return _detailsContent;
            }
            set
            {
                SetProperty(ref _detailsContent, value, nameof(DetailsContent));
            }
        }

        StackLayout _detailsStackLayout;
        public StackLayout DetailsStackLayout
        {
            get
            {
                return _detailsStackLayout;
            }
            set
            {
                SetProperty(ref _detailsStackLayout, value, nameof(DetailsStackLayout));
            }
        }

        ScrollView _detailsContentScrollview;
        public ScrollView DetailsContentScrollview
        {
            get
            {
                // Created lazily on first read and kept afterwards. Every bind and every return to
                // tab 0 therefore uses the same scroll view.
                return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView());
            }
            set
            {
                // A null assignment is ignored, so a scroll view that already exists is never
                // dropped by a binding that clears it.
                if (!Equals(value, null))
                {
                    SetProperty(ref _detailsContentScrollview, value, nameof(DetailsContentScrollview));
                }
            }
        }

        Grid _detailsGrid;
        public Grid DetailsGrid
        {
            get
            {
                return _detailsGrid;
            }
            set
            {
                SetProperty(ref _detailsGrid, value, nameof(DetailsGrid));
            }
        }

        Grid _footerButtonsContent;
        public Grid FooterButtonsContent
        {
            get
            {
                // Lazily created so bindings never see null. LoadFooterButtons replaces it with a
                // fresh grid on each successful load.
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value, nameof(FooterButtonsContent));
            }
        }

        /// <summary>
        /// Null until tab 48 is first chosen, and replaced on every later visit to that tab.
        /// </summary>
        ViewServiceInvoiceListPageViewModel _viewServiceInvoiceListPageVM;
        public ViewServiceInvoiceListPageViewModel ViewServiceInvoiceListPageVM
        {
            get
            {
                return _viewServiceInvoiceListPageVM;
            }
            set
            {
                SetProperty(ref _viewServiceInvoiceListPageVM, value, nameof(ViewServiceInvoiceListPageVM));
            }
        }

        #endregion

        #region ~~~~~~~~~~~~~~~~~~~~ Methods ~~~~~~~~~~~~~~~~~~~~

        /// <summary>
        /// Get the service invoice summary data
        /// </summary>
        private void GetServiceInvoiceData()
        {
            // A call made while IsBusy is set returns at once. It is not queued, so the later
            // request is simply lost.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // The summary always asks for the first page of 10. Only the response's total fields
            // are used here. The requisition type is parsed from the session value when present,
            // for example "5" gives 5. With no session selection it falls back to the
            // constructor's reqTypeId, which defaults to 0.
            ServiceInvoiceActivitListRequest request = new ServiceInvoiceActivitListRequest
            {
                Offset = 0,
                PageSize = 10,
                EngagementID = engagementID,
                ClientID = clientID,
                RequisitionTypeID = (App.UserSession.SelectedRequisionType != null) && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value) ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value) : reqTypeID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // A failed result shows the response in a dialog and leaves any earlier summary, tabs
            // and footer as they were.
            ServiceCaller.CallHostService<ServiceInvoiceActivitListRequest, ServiceInvoiceActivitListResponse>(request, "ServiceInvoiceActivitListRequest", r =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The response is stored before binding, because BindServiceInvoiceData
                        // reads it through this field.
                        serviceInvoiceListResponse = r;
                        BindServiceInvoiceData();
                        // Tab 0 places the summary scroll view built just above into the detail
                        // area, so it must run after binding.
                        LoadNMIOptionsData(0);
                        LoadMoreInfoData();
                        LoadFooterButtons();
                    }
                    else
                    {
                        DialogService.ShowMessage(r as ResponseBase);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs on success, on a failure result and on an exception thrown while
                    // binding, so the summary can be requested again.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Builds seven auto-height rows, one per summary amount. Adding a label needs a matching
        /// RowDefinition, otherwise Grid.SetRow points past the defined rows.
        /// </summary>
        private void BindServiceInvoiceData()
        {
            // Row index for the next label. It runs from 0 to 6 across the seven labels.
            var gridRow = 0;
            DetailsContent = new ContentView();
            // The same scroll view instance is reused across reloads, and only its content is
            // replaced.
            DetailsContentScrollview.Content = DetailsContent;
            // The scroll view's style comes from the application resource dictionary under this
            // key.
            DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            DetailsStackLayout = new StackLayout();

            // Zero padding and zero row spacing stack the auto-height rows with no gaps, so each
            // label's own layout sets the spacing.
            DetailsGrid = new Grid() { Padding = new Thickness(0), RowSpacing = 0 };
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Each label takes one total from the response. If the response is null, the label
            // receives null data. The AutomationId values give UI automation stable handles for
            // each row.
            WELNEVIKLabel lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.Invoiced, AutomationId = "ServiceInvoiceSummaryInvoicedLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            DetailsGrid.Children.Add(lbl);
            gridRow++;

            lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.Approved, AutomationId = "ServiceInvoiceSummaryApprovedLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            DetailsGrid.Children.Add(lbl);
            gridRow++;

            lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.AmountPendingaproval, AutomationId = "ServiceInvoiceSummaryAmountPendingAprovalLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            DetailsGrid.Children.Add(lbl);
            gridRow++;

            lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.Availableinvoice, AutomationId = "ServiceInvoiceSummaryAvailableinvoiceLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            DetailsGrid.Children.Add(lbl);
            gridRow++;

            lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.AmountRejected, AutomationId = "ServiceInvoiceSummaryCategoryAmountRejectedLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            DetailsGrid.Children.Add(lbl);
            gridRow++;

            lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.ApproveExpanse, AutomationId = "ServiceInvoiceSummaryApproveExpanseLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            DetailsGrid.Children.Add(lbl);
            gridRow++;

            lbl = new WELNEVIKLabel { WELNEVIKData = serviceInvoiceListResponse?.ExpenseCap, AutomationId = "ServiceInvoiceSummaryExpenseCapLabel", PageType = "Detail" };
            Grid.SetRow(lbl, gridRow);
            // The last row does not increment gridRow. The count of 7 matches the seven labels.
            DetailsGrid.Children.Add(lbl);

            // The scroll view already points at DetailsContent, so setting DetailsContent's
            // content here is enough to show the new grid.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
        }

        private void LoadMoreInfoData()
        {
            // The options list is rebuilt on every successful load with a single "Invoices" tab.
            // Its TabID of 48 must match the case in LoadNMIOptionsData that builds the list view.
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>() {
                new MoreInfoTab(){ TabCaption = CultureUtility.GetResxNameByValue("Invoices"), TabID = 48 }
            };

            // If a tab was already selected, it is kept across reloads; otherwise the first option
            // is used.
            if (currentTab != null)
            {
                // A tab selected earlier stays selected, and its caption is shown again after a
                // reload.
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                // Guarded for an empty options list, although the list built above always holds
                // one tab.
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }

        /// <summary>
        /// Maps a tab ID to the view shown in DetailContentView. The summary callback calls it with
        /// 0. IDs other than 0 and 48 change no content and leave the footer hidden.
        /// </summary>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            // Footer buttons are visible only on the summary tab (0); every other option leaves
            // them hidden.
            IsFooterButtonsVisible = false;
            switch (nmiOption)
            {
                case 0:
                    // Shows the shared scroll view, so switching back to the summary does not
                    // rebuild the grid.
                    DetailContentView.Content = DetailsContentScrollview;
                    IsFooterButtonsVisible = true;
                    break;

                case 48:

                    // A new list view model is built on each visit to tab 48, so the list reloads
                    // and any filter applied earlier is lost.
                    ViewServiceInvoiceListPageVM = new ViewServiceInvoiceListPageViewModel(engagementID, clientID, customerManager, divisionName, engagementName, (App.UserSession.SelectedRequisionType != null) && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value) ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value) : reqTypeID);
                    // The navigation service returns the content view for the new list view model.
                    // That list view model has already started loading its first page in its own
                    // constructor.
                    DetailContentView.Content = AppNavigationService.GetContentView(ViewServiceInvoiceListPageVM);
                    break;
            }
        }

        /// <summary>
        /// The success callback calls this after LoadNMIOptionsData(0), so the footer visibility
        /// flag set here is the last one that callback writes.
        /// </summary>
        private void LoadFooterButtons()
        {
            // Each call builds a new footer grid with one auto-height row and 16 units of column
            // spacing. No buttons are added to it.
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;
            // The footer grid is built with no buttons and stays hidden until tab 0 is shown.
            IsFooterButtonsVisible = false;
        }

        #endregion
    }
}
