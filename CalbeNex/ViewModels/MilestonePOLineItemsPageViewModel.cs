/*
 * Lists the line items of a milestone's purchase order in pages of ten and opens a detail view
 * model for a tapped item. The constructor stores the engagement, client, requisition type and
 * parent list view model, loads the first page, and then wires ItemTresholdReachedCommand to
 * request further pages. Each reply is merged into a temporary collection keyed by line item ID
 * and copied into the bound collection. IsBusy blocks overlapping requests and is also the
 * CanExecute condition of both commands. The stored values are passed on unchanged to each detail
 * view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class MilestonePOLineItemsPageViewModel : BaseListViewModel
    {
        private int engagementID;
        private bool isAddEngagement;
        /// <summary>
        /// Supplies the purchase order ID for each request and the remaining PO amount handed to
        /// the detail page.
        /// </summary>
        private MilestoneItemField milestoneItem;
        private bool isFromApprove;
        private int requisitionTypeID;
        private int clientID;
        /// <summary>
        /// Parent list view model, passed through to each detail view model; it may be null.
        /// </summary>
        private MilestoneLineItemListPageViewModel milestoneLineItemListPageVM;
        private ObservableCollection<MilestoneLineItemField> _milestonePOLineItemCollection;
        public ObservableCollection<MilestoneLineItemField> MilestonePOLineItemCollection
        {
            get { return _milestonePOLineItemCollection ?? (_milestonePOLineItemCollection = new ObservableCollection<MilestoneLineItemField>()); }
            set { SetProperty(ref _milestonePOLineItemCollection, value, "MilestonePOLineItemCollection"); }
        }

        private ObservableCollection<MilestoneLineItemField> _tempMilestonePOLineItemCollection;
        public ObservableCollection<MilestoneLineItemField> TempMilestonePOLineItemCollection
        {
            get { return _tempMilestonePOLineItemCollection ?? (_tempMilestonePOLineItemCollection = new ObservableCollection<MilestoneLineItemField>()); }
            set { _tempMilestonePOLineItemCollection = value; }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MilestonePOLineItemsPageViewModel"/> class.
        /// </summary>
        /// <param name="milestone">The milestone.</param>
        public MilestonePOLineItemsPageViewModel(int engagementID, 
            bool isAddEngagement, MilestoneItemField milestone,
            bool isFromApprove = false, int reqTypeID = 0, 
            int clientID = 0,
            MilestoneLineItemListPageViewModel milestoneLineItemListPageViewModel= null)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Line_Items", false);
                this.engagementID = engagementID;
                this.isAddEngagement = isAddEngagement;
                milestoneItem = milestone;
                this.isFromApprove = isFromApprove;
                this.requisitionTypeID = reqTypeID;
                this.clientID = clientID;
                this.milestoneLineItemListPageVM = milestoneLineItemListPageViewModel;
                // The first load runs with isFromLoadMore false, so it sets ItemTreshold to 1; the
                // command created next passes true and leaves the threshold as it is.
                LoadEngagementPOLineItem();
                ItemTresholdReachedCommand = new Command(obj => { LoadEngagementPOLineItem(true); }, _ => !IsBusy);
            }
            catch (Exception ex)
            {
                // Add to log file
                LoggerService.LogException(ex, true);
            }
        }

        private ICommand _detailPageCommand;
        public ICommand DetailPageCommand
        {
            get
            {
                // Created on first access and then reused; it receives the tapped
                // MilestoneLineItemField and builds the detail view model from it together with
                // this page's stored values.
                return _detailPageCommand ?? (_detailPageCommand = new Command<MilestoneLineItemField>(item =>
                {
                    try
                    {
                        // The remaining PO amount is converted to text before it is handed over.
                        AppNavigationService.NavigateTo(new MilestonePOLineItemDetailPageViewModel(item, isAddEngagement, engagementID, (Convert.ToString(this.milestoneItem.POAmountRemainingcalculation)),this.isFromApprove, requisitionTypeID, clientID, this.milestoneLineItemListPageVM));
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }, _ => !IsBusy));
            }
            set => _detailPageCommand = value;
        }

        /// <summary>
        /// Example: with RecordCount 12 and 10 items shown, the request uses offset 10 and fetches
        /// the last two; once the count reaches 12, the next call returns early and sets
        /// ItemTreshold to -1, so no more pages are requested.
        /// </summary>
        private void LoadEngagementPOLineItem(bool isFromLoadMore = false)
        {
            // Returns without doing any work while a request is pending; IsBusy is cleared in the
            // early-return branch or in the callback's finally block.
            if (IsBusy)
                return;
            IsBusy = true;

            if (MilestonePOLineItemCollection.Any() && MilestonePOLineItemCollection.Count >= RecordCount)
            {
                IsBusy = false;
                // Disable further trigger of LoadMore Event
                ItemTreshold = -1;
                return;
            }
            // Always true when reached, since the check above only lets through an empty list or
            // one shorter than RecordCount.
            if (MilestonePOLineItemCollection.Count <= 0 || MilestonePOLineItemCollection.Count < RecordCount)
            {
                // Show loading footer indicator - in case this method called from LoadMore
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                // Offset is the number of items already held, so each page starts where the last
                // one ended.
                var request = new EngagementMilestonePOLineItemsRequest
                {
                    PurchaseOrderID = milestoneItem.POrderID,
                    EngagementID = engagementID,
                    ClientID = clientID,
                    PageSize = 10,
                    Offset = MilestonePOLineItemCollection.Count,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService(request, "GetEngagementMilestonePOLineItemsRequest", (EngagementMilestonePOLineItemsResponse response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            foreach (var item in response.POLineItemsMilestoneFieldCollection)
                            {
                                // Copies the line item ID text into the integer POLItemOrderId; a
                                // non-numeric value makes Convert.ToInt32 throw, which the catch
                                // below logs while finally still clears IsBusy.
                                if ((item.PurchaseOrderLineItemID != null) && !string.IsNullOrEmpty(item.PurchaseOrderLineItemID.FieldValue)) {
                                    item.POLItemOrderId = Convert.ToInt32(item.PurchaseOrderLineItemID.FieldValue); 
                                }
                                // Comparing the actual collection not with the existing one - putting it in temp collection
                                if (!TempMilestonePOLineItemCollection.Any(q => q.PurchaseOrderLineItemID.FieldValue == item.PurchaseOrderLineItemID.FieldValue))
                                {
                                    TempMilestonePOLineItemCollection.Add(item);
                                }
                            }
                            // Assigns a fresh copy of the accumulated items, so the bound property
                            // changes on every successful reply.
                            MilestonePOLineItemCollection = TempMilestonePOLineItemCollection.ToObservableCollection();
                            // RecordCount holds the server's total and is checked on the next
                            // load.
                            RecordCount = response.RecordCount;
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
                        }
                        // Deciding whether NoRecordFoundImage shoould appear or not
                        IsVisibleNoRecords = MilestonePOLineItemCollection.Count == 0;
                        // This line and the empty-state flag above also run for failed replies, so
                        // a failed first load shows the empty state and turns off load-more.
                        if (MilestonePOLineItemCollection.Count == 0)
                            ItemTreshold = -1;
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
    }
}
