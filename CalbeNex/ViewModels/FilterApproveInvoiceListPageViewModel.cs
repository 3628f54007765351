/*
 * Holds the criteria a user edits on an invoice filter page: invoice number bounds, consolidation
 * dates and levels, division, business unit, and the sort choices inherited from
 * BaseListViewModel. Business-unit and sort pickers are opened by fetching data from the host
 * service, then posting a navigation to the main thread that passes this instance along with the
 * picker's own view model. Choosing a business unit flows through SelectedBusinessUnit into the
 * BusinessUnit text and OrgLevelID. IsBusy guards GetBusinessUnit against re-entry and makes the
 * sort command report it cannot execute. ClearCommand resets one field chosen by a lowercase key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterApproveInvoiceListPageViewModel : BaseListViewModel
    {
        List<DropDownItem> divisionList => App.UserSession.CurrentUserInfo.DivisionDropDownItems;

        bool _divisionVisisbility;
        /// <summary>
        /// Set once in the constructor; true only when the session's user type is Vendor.
        /// </summary>
        public bool DivisionVisisbility
        {
            get { return _divisionVisisbility; }
            set => SetProperty(ref _divisionVisisbility, value);
        }

        /// <summary>
        /// Date bounds are plain strings stored with SetProperty; nothing here parses them or
        /// checks that min precedes max.
        /// </summary>
        string _selectedMaxConsolidatedDate;

        public string SelectedMaxConsolidatedDate
        {
            get { return _selectedMaxConsolidatedDate; }
            set => SetProperty(ref _selectedMaxConsolidatedDate, value);
        }

        string _selectedMinConsolidatedDate;

        public string SelectedMinConsolidatedDate
        {
            get { return _selectedMinConsolidatedDate; }
            set => SetProperty(ref _selectedMinConsolidatedDate, value);
        }


        /// <summary>
        /// Invoice number bounds go through the base class's SetNumericProperty, unlike the date
        /// and level fields, which use SetProperty.
        /// </summary>
        string _selectedMaxInvoiceNumber;

        public string SelectedMaxInvoiceNumber
        {
            get { return _selectedMaxInvoiceNumber; }
            set => SetNumericProperty(ref _selectedMaxInvoiceNumber, value);
        }


        string _selectedMinInvoiceNumber;

        public string SelectedMinInvoiceNumber
        {
            get { return _selectedMinInvoiceNumber; }
            set => SetNumericProperty(ref _selectedMinInvoiceNumber, value);
        }


        /// <summary>
        /// The four consolidation levels are independent free-text values; HandleClearCommand
        /// resets each one by its own key.
        /// </summary>
        string _selectedConsolidationLevel4;

        public string SelectedConsolidationLevel4
        {
            get { return _selectedConsolidationLevel4; }
            set => SetProperty(ref _selectedConsolidationLevel4, value);
        }

        string _selectedConsolidationLevel3;

        public string SelectedConsolidationLevel3
        {
            get { return _selectedConsolidationLevel3; }
            set => SetProperty(ref _selectedConsolidationLevel3, value);
        }

        string _selectedConsolidationLevel2;

        public string SelectedConsolidationLevel2
        {
            get { return _selectedConsolidationLevel2; }
            set => SetProperty(ref _selectedConsolidationLevel2, value);
        }

        string _selectedConsolidationLevel1;

        public string SelectedConsolidationLevel1
        {
            get { return _selectedConsolidationLevel1; }
            set => SetProperty(ref _selectedConsolidationLevel1, value);
        }

        string _selectedInvoiceNumber;
        public string SelectedInvoiceNumber
        {
            get { return _selectedInvoiceNumber; }
            set => SetProperty(ref _selectedInvoiceNumber, value);
        }

        /// <summary>
        /// Zero means no business unit is chosen. It is set from SelectedBusinessUnit and reset by
        /// BusinessUnit when that text is empty or equals the SelectWithDots resource text.
        /// </summary>
        int _orgLevelID;

        public int OrgLevelID
        {
            get { return _orgLevelID; }
            set => SetProperty(ref _orgLevelID, value);
        }

        BusinessUnit _selectedBusinessUnit;
        public BusinessUnit SelectedBusinessUnit
        {
            get { return _selectedBusinessUnit; }
            set
            {
                SetProperty(ref _selectedBusinessUnit, value);
                // The name is written before OrgLevelID, and the order matters: BusinessUnit's
                // setter may zero OrgLevelID, and the next line then overwrites it with the unit's
                // child ID. Example: a unit named "North" with OrgLevelChildID 7 yields
                // BusinessUnit "North" and OrgLevelID 7; null yields null text and 0.
                BusinessUnit = value?.OrgLevelName;
                OrgLevelID = value?.OrgLevelChildID ?? 0;

            }
        }

        string _businessUnit;
        public string BusinessUnit
        {
            get { return _businessUnit; }
            set
            {
                SetProperty(ref _businessUnit, value);
                // Compares against the localized text of the SelectWithDots resource, so that text
                // counts as no selection; any other non-empty value leaves OrgLevelID as it was.
                if (string.IsNullOrEmpty(value) || (value == CultureUtility.GetResxNameByValue("SelectWithDots", false)))
                    OrgLevelID = 0;

            }
        }

        /// <summary>
        /// SelectedDivision and Division are not linked by their setters; the "division" clear case
        /// resets both explicitly.
        /// </summary>
        DropDownItem _selectedDivision;

        public DropDownItem SelectedDivision
        {
            get { return _selectedDivision; }
            set => SetProperty(ref _selectedDivision, value);
        }

        string _division;

        public string Division
        {
            get { return _division; }
            set => SetProperty(ref _division, value);
        }



        /// <summary>
        /// Filled by GetBusinessUnit before the business-unit list page is opened.
        /// </summary>
        List<BusinessUnit> _businessUnitList;

        public List<BusinessUnit> BusinessUnitList
        {
            get { return _businessUnitList; }
            set => SetProperty(ref _businessUnitList, value);
        }

        public FilterApproveInvoiceListPageViewModel()
        {
            try
            {
                // Any exception while reading the session is logged, and the flag keeps its
                // default of false.
                DivisionVisisbility = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        Command _getBusinessUnitCommand;

        public Command GetBusinessUnitCommand
        {
            get
            {
                // Created on first read and cached. It has no can-execute check, so re-entry is
                // stopped by the IsBusy test inside GetBusinessUnit.
                return _getBusinessUnitCommand ??
                    (_getBusinessUnitCommand = new Command(() =>
                    {
                        try
                        {
                            GetBusinessUnit();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set
            {
                _getBusinessUnitCommand = value;
            }
        }
        ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ??
                    (_sortByCommand = new Command(
                    (obj) =>
                    {
                        // SortColumnMethod belongs to the base class and receives the service
                        // request name. This callback runs when it completes: it sets the title,
                        // queues navigation to the sort page and clears IsBusy in finally.
                        SortColumnMethod("GetInvoiceColumnsToSortRequest", (response) =>
                        {
                            try
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Sort_By");

                                // BeginInvokeOnMainThread only queues the navigation and returns,
                                // so IsBusy is cleared without waiting for the page to open.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    AppNavigationService.NavigateTo(
                                    this,
                                    new SortByPageViewModel()
                                 );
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
                        });
                    }
                    , (_) => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }
        ICommand _selectBusinessCommand;
        public ICommand SelectBusinessCommand
        {
            get
            {
                return _selectBusinessCommand ??
                    (_selectBusinessCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // Only navigates back; it changes no filter property here.
                            AppNavigationService.GoBack();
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
                if (_selectBusinessCommand != value)
                    _selectBusinessCommand = value;
            }
        }

        Command<string> _clearCommand;

        public Command<string> ClearCommand
        {
            get
            {
                return _clearCommand ??
                    (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set => _clearCommand = value;
        }

        /// <summary>
        /// Keys are matched exactly and case-sensitively. An unknown or null key matches no case
        /// and changes nothing. Exceptions thrown by setters are logged, not rethrown.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "selectedinvoicenumber":
                        SelectedInvoiceNumber = string.Empty;
                        break;
                    case "consolidationlevel1":
                        SelectedConsolidationLevel1 = string.Empty;
                        break;
                    case "consolidationlevel2":
                        SelectedConsolidationLevel2 = string.Empty;
                        break;
                    case "consolidationlevel3":
                        SelectedConsolidationLevel3 = string.Empty;
                        break;
                    case "consolidationlevel4":
                        SelectedConsolidationLevel4 = string.Empty;
                        break;
                    case "division":
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "businessunit":
                        // Clearing SelectedBusinessUnit already sets BusinessUnit to null and
                        // OrgLevelID to 0. The next line then stores an empty string instead of
                        // null, which zeroes OrgLevelID again.
                        SelectedBusinessUnit = null;
                        BusinessUnit = string.Empty;
                        break;
                    case "selectedmininvoicenumber":
                        SelectedMinInvoiceNumber= string.Empty;
                        break;
                    case "selectedmaxinvoicenumber":
                        SelectedMaxInvoiceNumber = string.Empty;
                        break;
                    // The sortby and sortorder cases reset a base-class sort selection together
                    // with its display text.
                    case "sortby":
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

        /// <summary>
        /// Requests the client's business units for the logged-on user, stores them and opens the
        /// business-unit list page. IsBusy is set here and cleared in both result branches of the
        /// callback.
        /// </summary>
        private void GetBusinessUnit()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            BusinessUnitRequest _request = new BusinessUnitRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // The callback runs when the host service answers. r.ResultSuccess decides between
            // storing the list and showing the response through DialogService.
            ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(_request, "BusinessUnitRequest", (BusinessUnitResponse r) =>
            {
                if (r.ResultSuccess)
                {
                    // RecordCount is taken from the response before the list is assigned. With 3
                    // units it becomes 3, and IsVisibleNoRecords below becomes false.
                    RecordCount = r.BusinessUnits.Count;
                    BusinessUnitList = r.BusinessUnits;
                    try
                    {
                        // The list is stored before navigation is queued, so BusinessUnitList is
                        // already filled when the list page opens.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Business_Unit");

                            AppNavigationService.NavigateTo(
                                this,
                                new BusinessUnitListPageViewModel()
                            );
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
                    DialogService.ShowMessage(r, "");
                    IsBusy = false;
                }
                // Runs after both branches. On failure RecordCount keeps its earlier value, so the
                // no-records flag reflects the previous load.
                IsVisibleNoRecords = RecordCount < 1;
            });
        }
    }
}
