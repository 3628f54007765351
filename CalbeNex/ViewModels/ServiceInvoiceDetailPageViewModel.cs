/*
 * Shows one service invoice. After the constructor wires its commands it loads the invoice's
 * details, builds the Details tab from them and lists the more-info tabs the response allows. The
 * secondary tab and the more-info popup swap DetailContentView to line-item lists, attachments or,
 * from the approve list, the approval steps and history. Opened from the approve list with its
 * row, a footer adds Approve and Decline: both build approveOrDecline with the list page view
 * model's helper and send it through that view model, and closing the result popup returns to a
 * refreshed list once the invoice has gone through. The fields approveOrDecline and isBackToList
 * carry state between the commands and the result callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
            // Any failure while wiring the commands or starting the load is logged instead of
            // thrown.
            try
            {
                // These values are stored before LoadServiceInvoiceDetails at the end, which reads
                // ServiceInvoiceID, ServiceInvoiceActivity, IsFromApproval and
                // ApproveServiceInvoice.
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
                // Shows the Details content built by BindDetails, and clears SecondaryClicked to
                // mark the primary tab as the selected one.
                PrimaryTabCommand = new Command((obj) =>
                {
                    SecondaryClicked = false;
                    DetailContentView = detailsContent;
                }, _ => !IsBusy);
                // Reopens whatever secondaryTab holds: the attachments at first, or the tab last
                // picked from the more-info popup.
                SecondaryTabCommand = new Command((obj) =>
                {
                    SecondaryClicked = true;
                    LoadTab(secondaryTab.TabID);
                }, _ => !IsBusy);
                MoreTabsOpenCommand = new Command((obj) => IsMoreInfoPopupVisible = true, _ => !IsBusy);
                MoreTabsCloseCommand = new Command((obj) => IsMoreInfoPopupVisible = false, _ => !IsBusy);
                // The picked tab becomes the secondary tab, caption included, so later taps on the
                // secondary tab reopen it.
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
                // This command has no can-execute check. It builds the approval object from the
                // approve list's row and sends it at once, using Btn_Approve as the result popup's
                // header key.
                ApproveCommand = new Command((obj) =>
                {
                    try
                    {
                        approveOrDecline = ApproveServiceInoivceListPageViewModel.GetApproveOrDeclineServiceInvoice(ApproveServiceInvoice, ApprovalActionType.Approve);
                        CallApproveDeclineServices("Btn_Approve");
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
                // Decline first asks its reason in the decline popup; the request is sent from
                // DeclineProcessPopupCommand.
                DeclineCommand = new Command((obj) =>
                {
                    try
                    {
                        // Builds the same approval object as Approve, with the Decline action.
                        approveOrDecline = ApproveServiceInoivceListPageViewModel.GetApproveOrDeclineServiceInvoice(ApproveServiceInvoice, ApprovalActionType.Decline);
                        // A single reason row, keyed by the invoice ID and titled as "ID ..
                        // EngagementName"; an invoice 57 for engagement Alpha reads "57 .. Alpha".
                        DeclineReasons = new ObservableCollection<DeclineReason>
                        {
                            new DeclineReason { PkID = approveOrDecline.ServiceInvoiceID, Title = $"{approveOrDecline.ServiceInvoiceID} .. {approveOrDecline.EngagementName}", ReasonText = CultureUtility.GetResxNameByValue("Select_Reason") }
                        };
                        IsApprovePopupVisible = true;
                        // A new decline popup is placed in the shared popup view each time, wired
                        // to send through DeclineProcessPopupCommand and to close through
                        // CloseActionPopupCommand.
                        ApprovePopOverConentview.Content = new TelnotraDeclinePopup(false) { DeclineReasons = DeclineReasons, DeclineProccessCommand = DeclineProcessPopupCommand, CloseActionPopupCommand = CloseActionPopupCommand };
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
                // Relies on DeclineCommand having set approveOrDecline and DeclineReasons. It
                // copies the note typed into the one reason row and then sends.
                DeclineProcessPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        approveOrDecline.Note = DeclineReasons[0].Note;
                        CallApproveDeclineServices("Btn_Decline");
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy);
                CloseActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        IsApprovePopupVisible = false;
                        // Replacing the content with an empty view clears the previous popup out
                        // of the shared popup view.
                        ApprovePopOverConentview.Content = new ContentView();
                        // After a decision was taken, the approve list is shown again and reloaded.
                        if (isBackToList)
                        {
                            AppNavigationService.GoBack();
                            // The approve list is looked up by its registered key and refiltered
                            // with IsFromFilter and IsReloadRequired set first, so it reloads
                            // after GoBack.
                            var approveServiceInvoiceList = AppNavigationService.GetPageViewModel("approveserviceinoivcelist") as ApproveServiceInoivceListPageViewModel;
                            approveServiceInvoiceList.IsFromFilter = true;
                            approveServiceInvoiceList.IsReloadRequired = true;
                            approveServiceInvoiceList.FilterApproveServiceInvoice();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy);
                // The load starts last, so every command exists before its callback can build the
                // footer.
                LoadServiceInvoiceDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The tab the secondary tab button opens; the constructor starts it on Attachments.
        /// </summary>
        private MoreInfoTab secondaryTab;
        /// <summary>
        /// The Details tab content. BindDetails builds it after a successful load, and
        /// PrimaryTabCommand shows it.
        /// </summary>
        private ContentView detailsContent;
        /// <summary>
        /// The pending decision, built by ApproveCommand or DeclineCommand and read by
        /// DeclineProcessPopupCommand and CallApproveDeclineServices.
        /// </summary>
        private ApproveOrDeclineOrNMIServiceInvoice approveOrDecline;
        /// <summary>
        /// Set from the decision result and read when the result popup closes, to decide whether to
        /// return to the approve list.
        /// </summary>
        private bool isBackToList;
        private Grid _footerButtonsContent;
        /// <summary>
        /// Created up front so the commands can set its Content without a null check.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();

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

        public ICommand ApproveCommand { get; set; }

        public ICommand DeclineCommand { get; set; }

        public ICommand DeclineProcessPopupCommand { get; set; }

        public ICommand CloseActionPopupCommand { get; set; }

        public Grid FooterButtonsContent
        {
            // Created empty on first read. LoadFooterButtons replaces it with the button grid.
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set => SetProperty(ref _footerButtonsContent, value);
        }

        public ContentView ApprovePopOverConentview
        {
            get => _approvePopOverConentview;
            set => SetProperty(ref _approvePopOverConentview, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the invoice's details; the client is the activity row's when one was passed, else
        /// the signed-in user's.
        /// </summary>
        private void LoadServiceInvoiceDetails()
        {
            // Marks the page busy until the callback's finally, which blocks the IsBusy-gated
            // commands during the load.
            IsBusy = true;
            // ServiceInvoiceID is text and is converted here, so "1234" becomes 1234. ClientID
            // uses the activity row's client only when a row was passed with a client above 0; a
            // row with client 0 falls back to the signed-in user's client.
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
                            // BindDetails must run before detailsContent is shown, since it
                            // creates that content.
                            BindDetails();
                            LoadMoreInfoOptions();
                            DetailContentView = detailsContent;
                            // The footer appears only when opened from the approve list with its
                            // row, because both decision commands read that row.
                            if (IsFromApproval && ApproveServiceInvoice != null)
                            {
                                LoadFooterButtons();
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
        /// Builds the Details tab: the invoice's header fields and its totals.
        /// </summary>
        private void BindDetails()
        {
            // Padding and row spacing are zero so the label rows sit flush against each other.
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
            // Each view gets its own auto-height row in list order. The new row's index is the row
            // count minus one, so the twelve views fill rows 0 to 11.
            foreach (var row in rows)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid.SetRow(row, grid.RowDefinitions.Count - 1);
                grid.Children.Add(row);
            }
            // The grid is wrapped in a ScrollView styled from the app resources, so a long detail
            // list scrolls.
            detailsContent = new ContentView { Content = new ScrollView { Content = grid, Style = Application.Current.Resources["modalPanelPage_scrollView"] as Style } };
        }

        /// <summary>
        /// One more-info tab for each invoice type the response shows, then the attachments and,
        /// from the approve list, the approval steps and history of the approval row.
        /// </summary>
        private void LoadMoreInfoOptions()
        {
            // The tabs follow this order. For example, an invoice showing Time and Expenses gives
            // Time, Expenses and Attachments, plus Approvals and Approval_History from the approve
            // list: five tabs instead of three.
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
            // The options list is replaced whole, not merged with an earlier one.
            MoreInfoOptions = options;
        }

        /// <summary>
        /// Shows the content of a more-info tab in the page's detail area.
        /// </summary>
        private void LoadTab(int tabID)
        {
            // An ID with no case here leaves the current content unchanged.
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
                    // A new attachments view model is built on every visit, so the list is fetched
                    // again each time.
                    DetailContentView = AppNavigationService.GetContentView(new ServiceInvoiceAttachementsPageViewModel(Convert.ToInt32(ServiceInvoiceID)));
                    break;
                case (int)DetailNeedMoreInfoType.RequisitionSteps:
                    // Both approval views are built from the approve list's row, which only exists
                    // when the page came from that list.
                    DetailContentView = AppNavigationService.GetContentView(new ServicesInvoiceApprovalStepPageViewModel(ApproveServiceInvoice));
                    break;
                case (int)DetailNeedMoreInfoType.ApprovalHistory:
                    DetailContentView = AppNavigationService.GetContentView(new ServicesInvoiceApprovalHistoryPageViewModel(ApproveServiceInvoice));
                    break;
            }
        }

        /// <summary>
        /// From the approve list the footer offers Cancel, Decline and Approve, as an expense's
        /// detail does in approval mode.
        /// </summary>
        private void LoadFooterButtons()
        {
            // One auto-height row holds the buttons side by side, 16 apart.
            FooterButtonsContent = new Grid { ColumnSpacing = 16, HorizontalOptions = LayoutOptions.FillAndExpand };
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var buttons = new List<Button>
            {
                new Button { Text = CultureUtility.GetResxNameByValue("Cancel"), Style = (Style)Application.Current.Resources["formPage_button"], Command = new Command(() => AppNavigationService.GoBack()), AutomationId = "ServiceInvoiceDetailCancelButton" },
                new Button { Text = CultureUtility.GetResxNameByValue("Btn_Decline"), Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"], Command = DeclineCommand, AutomationId = "ServiceInvoiceDetailDeclineButton" },
                new Button { Text = CultureUtility.GetResxNameByValue("Btn_Approve"), Style = (Style)Application.Current.Resources["formPage_buttonPrimary"], Command = ApproveCommand, AutomationId = "ServiceInvoiceDetailApproveButton" }
            };
            // Each button's column is the child count before it is added, so Cancel, Decline and
            // Approve land in columns 0, 1 and 2.
            foreach (var button in buttons)
            {
                Grid.SetColumn(button, FooterButtonsContent.Children.Count);
                FooterButtonsContent.Children.Add(button);
            }
            IsFooterButtonsVisible = true;
        }

        /// <summary>
        /// Sends the decision through the approve list's own call, marked as taken on the detail
        /// page, and shows its result in the page's popup.
        /// </summary>
        private void CallApproveDeclineServices(string title)
        {
            // The decision goes through the approve list's view model, looked up by the same key
            // that CloseActionPopupCommand uses.
            var approveServiceInvoiceList = AppNavigationService.GetPageViewModel("approveserviceinoivcelist") as ApproveServiceInoivceListPageViewModel;
            // The action type is passed as its integer value, and the single pending decision is
            // wrapped in a one-item list.
            approveServiceInvoiceList.CallApproveDeclineServices(new List<ApproveOrDeclineOrNMIServiceInvoice> { approveOrDecline }, Convert.ToInt32(approveOrDecline.SelectedActionType), (response) =>
            {
                // The header comes from the key passed in, Btn_Approve or Btn_Decline, and closing
                // the popup runs CloseActionPopupCommand.
                var popup = new TelnotraApprovalPopup(false) { HeaderCaption = CultureUtility.GetResxNameByValue(title), CloseActionPopupCommand = CloseActionPopupCommand };
                IsApprovePopupVisible = true;
                ApprovePopOverConentview.Content = popup;
                // As on the list: with nothing succeeded, the service's messages are the errors.
                if (response.SuccessInvoices.Count == 0 && response.ResultMessages.Count > 0)
                {
                    // Each service message becomes an error row. The return leaves isBackToList as
                    // it was, false unless an earlier decision set it.
                    popup.ErrorMessages = response.ResultMessages.Select(message => new MessageApprove { Title = message.Message.ToString(), IsSuccess = false }).ToList();
                    return;
                }
                // True only when this invoice is among the successes and not among the failures.
                // With invoice 57 in SuccessInvoices and absent from FailedInvoices it is true,
                // and closing the popup returns to the list.
                isBackToList = response.SuccessInvoices.Any(item => item.ServiceInvoiceID == approveOrDecline.ServiceInvoiceID) && !response.FailedInvoices.Any(item => item.ServiceInvoiceID == approveOrDecline.ServiceInvoiceID);
                // The one result row shows success or failure from that same flag and is titled
                // like the decline reason row.
                popup.SuccessMessages = new List<MessageApprove> { new MessageApprove { PkID = approveOrDecline.ServiceInvoiceID.ToString(), Title = $"{approveOrDecline.ServiceInvoiceID} .. {approveOrDecline.EngagementName}", IsSuccess = isBackToList } };
            }, true);
        }

        private ContentView LineItemTypeView(List<LineItem> lineItems, string lineItemTypeName)
        {
            // Builds the list of one invoice type's line items, with the Total and Sub_total
            // captions localized and the type name passed as given.
            return AppNavigationService.GetContentView(new SerivceInvoiceTypeListPageViewModel(ServiceInvoiceDetails, lineItems, CultureUtility.GetResxNameByValue("Total"), CultureUtility.GetResxNameByValue("Sub_total"),
                lineItemTypeName, PrimaryManager, ServiceInvoiceID, IsFromApproval, IsFromApproval));
        }

        #endregion
    }
}
