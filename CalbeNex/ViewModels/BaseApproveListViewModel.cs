/*
 * Holds the shared state for approval list pages: popup and overlay visibility, the select-all
 * flag, the no-records flag, cancel reasons, the scroll threshold and sorting. Sorting is filled
 * in two steps. SortOrderByMethod builds the fixed ascending/descending choices, and
 * SortColumnMethod loads the sortable columns from a named host service and then reports back
 * through a callback. Picking an entry in either list copies its name and value into the matching
 * display text and sort value. Most setters go through SetProperty so bound views are notified.
 * The apply-decision flag also sets the more button's column span.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class BaseApproveListViewModel : BaseViewModel
    {
        #region Member Declaration

        /// <summary>
        /// Starts at 2 to match IsVisibleApplyDecision starting false; that setter keeps the two in
        /// step afterwards.
        /// </summary>
        private int _moreButtonColSpan = 2;
        private ContentView _actionSelectionPopupContent;
        /// <summary>
        /// Created up front so the bound popover content is an empty view rather than null until
        /// one is assigned.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();
        private bool _isVisibleNoRecords;
        int _itemTreshold = 1;
        private List<DropDownItem> _cancelReasons;
        /// <summary>
        /// A public field, not a property, so assigning a new collection raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<DeclineReason> DeclineReasons;
        private bool _isDetailSectionVisible;
        private bool _isVisibleApplyDecision;
        private bool _isAllSelected;
        private bool _isReloadRequired;
        private string _cancelnote;
        private DropDownItem _selectedCancelReason;
        private bool _isApprovePopupVisible;
        private bool _isVisibleOverlay;
        private bool _isApproveDeclinePopUp;
        private ContentView _approveDeclineSelectDecisonContent;
        private string _selectedImageSource;
        private string _sortOrderByText;
        private string _sortBy;
        private string _sortColumnText;
        private bool _isSortInAscendingOrder = true;
        private List<ColumnNamesToSort> _sortByList;
        private ColumnNamesToSort _selectedSortBy;
        private List<SortOrderBy> _sortOrderByList;
        private SortOrderBy _selectedSortOrderBy;
        private bool _isPerformActionVisible;
        private bool _isActionPopupVisible;
        #endregion

        #region Public Properties
        public ContentView ActionSelectionPopupContent
        {
            get => _actionSelectionPopupContent;
            set
            {
                SetProperty(ref _actionSelectionPopupContent, value, nameof(ActionSelectionPopupContent));
            }
        }
        public bool IsVisibleNoRecords
        {
            get { return _isVisibleNoRecords; }
            set { SetProperty(ref _isVisibleNoRecords, value, nameof(IsVisibleNoRecords)); }
        }
        public List<DropDownItem> CancelReasons
        {
            get
            {

                // Lazily creates an empty list so readers never get null; setting null just means
                // the next read creates a fresh empty list. The setter skips SetProperty, so
                // replacing the list does not notify bound views.
                return _cancelReasons ?? (_cancelReasons = new List<DropDownItem>());
            }
            set { _cancelReasons = value; }
        }
        public bool IsFromDetail { get; set; }
        public bool IsDetailSectionVisible
        {
            get { return _isDetailSectionVisible; }
            set { SetProperty(ref _isDetailSectionVisible, value, nameof(IsDetailSectionVisible)); }
        }
        public int MoreButtonColSpan { get => _moreButtonColSpan;
            set
            {
                SetProperty(ref _moreButtonColSpan, value, nameof(MoreButtonColSpan));
            }
        }
        public bool IsVisibleApplyDecision
        {
            get { return _isVisibleApplyDecision; }
            set {
                SetProperty(ref _isVisibleApplyDecision, value, nameof(IsVisibleApplyDecision));
                // Runs on every assignment, even when the value is unchanged. True gives a span of
                // 1 and false a span of 2, so the more button fills the row only while the
                // apply-decision control is hidden.
                MoreButtonColSpan = !value ? 2 : 1;
            }
        }
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                SetProperty(ref _isAllSelected, value, nameof(IsAllSelected));
            }
        }
        public bool IsReloadRequired
        {
            get => _isReloadRequired;
            set
            {
                SetProperty(ref _isReloadRequired, value, nameof(IsReloadRequired));
            }
        }
        public string CancelNote
        {
            get => _cancelnote;
            set
            {
                SetProperty(ref _cancelnote, value, nameof(CancelNote));
            }
        }
        public DropDownItem SelectedCancelReason
        {
            // Reading with nothing selected stores and returns a new empty DropDownItem, so
            // bindings never see null. The setter ignores null, so a selection cannot be cleared
            // by assigning null; only another non-null item replaces it.
            get => _selectedCancelReason ?? (_selectedCancelReason = new DropDownItem());
            set
            {
                if (value != null)
                    SetProperty(ref _selectedCancelReason, value, nameof(SelectedCancelReason));
            }
        }
        public bool IsApprovePopupVisible
        {
            get { return _isApprovePopupVisible; }
            set { SetProperty(ref _isApprovePopupVisible, value, nameof(IsApprovePopupVisible)); }
        }
        public bool IsVisibleOverlay
        {
            get => _isVisibleOverlay;
            set
            {
                SetProperty(ref _isVisibleOverlay, value, nameof(IsVisibleOverlay));
            }
        }
        public bool IsApproveDeclinePopUp
        {
            get { return _isApproveDeclinePopUp; }
            set { SetProperty(ref _isApproveDeclinePopUp, value, nameof(IsApproveDeclinePopUp)); }
        }
        public ContentView ApprovePopOverConentview
        {
            get => _approvePopOverConentview;
            set
            {
                SetProperty(ref _approvePopOverConentview, value, nameof(ApprovePopOverConentview));
            }
        }
        public ContentView ApproveDeclineSelectDecisonContent
        {
            get => _approveDeclineSelectDecisonContent;
            set
            {
                SetProperty(ref _approveDeclineSelectDecisonContent, value, nameof(ApproveDeclineSelectDecisonContent));
            }
        }
        public string SelectedImageSource
        {
            get => _selectedImageSource;
            set
            {
                SetProperty(ref _selectedImageSource, value, nameof(SelectedImageSource));
            }
        }
        public int ItemTreshold { get { return _itemTreshold; } set
            {
                SetProperty(ref _itemTreshold, value, nameof(ItemTreshold));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the page is being filtering.
        /// </summary>
        public bool IsFromFilter { get; set; }
        public ICommand ItemTresholdReachedCommand { get; set; }
        /// <summary>
        /// Gets or sets the total number of record returned from the Web service.
        /// </summary>
        public int RecordCount { get; set; }

        public string SortOrderByText
        {
            get { return _sortOrderByText; }
            set
            {
                SetProperty(ref _sortOrderByText, value, nameof(SortOrderByText));
            }
        }
        public string SortBy
        {
            get { return _sortBy; }
            set
            {
                SetProperty(ref _sortBy, value, nameof(SortBy));
            }
        }
        public string SortColumnText
        {
            get { return _sortColumnText; }
            set
            {
                SetProperty(ref _sortColumnText, value, nameof(SortColumnText));
            }
        }
        public bool IsSortInAscendingOrder
        {
            get { return _isSortInAscendingOrder; }
            set
            {
                SetProperty(ref _isSortInAscendingOrder, value, nameof(IsSortInAscendingOrder));
            }
        }
        public List<ColumnNamesToSort> SortByList
        {
            get => _sortByList;
            set
            {
                SetProperty(ref _sortByList, value, nameof(SortByList));
            }
        }
        public ColumnNamesToSort SelectedSortBy
        {
            get => _selectedSortBy;
            set
            {
                SetProperty(ref _selectedSortBy, value, nameof(SelectedSortBy));
                // The selection is stored first; then its SortByValue becomes SortBy and its
                // SortByName becomes the displayed SortColumnText. A null selection is stored, but
                // SortBy and SortColumnText keep their previous values.
                if (value != null)
                {
                    SortBy = value.SortByValue;
                    SortColumnText = value.SortByName;
                }
            }
        }
        public List<SortOrderBy> SortOrderByList
        {
            get => _sortOrderByList;
            set
            {
                SetProperty(ref _sortOrderByList, value, nameof(SortOrderByList));
            }
        }
        public SortOrderBy SelectedSortOrderBy
        {
            get => _selectedSortOrderBy;
            set
            {
                SetProperty(ref _selectedSortOrderBy, value, nameof(SelectedSortOrderBy));
                // Copies the chosen entry's name to SortOrderByText and its boolean to
                // IsSortInAscendingOrder. For example, picking the first entry built by
                // SortOrderByMethod sets ascending to true, and picking the second sets it to
                // false.
                if (value != null)
                {
                    SortOrderByText = value.SortOrderByName;
                    IsSortInAscendingOrder = value.SortOrderByValue;
                }
            }
        }
        public bool IsPerformActionVisible
        {
            get=> _isPerformActionVisible;
            set
            {
                SetProperty(ref _isPerformActionVisible, value, nameof(IsPerformActionVisible));
            }
        }
        public bool IsActionPopupVisible
        {
            get =>_isActionPopupVisible;
            set
            {
                SetProperty(ref _isActionPopupVisible, value, nameof(IsActionPopupVisible));
            }
        }
        #endregion
        public BaseApproveListViewModel()
        {
        }

        #region Commands
        ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Created once and cached on first read. Its can-execute check returns false while
                // IsBusy is set; the setter lets a page swap in its own command.
                return _cancelCommand ?? (
                    _cancelCommand = new Command((obj) => {
                        try
                        {
                            // A navigation failure is logged, not rethrown, so the command never
                            // throws to the UI and the page simply stays open.
                            AppNavigationService.GoBack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => { return !IsBusy; }));
            }
            set
            {
                _cancelCommand = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each call replaces the list with two new entries, whose display names are looked up from
        /// resources: "Ascending" maps to true and "Descending" to false. If a lookup throws, the
        /// error is logged and the previous list stays.
        /// </summary>
        public void SortOrderByMethod()
        {
            try
            {
                SortOrderByList = new List<SortOrderBy>
                {
                    new SortOrderBy { SortOrderByName = CultureUtility.GetResxNameByValue("Ascending", false),SortOrderByValue=true},
                    new SortOrderBy { SortOrderByName = CultureUtility.GetResxNameByValue("Descending", false),SortOrderByValue=false}
                };
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns at once, without calling the callback, if a call is already running. Otherwise
        /// it sets IsBusy, empties SortByList and calls the host service named by serviceName with
        /// the logged-on user. When the reply arrives, the list is filled and the callback is
        /// invoked. IsBusy is cleared in the reply handler's finally block, so it stays set until
        /// the reply has been handled.
        /// </summary>
        public void SortColumnMethod(string serviceName, Action<bool> callback)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            
            try
            {
                var requestBase = new RequestBase
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                };
               

                // Cleared before the call, so until the reply arrives the list is empty; items are
                // then added and the filled list is assigned again so the view is notified.
                SortByList = new List<ColumnNamesToSort>();
               

                // Each ColumnNames entry becomes one sort choice: its Key is the display name and
                // its Value is the sort value. For example, Key K with Value V gives SortByName K
                // and SortByValue V, shown as K and sent as V.
                ServiceCaller.CallHostService<RequestBase, ColumnNamesToSortResponse>(requestBase, serviceName, (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            foreach (var item in response.ColumnNames)
                            {
                                ColumnNamesToSort columnNamestoSort = new ColumnNamesToSort
                                {
                                    SortByName = item.Key,
                                    SortByValue = item.Value
                                };
                                SortByList.Add(columnNamestoSort);
                            }
                            // Adding items to a List<T> raises no notification. Assigning a copy
                            // gives SetProperty a new reference, so it notifies bindings of the
                            // filled list.
                            SortByList = new List<ColumnNamesToSort>(SortByList);
                            
                            // Reached only on success, so the callback always receives true. On
                            // failure a message is shown instead and the callback is not called.
                            callback.Invoke(response.ResultSuccess);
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
            catch (Exception ex)
            {
                // Catches errors thrown while building the request or starting the call; the reply
                // handler has its own catch and finally.
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
    
}
