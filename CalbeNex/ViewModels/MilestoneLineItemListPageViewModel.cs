/*
 * Loads the milestone purchase-order items of one engagement through a host service call and
 * exposes them as a bindable list. The constructor runs the first load and sets up a threshold
 * command that calls the same loader with isFromLoadMore set, while IsBusy keeps calls from
 * overlapping. Each response is merged into TempPOItemsMilestoneFieldCollection, dropping items
 * whose PurchaseOrderID text is already present, and the shown list is rebuilt from that merged
 * list. Picking an item opens the milestone details page with this view model and the engagement
 * settings.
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
    public class MilestoneLineItemListPageViewModel : BaseListViewModel
    {
        int engagementID;
        int clientID;
        /// <summary>
        /// Starts false and is set from IsAddEngagementItemsVisible in each successful response; it
        /// is passed on to the details page.
        /// </summary>
        bool isAddEngagement;
        private bool isFromApprove { get; set; }
        int requisitionTypeID;

        public MilestoneLineItemListPageViewModel(int engagementId, int clientId, bool isFromAppove = false, int reqTypeID = 0)
        {
            try
            {
                this.clientID = clientId;
                this.engagementID = engagementId;
                this.requisitionTypeID = reqTypeID;
                this.isFromApprove = isFromAppove;
                LoadEngagementLineItem();
                // Created after the first load starts; its can-execute check blocks further loads
                // while IsBusy is set.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadEngagementLineItem(true);
                },
                (_) => { return !IsBusy; });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Accumulates every item received across calls and is the source the displayed collection
        /// is rebuilt from.
        /// </summary>
        List<MilestoneItemField> _tempPOItemsMilestoneFieldCollection;
        public List<MilestoneItemField> TempPOItemsMilestoneFieldCollection
        {
            get { return _tempPOItemsMilestoneFieldCollection ?? (_tempPOItemsMilestoneFieldCollection = new List<MilestoneItemField>()); }
            set { _tempPOItemsMilestoneFieldCollection = value; }
        }

        ObservableCollection<MilestoneItemField> _mileStoneLineItemCollection;
        public ObservableCollection<MilestoneItemField> MileStoneLineItemCollection
        {
            get { return _mileStoneLineItemCollection ?? (_mileStoneLineItemCollection = new ObservableCollection<MilestoneItemField>()); }
            set
            {
                SetProperty(ref _mileStoneLineItemCollection, value);
            }
        }

        public List<UserDefinedFields> MileStoneCustomFields { get; set; }

        public ICommand ItemTresholdReachedCommand { get; set; }

        MilestoneItemField _selectedMileStoneItem;
        public MilestoneItemField SelectedMileStoneItem
        {
            get { return _selectedMileStoneItem; }
            set
            {
                SetProperty(ref _selectedMileStoneItem, value);
            }
        }

        ICommand _selectedMileStoneItemCommand;
        public ICommand SelectedMileStoneItemCommand
        {
            get
            {
                return _selectedMileStoneItemCommand ??= new Command<MilestoneItemField>((item) =>
                {
                    try
                    {
                        SelectedMileStoneItem = item;
                        // This list view model is passed on to the details page, which hands it to
                        // its line-item and add pages.
                        AppNavigationService.NavigateTo(new MilestoneDetailsPageViewModel(engagementID, isAddEngagement, SelectedMileStoneItem, isFromApprove, requisitionTypeID, clientID, this));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                });
            }
            set
            {
                _selectedMileStoneItemCommand = value;
            }
        }

        #region PrivateMethods

        #region ServiceCall

        /// <summary>
        /// Load engagement milestone POitems list
        /// </summary>
        public void LoadEngagementLineItem(bool isFromLoadMore = false)
        {
            // Returns at once while a load is in flight; IsBusy is cleared only in the early exit
            // below or in the callback's finally.
            if (IsBusy)
                return;
            IsBusy = true;

            // When the list already holds RecordCount or more items, ItemTreshold is set to -1,
            // the value used for every end-of-data case, and IsBusy is reset here because no
            // callback will run.
            if (MileStoneLineItemCollection.Any() && MileStoneLineItemCollection.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            if (MileStoneLineItemCollection.Count <= 0 || MileStoneLineItemCollection.Count < RecordCount)
            {
                // A first load resets ItemTreshold to 1; a load-more call leaves it as it is.
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                MileStoneLineItemCollection.Clear();

                EngagementMilestonePOItemsRequest EngagementMilestonePOItemsReq = new EngagementMilestonePOItemsRequest() { ClientID = clientID, EngagementID = engagementID, PageSize = 10, Offset = MileStoneLineItemCollection.Count, LoggedonUser = App.UserSession.LoggedonUser };

                ServiceCaller.CallHostService<EngagementMilestonePOItemsRequest, EngagementMilestonePOItemsResponse>(
                     EngagementMilestonePOItemsReq, "GetEngagementMilestonePOItemsRequest",
                    (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // A response whose item count equals the last RecordCount is
                                // treated as the end and nothing is merged. For example, with
                                // RecordCount 0 an empty response stops here and sets
                                // IsVisibleNoRecords, since the collection was cleared before the
                                // call; the finally still clears IsBusy.
                                if (response.POItemsMilestoneFieldCollection.Count == RecordCount)
                                {
                                    IsVisibleNoRecords = MileStoneLineItemCollection.Count == 0;
                                    ItemTreshold = -1;
                                    return;
                                }
                                foreach (MilestoneItemField item in response.POItemsMilestoneFieldCollection)
                                {
                                    if (item.PurchaseOrderID != null && !string.IsNullOrEmpty(item.PurchaseOrderID.FieldValue))
                                    {
                                        // POrderID is parsed from the field text only when it is
                                        // present; the details page uses it in its headers.
                                        item.POrderID = Convert.ToInt32(item.PurchaseOrderID.FieldValue);
                                    }
                                    if (!TempPOItemsMilestoneFieldCollection.Any(q => q.PurchaseOrderID.FieldValue == item.PurchaseOrderID.FieldValue))
                                    {
                                        TempPOItemsMilestoneFieldCollection.Add(item);
                                    }
                                }

                                MileStoneLineItemCollection = TempPOItemsMilestoneFieldCollection.ToObservableCollection();
                                this.isAddEngagement = response.IsAddEngagementItemsVisible;
                                IsVisibleNoRecords = MileStoneLineItemCollection.Count == 0;
                                // RecordCount is taken from the response after the merge, so the
                                // next call's checks compare against the count this response
                                // reported.
                                RecordCount = response.RecordCount;
                                if (MileStoneLineItemCollection.Count == 0)
                                {
                                    ItemTreshold = -1;
                                    return;
                                }
                            }
                            else
                            {
                                // A failed result is passed to the dialog service and nothing is
                                // merged.
                                DialogService.ShowMessage(response, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
        }

        #endregion


        #endregion
    }
}
