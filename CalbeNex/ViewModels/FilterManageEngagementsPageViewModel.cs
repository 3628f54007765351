/*
 * Backs the filter page for managed engagements. It holds each filter value the page edits, opens
 * selection pages, and writes the picked item back into the matching filter. Single-choice lists
 * are fed through SelectionList, SelectionType and TitleName before navigating, and the choice
 * comes back through SelectedItemCommand or HandleItemSelectedCommand, keyed by field strings such
 * as "status". Multi-choice lists (pending signature, manager type) show rows with switches bound
 * to each item's IsSelect; commonSelection records which list is open, and
 * ApplyMultipleSelectionCommand joins the switched-on items into filter text. Service calls here
 * clear the inherited IsBusy flag in their callbacks, and most of them check and set it before
 * sending.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// SelectionList, SelectionType, TitleName, SelectedItem, IsBusy and the sort members used
    /// below are not declared here and come from BaseListViewModel. The commands fill
    /// SelectionList, SelectionType and TitleName before each navigation, so those values are in
    /// place when the selection page opens.
    /// </summary>
    public class FilterManageEngagementsPageViewModel :BaseListViewModel
    {
        private const string ONE = "1";
        private const string TWO = "2";
        /// <summary>
        /// Loads both multi-select lists in data-only mode, so no page opens at construction. The
        /// pending-signature items are built in memory and the manager types are requested from the
        /// host service. Any exception is logged rather than thrown, so the view model is still
        /// created when loading fails.
        /// </summary>
        public FilterManageEngagementsPageViewModel() 
        {
            try
            {
                GetPendingSignStatus(true);
                GetManagerType(true);
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        #region "public method"

        /// <summary>
        /// Holds the MultiSelectTypes value of the multi-select list that is open. It is set by
        /// CommonSelectionCommand before the list loads, and read by LoadMultiSelectCommonList and
        /// ApplyMultipleSelectionCommand to tell which list the switches belong to.
        /// </summary>
        private int commonSelection = 0;
        /// <summary>
        /// Replaced by LoadMultiSelectCommonList each time a multi-select page opens; until then
        /// the getter only guarantees a non-null, empty ListView.
        /// </summary>
        private ListView _commonListView;
        public ListView CommonListView
        {
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>
        /// Built by GetPendingSignStatus; each item's IsSelect holds its switch state on the
        /// multi-select page, and ApplyMultipleSelectionCommand reads those states.
        /// </summary>
        ObservableCollection<MultiSelectDropDownItem> _pendingSignatureList;
        public ObservableCollection<MultiSelectDropDownItem> PendingSignatureList
        {
            get => _pendingSignatureList;
            set => SetProperty(ref _pendingSignatureList, value);
        }

        /// <summary>
        /// Null until GetManagerType receives a reply carrying the manager-type dropdown with
        /// items; each reply of that kind replaces the whole collection.
        /// </summary>
        ObservableCollection<MultiSelectDropDownItem> _managerTypeList;
        public ObservableCollection<MultiSelectDropDownItem> ManagerTypeList
        {
            get => _managerTypeList;
            set => SetProperty(ref _managerTypeList, value);
        }

        private string _sortColumnName;
        public string SortColumnName
        {
            get { return _sortColumnName; }
            set { SetProperty(ref _sortColumnName, value); }
        }

        private string _selectedDivisionName;
        public string SelectedDivisionName
        {
            get { return _selectedDivisionName; }
            set { SetProperty(ref _selectedDivisionName, value); }
        }

        private string _selectedDivisionID;
        public string SelectedDivisionID
        {
            get { return _selectedDivisionID; }
            set { SetProperty(ref _selectedDivisionID, value); }
        }

        /// <summary>
        /// The getter never returns null. After the field is set to null it creates an empty
        /// DropDownItem, so callers such as SortByCommand test Value for emptiness rather than
        /// testing the item for null.
        /// </summary>
        private DropDownItem _selectedDivision;
        public DropDownItem SelectedDivision
        {
            get
            {
                return _selectedDivision ?? (_selectedDivision = new DropDownItem());
            }
            set
            {
                SetProperty(ref _selectedDivision, value);
                try
                {
                    // Name and ID are copied before UpdateRequisitionField runs, because that
                    // method reads SelectedDivisionID to choose the client. The requisition type
                    // is cleared first so a type picked under the previous division does not stay
                    // selected. A null value is stored but skips all of this, leaving the name,
                    // ID, type and loaded type list as they were.
                    if (value != null)
                    {
                        SelectedDivisionName = value.Name;
                        SelectedDivisionID = value.Value;
                        
                        SelectedRequisitionType = null;
                        UpdateRequisitionField();
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
            }
        }

        private int _requisitionTypeID;
        public int RequisitionTypeID
        {
            get { return _requisitionTypeID; }
            set { SetProperty(ref _requisitionTypeID, value); }
        }

        private string _reqTypeName;
        public string ReqTypeName
        {
            get { return _reqTypeName; }
            set { SetProperty(ref _reqTypeName, value); }
        }

        private DropDownItem _selectedRequisitionType;
        public DropDownItem SelectedRequisitionType
        {
            get => _selectedRequisitionType;
            set
            {
                SetProperty(ref _selectedRequisitionType, value);

                // Mirrors the chosen item into ReqTypeName and RequisitionTypeID, and null resets
                // them to empty text and 0. Convert.ToInt32 turns a null Value into 0, turns "7"
                // into 7, and throws on text that is not a whole number.
                if (value != null)
                {
                    ReqTypeName = value.Name;
                    RequisitionTypeID = System.Convert.ToInt32(value.Value);
                }
                else
                {
                    ReqTypeName = string.Empty;
                    RequisitionTypeID = 0;
                }
            }
        }

        /// <summary>
        /// Holds the types fetched for the current division by UpdateRequisitionField. While it is
        /// empty, RequisitionTypeCommand offers the session's RequisitionTypes instead.
        /// </summary>
        private List<DropDownItem> _requisitionTypeList;
        public List<DropDownItem> RequisitionTypeList
        {
            get => _requisitionTypeList ?? (_requisitionTypeList = new List<DropDownItem>());
            set => SetProperty(ref _requisitionTypeList, value);
        }

        private FilterWELNEVIKField _filterEngagementName;
        public FilterWELNEVIKField FilterEngagementName
        {
            get { return _filterEngagementName ?? (_filterEngagementName = new FilterWELNEVIKField()); }
            set { SetProperty(ref _filterEngagementName, value); }
        }

        private string _selectedEngagementName;
        public string SelectedEngagementName
        {
            get { return _selectedEngagementName; }
            set { SetProperty(ref _selectedEngagementName, value);  }
        }

        private string _selectedEngagementId;
        /// <summary>
        /// Like the budget and invoice amounts below, the entered text goes through
        /// EntryTextValidation.AllowNumeric before SetNumericProperty stores it, so the stored
        /// value is what AllowNumeric returns rather than the raw input.
        /// </summary>
        public string SelectedEngagementId
        {
            get { return _selectedEngagementId; }
            set { SetNumericProperty(ref _selectedEngagementId, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _serviceProviderName;
        public string ServiceProviderName
        {
            get => _serviceProviderName;
            set => SetProperty(ref _serviceProviderName, value);
        }

        private SOWEngagementServiceProvider _selectedSOWEngagementProvider;
        public SOWEngagementServiceProvider SelectedSOWEngagementProvider
        {
            get { return _selectedSOWEngagementProvider; }
            set {
                SetProperty(ref _selectedSOWEngagementProvider, value);
                // ServiceProviderName follows the selection, so the page text shows the provider's
                // name, or empty text once the selection is cleared with null.
                ServiceProviderName = value != null ? value.ServiceProviderName: string.Empty;
            }
        }

        /// <summary>
        /// Source for ServiceProviderCommand. Because of the lazy getter, a list that was never
        /// assigned gives an empty selection page with the no-records flag set, not a null
        /// reference.
        /// </summary>
        private List<SOWEngagementServiceProvider> _sowEngagementServiceProviders;
        public List<SOWEngagementServiceProvider> SOWEngagementServiceProviders
        {
            get => _sowEngagementServiceProviders ?? (_sowEngagementServiceProviders = new List<SOWEngagementServiceProvider>());
            set => SetProperty(ref _sowEngagementServiceProviders, value);
        }

        private string _primaryManager;
        public string PrimaryManager
        {
            get => _primaryManager;
            set => SetProperty(ref _primaryManager, value);
        }

        private SOWEngagementPrimaryManager _selectedSOWEngagementPrimaryManager;
        public SOWEngagementPrimaryManager SelectedSOWEngagementPrimaryManager
        {
            get { return _selectedSOWEngagementPrimaryManager; }
            set { SetProperty(ref _selectedSOWEngagementPrimaryManager, value);
                // PrimaryManager follows the selection in the same way, falling back to empty text
                // on null.
                PrimaryManager = value !=null ? value.PrimaryManager: string.Empty;
            }
        }

        private List<SOWEngagementPrimaryManager> _sowEngagementPrimaryManagers;
        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManagers
        {
            get => _sowEngagementPrimaryManagers ?? (_sowEngagementPrimaryManagers = new List<SOWEngagementPrimaryManager>());
            set => SetProperty(ref _sowEngagementPrimaryManagers, value);
        }

        private FilterWELNEVIKField _filterStartDate;
        public FilterWELNEVIKField FilterStartDate
        {
            get { return _filterStartDate ?? (_filterStartDate = new FilterWELNEVIKField()); }
            set { SetProperty(ref _filterStartDate, value); }
        }

        private string _selectedStartMinDate;
        public string SelectedStartMinDate
        {
            get { return _selectedStartMinDate; }
            set { SetProperty(ref _selectedStartMinDate, value); }
        }

        private string _selectedStartMaxDate;
        public string SelectedStartMaxDate
        {
            get { return _selectedStartMaxDate; }
            set { SetProperty(ref _selectedStartMaxDate, value); }
        }

        private FilterWELNEVIKField _filterEndDate;
        public FilterWELNEVIKField FilterEndDate
        {
            get { return _filterEndDate ?? (_filterEndDate = new FilterWELNEVIKField()); }
            set { SetProperty(ref _filterEndDate, value); }
        }

        private string _selectedEndMinDate;
        public string SelectedEndMinDate
        {
            get { return _selectedEndMinDate; }
            set { SetProperty(ref _selectedEndMinDate, value); }
        }

        private string _selectedEndMaxDate;
        public string SelectedEndMaxDate
        {
            get { return _selectedEndMaxDate; }
            set { SetProperty(ref _selectedEndMaxDate, value); }
        }

        private FilterWELNEVIKField _filterApprovedBudget;
        public FilterWELNEVIKField FilterApprovedBudget
        {
            get { return _filterApprovedBudget ?? (_filterApprovedBudget = new FilterWELNEVIKField()); }
            set { SetProperty(ref _filterApprovedBudget, value); }
        }

        private string _selectedMinApprovedBudget;
        public string SelectedMinApprovedBudget
        {
            get { return _selectedMinApprovedBudget; }
            set { SetNumericProperty(ref _selectedMinApprovedBudget, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _selectedMaxApprovedBudget;
        public string SelectedMaxApprovedBudget
        {
            get { return _selectedMaxApprovedBudget; }
            set { SetNumericProperty(ref _selectedMaxApprovedBudget, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _selectedMinAvailableForInvoice;
        public string SelectedMinAvailableForInvoice
        {
            get { return _selectedMinAvailableForInvoice; }
            set { SetNumericProperty(ref _selectedMinAvailableForInvoice, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _selectedMaxAvailableForInvoice;
        public string SelectedMaxAvailableForInvoice
        {
            get { return _selectedMaxAvailableForInvoice; }
            set { SetNumericProperty(ref _selectedMaxAvailableForInvoice, EntryTextValidation.AllowNumeric(value)); }
        }

        /// <summary>
        /// Null until GetEngagementStatuses succeeds. Each StatusCommand run replaces it with
        /// freshly fetched statuses, and HandleItemSelectedCommand looks the picked status up here.
        /// </summary>
        private List<EngagementStatus> _statusList;
        public List<EngagementStatus> StatusList
        {
            get => _statusList;
            set => SetProperty(ref _statusList, value);
        }
            
        private EngagementStatus _selectedStatus;
        public EngagementStatus SelectedStatus
        {
            get => _selectedStatus;
            set => SetProperty(ref _selectedStatus, value);
        }

        MultiSelectDropDownItem _selectedPendingSignature;
        public MultiSelectDropDownItem SelectedPendingSignature
        {
            get
            {
                return _selectedPendingSignature ?? (_selectedPendingSignature = new MultiSelectDropDownItem());
            }
            set
            {
                SetProperty(ref _selectedPendingSignature, value);
                // A non-null item overwrites the text and value with that single item's name and
                // value. A null item is stored but leaves PendingSignature and
                // PendingSignatureValue untouched, which is why the clear handler resets the value
                // separately. Like SelectedDivision's getter, this getter never returns null.
                if (value != null)
                {
                    PendingSignature = value.Name;
                    PendingSignatureValue = value.Value;
                }
            }
        }

        private string _pendingSignature;
        public string PendingSignature
        {
            get => _pendingSignature;
            set => SetProperty(ref _pendingSignature, value);
        }

        private string _pendingSignatureValue;
        public string PendingSignatureValue
        {
            get => _pendingSignatureValue;
            set
            {
                SetProperty(ref _pendingSignatureValue, value);
                // An empty or null value turns every switch in the list off, so the next opening
                // of the multi-select page starts with nothing selected. This runs both when the
                // filter is cleared and when Apply finds no switch on. ToList copies the items so
                // List.ForEach can be used.
                if (string.IsNullOrEmpty(value) && PendingSignatureList != null)
                {
                    PendingSignatureList.ToList().ForEach(x => { x.IsSelect = false; });
                }
            }
        }

        MultiSelectDropDownItem _selectedManagerType;
        public MultiSelectDropDownItem SelectedManagerType
        {
            get
            {
                return _selectedManagerType ?? (_selectedManagerType = new MultiSelectDropDownItem());
            }
            set
            {
                SetProperty(ref _selectedManagerType, value);
                if (value != null)
                {
                    ManagerType = value.Name;
                    ManagerTypeValue = value.Value;
                }
            }
        }

        private string _managerType;
        public string ManagerType
        {
            get => _managerType;
            set => SetProperty(ref _managerType, value);
        }

        private string _managerTypeValue;
        public string ManagerTypeValue
        {
            get => _managerTypeValue;
            set
            {
                SetProperty(ref _managerTypeValue, value);
                // Same reset as for pending signature: an empty value turns off every manager-type
                // switch. Unlike the pending-signature branch, Apply never passes an empty value
                // here, so clearing the field is what triggers it.
                if (string.IsNullOrEmpty(value) && ManagerTypeList != null)
                {
                    ManagerTypeList.ToList().ForEach(x => { x.IsSelect = false; });
                }
            }
        }

        private ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                // Built once and cached. As for most commands here, the can-execute predicate
                // returns false while IsBusy is set.
                _sortByCommand = _sortByCommand ?? new Command(obj =>
                {
                    try
                    {
                        // Asks SortColumnMethod for the sortable columns under the request name
                        // shown, then opens the sort page from the callback on the main thread.
                        // The client argument is the division's Value when one is chosen (for
                        // example "12" gives 12) and otherwise the user's ClientID. The
                        // requisition type falls back the same way to the session's selected type.
                        // Text that is not a whole number makes Convert.ToInt32 throw, and the
                        // outer catch logs it.
                        SortColumnMethod("GetSOWEngagementColumnsToSortRequest", response =>
                        {
                            try
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                                });
                            }
                            catch (Exception sortexception)
                            {
                                LoggerService.LogException(sortexception);
                            }
                        }, false, true, 1, SelectedDivision != null && !string.IsNullOrEmpty(SelectedDivision.Value) ? Convert.ToInt32(SelectedDivision.Value): CalbeNex.App.UserSession.CurrentUserInfo.ClientID, (SelectedRequisitionType != null && !string.IsNullOrEmpty(SelectedRequisitionType.Value)) ? System.Convert.ToInt32(SelectedRequisitionType.Value) : System.Convert.ToInt32(CalbeNex.App.UserSession.SelectedRequisionType.Value), false);
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };

                },_ => !IsBusy);
                return _sortByCommand;
            }
            set  { _sortByCommand = value; }
        }

        private ICommand _divisionCommand;
        public ICommand DivisionCommand
        {
            get
            {
                // Offers the signed-in user's divisions on a SelectionPage that receives this view
                // model. The pick comes back through SelectedItemCommand, which assigns
                // SelectedDivision and so reloads the requisition types.
                _divisionCommand = _divisionCommand ?? new Command(obj =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Division");
                        SelectionList = new ObservableCollection<DropDownItem>(CalbeNex.App.UserSession.CurrentUserInfo.DivisionDropDownItems); 
                        AppNavigationService.NavigateTo<FilterManageEngagementsPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };
                },_ => !IsBusy);                
                return _divisionCommand;
            }
            set { _divisionCommand = value; }
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                _selectedItemCommand = _selectedItemCommand ?? new Command(
                 obj =>
                 {
                     try
                     {
                         // If SelectedItem is not a DropDownItem, the cast yields null; the setter
                         // then stores null and skips the name, ID and requisition updates.
                         // Because the assignment comes before GoBack, the requisition reload
                         // request is already sent when the filter page returns.
                         SelectedDivision = SelectedItem as DropDownItem;
                         AppNavigationService.GoBack();
                     }
                     catch (Exception exception)
                     {
                         LoggerService.LogException(exception);
                     };
                 }, _ => !IsBusy);
                return _selectedItemCommand;
            }
            set { _selectedItemCommand = value; }
        }

        private ICommand _selectedMultiItemCommand;
        public ICommand SelectedMultiItemCommand
        {
            get
            {
                _selectedMultiItemCommand = _selectedMultiItemCommand ?? new Command(
                 obj =>
                 {
                     try
                     {                       
                         // Tapping a row only closes the multi-select page. Switch changes already
                         // sit on each item through the two-way IsSelect binding, but the joined
                         // filter text is rebuilt only by ApplyMultipleSelectionCommand.
                         AppNavigationService.GoBack();
                     }
                     catch (Exception exception)
                     {
                         LoggerService.LogException(exception);
                     };
                 }, _ => !IsBusy);
                return _selectedMultiItemCommand;
            }
            set { _selectedMultiItemCommand = value; }
        }

        private ICommand _requisitionTypeCommand;
        public ICommand RequisitionTypeCommand
        {
            get
            {
                _requisitionTypeCommand = _requisitionTypeCommand ?? new Command(obj =>
                {
                    try
                    {
                        // Prefers the types loaded for the chosen division and falls back to the
                        // session's requisition types when none are loaded. The SelectionType text
                        // "requisitiontype" equals the key that HandleItemSelectedCommand and
                        // HandleClearCommand switch on. IsVisibleNoRecords is true only for an
                        // empty list.
                        SelectionList = (RequisitionTypeList != null && RequisitionTypeList.Any()) ?RequisitionTypeList.ToObservableCollection():CalbeNex.App.UserSession.RequisitionTypes.ToObservableCollection();
                        SelectionType = "requisitiontype";
                        TitleName = CultureUtility.GetResxNameByValue("Requisition_Type");
                        IsVisibleNoRecords = SelectionList.Count > 0 ? false : true;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };
                }, _ => !IsBusy);
                return _requisitionTypeCommand;
            }
            set { _requisitionTypeCommand = value; }
        }

        ICommand serviceProviderCommand;
        public ICommand ServiceProviderCommand
        {
            get
            {
                serviceProviderCommand = serviceProviderCommand ?? new Command(obj =>
                {
                    try
                    {
                        // Providers are offered by name, with the name as both label and value.
                        // HandleItemSelectedCommand matches back by name, so providers that share
                        // a name resolve to the first one in the list.
                        SelectionList = SOWEngagementServiceProviders.Select(x => new CalbeNex.Models.DropDownItem { Name= x.ServiceProviderName, Value = x.ServiceProviderName}).ToObservableCollection();
                        SelectionType = "serviceprovider";
                        TitleName = CultureUtility.GetResxNameByValue("Service_Provider");
                        IsVisibleNoRecords = SelectionList.Count > 0 ? false : true;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };
                }, _ => !IsBusy);
                return serviceProviderCommand;
            }
            set { serviceProviderCommand = value; }
        }

        ICommand primaryManagerCommand;
        public ICommand PrimaryManagerCommand
        {
            get
            {
                primaryManagerCommand = primaryManagerCommand ?? new Command(obj =>
                {
                    try
                    {
                        // Same scheme as for service providers: the manager's name is both label
                        // and value, and duplicate names resolve to the first match.
                        SelectionList = SOWEngagementPrimaryManagers.Select(x => new CalbeNex.Models.DropDownItem { Name = x.PrimaryManager, Value = x.PrimaryManager }).ToObservableCollection();
                        SelectionType = "primarymanager";
                        TitleName = CultureUtility.GetResxNameByValue("Primary_Manager");
                        IsVisibleNoRecords = SelectionList.Count > 0 ? false : true;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel()); 
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };
                }, _ => !IsBusy);
                return primaryManagerCommand;
            }
            set { primaryManagerCommand = value; }
        }

        ICommand statusCommand;
        public ICommand StatusCommand
        {
            get
            {
                statusCommand = statusCommand ?? new Command(obj =>
                {
                    try
                    {
                        // Statuses are fetched from the service on every run, and the selection
                        // page opens only from the service callback.
                        GetEngagementStatuses();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };
                }, _ => !IsBusy);
                return statusCommand;
            }
            set { statusCommand = value; }
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                // The command parameter is the field key, such as "division" or "status", that
                // HandleClearCommand switches on.
                _clearCommand = _clearCommand ?? new Command<string>(HandleClearCommand);
                return _clearCommand;
            }
            set { _clearCommand = value; }
        }

        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get
            {
                // The parameter is the field key; the picked item itself is read from the
                // inherited SelectedItem.
                _itemSelectedCommand = _itemSelectedCommand ?? new Command<string>(HandleItemSelectedCommand);
                return _itemSelectedCommand;
            }
            set { _itemSelectedCommand = value; }
        }

        /// <summary>
        /// Loads the requisition types for the chosen division, or for the current client when no
        /// division is chosen. It does nothing while another
        /// request holds IsBusy, so a division change made during a request does not reload the
        /// types.
        /// </summary>
        private void UpdateRequisitionField()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // ClientID uses the division ID when one is set (for example "12" gives 12) and
            // otherwise the user's own ClientID, which is the case after the division has been
            // cleared. ReqTypeId is sent as the fixed text "2".
            var request = new RequisitionSelectionRequest()
            {
                ClientID = !string.IsNullOrEmpty(SelectedDivisionID) ? Convert.ToInt32(SelectedDivisionID) : CalbeNex.App.UserSession.CurrentUserInfo.ClientID,
                ReqTypeId = 2.ToString(), 
                LoggedonUser = CalbeNex.App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(request, "GetRequisitionTypesRequest", (RequisitionSelectionResponse r) =>
            {
                try
                {
                    // On success the fetched types replace RequisitionTypeList. On failure the
                    // service result is shown to the user and the old list stays. The finally
                    // block clears IsBusy in every case, so later requests are not blocked.
                    if (r.ResultSuccess)
                    {
                        RequisitionTypeList = r.reqTypes;
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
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

        private void GetEngagementStatuses()
        {
            // Returns at once while another request holds IsBusy, so a repeated tap during a fetch
            // is dropped.
            if (IsBusy)
                return;
            IsBusy = true;
            var request = new EngagementStatusesToFilterRequest()
            {
                LoggedonUser = CalbeNex.App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<EngagementStatusesToFilterRequest, EngagementStatusesToFilterResponse>(request, "GetEngagementStatusesToFilterRequest", (EngagementStatusesToFilterResponse r) =>
            {
                if (r.ResultSuccess)
                {
                    try
                    {
                        StatusList = r.EngagementStatuses;
                        // List building and navigation are queued to the main thread, and the
                        // finally below clears IsBusy once that work is queued, not after the page
                        // has opened. Each item's Value is StatusID converted with
                        // Convert.ToString, the form HandleItemSelectedCommand compares against.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SelectionList = StatusList.Select(x => new CalbeNex.Models.DropDownItem { Name = x.StatusName, Value = Convert.ToString(x.StatusID) }).ToObservableCollection();
                            SelectionType = "status";
                            TitleName = CultureUtility.GetResxNameByValue("Select_Status");
                            IsVisibleNoRecords = SelectionList.Count > 0 ? false : true;
                            AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    // On failure IsBusy is cleared before the message is shown, and StatusList
                    // keeps its previous value.
                    IsBusy = false;
                    DialogService.ShowMessage(r);
                }
            });
        }

        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Resets the filter named by the key, and an unknown key changes nothing. Each
                // reset goes through the property setters, so their side effects, such as turning
                // switches off, run too.
                switch (fieldName)
                {
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        // Clearing the sort order also returns the direction to ascending.
                        IsSortInAscendingOrder = true;
                        break;
                    case "division":
                        // SelectedDivision's setter does nothing beyond storing null, so the name
                        // and ID are cleared here explicitly. The requisition type and the loaded
                        // type list are left as they are.
                        SelectedDivision = null;
                        SelectedDivisionName = string.Empty;
                        SelectedDivisionID = string.Empty;
                        break;
                    case "requisitiontype":
                        SelectedRequisitionType = null;
                        break;
                    case "engagementname":
                        SelectedEngagementName = string.Empty;
                        break;
                    case "engagementid":
                        SelectedEngagementId = string.Empty;
                        break;
                    case "serviceprovider":
                        SelectedSOWEngagementProvider = null;
                        break;
                    case "primarymanager":
                        SelectedSOWEngagementPrimaryManager = null;
                        break;
                    case "minapprovedbudget":
                        SelectedMinApprovedBudget = string.Empty;
                        break;
                    case "maxapprovedbudget":
                        SelectedMaxApprovedBudget = string.Empty;
                        break;
                    case "minavailableforinvoice":
                        SelectedMinAvailableForInvoice = string.Empty;
                        break;
                    case "maxavailableforinvoice":
                        SelectedMaxAvailableForInvoice = string.Empty;
                        break;
                    case "status":
                        SelectedStatus = null;
                        break;
                    case "pendingsignature":
                        // Setting the item to null leaves the text fields alone; the empty
                        // PendingSignatureValue is what turns every switch off.
                        SelectedPendingSignature = null;
                        PendingSignatureValue = string.Empty;
                        break;
                    case "managertype":
                        // As with pending signature, the empty ManagerTypeValue is what turns the
                        // manager-type switches off.
                        SelectedManagerType = null;
                        ManagerTypeValue = string.Empty;
                        break;
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // A null or non-DropDownItem SelectedItem clears the field named by the key.
                // Otherwise each case finds the matching object by comparing its value as text
                // with the item's Value, and no match also gives null.
                var item = SelectedItem as DropDownItem;
                switch (fieldName)
                {
                    case "requisitiontype":
                        // The requisition type is taken from SelectionList itself, which holds
                        // whichever list RequisitionTypeCommand showed.
                        SelectedRequisitionType = item != null ? SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == item.Value) : null;
                        break;
                    case "serviceprovider":
                        SelectedSOWEngagementProvider = item != null ? SOWEngagementServiceProviders.FirstOrDefault(x => Convert.ToString(x.ServiceProviderName) == item.Value) : null;
                        break;
                    case "primarymanager":
                        SelectedSOWEngagementPrimaryManager = item != null ? SOWEngagementPrimaryManagers.FirstOrDefault(x => Convert.ToString(x.PrimaryManager) == item.Value) : null;
                        break;
                    case "status":
                        // StatusID is compared after Convert.ToString, the same form
                        // GetEngagementStatuses put in each item's Value, so status 3 matches "3".
                        // This case relies on StatusList, which StatusCommand fills before the
                        // page opens.
                        SelectedStatus = item != null ? StatusList.FirstOrDefault(x => Convert.ToString(x.StatusID) == item.Value) : null;
                        break;
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        private StackLayout GeTemplateMultiSelect()
        {
            // Builds one row of the multi-select page: a two-column grid with the item's Name in
            // the star-sized column and a switch in the 70-unit column, followed by a divider.
            // Styles are looked up by key in the application resources.
            StackLayout stackLayout = new StackLayout();
            stackLayout.Style = Application.Current.Resources["selectListMenuBackground"] as Style;
            stackLayout.AutomationId = "EngagementTitileStackLayout";
            var multiSelectGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                                {
                                    new ColumnDefinition {Width = GridLength.Star},
                                    new ColumnDefinition {Width = 70}
                                },
                ColumnSpacing = 10
            };
            
            var multiSelectName = new Label();
            multiSelectName.Style = Application.Current.Resources["selectListMenuLabel"] as Style;
            multiSelectName.AutomationId = "EngagementTitileLabel";
            multiSelectName.SetBinding(Label.TextProperty, "Name");           
            multiSelectGrid.Children.Add(multiSelectName, 0, 0);

            var multiSelectSwitch = new Switch();
            multiSelectSwitch.Style = Application.Current.Resources["switchColor"] as Style;
            multiSelectSwitch.AutomationId = "EngagementFilterSwitch";
            multiSelectSwitch.VerticalOptions = LayoutOptions.Start;
            multiSelectSwitch.HorizontalOptions = LayoutOptions.Start;
            multiSelectSwitch.Margin = new Thickness(0, 9, 0, 0);
            // The two-way binding writes each toggle straight into the item's IsSelect.
            // ApplyMultipleSelectionCommand later reads that value, and the value setters reset
            // it.
            multiSelectSwitch.SetBinding(Switch.IsToggledProperty, "IsSelect", BindingMode.TwoWay);
            multiSelectGrid.Children.Add(multiSelectSwitch, 1, 0);

            stackLayout.Children.Add(multiSelectGrid);
            var boxView = new BoxView();
            boxView.Style = Application.Current.Resources["selectListMenuDivider"] as Style;
            boxView.AutomationId = "EngagementTitileBoxView";
            stackLayout.Children.Add(boxView);

            return stackLayout;
        }

        private void LoadMultiSelectCommonList()
        {
            try
            {
                IsVisibleSearch = false;
                // The template creates a new row view for each cell, so rows do not share
                // controls.
                DataTemplate cellTemplate = new DataTemplate(() =>
                {
                    ViewCell viewCell = new ViewCell();
                    viewCell.View = GeTemplateMultiSelect();
                    return viewCell;
                });
               
                // A fresh ListView replaces the previous one on each call, so the behaviour and
                // binding below are attached once per opening. SelectionMode None keeps taps from
                // selecting rows. Taps still raise ItemTapped, which the behaviour sends to
                // SelectedMultiItemCommand.
                CommonListView = new ListView
                {
                    Style = Application.Current.Resources["selectListMenuWrapper"] as Style,
                    Margin = new Thickness(-20, 0, 0, 0),
                    SeparatorVisibility = SeparatorVisibility.None,
                    HasUnevenRows = true,
                    SelectionMode = ListViewSelectionMode.None,
                    ItemTemplate = cellTemplate,
                    AutomationId = "EngagementMultiCommonList"
                };

                CommonListView.Behaviors.Add(new EventToCommandBehavior
                {
                    Command = SelectedMultiItemCommand,
                    EventName = "ItemTapped"
                });

                // commonSelection decides the title, the items and the selected-item binding; any
                // other value leaves the list without items.
                switch (commonSelection)
                {
                    case (int)MultiSelectTypes.SOW_PendingSignature:
                        TitleName = CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE_ICON");
                        CommonListView.ItemsSource = PendingSignatureList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedPendingSignature");
                        break;
                    case (int)MultiSelectTypes.Manager_Type:
                        TitleName = CultureUtility.GetResxNameByValue("GRD_HDR_MANAGER_TYPE");
                        CommonListView.ItemsSource = ManagerTypeList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedManagerType");
                        break;                    
                    default:
                        break;
                }
                IsFooterButtonsVisible = true;
                // IsFooterButtonsVisible was just set to true, so the height is always 90 here.
                FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This method also runs from the manager-type service callback. The page is
                    // opened on the main thread, with this view model passed along to it.
                    AppNavigationService.NavigateTo<FilterManageEngagementsPageViewModel>(new DynamicSelectionPage(false), this);
                });
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        private void GetPendingSignStatus(bool onlyDataGet = false)
        {
            // The two items are created only when the list is missing or empty, so switch states
            // set earlier survive later openings. Their values "1" and "2" are what Apply joins,
            // for example into "1,2".
            if (PendingSignatureList == null || PendingSignatureList.Count == 0)
            {
                PendingSignatureList = new ObservableCollection<MultiSelectDropDownItem>();
                PendingSignatureList.Add(new MultiSelectDropDownItem()
                {
                    Name = CultureUtility.GetResxNameByValue("LBL_PENDING_SOW_SIGNATURE"),
                    Value = "1",
                    IsAllowMultiSelection = true
                });
                PendingSignatureList.Add(new MultiSelectDropDownItem()
                {
                    Name = CultureUtility.GetResxNameByValue("STATUS_PENDING_SIGNATURE_CHANGE_REQ"),
                    Value = "2",
                    IsAllowMultiSelection = true
                });
            }
            // With onlyDataGet true, as in the constructor, the list is only prepared and no page
            // opens.
            if (!onlyDataGet)
            {
                LoadMultiSelectCommonList();
            }
        }
        private void GetManagerType(bool onlyDataGet = false)
        {
            try
            {
                // A loaded list opens the page at once. Otherwise, and always when onlyDataGet is
                // true, the manager types are requested again, replacing any loaded list.
                if (ManagerTypeList != null && ManagerTypeList.Count > 0 && !onlyDataGet)
                {
                    LoadMultiSelectCommonList();
                    return;
                }
                else
                {
                    List<int> ddId = new List<int>();
                    ddId.Add((int)MultiSelectTypes.Manager_Type);
                    // The request asks only for the manager-type dropdown and passes the user's
                    // client, vendor, supplier type and contact IDs from the session.
                    MultiSelectDropDownsRequest multiSelectDropDownsInfo = new MultiSelectDropDownsRequest()
                    {
                        DropDownTypeIDs = ddId,
                        ClientID = CalbeNex.App.UserSession.CurrentUserInfo.ClientID,
                        VendorID = CalbeNex.App.UserSession.CurrentUserInfo.VendorID,
                        SupplierTypeID = CalbeNex.App.UserSession.CurrentUserInfo.SupplierTypeID,
                        ContactID = CalbeNex.App.UserSession.CurrentUserInfo.ContactID,
                        LoggedonUser = CalbeNex.App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(multiSelectDropDownsInfo, "MultiSelectDropDownsRequest", (MultiSelectDropDownsResponse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                                {
                                    foreach (MultiSelectDropDown item in response.MultiSelectDropDowns)
                                    {
                                        // Only the dropdown whose ID equals the enum value as text
                                        // is used. Each of its items is marked for multi-selection
                                        // before the list is replaced, and a matching dropdown
                                        // with a null item list leaves the old list in place.
                                        if(item.ID == ((int)(MultiSelectTypes.Manager_Type)).ToString())
                                        {
                                            if (item.DropDownItemList != null)
                                            {
                                                foreach (var tmpItem in item.DropDownItemList)
                                                {
                                                    tmpItem.IsAllowMultiSelection = true;
                                                }
                                                ManagerTypeList = item.DropDownItemList.ToObservableCollection();
                                            }                                           
                                        }
                                    }
                                    // The page opens only when the response carries at least one
                                    // dropdown, even one that is not the manager type. An empty or
                                    // null dropdown list opens nothing.
                                    if (!onlyDataGet)
                                    {
                                        LoadMultiSelectCommonList();
                                    }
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
                            IsBusy = false;
                        }
                    });
                }                
            }
            catch (Exception commonSelectionException)
            {
                LoggerService.LogException(commonSelectionException);
            }
        }

        private ICommand _commonSelectionCommand;
        public ICommand CommonSelectionCommand
        {
            get
            {
                // The parameter must be an int MultiSelectTypes value. It is stored before loading,
                // because both the list page and the apply command read it.
                _commonSelectionCommand = _commonSelectionCommand ?? new Command<int>(obj =>
                {
                    try
                    {
                        // The value is kept even when it matches no case below, and then nothing
                        // loads. Unlike most commands here, this one has no IsBusy check.
                        commonSelection = obj;
                        switch (commonSelection)
                        {
                            case (int)MultiSelectTypes.SOW_PendingSignature:
                                GetPendingSignStatus();
                                break;
                            case (int)MultiSelectTypes.Manager_Type:
                                GetManagerType();
                                break;                  
                        }
                    }
                    catch (Exception commonSelectionException)
                    {
                        LoggerService.LogException(commonSelectionException);
                    }
                });
                return _commonSelectionCommand;
            }
            set { _commonSelectionCommand = value; }
        }

        private ICommand _applyMultipleSelectionCommand;
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                // Joins the switched-on items into comma-separated names and values. For example,
                // both pending-signature items on gives the value "1,2". If nothing is switched
                // on, the pending-signature filter is cleared and the previous manager-type text is
                // kept. The page closes in every case.
                _applyMultipleSelectionCommand = _applyMultipleSelectionCommand ?? new Command(obj =>
                {
                    try
                    {
                        if (commonSelection == (int)MultiSelectTypes.SOW_PendingSignature)
                        {
                            if (PendingSignatureList != null && PendingSignatureList.Any())
                            {
                                // Names and values are collected in two passes over the same list
                                // order, so the nth name belongs to the nth value.
                                var selectedIDList = PendingSignatureList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                                var selectedNameList = PendingSignatureList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                                if (selectedIDList.Any())
                                {
                                    PendingSignature = string.Join(",", selectedNameList);
                                    PendingSignatureValue = string.Join(",", selectedIDList);
                                }
                                else
                                {
                                    PendingSignature = string.Empty;
                                    PendingSignatureValue = string.Empty;
                                }
                            }
                        }
                        else if (commonSelection == (int)MultiSelectTypes.Manager_Type)
                        {
                            if (ManagerTypeList != null && ManagerTypeList.Any())
                            {
                                var selectedIDList = ManagerTypeList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                                var selectedNameList = ManagerTypeList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                                if (selectedIDList.Any())
                                {
                                    ManagerType = string.Join(",", selectedNameList);
                                    ManagerTypeValue = string.Join(",", selectedIDList);
                                }
                            }
                        }                       
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    };
                }, _ => !IsBusy);
                return _applyMultipleSelectionCommand;
            }
            set { _applyMultipleSelectionCommand = value; }
        }
        #endregion
    }
}
