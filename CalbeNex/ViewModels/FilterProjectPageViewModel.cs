/*
 * Holds the values of a project filter form and drives the pick lists that fill it. Plain text
 * fields are bound directly, while the division, status and sort pickers each open a separate page
 * that is given this same view model, so the list and selection that page works with live here.
 * Division options come from the signed-in user's session in the constructor, statuses are fetched
 * from the host service on demand, and sort columns are requested through the inherited
 * SortColumnMethod. ClearCommand resets one field at a time, keyed by a lowercase field name
 * passed as the command parameter. Remote calls are guarded by IsBusy, which each path sets back
 * to false when its callback finishes or fails.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.Forms;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Filter Project Page View Model
    /// </summary>
    public class FilterProjectPageViewModel : BaseListViewModel
    {
        #region Private Variables

        /// <summary>
        /// Filter values are kept as strings, the four date bounds included, so this class does no
        /// date parsing; the clear switch below resets only the version, name, resource, division,
        /// status and sort fields.
        /// </summary>
        string _maxStartDate, _minStartDate, _minEndDate, _maxEndDate, _status, _projectVersion, _projectName, _resourceFirst, _resourceLast, _division;
        bool _isDivision;

        DropDownItem _selectedDivision;

        /// <summary>
        /// The current status choice; the list below is what the status page offers, and each fetch
        /// replaces it rather than appending to it.
        /// </summary>
        ProjectStatus _selectedStatus;
        ObservableCollection<ProjectStatus> _statusList;

        /// <summary>
        /// Each command is built lazily on first read and cached here; a setter can swap in another
        /// instance.
        /// </summary>
        ICommand _clearCommand, _divisionCommand, _projectStatusCommand, _selectedItemCommand, _sortByCommand, _selectedStatusCommand;
        #endregion

        #region Public Properties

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
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                SetProperty(ref _status, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected status.
        /// </summary>
        /// <value>The selected status.</value>
        public ProjectStatus SelectedStatus
        {
            get
            {
                // A null field is replaced with an empty ProjectStatus on read, so bindings never
                // see null; after the "status" clear sets it to null, the next read yields a fresh
                // blank object. This lazy assignment bypasses SetProperty, so it raises no change
                // notification.
                return _selectedStatus ?? (_selectedStatus = new ProjectStatus());
            }
            set
            {
                SetProperty(ref _selectedStatus, value);
                // A null value leaves Status untouched, which is why the "status" clear case
                // empties Status itself as well.
                if (value != null)
                {
                    Status = value.StatusName;
                }
            }
        }

        /// <summary>
        /// Gets or sets the status list.
        /// </summary>
        /// <value>The status list.</value>
        public ObservableCollection<ProjectStatus> StatusList
        {
            get
            {
                // Same lazy pattern: StatusList is an empty collection rather than null until the
                // first fetch replaces it.
                return _statusList ?? (_statusList = new ObservableCollection<ProjectStatus>());
            }
            set
            {
                SetProperty(ref _statusList, value);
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
        /// Gets or sets the resource first.
        /// </summary>
        /// <value>The resource first.</value>
        public string ResourceFirst
        {
            get
            {
                return _resourceFirst;
            }
            set
            {
                SetProperty(ref _resourceFirst, value);
            }
        }

        /// <summary>
        /// Gets or sets the resource last.
        /// </summary>
        /// <value>The resource last.</value>
        public string ResourceLast
        {
            get
            {
                return _resourceLast;
            }
            set
            {
                SetProperty(ref _resourceLast, value);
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
        /// Gets or sets the selected division.
        /// </summary>
        /// <value>The selected division.</value>
        public DropDownItem SelectedDivision
        {
            get
            {
                // Unlike SelectedStatus, this getter can return null, both before any pick and
                // after the "division" clear.
                return _selectedDivision;
            }
            set
            {
                SetProperty(ref _selectedDivision, value);
                // Copies the chosen item's Name into Division for display; null leaves Division
                // unchanged, so clearing must empty it separately.
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }
        #endregion

        #region Init
        public FilterProjectPageViewModel()
        {
            try
            {
                // Wraps the session's division items in a new collection for the shared
                // SelectionPage. If the source list is null the ObservableCollection constructor
                // throws, the catch logs it, and IsDivision stays false.
                SelectionList = new ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                // The division picker is shown only when there is a real choice: one division
                // gives false, three give true.
                IsDivision = SelectionList.Count > 1;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region ICommand
        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        /// <value>The clear command.</value>
        public ICommand ClearCommand
        {
            get
            {
                // The parameter names the field to reset, for example "projectname"; the match is
                // case-sensitive and an unknown name does nothing.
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
                return _divisionCommand ?? (_divisionCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Division", false);
                            // Opens the generic SelectionPage with this same instance, and a tap
                            // there comes back through SelectedItemCommand. TitleName is set first
                            // so it is already in place when the page binds.
                            AppNavigationService.NavigateTo<FilterProjectPageViewModel>(new SelectionPage(), this, false);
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
        /// Gets or sets the project status command.
        /// </summary>
        /// <value>The project status command.</value>
        public ICommand ProjectStatusCommand
        {
            get
            {
                // Fetching and navigating are both done in HandleProjectStatus; the canExecute
                // returns false while IsBusy is true.
                return _projectStatusCommand ?? (_projectStatusCommand = new Command((obj) => HandleProjectStatus(), _ => !IsBusy));
            }
            set
            {
                _projectStatusCommand = value;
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
                        // SelectedItem is the row tapped on the selection page; anything that is
                        // not a DropDownItem becomes null through the as cast, which sets
                        // SelectedDivision to null while Division keeps its old text.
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
                    // The string names the host request for the sortable project columns; the
                    // callback below receives a response it does not use.
                    SortColumnMethod("GetProjectColumnsToSortRequest", (response) =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
                            AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // IsBusy is cleared here whether navigation succeeds or throws, so the
                            // command becomes usable again once the callback has run.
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
        /// Gets or sets the select status command.
        /// </summary>
        /// <value>The select status command.</value>
        public ICommand SelectStatusCommand
        {
            get
            {
                return _selectedStatusCommand ?? (_selectedStatusCommand = new Command((obj) =>
                {
                    try
                    {
                        // Only navigates back; this command does not read or store the chosen
                        // status itself.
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
                _selectedStatusCommand = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Handles the project status.
        /// </summary>
        void HandleProjectStatus()
        {
            // A second call while a fetch is in progress returns at once, so this method has at
            // most one status request outstanding.
            if (IsBusy)
            {
                return;
            }
            // Set before the try, so every path below must reset it: the callback's finally once a
            // response arrives, or the outer catch if the call cannot be started.
            IsBusy = true;
            try
            {
                var request = new ProjectStatusesToFilterRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                // The callback can run after this method has returned; everything that depends on
                // the response happens inside it.
                ServiceCaller.CallHostService<ProjectStatusesToFilterRequest, ProjectStatusesToFilterResponse>(request, "GetProjectStatusesToFilterRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The new collection replaces StatusList through SetProperty, so a
                            // page bound to the property sees the new list. If ProjectStatuses is
                            // null the constructor throws and the inner catch logs it.
                            StatusList = new ObservableCollection<ProjectStatus>(response.ProjectStatuses);
                            // Drives the empty-state message on the status page: zero statuses
                            // shows it, any status hides it.
                            IsVisibleNoRecords = StatusList.Count == 0;
                            // Posted to the UI thread because navigation works with pages; being a
                            // post, it can run after the finally below has already cleared IsBusy.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Status", false);
                                AppNavigationService.NavigateTo(this, new SelectStatusPageViewModel(), false);
                            });
                        }
                        else
                        {
                            // On a failed result the response is shown to the user and no
                            // navigation happens.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        // Runs on success, failure and exception alike, so the busy flag set
                        // before the call does not stay on once the callback has run.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers failures while building the request or calling CallHostService, where no
                // callback has reset IsBusy.
                LoggerService.LogException(ex, true);
                IsBusy = false;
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
                // Keys are lowercase literals; each case resets the shown text and, where one
                // exists, the selected object behind it.
                switch (fieldName)
                {
                    case "version":
                        ProjectVersion = string.Empty;
                        break;
                    case "projectname":
                        ProjectName = string.Empty;
                        break;
                    case "resourcefirst":
                        ResourceFirst = string.Empty;
                        break;
                    case "resourcelast":
                        ResourceLast = string.Empty;
                        break;
                    case "division":
                        // Setting the selection to null does not touch Division, so the text is
                        // emptied on the next line.
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "status":
                        SelectedStatus = null;
                        Status = string.Empty;
                        break;
                    case "sortby":
                        // SelectedSortBy, SortBy, SelectedSortOrderBy and SortOrderByText are not
                        // declared here; they come from the base class chain.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                    // Any other name, null included, falls through and changes nothing.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
