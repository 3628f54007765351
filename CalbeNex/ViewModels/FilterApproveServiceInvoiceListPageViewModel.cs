/*
 * Holds the filter criteria a user edits before listing service invoices for approval, and drives
 * the pickers that fill them. Id and amount text passes through EntryTextValidation.AllowNumeric
 * before it is stored. Setting a picker-backed object (division, business unit, primary manager,
 * default approver) copies its text into a paired string property. Picker commands fill shared
 * base-class state such as SelectionList, SelectionType and TitleName, or fill BusinessUnitList,
 * and then navigate with AppNavigationService.NavigateTo, passing this view model and a new page
 * view model. HandleItemSelectedCommand maps the base SelectedItem back to a manager or approver,
 * and HandleClearCommand resets the one field named by a lowercase key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// This is the viewmodel class for approve service invoice filter
    /// </summary>
    public class FilterApproveServiceInvoiceListPageViewModel : BaseListViewModel
    {
        #region Properties

        /// <summary>
        /// Display text for the chosen default approver; the SelectedServiceDefaultApprover setter
        /// keeps it in sync, including blanking it when the selection is null.
        /// </summary>
        private string _displayDefaultApprover;
        /// <summary>
        /// get,set propety of DefaultApprover
        /// </summary>
        public string DisplayDefaultApprover
        {
            get { return _displayDefaultApprover; }
            set { SetProperty(ref _displayDefaultApprover, value); }
        }

        /// <summary>
        /// Display text for the chosen primary manager; the SelectedServicePrimaryManager setter
        /// keeps it in sync.
        /// </summary>
        private string _displayPrimaryManager;
        /// <summary>
        /// get,set propety of PrimaryManager
        /// </summary>
        public string DisplayPrimaryManager
        {
            get { return _displayPrimaryManager; }
            set { SetProperty(ref _displayPrimaryManager, value); }
        }

        private string _selectedEngagementName;
        /// <summary>
        /// get,set propety of SelectedEngagementName
        /// </summary>
        public string SelectedEngagementName
        {
            get { return _selectedEngagementName; }
            set { SetProperty(ref _selectedEngagementName, value); }
        }

        private string _selectedEngagementID;
        /// <summary>
        /// get,set propety of _selectedEngagementID
        /// </summary>
        public string SelectedEngagementID
        {
            get { return _selectedEngagementID; }
            // Typed text is first filtered by EntryTextValidation.AllowNumeric and then stored
            // through SetNumericProperty; the invoice id and both amount bounds follow the same
            // pattern.
            set { SetNumericProperty(ref _selectedEngagementID, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _selectedServiceInvoiceID;
        /// <summary>
        /// get,set propety of _selectedServiceInvoiceID
        /// </summary>
        public string SelectedServiceInvoiceID
        {
            get { return _selectedServiceInvoiceID; }
            set { SetNumericProperty(ref _selectedServiceInvoiceID, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _selectedServiceProvider;
        /// <summary>
        /// get,set propety of _selectedServiceProvider
        /// </summary>
        public string SelectedServiceProvider
        {
            get { return _selectedServiceProvider; }
            set { SetProperty(ref _selectedServiceProvider, value); }
        }

        private string _minServiceInvoiceAmount;
        /// <summary>
        /// get,set propety of _minServiceInvoiceAmount
        /// </summary>
        public string MinServiceInvoiceAmount
        {
            get { return _minServiceInvoiceAmount; }
            set { SetNumericProperty(ref _minServiceInvoiceAmount, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _maxServiceInvoiceAmount;
        /// <summary>
        /// get,set propety of _maxServiceInvoiceAmount
        /// </summary>
        public string MaxServiceInvoiceAmount
        {
            get { return _maxServiceInvoiceAmount; }
            set { SetNumericProperty(ref _maxServiceInvoiceAmount, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _selectedServiceProviderInvoiceNumber;
        /// <summary>
        /// get,set propety of _selectedServiceProviderInvoiceNumber
        /// </summary>
        public string SelectedServiceProviderInvoiceNumber
        {
            get { return _selectedServiceProviderInvoiceNumber; }
            set { SetProperty(ref _selectedServiceProviderInvoiceNumber, value); }
        }

        /// <summary>
        /// Text shown for the division; only the SelectedDivision setter writes it, and
        /// HandleClearCommand has no division key.
        /// </summary>
        private string _division;
        /// <summary>
        /// get,set propety of _division
        /// </summary>
        public string Division
        {
            get { return _division; }
            set { SetProperty(ref _division, value); }
        }

        private DropDownItem _selectedDivision;
        /// <summary>
        /// get,set propety of _selectedDivision
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get { return _selectedDivision; }
            set
            {
                SetProperty(ref _selectedDivision, value);
                // A null division leaves Division holding its previous text.
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }

        /// <summary>
        /// Both date bounds are plain strings, and this class neither parses nor compares them.
        /// </summary>
        private string _minUpdatedDate;
        /// <summary>
        /// get,set propety of _minUpdatedDate
        /// </summary>
        public string MinUpdatedDate
        {
            get { return _minUpdatedDate; }
            set { SetProperty(ref _minUpdatedDate, value); }
        }

        private string _maxUpdatedDate;
        /// <summary>
        /// get,set propety of _maxUpdatedDate
        /// </summary>
        public string MaxUpdatedDate
        {
            get { return _maxUpdatedDate; }
            set { SetProperty(ref _maxUpdatedDate, value); }
        }

        private string _businessUnit;
        /// <summary>
        /// get,set propety of _businessUnit
        /// </summary>
        public string BusinessUnit
        {
            get { return _businessUnit; }
            set { SetProperty(ref _businessUnit, value); }
        }

        /// <summary>
        /// Filled from the picked unit's OrgLevelChildID by the SelectedBusinessUnit setter.
        /// </summary>
        private int _orgLevelID;
        /// <summary>
        /// get,set propety of _orgLevelID
        /// </summary>
        public int OrgLevelID
        {
            get { return _orgLevelID; }
            set { SetProperty(ref _orgLevelID, value); }
        }

        /// <summary>
        /// Replaced by GetBusinessUnit with the units from a successful response.
        /// </summary>
        private List<BusinessUnit> _businessUnitList;
        /// <summary>
        /// get,set propety of _businessUnitList
        /// </summary>
        public List<BusinessUnit> BusinessUnitList
        {
            get { return _businessUnitList; }
            set { SetProperty(ref _businessUnitList, value); }
        }

        private BusinessUnit _selectedBusinessUnit;
        /// <summary>
        /// get,set propety of _selectedBusinessUnit
        /// </summary>
        public BusinessUnit SelectedBusinessUnit
        {
            get { return _selectedBusinessUnit; }
            set
            {
                SetProperty(ref _selectedBusinessUnit, value);
                // A null value leaves OrgLevelID and BusinessUnit as they were, so the
                // businessunit clear case blanks BusinessUnit itself.
                if (value != null)
                {
                    OrgLevelID = value.OrgLevelChildID;
                    BusinessUnit = value.OrgLevelName;
                }
            }
        }

        private ServicePrimaryManager _selectedServicePrimaryManager;
        /// <summary>
        /// get,set propety of SelectedServicePrimaryManager
        /// </summary>
        public ServicePrimaryManager SelectedServicePrimaryManager
        {
            get { return _selectedServicePrimaryManager; }
            set
            {
                SetProperty(ref _selectedServicePrimaryManager, value);
                // Unlike division and business unit, a null manager blanks the display text, so
                // clearing only needs to null the selection.
                DisplayPrimaryManager = value != null ? value.PrimaryManager : string.Empty;
            }
        }

        private ServiceDefaultApprover _selectedServiceDefaultApprover;
        /// <summary>
        /// get,set propety of _selectedServiceDefaultApprover
        /// </summary>
        public ServiceDefaultApprover SelectedServiceDefaultApprover
        {
            get { return _selectedServiceDefaultApprover; }
            set
            {
                SetProperty(ref _selectedServiceDefaultApprover, value);
                // Same null handling as the primary manager: a null approver gives an empty
                // display string.
                DisplayDefaultApprover = value != null ? value.DefaultApprover : string.Empty;
            }
        }

        private List<ServicePrimaryManager> _servicePrimaryManager;
        /// <summary>
        /// get,set propety of _servicePrimaryManager
        /// </summary>
        public List<ServicePrimaryManager> ServicePrimaryManagers
        {
            // Created on first read, so the primary manager picker can project it before any list
            // is assigned; an empty list gives an empty SelectionList and sets IsVisibleNoRecords.
            get { return _servicePrimaryManager ?? (_servicePrimaryManager = new List<ServicePrimaryManager>()); }
            set { SetProperty(ref _servicePrimaryManager, value); }
        }

        private List<ServiceDefaultApprover> _serviceDefaultApprover;
        /// <summary>
        /// get,set propety of _serviceDefaultApprover
        /// </summary>
        public List<ServiceDefaultApprover> ServiceDefaultApprovers
        {
            // Created on first read for the default approver picker, as with
            // ServicePrimaryManagers.
            get { return _serviceDefaultApprover ?? (_serviceDefaultApprover = new List<ServiceDefaultApprover>()); }
            set { SetProperty(ref _serviceDefaultApprover, value); }
        }

        #endregion

        /// <summary>
        /// Starts with every filter string null and OrgLevelID at zero; nothing is loaded until a
        /// command runs.
        /// </summary>
        public FilterApproveServiceInvoiceListPageViewModel()
        {
        }

        #region Commands

        private ICommand _sortByCommand;
        /// <summary>
        /// get,set property of _sortByCommand
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                // Passes the sort-columns request name and a callback to the base
                // SortColumnMethod; the callback sets the title, queues navigation to the sort
                // page, and clears IsBusy in its finally block.
                return _sortByCommand ?? (_sortByCommand = new Command(obj =>
                {
                    SortColumnMethod("GetServiceInvoiceColumnsToSortRequest", response =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                            // Navigation is queued on the UI thread, so IsBusy can be cleared
                            // before the queued navigation runs, and an exception inside the
                            // queued delegate falls outside this try.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                            });
                        }
                        catch (Exception exc)
                        {
                            LoggerService.LogException(exc, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }

                    });
                }, _ => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }

        private ICommand businessUnitCommand;
        /// <summary>
        /// get,set prooerty of businessUnitCommand
        /// </summary>
        public ICommand BusinessUnitCommand
        {
            get
            {
                // The try covers only the synchronous part of GetBusinessUnit; its response is
                // handled later in a callback.
                return businessUnitCommand ?? (businessUnitCommand = new Command(obj =>
                {
                    try
                    {
                        GetBusinessUnit();
                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                businessUnitCommand = value;
            }
        }

        private ICommand _selectBusinessCommand;
        /// <summary>
        /// get,set prooerty of _selectBusinessCommand
        /// </summary>
        public ICommand SelectBusinessCommand
        {
            get
            {
                return _selectBusinessCommand ?? (_selectBusinessCommand = new Command(obj =>
                {
                    try
                    {
                        // Only navigates back; it neither reads nor changes any selection itself.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc, true);
                    }

                }, _ => !IsBusy));
            }
            set
            {
                _selectBusinessCommand = value;
            }
        }

        private ICommand primaryManagerCommand;
        /// <summary>
        /// get,set prooerty of primaryManagerCommand
        /// </summary>
        public ICommand PrimaryManagerCommand
        {
            get
            {
                return primaryManagerCommand ?? (primaryManagerCommand = new Command(obj =>
                {
                    try
                    {
                        // Each manager becomes a DropDownItem whose Name and Value are both its
                        // PrimaryManager text; for example, a manager "Lee" gives Name = Value =
                        // "Lee". Because matching back is done on Value, two managers with the
                        // same text resolve to the first one.
                        SelectionList =
                        ServicePrimaryManagers.Select(x => new DropDownItem
                        {
                            Name = x.PrimaryManager,
                            Value = x.PrimaryManager
                        }).ToObservableCollection();
                        // Uses the same key string as the primarymanager cases in
                        // HandleItemSelectedCommand and HandleClearCommand.
                        SelectionType = "primarymanager";
                        TitleName = CultureUtility.GetResxNameByValue("Primary_Manager");
                        // Set before navigating, so it already reflects an empty manager list;
                        // Count is never negative, so this is true only for zero items.
                        IsVisibleNoRecords = SelectionList.Count <= 0;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());

                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                primaryManagerCommand = value;
            }
        }

        private ICommand defaultApproverCommand;
        /// <summary>
        /// get,set prooerty of defaultApproverCommand
        /// </summary>
        public ICommand DefaultApproverCommand
        {
            get
            {
                return defaultApproverCommand ?? (defaultApproverCommand = new Command(obj =>
                {
                    try
                    {
                        // Mirrors the primary manager picker, but projects the DefaultApprover
                        // text and uses the defaultapprover key.
                        SelectionList = ServiceDefaultApprovers.Select(x => new DropDownItem
                        {
                            Name = x.DefaultApprover,
                            Value = x.DefaultApprover
                        }).ToObservableCollection();
                        SelectionType = "defaultapprover";
                        TitleName = CultureUtility.GetResxNameByValue("default_Approver");
                        IsVisibleNoRecords = SelectionList.Count <= 0;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());

                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                defaultApproverCommand = value;
            }
        }

        private ICommand _clearCommand;
        /// <summary>
        /// get,set prooerty of _clearCommand
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                // The string command parameter is the field key; a null or unknown key matches no
                // case and nothing changes.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        private ICommand _itemSelectedCommand;
        /// <summary>
        /// get,set  property of _itemSelectedCommand
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            get
            {
                // Also keyed by field name; only primarymanager and defaultapprover are handled,
                // and any other key does nothing.
                return _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            }
            set
            {
                _itemSelectedCommand = value;
            }
        }
        #endregion

        #region Commandmethods
        /// <summary>
        /// Loads the business units for the current client and opens the business unit list page.
        /// The IsBusy guard blocks overlapping requests; the success branch clears it in finally
        /// and the failure branch clears it before showing the message.
        /// </summary>
        private void GetBusinessUnit()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            var request = new BusinessUnitRequest()
            {
                ClientID = UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = UserSession.LoggedonUser,
            };

            ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(request, "BusinessUnitRequest", r =>
            {
                if (r.ResultSuccess)
                {
                    // RecordCount is set only on success, so after a failed call the
                    // IsVisibleNoRecords check below uses whatever count was left from before.
                    RecordCount = r.BusinessUnits.Count;
                    BusinessUnitList = r.BusinessUnits;
                    try
                    {
                        // Title and navigation are queued together on the UI thread, so TitleName
                        // changes only when the navigation runs.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Business_Unit");
                            AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel());
                        });
                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                    DialogService.ShowMessage(r);
                }
                // Runs after both branches; a zero-unit success therefore still navigates, and
                // also sets the no-records flag.
                IsVisibleNoRecords = RecordCount < 1;
            });
        }

        /// <summary>
        /// Resets the one filter field named by the key. Text fields become an empty string, and
        /// picker-backed fields have their selection object nulled.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        // Clearing sort order also restores ascending order instead of keeping the
                        // last direction.
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        IsSortInAscendingOrder = true;
                        break;
                    case "businessunit":
                        // BusinessUnit is blanked on the next line because nulling the selection
                        // leaves that text unchanged in the setter.
                        SelectedBusinessUnit = null;
                        BusinessUnit = string.Empty;
                        break;
                    case "serviceinvoiceid":
                        // The empty value goes through AllowNumeric and SetNumericProperty, like
                        // typed input.
                        SelectedServiceInvoiceID = string.Empty;
                        break;
                    case "engagementname":
                        SelectedEngagementName = string.Empty;
                        break;
                    case "engagementid":
                        SelectedEngagementID = string.Empty;
                        break;
                    case "serviceprovider":
                        SelectedServiceProvider = string.Empty;
                        break;
                    case "serviceproviderinvoicenumber":
                        SelectedServiceProviderInvoiceNumber = string.Empty;
                        break;
                    case "minserviceinvoiceamount":
                        MinServiceInvoiceAmount = string.Empty;
                        break;
                    case "maxserviceinvoiceamount":
                        MaxServiceInvoiceAmount = string.Empty;
                        break;
                    case "primarymanager":
                        // Nulling the selection is enough, because the setter also blanks
                        // DisplayPrimaryManager.
                        SelectedServicePrimaryManager = null;
                        break;
                    case "defaultapprover":
                        SelectedServiceDefaultApprover = null;
                        break;
                }
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc, true);
            }
        }

        /// <summary>
        /// Maps the DropDownItem chosen on the selection page back to the manager or approver
        /// object it was projected from.
        /// </summary>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // Anything that is not a DropDownItem, including null, becomes null here, and that
                // clears the matching selection below.
                var dropDown = SelectedItem as DropDownItem;
                switch (fieldName)
                {
                    case "primarymanager":
                        {
                            // Compares each manager's PrimaryManager, via Convert.ToString, with
                            // the item's Value. When nothing matches, FirstOrDefault returns null,
                            // which also blanks DisplayPrimaryManager.
                            SelectedServicePrimaryManager = dropDown != null ? ServicePrimaryManagers.FirstOrDefault(x => Convert.ToString(x.PrimaryManager) == dropDown.Value) : null;
                            break;
                        }
                    case "defaultapprover":
                        {
                            SelectedServiceDefaultApprover = dropDown != null ? ServiceDefaultApprovers.FirstOrDefault(x => Convert.ToString(x.DefaultApprover) == dropDown.Value) : null;
                            break;
                        }
                }
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc, true);
            }
        }

        #endregion
    }
}
