using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Controls;
using Xamarin.Forms;
using CalbeNex.Utilities;
using CalbeNex.Common;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Filter Approve Project Page View Model
    /// </summary>
    public class FilterApproveProjectPageViewModel : BaseListViewModel
    {
        #region Private Variables

        /// <summary>
        /// Holds the filter values as display text that is bound to the filter page fields. The
        /// business unit is tracked both as a name and as its org level id.
        /// </summary>
        private string _businessUnitCaption, _division, _businessUnit;
        private int _orgLevelID;
        private bool _bussinessUnitIsVisible, _isDivision;

        /// <summary>
        /// The selected division and business unit are held alongside their names, so that clearing
        /// a field can reset the object and the text separately.
        /// </summary>
        private DropDownItem _selectedDivision;
        private BusinessUnit _selectedBusinessUnit;

        private string _minStartDate, _maxStartDate, _minEndDate, _maxEndDate;

        private string _estimatedSpend, _resource, _amendmentType, _projectVersion, _projectName, _primaryManager, _resourceCode;

        private List<BusinessUnit> _businessUnitList;

        private Command<string> _clearCommand;
        private ICommand _divisionCommand, _selectedItemCommand, _sortByCommand, _businessUnitCommand, _selectBusinessCommand;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the business unit caption.
        /// </summary>
        /// <value>The business unit caption.</value>
        public string BusinessUnitCaption
        {
            get
            {
                return _businessUnitCaption;
            }
            set
            {
                SetProperty(ref _businessUnitCaption, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool BussinessUnitIsVisible
        {
            get
            {
                return _bussinessUnitIsVisible;
            }
            set
            {
                SetProperty(ref _bussinessUnitIsVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is division.
        /// </summary>
        /// <value><c>true</c> if this instance is division; otherwise, <c>false</c>.</value>
        public bool IsDivision
        {
            get
            {
                return _isDivision;
            }
            set
            {
                SetProperty(ref _isDivision, value);
            }
        }

        /// <summary>
        /// Gets or sets the division.
        /// </summary>
        /// <value>The division.</value>
        public string Division
        {
            get
            {
                return _division;
            }
            set
            {
                SetProperty(ref _division, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected division.
        /// </summary>
        /// <value>The selected division.</value>
        public DropDownItem SelectedDivision
        {
            // The getter never returns null. When nothing is selected it creates an empty
            // DropDownItem, so bindings and the setter's comparison always have an object to read.
            get
            {
                return _selectedDivision ?? (_selectedDivision = new DropDownItem());
            }
            set
            {
                // The dependent business unit is reset only when an existing selection changes to
                // a different Value. A first selection, or picking the same division again, keeps
                // the chosen business unit.
                if (_selectedDivision != null && value != null && _selectedDivision.Value != value.Value)
                {
                    // The session division is set to an empty item first and only then to the new
                    // value, so the session holds a fresh item before it takes the new selection.
                    App.UserSession.SelectedDivision = new DropDownItem();
                    App.UserSession.SelectedDivision = value;
                    // A business unit belongs to a division, so it is cleared together with its
                    // org level id when the division changes. Without this, the filter could pair
                    // a new division with an old unit.
                    BusinessUnit = string.Empty;
                    OrgLevelID = 0;
                }
                // The field is stored after the change check above, because that check compares
                // the old field against the incoming value.
                SetProperty(ref _selectedDivision, value);
                // A null value clears the selection but leaves the Division text alone, so the
                // clear command blanks that text itself.
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the business unit.
        /// </summary>
        public string BusinessUnit
        {
            get
            {
                return _businessUnit;
            }
            set
            {
                SetProperty(ref _businessUnit, value);
            }
        }

        /// <summary>
        /// Gets or sets the org level identifier.
        /// </summary>
        /// <value>The org level identifier.</value>
        public int OrgLevelID
        {
            get
            {
                return _orgLevelID;
            }
            set
            {
                SetProperty(ref _orgLevelID, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected business unit.
        /// </summary>
        /// <value>The selected business unit.</value>
        public BusinessUnit SelectedBusinessUnit
        {
            get
            {
                return _selectedBusinessUnit;
            }
            set
            {
                SetProperty(ref _selectedBusinessUnit, value);
                // A null value leaves BusinessUnit and OrgLevelID unchanged. Clearing the name and
                // OrgLevelID is done separately by the clear command.
                if (value != null)
                {
                    BusinessUnit = value.OrgLevelName;
                    // OrgLevelID takes the child id of the chosen unit, not its parent id.
                    OrgLevelID = value.OrgLevelChildID;
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum start date.
        /// </summary>
        /// <value>The minimum start date.</value>
        public string MinStartDate
        {
            get
            {
                return _minStartDate;
            }
            set
            {
                SetProperty(ref _minStartDate, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum start date.
        /// </summary>
        /// <value>The maximum start date.</value>
        public string MaxStartDate
        {
            get
            {
                return _maxStartDate;
            }
            set
            {
                SetProperty(ref _maxStartDate, value);
            }
        }

        /// <summary>
        /// Gets or sets the minimum end date.
        /// </summary>
        /// <value>The minimum end date.</value>
        public string MinEndDate
        {
            get
            {
                return _minEndDate;
            }
            set
            {
                SetProperty(ref _minEndDate, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum end date.
        /// </summary>
        /// <value>The maximum end date.</value>
        public string MaxEndDate
        {
            get
            {
                return _maxEndDate;
            }
            set
            {
                SetProperty(ref _maxEndDate, value);
            }
        }

        /// <summary>
        /// Gets or sets the estimated spend.
        /// </summary>
        /// <value>The estimated spend.</value>
        public string EstimatedSpend
        {
            get
            {
                return _estimatedSpend;
            }
            set
            {
                SetProperty(ref _estimatedSpend, value);
            }
        }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        /// <value>The resource.</value>
        public string Resource
        {
            get
            {
                return _resource;
            }
            set
            {
                SetProperty(ref _resource, value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the amendment.
        /// </summary>
        /// <value>The type of the amendment.</value>
        public string AmendmentType
        {
            get
            {
                return _amendmentType;
            }
            set
            {
                SetProperty(ref _amendmentType, value);
            }
        }

        /// <summary>
        /// Gets or sets the project version.
        /// </summary>
        /// <value>The project version.</value>
        public string ProjectVersion
        {
            get
            {
                return _projectVersion;
            }
            set
            {
                SetProperty(ref _projectVersion, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                SetProperty(ref _projectName, value);
            }
        }

        /// <summary>
        /// Gets or sets the primary manager.
        /// </summary>
        /// <value>The primary manager.</value>
        public string PrimaryManager
        {
            get
            {
                return _primaryManager;
            }
            set
            {
                SetProperty(ref _primaryManager, value);
            }
        }

        /// <summary>
        /// Gets or sets the resource code.
        /// </summary>
        /// <value>The resource code.</value>
        public string ResourceCode
        {
            get
            {
                return _resourceCode;
            }
            set
            {
                SetProperty(ref _resourceCode, value);
            }
        }

        /// <summary>
        /// Gets or sets the business unit list.
        /// </summary>
        /// <value>The business unit list.</value>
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

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterApproveProjectPageViewModel"/> class.
        /// </summary>
        public FilterApproveProjectPageViewModel()
        {
            try
            {
                // The divisions are copied from the current user's session. If this throws, for
                // example with no user info, the error is only logged and the list stays unset.
                SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                // The division picker is shown only when there is more than one division to choose
                // from. With zero or one division, IsDivision stays false.
                if (SelectionList.Count > 1)
                {
                    IsDivision = true;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #region Command and Methods

        /// <summary>
        /// Gets or sets the clear command command.
        /// </summary>
        /// <value>The clear command command.</value>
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
        /// Gets or sets the division command.
        /// </summary>
        /// <value>The division command.</value>
        public ICommand DivisionCommand
        {
            get
            {
                // The command can only run while IsBusy is false. It opens the shared
                // SelectionPage with this view model as context, so the pick comes back through
                // SelectedItemCommand.
                return _divisionCommand ?? (_divisionCommand = new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Division", false);
                        AppNavigationService.NavigateTo<FilterApproveProjectPageViewModel>(new SelectionPage(), this, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _divisionCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected item command.
        /// </summary>
        /// <value>The selected item command.</value>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // If the selected item is not a DropDownItem, the cast yields null. In
                        // that case the setter leaves both the session and the Division text
                        // unchanged.
                        SelectedDivision = SelectedItem as DropDownItem;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the sort by command.
        /// </summary>
        /// <value>The sort by command.</value>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                {
                    // The view model is named "GetProjectApprovalColumnsToSortRequest" so the sort
                    // columns for approvals are fetched. IsBusy is reset in finally, even when
                    // navigation fails.
                    SortColumnMethod("GetProjectApprovalColumnsToSortRequest", (response) =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
                            // Navigation is marshalled to the main thread because this callback
                            // may run off the UI thread.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false));
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }, false);
                }, _ => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the business unit command.
        /// </summary>
        /// <value>The business unit command.</value>
        public ICommand BusinessUnitCommand
        {
            get
            {
                return _businessUnitCommand ?? (_businessUnitCommand = new Command((obj) => GetBusinessUnit(), _ => !IsBusy));
            }
            set
            {
                _businessUnitCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the select business command.
        /// </summary>
        /// <value>The select business command.</value>
        public ICommand SelectBusinessCommand
        {
            get
            {
                // The chosen business unit is expected to be set through SelectedBusinessUnit by
                // the list page, so this command only navigates back.
                return _selectBusinessCommand ?? (_selectBusinessCommand = new Command((obj) =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectBusinessCommand = value;
            }
        }

        /// <summary>
        /// Handles the clear command.
        /// </summary>
        /// <param name="fieldName">Field name.</param>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                // The field keys are matched by exact lowercase string, and any unknown key does
                // nothing. Each selected object is cleared first, because its setter skips null
                // and would otherwise leave the text as it was.
                switch (fieldName)
                {
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                    case "division":
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "version":
                        ProjectVersion = string.Empty;
                        break;
                    case "projectname":
                        ProjectName = string.Empty;
                        break;
                    case "resourcecode":
                        ResourceCode = string.Empty;
                        break;
                    case "resource":
                        Resource = string.Empty;
                        break;
                    case "amendmenttype":
                        AmendmentType = string.Empty;
                        break;
                    case "businessunit":
                        SelectedBusinessUnit = null;
                        BusinessUnit = string.Empty;
                        OrgLevelID = 0;
                        break;
                    case "primarymanager":
                        PrimaryManager = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        void GetBusinessUnit()
        {
            try
            {
                // This guards against re-entry while a request is in flight. IsBusy is set before
                // the call and reset in every callback path.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var request = new Models.BusinessUnitRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // The service callback runs asynchronously. Any exception thrown inside it is not
                // caught by the outer try.
                ServiceCaller.CallHostService<Models.BusinessUnitRequest, Models.BusinessUnitResponse>(request, "BusinessUnitRequest", (r) =>
                {
                    if (r.ResultSuccess)
                    {
                        // RecordCount drives the "no records" flag below. On failure it keeps its
                        // previous value.
                        RecordCount = r.BusinessUnits.Count;
                        BusinessUnitList = r.BusinessUnits;
                        try
                        {
                            // The business unit list page is opened on the main thread, after the
                            // list has been assigned so that page can bind to it.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Business_Unit", false);
                                AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel(), false);
                            });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                        IsBusy = false;
                    }
                    // This is evaluated on both success and failure, so after a failed call it
                    // reflects the earlier count.
                    IsVisibleNoRecords = RecordCount < 1;
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
