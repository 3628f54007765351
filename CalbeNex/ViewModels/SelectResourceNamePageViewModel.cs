/*
 * Loads resources page by page from the host service into ResourceList and a dropdown
 * SelectionList. When one is picked, it loads that resource's projects and navigates on. The
 * isFromExpense flag chooses the service request, clears the contact id, marks each resource, and
 * routes to an expense report instead of end-date selection. IsBusy guards both loading and
 * navigation. The threshold command keeps calling LoadResources until the list reaches the
 * server's RecordCount.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// select resources ViewModel defines the necessary properties for select resource page.
    /// </summary>
    public class SelectResourceNamePageViewModel : BaseListViewModel
    {
        #region local variables
        /// <summary>
        /// Set once in the constructor and read by both loading and navigation.
        /// </summary>
        private bool isFromExpense;
        private ObservableCollection<Resource> _resourceList;
        private Resource _selectedResource;
        private System.Windows.Input.ICommand _nextPageCommand;
        #endregion
        #region properties

        /// <summary>
        /// Holds value of resource collection
        /// </summary>
        public ObservableCollection<Resource> ResourceList
        {
            // Never null, so the Any and Count checks in LoadResources work before the first
            // response arrives.
            get => _resourceList ?? (_resourceList = new ObservableCollection<Resource>());
            set => SetProperty(ref _resourceList, value);
        }

        /// <summary>
        /// Holds value of selected resource
        /// </summary>
        public Resource SelectedResource
        {
            get => _selectedResource;
            set => SetProperty(ref _selectedResource, value);
        }
        /// <summary>
        /// Holds vendorID for the selected resource
        /// </summary>
        public int VendorID { get; set; }
        #endregion

        #region constructor

        /// <summary>
        /// default constructor for resource select that initializes properties.
        /// </summary>
        public SelectResourceNamePageViewModel() : base()
        {
        }

        /// <summary>
        /// Constructor for resource select that loads resource and defines title of page.
        /// </summary>
        /// <param name="isFromExpenseTemp"></param>
        /// <param name="IsFromSelectPage"></param>
        public SelectResourceNamePageViewModel(bool isFromExpenseTemp = false, bool IsFromSelectPage = false)
        {
            try
            {
              
                TitleName = CultureUtility.GetResxNameByValue("Select_Resource");
                IsVisibleGoBackIcon = true;
                IsVisibleSearchIcon = false;
                isFromExpense = isFromExpenseTemp;
                // From the select page, nothing is loaded and ItemTresholdReachedCommand stays
                // null, so the caller must supply the resources.
                if (!IsFromSelectPage)
                {
                    LoadResources(null);
                    // Each threshold hit requests another load, but only while no load is in
                    // progress.
                    ItemTresholdReachedCommand = new Command((obj) =>
                    {
                        LoadResources(null);
                    }, (_) => !IsBusy);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        public System.Windows.Input.ICommand ItemTresholdReachedCommand { get; set; }
        #endregion

        #region Commands
        /// <summary>
        /// navigate to next page command
        /// </summary>
        public System.Windows.Input.ICommand NextPageCommand
        {
            get => _nextPageCommand ?? (_nextPageCommand = new Command(() =>
                   {
                       try
                       {
                           // load  timesheet project data for the selected resource
                           if (SelectedItem != null)
                           {
                               // The dropdown Value holds the ResourceID as a string (built in
                               // LoadResources), so "42" maps back to the resource with ID 42. No
                               // match leaves SelectedResource null.
                               SelectedResource = ResourceList.FirstOrDefault(x => x.ResourceID == Convert.ToInt32(((DropDownItem)SelectedItem).Value));
                               DispalyTimesheetProjectList();
                               // SelectedResource keeps the choice for the project callback after
                               // the dropdown selection is cleared.
                               SelectedItem = null;
                           }
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                           // IsBusy is cleared on failure so the busy guards don't block later
                           // taps.
                           IsBusy = false;
                       }
                   }));

            set => _nextPageCommand = value;
        }

        /// <summary>
        /// Display Timesheet projects list
        /// </summary>
        private void DispalyTimesheetProjectList()
        {
            // Taps while projects are loading are dropped, which prevents duplicate navigation.
            if (IsBusy)
                return;
            IsBusy = true;

            ProjectSelectionPageViewModel projectVM = new ProjectSelectionPageViewModel(SelectedResource, isFromExpense);
            projectVM.LoadProjects((project, isSucess) =>
            {
                // IsBusy is reset after every project load, successful or not, so later taps are
                // not blocked by the guard above.
                if (isSucess)
                {
                    if (project == null)
                    {
                        // A successful load with no single project opens the project selection
                        // list.
                        AppNavigationService.NavigateTo(projectVM, new TelnotraSelectionWithHeaderPageViewModel());
                    }
                    else if(isFromExpense)
                    {
                        // The expense report is seeded with the chosen resource, its vendor and
                        // the returned project.
                        ExpenseReport report = new ExpenseReport();
                        report.ResourceID = SelectedResource.ResourceID;
                        report.ProjID = project.ProjectID;
                        report.VendorID = SelectedResource.VendorID;
                        AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(report));
                    }
                    else
                    {
                        EndDateSelectionViewModel endDateVM = new EndDateSelectionViewModel(SelectedResource, project)
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Select_End_Date"),
                            IsVisibleGoBackIcon = true,
                            IsVisibleSearchIcon = false
                        };

                        AppNavigationService.NavigateTo(endDateVM, new TelnotraSelectionWithHeaderPageViewModel());
                    }
                }
                IsBusy = false;
            });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Make web service call to get resources list.
        /// </summary>
        public void LoadResources(Action<Resource, bool> callback)
        {
            // IsBusy is raised before the check, so both the early-return path and the service
            // path must lower it.
            IsBusy = true;
            // Once every record is loaded, for example 25 of a RecordCount of 25, paging stops
            // with ItemTreshold -1 and no request is made; the callback is not invoked on this
            // path.
            if (ResourceList.Any() && ResourceList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            if (ResourceList.Count <= 0 || ResourceList.Count < RecordCount)
            {

                ResourceListRequest resourceListRequest = new ResourceListRequest
                {
                    ContactId = isFromExpense ? 0 : App.UserSession.CurrentUserInfo.ContactID,
                    DivisionID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // VendorId is sent only when it is positive, so 0 sends no vendor filter.
                if (VendorID > 0)
                {
                    resourceListRequest.VendorId = VendorID;
                }


                // The request name sent to the host depends on isFromExpense.
                ServiceCaller.CallHostService<ResourceListRequest, ResourceListResponse>(resourceListRequest, isFromExpense ? "GetResourcesForExpensesRequest" : "GetResourceListRequest", (response) =>
                {
                    // update resource list if it is successful response
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // RecordCount is the server total and drives the stop check above.
                            RecordCount = response.RecordCount;
                            foreach (var item in response.ResourceList)
                            {
                                // Resources already in the list are skipped by ResourceID, so
                                // overlapping pages never add duplicates.
                                if (!ResourceList.Any(p => p.ResourceID == item.ResourceID))
                                {
                                    item.IsFromExpense = isFromExpense;
                                    ResourceList.Add(item);
                                }
                            }
                         

                            // SelectionList is rebuilt from the full accumulated list on every
                            // successful page.
                            SelectionList = ResourceList.Select(x => new DropDownItem()
                            {
                                Name = x.ResourceName,
                                Value = Convert.ToString(x.ResourceID)
                            }).ToObservableCollection();
                            // When the server reports exactly one record, it is preselected.
                            if (response.RecordCount == 1)
                            {
                                SelectedItem = SelectionList.FirstOrDefault();
                    }
                }
                        else
                        {
                            // Failed responses show the service message, and the callback below
                            // still runs with the failure flag.
                            DialogService.ShowMessage(response, string.Empty);
                }
                        // Runs for success and failure alike: the callback gets the first resource
                        // when RecordCount is 1 and null otherwise.
                        if (response.RecordCount == 1)
                {
                            // This selects the DropDownItem of the single resource when the
                            // count is 1.
                            SelectedItem = SelectionList.FirstOrDefault();
                            callback?.Invoke(ResourceList.FirstOrDefault(), response.ResultSuccess);
                        }
                        else
                        {
                            callback?.Invoke(null, response.ResultSuccess);
                    }
                }
                    catch (Exception ex)
                {
                        LoggerService.LogException(ex);
                }
                    finally
                        {
                        // IsBusy is released in finally, so an exception while handling the
                        // response cannot leave loading blocked.
                        IsBusy = false;
                    }
                });
            }
        }
        #endregion


    }

}
