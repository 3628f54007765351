/*
 * Shows a paged list of the workers in an engagement, fetched from the host service ten at a time.
 * The constructor reads two permission flags for the requisition type and then runs the first
 * LoadList; ItemTresholdReachedCommand loads later pages, each offset by the number of workers
 * already held. Each response is merged into TempEngagmenetWorkerObj, skipping workers whose ID is
 * already there, and the bound list is rebuilt from it. The response handler copies the permission
 * flags onto every row, so the flags have to be set before the first load.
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
    public class EngagementWorkerPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// List of workers in the engagement.
        /// </summary>
        ObservableCollection<WorkerInfo> _engagmenetWorkerObj;
        public ObservableCollection<WorkerInfo> EngagmenetWorkerObj
        {
            get { return _engagmenetWorkerObj ?? (_engagmenetWorkerObj = new ObservableCollection<WorkerInfo>()); }
            set { SetProperty(ref _engagmenetWorkerObj, value, nameof(EngagmenetWorkerObj)); }
        }

        /// <summary>
        /// Temp list of workers in the engagement.
        /// </summary>
        ObservableCollection<WorkerInfo> _tempEngagmenetWorkerObj;
        public ObservableCollection<WorkerInfo> TempEngagmenetWorkerObj
        {
            get { return _tempEngagmenetWorkerObj ?? (_tempEngagmenetWorkerObj = new ObservableCollection<WorkerInfo>()); }
            // The setter assigns the field directly and raises no change notification.
            set { _tempEngagmenetWorkerObj = value; }
        }

        int engagementID;
        int clientID;

        /// <summary>
        /// Defaults to 0 when the constructor gets no requisition type, and is passed to both
        /// permission checks.
        /// </summary>
        int requisitionTypeID;

        bool _isWorkerRateVisible;
        public bool IsWorkerRateVisible
        {
            get
            {
                return _isWorkerRateVisible;
            }

            set
            {
                SetProperty(ref _isWorkerRateVisible, value, nameof(IsWorkerRateVisible));
            }
        }

        bool _isWorkerNameVisible;
        public bool IsWorkerNameVisible
        {
            get
            {
                return _isWorkerNameVisible;
            }

            set
            {
                SetProperty(ref _isWorkerNameVisible, value, nameof(IsWorkerNameVisible));
            }
        }

        /// <summary>
        /// Viewmodel EngagementWorkerPageViewModel.
        /// </summary>
        public EngagementWorkerPageViewModel(int engagementId, int clientId, int reqTypeId = 0)
        {
            try
            {
                engagementID = engagementId;
                clientID = clientId;

                requisitionTypeID = reqTypeId;
                // Both checks run before LoadList because the response handler reads these flags
                // for every row.
                IsWorkerRateVisible = PermissionCheck.HasPermission("evvalor.com/vms/engagement/hideworkerrates", requisitionTypeID, (int)Common.Enums.Module.Engagements);
                IsWorkerNameVisible = PermissionCheck.HasPermission("evvalor.com/vms/engagement/hideworkernames", requisitionTypeID, (int)Common.Enums.Module.Engagements);

                LoadList();

                ItemTresholdReachedCommand = new Command(obj => LoadList(true), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Method to load the engagement worker list.
        /// </summary>
        /// <param name="isFromLoadMore">bool trigger for load on demand.</param>
        void LoadList(bool isFromLoadMore = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Loading stops once at least RecordCount workers are held, and ItemTreshold -1
            // disables further threshold loads. For example, 15 held with RecordCount 15 ends
            // here.
            if (EngagmenetWorkerObj.Any() && EngagmenetWorkerObj.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // Past the check above, the list is either empty or shorter than RecordCount, so this
            // branch always runs.
            if (EngagmenetWorkerObj.Count <= 0 || (EngagmenetWorkerObj.Count < RecordCount))
            {
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // Each call builds a new request whose Offset is the number of workers held. With
                // 10 held, the next call asks from offset 10.
                GetEngagementWorkerRequest request = new GetEngagementWorkerRequest
                {
                    ClientID = clientID,
                    EngagementID = engagementID,
                    PageSize = 10,
                    Offset = EngagmenetWorkerObj.Count,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                ServiceCaller.CallHostService<GetEngagementWorkerRequest, GetEngagementWorkerResponse>(request, nameof(GetEngagementWorkerRequest), response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            foreach (var item in response.EngagementWorker)
                            {
                                // Each name part is used only if its field is marked visible, and
                                // the two parts are joined by one space. A hidden last name
                                // therefore leaves a trailing space, and two hidden parts give a
                                // single space.
                                item.Workername = (item.SelectedWorkersFirstName.IsVisible ? item.SelectedWorkersFirstName.FieldValue :  string.Empty) + " " + (item.SelectWorkerLastName.IsVisible ? item.SelectWorkerLastName.FieldValue : string.Empty);
                                // The row flag is set to the inverse of the page flag.
                                item.IsWorkerRateVisible = !IsWorkerRateVisible;
                                // When the name flag is false, the display name is empty, while
                                // Workername still holds the built name.
                                item.WorkerDisplayName = IsWorkerNameVisible ? item.Workername : string.Empty;

                                // Rows whose SelectedWorkersID is already held are skipped, so an
                                // overlapping page adds no duplicates.
                                if (!TempEngagmenetWorkerObj.Any(q => q.SelectedWorkersID == item.SelectedWorkersID))
                                {
                                    TempEngagmenetWorkerObj.Add(item);
                                }
                            }

                            EngagmenetWorkerObj = TempEngagmenetWorkerObj.ToObservableCollection();
                            IsVisibleNoRecords = EngagmenetWorkerObj.Count == 0;
                            RecordCount = response.RecordCount;

                            if (EngagmenetWorkerObj.Count == 0)
                            {
                                ItemTreshold = -1;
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
                        // IsBusy is cleared after any outcome, so later loads are not blocked.
                        IsBusy = false;
                    }
                });
            }
        }
    }

    public class EngSupplierChangeRequestDetailSummaryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// This class adds no state or behavior to BaseViewModel.
        /// </summary>
        public EngSupplierChangeRequestDetailSummaryPageViewModel()
        {
        }
    }
}
