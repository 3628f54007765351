/*
 * Lists the projects open to one resource and, once one is picked, opens either an expense detail
 * page or an end-date selection page. The constructor starts the first load, and the threshold
 * command asks for more while no request is in flight. LoadProjects calls the host service, using
 * a different service name for the expense flow. It merges the reply into ProjectList by ProjectID
 * and rebuilds SelectionList from the whole list. NextPageCommand maps the chosen drop-down item
 * back to its Project and builds the next page's view model from SelectedResource and that
 * project.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ProjectSelectionPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Set once in the constructor; it picks both the service request LoadProjects sends and
        /// the page NextPageCommand opens.
        /// </summary>
        private bool isFromExpense = false;

        /// <summary>
        /// May be null, in which case LoadProjects sends 0 as both ResourceID and VendorID.
        /// </summary>
        public Resource SelectedResource { get; set; }

        private ObservableCollection<Project> _projectList;
        public ObservableCollection<Project> ProjectList
        {
            // Created on first read, so LoadProjects can call Any, Count and Add on it without a
            // null check.
            get => _projectList ?? (_projectList = new ObservableCollection<Project>());
            set
            {
                SetProperty(ref _projectList, value);

            }
        }

        private Project _selectedProject;
        public Project SelectedProject
        {
            get => _selectedProject;
            set
            {
                SetProperty(ref _selectedProject, value);
            }
        }

        public ProjectSelectionPageViewModel(Resource selectedResource, bool isFromExpenseTemp = false)
        {
            try
            {
                TitleName = CultureUtility.GetResxNameByValue(Resx.ResourceKey.Select_Project);
                IsVisibleSearchIcon = false;
                IsVisibleGoBackIcon = true;
                isFromExpense = isFromExpenseTemp;

                SelectedResource = selectedResource;

                // The first load runs with no callback;
                // SelectAgreementPageViewModel.DispalyProjectList calls LoadProjects again with
                // its own callback to learn whether a single project came back.
                LoadProjects(null);

                // The canExecute check stops further page loads while IsBusy is set; LoadProjects
                // itself stops once ProjectList holds RecordCount items.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadProjects(null);
                },
                obj => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        ICommand _nextPageCommand;
        public ICommand NextPageCommand
        {
            set { _nextPageCommand = value; }
            get
            {
                return _nextPageCommand ?? (_nextPageCommand = new Command(() =>
                {
                    try
                    {
                        if (SelectedItem != null)
                        {
                            // SelectedItem is a DropDownItem whose Value is the ProjectID as a
                            // string, set in LoadProjects, so it is converted back to match; for
                            // example, Value "42" finds ProjectID 42.
                            SelectedProject = ProjectList.FirstOrDefault(x => x.ProjectID == Convert.ToInt32(((DropDownItem)SelectedItem).Value));

                            if (isFromExpense)
                            {
                                // The new report links the resource, its vendor and the chosen
                                // project before the expense detail page opens.
                                var expenseReport = new ExpenseReport
                                {
                                    ResourceID = SelectedResource.ResourceID,
                                    ProjID = SelectedProject.ProjectID,
                                    VendorID = SelectedResource.VendorID
                                };
                                AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(expenseReport));
                            }
                            else
                            {
                                AppNavigationService.NavigateTo(new EndDateSelectionViewModel(SelectedResource, SelectedProject)
                                {
                                    TitleName = CultureUtility.GetResxNameByValue(Resx.ResourceKey.Select_End_Date),
                                    IsVisibleGoBackIcon = true,
                                    IsVisibleSearchIcon = false,
                                }, new TelnotraSelectionWithHeaderPageViewModel());
                            }
                            // Clearing the selection makes the command do nothing until the user
                            // picks an item again.
                            SelectedItem = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // This runs on failure too, so the threshold command's canExecute check
                        // lets loading go on.
                        IsBusy = false;
                    }
                }));
            }
        }


        /// <summary>
        /// The callback runs only when the service succeeds. It receives the first project when the
        /// service reports exactly one record, and null otherwise. IsBusy is cleared on the early
        /// return or in the response's finally block.
        /// </summary>
        public void LoadProjects(Action<Project, bool> callback)
        {
            IsBusy = true;
            // This stops paging once every record the service reported is held. For example, with
            // RecordCount 10 and 10 projects held, it sets ItemTreshold to -1 and sends no
            // request. An empty list always goes on to a request.
            if (ProjectList.Any() && ProjectList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // The user's ClientID is sent as the division only when the user has more than one
            // division drop-down item; with none, one or a null list, 0 is sent.
            int divisionId = App.UserSession.CurrentUserInfo.DivisionDropDownItems != null && App.UserSession.CurrentUserInfo.DivisionDropDownItems.Count() > 1 ? App.UserSession.CurrentUserInfo.ClientID : 0;
            if (ProjectList.Count <= 0 || ProjectList.Count < RecordCount)
            {

                var request = new ProjectListRequest()
                {
                    ResourceID = SelectedResource != null ? SelectedResource.ResourceID : 0,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    VendorID = SelectedResource != null ? SelectedResource.VendorID : 0,
                    DivisionID=divisionId
                };

                // The reply is handled in this callback, so ProjectList, SelectionList and IsBusy
                // change only after the service answers.
                ServiceCaller.CallHostService<ProjectListRequest, ProjectListResponse>(request, isFromExpense ? HostServices.GET_EXPENSE_CREATE_PROJECTLIST_REQUEST : HostServices.PROJECT_LIST_REQUEST, response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // RecordCount is the service's total, which the paging guard above
                            // compares against the list size on the next call.
                            RecordCount = response.RecordCount;
                            foreach (var item in response.Projects)
                            {
                                // Projects already in the list by ProjectID are skipped, so
                                // repeated loads of the same page add no duplicates.
                                if (!ProjectList.Any(p => p.ProjectID == item.ProjectID))
                                {
                                    ProjectList.Add(item);
                                }
                            }
                            // SelectionList is rebuilt from the full list each time, and Value
                            // carries the ProjectID as a string for NextPageCommand to parse.
                            SelectionList = ProjectList.Select(x => new DropDownItem { Name = x.ProjectName, Value = Convert.ToString(x.ProjectID) }).ToObservableCollection();
                            // If only one project is returned, auto select it
                            if (response.RecordCount == 1)
                            {
                                // The test uses the service's RecordCount, not the list size, and
                                // the callback gets the first project in ProjectList.
                                SelectedItem = SelectionList.FirstOrDefault();
                                callback?.Invoke(ProjectList.FirstOrDefault(), response.ResultSuccess);
                            }
                            else
                            {
                                callback?.Invoke(null, response.ResultSuccess);
                            }

                            // The no-records message shows only when the service reports zero
                            // records.
                            IsVisibleNoRecords = response.RecordCount == 0;
                        }
                        else
                        {
                            // On failure the callback is not run, so a caller waiting on it does
                            // not navigate.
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
    }
}
