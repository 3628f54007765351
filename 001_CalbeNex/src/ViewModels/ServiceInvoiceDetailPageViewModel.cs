using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Service Invoice Detail Page View Model (ServiceInvoiceDetailPage); opened from the view and
    /// approve service invoice lists and from an adjustment's invoice document.
    /// </summary>
    public class ServiceInvoiceDetailPageViewModel : BaseDetailViewModel
    {
        #region Constructor

        /// <summary>
        /// From the approve list the approval row is passed; from the view list or an adjustment
        /// the invoice activity row is passed instead.
        /// </summary>
        public ServiceInvoiceDetailPageViewModel(string serviceInvoiceID, string primaryManager, bool isFromApproval, ServiceInvoice approveServiceInvoice = null, ServiceInvoiceActivityRes serviceInvoiceActivity = null)
        {
            try
            {
                ServiceInvoiceID = serviceInvoiceID;
                PrimaryManager = primaryManager;
                IsFromApproval = isFromApproval;
                ApproveServiceInvoice = approveServiceInvoice;
                ServiceInvoiceActivity = serviceInvoiceActivity;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Service_Invoice");
                PrimaryCaption = CultureUtility.GetResxNameByValue("Details");
                SecondaryCaption = CultureUtility.GetResxNameByValue("Attachments");
                // The secondary tab shows the invoice's attachments until another more-info tab is
                // chosen.
                secondaryTab = new MoreInfoTab { TabCaption = SecondaryCaption, TabID = (int)DetailNeedMoreInfoType.Attachments };
                PrimaryTabCommand = new Command((obj) =>
                {
                    SecondaryClicked = false;
                    DetailContentView = detailsContent;
                }, _ => !IsBusy);
                SecondaryTabCommand = new Command((obj) =>
                {
                    SecondaryClicked = true;
                    LoadTab(secondaryTab.TabID);
                }, _ => !IsBusy);
                MoreTabsOpenCommand = new Command((obj) => IsMoreInfoPopupVisible = true, _ => !IsBusy);
                MoreTabsCloseCommand = new Command((obj) => IsMoreInfoPopupVisible = false, _ => !IsBusy);
                NavigateToMoreInfoPageCommand = new Command<MoreInfoTab>((selectedTab) =>
                {
                    try
                    {
                        secondaryTab = selectedTab;
                        SecondaryCaption = selectedTab.TabCaption;
                        SecondaryClicked = true;
                        IsMoreInfoPopupVisible = false;
                        LoadTab(selectedTab.TabID);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy);
                LoadServiceInvoiceDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Fields

        private MoreInfoTab secondaryTab;
        private ContentView detailsContent;

        #endregion

        #region Properties

        public string ServiceInvoiceID { get; set; }

        public string PrimaryManager { get; set; }

        public bool IsFromApproval { get; set; }

        public ServiceInvoice ApproveServiceInvoice { get; set; }

        public ServiceInvoiceActivityRes ServiceInvoiceActivity { get; set; }

        public ServiceInvoiceDetailsResponse ServiceInvoiceDetails { get; set; }

        public ICommand PrimaryTabCommand { get; set; }

        public ICommand SecondaryTabCommand { get; set; }

        public ICommand MoreTabsOpenCommand { get; set; }

        public ICommand MoreTabsCloseCommand { get; set; }

        public ICommand NavigateToMoreInfoPageCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the invoice's details; the client is the activity row's when one was passed, else
        /// the signed-in user's.
        /// </summary>
        private void LoadServiceInvoiceDetails()
        {
            IsBusy = true;
            ServiceCaller.CallHostService<ServiceInvoiceDetailsRequest, ServiceInvoiceDetailsResponse>(
                new ServiceInvoiceDetailsRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ServiceInvoiceID = Convert.ToInt32(ServiceInvoiceID),
                    ClientID = ServiceInvoiceActivity != null && ServiceInvoiceActivity.ClientID > 0 ? ServiceInvoiceActivity.ClientID : App.UserSession.CurrentUserInfo.ClientID
                },
                "GetServiceInvoiceDetailsRequest",
                (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            ServiceInvoiceDetails = response;
                            BindDetails();
                            LoadMoreInfoOptions();
                            DetailContentView = detailsContent;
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
        /// Builds the Details tab: the invoice's header fields and its totals.
        /// </summary>
        private void BindDetails()
        {
            var grid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            var rows = new List<View>
            {
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Engagement"), AutomationId = "ServiceInvoiceDetailEngagementLabel", Text = ServiceInvoiceDetails.EngagementName },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider"), AutomationId = "ServiceInvoiceDetailServiceProviderLabel", Text = ServiceInvoiceDetails.ServiceProviderName },
                new WELNEVIKLabel { WELNEVIKData = ServiceInvoiceDetails.ServiceInvoiceNumber, AutomationId = "ServiceInvoiceDetailServiceInvoiceNumberLabel", PageType = "Detail" },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("PO_Number"), AutomationId = "ServiceInvoiceDetailPurchaseOrderLabel", Text = ServiceInvoiceDetails.PurchaseOrderName },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Amount"), AutomationId = "ServiceInvoiceDetailPOAmountLabel", Text = ServiceInvoiceDetails.POAmount },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Submitted"), AutomationId = "ServiceInvoiceDetailSubmittedLabel", Text = ServiceInvoiceDetails.SubmittedDate },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Business_Unit"), AutomationId = "ServiceInvoiceDetailBusinessUnitLabel", Text = ServiceInvoiceDetails.BusinessUnit },
                new SectionHeaderWrapper { Caption = CultureUtility.GetResxNameByValue("Total") },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Sub_total"), AutomationId = "ServiceInvoiceDetailLineTotalLabel", Text = ServiceInvoiceDetails.LineTotal },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Tax"), AutomationId = "ServiceInvoiceDetailTaxLabel", Text = ServiceInvoiceDetails.TaxTotalAmount },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Veto"), AutomationId = "ServiceInvoiceDetailVetoLabel", Text = ServiceInvoiceDetails.TotalVetoAmount },
                new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Approved_Amount"), AutomationId = "ServiceInvoiceDetailApprovedLabel", Text = ServiceInvoiceDetails.TotalApprovedAmount }
            };
            foreach (var row in rows)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid.SetRow(row, grid.RowDefinitions.Count - 1);
                grid.Children.Add(row);
            }
            detailsContent = new ContentView { Content = new ScrollView { Content = grid, Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style } };
        }

        /// <summary>
        /// One more-info tab for each invoice type the response shows, then the attachments and,
        /// from the approve list, the approval steps and history of the approval row.
        /// </summary>
        private void LoadMoreInfoOptions()
        {
            var options = new ObservableCollection<MoreInfoTab>();
            if (ServiceInvoiceDetails.IsTimeServiceInvoiceTypeVisible) options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Time"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoiceTypeTime });
            if (ServiceInvoiceDetails.IsFixedServiceInvoiceTypeVisible) options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Fixed"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoiceTypeFixed });
            if (ServiceInvoiceDetails.IsMaterialServiceInvoiceTypeVisible) options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Material"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoiceTypeMaterials });
            if (ServiceInvoiceDetails.IsTaskServiceInvoiceTypeVisible) options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Tasks"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoiceTypeTask });
            if (ServiceInvoiceDetails.IsExpenseServiceInvoiceTypeVisible) options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Expenses"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoiceTypeExpenses });
            options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = (int)DetailNeedMoreInfoType.Attachments });
            if (ApproveServiceInvoice != null)
            {
                // The enum has no service invoice steps member; the steps tab borrows RequisitionSteps.
                options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Approvals"), TabID = (int)DetailNeedMoreInfoType.RequisitionSteps });
                options.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Approval_History"), TabID = (int)DetailNeedMoreInfoType.ApprovalHistory });
            }
            MoreInfoOptions = options;
        }

        /// <summary>
        /// Shows the content of a more-info tab in the page's detail area.
        /// </summary>
        private void LoadTab(int tabID)
        {
            switch (tabID)
            {
                case (int)DetailNeedMoreInfoType.ServiceInvoiceTypeTime:
                    DetailContentView = LineItemTypeView(ServiceInvoiceDetails.TimeSerivceInvoiceDetailList, "Time");
                    break;
                case (int)DetailNeedMoreInfoType.ServiceInvoiceTypeFixed:
                    DetailContentView = LineItemTypeView(ServiceInvoiceDetails.FixedSerivceInvoiceDetailList, "Fixed");
                    break;
                case (int)DetailNeedMoreInfoType.ServiceInvoiceTypeMaterials:
                    DetailContentView = LineItemTypeView(ServiceInvoiceDetails.MaterialSerivceInvoiceDetailList, "Material");
                    break;
                case (int)DetailNeedMoreInfoType.ServiceInvoiceTypeTask:
                    DetailContentView = LineItemTypeView(ServiceInvoiceDetails.TasksSerivceInvoiceDetailList, "Tasks");
                    break;
                case (int)DetailNeedMoreInfoType.ServiceInvoiceTypeExpenses:
                    DetailContentView = LineItemTypeView(ServiceInvoiceDetails.ExpensesSerivceInvoiceDetailList, "Expenses");
                    break;
                case (int)DetailNeedMoreInfoType.Attachments:
                    DetailContentView = AppNavigationService.GetContentView(new ServiceInvoiceAttachementsPageViewModel(Convert.ToInt32(ServiceInvoiceID)));
                    break;
                case (int)DetailNeedMoreInfoType.RequisitionSteps:
                    DetailContentView = AppNavigationService.GetContentView(new ServicesInvoiceApprovalStepPageViewModel(ApproveServiceInvoice));
                    break;
                case (int)DetailNeedMoreInfoType.ApprovalHistory:
                    DetailContentView = AppNavigationService.GetContentView(new ServicesInvoiceApprovalHistoryPageViewModel(ApproveServiceInvoice));
                    break;
            }
        }

        private ContentView LineItemTypeView(List<LineItem> lineItems, string lineItemTypeName)
        {
            return AppNavigationService.GetContentView(new SerivceInvoiceTypeListPageViewModel(ServiceInvoiceDetails, lineItems, CultureUtility.GetResxNameByValue("Total"), CultureUtility.GetResxNameByValue("Sub_total"),
                lineItemTypeName, PrimaryManager, ServiceInvoiceID, IsFromApproval, IsFromApproval));
        }

        #endregion
    }
}
