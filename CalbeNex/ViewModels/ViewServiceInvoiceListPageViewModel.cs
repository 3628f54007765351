/*
 * Shows the paged list of service invoices for one engagement and client. Rows are fetched ten at
 * a time through ServiceCaller, either as the next page or as a fresh filtered query.
 * GetServiceInvoiceData is the single loader: the constructor, the item-threshold command and the
 * apply command all call it. IsBusy guards it so only one request is in flight, and IsFromFilter
 * decides whether to restart at offset 0. Pages accumulate in TempServiceInvoiceActivity, and the
 * bound ServiceInvoiceActivity is rebuilt from it after each response. A
 * FilterServiceInvoicePageViewModel instance carries the search criteria between the list and the
 * filter page.
 */
#region ~~~~~~~~~~~~~~~~~~~~ Name Spaces ~~~~~~~~~~~~~~~~~~~~
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalbeNex.Utilities;
#endregion

namespace CalbeNex.ViewModels
{
    public class ViewServiceInvoiceListPageViewModel : BaseListViewModel
    {
        #region ~~~~~~~~~~~~~~~~~~~~ Members ~~~~~~~~~~~~~~~~~~~~
        bool isDetailSectionVisible;
        string divisionName;
        string engagementName;
        int clientID;
        int engagementID;
        string customerManager;
        /// <summary>
        /// Fallback requisition type, used only when the session has no selected requisition type
        /// value.
        /// </summary>
        int reqTypeID;
        #endregion

        #region ~~~~~~~~~~~~~~~~~~~~ Constructor ~~~~~~~~~~~~~~~~~~~~

        /// <summary>
        /// The context values are stored before the first load because GetServiceInvoiceData reads
        /// engagementID, clientID and reqTypeID when building the request.
        /// </summary>
        public ViewServiceInvoiceListPageViewModel(int engagementID, int clientID,string customerManager, string divisionName = "", string engagementName = "" , int reqTypeId = 0)
        {
            try
            {
                // True only when the current user has a permission matrix and that matrix sets
                // ServiceInvoiceAllowed.
                isDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ServiceInvoiceAllowed ? true : false;
                this.divisionName = divisionName;
                this.engagementName = engagementName;
                this.clientID = clientID;
                this.engagementID = engagementID;
                this.customerManager = customerManager;
                this.reqTypeID = reqTypeId;
                // The first page is requested here, while the list is empty, so the count check in
                // GetServiceInvoiceData takes the fetch path.
                GetServiceInvoiceData(false);
                // Later pages come through this command with isFromLoadMore true, which leaves
                // ItemTreshold as it is; it is disabled while IsBusy is true.
                this.ItemTresholdReachedCommand = new Command(obj => {

                    GetServiceInvoiceData(true);
                }, _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
          
        #region ~~~~~~~~~~~~~~~~~~~~ Properties ~~~~~~~~~~~~~~~~~~~~

        private ObservableCollection<ServiceInvoiceActivityRes> _serviceInvoiceActivity;
        /// <summary>
        /// Never returns null: the first read creates an empty collection, which the loader relies
        /// on for Any() and Count.
        /// </summary>
        public ObservableCollection<ServiceInvoiceActivityRes> ServiceInvoiceActivity
        {
            get
            {
                return _serviceInvoiceActivity ?? (_serviceInvoiceActivity = new ObservableCollection<ServiceInvoiceActivityRes>());
            }
            set
            {
                SetProperty(ref _serviceInvoiceActivity, value, nameof(ServiceInvoiceActivity));
            }
        }

        ObservableCollection<ServiceInvoiceActivityRes> _tempServiceInvoiceActivity;
        /// <summary>
        /// Running total of every row loaded since the last filter, and the next offset is taken
        /// from the bound list's count. It is reset only when a filtered query starts.
        /// </summary>
        public ObservableCollection<ServiceInvoiceActivityRes> TempServiceInvoiceActivity
        {
            get
            {
                return _tempServiceInvoiceActivity ?? (_tempServiceInvoiceActivity = new ObservableCollection<ServiceInvoiceActivityRes>());
            }
            set
            {
                SetProperty(ref _tempServiceInvoiceActivity, value, nameof(TempServiceInvoiceActivity));
            }
        }

        FilterServiceInvoicePageViewModel _filterServiceInvoiceVM;
        /// <summary>
        /// The same instance is reused each time the filter page opens, so criteria persist until
        /// ResetCommand replaces it.
        /// </summary>
        public FilterServiceInvoicePageViewModel FilterServiceInvoiceVM
        {
            get
            {
                return _filterServiceInvoiceVM ?? (_filterServiceInvoiceVM = new FilterServiceInvoicePageViewModel());
            }
            set
            {
                // A null assignment is ignored, so the getter keeps returning the existing filter.
                if (!Equals(value, null))
                {
                    SetProperty(ref _filterServiceInvoiceVM, value, nameof(FilterServiceInvoiceVM));
                }
            }
        }
        public ICommand ItemTresholdReachedCommand { get; set; }
        #endregion

        #region ~~~~~~~~~~~~~~~~~~~~ Commands ~~~~~~~~~~~~~~~~~~~~
        ICommand _searchCommand = null;
        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // The list passes itself as the source, so the filter page's ApplyCommand
                        // binding resolves to this view model's ApplyCommand.
                        AppNavigationService.NavigateTo(this, FilterServiceInvoiceVM);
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

        ICommand _resetCommand = null;
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                {
                    try
                    {
                        // A fresh instance drops every typed value and sort choice at once; the
                        // list is not reloaded until Apply is used.
                        FilterServiceInvoiceVM = new FilterServiceInvoicePageViewModel();
                    }
                    catch (Exception ex)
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

        ICommand _applyCommand = null;
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command(() =>
                {
                    try
                    {
                        // Setting IsFromFilter and emptying the bound list forces the loader onto
                        // the fetch path with offset 0, even when all rows were already loaded.
                        IsFromFilter = true;
                        ServiceInvoiceActivity = new ObservableCollection<ServiceInvoiceActivityRes>();
                        GetServiceInvoiceData(false);
                        AppNavigationService.GoBack();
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

        ICommand _detailPageNavigationCommand = null;
        public ICommand DetailPageNavigationCommand
        {
            get
            {
                return _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<ServiceInvoiceActivityRes>((item) =>
                {
                    try
                    {
                        // The names are written onto the list item itself before it is handed to
                        // the detail page, so the item keeps them afterwards.
                        item.DivisionName = this.divisionName;
                        item.EngagementName = this.engagementName;
                        AppNavigationService.NavigateTo(new ServiceInvoiceDetailPageViewModel(item.ServiceInvoiceID.FieldValue, customerManager,false,null,item));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _detailPageNavigationCommand = value;
            }
        }
        #endregion

        #region  ~~~~~~~~~~~~~~~~~~~~ Methods ~~~~~~~~~~~~~~~~~~~~
        /// <summary>
        /// Fetches one page of up to 10 rows and merges it into the list. Example: with RecordCount
        /// 25 and 20 rows shown, a load-more call sends Offset 20; once 25 rows are shown, the next
        /// call returns early.
        /// </summary>
        public void GetServiceInvoiceData(bool isFromLoadMore = false)
        {
            // A second call while a request is outstanding does nothing, so neither the threshold
            // command nor Apply can start overlapping fetches.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Everything the server reported is already loaded and no reload was asked for, so
            // ItemTreshold is set to -1 and no call is made.
            if (ServiceInvoiceActivity.Any() && ServiceInvoiceActivity.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // A call is made for an empty list, a partially loaded list, or a filter request;
            // otherwise IsBusy is simply cleared.
            if (ServiceInvoiceActivity.Count <= 0 || (ServiceInvoiceActivity.Count < RecordCount) || IsFromFilter)
            {
                if (!isFromLoadMore)
                {
                    // A fresh load re-arms ItemTreshold at 1 after a previous -1, while load-more
                    // calls leave it alone.
                    ItemTreshold = 1;
                }
                // The requisition type comes from the session selection when its Value is
                // non-empty and is converted with Convert.ToInt32; otherwise the constructor's
                // reqTypeID is used.
                ServiceInvoiceActivitListRequest request = new ServiceInvoiceActivitListRequest
                {
                    PageSize = 10,
                    EngagementID = engagementID,
                    ClientID = clientID,
                    RequisitionTypeID = (App.UserSession.SelectedRequisionType != null) && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value) ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value) : reqTypeID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                if (IsFromFilter)
                {
                    // A filtered query starts a new accumulation, so earlier pages are not mixed
                    // into the filtered results.
                    TempServiceInvoiceActivity = new ObservableCollection<ServiceInvoiceActivityRes>();
                    // ID text that is empty or does not parse as an int is sent as 0, and the
                    // other fields are copied from the filter instance as they are.
                    request.FilterData = new FilterData()
                    {
                        InvoicedId = !string.IsNullOrEmpty(FilterServiceInvoiceVM.SelectedInvoiceID) && int.TryParse(FilterServiceInvoiceVM.SelectedInvoiceID, out int invoiceId) ? invoiceId : 0,
                        InvoiceNumber = FilterServiceInvoiceVM.SelectedInvoiceNumber,
                        EngagementItemId = !string.IsNullOrEmpty(FilterServiceInvoiceVM.SelectedEngagementItemId) && int.TryParse(FilterServiceInvoiceVM.SelectedEngagementItemId, out int eid) ? eid : 0,
                        Title = FilterServiceInvoiceVM.SelectedTitle,
                        Description = FilterServiceInvoiceVM.SelectedDescription,
                        SortColumnName = FilterServiceInvoiceVM.SortBy,
                        SortColumnText = FilterServiceInvoiceVM.SortColumnText,
                        SortOrderByText = FilterServiceInvoiceVM.SortOrderByText,
                        IsSortInAscendingOrder = FilterServiceInvoiceVM.IsSortInAscendingOrder
                    };
                    // Filtered queries always start at the first row and clear IsReloadRequired.
                    request.Offset = 0;
                    IsReloadRequired = false;
                }
                else
                {
                    // Load-more continues from the number of rows already shown.
                    request.Offset = ServiceInvoiceActivity.Count;
                }

                ServiceCaller.CallHostService<ServiceInvoiceActivitListRequest, ServiceInvoiceActivitListResponse>(request, "ServiceInvoiceActivitListRequest", r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            foreach (ServiceInvoiceActivityRes item in r.ServiceInvoiceActivity)
                            {
                                // Rows whose IsFinalInvoice is null are shown and sorted as "No".
                                if(item.IsFinalInvoice == null)
                                {
                                    item.IsFinalInvoice = "No";
                                }

                                // IsDetailVisibility is only ever set to true here, for every row
                                // when the check passes; when it fails, each row keeps the value
                                // it arrived with.
                                if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictserviceinvoice", request.RequisitionTypeID, 1))
                                {
                                    item.IsDetailVisibility = true;
                                }
                                    TempServiceInvoiceActivity.Add(item);
                            }
                            // The bound list is rebuilt from the accumulated rows, so it grows by
                            // one page per successful call.
                            ServiceInvoiceActivity = TempServiceInvoiceActivity.ToObservableCollection();
                            RecordCount = r.RecordCount;
                            IsVisibleNoRecords = ServiceInvoiceActivity.Count == 0;
                            // IsFromFilter is cleared only on success, so a failed filtered call
                            // leaves it set and the next load restarts at offset 0 again.
                            IsFromFilter = false;
                            if (ServiceInvoiceActivity.Count == 0)
                            {
                                ItemTreshold = -1;
                                return;
                            }
                        }
                        else
                        {
                            // On failure, nothing is added and the server's response is shown as a
                            // message.
                            DialogService.ShowMessage(r as ResponseBase);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // On the fetch path, this is the only place IsBusy is released.
                        IsBusy = false;
                    }
                });
            }
            else
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
