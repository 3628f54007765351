/*
 * Shows a project's track codes as a paged, filterable list and routes to the add, filter and
 * assign pages. LoadTrackCode fetches pages of ten from the host service, using the current list
 * length as the offset. It merges the results into TempTrackCodeList without duplicate IDs and
 * republishes them as TrackCodeList. RecordCount from the response and ItemTreshold decide when
 * paging stops. The filter criteria live in one FilterTrackCodePageViewModel, and ApplyCommand
 * turns them into a fresh load from offset zero. The add and assign view models replace both lists
 * and call LoadTrackCode again after a successful change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
namespace CalbeNex.ViewModels
{
    public class TrackCodePageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Set once in the constructor. ProjectID and the assign permission go into every list
        /// request and to the add page; IsEditModeTimesheet decides whether tapping a code opens
        /// the assign page.
        /// </summary>
        int ProjectID;
        bool HasAssignTrackcodePermission;
        bool IsEditModeTimesheet;
        /// <summary>
        /// Passed to the add and assign view models so they can find the detail page to refresh
        /// after a change.
        /// </summary>
        public CalbeNex.Common.Enums.Module ModuleType;

        private bool _hasAddTrackcodePermission = false;
        public bool HasAddTrackcodePermission
        {
            get { return _hasAddTrackcodePermission; }
            set { SetProperty(ref _hasAddTrackcodePermission, value, "HasAddTrackcodePermission"); }
        }

        /// <summary>
        /// Starts the first load immediately. Without add permission the search button's column
        /// span goes from 1 to 15. The threshold command loads the next page and cannot execute
        /// while IsBusy is set.
        /// </summary>
        public TrackCodePageViewModel(int projectID, bool hasAssignTrackcodePermission, bool hasAddTrackcodePermissionValue, bool isEditModeTimesheet = true)
        {
            ProjectID = projectID;
            IsEditModeTimesheet = isEditModeTimesheet;
            HasAssignTrackcodePermission = hasAssignTrackcodePermission;
            HasAddTrackcodePermission = hasAddTrackcodePermissionValue;
            LoadTrackCode();
            if (!this.HasAddTrackcodePermission)
            {
                this.SearchButtonColSpan = 15;
            }

            ItemTresholdReachedCommand = new Command((obj) =>
            {
                this.LoadTrackCode(true);
            }, (_) => !IsBusy);
        }

        private int _searchButtonColSpan = 1;
        public int SearchButtonColSpan
        {
            get { return _searchButtonColSpan; }
            set
            {
                SetProperty(ref _searchButtonColSpan, value, nameof(SearchButtonColSpan));
            }
        }
        ObservableCollection<UnAssignedTrackCode> _trackCodeList;
        public ObservableCollection<UnAssignedTrackCode> TrackCodeList
        {
            // Created empty on first read, so the Count and Any checks in LoadTrackCode never see
            // null.
            get { return _trackCodeList = _trackCodeList ?? new ObservableCollection<UnAssignedTrackCode>(); }
            set { SetProperty(ref _trackCodeList, value, nameof(TrackCodeList)); }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Accumulates every unique code fetched so far; TrackCodeList is rebuilt from it after
        /// each page.
        /// </summary>
        List<UnAssignedTrackCode> _tempTrackCodeList;
        public List<UnAssignedTrackCode> TempTrackCodeList
        {
            get { return _tempTrackCodeList = _tempTrackCodeList ?? new List<UnAssignedTrackCode>(); }
            set
            {
                _tempTrackCodeList = value;
            }
        }

        FilterTrackCodePageViewModel _filterTrackCodeVM;
        public FilterTrackCodePageViewModel FilterTrackCodeVM
        {
            get { return _filterTrackCodeVM = _filterTrackCodeVM ?? new FilterTrackCodePageViewModel(); }
            set
            {
                // A null assignment is ignored, so the filter page and LoadTrackCode always read
                // an existing instance.
                if (value != null)
                {
                    SetProperty(ref _filterTrackCodeVM, value, nameof(FilterTrackCodeVM));
                }
            }
        }

        Command _addTrackCodeCommand;
        public Command AddTrackCodeCommand
        {
            get
            {
                return _addTrackCodeCommand ?? (_addTrackCodeCommand = new Command(() =>
                {
                    try
                    {
                        // The add page gets the project, assign permission and module so it can
                        // send its request and refresh this list afterwards.
                        AppNavigationService.NavigateTo(new AddTrackCodePageViewModel(this.ProjectID, this.HasAssignTrackcodePermission, ModuleType));
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set { _addTrackCodeCommand = value; }
        }

        Command _searchTrackCodeCommand;
        public Command SearchTrackCodeCommand
        {
            get
            {
                return _searchTrackCodeCommand ?? (_searchTrackCodeCommand = new Command(() =>
                {
                    try
                    {
                        // Navigates to the filter page with the retained filter view model, so
                        // earlier criteria are still filled in.
                        AppNavigationService.NavigateTo(this, FilterTrackCodeVM);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set { _searchTrackCodeCommand = value; }
        }

        ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((obj) =>
                {
                    try
                    {
                        // Replaces the criteria with a fresh filter view model; the list is not
                        // reloaded until ApplyCommand runs.
                        FilterTrackCodeVM = new FilterTrackCodePageViewModel();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _resetCommand = value;
            }
        }

        ICommand _applyCommand;
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((obj) =>
                {
                    try
                    {
                        // Both steps must happen before loading. The flag makes the request start
                        // at offset 0 and discards the old temporary list. The emptied list keeps
                        // the early return for a fully loaded list from firing.
                        this.IsFromFilter = true;
                        TrackCodeList = new ObservableCollection<UnAssignedTrackCode>();
                        this.LoadTrackCode();
                        AppNavigationService.GoBack();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _applyCommand = value;
            }
        }

        ICommand _detailPageCommand;
        public ICommand DetailPageCommand
        {
            get
            {
                return _detailPageCommand ?? (_detailPageCommand = new Xamarin.Forms.Command<UnAssignedTrackCode>((UnAssignedTrackCode trackCodeSelected) =>
                {
                    // Runs on the main thread; the selected code is handed on to the assign page.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            this.AssginedUnassginedTrack(trackCodeSelected);

                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    });
                }));
            }
            set { _detailPageCommand = value; }
        }

        /// <summary>
        /// Returns at once while busy. Paths that never reach the service callback clear IsBusy
        /// themselves; otherwise the callback's finally clears it.
        /// </summary>
        public void LoadTrackCode(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                // All records are loaded, so ItemTreshold -1 ends paging. Example: RecordCount 25
                // with 25 items listed sends no request.
                if (TrackCodeList.Any() && TrackCodeList.Count == this.RecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                // With an empty list the first page is fetched even before any response has set
                // RecordCount. A load that is not from scrolling sets ItemTreshold to 1 so paging
                // can resume.
                if (TrackCodeList.Count <= 0 || TrackCodeList.Count < this.RecordCount)
                {
                    if (!isFromLoadMore)
                    {
                        ItemTreshold = 1;
                    }

                    // Example: RecordCount 25 with 20 items listed requests offset 20 and size 10.
                    // The server returns 5, the list reaches 25, and the next call stops at the
                    // check above.
                    FilterUnAssignedTrackCodesRequest filterTrackCodeRequest = new FilterUnAssignedTrackCodesRequest()
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PageSize = 10,
                        ProjectID = ProjectID,
                        IsUnassginedFilter = this.HasAssignTrackcodePermission,
                        OffSet = this.IsFromFilter ? 0 : TrackCodeList.Count,
                    };

                    // With the offset already fixed at 0, the old accumulated codes are dropped so
                    // filtered results are not merged with earlier ones. The flag is cleared so
                    // later pages use the list length again.
                    if (IsFromFilter)
                    {
                        TempTrackCodeList = new List<UnAssignedTrackCode>();
                        IsFromFilter = false;
                    }

                    // The filter's TrackCodeName fills the request's TrackCode and the filter's
                    // Name fills TrackCodeName; empty values leave those request fields unset.
                    if (!string.IsNullOrEmpty(FilterTrackCodeVM.TrackCodeName))
                    {
                        filterTrackCodeRequest.TrackCode = FilterTrackCodeVM.TrackCodeName;
                    }

                    if (!string.IsNullOrEmpty(FilterTrackCodeVM.Name))
                    {
                        filterTrackCodeRequest.TrackCodeName = FilterTrackCodeVM.Name;
                    }

                    // The status filter is sent only when Status has text other than the select
                    // placeholder; the request then carries the item's Value, false or true.
                    if (FilterTrackCodeVM.SelectedStatus != null && !string.IsNullOrEmpty(FilterTrackCodeVM.Status) && FilterTrackCodeVM.Status != CultureUtility.GetResxNameByValue("SelectWithDots"))
                    {
                        filterTrackCodeRequest.TrackCodeAssigned = FilterTrackCodeVM.SelectedStatus.Value;
                    }

                    filterTrackCodeRequest.SortColumnName = FilterTrackCodeVM.SortBy;
                    filterTrackCodeRequest.IsSortInAscendingOrder = FilterTrackCodeVM.IsSortInAscendingOrder;
                    // For the assigned column, matched case-insensitively, the order flag is
                    // inverted. Choosing ascending sends IsSortInAscendingOrder as false, and
                    // descending sends true.
                    if (!string.IsNullOrEmpty(FilterTrackCodeVM.SortBy) && FilterTrackCodeVM.SortBy.ToLower() == "assigned")
                    {
                        filterTrackCodeRequest.IsSortInAscendingOrder = !filterTrackCodeRequest.IsSortInAscendingOrder;
                    }

                    ServiceCaller.CallHostService<FilterUnAssignedTrackCodesRequest, UnAssignedTrackCodesToProjectResponse>(filterTrackCodeRequest,
                        "FilterUnAssignedTrackCodesToProjectRequest", (UnAssignedTrackCodesToProjectResponse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // A zero RecordCount shows the no-records state and sets
                                // ItemTreshold to -1. Returning here still runs the finally block
                                // that clears IsBusy.
                                RecordCount = response.RecordCount;
                                this.IsVisibleNoRecords = RecordCount == 0;
                                if (response.RecordCount == 0)
                                {
                                    ItemTreshold = -1;
                                    return;
                                }

                                // Codes are merged by TrackCodeID, so a page that overlaps earlier
                                // results adds only new IDs. TrackCodeList's length, and so the
                                // next offset, counts unique codes.
                                foreach (var track in response.UnAssignedTrackCodes)
                                {
                                    if (!TempTrackCodeList.Any(p => p.TrackCodeID == track.TrackCodeID))
                                    {
                                        TempTrackCodeList.Add(track);
                                    }
                                }

                                TrackCodeList = TempTrackCodeList.ToObservableCollection();
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                            this.IsVisibleNoRecords = RecordCount == 0;
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the assign or unassign page for the tapped code only in edit mode; otherwise the
        /// tap does nothing.
        /// </summary>
        private void AssginedUnassginedTrack(UnAssignedTrackCode trackCodeSelected)
        {
            if (this.IsEditModeTimesheet)
            {
                AppNavigationService.NavigateTo(new AssginedUnAssginedTrackCodePageViewModel(trackCodeSelected, this.ProjectID, this.ModuleType));
            }
        }
    }
}
