/*
 * Holds the filter criteria for approving engagements: division, business unit, requisition type,
 * engagement name and id, service provider, primary manager and date ranges. Each pick-list
 * command fills the shared selection state (SelectionList, SelectionType, TitleName,
 * IsVisibleNoRecords) and opens a picker page bound to this same instance. The picker's choice
 * comes back through SelectedItemCommand or ItemSelectedCommand, which map it onto a typed
 * selection whose setter also fills the matching text field. Business units are fetched from the
 * host service before their page opens. ClearCommand resets one filter, chosen by a lower-case
 * field key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// SelectionList, SelectedItem, SelectionType, TitleName, IsBusy, RecordCount and the sort
    /// properties are not declared here, so they come from BaseListViewModel. Picker pages read and
    /// write them through this instance.
    /// </summary>
    public class FilterApproveEngagementsPageViewModel : BaseListViewModel
    {
        private string _division;
        private DropDownItem _selectedDivision;
        private string _businessUnit;
        private List<BusinessUnit> _businessUnitList;
        private BusinessUnit _selectedBusinessUnit;
        /// <summary>
        /// Stays 0 while no business unit is chosen; the BusinessUnit setter puts it back to 0
        /// whenever the text is emptied.
        /// </summary>
        private int _orgLevelID;
        private DropDownItem _selectedRequisitionType;
        private string _selectedEngagementName;
        private string _selectedEngagementId;
        private string _serviceProviderName;
        private SOWEngagementServiceProvider _selectedSOWEngagementProvider;
        private List<SOWEngagementServiceProvider> _sowEngagementServiceProviders;
        private string _primaryManager;
        private SOWEngagementPrimaryManager _selectedSOWEngagementPrimaryManager;
        private List<SOWEngagementPrimaryManager> _sowEngagementPrimaryManagers;
        private string _selectedChangeRequestMinDate;
        private string _selectedChangeRequestMaxDate;
        private string _selectedStartMinDate;
        private string _selectedStartMaxDate;
        private bool _isStartDateVisible;
        private string _selectedEndMinDate;
        private string _selectedEndMaxDate;

        public string Division { get => _division; set => SetProperty(ref _division, value); }
        /// <summary>
        /// Division is the display text and SelectedDivision is the chosen item; the setter keeps
        /// the text in step only in one direction.
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get
            {
                return _selectedDivision;
            }
            set
            {
                SetProperty(ref _selectedDivision, value);
                // A null selection leaves Division untouched, which is why the "division" clear
                // case empties Division on its own as well.
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }
        public string BusinessUnit
        {
            get => _businessUnit;
            // Emptying the text also drops the id. For example, clearing "businessunit" sets
            // SelectedBusinessUnit to null, which leaves the text alone, then sets BusinessUnit to
            // "", which sets OrgLevelID to 0.
            set
            {
                SetProperty(ref _businessUnit, value);
                if (string.IsNullOrEmpty(value))
                {
                    OrgLevelID = 0;
                }
            }
        }
        public List<BusinessUnit> BusinessUnitList
        {
            get
            {
                return _businessUnitList;
            }
            set
            {
                SetProperty(ref _businessUnitList, value);
            }
        }
        public BusinessUnit SelectedBusinessUnit
        {
            get
            {
                return _selectedBusinessUnit;
            }
            set
            {
                SetProperty(ref _selectedBusinessUnit, value);

                // A chosen unit supplies both the display name and OrgLevelChildID as the filter
                // id; null changes neither.
                if (value != null)
                {
                    BusinessUnit = value.OrgLevelName;
                    OrgLevelID = value.OrgLevelChildID;
                }
            }
        }
        public int OrgLevelID
        {
            get => _orgLevelID;
            set => SetProperty(ref _orgLevelID, value);
        }
        public DropDownItem SelectedRequisitionType
        {
            get
            {
                return _selectedRequisitionType;
            }
            set
            {
                SetProperty(ref _selectedRequisitionType, value);
            }
        }

        /// <summary>
        /// Has no backing field or setter, so every read returns the current session list.
        /// </summary>
        public List<DropDownItem> RequisitionTypeList
        {
            get
            {
                return App.UserSession.RequisitionTypes;
            }
        }
        public string SelectedEngagementName
        {
            get => _selectedEngagementName;
            set => SetProperty(ref _selectedEngagementName, value);
        }
        public string SelectedEngagementId
        {
            get => _selectedEngagementId;
            // Goes through EntryTextValidation.AllowNumeric and SetNumericProperty rather than
            // plain SetProperty, so the stored text is whatever those return for the typed input.
            set => SetNumericProperty(ref _selectedEngagementId, EntryTextValidation.AllowNumeric(value));
        }
        public string ServiceProviderName
        {
            get => _serviceProviderName;
            set => SetProperty(ref _serviceProviderName, value);
        }
        public SOWEngagementServiceProvider SelectedSOWEngagementProvider
        {
            get => _selectedSOWEngagementProvider;
            set
            {
                SetProperty(ref _selectedSOWEngagementProvider, value);
                // Unlike SelectedDivision, a null selection here also clears the text, so clearing
                // the selection alone is enough.
                ServiceProviderName = value != null ? value.ServiceProviderName : string.Empty;
            }
        }
        public List<SOWEngagementServiceProvider> SOWEngagementServiceProviders
        {
            // Creates an empty list on first read after the field is null, so this getter never
            // returns null even after the setter is given null. The Select and FirstOrDefault
            // calls below depend on that.
            get => _sowEngagementServiceProviders != null ? _sowEngagementServiceProviders : (_sowEngagementServiceProviders = new List<SOWEngagementServiceProvider>());
            set => SetProperty(ref _sowEngagementServiceProviders, value);
        }

        public string PrimaryManager
        {
            get => _primaryManager;
            set => SetProperty(ref _primaryManager, value);
        }
        public SOWEngagementPrimaryManager SelectedSOWEngagementPrimaryManager
        {
            get => _selectedSOWEngagementPrimaryManager;
            set
            {
                SetProperty(ref _selectedSOWEngagementPrimaryManager, value);
                // Same rule as the service provider: null clears PrimaryManager to an empty
                // string.
                PrimaryManager = value != null ? value.PrimaryManager : string.Empty;
            }
        }
        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManagers
        {
            // Same lazy empty list as SOWEngagementServiceProviders, so the getter never returns
            // null.
            get => _sowEngagementPrimaryManagers != null ? _sowEngagementPrimaryManagers : (_sowEngagementPrimaryManagers = new List<SOWEngagementPrimaryManager>());
            set => SetProperty(ref _sowEngagementPrimaryManagers, value);
        }
        public string SelectedChangeRequestMinDate { get => _selectedChangeRequestMinDate; set => SetProperty(ref _selectedChangeRequestMinDate, value); }
        public string SelectedChangeRequestMaxDate { get => _selectedChangeRequestMaxDate; set => SetProperty(ref _selectedChangeRequestMaxDate, value); }
        public string SelectedStartMinDate { get => _selectedStartMinDate; set => SetProperty(ref _selectedStartMinDate, value); }
        public string SelectedStartMaxDate { get => _selectedStartMaxDate; set => SetProperty(ref _selectedStartMaxDate, value); }
        public bool IsStartDateVisible { get => _isStartDateVisible; set => SetProperty(ref _isStartDateVisible, value); }
        public string SelectedEndMinDate { get => _selectedEndMinDate; set => SetProperty(ref _selectedEndMinDate, value); }
        public string SelectedEndMaxDate { get => _selectedEndMaxDate; set => SetProperty(ref _selectedEndMaxDate, value); }

        public FilterApproveEngagementsPageViewModel() { }

        private ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                // The command is built once and cached. Its action runs only while the can-execute
                // check sees IsBusy false.
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                {
                    try
                    {
                        // The last two numeric arguments are chosen with a fallback. The first is
                        // SelectedDivision.Value parsed as an int if it is non-empty, otherwise
                        // the user's ClientID; for example, "12" gives 12 and a null division
                        // gives ClientID. The second is the chosen requisition type's Value,
                        // otherwise the session's SelectedRequisionType.Value. Non-numeric text
                        // makes Convert.ToInt32 throw, and the outer catch logs that error.
                        SortColumnMethod("GetSOWEngagementColumnsToSortRequest", (response) =>
                        {
                            try
                            {
                                // The title is set before navigating, so the sort page sees it.
                                // Navigation itself is queued onto the UI thread.
                                TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                                });
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }, false, true, 2, SelectedDivision != null && !string.IsNullOrEmpty(SelectedDivision.Value) ? Convert.ToInt32(SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID, SelectedRequisitionType != null && !string.IsNullOrEmpty(SelectedRequisitionType.Value) ? Convert.ToInt32(SelectedRequisitionType.Value) : Convert.ToInt32(App.UserSession.SelectedRequisionType.Value), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => _sortByCommand = value;
        }

        private ICommand _divisionCommand;
        public ICommand DivisionCommand
        {
            get
            {
                return _divisionCommand ?? (_divisionCommand = new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Division");
                        // Copies the user's division items into a new collection, so the picker
                        // edits none of the session list.
                        SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                        // Passes this instance as the SelectionPage's view model, so the tapped
                        // item lands in SelectedItem here and SelectedItemCommand then applies it.
                        AppNavigationService.NavigateTo<FilterApproveEngagementsPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => _divisionCommand = value;
        }
        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // Anything other than a DropDownItem gives null, which clears
                        // SelectedDivision but keeps the old Division text, as the setter
                        // dictates.
                        SelectedDivision = SelectedItem as DropDownItem;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => _selectedItemCommand = value;
        }
        private ICommand businessUnitCommand;
        public ICommand BusinessUnitCommand
        {
            get
            {
                return businessUnitCommand ?? (businessUnitCommand = new Command((obj) =>
                {
                    try
                    {
                        // Runs a network call and opens its page only after a successful reply;
                        // see GetBusinessUnit.
                        GetBusinessUnit();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => businessUnitCommand = value;
        }
        private ICommand _selectBusinessCommand;
        public ICommand SelectBusinessCommand
        {
            get
            {
                return _selectBusinessCommand ?? (_selectBusinessCommand = new Command((obj) =>
                {
                    try
                    {
                        // Sets no property, so it reads nothing from SelectedItem; any business
                        // unit choice has to be in SelectedBusinessUnit already when this runs.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => _selectBusinessCommand = value;
        }
        private ICommand _requisitionTypeCommand;
        public ICommand RequisitionTypeCommand
        {
            get
            {
                return _requisitionTypeCommand ?? (_requisitionTypeCommand = new Command((obj) =>
                {
                    try
                    {
                        SelectionList = RequisitionTypeList != null && RequisitionTypeList.Any() ? RequisitionTypeList.ToObservableCollection() : App.UserSession.RequisitionTypes.ToObservableCollection();
                        // The key matches the case labels in HandleItemSelectedCommand, which maps
                        // the picked item back to a DropDownItem from SelectionList.
                        SelectionType = "requisitiontype";
                        TitleName = CultureUtility.GetResxNameByValue("Requisition_Type");
                        // Shows the empty-list message when the list has no entries; the same rule
                        // applies in the provider and manager commands.
                        IsVisibleNoRecords = SelectionList.Count <= 0;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => _requisitionTypeCommand = value;
        }
        private ICommand serviceProviderCommand;
        public ICommand ServiceProviderCommand
        {
            get
            {
                return serviceProviderCommand ?? (serviceProviderCommand = new Command((obj) =>
                {
                    try
                    {
                        // Name and Value both carry the provider name, so the item is later
                        // matched back by name alone. Two providers named "A" show as two rows,
                        // but either pick resolves to the first one in the list.
                        SelectionList = SOWEngagementServiceProviders.Select(x => new DropDownItem { Name = x.ServiceProviderName, Value = x.ServiceProviderName }).ToObservableCollection();
                        SelectionType = "serviceprovider";
                        TitleName = CultureUtility.GetResxNameByValue("Service_Provider");
                        IsVisibleNoRecords = SelectionList.Count <= 0;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => serviceProviderCommand = value;
        }
        private ICommand primaryManagerCommand;
        public ICommand PrimaryManagerCommand
        {
            get
            {
                return primaryManagerCommand ?? (primaryManagerCommand = new Command((obj) =>
                {
                    try
                    {
                        // Built the same way as the provider list: managers are matched back by
                        // the PrimaryManager text, and for duplicates the first entry wins.
                        SelectionList = SOWEngagementPrimaryManagers.Select(x => new DropDownItem { Name = x.PrimaryManager, Value = x.PrimaryManager }).ToObservableCollection();
                        SelectionType = "primarymanager";
                        TitleName = CultureUtility.GetResxNameByValue("Primary_Manager");
                        IsVisibleNoRecords = SelectionList.Count <= 0;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set => primaryManagerCommand = value;
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // The command parameter is the field key passed to HandleClearCommand.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }
        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            // The command parameter is the field key passed to HandleItemSelectedCommand, such as
            // "serviceprovider".
            get => _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            set => _itemSelectedCommand = value;
        }

        /// <summary>
        /// Fetches the client's business units, stores them in BusinessUnitList and RecordCount,
        /// then opens the business unit list page bound to this instance. The IsBusy check makes a
        /// second call while one is running return at once. IsBusy is cleared on both the success
        /// and failure paths.
        /// </summary>
        private void GetBusinessUnit()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Scoped by the current user's ClientID and logon, so the list holds only that
            // client's units.
            BusinessUnitRequest request = new BusinessUnitRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(request, "BusinessUnitRequest", (r) =>
            {
                if (r.ResultSuccess)
                {
                    // RecordCount is set only on success. After a failure, the IsVisibleNoRecords
                    // line below uses the previous count.
                    RecordCount = r.BusinessUnits.Count;
                    BusinessUnitList = r.BusinessUnits;
                    try
                    {
                        // Navigation is queued onto the UI thread, so the finally block clears
                        // IsBusy right after queueing it, before the page has opened.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Business_Unit");
                            AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel());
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
                    // IsBusy is cleared before the dialog is shown, so the commands are usable
                    // again once the message is dismissed.
                    IsBusy = false;
                    DialogService.ShowMessage(r);
                }

                // Runs on both branches. For example, zero units on success shows the empty-list
                // message on the page that opens.
                IsVisibleNoRecords = RecordCount < 1;
            });
        }
        /// <summary>
        /// Resets one filter, picked by the key from ClearCommand. Keys that match no case do
        /// nothing, and any exception is logged rather than passed on.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "sortby":
                        // Both the chosen item and its display text are reset, because neither
                        // setter is shown here to clear the other.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        // Clearing the sort order also sets the direction back to ascending.
                        IsSortInAscendingOrder = true;
                        break;
                    case "division":
                        SelectedDivision = null;
                        // Needed because the SelectedDivision setter ignores null and would leave
                        // the old name showing.
                        Division = string.Empty;
                        break;
                    case "businessunit":
                        SelectedBusinessUnit = null;
                        // Setting SelectedBusinessUnit to null changes nothing else; emptying the
                        // text is what resets OrgLevelID to 0.
                        BusinessUnit = string.Empty;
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
                        // The setter also empties ServiceProviderName, so no text reset is needed
                        // here.
                        SelectedSOWEngagementProvider = null;
                        break;
                    case "primarymanager":
                        SelectedSOWEngagementPrimaryManager = null;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Maps the picker's SelectedItem back to the typed selection named by the field key. A
        /// SelectedItem that is not a DropDownItem, or has no match, sets the selection to null,
        /// which for a provider or manager also empties its text.
        /// </summary>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "requisitiontype":
                        DropDownItem selectedDropdownItem = SelectedItem as DropDownItem;
                        // The match runs against SelectionList, so the stored item is a list entry
                        // and not the picked object itself. For example, a picked Value of "3"
                        // yields the first entry whose Value converts to "3".
                        SelectedRequisitionType = selectedDropdownItem != null ? SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedDropdownItem.Value) : null;
                        break;
                    case "serviceprovider":
                        DropDownItem selectedDropdownItemServiceProvider = SelectedItem as DropDownItem;
                        // Matching is by name, because ServiceProviderCommand built each row with
                        // Value set to the provider name.
                        SelectedSOWEngagementProvider = selectedDropdownItemServiceProvider != null ? SOWEngagementServiceProviders.FirstOrDefault(x => Convert.ToString(x.ServiceProviderName) == selectedDropdownItemServiceProvider.Value) : null;
                        break;
                    case "primarymanager":
                        DropDownItem selectedDropdownItemPrimaryManager = SelectedItem as DropDownItem;
                        SelectedSOWEngagementPrimaryManager = selectedDropdownItemPrimaryManager != null ? SOWEngagementPrimaryManagers.FirstOrDefault(x => Convert.ToString(x.PrimaryManager) == selectedDropdownItemPrimaryManager.Value) : null;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
