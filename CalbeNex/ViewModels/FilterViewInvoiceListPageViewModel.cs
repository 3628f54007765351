/*
 * Holds the criteria for filtering a vendor invoice list: invoice number, description, amount
 * bounds, supplier invoice number, agreement, status, several date ranges, and the base class's
 * sort choices. Three loaders fetch agreements, statuses and sortable columns. Each calls the host
 * service through ServiceCaller, stores the result in a property and, on success, posts a
 * navigation to a picker page, passing this instance with the picker's view model. Assigning
 * SelectedAgreement or SelectedStatus derives the display text and, for agreements, the numeric
 * ID. IsBusy makes a second load return early while one is pending. ClearCommand resets one field
 * chosen by a lowercase key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterViewInvoiceListPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Fixed by the constructor argument. When false, HandleSortBy drops the Supplier Invoice
        /// column from the sort choices.
        /// </summary>
        private bool _showSupplierInvoiceNumbers;
        private List<VendorDetails> _agreementList;
        private int _vendorAgreementID;
        private string _supplierInvoice;
        private string _vendorAgreement;
        private string _invoiceNum;
        private string _description;
        private string _minAmount;
        private string _maxAmount;
        private List<VendorInvoiceStatus> _statusList;
        private VendorInvoiceStatus _selectedStatus;
        private string _status;

        private string _minInvoiceDate;
        private string _maxInvoiceDate;
        private string _minEstimatedDueDate;
        private string _maxEstimatedDueDate;
        private string _minPeriodEndDate;
        private string _maxPeriodEndDate;
        /// <summary>
        /// Compared case-insensitively against the sort column keys from the service, so a key such
        /// as "SUPPLIER INVOICE" is dropped as well.
        /// </summary>
        private const string SUPPLIER_INVOICE = "Supplier Invoice";

        public bool ShowSupplierInvoiceNumbers
        {
            get { return _showSupplierInvoiceNumbers; }
            set => SetProperty(ref _showSupplierInvoiceNumbers, value);
        }

        public List<VendorDetails> AgreementList
        {
            get { return _agreementList; }
            set => SetProperty(ref _agreementList, value);
        }


        /// <summary>
        /// Initialized from the session's VendorContatcs by a field initializer, which bypasses the
        /// setter. VendorAgreement and VendorAgreementID keep their defaults (null and 0) until
        /// SelectedAgreement is assigned.
        /// </summary>
        private VendorDetails _selectedAgreement = App.UserSession.VendorContatcs;

        public VendorDetails SelectedAgreement
        {
            get { return _selectedAgreement; }
            set
            {
                SetProperty(ref _selectedAgreement, value);
                // Keeps the display name and the numeric ID in step with the selection. Example:
                // an agreement with VendorName "V1" and VendorID 12 sets VendorAgreement to "V1"
                // and VendorAgreementID to 12; null sets "" and 0.
                if (value != null)
                {
                    VendorAgreement = value.VendorName;
                    VendorAgreementID = value.VendorID;
                }
                else
                {
                    VendorAgreement = string.Empty;
                    VendorAgreementID = 0;
                }
            }
        }

        public int VendorAgreementID
        {
            get { return _vendorAgreementID; }
            set => SetProperty(ref _vendorAgreementID, value);
        }

        /// <summary>
        /// Goes through SetNumericProperty, like MinAmount and MaxAmount, while the other text
        /// fields use SetProperty.
        /// </summary>
        public string SupplierInvoice
        {
            get { return _supplierInvoice; }
            set => SetNumericProperty(ref _supplierInvoice, value);
        }


        public string VendorAgreement
        {
            get { return _vendorAgreement; }
            set => SetProperty(ref _vendorAgreement, value);
        }


        public string InvoiceNum
        {
            get { return _invoiceNum; }
            set => SetProperty(ref _invoiceNum, value);
        }


        public string Description
        {
            get { return _description; }
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Amount bounds are kept as strings; nothing here compares the minimum with the maximum.
        /// </summary>
        public string MinAmount
        {
            get { return _minAmount; }
            set => SetNumericProperty(ref _minAmount, value);
        }

        public string MaxAmount
        {
            get { return _maxAmount; }
            set => SetNumericProperty(ref _maxAmount, value);
        }

        /// <summary>
        /// The setter assigns the field directly, without SetProperty, so replacing the list raises
        /// no change notification.
        /// </summary>
        public List<VendorInvoiceStatus> StatusList
        {
            get { return _statusList; }
            set => _statusList = value;
        }

        public VendorInvoiceStatus SelectedStatus
        {
            // Never returns null: a missing status is replaced by a new empty VendorInvoiceStatus
            // on read, and that creation raises no notification. After the "status" clear stores
            // null, the next read creates a fresh empty one.
            get { return _selectedStatus ?? (_selectedStatus = new VendorInvoiceStatus()); }
            set
            {
                SetProperty(ref _selectedStatus, value);
                // Status mirrors the chosen status's StatusName, or "" when the selection is
                // cleared.
                if (value != null)
                {
                    Status = value.StatusName;
                }
                else
                {
                    Status = string.Empty;
                }
            }
        }

        public string Status
        {
            get { return _status; }
            set => SetProperty(ref _status, value);
        }


        /// <summary>
        /// Each date bound is a plain string. The min and max of each pair are stored
        /// independently, with no ordering check.
        /// </summary>
        public string MinInvoiceDate
        {
            get { return _minInvoiceDate; }
            set => SetProperty(ref _minInvoiceDate, value);
        }


        public string MaxInvoiceDate
        {
            get { return _maxInvoiceDate; }
            set => SetProperty(ref _maxInvoiceDate, value);
        }


        public string MinEstimatedDueDate
        {
            get { return _minEstimatedDueDate; }
            set => SetProperty(ref _minEstimatedDueDate, value);
        }


        public string MaxEstimatedDueDate
        {
            get { return _maxEstimatedDueDate; }
            set => SetProperty(ref _maxEstimatedDueDate, value);
        }


        public string MinPeriodEndDate
        {
            get { return _minPeriodEndDate; }
            set => SetProperty(ref _minPeriodEndDate, value);
        }


        public string MaxPeriodEndDate
        {
            get { return _maxPeriodEndDate; }
            set => SetProperty(ref _maxPeriodEndDate, value);
        }

        /// <summary>
        /// IsBusy is set to false so the loaders' busy guard starts open. The flag passed in
        /// decides whether the supplier invoice column is offered for sorting.
        /// </summary>
        public FilterViewInvoiceListPageViewModel(bool showSupplierInvoiceNumbers)
        {
            try
            {
                IsBusy = false;
                ShowSupplierInvoiceNumbers = showSupplierInvoiceNumbers;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        Command _getAgrrementListCommand;

        public Command GetAgrrementListCommand
        {
            get
            {
                // Created on first read and cached. It has no can-execute check, so
                // GetAgreementList guards re-entry through IsBusy.
                return _getAgrrementListCommand ??
                    (_getAgrrementListCommand = new Command(() =>
                    {
                        try
                        {
                            GetAgreementList();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set
            {
                _getAgrrementListCommand = value;
            }
        }

        Command _selectAgreementCommand;

        public Command SelectAgreementCommand
        {
            get
            {
                // Only navigates back from the agreement page; it sets no property here.
                return _selectAgreementCommand ??
                    (_selectAgreementCommand = new Command(() =>
                    {
                        try
                        {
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
                if (_selectAgreementCommand != value)
                    _selectAgreementCommand = value;
            }
        }


        Command _selectStatusCommand;

        public Command SelectStatusCommand
        {
            get
            {
                // Only navigates back; it sets no property here.
                return _selectStatusCommand ??
                    (_selectStatusCommand = new Command(() =>
                    {
                        try
                        {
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
                if (_selectStatusCommand != value)
                    _selectStatusCommand = value;
            }
        }

        Command _getStatusCommand;

        public Command GetStatusCommand
        {
            get
            {
                // Created on first read and cached; LoadStatus guards re-entry through IsBusy.
                return _getStatusCommand ??
                    (_getStatusCommand = new Command(() =>
                    {
                        try
                        {
                            LoadStatus();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set
            {
                _getStatusCommand = value;
            }
        }

        Command _statusTappedCommand;

        public Command StatusTappedCommand
        {
            get
            {
                // Only navigates back, like SelectStatusCommand; it sets no property here.
                return _statusTappedCommand ??
                    (_statusTappedCommand = new Command(() =>
                    {
                        try
                        {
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
                _statusTappedCommand = value;
            }
        }

        Command _sortByCommand;
        public Command SortByCommand
        {
            get
            {
                // Reports it cannot execute while IsBusy is true, and HandleSortBy also checks
                // IsBusy itself.
                return _sortByCommand ??
                    (_sortByCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            HandleSortBy();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }
                    , (_) => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }


        Command<string> _clearCommand;

        public Command<string> ClearCommand
        {
            get
            {
                // Created on first read and cached; the bound parameter is the lowercase field key
                // handled by HandleClearCommand.
                return _clearCommand ??
                    (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set => _clearCommand = value;
        }


        /// <summary>
        /// Fetches the sortable columns, filters them and opens the sort page. Unlike LoadStatus, a
        /// failed result shows no message.
        /// </summary>
        void HandleSortBy()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            RequestBase request = new RequestBase
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // A new empty list replaces SortByList before the request, so earlier columns are gone
            // even if the call fails. In that case no navigation happens and the list stays empty.
            SortByList = new List<ColumnNamesToSort>();
            ServiceCaller.CallHostService<RequestBase, ColumnNamesToSortResponse>(request, "GetVendorInvoiceColumnsToSortRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Each key/value pair becomes one ColumnNamesToSort. With
                        // ShowSupplierInvoiceNumbers false and keys "Invoice Date" and "Supplier
                        // Invoice", only "Invoice Date" is added.
                        foreach (var item in response.ColumnNames)
                        {
                            if (!ShowSupplierInvoiceNumbers && item.Key.Equals(SUPPLIER_INVOICE, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            var column = new ColumnNamesToSort();
                            column.SortByName = item.Key;
                            column.SortByValue = item.Value;
                            SortByList.Add(column);
                        }
                        // The title is set before navigation is queued, so it is in place when the
                        // sort page reads this instance.
                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AppNavigationService.NavigateTo(
                            this,
                            new SortByPageViewModel()
                            );
                        });
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs whether or not the result succeeded. Because navigation is only queued,
                    // IsBusy may already be false when the sort page opens.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Requests vendor contacts for the session's ContactID. On success it stores them in
        /// AgreementList and opens the agreement picker; a failed result shows nothing and only
        /// clears IsBusy.
        /// </summary>
        private void GetAgreementList()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            GetVendorContactsByContactIDRequest request = new GetVendorContactsByContactIDRequest
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser,
            };
            ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(request, "GetVendorContactsByContactIDRequest", (GetVendorContactsByContactIDResponse r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        AgreementList = r.VendorContacts;
                        // Here the title is set inside the main-thread block, whereas HandleSortBy
                        // sets it before queueing.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Agreement");

                            AppNavigationService.NavigateTo(
                                this,
                                new SelectAgreementPageViewModel()
                            );
                        });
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
        /// <summary>
        /// Requests the invoice statuses available for filtering and, on success, opens the status
        /// picker. On failure it shows the response through DialogService.
        /// </summary>
        private void LoadStatus()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            VendorInvoiceStatusesToFilterRequest request = new VendorInvoiceStatusesToFilterRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<VendorInvoiceStatusesToFilterRequest, VendorInvoiceStatusesToFilterResponse>(request, "GetVendorInvoiceStatusesToFilterRequest", (response) =>
            {
                try
                {
                    // The list and the no-records flag are set before ResultSuccess is checked, so
                    // they follow the response either way. An empty list sets IsVisibleNoRecords
                    // to true.
                    StatusList = response.VendorInvoiceStatuses;
                    IsVisibleNoRecords = !StatusList.Any();
                    if (response.ResultSuccess)
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Status");
                        // Like the other loaders, this posts the navigation from the callback
                        // to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AppNavigationService.NavigateTo(
                                this,
                                new SelectStatusPageViewModel()
                             );
                        });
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
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Keys are matched exactly and case-sensitively. An unknown or null key changes nothing,
        /// and exceptions from setters are logged.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "invoicenumber":
                        InvoiceNum = string.Empty;
                        break;
                    case "description":
                        Description = string.Empty;
                        break;
                    case "vendoragreement":
                        // Going through SelectedAgreement also resets VendorAgreement to "" and
                        // VendorAgreementID to 0.
                        SelectedAgreement = null;
                        break;
                    case "status":
                        // Setting null resets Status to "". A later read of SelectedStatus yields
                        // a new empty object, not null.
                        SelectedStatus = null;
                        break;
                    case "minamount":
                        MinAmount = string.Empty;
                        break;
                    case "maxamount":
                        MaxAmount = string.Empty;
                        break;
                    case "supplierinvoice":
                        SupplierInvoice = string.Empty;
                        break;
                    case "sortby":
                        // The sort cases reset a base-class selection together with its display
                        // text.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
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
