/*
 * Shows a paged list of supplier engagements fetched from the host service, with a separate filter
 * view model that holds the search criteria. A single request object is built in the constructor
 * and reused for every load, so filter values set on it stay for later pages. The constructor can
 * pre-filter for a push notification or for pending signatures, then loads the first page; the
 * threshold command loads more. Search syncs the pending-signature picks and opens the filter
 * page, and Apply checks the date ranges, clears the list and reloads from offset zero. IsBusy
 * lets only one request run at a time.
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
    /// <summary>
    /// Class for SupplierManageEngagementListPageViewModel
    /// </summary>
    public class SupplierManageEngagementListPageViewModel : BaseListViewModel
    {
        #region Varaibles
        private FilterSupplierEngagementRequest loadSupplierEngagementRequest;
        private ObservableCollection<SOWSupplierEngagementInfo> _sowSupplierEngagements;
        private ObservableCollection<SOWSupplierEngagementInfo> _tempSOWSupplierEngagements;
        private FilterSupplierManageEngagementsPageViewModel _filterSupplierManageEngagementPageVM;
        private SOWSupplierEngagementInfo _selectedSupplierEngagement;
        private string _filterEngagementName;
        private string _filterStartDate;
        private string _filterEndDate;
        private string _filterApprovedBudget;
        private List<SOWEngagementServiceProvider> _sowEngagementServiceProviders;
        private List<SOWEngagementPrimaryManager> _sowEngagementPrimaryManagers;
        private ContentView _confirmPopConentview;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;
        private ICommand _detailPageCommand;
        private Command _pendingSignatureIconClickedCommand;
        private Command _closeButtonCommand;
        #endregion
        /// <summary>
        /// Gets or sets the SOW supplier engagements.
        /// </summary>
        public ObservableCollection<SOWSupplierEngagementInfo> SOWSupplierEngagements
        {
            get => _sowSupplierEngagements ?? (_sowSupplierEngagements = new ObservableCollection<SOWSupplierEngagementInfo>());
            set => SetProperty(ref _sowSupplierEngagements, value);
        }

        /// <summary>
        /// Accumulates every page received since the last filter load; each response is merged in
        /// here and then copied into SOWSupplierEngagements. A null assignment is ignored.
        /// </summary>
        public ObservableCollection<SOWSupplierEngagementInfo> TempSOWSupplierEngagements
        {
            get => _tempSOWSupplierEngagements ?? (_tempSOWSupplierEngagements = new ObservableCollection<SOWSupplierEngagementInfo>());
            set
            {
                if (value != null)
                    SetProperty(ref _tempSOWSupplierEngagements, value);
            }
        }
        /// <summary>
        /// Gets or sets the filter supplier manage engagement page vm.
        /// </summary>
        public FilterSupplierManageEngagementsPageViewModel FilterSupplierManageEngagementPageVM
        {
            // Created on first read. The setter ignores null, so ResetCommand is the way to start
            // over with default criteria.
            get => _filterSupplierManageEngagementPageVM ?? (_filterSupplierManageEngagementPageVM = new FilterSupplierManageEngagementsPageViewModel());
            set
            {
                if (value != null)
                    SetProperty(ref _filterSupplierManageEngagementPageVM, value);
            }
        }
        /// <summary>
        /// Gets or sets the selected supplier engagement.
        /// </summary>
        public SOWSupplierEngagementInfo SelectedSupplierEngagement
        {
            get => _selectedSupplierEngagement ?? (_selectedSupplierEngagement = new SOWSupplierEngagementInfo());
            set => SetProperty(ref _selectedSupplierEngagement, value);
        }
        /// <summary>
        /// Gets or sets the name of the filter engagement.
        /// </summary>
        /// <value>
        /// The name of the filter engagement.
        /// </value>
        public string FilterEngagementName
        {
            get => _filterEngagementName;
            set => SetProperty(ref _filterEngagementName, value);
        }
        /// <summary>
        /// Gets or sets the filter start date.
        /// </summary>
        /// <value>
        /// The filter start date.
        /// </value>
        public string FilterStartDate
        {
            get => _filterStartDate;
            set => SetProperty(ref _filterStartDate, value);
        }
        /// <summary>
        /// Gets or sets the filter end date.
        /// </summary>
        /// <value>
        /// The filter end date.
        /// </value>
        public string FilterEndDate
        {
            get => _filterEndDate;
            set => SetProperty(ref _filterEndDate, value);
        }
        /// <summary>
        /// Gets or sets the filter approved budget.
        /// </summary>
        /// <value>
        /// The filter approved budget.
        /// </value>
        public string FilterApprovedBudget
        {
            get => _filterApprovedBudget;
            set => SetProperty(ref _filterApprovedBudget, value);
        }
        /// <summary>
        /// Gets or sets the engagement service providers.
        /// </summary>
        /// <value>
        /// The engagement service providers.
        /// </value>
        public List<SOWEngagementServiceProvider> SOWEngagementServiceProviders
        {
            get => _sowEngagementServiceProviders ?? (_sowEngagementServiceProviders = new List<SOWEngagementServiceProvider>());
            set => SetProperty(ref _sowEngagementServiceProviders, value);
        }
        /// <summary>
        /// Gets or sets the engagement primary managers.
        /// </summary>
        /// <value>
        /// The engagement primary managers.
        /// </value>
        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManagers
        {
            get => _sowEngagementPrimaryManagers ?? (_sowEngagementPrimaryManagers = new List<SOWEngagementPrimaryManager>());
            set => SetProperty(ref _sowEngagementPrimaryManagers, value);
        }
        /// <summary>
        /// Gets or sets the confirm pop contentview.
        /// </summary>
        public ContentView ConfirmPopConentview
        {
            // Built on first use by PendingSignatureIconClickedCommand. The setter ignores null,
            // so once set it stays for the life of this view model.
            get => _confirmPopConentview;
            set
            {
                if (value != null)
                    SetProperty(ref _confirmPopConentview, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplierManageEngagementListPageViewModel" /> class.
        /// </summary>
        public SupplierManageEngagementListPageViewModel(bool isFromPush = false, int engId = 0, int reqTypeId = 0, bool isfromActionRequired = false)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Engagements");
                // Created once and changed in place by later loads. Fields set here or in the
                // branches below persist until the filter block in LoadEngagementListData
                // overwrites them.
                loadSupplierEngagementRequest = new FilterSupplierEngagementRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };
                // A push notification narrows the first load to one engagement and requisition
                // type. The same values are copied into the filter view model, so the filter page
                // shows them and a later Apply keeps them.
                if (isFromPush)
                {
                    loadSupplierEngagementRequest.EngagementID = engId;
                    loadSupplierEngagementRequest.IsFromFilter = true;
                    loadSupplierEngagementRequest.RequisitionTypeID = reqTypeId;
                    FilterSupplierManageEngagementPageVM.SelectedRequisitionType = new DropDownItem { Value = Convert.ToString(reqTypeId) };
                    FilterSupplierManageEngagementPageVM.SelectedEngagementId = Convert.ToString(engId);
                }
                else if (isfromActionRequired)
                {
                    loadSupplierEngagementRequest.IsFromFilter = true;
                    // Stores the numeric values of the Sent and Delivered statuses as a
                    // comma-separated string in both the request and the filter view model.
                    // SearchCommand later parses the same string back to pre-select the
                    // pending-signature options.
                    loadSupplierEngagementRequest.PendingSOWSignature = FilterSupplierManageEngagementPageVM.PendingSignatureValue = DocusignStatus.Sent.GetHashCode().ToString() + "," + DocusignStatus.Delivered.GetHashCode().ToString();
                    // Clears the client ID set above for this case. A later filter load sets it
                    // again from the selected agreement or the user's client.
                    loadSupplierEngagementRequest.ClientID = 0;
                }
                
                // Passing false lets the first load set ItemTreshold back to 1.
                LoadEngagementListData(false);

                ItemTresholdReachedCommand = new Command(obj =>
                {
                    // Passing true leaves ItemTreshold as it is, so an earlier -1 still stops
                    // further threshold loads.
                    LoadEngagementListData(true);
                },
               _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Gets or sets the item treshold reached command.
        /// </summary>
        /// <value>
        /// The item treshold reached command.
        /// </value>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets the filter command.
        /// </summary>
        public ICommand SearchCommand
        {
            get => _searchCommand ?? (_searchCommand = new Command(() =>
            {
                try
                {
                    #region Pending signature implementation
                    if (!string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.PendingSignatureValue))
                    {
                        // int.Parse throws on a non-numeric part. The catch below logs it, and the
                        // filter page is then not opened.
                        var listPendinSignature = FilterSupplierManageEngagementPageVM.PendingSignatureValue.Split(',').Select(int.Parse).ToList();
                        if (listPendinSignature.Any())
                        {
                            foreach (var pendingSignature in FilterSupplierManageEngagementPageVM.PendingSignatureList)
                            {
                                // Each option is marked selected only when its value is in the
                                // parsed list. For "5,7", the options whose Value converts to 5 or
                                // 7 are selected and all others are cleared.
                                var value = Convert.ToInt32(pendingSignature.Value);
                                pendingSignature.IsSelect = listPendinSignature.Contains(value);
                            }
                            var selectedpendinglist = FilterSupplierManageEngagementPageVM.PendingSignatureList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedpendinglist.Any())
                            {
                                // PendingSignature gets the joined names of the selected options.
                                // When no option matches, it keeps its previous text.
                                FilterSupplierManageEngagementPageVM.PendingSignature = string.Join(",", selectedpendinglist);
                            }
                        }
                    }
                    #endregion
                    AppNavigationService.NavigateTo(this, FilterSupplierManageEngagementPageVM);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _searchCommand = value;
        }
        /// <summary>
        /// Gets or sets the clear filter command.
        /// </summary>
        public ICommand ResetCommand
        {
            get => _resetCommand ?? (_resetCommand = new Command(obj =>
            {
                try
                {
                    // Only the criteria are reset. The list and the shared request stay as they
                    // are until the next Apply rebuilds the request fields from this fresh
                    // instance.
                    FilterSupplierManageEngagementPageVM = new FilterSupplierManageEngagementsPageViewModel();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _resetCommand = value;
        }
        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        public ICommand ApplyCommand
        {
            get => _applyCommand ?? (_applyCommand = new Command(obj =>
            {
                try
                {
                    string errorMessage = string.Empty;
                    // On failure errorMessage holds the first failing range check's message, and
                    // the current list is left untouched.
                    if (ValidateFilterRequest(out errorMessage))
                    {
                        // IsFromFilter makes LoadEngagementListData request from offset 0 and
                        // rebuild the request's filter fields.
                        IsFromFilter = true;
                        // The list must be emptied first. Otherwise, when every record is already
                        // loaded, the guard at the top of LoadEngagementListData would return
                        // before the filtered request is sent.
                        SOWSupplierEngagements = new ObservableCollection<SOWSupplierEngagementInfo>();
                        LoadEngagementListData(false);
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
            }, _ => !IsBusy));
            set => _applyCommand = value;
        }
        /// <summary>
        /// G sets the call detail page command.
        /// </summary>
        public ICommand DetailPageCommand
        {
            get => _detailPageCommand ?? (_detailPageCommand = new Command<SOWSupplierEngagementInfo>(item =>
            {
                try
                {
                    // Picks the first non-empty of Division and ClientName, or an empty string.
                    string projectName = !(string.IsNullOrEmpty(item.Division)) ? item.Division : !(string.IsNullOrEmpty(item.ClientName)) ? item.ClientName : string.Empty;
                    // Takes the requisition type from the filter's selection when it has a value,
                    // then from the session's selection (a null Value counts as 0), and otherwise
                    // uses 0. A non-numeric value makes Convert.ToInt32 throw, which is logged,
                    // and no navigation happens.
                    int requisitionTypeId = ((FilterSupplierManageEngagementPageVM.SelectedRequisitionType != null) && !(string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedRequisitionType.Value))) ? Convert.ToInt32(FilterSupplierManageEngagementPageVM.SelectedRequisitionType.Value) : App.UserSession.SelectedRequisionType != null ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value ?? "0") : 0; 
                    AppNavigationService.NavigateTo(new EngagementDetailsPageViewModel(item.EngagementID, projectName, item.ServiceProviderName, item.ClientID, item.RequireChangeRequestAttachment, requisitionTypeId));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _detailPageCommand = value;
        }
        /// <summary>
        /// Gets or sets the pending signature icon clicked command.
        /// </summary>
        public Command PendingSignatureIconClickedCommand
        {
            get => _pendingSignatureIconClickedCommand ?? (_pendingSignatureIconClickedCommand = new Command(() =>
            {
                try
                {
                    // The popup is built once and reused. Its close button is bound to
                    // CloseButtonCommand, which only hides it again.
                    if (ConfirmPopConentview == null)
                    {
                        ConfirmPopConentview = new ContentView { Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE_ICON"), CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT_ICON"), CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Cancel"), false, App.IsUSerLoggedIn, false, null) { CloseButtonCommand = CloseButtonCommand } };
                    }
                    IsConfirmPopupVisible = true;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _pendingSignatureIconClickedCommand = value;
        }
        /// <summary>
        /// Gets or sets the close button command.
        /// </summary>
        public Command CloseButtonCommand
        {
            get => _closeButtonCommand ?? (_closeButtonCommand = new Command(() =>
            {
                try
                {
                    IsConfirmPopupVisible = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _closeButtonCommand = value;
        }
        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="isFromLoadMore">if set to <c>true</c> [is load more].</param>
        public void LoadEngagementListData(bool isFromLoadMore = false)
        {
            // One request at a time. IsBusy is cleared in the response callback's finally
            // block, or below when no request is sent.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // When the list already holds the server's total, no request is sent and ItemTreshold
            // is set to -1 to stop further threshold loads.
            if (SOWSupplierEngagements.Any() && SOWSupplierEngagements.Count == RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // Loads when the list is empty, when it has fewer items than the server total, or when
            // a new filter was applied. In the remaining case IsBusy is reset without a request.
            if (SOWSupplierEngagements.Count <= 0 || SOWSupplierEngagements.Count < RecordCount || IsFromFilter)
            {
                if (!isFromLoadMore)
                {
                    // A fresh load switches threshold loading back on; load-more calls keep the
                    // current value.
                    ItemTreshold = 1;
                }
                loadSupplierEngagementRequest.PageSize = 10;
                // Paging continues from the current count. With 20 items and a RecordCount of 35,
                // the request asks for 10 items from offset 20; a filter load always starts at 0.
                loadSupplierEngagementRequest.Offset = IsFromFilter ? 0 : SOWSupplierEngagements.Count;
                #region Filter
                if (IsFromFilter)
                {

                    // The accumulator is replaced, so the filtered results replace the earlier
                    // pages instead of being appended to them.
                    TempSOWSupplierEngagements = new ObservableCollection<SOWSupplierEngagementInfo>();
                    // An agreement with a positive ClientID narrows the request to that client and
                    // uses its name as Division. Otherwise the user's own client is used with an
                    // empty Division, which also replaces the 0 set for the action-required case.
                    if (FilterSupplierManageEngagementPageVM.SelectedAgreement != null && FilterSupplierManageEngagementPageVM.SelectedAgreement.ClientID > 0)
                    {
                        loadSupplierEngagementRequest.ClientID = FilterSupplierManageEngagementPageVM.SelectedAgreement.ClientID;
                        loadSupplierEngagementRequest.Division = FilterSupplierManageEngagementPageVM.SelectedAgreement.ClientName;
                    }
                    else
                    {
                        loadSupplierEngagementRequest.ClientID = App.UserSession.CurrentUserInfo.ClientID;
                        loadSupplierEngagementRequest.Division = string.Empty;
                    }
                    // The status ID is sent only when a status with a name and a positive ID is
                    // selected; otherwise "0" is sent.
                    loadSupplierEngagementRequest.Status = FilterSupplierManageEngagementPageVM.SelectedStatus != null && !string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedStatus.StatusName) && FilterSupplierManageEngagementPageVM.SelectedStatus.StatusID > 0 ? Convert.ToString(FilterSupplierManageEngagementPageVM.SelectedStatus.StatusID) : "0";
                    loadSupplierEngagementRequest.IsSortInAscendingOrder = FilterSupplierManageEngagementPageVM.IsSortInAscendingOrder;
                    loadSupplierEngagementRequest.SortColumnName = FilterSupplierManageEngagementPageVM.SortBy != null ? FilterSupplierManageEngagementPageVM.SortBy : string.Empty;
                    loadSupplierEngagementRequest.EngagementName = FilterSupplierManageEngagementPageVM.SelectedEngagementName;
                    // Each date string is converted through CultureUtility and only the date part
                    // is kept.
                    loadSupplierEngagementRequest.MaxReqStartDate = CultureUtility.GetDateValueInEnglish(FilterSupplierManageEngagementPageVM.SelectedStartMaxDate).Date;
                    loadSupplierEngagementRequest.MinReqStartDate = CultureUtility.GetDateValueInEnglish(FilterSupplierManageEngagementPageVM.SelectedStartMinDate).Date;
                    loadSupplierEngagementRequest.MaxReqEndDate = CultureUtility.GetDateValueInEnglish(FilterSupplierManageEngagementPageVM.SelectedEndMaxDate).Date;
                    loadSupplierEngagementRequest.MinReqEndDate = CultureUtility.GetDateValueInEnglish(FilterSupplierManageEngagementPageVM.SelectedEndMinDate).Date;
                    // An empty or non-numeric engagement ID becomes 0.
                    loadSupplierEngagementRequest.EngagementID = !string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedEngagementId) && int.TryParse(FilterSupplierManageEngagementPageVM.SelectedEngagementId, out var id) ?id : 0    ;
                    loadSupplierEngagementRequest.IsFromFilter = true;
                    // Taken as is from the filter view model, so after ResetCommand and Apply it
                    // has the new instance's default.
                    loadSupplierEngagementRequest.PendingSOWSignature = FilterSupplierManageEngagementPageVM.PendingSignatureValue;
                }
                #endregion
                ServiceCaller.CallHostService<FilterSupplierEngagementRequest, SupplierEngagementListResponse>(loadSupplierEngagementRequest, "FilterSupplierEngagementRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // RecordCount holds the server's total, not the page size. The guards
                            // at the top use it to decide whether more pages exist.
                            RecordCount = r.RecordCount;
                            IsVisibleNoRecords = RecordCount <= 0;
                            if (r.SOWSupplierEngagementInfo.Count == 0)
                            {
                                // An empty page stops the threshold from firing again.
                                ItemTreshold = -1;
                            }

                            foreach (var engagement in r.SOWSupplierEngagementInfo)
                            {
                                // Skips engagements whose ID is already present. If the held IDs
                                // are 1 to 10 and the page returns 10 to 19, only 11 to 19 are
                                // added.
                                if (!TempSOWSupplierEngagements.Any(p => p.EngagementID == engagement.EngagementID))
                                {
                                    TempSOWSupplierEngagements.Add(engagement);
                                }
                            }
                            // A new collection is assigned so the bound list is replaced as a
                            // whole. The accumulator stays separate for the next page.
                            SOWSupplierEngagements = TempSOWSupplierEngagements.ToObservableCollection();
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                        }
                        // Cleared even when the request fails. Later threshold loads then page by
                        // count and skip the filter block, and they still use the filter values
                        // already stored on the shared request.
                        IsFromFilter = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Runs whatever the outcome, so a failed or throwing callback still allows
                        // the next load.
                        IsBusy = false;
                    }
                });
            }
            else
            {
                // Reached only when the list has more items than RecordCount outside a filter
                // load, for example 12 items held while the server last reported 10.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Validates the filter request.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            errorMessage = string.Empty;
            // The start-date range is checked only when both bounds are filled in; ValidateMaxMin
            // supplies the message on failure.
            if (!string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedStartMinDate) && !string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedStartMaxDate) && !EntryTextValidation.ValidateMaxMin(FilterSupplierManageEngagementPageVM.SelectedStartMinDate, FilterSupplierManageEngagementPageVM.SelectedStartMaxDate, true, out errorMessage))
            {
                return false;
            }
            // The end-date range follows the same rule and runs only after the start-date range
            // has passed.
            if (!string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedEndMinDate) && !string.IsNullOrEmpty(FilterSupplierManageEngagementPageVM.SelectedEndMaxDate) && !EntryTextValidation.ValidateMaxMin(FilterSupplierManageEngagementPageVM.SelectedEndMinDate, FilterSupplierManageEngagementPageVM.SelectedEndMaxDate, true, out errorMessage))
            {
                return false;
            }
            return true;
        }
    }
}
