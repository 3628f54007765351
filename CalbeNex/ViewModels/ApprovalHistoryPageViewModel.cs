/*
 * Loads a record's approval history from the host service in pages of 10 and appends each page to
 * a bound collection. Loading stops once the collection holds as many items as the server-reported
 * total. The constructor stores the object identifiers and requests the first page. Later pages
 * come through the threshold command, whose can-execute check reads IsBusy. RecordCount, IsBusy,
 * ItemTreshold and IsVisibleNoRecords come from the base list view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    public class ApprovalHistoryPageViewModel : BaseListViewModel
    {
        private ObservableCollection<ApprovalItem> _approvalHistoryList;
        private bool _isHeaderVisible;

        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int OffSet { get; set; }
        
        public ObservableCollection<ApprovalItem> ApprovalHistoryList
        {
            // Created on first read, so the Any and Count checks in the loader never see null.
            get => _approvalHistoryList ?? (_approvalHistoryList = new ObservableCollection<ApprovalItem>());
            set => SetProperty(ref _approvalHistoryList, value);
        }
        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            set => SetProperty(ref _isHeaderVisible, value);
        }
        public ICommand ItemTresholdReachedCommand { get; set; }

        public ApprovalHistoryPageViewModel(int objectID, int objectpkid)
        {
            try
            {
                ObjectID = objectID;
                ObjectPKID = objectpkid;   
                IsVisibleNoRecords = false;
                IsHeaderVisible = false;
                // Runs before the command is assigned, so the first page is requested as soon as
                // the view model is built.
                LoadApprovalHistory(false);
                ItemTresholdReachedCommand = new Command(
                    (obj) =>
                    {
                        LoadApprovalHistory(true);
                    },
                    (arg) =>
                    {
                        return !IsBusy;
                    }
                );
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        
        private void LoadApprovalHistory(bool isFromLoadMore = false)
        {
            IsBusy = true;
            
            // A non-empty list that has reached the reported total means everything is loaded. For
            // example, with RecordCount 25 and 25 items held, no request is sent and ItemTreshold
            // becomes -1.
            if (ApprovalHistoryList.Any() && ApprovalHistoryList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
                    
            if (ApprovalHistoryList.Count <= 0 || ApprovalHistoryList.Count < RecordCount)
            {
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1; 
                }

                // The offset is the number of items already held, so with 20 items the request
                // asks for the next 10 starting at offset 20.
                var apporovalHistoryRequest = new ApprovalHistoryRequest
                {
                    ObjectID = ObjectID,
                    ObjectPKID = ObjectPKID,
                    OffSet = ApprovalHistoryList.Count,
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                 
                ServiceCaller.CallHostService<ApprovalHistoryRequest, ApprovalHistoryResponse>(apporovalHistoryRequest, "GetApprovalHistoryRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            foreach (var item in response.ApprovalItems)
                            {
                                ApprovalHistoryList.Add(item);
                            }
                        }
                        else
                            DialogService.ShowMessage(response);
                      
                        // RecordCount is updated only from a successful reply.
                        if (response.ResultSuccess)
                        {
                            // The total drives the early-return check on the next load.
                            // IsVisibleNoRecords turns on only when the server reports zero
                            // records.
                            RecordCount = response.RecordCount;
                            IsVisibleNoRecords = response.RecordCount == 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        // Cleared in finally so that a failed reply, or an exception while adding
                        // items, still lets a later load run.
                        IsBusy = false;
                    }
                });
            }  
        }
    }
}
