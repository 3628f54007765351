/*
 * Drives a paged, filterable engagement list. The constructor builds one
 * ManagerEngagementListRequest from the user session and seeds it, along with the shared
 * FilterManageEngagementsPageViewModel, in one of three ways: from a push, from action-required,
 * or as a normal open. LoadEngagementListData sends that request in pages of 10 and merges the
 * results into TempSOWManagerEngagements, skipping repeated EngagementIDs, then republishes them
 * as SOWManagerEngagements; IsBusy keeps loads from overlapping. SearchCommand syncs the filter
 * checklists from stored comma-separated id strings and opens the filter page, and ApplyCommand
 * validates min/max pairs, sets IsFromFilter and reloads from offset 0. Dropdown data gathered
 * from unfiltered responses is handed to the filter view model, which ResetCommand rebuilds from
 * the session.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Contains ManageEngagementListPageViewModel.
    /// </summary>
    public class ManageEngagementListPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Exactly one seeding branch runs, checked in this order: push first, then
        /// action-required, then the normal case. A push with isfromActionRequired also true takes
        /// the push branch. After seeding, the first page is requested at once and the load-more
        /// command is wired. Any exception is logged and the view model is left partly initialised.
        /// </summary>
        public ManageEngagementListPageViewModel(bool isFromPush = false, int engId = 0, int reqTypeId = 0,
            bool isfromActionRequired = false)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Engagements", false);
                _isfromActionRequired = isfromActionRequired;
                // This single request object is kept and reused for every page. Later loads only
                // overwrite the fields they touch, so values set here persist unless a filtered
                // load replaces them.
                loadEngagementRequest = new ManagerEngagementListRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    IsMultipleReview = false,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                // Opening from a push narrows the request to one engagement and requisition type.
                // The same values are copied into the filter view model so the filter page shows
                // them. Only the request's IsFromFilter is set here, so this first load still
                // pages from the current list count.
                if (isFromPush)
                {
                    loadEngagementRequest.EngagementID = engId;
                    loadEngagementRequest.IsFromFilter = true;
                    loadEngagementRequest.RequisitionTypeID = reqTypeId;
                    FilterManageEngagementPageVM.SelectedRequisitionType = new DropDownItem
                    { Value = Convert.ToString(reqTypeId) };
                    FilterManageEngagementPageVM.SelectedEngagementId = Convert.ToString(engId);
                }
                else if (isfromActionRequired)
                {
                    // The action-required view is stored as comma-joined enum numbers. Each string
                    // is written both to the request and to the filter view model, so
                    // SearchCommand can later tick the matching checklist items from it.
                    loadEngagementRequest.IsFromFilter = true;
                    loadEngagementRequest.PendingSOWSignature = FilterManageEngagementPageVM.PendingSignatureValue = ((int)PendingSignatureStatus.PendingSOWSignature).ToString()
                   + "," + ((int)PendingSignatureStatus.PendingChangeRequestSignature).ToString();
                    loadEngagementRequest.ManagerType = FilterManageEngagementPageVM.ManagerTypeValue = ((int)StatusTypeEnums.ManagerType.HiringManager).ToString()
                + "," + ((int)StatusTypeEnums.ManagerType.RegionalManager).ToString()
                + "," + ((int)StatusTypeEnums.ManagerType.DepartmentManager).ToString();
                }
                else
                {
                    // The normal case fills the filter defaults from the session first, then takes
                    // the session's requisition type. A missing selection or a null Value becomes
                    // 0.
                    BindFilterData();
                    loadEngagementRequest.RequisitionTypeID = App.UserSession.SelectedRequisionType != null ?
                   Convert.ToInt32(App.UserSession.SelectedRequisionType.Value == null
                   ? "0" : App.UserSession.SelectedRequisionType.Value) : 0;
                    // The app-level value is read as a string for the multiple-review flag. When
                    // it is null, the flag stays false.
                    loadEngagementRequest.IsMultipleReview = App.ApplicationDataViewModel != null ? Convert.ToBoolean(App.ApplicationDataViewModel as string) : false;
                }
                LoadEngagementListData();
                // Scrolling near the end loads the next page. Passing true keeps
                // LoadEngagementListData from resetting ItemTreshold to 1. The command is disabled
                // while a load is running.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadEngagementListData(true);
                }, (_) =>
                {
                    return !IsBusy;
                });

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region Proprites


        /// <summary>
        /// Remembers whether the page was opened from action-required; DetailPageCommand uses it to
        /// decide what to forward to the details page.
        /// </summary>
        private bool _isfromActionRequired = false;
        private ManagerEngagementListRequest loadEngagementRequest;
        private ObservableCollection<SOWManagerEngagementInfo> _sowManagerEngagements;

        /// <summary>
        /// Contains list of SOWManagerEngagementInfo.
        /// </summary>
        public ObservableCollection<SOWManagerEngagementInfo> SOWManagerEngagements
        {
            get
            {
                return _sowManagerEngagements ?? (_sowManagerEngagements = new ObservableCollection<SOWManagerEngagementInfo>());
            }

            set
            {
                SetProperty(ref _sowManagerEngagements, value, nameof(SOWManagerEngagements));
            }
        }

        /// <summary>
        /// Working list that each response is merged into before SOWManagerEngagements is rebuilt
        /// from it. A filtered load replaces it with an empty collection so results start fresh.
        /// </summary>
        private ObservableCollection<SOWManagerEngagementInfo> _tempSOWManagerEngagements;

        /// <summary>
        /// Contains list of SOWManagerEngagementInfo.
        /// </summary>
        public ObservableCollection<SOWManagerEngagementInfo> TempSOWManagerEngagements
        {
            get
            {
                return _tempSOWManagerEngagements ?? (_tempSOWManagerEngagements = new ObservableCollection<SOWManagerEngagementInfo>());
            }

            set
            {
                // Null assignments are ignored, so the getter's lazy instance or the last list
                // stays in place.
                if (value != null)
                {
                    SetProperty(ref _tempSOWManagerEngagements, value, nameof(TempSOWManagerEngagements));
                }
            }
        }

        private bool _isMultipleReview;

        /// <summary>
        /// Gets or sets whether manager is in MultipleReview mode.
        /// </summary>
        public bool IsMultipleReview
        {
            get
            {
                return _isMultipleReview;
            }

            set
            {
                SetProperty(ref _isMultipleReview, value, nameof(IsMultipleReview));
            }
        }

        private FilterManageEngagementsPageViewModel _filterManageEngagementPageVM;

        /// <summary>
        /// Contains FilterManageEngagementsPageViewModel.
        /// </summary>
        public FilterManageEngagementsPageViewModel FilterManageEngagementPageVM
        {
            get
            {
                // Created lazily and shared with the filter page. ResetCommand replaces it, and
                // the setter ignores null.
                return _filterManageEngagementPageVM ?? (_filterManageEngagementPageVM = new FilterManageEngagementsPageViewModel());
            }

            set
            {
                if (value != null)
                {
                    SetProperty(ref _filterManageEngagementPageVM, value, nameof(FilterManageEngagementPageVM));
                }
            }
        }

        private SOWManagerEngagementInfo _selectedEngagement;

        /// <summary>
        /// Contains SOWManagerEngagementInfo.
        /// </summary>
        public SOWManagerEngagementInfo SelectedEngagement
        {
            get
            {
                // Never returns null: when nothing is selected, an empty SOWManagerEngagementInfo
                // is created and kept.
                return _selectedEngagement ?? (_selectedEngagement = new SOWManagerEngagementInfo());
            }

            set
            {
                SetProperty(ref _selectedEngagement, value, nameof(SelectedEngagement));
            }
        }

        private FilterWELNEVIKField _filterEngagementName;

        /// <summary>
        /// Gets or sets filter data for Engagement Name.
        /// </summary>
        public FilterWELNEVIKField FilterEngagementName
        {
            get
            {
                return _filterEngagementName ?? (_filterEngagementName = new FilterWELNEVIKField());
            }

            set
            {
                SetProperty(ref _filterEngagementName, value, nameof(FilterEngagementName));
            }
        }

        private FilterWELNEVIKField _filterStartDate;

        /// <summary>
        /// Gets or sets filter data for Start Date.
        /// </summary>
        public FilterWELNEVIKField FilterStartDate
        {
            get
            {
                return _filterStartDate ?? (_filterStartDate = new FilterWELNEVIKField());
            }

            set
            {
                SetProperty(ref _filterStartDate, value, nameof(FilterStartDate));
            }
        }

        private FilterWELNEVIKField _filterEndDate;

        /// <summary>
        /// Gets or sets filter data for End Date.
        /// </summary>
        public FilterWELNEVIKField FilterEndDate
        {
            get
            {
                return _filterEndDate ?? (_filterEndDate = new FilterWELNEVIKField());
            }

            set
            {
                SetProperty(ref _filterEndDate, value, nameof(FilterEndDate));
            }
        }

        private FilterWELNEVIKField _filterApprovedBudget;

        /// <summary>
        /// Gets or sets filter data for Approved Budget.
        /// </summary>
        public FilterWELNEVIKField FilterApprovedBudget
        {
            get
            {
                return _filterApprovedBudget ?? (_filterApprovedBudget = new FilterWELNEVIKField());
            }

            set
            {
                SetProperty(ref _filterApprovedBudget, value, nameof(FilterApprovedBudget));
            }
        }


        /// <summary>
        /// Accumulates unique service providers across unfiltered pages to feed the filter
        /// dropdown.
        /// </summary>
        private List<SOWEngagementServiceProvider> _sowEngagementServiceProviders;

        /// <summary>
        /// Get or set List of SOWEngagementServiceProvider.    
        /// </summary>
        public List<SOWEngagementServiceProvider> SOWEngagementServiceProviders
        {
            get { return _sowEngagementServiceProviders ?? (_sowEngagementServiceProviders = new List<SOWEngagementServiceProvider>()); }
            set { SetProperty(ref _sowEngagementServiceProviders, value, nameof(SOWEngagementServiceProviders)); }
        }

        /// <summary>
        /// Accumulates unique primary managers across unfiltered pages to feed the filter dropdown.
        /// </summary>
        private List<SOWEngagementPrimaryManager> _sowEngagementPrimaryManagers;

        /// <summary>
        /// Get or set List of SOWEngagementPrimaryManager.    
        /// </summary>
        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManagers
        {
            get { return _sowEngagementPrimaryManagers ?? (_sowEngagementPrimaryManagers = new List<SOWEngagementPrimaryManager>()); }
            set { SetProperty(ref _sowEngagementPrimaryManagers, value, nameof(SOWEngagementPrimaryManagers)); }
        }

        /// <summary>
        /// Holds the pending-signature confirmation popup once PendingSignatureIconClickedCommand
        /// has built it. It stays null until then, and null assignments are ignored.
        /// </summary>
        private ContentView _confirmPopConentview;

        /// <summary>
        /// Get or set ContentView Confirmation popup.    
        /// </summary>
        public ContentView ConfirmPopConentview
        {
            get
            {
                return _confirmPopConentview;
            }

            set
            {
                if (value != null)
                {
                    SetProperty(ref _confirmPopConentview, value, nameof(ConfirmPopConentview));
                }
            }
        }

        #endregion

        #region Commands


        public System.Windows.Input.ICommand ItemTresholdReachedCommand { get; set; }


        private System.Windows.Input.ICommand _searchCommand;

        /// <summary>
        /// Gets search command.
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {

                        // The stored ManagerTypeValue ids, such as those seeded by the
                        // action-required branch, are turned back into checked items. Each item's
                        // Value is parsed and compared, and the checked names are joined into the
                        // ManagerType display text. If nothing matches, the previous ManagerType
                        // text is kept.
                        if(!string.IsNullOrEmpty(FilterManageEngagementPageVM.ManagerTypeValue))
                        {
                            // int.Parse throws on any non-numeric entry. The catch below then logs
                            // it, and the filter page is not opened.
                            var ids = FilterManageEngagementPageVM.ManagerTypeValue.Split(',').Select(int.Parse).ToList();

                            if (ids!=null && ids.Any())
                            {
                                foreach (var item in FilterManageEngagementPageVM.ManagerTypeList)
                                {
                                    item.IsSelect = ids.Contains(Convert.ToInt32(item.Value));
                                }
                            }

                            var selectedItems = FilterManageEngagementPageVM.ManagerTypeList.Where(p => p.IsSelect == true).
                                                                 Select(q => q.Name).
                                                                 ToList();
                            if (selectedItems.Any())

                            {
                                FilterManageEngagementPageVM.ManagerType = string.Join(",", selectedItems);
                            }
                        }

                        // Same sync for pending-signature states: checked items come from
                        // PendingSignatureValue ids, and their names become the PendingSignature
                        // display text.
                        if (!string.IsNullOrEmpty(FilterManageEngagementPageVM.PendingSignatureValue))
                        {
                            var ids = FilterManageEngagementPageVM.PendingSignatureValue.Split(',').Select(int.Parse).ToList();
                            if (ids != null && ids.Any())
                            {
                                foreach (var item in FilterManageEngagementPageVM.PendingSignatureList)
                                {
                                    item.IsSelect = ids.Contains(Convert.ToInt32(item.Value));
                                }

                                var selectedItems = FilterManageEngagementPageVM.PendingSignatureList.Where(p => p.IsSelect == true).
                                                                     Select(q => q.Name).
                                                                     ToList();
                                if (selectedItems.Any())
                                {
                                    FilterManageEngagementPageVM.PendingSignature = string.Join(",", selectedItems);
                                }

                            }
                        }

                        // Runs only after both checklists are synced, so the filter page opens
                        // with the selections already reflected.
                        AppNavigationService.NavigateTo(this, FilterManageEngagementPageVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _searchCommand = value;
            }
        }
        private System.Windows.Input.ICommand _resetCommand;

        /// <summary>
        /// Gets reset command.
        /// </summary>
        public System.Windows.Input.ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((obj) =>
                {
                    try
                    {
                        // A new filter view model clears every user choice. BindFilterData must
                        // run after this assignment, because it writes the session defaults and
                        // the cached dropdown data into the new instance.
                        FilterManageEngagementPageVM = new FilterManageEngagementsPageViewModel();
                        BindFilterData();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) =>
                {
                    return !IsBusy;
                }));
            }

            set
            {
                _resetCommand = value;
            }
        }
        private System.Windows.Input.ICommand _applyCommand;

        /// <summary>
        /// Gets apply command.
        /// </summary>
        public System.Windows.Input.ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((obj) =>
                {
                    try
                    {
                        string errorMessage = string.Empty;
                        // When a min/max pair is invalid, the first failing message is shown and
                        // the list is left unchanged.
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            IsFromFilter = true;
                            // The list is emptied before reloading. With the old items still
                            // present, a count equal to RecordCount would make
                            // LoadEngagementListData return before sending the filtered request.
                            SOWManagerEngagements = new ObservableCollection<SOWManagerEngagementInfo>();
                            LoadEngagementListData();
                            // The call goes back to the list page right after starting the load;
                            // results arrive through the service callback.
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
                }, (_) =>
                {
                    return !IsBusy;
                }));
            }

            set
            {
                _applyCommand = value;
            }
        }
        private System.Windows.Input.ICommand _detailPageCommand;

        /// <summary>
        /// Gets Detail page Command
        /// </summary>
        public System.Windows.Input.ICommand DetailPageCommand
        {
            get
            {
                return _detailPageCommand ?? (_detailPageCommand = new Command<SOWManagerEngagementInfo>(item =>
                {
                    try
                    {
                        // The requisition type passed to the details page comes from the filter
                        // selection when it has a value, otherwise from the session selection. It
                        // is 0 when neither is set or the session Value is null.
                        int requisitionTypeId = (FilterManageEngagementPageVM.SelectedRequisitionType != null
                            && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedRequisitionType.Value))
                            ? Convert.ToInt32(FilterManageEngagementPageVM.SelectedRequisitionType.Value)
                            : App.UserSession.SelectedRequisionType != null ?
                                   Convert.ToInt32(App.UserSession.SelectedRequisionType.Value == null
                                   ? "0" : App.UserSession.SelectedRequisionType.Value) : 0;
                        // The action-required flag is passed on only for items that show the
                        // pending-signature icon.
                        var IsfromActionRequired = _isfromActionRequired && item.ShowPendingSignatureIcon;
                        AppNavigationService.NavigateTo(new EngagementDetailsPageViewModel(item.EngagementID, item.Division,
                                       item.ServiceProviderName, item.ClientID, item.RequireChangeRequestAttachment, requisitionTypeId, IsfromActionRequired));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ =>
                {
                    return !IsBusy;
                }));
            }

            set
            {
                _detailPageCommand = value;
            }
        }

        private Command _pendingSignatureIconClickedCommand;

        /// <summary>
        /// Gets PendingSignatureIconClickedCommand Command
        /// </summary>
        public Command PendingSignatureIconClickedCommand
        {
            get
            {
                return _pendingSignatureIconClickedCommand ?? (_pendingSignatureIconClickedCommand = new Command(() =>
                {
                    try
                    {
                        // The popup is built once with localized texts and its close button wired
                        // to CloseButtonCommand. Later clicks reuse it and only make it visible
                        // again.
                        if (ConfirmPopConentview == null)
                        {
                            ConfirmPopConentview = new ContentView();
                            ConfirmPopConentview.Content = new Controls.TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE_ICON"),
                          CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT_ICON"), CultureUtility.GetResxNameByValue("Btn_OK")
                         , CultureUtility.GetResxNameByValue("Cancel"), false, App.IsUSerLoggedIn)
                            { CloseButtonCommand = CloseButtonCommand };
                        }
                        IsConfirmPopupVisible = true;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));


            }

            set
            {

                _pendingSignatureIconClickedCommand = value;
            }


        }

        private Command _closeButtonCommand;

        /// <summary>
        /// Gets CloseButtonCommand Command
        /// </summary>
        public Command CloseButtonCommand
        {
            get
            {
                return _closeButtonCommand ?? (_closeButtonCommand = new Command(() =>
                {
                    try
                    {
                        // Only hides the popup; the built ContentView is kept for reuse.
                        IsConfirmPopupVisible = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));


            }

            set
            {

                _closeButtonCommand = value;
            }


        }
        #endregion

        #region Methods

        /// <summary>
        /// Method to load engagement list
        /// </summary>
        /// <param name="isFromLoadMore">from load more</param>
        public void LoadEngagementListData(bool isFromLoadMore = false)
        {
            // Guards against overlapping loads. Every path below resets IsBusy: the early return,
            // the else branch, and the callback's finally block.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            //checking if there are records on pages than mentioned in total records
            if (SOWManagerEngagements.Any() && SOWManagerEngagements.Count == RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // Reaches the else branch only when more items are held than RecordCount reports and
            // no filter is pending. A filter always sends a request.
            if (SOWManagerEngagements.Count <= 0 || SOWManagerEngagements.Count < RecordCount || IsFromFilter)
            // make a service call only when SOWManagerEngagements.Count == 0 i.e. no records are loaded yet. or when records are less than TotalRecordCount
            {
                if (!isFromLoadMore)
                {
                    // A fresh, non-scroll load sets ItemTreshold back to 1, the value used while
                    // more pages are expected.
                    ItemTreshold = 1;
                }

                loadEngagementRequest.PageSize = 10;
                // Pages are 10 items. For example, with 20 items loaded and RecordCount 35, Offset
                // is 20 and the next page covers items 20–29; at 30 loaded, the last page brings
                // 5. Filtered loads always restart at 0.
                loadEngagementRequest.Offset = IsFromFilter ? 0 : SOWManagerEngagements.Count;

                if (IsFromFilter)
                {
                    // A filtered load replaces the working list, so results from before the filter
                    // are not mixed in.
                    TempSOWManagerEngagements = new ObservableCollection<SOWManagerEngagementInfo>();
                    // With a division selected, its Value is parsed as the ClientID and its Name
                    // sent as Division. Without one, the request returns to the user's own
                    // ClientID and an empty Division.
                    if (FilterManageEngagementPageVM.SelectedDivision != null && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedDivision.Value))
                    {
                        loadEngagementRequest.ClientID = Convert.ToInt32(FilterManageEngagementPageVM.SelectedDivision.Value);
                        loadEngagementRequest.Division = FilterManageEngagementPageVM.SelectedDivision.Name;
                    }
                    else
                    {
                        loadEngagementRequest.ClientID = App.UserSession.CurrentUserInfo.ClientID;
                        loadEngagementRequest.Division = string.Empty;
                    }

                    loadEngagementRequest.RequisitionTypeID = (FilterManageEngagementPageVM.SelectedRequisitionType != null && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedRequisitionType.Value))
                       ? Convert.ToInt32(FilterManageEngagementPageVM.SelectedRequisitionType.Value) : 0;
                    loadEngagementRequest.PrimaryManager = FilterManageEngagementPageVM.SelectedSOWEngagementPrimaryManager != null ?
                        FilterManageEngagementPageVM.SelectedSOWEngagementPrimaryManager.PrimaryManager : string.Empty;
                    loadEngagementRequest.ServiceProviderName = FilterManageEngagementPageVM.SelectedSOWEngagementProvider != null ?
                        FilterManageEngagementPageVM.SelectedSOWEngagementProvider.ServiceProviderName : string.Empty;
                    loadEngagementRequest.MinApprovedBudget = FilterManageEngagementPageVM.SelectedMinApprovedBudget;
                    loadEngagementRequest.MaxApprovedBudget = FilterManageEngagementPageVM.SelectedMaxApprovedBudget;
                    loadEngagementRequest.MinAvailableForInvoice = FilterManageEngagementPageVM.SelectedMinAvailableForInvoice;
                    loadEngagementRequest.MaxAvailableForInvoice = FilterManageEngagementPageVM.SelectedMaxAvailableForInvoice;
                    // A status is sent only when it has a name and a StatusID above 0; otherwise
                    // "0" is sent.
                    loadEngagementRequest.Status = FilterManageEngagementPageVM.SelectedStatus != null && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedStatus.StatusName)
                        && FilterManageEngagementPageVM.SelectedStatus.StatusID > 0 ? Convert.ToString(FilterManageEngagementPageVM.SelectedStatus.StatusID) : "0";
                    loadEngagementRequest.IsSortInAscendingOrder = FilterManageEngagementPageVM.IsSortInAscendingOrder;
                    loadEngagementRequest.SortColumnName = FilterManageEngagementPageVM.SortBy != null ? FilterManageEngagementPageVM.SortBy : string.Empty;
                    loadEngagementRequest.EngagementName = FilterManageEngagementPageVM.SelectedEngagementName;
                    // Dates are converted from the filter strings with
                    // CultureUtility.GetDateValueInEnglish, and .Date drops the time part.
                    loadEngagementRequest.MaxReqStartDate = CultureUtility.GetDateValueInEnglish(FilterManageEngagementPageVM.SelectedStartMaxDate).Date;
                    loadEngagementRequest.MinReqStartDate = CultureUtility.GetDateValueInEnglish(FilterManageEngagementPageVM.SelectedStartMinDate).Date;
                    loadEngagementRequest.MaxReqEndDate = CultureUtility.GetDateValueInEnglish(FilterManageEngagementPageVM.SelectedEndMaxDate).Date;
                    loadEngagementRequest.MinReqEndDate = CultureUtility.GetDateValueInEnglish(FilterManageEngagementPageVM.SelectedEndMinDate).Date;
                    int id;
                    // An engagement id that is empty or not a whole number becomes 0.
                    loadEngagementRequest.EngagementID = !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedEngagementId) &&
                        int.TryParse(FilterManageEngagementPageVM.SelectedEngagementId, out id) ? id : 0;
                    loadEngagementRequest.IsFromFilter = true;
                    loadEngagementRequest.PendingSOWSignature = FilterManageEngagementPageVM.PendingSignatureValue;
                    loadEngagementRequest.ManagerType = FilterManageEngagementPageVM.ManagerTypeValue;
                    // Filtered loads always send IsMultipleReview as false, whatever the
                    // constructor set.
                    loadEngagementRequest.IsMultipleReview = false;
                }

                // The response arrives in this callback, and all list state is updated inside it.
                // A failed result is shown through DialogService and leaves the current list as it
                // was.
                ServiceCaller.CallHostService<ManagerEngagementListRequest, ManagerEngagementListResponse>(
                    loadEngagementRequest, "FilterManagerEngagementListRequest", (r) =>
                    {
                        try
                        {
                            if (r.ResultSuccess)
                            {
                                RecordCount = r.RecordCount;
                                IsVisibleNoRecords = RecordCount <= 0;
                                // An empty page sets ItemTreshold to -1, so scrolling stops asking
                                // for more even when RecordCount is higher.
                                if (r.SOWManagerEngagementInfo.Count == 0)
                                {
                                    ItemTreshold = -1;
                                }

                                foreach (var engagement in r.SOWManagerEngagementInfo)
                                {
                                    // Client managers see the icon when the manager SOW signature
                                    // is required, and service providers when theirs is. For other
                                    // user types, the value from the response is kept.
                                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ClientManager)
                                    {
                                        engagement.ShowPendingSignatureIcon = engagement.RequireManagerSOWSignature;
                                    }

                                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider)
                                    {
                                        engagement.ShowPendingSignatureIcon = engagement.RequireServiceProviderSOWSignature;
                                    }

                                    // Builds text such as "<start> To <end>", with "To" localized.
                                    // The text is empty when either date field is null.
                                    engagement.Duration = engagement.StartDate != null && engagement.EndDate != null ?
                                    engagement.StartDate.FieldValue + " " + CultureUtility.GetResxNameByValue("To") + " " + engagement.EndDate.FieldValue : "";
                                    // this condition can be a case when user scrolls down too fast the record may repeat by few times.
                                    if (!TempSOWManagerEngagements.Any((p => p.EngagementID == engagement.EngagementID)))
                                    {
                                        TempSOWManagerEngagements.Add(engagement);
                                    }
                                }

                                // update the observable collection to reflect in view
                                SOWManagerEngagements = TempSOWManagerEngagements.ToObservableCollection<SOWManagerEngagementInfo>();

                                // Dropdown options are collected only from unfiltered pages,
                                // de-duplicated by name across pages, and then passed to the
                                // filter view model.
                                if (!IsFromFilter)
                                {
                                    // Adding all the unique values in filter ddls from all the records
                                    if (r.SOWEngagementServiceProvider != null && r.SOWEngagementServiceProvider.Any())
                                    {
                                        foreach (var provider in r.SOWEngagementServiceProvider)
                                        {
                                            if (!SOWEngagementServiceProviders.Any((p => p.ServiceProviderName == provider.ServiceProviderName)))
                                            {
                                                SOWEngagementServiceProviders.Add(provider);
                                            }
                                        }

                                        FilterManageEngagementPageVM.SOWEngagementServiceProviders = SOWEngagementServiceProviders;
                                    }

                                    if (r.SOWEngagementPrimaryManager != null && r.SOWEngagementPrimaryManager.Any())
                                    {
                                        foreach (var manager in r.SOWEngagementPrimaryManager)
                                        {
                                            if (!SOWEngagementPrimaryManagers.Any((p => p.PrimaryManager == manager.PrimaryManager)))
                                            {
                                                SOWEngagementPrimaryManagers.Add(manager);
                                            }
                                        }

                                        FilterManageEngagementPageVM.SOWEngagementPrimaryManagers = SOWEngagementPrimaryManagers;
                                    }
                                }

                                // Each successful response's filter field definitions are stored
                                // here and in the filter view model, so BindFilterData can hand
                                // them to a rebuilt filter view model later.
                                FilterManageEngagementPageVM.FilterEngagementName = this.FilterEngagementName = r.FilterEngagementName;
                                FilterManageEngagementPageVM.FilterStartDate = this.FilterStartDate = r.FilterStartDate;
                                FilterManageEngagementPageVM.FilterEndDate = this.FilterEndDate = r.FilterEndDate;
                                FilterManageEngagementPageVM.FilterApprovedBudget = this.FilterApprovedBudget = r.FilterApprovedBudget;
                            }
                            else
                            {
                                DialogService.ShowMessage(r);
                            }

                            // Cleared after both success and a failed result, so later scrolling
                            // pages by offset again. An exception thrown earlier in this block
                            // leaves it set.
                            IsFromFilter = false;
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
            else
            {
                IsBusy = false;
            }
        }

        private void BindFilterData()
        {
            // Preselects the division whose Value matches the user's ClientID. It is null when the
            // user's division list has no match.
            FilterManageEngagementPageVM.SelectedDivision = App.UserSession.CurrentUserInfo.DivisionDropDownItems
                .Where(division => division.Value == Convert.ToString(App.UserSession.CurrentUserInfo.ClientID)).FirstOrDefault();

            FilterManageEngagementPageVM.RequisitionTypeList = App.UserSession.RequisitionTypes;
            FilterManageEngagementPageVM.SelectedRequisitionType = App.UserSession.SelectedRequisionType;

            FilterManageEngagementPageVM.FilterEngagementName = this.FilterEngagementName;
            FilterManageEngagementPageVM.FilterStartDate = this.FilterStartDate;
            FilterManageEngagementPageVM.FilterEndDate = this.FilterEndDate;
            FilterManageEngagementPageVM.FilterApprovedBudget = this.FilterApprovedBudget;
            // Gives the filter view model the dropdown lists gathered so far, so they survive a
            // reset.
            FilterManageEngagementPageVM.SOWEngagementServiceProviders = this.SOWEngagementServiceProviders;
            FilterManageEngagementPageVM.SOWEngagementPrimaryManagers = this.SOWEngagementPrimaryManagers;
        }

        /// <summary>
        /// Checks four min/max pairs in order: available-for-invoice, approved budget, start dates
        /// and end dates. A pair is checked only when both ends are filled. The first failure
        /// returns false with that pair's message from ValidateMaxMin; the date pairs pass true to
        /// it and the amount pairs pass false.
        /// </summary>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedMinAvailableForInvoice) && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedMaxAvailableForInvoice)
                && !EntryTextValidation.ValidateMaxMin(FilterManageEngagementPageVM.SelectedMinAvailableForInvoice, FilterManageEngagementPageVM.SelectedMaxAvailableForInvoice, false, out errorMessage))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedMinApprovedBudget) && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedMaxApprovedBudget)
                && !EntryTextValidation.ValidateMaxMin(FilterManageEngagementPageVM.SelectedMinApprovedBudget, FilterManageEngagementPageVM.SelectedMaxApprovedBudget, false, out errorMessage))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedStartMinDate) && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedStartMaxDate)
                && !EntryTextValidation.ValidateMaxMin(FilterManageEngagementPageVM.SelectedStartMinDate, FilterManageEngagementPageVM.SelectedStartMaxDate, true, out errorMessage))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedEndMinDate) && !string.IsNullOrEmpty(FilterManageEngagementPageVM.SelectedEndMaxDate)
                && !EntryTextValidation.ValidateMaxMin(FilterManageEngagementPageVM.SelectedEndMinDate, FilterManageEngagementPageVM.SelectedEndMaxDate, true, out errorMessage))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
