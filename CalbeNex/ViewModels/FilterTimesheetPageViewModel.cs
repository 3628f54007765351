/*
 * Backs a timesheet filter form: it holds the text and picker values a user enters and sets field
 * visibility from approve mode and the logged-on user's type. Picker lists for status, business
 * unit and agreement are each fetched by a host service call guarded by IsBusy. On success the
 * list is stored on this instance, and navigation to a selection page is posted to the main thread
 * with this instance as the first argument. The Selected* setters copy a chosen item's text into
 * plain string properties. ClearCommand resets one field, chosen by a string key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterTimesheetPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// isApprove defaults to true. Approve mode shows business unit, resource code and project
        /// version and hides submit date. Non-approve mode does the reverse and shows the agreement
        /// picker only to vendor contacts. In both modes Resource users never see the resource name
        /// field. If anything throws, the exception is logged and the flags not yet reached keep
        /// their default of false.
        /// </summary>
        public FilterTimesheetPageViewModel(bool isApprove = true)
        {
            try
            {
                IsApprove = isApprove;
                // The ObservableCollection constructor copies the session's items, so adding or
                // removing entries here leaves the session's division list unchanged.
                SelectionList = new ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                // IsDivision is assigned only for Vendor users: two or more divisions give true, a
                // single one gives false. For every other user type it stays false.
                if (App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor)
                {
                    IsDivision = SelectionList.Count > 1;
                }
                if (!isApprove)
                {
                    if (App.UserSession.LoggedonUser.UserType == (int)UserType.Resource)
                    {
                        IsVisibleResourceName = false;
                    }
                    else
                    {
                        IsVisibleResourceName = true;
                    }

                    IsVisibleBU = false;
                    // IsVisibleAgreement is set to true only here and is never set to false. It
                    // therefore stays false in approve mode and for every non-VendorContact user.
                    if (App.UserSession.LoggedonUser.UserType == (int)UserType.VendorContact)
                    {
                        IsVisibleAgreement = true;
                    }
                    IsVisibleSubmitDate = true;
                    IsVisibleResourceCode = false;
                    IsVisibleProjectVersion = false;
                }
                else
                {
                    IsVisibleBU = true;
                    IsVisibleSubmitDate = false;
                    if (App.UserSession.LoggedonUser.UserType == (int)UserType.Resource)
                    {
                        IsVisibleResourceName = false;
                    }
                    else
                    {
                        IsVisibleResourceName = true;
                    }
                    IsVisibleResourceCode = true;
                    IsVisibleProjectVersion = true;
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }


        /// <summary>
        /// True only outside approve mode. Neither this property nor the auto-property IsApprove
        /// raises a change notification, so this value is fixed by IsApprove as it was when a
        /// binding read it.
        /// </summary>
        public bool IsGrossAmountVisible
        {
            get
            {
                return !IsApprove;
            }
        }

        public bool IsApprove { get; set; }

        public string Division
        {
            get { return _division; }
            set { SetProperty(ref _division, value); }
        }

        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set { SetProperty(ref _projectName, value); }
        }

        /// <summary>
        /// TimesheetID, TotalHours and PayAmount pass their input through
        /// EntryTextValidation.AllowNumeric and are then stored with SetNumericProperty instead of
        /// SetProperty.
        /// </summary>
        public string TimesheetID
        {
            get { return _timesheetID; }
            set { SetNumericProperty(ref _timesheetID, EntryTextValidation.AllowNumeric(value)); }
        }

        public string TotalHours
        {
            get { return _totalHours; }
            set { SetNumericProperty(ref _totalHours, EntryTextValidation.AllowNumeric(value)); }
        }

        public string PayAmount
        {
            get { return _payAmount; }
            set { SetNumericProperty(ref _payAmount, EntryTextValidation.AllowNumeric(value)); }
        }

        public string ResourceFirstName
        {
            get { return _resourceFirstName; }
            set { SetProperty(ref _resourceFirstName, value); }
        }

        public string ResourceLastName
        {
            get { return _resourceLastName; }
            set { SetProperty(ref _resourceLastName, value); }
        }

        public string ResourceCode
        {
            get { return _resourceCode; }
            set { SetProperty(ref _resourceCode, value); }
        }

        public string ProjectVersion
        {
            get { return _projectVersion; }
            set { SetProperty(ref _projectVersion, value); }
        }

        /// <summary>
        /// A non-null division also copies its Name into Division. A null assignment leaves
        /// Division unchanged, which is why the clear handler blanks Division separately.
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get { return _selectedDivision; }
            set
            {
                SetProperty(ref _selectedDivision, value);
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }

        public bool IsDivision
        {
            get { return _isDivision; }
            set { SetProperty(ref _isDivision, value); }
        }

        /// <summary>
        /// A non-null unit copies OrgLevelName into BusinessUnit and OrgLevelChildID into
        /// OrgLevelID. A null assignment changes neither value, and the clear handler only blanks
        /// BusinessUnit, so OrgLevelID keeps the last chosen ID.
        /// </summary>
        public BusinessUnit SelectedBusinessUnit
        {
            get { return _selectedBusinessUnit; }
            set
            {
                SetProperty(ref _selectedBusinessUnit, value);
                if (value != null)
                {
                    BusinessUnit = value.OrgLevelName;
                    OrgLevelID = value.OrgLevelChildID;
                }
            }
        }

        public string BusinessUnit
        {
            get { return _businessUnit; }
            set { SetProperty(ref _businessUnit, value); }
        }

        public int OrgLevelID
        {
            get { return _orgLevelID; }
            set { SetProperty(ref _orgLevelID, value); }
        }

        /// <summary>
        /// Created empty on first read so bindings never receive null. HandleTimesheetStatus
        /// replaces the whole collection after each successful fetch.
        /// </summary>
        public ObservableCollection<Status> StatusList
        {
            get { return _statusList ?? (_statusList = new ObservableCollection<Status>()); }
            set { SetProperty(ref _statusList, value); }
        }

        /// <summary>
        /// The getter never returns null: after the field has been set to null, as the clear
        /// handler does, the next read creates and keeps a fresh empty Status. A null assignment
        /// leaves the Status text unchanged.
        /// </summary>
        public Status SelectedStatus
        {
            get { return _selectedStatus ?? (_selectedStatus = new Status()); }
            set
            {
                SetProperty(ref _selectedStatus, value);
                if (value != null)
                {
                    Status = value.StatusName;
                }
            }
        }

        public string MinSubmitStartDate
        {
            get { return _minSubmitStartDate; }
            set { SetProperty(ref _minSubmitStartDate, value); }
        }

        public string MaxSubmitStartDate
        {
            get { return _maxSubmitStartDate; }
            set { SetProperty(ref _maxSubmitStartDate, value); }
        }

        public string MinPDEndDate
        {
            get { return _minPDEndDate; }
            set { SetProperty(ref _minPDEndDate, value); }
        }

        public string MaxPDEndDate
        {
            get { return _maxPDEndDate; }
            set { SetProperty(ref _maxPDEndDate, value); }
        }

        public bool IsVisibleResourceName
        {
            get { return _isVisibleResourceName; }
            set { SetProperty(ref _isVisibleResourceName, value); }
        }

        public bool IsVisibleResourceCode
        {
            get { return _isVisibleResourceCode; }
            set { SetProperty(ref _isVisibleResourceCode, value); }
        }

        public bool IsVisibleProjectVersion
        {
            get { return _isVisibleProjectVersion; }
            set { SetProperty(ref _isVisibleProjectVersion, value); }
        }

        public bool IsVisibleSubmitDate
        {
            get { return _isVisibleSubmitDate; }
            set { SetProperty(ref _isVisibleSubmitDate, value); }
        }

        public bool IsVisibleBU
        {
            get { return _isVisibleBU; }
            set { SetProperty(ref _isVisibleBU, value); }
        }

        public bool IsVisibleAgreement
        {
            get { return _isVisibleAgreement; }
            set { SetProperty(ref _isVisibleAgreement, value); }
        }

        public int VendoreAgreementID
        {
            get { return _vendoreAgreementID; }
            set { SetProperty(ref _vendoreAgreementID, value); }
        }

        public string VendoreAgreement
        {
            get { return _vendoreAgreement; }
            set { SetProperty(ref _vendoreAgreement, value); }
        }

        public List<VendorDetails> AgreementList
        {
            get { return _agreementList; }
            set { SetProperty(ref _agreementList, value); }
        }

        /// <summary>
        /// A non-null agreement copies VendorName into VendoreAgreement and VendorID into
        /// VendoreAgreementID. Clearing resets only the name text, so the ID keeps its last value.
        /// </summary>
        public VendorDetails SelectedAgreement
        {
            get { return _SelectedAgreement; }
            set
            {
                SetProperty(ref _SelectedAgreement, value);
                if (value != null)
                {
                    VendoreAgreement = value.VendorName;
                    VendoreAgreementID = value.VendorID;
                }
            }
        }

        public List<BusinessUnit> BusinessUnitList
        {
            get { return _businessUnitList; }
            set { SetProperty(ref _businessUnitList, value); }
        }

        #region ICommand  

        /// <summary>
        /// The command parameter is a field key. For example, "grosspay" clears PayAmount and
        /// "division" clears both SelectedDivision and Division. Keys not listed in
        /// HandleClearCommand do nothing.
        /// </summary>
        public Command<string> ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        /// <summary>
        /// Sets the page title from the "Division" resource, then opens a SelectionPage with this
        /// instance as context. The command can run only while IsBusy is false.
        /// </summary>
        public ICommand DivisionCommand
        {
            get
            {
                return _divisionCommand ?? (_divisionCommand =
                    new Command(obj =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Division", false);
                            AppNavigationService.NavigateTo<FilterTimesheetPageViewModel>(new SelectionPage(), this);
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    }, _ => !IsBusy));
            }
            set
            {
                _divisionCommand = value;
            }
        }

        public ICommand StatusCommand
        {
            get
            {
                return _statusCommand ?? (_statusCommand =
                    new Command(obj =>
                    {
                        HandleTimesheetStatus();
                    }, _ => !IsBusy));
            }
            set
            {
                _statusCommand = value;
            }
        }

        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            // SelectedItem comes from the list base class. If it is not a
                            // DropDownItem, the as-cast yields null, Division keeps its old text,
                            // and the page still navigates back.
                            SelectedDivision = SelectedItem as DropDownItem;
                            AppNavigationService.GoBack();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _selectedItemCommand = value; }
        }

        /// <summary>
        /// Passes the sort-columns request name and IsApprove to SortColumnMethod. Its callback
        /// sets the "Sort_By" title, posts navigation to the sort page on the main thread, and
        /// always clears IsBusy in the finally block.
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command(
                    obj =>
                    {
                        SortColumnMethod("GetTimesheetColumnsToSortRequest", (response) =>
                        {
                            try
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
                                // BeginInvokeOnMainThread queues the navigation. The finally block
                                // below may therefore clear IsBusy before the sort page opens.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                                });
                            }
                            catch (Exception e)
                            {
                                LoggerService.LogException(e);
                            }
                            finally
                            {
                                IsBusy = false;
                            }
                        }, IsApprove);
                    }, _ => !IsBusy));
            }
            set { _sortByCommand = value; }
        }

        /// <summary>
        /// This command, like SelectAgreementCommand and SelectBusinessCommand, only navigates back
        /// and does no work of its own here.
        /// </summary>
        public ICommand SelectStatusCommand
        {
            get
            {
                return _selectedStatusCommand ?? (_selectedStatusCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            AppNavigationService.GoBack();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _selectedStatusCommand = value; }
        }

        /// <summary>
        /// Delegates to GetBusinessUnit, which performs its own IsBusy check. This handler only
        /// logs exceptions thrown while the request is being set up.
        /// </summary>
        public ICommand BusinessUnitCommand
        {
            get
            {
                return _businessUnitCommand ?? (_businessUnitCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            GetBusinessUnit();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _businessUnitCommand = value; }
        }

        /// <summary>
        /// Delegates to GetAgreementList, which performs its own IsBusy check. This handler only
        /// logs exceptions thrown while the request is being set up.
        /// </summary>
        public ICommand AgrrementCommand
        {
            get
            {
                return _agrrementCommand ?? (_agrrementCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            GetAgreementList();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _agrrementCommand = value; }
        }
        public ICommand SelectAgreementCommand
        {
            get
            {
                return _selectAgreementCommand ?? (_selectAgreementCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            AppNavigationService.GoBack();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _selectAgreementCommand = value; }
        }

        public ICommand SelectBusinessCommand
        {
            get
            {
                return _selectBusinessCommand ?? (_selectBusinessCommand = new Command(
                    obj =>
                    {
                        try
                        {
                            AppNavigationService.GoBack();
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _selectBusinessCommand = value; }
        }

        #endregion

        /// <summary>
        /// Fetches timesheet statuses and opens the status picker. A second call made while a fetch
        /// is pending returns at once because of the IsBusy check. On success the list is replaced,
        /// an empty list turns on the no-records flag, and the title and navigation are posted to
        /// the main thread. On failure the response is shown in a dialog. IsBusy is cleared in the
        /// callback's finally block on both paths.
        /// </summary>
        void HandleTimesheetStatus()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                var request = new RequestBase
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // The request carries only the logged-on user. "GetTimesheetDropDownRequest" names
                // the host operation that ServiceCaller invokes.
                ServiceCaller.CallHostService<RequestBase, TimesheetDropDownStatusResponse>(request, "GetTimesheetDropDownRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            StatusList = new ObservableCollection<Status>(response.TimesheetStatuses);
                            // Zero statuses set IsVisibleNoRecords to true; three statuses set it
                            // to false.
                            IsVisibleNoRecords = StatusList.Count == 0;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Status", false);
                                AppNavigationService.NavigateTo(this, new SelectStatusPageViewModel());
                            });
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Picker fields clear both the selected object and its text, because the Selected* setters
        /// ignore null and would otherwise leave the old text. Exceptions raised by the property
        /// setters are logged, not rethrown.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "version":
                        ProjectVersion = string.Empty;
                        break;
                    case "timesheetid":
                        TimesheetID = string.Empty;
                        break;
                    case "projectname":
                        ProjectName = string.Empty;
                        break;
                    case "grosspay":
                        PayAmount = string.Empty;
                        break;
                    case "totalhours":
                        TotalHours = string.Empty;
                        break;
                    case "resourcecode":
                        ResourceCode = string.Empty;
                        break;
                    case "resourcefirst":
                        ResourceFirstName = string.Empty;
                        break;
                    case "resourcelast":
                        ResourceLastName = string.Empty;
                        break;
                    case "division":
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "agreement":
                        SelectedAgreement = null;
                        VendoreAgreement = string.Empty;
                        break;
                    case "businessunit":
                        SelectedBusinessUnit = null;
                        BusinessUnit = string.Empty;
                        break;
                    case "status":
                        // Nulling SelectedStatus does not keep it null for readers: its getter
                        // creates a new empty Status on the next read.
                        SelectedStatus = null;
                        Status = string.Empty;
                        break;
                    // SelectedSortBy, SortBy, SelectedSortOrderBy and SortOrderByText are used
                    // here but are not declared in this class.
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
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Loads the client's business units and opens the unit picker. The method returns at once
        /// if a call is already in progress. On success it records the count, stores the list and
        /// posts navigation. On failure it clears IsBusy and shows the response message.
        /// </summary>
        void GetBusinessUnit()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // The request is scoped by the session user's ClientID as well as the logged-on user.
            var request = new BusinessUnitRequest()
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(request, "BusinessUnitRequest", (r) =>
            {
                if (r.ResultSuccess)
                {
                    // RecordCount is taken from the response before the list is stored. For
                    // example, 4 units give RecordCount 4, which later sets IsVisibleNoRecords to
                    // false.
                    RecordCount = r.BusinessUnits.Count;
                    BusinessUnitList = r.BusinessUnits;
                    try
                    {
                        // Only posting the navigation sits inside the try block. The finally block
                        // therefore clears IsBusy as soon as the post is queued, not after the
                        // picker page appears.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Business_Unit", false);
                            AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel());
                        });
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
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
                // Runs on both success and failure. After a failed call RecordCount still holds
                // its earlier value, so the flag reflects the previous result, or 0 if none was
                // ever loaded.
                IsVisibleNoRecords = RecordCount < 1;
            });
        }

        /// <summary>
        /// Loads the vendor agreements linked to the session user's ContactID and opens the
        /// agreement picker. It returns at once while busy. On success the list is stored and
        /// navigation is posted to the main thread. On failure IsBusy is cleared and no dialog is
        /// shown, unlike the business unit and status fetches.
        /// </summary>
        void GetAgreementList()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            var request = new VendorContactsByContactIDRequest()
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<VendorContactsByContactIDRequest, VendorContactsByContactIDResponse>(request, "GetVendorContactsByContactIDRequest", (r) =>
            {
                if (r.ResultSuccess)
                {
                    // AgreementList is replaced outright rather than merged, so the picker always
                    // shows the latest response.
                    AgreementList = r.VendorContacts;
                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Agreement", false);
                            AppNavigationService.NavigateTo(this, new SelectAgreementPageViewModel());
                        });
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                }
            });
        }

        #region Variables

        /// <summary>
        /// Backing fields for the properties above, each changed through SetProperty or
        /// SetNumericProperty except the plain IsApprove auto-property.
        /// </summary>
        string _division;
        string _status;
        string _projectName;
        string _timesheetID;
        string _totalHours;
        string _payAmount;
        string _resourceFirstName;
        string _resourceLastName;
        string _resourceCode;
        string _projectVersion;
        DropDownItem _selectedDivision;
        bool _isDivision;
        BusinessUnit _selectedBusinessUnit;
        string _businessUnit;
        int _orgLevelID;
        /// <summary>
        /// Stays null until the StatusList getter runs or a fetch assigns a list.
        /// </summary>
        ObservableCollection<Status> _statusList;
        /// <summary>
        /// Stays null only until the SelectedStatus getter runs, which then fills it with an empty
        /// Status.
        /// </summary>
        Status _selectedStatus;
        string _minSubmitStartDate;
        string _maxSubmitStartDate;
        string _minPDEndDate;
        string _maxPDEndDate;
        bool _isVisibleResourceName;
        bool _isVisibleResourceCode;
        bool _isVisibleProjectVersion;
        bool _isVisibleSubmitDate;
        bool _isVisibleBU;
        bool _isVisibleAgreement;
        int _vendoreAgreementID;
        string _vendoreAgreement;
        List<VendorDetails> _agreementList;
        VendorDetails _SelectedAgreement;
        List<BusinessUnit> _businessUnitList;
        #endregion

        #region ICommand Variables

        /// <summary>
        /// Command fields are built lazily on first read of their property and reused afterwards.
        /// The property setters can replace them outright.
        /// </summary>
        Command<string> _clearCommand;
        ICommand _divisionCommand;
        ICommand _statusCommand;
        ICommand _selectedItemCommand;
        ICommand _sortByCommand;
        ICommand _selectedStatusCommand;
        ICommand _businessUnitCommand;
        ICommand _agrrementCommand;
        ICommand _selectAgreementCommand;
        ICommand _selectBusinessCommand;

        #endregion
    }
}
