/*
 * Base view model for list pages that keeps the current sort column and direction, a no-records
 * flag, overlay and more-action flags, and helpers to choose the sort. SortColumnMethod asks a
 * host service for the sortable columns, fills SortByList and then calls back. SortOrderByMethod
 * builds the two direction choices and opens the sort-order page. When SelectedSortBy or
 * SelectedSortOrderBy is set, its setter copies the choice into SortBy and SortColumnText, or into
 * SortOrderByText and IsSortInAscendingOrder, which are where the chosen sort is read from. IsBusy
 * from the base class disables the sort command and stops overlapping column requests.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class BaseListViewModel : BaseViewModel
    {
        #region Constructor

        public BaseListViewModel() : base()
        {
        }

        #endregion Constructor

        /// <summary>
        /// Starts at 1; nothing in this class reads or changes it.
        /// </summary>
        private int _itemTreshold = 1;
        public int ItemTreshold
        {
            get { return _itemTreshold; }
            set
            {
                SetProperty(ref _itemTreshold, value);
            }
        }

        /// <summary>
        /// Holds the value of called from filter
        /// </summary>
        public bool IsFromFilter { get; set; }

        /// <summary>
        /// Unlike the other properties it raises no change notification, so a binding will not see
        /// updates to it.
        /// </summary>
        public int RecordCount { get; set; }

        private bool _isVisibleNoRecords = false;
        public bool IsVisibleNoRecords
        {
            get { return _isVisibleNoRecords; }
            set
            {
                SetProperty(ref _isVisibleNoRecords, value);
            }
        }

        /// <summary>
        /// Holds the value of sort order by text
        /// </summary>
        private string _sortOrderByText;
        public string SortOrderByText
        {
            get { return _sortOrderByText; }
            set
            {
                SetProperty(ref _sortOrderByText, value);
            }
        }

        /// <summary>
        /// Holds the value of sort by
        /// </summary>
        private string _sortBy;
        public string SortBy
        {
            get { return _sortBy; }
            set
            {
                SetProperty(ref _sortBy, value);
            }
        }

        /// <summary>
        /// Holds the value of sort column text
        /// </summary>
        private string _sortColumnText;
        public string SortColumnText
        {
            get { return _sortColumnText; }
            set
            {
                SetProperty(ref _sortColumnText, value);
            }
        }

        /// <summary>
        /// Holds the value of sort in ascending order
        /// </summary>
        private bool _isSortInAscendingOrder = true;
        /// <summary>
        /// Starts true, so a list sorts ascending until a direction is chosen.
        /// </summary>
        public bool IsSortInAscendingOrder
        {
            get { return _isSortInAscendingOrder; }
            set
            {
                SetProperty(ref _isSortInAscendingOrder, value);
            }
        }

        /// <summary>
        /// Holds the value of sort by list
        /// </summary>
        private List<ColumnNamesToSort> _sortByList;
        public List<ColumnNamesToSort> SortByList
        {
            get { return _sortByList; }
            set
            {
                SetProperty(ref _sortByList, value);
            }
        }

        /// <summary>
        /// Holds the value of selected sort by
        /// </summary>
        private ColumnNamesToSort _selectedSortBy;
        public ColumnNamesToSort SelectedSortBy
        {
            get { return _selectedSortBy; }
            set
            {
                SetProperty(ref _selectedSortBy, value);
                // A null selection is stored, but SortBy and SortColumnText keep their previous
                // values.
                if (value != null)
                {
                    // SortByValue comes from the value side of the column map loaded by
                    // SortColumnMethod, and SortByName from its key.
                    SortBy = value.SortByValue;
                    SortColumnText = value.SortByName;
                }
            }
        }

        /// <summary>
        /// Holds the value of sort order by list
        /// </summary>
        private List<SortOrderBy> _sortOrderByList;
        public List<SortOrderBy> SortOrderByList
        {
            get { return _sortOrderByList; }
            set
            {
                SetProperty(ref _sortOrderByList, value);
            }
        }

        /// <summary>
        /// Holds the value of selected sort order by
        /// </summary>
        private SortOrderBy _selectedSortOrderBy;
        public SortOrderBy SelectedSortOrderBy
        {
            get { return _selectedSortOrderBy; }
            set
            {
                SetProperty(ref _selectedSortOrderBy, value);
                // As with SelectedSortBy, a null value clears only the selection and keeps the
                // last direction.
                if (value != null)
                {
                    SortOrderByText = value.SortOrderByName;
                    // true means ascending, matching the Ascending entry built in
                    // SortOrderByMethod.
                    IsSortInAscendingOrder = value.SortOrderByValue;
                }
            }
        }

        /// <summary>
        /// Holds the value of is reload required
        /// </summary>
        private bool _isReloadRequired;
        public bool IsReloadRequired
        {
            get { return _isReloadRequired; }
            set
            {
                SetProperty(ref _isReloadRequired, value);
            }
        }

        /// <summary>
        /// Holds the value of visible more action
        /// </summary>
        private bool _isVisibleMoreAction;
        public bool IsVisibleMoreAction
        {
            get { return _isVisibleMoreAction; }
            set
            {
                SetProperty(ref _isVisibleMoreAction, value);
            }
        }

        /// <summary>
        /// Holds the value of visible overlay
        /// </summary>
        private bool _isVisibleOverlay;
        public bool IsVisibleOverlay
        {
            get { return _isVisibleOverlay; }
            set
            {
                SetProperty(ref _isVisibleOverlay, value);
            }
        }

        private ICommand _sortOrderCommand;
        public ICommand SortOrderCommand
        {
            get
            {
                return _sortOrderCommand ?? (_sortOrderCommand = new Command((obj) =>
                {
                    try
                    {
                        // The work is queued onto the UI thread, so this try only covers the
                        // queueing; errors while building the list or navigating are caught inside
                        // SortOrderByMethod.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The title is set before navigating so the sort-order page opens with
                            // the localized Sort_Order text.
                            TitleName = CultureUtility.GetResxNameByValue("Sort_Order");
                            SortOrderByMethod();
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (obj) => { return !IsBusy; }));
            }
            set
            {
                _sortOrderCommand = value;
            }
        }

        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Unlike the sort command, neither back command has a can-execute check, so both
                // stay enabled while IsBusy is set.
                return _cancelCommand ?? (_cancelCommand = new Command(() =>
                {
                    AppNavigationService.GoBack();
                }));
            }
            set
            {
                _cancelCommand = value;
            }
        }

        private ICommand _goBackCommand;
        public ICommand GoBackCommand
        {
            get
            {
                return _goBackCommand ?? (_goBackCommand = new Command(async (obj) =>
                {
                    await AppNavigationService.NavigateBack();

                }));
            }
            set
            {
                _goBackCommand = value;
            }
        }

        public void SortOrderByMethod()
        {
            try
            {
                // The list is rebuilt on each call with localized names: Ascending maps to true
                // and Descending to false.
                SortOrderByList = new List<SortOrderBy>() {
                    new SortOrderBy() {
                        SortOrderByName = CultureUtility.GetResxNameByValue("Ascending"),
                        SortOrderByValue = true
                    },
                    new SortOrderBy() {
                        SortOrderByName = CultureUtility.GetResxNameByValue("Descending"),
                        SortOrderByValue = false
                    }
                };

                // Navigation passes this view model as the source along with a new
                // SortOrderPageViewModel.
                AppNavigationService.NavigateTo(this, new SortOrderPageViewModel());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The flags pick the request type, serviceName picks the host call, and callback runs only
        /// after a successful response.
        /// </summary>
        public virtual void SortColumnMethod(string serviceName, Action<bool> callback, bool isFromApprove = false, bool isFromEngagement = false, int sortColumnFor = 0, int clientID = 0, int recordTypeID = 0, bool isFromDocument = false, int documentTabId = 0)
        {
            // A call made while busy returns at once, and its callback never runs.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Approval takes precedence over engagement. isFromApprove true gives a candidates
                // request with IsApprovedTimesheet set; otherwise isFromEngagement true gives an
                // engagement request carrying sortColumnFor, clientID and recordTypeID; with both
                // false, only the logged-on user is sent. For example, isFromApprove false with
                // isFromEngagement true yields a SOWEngagementColumnsToSortRequest.
                RequestBase request = !isFromApprove ? !isFromEngagement ? new RequestBase() { LoggedonUser = App.UserSession.LoggedonUser } : (new SOWEngagementColumnsToSortRequest()
                {
                    SortColumnFor = sortColumnFor,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientID = clientID,
                    RecordTypeID = recordTypeID
                }) : new GetAllCandidatesColumnsToSortRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    IsApprovedTimesheet = isFromApprove
                };

                // The document request replaces whatever was chosen above, even when isFromApprove
                // or isFromEngagement is also true.
                if (isFromDocument)
                {
                    request = new DocumentColumnsToSortRequest()
                    {
                        DocumentsTabId = documentTabId,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                }

                // The list is emptied before the call, so a failed call leaves no columns; the
                // later Add calls raise no change notification, only this assignment does.
                SortByList = new List<ColumnNamesToSort>();
                ServiceCaller.CallHostService<RequestBase, ColumnNamesToSortResponse>(request, serviceName, (ColumnNamesToSortResponse response) =>
                {
                    try
                    {
                        // On failure the service message is shown and callback is not called; on
                        // success it is always called with true.
                        if (response.ResultSuccess)
                        {
                            foreach (var columnNames in response.ColumnNames)
                            {
                                var sortByName = new ColumnNamesToSort()
                                {
                                    SortByName = columnNames.Key,
                                    SortByValue = columnNames.Value
                                };
                                // Entries are added in the order the response enumerates
                                // ColumnNames.
                                SortByList.Add(sortByName);
                            }

                            callback(response.ResultSuccess);
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // IsBusy is cleared here after success, a failure message or an exception
                        // in the handler, which lets the next SortColumnMethod call proceed.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

    }
}
