/*
 * Presents a paged, filterable list of SOW requisitions and drives navigation from it. The
 * constructor can preset the filter for the action-required view and then loads the first page.
 * LoadSowRequisitions builds one request from the filter view model and the user session, and
 * appends each page the service returns. Scrolling asks for more rows, and Apply asks for a fresh
 * filtered load. IsBusy, IsFromFilter, _isFilterApplied, RecordCount and ItemTreshold are shared
 * between these paths and decide whether a call goes out and which offset it uses. Search, detail
 * and the pending-signature popup hand off to other view models or to a popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// ViewModel for the SOW requisitions list
    /// </summary>
    public class SowRequisitionsListPageViewModel : BaseListViewModel
    {
        #region [Properties]

        /// <summary>
        /// Set once by the constructor. DetailPageCommand reads it to decide whether the detail
        /// page opens in manager-approve mode.
        /// </summary>
        private bool _isfromActionRequired;
        /// <summary>
        /// Becomes true after the first filtered load. From then on, requests stop sending the
        /// default status list, and nothing in this class clears it.
        /// </summary>
        private bool _isFilterApplied;
        /// <summary>
        /// Backing field for the filter view model. The getter creates it lazily, so reads never
        /// see null.
        /// </summary>
        private FilterSowRequisitionsListPageViewModel _filterSowRequisitionsListPageVM;

        /// <summary>
        /// Filter Sow Requisitions List Page ViewModel
        /// </summary>
        public FilterSowRequisitionsListPageViewModel FilterSowRequisitionsListPageVM
        {
            get
            {
                // Lazy creation means the constructor and LoadSowRequisitions can read filter
                // fields before any filter page has been opened.
                return _filterSowRequisitionsListPageVM ?? (_filterSowRequisitionsListPageVM = new FilterSowRequisitionsListPageViewModel());
            }

            set
            {
                // A null assignment is ignored, so the filter view model can be replaced but never
                // removed.
                if (value != null)
                {
                    SetProperty(ref _filterSowRequisitionsListPageVM, value);
                }
            }
        }

        /// <summary>
        /// Selected SOW Requisitionsource
        /// </summary>
        private SOWRequisitionList _selectedRequisition;
        public SOWRequisitionList SelectedRequisition
        {
            get
            {
                return _selectedRequisition;

            }
            set
            {
                // Null is ignored, so clearing the selection in the view does not drop the last
                // selected requisition.
                if (value != null)
                {

                    SetProperty(ref _selectedRequisition, value);

                }
            }
        }

        private ObservableCollection<SOWRequisitionList> _sowRequisitionsList;
        /// <summary>
        /// sow Requisitions List 
        /// </summary>
        public ObservableCollection<SOWRequisitionList> SowRequisitionsList
        {
            // Created on first read, so Any() and Count in LoadSowRequisitions never see null.
            get { return _sowRequisitionsList ?? (_sowRequisitionsList = new ObservableCollection<SOWRequisitionList>()); }
            set
            {
                if (value != null)
                {
                    // Replacing the collection instead of mutating it is how each loaded page
                    // reaches the bound list.
                    SetProperty(ref _sowRequisitionsList, value);
                }
            }
        }

        /// <summary>
        /// Temp sow Requisitions List 
        /// </summary>
        private ObservableCollection<SOWRequisitionList> _tempSowRequisitionsList;
        public ObservableCollection<SOWRequisitionList> TempSowRequisitionsList
        {
            // Pages are accumulated and de-duplicated here. After each response
            // SowRequisitionsList is rebuilt from this list.
            get { return _tempSowRequisitionsList ?? (_tempSowRequisitionsList = new ObservableCollection<SOWRequisitionList>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _tempSowRequisitionsList, value);
                }
            }
        }

        /// <summary>
        /// Confirm Pop contentview
        /// </summary>
        private ContentView _confirmPopConentview;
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
                    // Null is ignored. This is what lets PendingSignatureIconClickedCommand build
                    // the popup only on its first use.
                    SetProperty(ref _confirmPopConentview, value);
                }
            }
        }

        #endregion [End of Properties]

        #region '[CONSTRUCTOR]'

        /// <summary>
        /// Constructor sow Requisitions List PageViewModel
        /// </summary>
        public SowRequisitionsListPageViewModel(bool isActionRequired = false)
        {
            try
            {
                // The page header comes from localized resources.
                DetailPageHeader = CultureUtility.GetResxNameByValue("SOW_Requisitions");
                this._isfromActionRequired = isActionRequired;

                // The action-required entry point clears the requisition-status filter and presets
                // pending signature to Yes. For manager types it presets hiring, regional and
                // department, joined with commas into a single value. These presets must be in
                // place before the first LoadSowRequisitions call below, so the first request
                // already uses them.
                if (isActionRequired)
                {
                    FilterSowRequisitionsListPageVM.HandleClearCommand("requisitionstatus");
                    FilterSowRequisitionsListPageVM.SelectedPendingSignature = new MultiSelectDropDownItem() { Name = "Yes", Value = "true" };
                    FilterSowRequisitionsListPageVM.ManagerTypeValue = ((int)CalbeNex.Utilities.StatusTypeEnums.ManagerType.HiringManager).ToString() + "," +
                        ((int)StatusTypeEnums.ManagerType.RegionalManager).ToString() + "," +
                        ((int)StatusTypeEnums.ManagerType.DepartmentManager).ToString();
                }

                // Loads the first page at offset 0. With isFromLoadMore false, ItemTreshold is
                // reset to 1.
                LoadSowRequisitions();

                // Called when the list scrolls to its threshold. Each call asks for the next page
                // of 10. CanExecute turns false while a load is running.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadSowRequisitions(true);
                }
                , (obj) => !IsBusy);
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the view model is still created even
                // if the preset or the first load fails.
                LoggerService.LogException(e, true);
            }
        }
        #endregion '[END CONSTRUCTOR]'

        #region [Public Commands]


        /// <summary>
        /// Gets or sets the item treshold reached command.
        /// </summary>
        /// <value>The item treshold reached command.</value>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Lazily created. The new modifier hides the base class member of the same name.
        /// </summary>
        private Command<SOWRequisitionList> _detailPageCommand;
        /// <summary>
        /// Requisition Detail Page Command
        /// </summary>
        public new Command<SOWRequisitionList> DetailPageCommand
        {
            get
            {
                return _detailPageCommand ??
                    (_detailPageCommand = new Xamarin.Forms.Command<SOWRequisitionList>((SOWRequisitionList item) =>
                    {
                        try
                        {
                            // Manager-approve mode is passed only when this list was opened as
                            // action-required and the tapped item shows a pending-signature icon.
                            // Otherwise it is always false.
                            bool managerapprove = _isfromActionRequired ? item.ShowPendingSignatureIcon : false;
                            AppNavigationService.NavigateTo(new SowRequisitionViewDetailPageViewModel(item, managerapprove));
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e, true);
                        }
                    }, (SOWRequisitionList _) => !IsBusy));
            }
            set
            {
                _detailPageCommand = value;
            }
        }

        /// <summary>
        /// Reset Command
        /// </summary>
        private ICommand _resetCommand;
        /// <summary>
        /// Hides the base ResetCommand. It disables itself while a load is in progress.
        /// </summary>
        public new ICommand ResetCommand
        {
            get
            {
                return _resetCommand ??
                    (_resetCommand = new Xamarin.Forms.Command(obj =>
                    {
                        try
                        {

                            // Resets the filter by swapping in a new filter view model. The list
                            // is not reloaded here; only a later Apply uses the cleared values.
                            FilterSowRequisitionsListPageVM = new FilterSowRequisitionsListPageViewModel();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e, true);
                        }
                    }, (object _) => !IsBusy));
            }
            set { _resetCommand = value; }
        }

        /// <summary>
        /// Apply Command
        /// </summary>
        private ICommand _applyCommand;
        /// <summary>
        /// Validates the filter ranges, reloads from the first page and then leaves the filter
        /// page.
        /// </summary>
        public new ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ??
                    (_applyCommand = new Xamarin.Forms.Command(obj =>
                    {
                        try
                        {
                            string error = string.Empty;

                            // If validation fails, the first failing range message is shown and
                            // nothing is reloaded.
                            if (!this.CheckValidation(out error))
                            {
                                this.DialogService.InfoDailog(error, string.Empty);
                            }
                            else
                            {
                                // IsFromFilter makes the next load use offset 0 and start a new
                                // temp list.
                                IsFromFilter = true;
                                // Emptying the list is required. Otherwise the guard at the top of
                                // LoadSowRequisitions would see a full list and return before the
                                // filtered request is sent.
                                SowRequisitionsList = new ObservableCollection<SOWRequisitionList>();
                                LoadSowRequisitions();
                                // The app navigates back right after the request is sent. The
                                // results arrive later, through the service callback.
                                AppNavigationService.GoBack();
                            }
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e, true);
                        }
                    }, (object _) => !IsBusy));
            }
            set { _applyCommand = value; }
        }
        Xamarin.Forms.Command _searchCommand;
        /// <summary>
        /// Opens the filter page. It first syncs the manager-type checkboxes with the stored
        /// comma-separated ManagerTypeValue.
        /// </summary>
        public Xamarin.Forms.Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Xamarin.Forms.Command(() =>
                {
                    try
                    {
                        //bind Manager Type-----
                        if (!string.IsNullOrEmpty(FilterSowRequisitionsListPageVM.ManagerTypeValue))
                        {
                            // For example, "1,3" becomes [1, 3], and only items whose Value
                            // converts to 1 or 3 get ticked. A non-numeric part makes int.Parse
                            // throw, which is logged below and stops navigation.
                            List<int> managerTypeList = FilterSowRequisitionsListPageVM.ManagerTypeValue.Split(',').Select(int.Parse).ToList();

                            if (managerTypeList != null && managerTypeList.Any())
                            {
                                foreach (var item in FilterSowRequisitionsListPageVM.ManagerTypeList)
                                {
                                    item.IsSelect = managerTypeList.Contains(Convert.ToInt32(item.Value));
                                }
                            }


                            // The display text is the selected item names joined with commas. If
                            // nothing is selected, the previous ManagerType text is kept.
                            List<string> selctedFields = FilterSowRequisitionsListPageVM.ManagerTypeList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            if (selctedFields.Any())
                            {
                                FilterSowRequisitionsListPageVM.ManagerType = string.Join(",", selctedFields);
                            }
                        }
                        //bind Manager Type-----

                        AppNavigationService.NavigateTo(this, FilterSowRequisitionsListPageVM);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }));
            }
            set { _searchCommand = value; }
        }

        private Xamarin.Forms.Command _pendingSignatureIconClickedCommand;
        /// <summary>
        /// Gets or sets the pending signature icon clicked command.
        /// </summary>
        /// <value>The pending signature icon clicked command.</value>
        public Xamarin.Forms.Command PendingSignatureIconClickedCommand
        {
            get
            {
                // The popup content is built only once. Later clicks just show the existing view
                // again.
                return _pendingSignatureIconClickedCommand ?? (_pendingSignatureIconClickedCommand = new Xamarin.Forms.Command(() =>
                {
                    try
                    {
                        if (ConfirmPopConentview == null)
                        {
                            ConfirmPopConentview = new ContentView();
                            // A confirm dialog with localized title, text, OK and Cancel labels.
                            // Its close button is wired to CloseButtonCommand so it can hide
                            // itself.
                            ConfirmPopConentview.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE_ICON"),
                                CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT_ICON"),
                                CultureUtility.GetResxNameByValue("Btn_OK"),
                                CultureUtility.GetResxNameByValue("Cancel"), false, App.IsUSerLoggedIn)
                            { CloseButtonCommand = this.CloseButtonCommand };
                        }

                        // Visibility is controlled only by this flag, for both the first and every
                        // later click.
                        this.IsConfirmPopupVisible = true;

                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }));
            }
            set { _pendingSignatureIconClickedCommand = value; }
        }

        private Xamarin.Forms.Command _closeButtonCommand;
        public Xamarin.Forms.Command CloseButtonCommand
        {
            get
            {
                return _closeButtonCommand ?? (_closeButtonCommand = new Xamarin.Forms.Command(() =>
                {
                    try
                    {
                        // Only hides the popup. ConfirmPopConentview is kept for reuse.
                        this.IsConfirmPopupVisible = false;
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }));
            }
            set { _closeButtonCommand = value; }
        }

        #endregion [End of Public Commands]


        #region [Private Methods]
        /// <summary>
        /// Gets the sow Requisitions List
        /// </summary>
        private void LoadSowRequisitions(bool isFromLoadMore = false)
        {
            // Guards against overlapping loads. Every path that gets past this point must clear
            // IsBusy again: the early return below, the ReqID catch, or the service callback's
            // finally.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Once every record the server reported is loaded, loading stops. ItemTreshold -1
            // keeps the list from asking for more. For example, with RecordCount 23 and 30 items
            // loaded, nothing is sent. A list of 0 items always passes this check.
            if (SowRequisitionsList.Any() && SowRequisitionsList.Count >= this.RecordCount)
            {
                this.IsBusy = false;
                this.ItemTreshold = -1;
                return;
            }

            // By this point the list is empty or shorter than RecordCount, so a request is built.
            if (!(SowRequisitionsList.Count > 0 && SowRequisitionsList.Count >= this.RecordCount && !IsFromFilter))
            {
                // Only a fresh load resets the threshold to 1. A load-more call leaves it as it
                // is.
                if (!isFromLoadMore) { this.ItemTreshold = 1; }
                // Pages are 10 rows. The offset is the number of rows already shown, so with 20
                // loaded the next request has Offset 20. A filter load always starts at 0.
                var request = new FilterSOWRequisitionsListRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    PageSize = 10,
                    Offset = (IsFromFilter) ? 0 : (SowRequisitionsList.Count),
                    ClientId = App.UserSession.CurrentUserInfo.ClientID
                };

                // A filter load starts a new temp list, so earlier pages are not merged with the
                // filtered results. IsFromFilter is cleared here, so later load-more calls page
                // normally.
                if (IsFromFilter)
                {
                    TempSowRequisitionsList = new ObservableCollection<SOWRequisitionList>();
                    IsFromFilter = false;
                    _isFilterApplied = true;
                }
                else if (!_isFilterApplied)
                {
                    // Before any filter has been applied, the request defaults to three statuses
                    // joined with commas. A selected status filter below overrides this.
                    request.ReqStatus = ((int)CalbeNex.Utilities.StatusTypeEnums.SowRequisitionStatus.SubmittedSoW).ToString() + "," +
                        ((int)StatusTypeEnums.SowRequisitionStatus.SoWReApproveOrFinalApproveRegionalManager).ToString() + "," +
                        ((int)StatusTypeEnums.SowRequisitionStatus.RevisedSoW).ToString();
                }

                // Name, type and service class are always copied from the filter, even when they
                // are empty.
                request.ReqName = this.FilterSowRequisitionsListPageVM.ReqName;
                request.ReqTypeID = this.FilterSowRequisitionsListPageVM.RequisitionTypeID;
                request.ServiceClass = this.FilterSowRequisitionsListPageVM.ServiceClassification;

                if (FilterSowRequisitionsListPageVM != null && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.ReqID))
                {
                    // Convert.ToInt32 throws on a non-numeric ID. IsBusy is cleared before the
                    // exception is passed on to the caller.
                    try
                    {
                        request.ReqID = Convert.ToInt32(this.FilterSowRequisitionsListPageVM.ReqID);
                    }
                    catch
                    {
                        this.IsBusy = false;
                        throw;
                    }
                }

                // Each min/max field is sent only when it has text. It is converted to an
                // invariant English value first; empty text sends null, so the server applies no
                // bound.
                if (FilterSowRequisitionsListPageVM.MinEstimatedCost != null && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MinEstimatedCost))
                {
                    request.MinEstimatedCost = CultureUtility.GetDecimalValueInEnglish(this.FilterSowRequisitionsListPageVM.MinEstimatedCost);
                }
                else
                {
                    request.MinEstimatedCost = null;
                }

                if (FilterSowRequisitionsListPageVM.MaxEstimatedCost != null && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MaxEstimatedCost))
                {
                    request.MaxEstimatedCost = CultureUtility.GetDecimalValueInEnglish(this.FilterSowRequisitionsListPageVM.MaxEstimatedCost);
                }
                else
                {
                    request.MaxEstimatedCost = null;
                }

                // Dates follow the same rule as costs: empty text sends null, and other text is
                // converted with GetDateValueInEnglish.
                if (FilterSowRequisitionsListPageVM.MinReqStartDate != null && !string.IsNullOrEmpty(FilterSowRequisitionsListPageVM.MinReqStartDate))
                {
                    request.MinReqStartDate = CultureUtility.GetDateValueInEnglish(this.FilterSowRequisitionsListPageVM.MinReqStartDate);
                }
                else
                {
                    request.MinReqStartDate = null;
                }

                if (FilterSowRequisitionsListPageVM.MaxReqStartDate != null && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MaxReqStartDate))
                {
                    request.MaxReqStartDate = CultureUtility.GetDateValueInEnglish(this.FilterSowRequisitionsListPageVM.MaxReqStartDate);
                }
                else
                {
                    request.MaxReqStartDate = null;
                }

                if (FilterSowRequisitionsListPageVM.MinReqEndDate != null && !string.IsNullOrEmpty(FilterSowRequisitionsListPageVM.MinReqEndDate))
                {
                    request.MinReqEndDate = CultureUtility.GetDateValueInEnglish(this.FilterSowRequisitionsListPageVM.MinReqEndDate);
                }
                else
                {
                    request.MinReqEndDate = null;
                }

                if (FilterSowRequisitionsListPageVM.MaxReqEndDate != null && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MaxReqEndDate))
                {
                    request.MaxReqEndDate = CultureUtility.GetDateValueInEnglish(this.FilterSowRequisitionsListPageVM.MaxReqEndDate);
                }
                else
                {
                    request.MaxReqEndDate = null;
                }

                // A status list replaces the default only when both the status ID text and the
                // selected status are set.
                if (!string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.ReqStatusID) && this.FilterSowRequisitionsListPageVM.SelectedStatus != null)
                {
                    request.ReqStatus = FilterSowRequisitionsListPageVM.ReqStatusID;
                }
                // In the action-required view this sends the preset "true" from the constructor.
                if (FilterSowRequisitionsListPageVM.SelectedPendingSignature != null)
                {
                    request.PendingSOWSignature = FilterSowRequisitionsListPageVM.SelectedPendingSignature.Value;
                }

                // Service providers are scoped to their vendor and client, from the vendor contact
                // when present and otherwise from the user info.
                if (App.UserSession.CurrentUserInfo.UserTypeID == ((int)StatusTypeEnums.UserType.ServiceProvider))
                {
                    request.VendorId = (App.UserSession.VendorContatcs != null ? App.UserSession.VendorContatcs.VendorID : App.UserSession.CurrentUserInfo.VendorID);
                    request.ClientId = (App.UserSession.VendorContatcs != null ? App.UserSession.VendorContatcs.ClientID : App.UserSession.CurrentUserInfo.ClientID);
                }

                // Comes after the service-provider block so that a selected agreement overrides
                // the vendor and client set above.
                if (this.FilterSowRequisitionsListPageVM.SelectedAgreement != null)
                {
                    request.VendorId = this.FilterSowRequisitionsListPageVM.SelectedAgreement.VendorID;
                    request.ClientId = this.FilterSowRequisitionsListPageVM.SelectedAgreement.ClientID;
                }

                // Manager types go into the request only for management staff. For other user
                // types the value is not sent at all.
                if (App.UserSession.CurrentUserInfo.UserTypeID == ((int)StatusTypeEnums.UserType.ManagementStaff))
                {
                    request.ManagerType = FilterSowRequisitionsListPageVM.ManagerTypeValue;
                }

                request.SortColumnName = this.FilterSowRequisitionsListPageVM.SortBy;
                request.IsSortInAscendingOrder = this.FilterSowRequisitionsListPageVM.IsSortInAscendingOrder;

                ServiceCaller.CallHostService<FilterSOWRequisitionsListRequest, SOWRequisitionsListResponse>(request, methodName: "FilterSOWRequisitionsListRequest",
                    callback: (SOWRequisitionsListResponse sowRequisitionResponse) =>
                    {
                        try
                        {
                            // On a failed result the service message is shown, and RecordCount and
                            // the list stay as they were.
                            if (sowRequisitionResponse.ResultSuccess)
                            {
                                this.RecordCount = sowRequisitionResponse.RecordCount;
                                // The empty-list message depends on the server's total count, not
                                // on the size of this page.
                                this.IsVisibleNoRecords = this.RecordCount == 0;

                                if (sowRequisitionResponse.SOWRequisitionsInfo.Count == 0)
                                {
                                    // An empty page stops further load-more requests. The finally
                                    // block still clears IsBusy after this return.
                                    this.ItemTreshold = -1;

                                    return;
                                }

                                foreach (SOWRequisitionList item in sowRequisitionResponse.SOWRequisitionsInfo)
                                {
                                    // The pending-signature icon follows the manager or the
                                    // service-provider signature flag, depending on the user type.
                                    // For other user types the item's value is left unchanged.
                                    if (App.UserSession.CurrentUserInfo.UserTypeID == ((int)StatusTypeEnums.UserType.ManagementStaff))
                                    {
                                        item.ShowPendingSignatureIcon = item.RequireManagerSOWSignature;
                                    }

                                    if (App.UserSession.CurrentUserInfo.UserTypeID == ((int)StatusTypeEnums.UserType.ServiceProvider))
                                    {
                                        item.ShowPendingSignatureIcon = item.RequireServiceProviderSOWSignature;
                                    }

                                    // An item's detail is visible only when the item allows
                                    // viewing and the user has the view permission. The permission
                                    // is checked again for every item.
                                    var hasDetailPermission = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/view");
                                    item.IsDetailVisiible = item.CanView && hasDetailPermission;

                                    // To Avoide Duplicate
                                    if (!TempSowRequisitionsList.Any(p => p.ReqID == item.ReqID))
                                    {
                                        TempSowRequisitionsList.Add(item);
                                    }

                                }
                                // Assigning a new collection raises the change notification
                                // through SetProperty, so the bound list refreshes with all
                                // accumulated items.
                                SowRequisitionsList = TempSowRequisitionsList?.ToObservableCollection();
                            }
                            else
                            {
                                this.DialogService.ShowMessage(sowRequisitionResponse);
                            }
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e, true);
                        }
                        finally
                        {
                            // Runs whether the callback succeeded, failed or returned early, so
                            // the next scroll or apply can load again.
                            this.IsBusy = false;
                        }
                    });
            }
        }


        /// <summary>
        /// Method to check Validation
        /// </summary>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        private bool CheckValidation(out string error)
        {
            // Each min/max pair is checked only when both ends have text. The first failing pair
            // returns false with the error from ValidateMaxMin. The third argument is true for the
            // two date pairs and false for the cost pair.
            bool valid = true;
            error = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MinReqStartDate) && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MaxReqStartDate) &&
                    !EntryTextValidation.ValidateMaxMin(this.FilterSowRequisitionsListPageVM.MinReqStartDate, this.FilterSowRequisitionsListPageVM.MaxReqStartDate, true, out error))
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MinReqEndDate) && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MaxReqEndDate) &&
                    !EntryTextValidation.ValidateMaxMin(this.FilterSowRequisitionsListPageVM.MinReqEndDate, this.FilterSowRequisitionsListPageVM.MaxReqEndDate, true, out error))
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MinEstimatedCost) && !string.IsNullOrEmpty(this.FilterSowRequisitionsListPageVM.MaxEstimatedCost) &&
                  !EntryTextValidation.ValidateMaxMin(this.FilterSowRequisitionsListPageVM.MinEstimatedCost, this.FilterSowRequisitionsListPageVM.MaxEstimatedCost, false, out error))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // If a check throws, the exception is logged and the method returns true with
                // whatever error text was set, so the filter is applied anyway.
                LoggerService.LogException(e, true);
            }

            return valid;
        }
        #endregion [End of Private Methods]

    }
}
