/*
 * Shows a paged, filterable list of projects and opens a project's detail page. LoadProjects
 * builds a filter request from FilterProjectPageVM, asks the host service for one page of 10
 * records, and appends new records to TempProjectList. It then rebuilds ProjectList from that
 * list. The constructor loads the first page, and the item-threshold command fetches the following
 * pages. ApplyCommand validates the date ranges, clears the list, reloads from offset 0, and
 * navigates back. IsBusy acts as a single-request guard: it is set before a request and cleared in
 * the response callback or on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Common;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
    public class ViewProjectPageViewModel : BaseListViewModel
    {
        #region Private Members

        /// <summary>
        /// The bound collection; LoadProjects replaces it as a whole, rather than adding items to
        /// it, after each page arrives.
        /// </summary>
        private ObservableCollection<ProjectCustomizedInfo> _projectList;
        /// <summary>
        /// Collects every loaded project without duplicates by ProjectID; it is reset only when a
        /// filter is applied.
        /// </summary>
        private List<ProjectCustomizedInfo> _tempProjectList;
        private FilterProjectPageViewModel _filterProjectPageVM;
        private ProjectCustomizedInfo _selectedProject;
        Command _searchCommand;
        private Command<ProjectCustomizedInfo> _detailPageCommand;
        private ICommand _applyCommand;
        private ICommand _resetCommand;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewProjectPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Projects");
                LoadProjects();
                // Load-more requests pass true so that the threshold is not set back to 1; the
                // command cannot run while a request is pending.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadProjects(true);
                },
                    _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets ProjectList
        /// </summary>
        public ObservableCollection<ProjectCustomizedInfo> ProjectList
        {
            get
            {
                // Lazily creates an empty collection, so callers never see null here.
                return _projectList ?? (_projectList = new ObservableCollection<ProjectCustomizedInfo>());
            }
            set
            {
                // Null assignments are ignored, so the list can be emptied only by assigning a new
                // empty collection.
                if (value != null)
                {
                    SetProperty(ref _projectList, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets TempProjectList
        /// </summary>
        public List<ProjectCustomizedInfo> TempProjectList
        {
            get
            {
                return _tempProjectList ?? (_tempProjectList = new List<ProjectCustomizedInfo>());
            }
            set
            {
                _tempProjectList = value;
            }
        }

        /// <summary>
        /// Gets or sets FilterProjectPageVM
        /// </summary>
        public FilterProjectPageViewModel FilterProjectPageVM
        {
            get
            {
                // Lazily creates a default filter; LoadProjects reads every filter value from this
                // property.
                return _filterProjectPageVM ?? (_filterProjectPageVM = new FilterProjectPageViewModel());
            }
            set
            {
                // Null is ignored, so a filter object always exists for LoadProjects to read.
                if (value != null)
                {
                    SetProperty(ref _filterProjectPageVM, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets SelectedProject
        /// </summary>
        public ProjectCustomizedInfo SelectedProject
        {
            get
            {
                return _selectedProject;
            }
            set
            {
                // Null is ignored, so once a project has been selected the selection cannot be
                // cleared through this setter.
                if (value != null)
                {
                    SetProperty(ref _selectedProject, value);
                }
            }
        }
        /// <summary>
        /// Gets or sets SearchCommand
        /// </summary>
        public Command SearchCommand
        {
            get => _searchCommand ?? (_searchCommand = new Command(() =>
            {
                try
                {
                    // Hands this view model and a new filter view model to the navigation service.
                    AppNavigationService.NavigateTo(this, new FilterProjectPageViewModel());

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set
            {
                _searchCommand = value;
            }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets DetailPageCommand
        /// </summary>
        public Command<ProjectCustomizedInfo> DetailPageCommand
        {
            // The detail command is disabled while a page is loading.
            get => _detailPageCommand ?? (_detailPageCommand = new Command<ProjectCustomizedInfo>(item =>
            {
                try
                {
                    NavigateToProjectDetailsPage(item);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            _ => !IsBusy));
            set
            {
                _detailPageCommand = value;
            }
        }


        /// <summary>
        /// Gets or sets ApplyCommand
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                // Validation runs first; on failure the error text is shown and neither the list
                // nor the navigation changes.
                return _applyCommand ?? (_applyCommand = new Command(obj =>
                {
                    try
                    {

                        string Error = string.Empty;
                        if (CheckValidation(out Error))
                        {

                            // IsFromFilter makes LoadProjects request from offset 0 and discard
                            // TempProjectList.
                            IsFromFilter = true;
                            // Emptying the list first makes LoadProjects skip its "everything
                            // already loaded" early exit.
                            ProjectList = new ObservableCollection<ProjectCustomizedInfo>();
                            LoadProjects();
                            // Going back is not delayed until the request finishes; the list fills
                            // in when the response arrives.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(Error, string.Empty);
                        }

                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex);
                    }
                },
                _ => !IsBusy));
            }
            set
            {
                _applyCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets ResetCommand
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                {
                    try
                    {

                        // Restores the default filter values only; the list is not reloaded until
                        // ApplyCommand runs.
                        FilterProjectPageVM = new FilterProjectPageViewModel();

                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex);
                    }
                },
                _ => !IsBusy));
            }
            set
            {
                _resetCommand = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Load Project list
        /// </summary>
        private void LoadProjects(bool isFromLoadMore = false)
        {
            // A second call made while a request is pending returns at once, so only one request
            // runs at a time.
            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
            }

            try
            {
                // When the loaded count equals the server's total, the threshold is set to -1 and
                // no request is sent.
                if (ProjectList.Any() && ProjectList.Count == RecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                // Requests only when the list is empty, the list is short of RecordCount, or a
                // filter was just applied; otherwise it just clears IsBusy.
                if (ProjectList.Count <= 0 || (ProjectList.Count < RecordCount) || IsFromFilter)
                {
                    if (!isFromLoadMore)
                    {
                        // A fresh load sets the threshold back to 1, while load-more calls keep
                        // the current value.
                        ItemTreshold = 1;
                    }

                    // Each request asks for 10 records.
                    FilterProjectsRequest FilterProjectRequest = new FilterProjectsRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PageSize = 10
                    };

                    if (IsFromFilter)
                    {
                        FilterProjectRequest.Offset = 0;
                        TempProjectList = new List<ProjectCustomizedInfo>();
                        IsFromFilter = false;
                    }
                    else
                    {
                        // The offset is the number of items already shown; for example, after 20
                        // items the next request asks for items 20 to 29.
                        FilterProjectRequest.Offset = ProjectList.Count;
                    }

                    // The division ID is sent only when the division text is non-empty and an item
                    // is selected; a non-numeric Value makes Convert.ToInt32 throw, which lands in
                    // the outer catch and clears IsBusy.
                    if (!string.IsNullOrEmpty(this.FilterProjectPageVM.Division))
                    {

                        if (this.FilterProjectPageVM.SelectedDivision != null)
                        {
                            FilterProjectRequest.ClientID = Convert.ToInt32(this.FilterProjectPageVM.SelectedDivision.Value);
                        }
                    }
                    if (!string.IsNullOrEmpty(this.FilterProjectPageVM.ProjectVersion))
                    {

                        if (this.FilterProjectPageVM.ProjectVersion != null)
                        {
                            FilterProjectRequest.ProjectVersion = this.FilterProjectPageVM.ProjectVersion;
                        }
                    }


                    // Name and resource filters are copied as they are, including null or empty
                    // values.
                    FilterProjectRequest.ProjectName = this.FilterProjectPageVM.ProjectName;
                    FilterProjectRequest.ResourceFirst = this.FilterProjectPageVM.ResourceFirst;
                    FilterProjectRequest.ResourceLast = this.FilterProjectPageVM.ResourceLast;

                    if (!string.IsNullOrEmpty(this.FilterProjectPageVM.Status))
                    {
                        // At most one status is sent, and only when its StatusID is positive.
                        if (this.FilterProjectPageVM.SelectedStatus != null && this.FilterProjectPageVM.SelectedStatus.StatusID > 0)
                        {
                            FilterProjectRequest.Statuses = new List<Models.Statuses>();
                            FilterProjectRequest.Statuses.Add(new Statuses() { StatusID = this.FilterProjectPageVM.SelectedStatus.StatusID });
                        }
                    }
                    // Each date bound is converted by CultureUtility when it is non-empty;
                    // otherwise it is sent as null.
                    if (this.FilterProjectPageVM.MinStartDate != null && !string.IsNullOrEmpty(this.FilterProjectPageVM.MinStartDate))
                    {
                        FilterProjectRequest.MinStartDate = CultureUtility.GetDateValueInEnglish(this.FilterProjectPageVM.MinStartDate);
                    }
                    else
                    {
                        FilterProjectRequest.MinStartDate = null;
                    }
                    if (this.FilterProjectPageVM.MaxStartDate != null && !string.IsNullOrEmpty(this.FilterProjectPageVM.MaxStartDate))
                    {
                        FilterProjectRequest.MaxStartDate = CultureUtility.GetDateValueInEnglish(this.FilterProjectPageVM.MaxStartDate);
                    }
                    else
                    {
                        FilterProjectRequest.MaxStartDate = null;
                    }
                    if (this.FilterProjectPageVM.MinEndDate != null && !string.IsNullOrEmpty(this.FilterProjectPageVM.MinEndDate))
                    {
                        FilterProjectRequest.MinEndDate = CultureUtility.GetDateValueInEnglish(this.FilterProjectPageVM.MinEndDate);
                    }
                    else
                    {
                        FilterProjectRequest.MinEndDate = null;
                    }
                    if (this.FilterProjectPageVM.MaxEndDate != null && !string.IsNullOrEmpty(this.FilterProjectPageVM.MaxEndDate))
                    {
                        FilterProjectRequest.MaxEndDate = CultureUtility.GetDateValueInEnglish(this.FilterProjectPageVM.MaxEndDate);
                    }
                    else
                    {
                        FilterProjectRequest.MaxEndDate = null;
                    }

                    // The sort column and direction are passed through unchanged.
                    FilterProjectRequest.SortColumnName = this.FilterProjectPageVM.SortBy;
                    FilterProjectRequest.IsSortInAscendingOrder = this.FilterProjectPageVM.IsSortInAscendingOrder;


                    // The response arrives in this callback, and IsBusy is cleared in its finally
                    // block once the response has been handled.
                    ServiceCaller.CallHostService<FilterProjectsRequest, ProjectsResponse>(FilterProjectRequest, "FilterProjectsRequest",
                        response =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    // RecordCount is the server's total for the filter and is
                                    // later compared with ProjectList.Count to detect the last
                                    // page.
                                    RecordCount = response.RecordCount;
                                    IsVisibleNoRecords = RecordCount == 0;
                                    // An empty page sets the threshold to -1 and leaves the
                                    // current list as it is.
                                    if (response.Projects.Count == 0)
                                    {
                                        ItemTreshold = -1;
                                        return;
                                    }
                                    foreach (ProjectCustomizedInfo project in response.Projects)
                                    {
                                        // Projects already held (same ProjectID) are skipped, so
                                        // an overlapping page adds no duplicates.
                                        if (!TempProjectList.Any(p => p.ProjectID == project.ProjectID))
                                        {
                                            // Only when a resource name exists and the permission
                                            // check returns false is the name blanked before the
                                            // project is stored.
                                            if (project.ResourceName != null && !PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcename", project.RequisitionTypeID, 5, false))
                                            {
                                                project.ResourceName.FieldValue = string.Empty;
                                            }
                                            // When this permission check returns false, the bill
                                            // rate is blanked and the pay rate is blanked if it is
                                            // present.
                                            if (!PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcerates", project.RequisitionTypeID, 5, false))
                                            {
                                                if (project.PayRate != null)
                                                {
                                                    project.PayRate.FieldValue = string.Empty;
                                                }
                                                project.BillRate = string.Empty;
                                            }
                                            TempProjectList.Add(project);
                                        }
                                    }

                                    // A new collection is built from every accumulated project, so
                                    // the bound list always shows all pages loaded so far.
                                    ProjectList = TempProjectList.ToObservableCollection();
                                }
                                else
                                {
                                    // An unsuccessful response is shown to the user and the list
                                    // stays unchanged.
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
                else
                {
                    // No request is needed, so the busy flag is cleared straight away.
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                // A failure while building the request clears IsBusy here, because no callback
                // will run to do it.
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns false with the message from EntryTextValidation when a min/max pair has both
        /// dates and fails the check; the start dates are checked before the end dates. A pair with
        /// either side empty is not checked.
        /// </summary>
        private bool CheckValidation(out string Error)
        {
            bool Success = true;
            Error = string.Empty;
            try
            {
                if (
                    (!string.IsNullOrEmpty(FilterProjectPageVM.MinStartDate)
                    && !string.IsNullOrEmpty(FilterProjectPageVM.MaxStartDate))
                    &&
                    !EntryTextValidation.ValidateMaxMin(FilterProjectPageVM.MinStartDate, FilterProjectPageVM.MaxStartDate, true, out Error))
                {
                    return false;
                }
                else if (
                    (!string.IsNullOrEmpty(FilterProjectPageVM.MinEndDate)
                    && !string.IsNullOrEmpty(FilterProjectPageVM.MaxEndDate))
                    &&
                    !EntryTextValidation.ValidateMaxMin(FilterProjectPageVM.MinEndDate, FilterProjectPageVM.MaxEndDate, true, out Error))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged, and the method then reports success.
                LoggerService.LogException(ex);
            }
            return Success;
        }

        private void NavigateToProjectDetailsPage(ProjectCustomizedInfo item)
        {
            try
            {
                // Opens the detail page for the tapped project, passing its ProjectID and
                // RequisitionTypeID together with fixed arguments.
                AppNavigationService.NavigateTo(new ProjectDetailPageViewModel(item.ProjectID, false, 0, true, item.RequisitionTypeID), false);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
