/*
 * Shows a paged list of an engagement's track codes and lets the user narrow it through a filter
 * page. The constructor runs the first LoadList, and ItemTresholdReachedCommand calls
 * LoadList(true) for each later page, ten rows at a time, with the offset taken from the number of
 * rows already held. Rows from each response are gathered in TempEngagmenetTrackCodeObj and then
 * pushed into EngagmenetTrackCodeObj. ApplyCommand validates the date ranges, sets IsFromFilter,
 * empties the list and reloads from offset zero using the values in FilterEngagementTrackCodeVM,
 * which SearchTrackCodeCommand opens and ResetCommand replaces. IsBusy blocks overlapping loads
 * and is cleared once a response has been handled.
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
    public class EngagementTrackCodePageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Kept as a field so a paging call after a filtered load reuses the filter values; filter values are
        /// only set on the request when IsFromFilter is true.
        /// </summary>
        GetEngagementTrackCodeRequest loadTrackCodeRequest;

        /// <summary>
        /// Track codes fetched from the server.
        /// </summary>
        ObservableCollection<TrackCodeList> _engagmenetTrackCodeObj;
        /// <summary>
        /// The getter creates an empty collection on first read, so LoadList can call Count and Any
        /// before any response has arrived.
        /// </summary>
        public ObservableCollection<TrackCodeList> EngagmenetTrackCodeObj
        {
            get { return _engagmenetTrackCodeObj ?? (_engagmenetTrackCodeObj = new ObservableCollection<TrackCodeList>()); }
            set { SetProperty(ref _engagmenetTrackCodeObj, value, nameof(EngagmenetTrackCodeObj)); }
        }

        /// <summary>
        /// Temp Track code fetched from the server.
        /// </summary>
        ObservableCollection<TrackCodeList> _tempengagmenetTrackCodeObj;
        /// <summary>
        /// Accumulates the rows received across pages, and the bound list is rebuilt from it after
        /// each successful response. A filtered load replaces it with an empty collection, so
        /// earlier rows are not mixed with filtered ones.
        /// </summary>
        public ObservableCollection<TrackCodeList> TempEngagmenetTrackCodeObj
        {
            get { return _tempengagmenetTrackCodeObj ?? (_tempengagmenetTrackCodeObj = new ObservableCollection<TrackCodeList>()); }
            set
            {
                SetProperty(ref _tempengagmenetTrackCodeObj, value, nameof(TempEngagmenetTrackCodeObj));
            }
        }

        int clientID;
        int engagementID;

        FilterEngagementTrackCodePageViewModel _filterEngagementTrackCodeVM;
        public FilterEngagementTrackCodePageViewModel FilterEngagementTrackCodeVM
        {
            get { return _filterEngagementTrackCodeVM ?? (_filterEngagementTrackCodeVM = new FilterEngagementTrackCodePageViewModel()); }
            set
            {
                // A null assignment is ignored, so the current filter values stay in place.
                if (value != null)
                    SetProperty(ref _filterEngagementTrackCodeVM, value, nameof(FilterEngagementTrackCodeVM));
            }
        }

        /// <summary>
        /// Constructor for viewmodel EngagementTrackCodePageViewModel.
        /// </summary>
        /// <param name="engagementID"></param>
        /// <param name="clientID"></param>
        public EngagementTrackCodePageViewModel(int engagementID, int clientID)
        {
            try
            {
                this.clientID = clientID;
                this.engagementID = engagementID;
                // The first load runs before the paging command exists. It passes isFromLoadMore
                // as false, which sets ItemTreshold to 1.
                LoadList();

                // Each threshold hit asks for the next page. CanExecute is false while a request
                // is in flight, and LoadList checks IsBusy again on its own.
                ItemTresholdReachedCommand = new Command(obj => LoadList(true), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        ICommand _searchTrackCodeCommand;
        public ICommand SearchTrackCodeCommand
        {
            get
            {
                return _searchTrackCodeCommand ?? (_searchTrackCodeCommand = new Command(() =>
                {
                    try
                    {
                        // The same filter instance is handed to the filter page, so the values
                        // edited there are the ones ApplyCommand and LoadList later read.
                        AppNavigationService.NavigateTo(this, FilterEngagementTrackCodeVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _searchTrackCodeCommand = value;
            }
        }

        ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                {
                    try
                    {
                        // A new instance drops every filter value and rebuilds both dropdown
                        // lists. It does not reload the track code list or change IsFromFilter.
                        FilterEngagementTrackCodeVM = new FilterEngagementTrackCodePageViewModel();
                    } catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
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
                return _applyCommand ?? (_applyCommand = new Command(() =>
                {
                    try
                    {
                        string errorMessage = string.Empty;
                        // Only the two date ranges are checked. On failure the message from
                        // ValidateMaxMin is shown and the filter page stays open.
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            // IsFromFilter makes LoadList build a fresh request that carries the
                            // filter values and starts at offset 0.
                            IsFromFilter = true;
                            // The list must be emptied first. Otherwise a full list, with Count
                            // equal to RecordCount, would hit the early return in LoadList and the
                            // filter would never be sent.
                            EngagmenetTrackCodeObj = new ObservableCollection<TrackCodeList>();
                            LoadList();
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(errorMessage, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _applyCommand = value;
            }
        }

        /// <summary>
        /// Method to load the TrackCode.
        /// </summary>
        /// <param name="isFromLoadMore">bool trigger for load on demand.</param>
        void LoadList(bool isFromLoadMore = false)
        {
            // A call made while another load is in flight is dropped, so threshold events cannot
            // start overlapping requests or append the same page twice.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // All rows the server reported have been received, so ItemTreshold -1 stops further
            // threshold loads. For example, 30 rows held with RecordCount 30 ends here. The Any()
            // check keeps an empty list with RecordCount 0 from stopping here.
            if (EngagmenetTrackCodeObj.Any() && EngagmenetTrackCodeObj.Count == RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // A fetch happens when the list is empty, when it is still short of RecordCount, or
            // when a filter was just applied.
            if (EngagmenetTrackCodeObj.Count <= 0 || (EngagmenetTrackCodeObj.Count < RecordCount) || IsFromFilter)
            {
                // Only a fresh load re-arms the threshold; a load-more call leaves ItemTreshold as
                // it was.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // A paging call reuses the stored request. A filtered load, or the first load,
                // builds a new request with page size 10 for this client and engagement.
                loadTrackCodeRequest = (!IsFromFilter && loadTrackCodeRequest != null) ? loadTrackCodeRequest : new GetEngagementTrackCodeRequest
                {
                    ClientID = clientID,
                    EngagementID = engagementID,
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                // The filter values go onto the request here, and the accumulated rows are
                // discarded so the filtered results start from nothing.
                if (IsFromFilter)
                {
                    TempEngagmenetTrackCodeObj = new ObservableCollection<TrackCodeList>();
                    // Each date string is converted by GetDateValueInEnglish, and .Date drops any
                    // time of day.
                    loadTrackCodeRequest.MaxStartEffectiveDt = CultureUtility.GetDateValueInEnglish(FilterEngagementTrackCodeVM.SelectedStartMaxDate).Date;
                    loadTrackCodeRequest.MinStartEffectiveDt = CultureUtility.GetDateValueInEnglish(FilterEngagementTrackCodeVM.SelectedStartMinDate).Date;
                    loadTrackCodeRequest.MaxEndEffectiveDt = CultureUtility.GetDateValueInEnglish(FilterEngagementTrackCodeVM.SelectedEndMaxDate).Date;
                    loadTrackCodeRequest.MinEndEffectiveDt = CultureUtility.GetDateValueInEnglish(FilterEngagementTrackCodeVM.SelectedEndMinDate).Date;
                    loadTrackCodeRequest.IsSortInAscendingOrder = FilterEngagementTrackCodeVM.IsSortInAscendingOrder;
                    loadTrackCodeRequest.SortColumnName = FilterEngagementTrackCodeVM.SortBy != null ? FilterEngagementTrackCodeVM.SortBy : string.Empty;
                    loadTrackCodeRequest.TrackCode = FilterEngagementTrackCodeVM.SelectedTrackCode;
                    loadTrackCodeRequest.TrackCodeName = FilterEngagementTrackCodeVM.SelectedTrackCodeName;
                    // An empty ID is sent as 0; any other value is parsed, so "42" is sent as 42.
                    loadTrackCodeRequest.TrackCodeID = string.IsNullOrEmpty(FilterEngagementTrackCodeVM.SelectedTrackCodeID) ? 0 : Convert.ToInt32(FilterEngagementTrackCodeVM.SelectedTrackCodeID);
                    // Active and Assigned send the selected item's Value ("Default", "Yes" or
                    // "No") only when a selection exists and the display text isn't the empty
                    // string; otherwise an empty string is sent. Clearing sets the selection to
                    // null, and that null check alone makes the empty string go out.
                    loadTrackCodeRequest.Active = ((FilterEngagementTrackCodeVM.Active != string.Empty) && (FilterEngagementTrackCodeVM.SelectedCatogory != null)) ? FilterEngagementTrackCodeVM.SelectedCatogory.Value : string.Empty;
                    loadTrackCodeRequest.Assigned = ((FilterEngagementTrackCodeVM.Assgined != string.Empty) && (FilterEngagementTrackCodeVM.SelectedUOM != null)) ? FilterEngagementTrackCodeVM.SelectedUOM.Value : string.Empty;
                    loadTrackCodeRequest.Offset = 0;
                }
                else
                {
                    // The offset equals the number of rows already held. With 20 rows held, the
                    // next request starts at offset 20 and asks for ten more.
                    loadTrackCodeRequest.Offset = EngagmenetTrackCodeObj.Count;
                }

                ServiceCaller.CallHostService<GetEngagementTrackCodeRequest, GetEngagementTrackCodeResponse>(loadTrackCodeRequest, nameof(GetEngagementTrackCodeRequest), response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            foreach (var item in response.TrackCodeList)
                            {
                                // Codes and names pass through HandleSpecialCharacters before they
                                // are shown.
                                item.TrackCode = EntryTextValidation.HandleSpecialCharacters(item.TrackCode);
                                item.TrackCodeName = EntryTextValidation.HandleSpecialCharacters(item.TrackCodeName);
                                // Only an Active value of exactly "Yes" shows the localized Yes;
                                // any other value, null included, shows the localized No.
                                item.IsActive = item.Active == "Yes" ? CultureUtility.GetResxNameByValue("Yes") : CultureUtility.GetResxNameByValue("No");
                                TempEngagmenetTrackCodeObj.Add(item);
                            }

                            // The bound list is reassigned through its setter from the accumulated
                            // rows, rather than being appended to item by item.
                            EngagmenetTrackCodeObj = TempEngagmenetTrackCodeObj.ToObservableCollection();
                            // RecordCount holds the server's total, which the early-exit check at
                            // the top of LoadList compares against.
                            RecordCount = response.RecordCount;
                            IsVisibleNoRecords = EngagmenetTrackCodeObj.Count == 0;
                            // Once IsFromFilter is cleared, the next threshold load pages onward
                            // from the held count instead of starting over. After a failed
                            // response the flag stays set.
                            IsFromFilter = false;

                            // When no rows came back at all, further threshold loads are stopped.
                            if (EngagmenetTrackCodeObj.Count == 0)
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
                        // IsBusy is cleared after success, failure or an exception, so a bad
                        // response never leaves later loads blocked.
                        IsBusy = false;
                    }
                });
            }
            else
            {
                // No fetch was needed, so the busy flag taken above is released.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Method for validating the Filter Request
        /// </summary>
        /// <returns>The filter request bool.</returns>
        /// <param name="errorMessage">Error message.</param>
        bool ValidateFilterRequest(out string errorMessage)
        {
            // Each range is checked only when both of its ends are filled; a one-sided or empty
            // range passes. The first failing range sets errorMessage and returns false.
            errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(FilterEngagementTrackCodeVM.SelectedStartMinDate) && !string.IsNullOrEmpty(FilterEngagementTrackCodeVM.SelectedStartMaxDate))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterEngagementTrackCodeVM.SelectedStartMinDate, FilterEngagementTrackCodeVM.SelectedStartMaxDate, true, out errorMessage))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(FilterEngagementTrackCodeVM.SelectedEndMinDate) && !string.IsNullOrEmpty(FilterEngagementTrackCodeVM.SelectedEndMaxDate))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterEngagementTrackCodeVM.SelectedEndMinDate, FilterEngagementTrackCodeVM.SelectedEndMaxDate, true, out errorMessage))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
