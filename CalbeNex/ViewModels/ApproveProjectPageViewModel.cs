/*
 * Lists project approval items page by page and lets the user approve or decline them one row at a
 * time or all at once. LoadApproveProjects copies the filter view model and session values into
 * one reused request, merges each reply into TempProjectApprovals, and publishes the result as
 * ProjectApprovals. Choices made in the action popup collect in SelectedProjectsForApproval.
 * Applying them sends approvals through CallApproveDeclineServices and then looks up decline
 * reasons. A decline popup follows, and the reasons picked there are copied onto the projects
 * before the decline call goes out. Each service call sets IsBusy and clears it in its reply
 * handler, and most commands refuse to run while it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Enums = CalbeNex.Common.Enums;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Holds the list, filter and decision state for the page. The getters below create an empty
    /// instance whenever their field is null, so a caller reading them gets an object rather than
    /// null.
    /// </summary>
    public class ApproveProjectPageViewModel : BaseApproveListViewModel
    {
        private ProjectApproval _selectedApproveProject;
        /// <summary>
        /// SelectedApproveProject
        /// </summary>
        public ProjectApproval SelectedApproveProject
        {
            // Because an empty ProjectApproval is created whenever the field is null,
            // OpenActionPopupCommand can assign null here and a later read still returns an object
            // with default values.
            get => _selectedApproveProject ?? (_selectedApproveProject = new ProjectApproval());
            set => SetProperty(ref _selectedApproveProject, value);
        }
        private List<ProjectDetails> _selectedProjectsForApproval;
        /// <summary>
        /// SelectedProjectsForApproval
        /// </summary>
        public List<ProjectDetails> SelectedProjectsForApproval
        {
            // Pending decisions, with one ProjectDetails per chosen row.
            // SelectProjectToPerformAction fills it, and the approve, decline and result-popup
            // code select from it by SelectedActionType.
            get => _selectedProjectsForApproval ?? (_selectedProjectsForApproval = new List<ProjectDetails>());
            set => SetProperty(ref _selectedProjectsForApproval, value);
        }
        private GetApprovalItemRequest _projectApprovalRequest;
        /// <summary>
        /// ProjectApprovalRequest
        /// </summary>
        public GetApprovalItemRequest ProjectApprovalRequest
        {
            // One request object serves every page. LoadApproveProjects overwrites its paging,
            // session, filter and date fields before each call. The setter raises no change
            // notification.
            get => _projectApprovalRequest ?? (_projectApprovalRequest = new GetApprovalItemRequest());
            set => _projectApprovalRequest = value;
        }
        private ObservableCollection<ProjectApproval> _projectApprovals;
        public ObservableCollection<ProjectApproval> ProjectApprovals
        {
            // The collection bound to the list. After each successful page it is replaced with a
            // new collection rather than added to.
            get => _projectApprovals ?? (_projectApprovals = new ObservableCollection<ProjectApproval>());
            set => SetProperty(ref _projectApprovals, value);
        }
        private List<ProjectApproval> _tempProjectApprovals;
        public List<ProjectApproval> TempProjectApprovals
        {
            // Holds every row received since the last successful filtered load. It is the source
            // for ProjectApprovals and for the duplicate check, and a filtered success replaces it
            // with an empty list.
            get => _tempProjectApprovals ?? (_tempProjectApprovals = new List<ProjectApproval>());
            set => _tempProjectApprovals = value;
        }
        private List<FilterWELNEVIKField> _filterWELNEVIKFieldList;
        public List<FilterWELNEVIKField> FilterWELNEVIKFieldList
        {
            // Collects the BusinessUnit field descriptor returned with each successful page.
            // BindBusinessUnitCaption reads it before the filter page opens.
            get => _filterWELNEVIKFieldList ?? (_filterWELNEVIKFieldList = new List<FilterWELNEVIKField>());
            set => _filterWELNEVIKFieldList = value;
        }
        FilterApproveProjectPageViewModel _filterApproveProjectVM;
        public FilterApproveProjectPageViewModel FilterApproveProjectVM
        {
            // Holds the filter and sort values that LoadApproveProjects copies into the request.
            // ResetCommand swaps in a new instance, which clears them all at once.
            get => _filterApproveProjectVM ?? (_filterApproveProjectVM = new FilterApproveProjectPageViewModel());
            set => SetProperty(ref _filterApproveProjectVM, value);
        }

        /// <summary>
        /// Sets the header and visibility flags, then starts the first page load as soon as the
        /// view model is built. Exceptions are logged, not thrown to the code that created it.
        /// </summary>
        public ApproveProjectPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_Projects");
                IsVisibleNoRecords = false;
                IsAllSelected = false;
                // Detail links are shown only when the user has a permission matrix that allows
                // projects. Line 522 also checks each row against its own requisition type.
                IsDetailSectionVisible = (App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null) ? App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ProjectAllowed : false;
                // The first load passes false, so ItemTreshold becomes 1. Because the list is
                // still empty, paging starts at offset 0.
                LoadApproveProjects(false);
                //pagination
                ItemTresholdReachedCommand = new Command(obj => { LoadApproveProjects(true); }, _ => { return !IsBusy; });
            }
            catch (Exception ex)
            {
                // If the first load throws, for example on a filter date that cannot be parsed,
                // the statement that creates ItemTresholdReachedCommand is skipped. The view model
                // is still created.
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// The DeclineReason row being edited in the decline popup. DeclineReasonTappedCommand sets
        /// it, and SelectedItemCommand fills in its reason.
        /// </summary>
        DeclineReason _selectedDeclineItem;
        public DeclineReason SelectedDeclineItem
        {
            get => _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason());
            set
            {
                // A null value is ignored, so SelectedDeclineItem always points to some
                // DeclineReason and SelectedItemCommand can write to it.
                if (value != null)
                {
                    SetProperty(ref _selectedDeclineItem, value);
                }
            }
        }
        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            // Runs when a reason is picked on the selection page that DeclineReasonTappedCommand
            // opened.
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
               {
                   try
                   {
                       // The as-cast gives null for anything but a DropDownItem. The next
                       // statement then throws into the catch, so nothing is written and the page
                       // does not go back.
                       SelectedCancelReason = SelectedItem as DropDownItem;
                       // The chosen reason is written straight into the DeclineReason row that was
                       // tapped, because SelectedDeclineItem holds that same object.
                       SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                       SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                       // Leaves the selection page and returns to the decline popup. The popup
                       // holds the same DeclineReason object that was just updated.
                       AppNavigationService.GoBack();
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex);
                   }
               }, _ => { return !IsBusy; }));
            set => _selectedItemCommand = value;
        }
        private ICommand _searchCommand;
        public ICommand SearchCommand
        {
            get => _searchCommand ?? (_searchCommand = new Command(() =>
              {
                  try
                  {
                      // The caption is bound just before navigating, so the filter page gets the
                      // first business-unit descriptor collected so far.
                      BindBusinessUnitCaption();
                      // The same filter view model instance is passed each time. Values entered
                      // earlier are therefore still present when the page opens again.
                      AppNavigationService.NavigateTo(this, FilterApproveProjectVM, false);
                  }
                  catch (Exception ex)
                  {
                      LoggerService.LogException(ex);
                  }
              }));
            set => _searchCommand = value;
        }
        private ICommand _resetCommand;
        public ICommand ResetCommand
        {
            // Reset does not reload the list. The cleared filters only take effect when
            // ApplyCommand runs.
            get => _resetCommand ?? (_resetCommand = new Command(obj =>
              {
                  try
                  {
                      // Reset replaces the filter view model with a new one, clearing every filter
                      // and sort field. The business-unit caption is bound again so it does not
                      // disappear.
                      FilterApproveProjectVM = new FilterApproveProjectPageViewModel();
                      BindBusinessUnitCaption();
                  }
                  catch (Exception ex)
                  {
                      LoggerService.LogException(ex);
                  }
              }, _ => { return !IsBusy; }));
            set => _resetCommand = value;
        }
        private ICommand _applyCommand;
        public ICommand ApplyCommand
        {
            // Validation runs before anything is cleared, so a bad date range leaves the current
            // list and pending decisions as they were.
            get => _applyCommand ?? (_applyCommand = new Command(obj =>
              {
                  try
                  {
                      var message = string.Empty;
                      // Applying a filter throws the current rows away and loads page one again.
                      if (ValidateFilterRequest(out message))
                      {
                          // IsFromFilter makes LoadApproveProjects request offset 0 and clear its
                          // old state when the reply succeeds. The reply handler resets the flag.
                          IsFromFilter = true;
                          // Emptying the bound list first also gets past the all-loaded check in
                          // LoadApproveProjects, because that check needs at least one row.
                          ProjectApprovals = new ObservableCollection<ProjectApproval>();
                          // Passing false sets ItemTreshold back to 1. This turns paging back on
                          // if an earlier full load had set it to -1.
                          LoadApproveProjects(false);
                          AppNavigationService.GoBack();
                      }
                      else
                      {
                          // Shows the message that ValidateFilterRequest filled in. The filter
                          // page stays open so the dates can be corrected.
                          DialogService.InfoDailog(message);
                      }
                  }
                  catch (Exception ex)
                  {
                      LoggerService.LogException(ex);
                  }
              }, _ => { return !IsBusy; }));
            set => _applyCommand = value;
        }
        private ICommand _declineProcessCommand;
        /// <summary>
        /// DeclineProcessCommand
        /// </summary>
        public ICommand DeclineProcessCommand
        {
            // Handed to the decline popup as its process command by CallDeclineProcess.
            get => _declineProcessCommand ?? (_declineProcessCommand = new Command(obj =>
            {
                try
                {
                    // Only rows marked Decline are sent here. Any approvals in the selection go
                    // through their own call in PerformApprovesAndDeclines.
                    var decline = SelectedProjectsForApproval.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
                    // Every popup row is compared with every declined project, so three of each
                    // means nine comparisons. A popup row with no matching project changes
                    // nothing.
                    foreach (var reason in DeclineReasons)
                    {
                        foreach (var project in decline)
                        {
                            // Each decline row in the popup is keyed by ProjectID through PkID.
                            // Its chosen reason and note are copied onto the matching selected
                            // project before the decline is sent.
                            if (project.ProjectID == reason.PkID)
                            {
                                project.RejectionReasonID = reason.ReasonID;
                                project.Note = reason.Note;
                            }
                        }
                    }
                    // 4 is the action ID sent for declines and 3 is the one sent for approvals in
                    // PerformApprovesAndDeclines. ActionID in the request carries this value.
                    CallApproveDeclineServices(decline, 4, new Action<string, List<ResultMessage>>((result, message) =>
                    {
                        IsBusy = false;
                        // With hasDeclines and hasApprovals both false, the result popup has no
                        // decline step and lists the Decline rows as its results.
                        CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                    }));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _declineProcessCommand = value;
        }
        private ICommand _declineReasonTappedCommand;
        /// <summary>
        /// DeclineReasonTappedCommand
        /// </summary>
        public ICommand DeclineReasonTappedCommand
        {
            // Bound to each row of the decline popup. The tapped DeclineReason arrives as the
            // command parameter.
            get => _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<DeclineReason>(selectedDeclineItem =>
            {
                try
                {
                    SelectedDeclineItem = selectedDeclineItem;
                    // CancelReasons holds the reasons from the latest GetDeclineRejectionReasons
                    // reply. The selection page gets a new ObservableCollection built from it.
                    SelectionList = CancelReasons.ToObservableCollection();
                    TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                    AppNavigationService.NavigateTo(new SelectionPage(), this, false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _declineReasonTappedCommand = value;
        }
        private ICommand _applyActionDecisionCommand;
        public ICommand ApplyActionDecisionCommand
        {
            get => _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command(obj =>
              {
                  try
                  {
                      // Sends the pending selection to the approve or decline calls. If nothing is
                      // pending, no request is made.
                      PerformApprovesAndDeclines();
                  }
                  catch (Exception ex)
                  {
                      LoggerService.LogException(ex);
                  }
              }, _ => { return !IsBusy; }));
            set => _applyActionDecisionCommand = value;
        }
        private ICommand _declinProjectsCommand;
        /// <summary>
        /// DeclinProjectsCommand
        /// </summary>
        public ICommand DeclinProjectsCommand
        {
            get => _declinProjectsCommand ?? (_declinProjectsCommand = new Command(obj =>
            {
                try
                {
                    // The reasons are matched to projects the same way as in
                    // DeclineProcessCommand. Here, though, IsBusy is cleared in a finally after
                    // the popup is built, so it is cleared even when CallApprovePopup throws.
                    var decline = SelectedProjectsForApproval.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
                    foreach (var reason in DeclineReasons)
                    {
                        foreach (var project in decline)
                        {
                            if (project.ProjectID == reason.PkID)
                            {
                                project.RejectionReasonID = reason.ReasonID;
                                project.Note = reason.Note;
                            }
                        }
                    }
                    CallApproveDeclineServices(decline, 4, new Action<string, List<ResultMessage>>((result, messages) =>
                    {
                        try
                        {
                            CallApprovePopup(result, messages, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _declinProjectsCommand = value;
        }
        private ICommand _closeActionPopupCommand;
        /// <summary>
        /// CloseActionPopupCommand
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            // Set as the close command of both the result popup and the decline popup.
            get => _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(obj =>
            {
                try
                {
                    // All popups and the apply-decision flag are turned off, because no decision
                    // is left pending once this command runs.
                    IsApprovePopupVisible = false;
                    IsActionPopupVisible = false;
                    IsVisibleApplyDecision = false;
                    // Closing the popup throws away every pending decision. The Select with side
                    // effects is forced by ToList, which resets each touched row to None in place.
                    SelectedProjectsForApproval.Clear();
                    (from x in ProjectApprovals
                     where x.SelectedActionType != Enums.ApprovalActionType.None
                     select x).Select(c =>
                     {
                         c.SelectedActionType = Enums.ApprovalActionType.None;
                         return c;
                     }).ToList().ToObservableCollection();
                    // The list is reloaded only after a call reported success. IsFromFilter forces
                    // the reload to start again from offset 0.
                    if (IsReloadRequired)
                    {
                        IsFromFilter = true;
                        LoadApproveProjects();
                    }
                    // An empty ContentView replaces the result or decline popup in the popover
                    // host, so the next popup starts in a blank host.
                    ApprovePopOverConentview.Content = new ContentView();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _closeActionPopupCommand = value;
        }
        private ICommand _openDeclinePopupCommand;
        /// <summary>
        /// OpenDeclinePopupCommand
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get => _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(obj =>
            {
                try
                {
                    // Used by the approval result popup when declines are still pending after the
                    // approvals. It starts the reason lookup that leads to the decline popup.
                    GetDeclineRejectionReasons();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _openDeclinePopupCommand = value;
        }
        private ICommand _openActionPopupCommand;
        /// <summary>
        /// OpenActionPopupCommand
        /// </summary>
        public ICommand OpenActionPopupCommand
        {
            get => _openActionPopupCommand ?? (_openActionPopupCommand = new Command(obj =>
            {
                try
                {
                    // All-rows mode makes SelectProjectToPerformAction apply the chosen action to
                    // every loaded row.
                    IsAllSelected = true;
                    // Clears the single-row choice. Until another row is picked, the getter hands
                    // back an empty ProjectApproval.
                    SelectedApproveProject = null;
                    IsActionPopupVisible = true;
                    // Builds the popup content only on the first call. Later calls reuse it.
                    ShowActionPopup();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _openActionPopupCommand = value;
        }
        private ICommand _applyActionCommand;
        /// <summary>
        /// ApplyActionCommand
        /// </summary>
        public ICommand ApplyActionCommand
        {
            get => _applyActionCommand ?? (_applyActionCommand = new Command<Enums.ApprovalActionType>(selectedActionType =>
            {
                try
                {
                    // The popup is hidden before the selection is updated, so it closes even if
                    // the update throws on an end date it cannot parse.
                    IsActionPopupVisible = false;
                    SelectProjectToPerformAction(selectedActionType);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => { return !IsBusy; }));
            set => _applyActionCommand = value;
        }
        private Command<ProjectApproval> _detailPageNavigationCommand;
        /// <summary>
        /// DetailPageNavigationCommand
        /// </summary>
        public Command<ProjectApproval> DetailPageNavigationCommand
        {
            get => _detailPageNavigationCommand ??
                    (_detailPageNavigationCommand = new Command<ProjectApproval>(project =>
                    {
                        try
                        {
                            // Detail navigation always concerns one row, so all-rows mode is
                            // turned off and the tapped row becomes the current one.
                            IsAllSelected = false;
                            SelectedApproveProject = project;
                            NavigateToProjectDetailsPage(project);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => { return !IsBusy; }));
            set => _detailPageNavigationCommand = value;
        }
        private ICommand _setDecisionCommand;
        /// <summary>
        /// SetDecisionCommand
        /// </summary>
        public ICommand SetDecisionCommand
        {
            get => _setDecisionCommand ?? (_setDecisionCommand = new Command<ProjectApproval>(selectedProject =>
            {
                try
                {
                    // Opens the action popup for one row. ApplyActionCommand then applies the
                    // choice to every loaded row with the same ProjectID.
                    IsAllSelected = false;
                    SelectedApproveProject = selectedProject;
                    IsActionPopupVisible = true;
                    ShowActionPopup();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _setDecisionCommand = value;
        }

        /// <summary>
        /// Loads the next page, or page one when IsFromFilter is set, and merges the reply into
        /// TempProjectApprovals. IsBusy is released on each early exit, before the date error is
        /// rethrown, and in the reply handler's finally.
        /// </summary>
        public void LoadApproveProjects(bool isFromLoadMore = false)
        {
            // A call made while another is running returns at once and leaves IsBusy untouched.
            // This covers the threshold command firing again during a load.
            if (IsBusy)
            {
                return;
            }

            // Example with RecordCount 25: after loads of 10, 10 and 5 rows the count equals 25,
            // so the next threshold hit stops here unless a reload was requested.
            IsBusy = true;
            // Once every record the server reports is already in the list, stop paging: the
            // threshold is set to -1 so the list stops asking for more, and no request is sent.
            // IsBusy has to be released here because it was set just above.
            if (ProjectApprovals.Any() && ProjectApprovals.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // A request goes out only when the list is empty, is shorter than RecordCount, or a
            // filter or reload asked for a fresh first page. If none of these holds, IsBusy is
            // released and no request is sent.
            if (ProjectApprovals.Count <= 0 || ProjectApprovals.Count < RecordCount || IsFromFilter)
            {
                // Load-more calls keep the current threshold. Other calls reset it to 1 so that
                // paging is active again.
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                // A filtered load starts again at offset 0, and the list is cleared when the reply
                // arrives. A load-more continues from the current count. For example, with 20 rows
                // loaded the next page asks for offset 20 with a page size of 10.
                ProjectApprovalRequest.OffSet = (IsFromFilter) ? 0 : ProjectApprovals.Count;
                // Pages are fixed at ten rows. With RecordCount 25 and no overlapping rows, the
                // loads ask for offsets 0, 10 and 20.
                ProjectApprovalRequest.PageSize = 10;
                // Without a selected division, ClientID 0 is sent. Convert.ToInt32 throws if the
                // division value cannot be converted, and this happens before IsBusy is released.
                ProjectApprovalRequest.ClientID = (App.UserSession.SelectedDivision != null) ? Convert.ToInt32(App.UserSession.SelectedDivision.Value) : 0;
                ProjectApprovalRequest.IsFilterByClientID = true;
                ProjectApprovalRequest.LoggedonUser = App.UserSession.LoggedonUser;
                // Filter and sort fields are copied as they stand, so empty filter values reach
                // the server unchanged.
                ProjectApprovalRequest.BusinessUnit = FilterApproveProjectVM.BusinessUnit;
                ProjectApprovalRequest.OrgLevelID = FilterApproveProjectVM.OrgLevelID;
                ProjectApprovalRequest.EstimatedSpend = FilterApproveProjectVM.EstimatedSpend;
                ProjectApprovalRequest.ResourceName = FilterApproveProjectVM.Resource;
                ProjectApprovalRequest.AmmendmentType = FilterApproveProjectVM.AmendmentType;
                ProjectApprovalRequest.SortColumnName = FilterApproveProjectVM.SortBy;
                ProjectApprovalRequest.SortColumnText = FilterApproveProjectVM.SortColumnText;
                ProjectApprovalRequest.SortOrderByText = FilterApproveProjectVM.SortOrderByText;
                ProjectApprovalRequest.IsSortInAscendingOrder = FilterApproveProjectVM.IsSortInAscendingOrder;
                ProjectApprovalRequest.ProjectVersion = FilterApproveProjectVM.ProjectVersion;
                ProjectApprovalRequest.ProjectName = FilterApproveProjectVM.ProjectName;
                ProjectApprovalRequest.ResourceCode = FilterApproveProjectVM.ResourceCode;
                ProjectApprovalRequest.PrimaryManager = FilterApproveProjectVM.PrimaryManager;
                // An empty date filter is sent as DateTime.MinValue. Any non-empty text goes
                // through Convert.ToDateTime, so text it cannot parse throws here, before any
                // request is sent.
                try
                {
                    // Example: an empty MinStartDate is sent as DateTime.MinValue, while a filled
                    // one is parsed with the current culture by Convert.ToDateTime.
                    ProjectApprovalRequest.MinStartDate = (!string.IsNullOrEmpty(FilterApproveProjectVM.MinStartDate))
                                                        ? Convert.ToDateTime(FilterApproveProjectVM.MinStartDate) : DateTime.MinValue;

                    ProjectApprovalRequest.MaxStartDate = (!string.IsNullOrEmpty(FilterApproveProjectVM.MaxStartDate))
                                                        ? Convert.ToDateTime(FilterApproveProjectVM.MaxStartDate) : DateTime.MinValue;
                    ProjectApprovalRequest.MinEndDate = (!string.IsNullOrEmpty(FilterApproveProjectVM.MinEndDate))
                                                        ? Convert.ToDateTime(FilterApproveProjectVM.MinEndDate) : DateTime.MinValue;
                    ProjectApprovalRequest.MaxEndDate = (!string.IsNullOrEmpty(FilterApproveProjectVM.MaxEndDate)) ? Convert.ToDateTime(FilterApproveProjectVM.MaxEndDate) : DateTime.MinValue;
                }
                catch
                {
                    // Releases IsBusy before rethrowing, so the page is not left blocked when a
                    // filter date cannot be parsed.
                    IsBusy = false;
                    throw;
                }
                // All list updates happen in this reply handler. IsBusy stays true until its
                // finally block runs.
                ServiceCaller.CallHostService<GetApprovalItemRequest, GetApprovalItemResponse>(ProjectApprovalRequest, "GetApprovalItemRequest", (GetApprovalItemResponse r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // RecordCount is the server's total for the current filter, not the
                            // size of the page. The paging checks compare the list's count with
                            // it.
                            RecordCount = r.RecordCount;
                            // The old rows and pending decisions are dropped only after the server
                            // answers successfully. If the filtered request fails, the previous
                            // list and selections are kept.
                            if (IsFromFilter)
                            {
                                IsFromFilter = false;
                                IsReloadRequired = false;
                                SelectedProjectsForApproval.Clear();
                                TempProjectApprovals = new List<ProjectApproval>();
                                ProjectApprovals.Clear();
                                IsVisibleApplyDecision = false;
                            }

                            // A pending detail return navigates back once on a successful reply.
                            // The flag is cleared so later pages do not navigate.
                            if (IsFromDetail)
                            {
                                IsFromDetail = false;
                                IsVisibleApplyDecision = false;
                                AppNavigationService.GoBack();
                            }
                            // The empty-state text follows the server total. A page that returns
                            // no rows while earlier rows exist therefore does not show it.
                            IsVisibleNoRecords = RecordCount == 0;
                            if (r.ProjectApprovals.Count == 0)
                            {
                                // An empty page turns paging off and returns before the list is
                                // republished or the business-unit field is stored. The finally
                                // block still releases IsBusy.
                                ItemTreshold = -1;
                                return;
                            }
                            // Rows are unique by the pair of ProjectID and ApprovalStepID, so the
                            // same project can appear once for each approval step. A page that
                            // overlaps rows already loaded adds no duplicates.
                            foreach (var project in r.ProjectApprovals)
                            {
                                // Example: if row (12, step 3) is already held, a page containing
                                // (12, step 3) and (12, step 4) adds only the second row.
                                if (!TempProjectApprovals.Any(p => p.ProjectID == project.ProjectID && p.ApprovalStepID == project.ApprovalStepID))
                                {
                                    // Without this permission, the resource name and code are
                                    // blanked before the row is stored, so they never reach the
                                    // list binding.
                                    if (!PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcename", project.RequisitionTypeID, (int)Enums.Module.Projects, false))
                                    {
                                        project.ResourceName = string.Empty;
                                        project.ResourceCode = string.Empty;
                                    }
                                    // A detail link requires both the page-wide flag set in the
                                    // constructor and a permission for this row's requisition
                                    // type.
                                    project.DisplayDetailLink = IsDetailSectionVisible ? PermissionCheck.HasPermission(project.RequisitionTypeID, (int)Enums.Module.Projects) : false;
                                    TempProjectApprovals.Add(project);
                                }
                            }
                            // The whole collection is replaced rather than extended, which raises
                            // a single property change for the list instead of one change per row.
                            ProjectApprovals = TempProjectApprovals.ToObservableCollection();
                            // Every successful page with a captioned BusinessUnit adds another
                            // entry to FilterWELNEVIKFieldList. BindBusinessUnitCaption reads only the
                            // first entry with FieldID 0.
                            if (r.BusinessUnit.Caption != null)
                            {
                                FilterWELNEVIKFieldList.Add(r.BusinessUnit);
                            }
                        }
                        else
                        {
                            // On a failed reply the list, RecordCount and flags such as
                            // IsFromFilter stay as they were.
                            DialogService.ShowMessage(r);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Runs after every reply, including the early return for an empty page and
                        // any exception caught above.
                        IsBusy = false;
                    }
                });
            }
            else
            {
                // Nothing is fetched in this case. The list holds at least RecordCount rows and no
                // filter or reload was requested.
                IsBusy = false;
            }
        }

        /// <summary>
        /// NeedMoreInfoSendOperation
        /// </summary> 
        public void NeedMoreInfoSendOperation(NeedMoreInformationRequest sendRequest)
        {
            try
            {
                // A request that arrives while IsBusy is set is dropped without any message.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                // On success the handler reports it, reloads page one and navigates back. On
                // failure it shows the server message and stays where it is.
                ServiceCaller.CallHostService<NeedMoreInformationRequest, NeedMoreInformationResponse>(sendRequest, "NeedMoreInformationRequest", (NeedMoreInformationResponse r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Successfully_sent_request_for_more_information"));
                            // After a more-information request succeeds, the list is reloaded from
                            // the first page. IsBusy is cleared first, because otherwise
                            // LoadApproveProjects would return without doing anything.
                            IsReloadRequired = true;
                            IsFromFilter = true;
                            IsBusy = false;
                            LoadApproveProjects();
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Clears IsBusy on both branches and when the handler throws.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the business-unit descriptor into the filter view model. It runs before the
        /// filter page opens and after a reset, because a new filter view model needs it set again.
        /// </summary>
        private void BindBusinessUnitCaption()
        {
            try
            {
                if (FilterWELNEVIKFieldList != null)
                {
                    foreach (var item in FilterWELNEVIKFieldList)
                    {
                        // FieldID 0 marks the business-unit field. Its visibility and caption are
                        // copied to the filter page.
                        if (item.FieldID == 0)
                        {
                            FilterApproveProjectVM.BussinessUnitIsVisible = item.IsVisible;
                            // When the field is hidden, the caption on the filter view model is
                            // left unchanged.
                            if (FilterApproveProjectVM.BussinessUnitIsVisible)
                                FilterApproveProjectVM.BusinessUnitCaption = item.Caption;

                            // Only the first entry with FieldID 0 counts, so the copies that later
                            // pages add are ignored.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns false, with errorMessage set, when either filled date range fails
        /// EntryTextValidation.ValidateMaxMin. An exception inside is logged and the method returns
        /// true.
        /// </summary>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            bool validationResult = true;
            errorMessage = string.Empty;
            try
            {
                // The date range is checked only when both ends are filled in. A single bound is
                // sent to the server as it is.
                if (!string.IsNullOrEmpty(FilterApproveProjectVM.MinStartDate) && !string.IsNullOrEmpty(FilterApproveProjectVM.MaxStartDate)
                                                        && !EntryTextValidation.ValidateMaxMin(FilterApproveProjectVM.MinStartDate, FilterApproveProjectVM.MaxStartDate,
                                                        true, out errorMessage))
                    return false;
                if (!string.IsNullOrEmpty(FilterApproveProjectVM.MinEndDate) && !string.IsNullOrEmpty(FilterApproveProjectVM.MaxEndDate)
                    && !EntryTextValidation.ValidateMaxMin(FilterApproveProjectVM.MinEndDate, FilterApproveProjectVM.MaxEndDate,
                                                         true, out errorMessage))
                    return false;
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return validationResult;
        }

        /// <summary>
        /// SelectProjectToPerformAction
        /// </summary>
        /// <param name="actionType"></param>
        private void SelectProjectToPerformAction(Enums.ApprovalActionType actionType)
        {
            // When a single project was chosen, the action is applied only to rows with that
            // ProjectID. Choosing None removes the project from the pending selection.
            if (!IsAllSelected)
            {
                (from x in ProjectApprovals
                 where x.ProjectID == SelectedApproveProject.ProjectID
                 select x).Select(c =>
                 {
                     c.SelectedActionType = actionType;
                     return c;
                 }).ToList().ToObservableCollection();
                // Looks up any pending entry for this project, so a new choice updates that entry
                // instead of adding another.
                var project = (from x in SelectedProjectsForApproval
                               where x.ProjectID == SelectedApproveProject.ProjectID
                               select x).FirstOrDefault();
                if (actionType != Enums.ApprovalActionType.None)
                {
                    if (project == null)
                    {
                        // EndDate goes through Convert.ToDateTime, so a row whose date cannot be
                        // parsed throws here and is not added.
                        SelectedProjectsForApproval.Add(new ProjectDetails()
                        {
                            ActualEndDate = Convert.ToDateTime(SelectedApproveProject.EndDate),
                            ApprovalStepID = SelectedApproveProject.ApprovalStepID,
                            ProjectID = SelectedApproveProject.ProjectID,
                            ProjectVersion = SelectedApproveProject.ProjectVersion,
                            ProjectName = SelectedApproveProject.ProjectName,
                            SelectedActionType = actionType
                        });
                    }
                    else
                    {
                        // Only the action of an existing entry changes. Its step, version and end
                        // date stay as they were when it was added.
                        project.SelectedActionType = actionType;
                    }
                }
                else
                {
                    if (project != null)
                    {
                        SelectedProjectsForApproval.Remove(project);
                    }
                    project = null;
                }
            }
            else
            {
                (from c in ProjectApprovals
                 select c).Select(c =>
                 {
                     // Every loaded row gets the action. Choosing None clears all the markers at
                     // once.
                     c.SelectedActionType = actionType;
                     return c;
                 }).ToList().ToObservableCollection();
                // The selection is rebuilt from scratch, so entries from earlier single-row
                // choices are dropped.
                SelectedProjectsForApproval.Clear();
                if (actionType != Enums.ApprovalActionType.None)
                {
                    // One entry is added per loaded row, so a project with two approval steps
                    // gives two entries. When None is chosen, the selection stays empty.
                    foreach (var item in ProjectApprovals)
                    {
                        SelectedProjectsForApproval.Add(new ProjectDetails()
                        {
                            ActualEndDate = Convert.ToDateTime(item.EndDate),
                            ApprovalStepID = item.ApprovalStepID,
                            ProjectID = item.ProjectID,
                            ProjectVersion = item.ProjectVersion,
                            ProjectName = item.ProjectName,
                            SelectedActionType = actionType
                        });
                    }
                }
                // The all-rows mode is reset so the next action popup acts on a single row again.
                IsAllSelected = false;
            }
            // Follows whether anything is pending. For example, it turns false after the last
            // pending row is set back to None.
            IsVisibleApplyDecision = SelectedProjectsForApproval.Any();
        }

        /// <summary>
        /// ShowActionPopup
        /// </summary>
        private void ShowActionPopup()
        {
            // The action popup is created once and then reused. Its IsAllSelected binding follows
            // this view model, so the same popup serves both single-row and all-rows actions.
            if (ActionSelectionPopupContent == null)
            {
                TelnotraActionSelectionPopup actionSelectionPopup = new TelnotraActionSelectionPopup(false);
                // The popup's IsAllSelectedProperty is bound by the path IsAllSelected.
                // ApplyActionCommand is handed over directly, so the choice comes back to
                // SelectProjectToPerformAction.
                actionSelectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding("IsAllSelected"));
                actionSelectionPopup.ApplyActionCommand = ApplyActionCommand;
                ContentView contentView = new ContentView()
                {
                    Content = actionSelectionPopup
                };
                // Centred vertically and stretched horizontally inside the host that shows
                // ActionSelectionPopupContent.
                contentView.VerticalOptions = LayoutOptions.Center;
                contentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                ActionSelectionPopupContent = contentView;
            }

        }
        /// <summary>
        /// PerformApprovesAndDeclines
        /// </summary>
        private void PerformApprovesAndDeclines()
        {
            // Applying decisions always ends all-rows mode.
            IsAllSelected = false;
            // None-marked rows cannot be in the selection at this point, because
            // SelectProjectToPerformAction removes them or never adds them.
            if (SelectedProjectsForApproval != null && SelectedProjectsForApproval.Any())
            {
                var approves = SelectedProjectsForApproval.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Approve).ToList();
                var declines = SelectedProjectsForApproval.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
                // When both approvals and declines are pending, only the approvals are sent first.
                // The popup is then built with hasDeclines true, so its OpenDeclinePopupCommand
                // can start the decline step afterwards.
                if (approves != null && approves.Any() && declines != null && declines.Any())
                {
                    CallApproveDeclineServices(approves, 3, new Action<string, List<ResultMessage>>((result, messages) =>
                    {
                        try
                        {
                            // The decline step is offered even if every approval failed, so the
                            // declines can still be sent.
                            CallApprovePopup(result, messages, CultureUtility.GetResxNameByValue("Btn_Approve"), true, true);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }));
                }
                else if (approves != null && approves.Any())
                {
                    CallApproveDeclineServices(approves, 3, new Action<string, List<ResultMessage>>((result, messages) =>
                    {
                        try
                        {
                            // Only approvals were pending, so the result popup has no decline
                            // step.
                            CallApprovePopup(result, messages, CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }));
                }
                else if (declines != null && declines.Any())
                {
                    // IsBusy is cleared before the reason lookup, because
                    // GetDeclineRejectionReasons sets it again itself.
                    IsBusy = false;
                    GetDeclineRejectionReasons();
                }
            }
        }
        /// <summary>
        /// GetDeclineRejectionReasons
        /// </summary>
        private void GetDeclineRejectionReasons()
        {
            // ClientID comes from the user info here, while LoadApproveProjects uses the selected
            // division.
            ProjectDeclineReasonRequest request = new ProjectDeclineReasonRequest()
            {
                ClientID = (App.UserSession.CurrentUserInfo.ClientID),
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // IsBusy is set before the call and cleared in the handler's finally, so the guarded
            // commands refuse to run during the lookup.
            IsBusy = true;
            ServiceCaller.CallHostService<ProjectDeclineReasonRequest, ProjectDeclineReasonResponse>(request, "GetProjectDeclineReasonsRequest",
                                                                                    (ProjectDeclineReasonResponse response) =>
                                                                                    {
                                                                                        try
                                                                                        {
                                                                                            if (response.ResultSuccess)
                                                                                            {
                                                                                                // If reasons come back, a reason has to be picked
                                                                                                // for each project in the decline popup. If none
                                                                                                // come back, the declines are sent at once with the
                                                                                                // default reason ID.
                                                                                                if (response.DeclineReasons.Any())
                                                                                                {
                                                                                                    // CancelReasons is rebuilt on every lookup, so the
                                                                                                    // selection page only offers the reasons from the
                                                                                                    // latest reply.
                                                                                                    CancelReasons.Clear();
                                                                                                    foreach (var item in response.DeclineReasons)
                                                                                                    {
                                                                                                        CancelReasons.Add(new DropDownItem() { Name = item.Text, Value = item.Value });
                                                                                                    }
                                                                                                    // Opens the decline popup with one row per declined
                                                                                                    // project. The decline call itself waits for
                                                                                                    // DeclineProcessCommand.
                                                                                                    CallDeclineProcess();
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // If the system sends no reasons, decline without a reason id
                                                                                                    CallWithZeroReason();
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // A failed lookup shows the server message and sends
                                                                                                // no declines. The selection stays pending.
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
        /// <summary>
        /// CallWithZeroReason
        /// </summary>
        private void CallWithZeroReason()
        {
            // No reason is copied onto the projects, so RejectionReasonID keeps the value each
            // ProjectDetails already has.
            var declines = SelectedProjectsForApproval.Where(project => project.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
            CallApproveDeclineServices(declines, 4, new Action<string, List<ResultMessage>>((result, msg) =>
            {
                try
                {
                    // With hasApprovals false, the result popup lists the declined projects.
                    CallApprovePopup(result, msg, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }));
        }
        /// <summary>
        /// CallApproveDeclineServices
        /// </summary>
        /// <param name="approveDeclines"></param>
        /// <param name="actionTypeID"></param>
        /// <param name="callback"></param>
        private void CallApproveDeclineServices(List<ProjectDetails> approveDeclines, int actionTypeID, Action<string, List<ResultMessage>> callback)
        {
            // IsBusy is set here even when the caller cleared it just before. The handler's
            // finally clears it after the callback has run.
            IsBusy = true;
            // The list is sent as it is given, and an empty list still produces a request.
            GetProjectApproveDeclineRequest request = new GetProjectApproveDeclineRequest()
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                EmailAddress = App.UserSession.CurrentUserInfo.EmailAddress,
                LoggedonUser = App.UserSession.LoggedonUser,
                ActionID = actionTypeID,
                ProjectApprovalActions = approveDeclines
            };
            // The callback runs only inside this handler, so an exception it throws is caught and
            // logged here too.
            ServiceCaller.CallHostService<GetProjectApproveDeclineRequest, GetProjectApproveDeclineResponse>(request, "ProjectApprovalRequest", (GetProjectApproveDeclineResponse r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // On success, only the comma-separated success IDs are passed on, with an
                        // empty message list. On failure, an empty ID string and the server
                        // messages are passed instead. CallApprovePopup uses the empty string to
                        // choose its error branch.
                        callback(r.SuccessIDs,new List<ResultMessage>());
                    }
                    else
                    {
                        callback(String.Empty, r.ResultMessages);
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
        /// CallApprovePopup
        /// </summary>
        /// <param name="resultSuccessIDs"></param>
        /// <param name="messages"></param>
        /// <param name="title"></param>
        /// <param name="hasDeclines"></param>
        /// <param name="hasApprovals"></param>
        private void CallApprovePopup(string resultSuccessIDs, List<ResultMessage> messages, 
            string title,bool hasDeclines = false, bool hasApprovals = true)
        {
            // successList stays empty after a failed call, and that selects the error branch
            // below.
            List<string> successList = new List<string>();
            // Any success at all marks the list for reload, so closing the popup fetches the list
            // again without the processed projects.
            if (!string.IsNullOrEmpty(resultSuccessIDs))
            {
                IsReloadRequired = true;
                successList = resultSuccessIDs.Split(',').ToList();
            }

            // The per-project result rows are built only from the selected projects of the action
            // just sent: approvals when hasApprovals is true, declines otherwise.
            var projectList = SelectedProjectsForApproval.Where(item => item.SelectedActionType == ((hasApprovals) ? Enums.ApprovalActionType.Approve : Enums.ApprovalActionType.Decline)).ToList();
            TelnotraApprovalPopup approvePopupViewContent = new TelnotraApprovalPopup(hasDeclines, false)
            {
                HeaderCaption = title
            };
            // The decline command is connected only when declines are pending. That happens only
            // on the combined approve-and-decline path.
            if (hasDeclines)
            {
                approvePopupViewContent.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            // Closing always goes through CloseActionPopupCommand, which clears pending choices
            // and reloads after any success.
            approvePopupViewContent.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            // The new popup replaces whatever the popover host held, including a decline popup.
            ApprovePopOverConentview.Content = approvePopupViewContent;
            List<MessageApprove> messageAppives = new List<MessageApprove>();
            // No success IDs means the call failed as a whole. The server messages are shown, or a
            // single untitled failure entry is shown when there are none.
            if (successList.Count == 0)
            {
                if (messages.Count > 0)
                {
                    foreach (var item in messages)
                    {
                        MessageApprove messageApprove = new MessageApprove();
                        // Each server message becomes one failed entry, titled with the message's
                        // text.
                        messageApprove.Title = item.Message.ToString();
                        messageApprove.IsSuccess = false;
                        messageAppives.Add(messageApprove);
                    }
                }
                else
                {
                    MessageApprove messageApprove = new MessageApprove();
                    messageApprove.IsSuccess = false;
                    messageAppives.Add(messageApprove);
                }
                approvePopupViewContent.ErrorMessages = messageAppives;

            }
            else
            {
                // Example: with success list "12" and projects 12 and 15, entry 12 is marked a
                // success and entry 15 stays failed.
                foreach (var pro in projectList)
                {
                    MessageApprove messageApprove = new MessageApprove()
                    {
                        PkID = pro.ProjectID.ToString(),
                        Title = pro.ProjectName.ToString() + " .. " + pro.ProjectVersion,
                        IsSuccess = false
                    };
                    foreach (var str in successList)
                    {
                        // The IDs are trimmed before comparing, so "12, 15" still matches projects
                        // 15 and 12. Projects not in the list stay marked as failed.
                        if (str.Trim() == pro.ProjectID.ToString())
                        {
                            messageApprove.IsSuccess = true;
                        }
                    }
                    messageAppives.Add(messageApprove);
                }
                // Once anything has succeeded, all entries go to SuccessMessages, failed ones
                // included. ErrorMessages is used only when nothing succeeded.
                approvePopupViewContent.SuccessMessages = messageAppives;
            }
        }
        /// <summary>
        /// CallDeclineProcess
        /// </summary>
        private void CallDeclineProcess()
        {
            // One DeclineReason row is built for each project being declined. PkID is the
            // ProjectID, which DeclineProcessCommand uses to match the reasons back to the
            // projects.
            var declines = SelectedProjectsForApproval.Where(project => project.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
            if (declines.Any())
            {
                // A new collection is created each time, so reasons chosen in an earlier decline
                // popup are not carried over.
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var project in declines)
                {
                    // ReasonText starts as the "select" prompt and ReasonID is not set here.
                    // SelectedItemCommand replaces both when a reason is picked.
                    DeclineReasons.Add(new DeclineReason()
                    {
                        PkID = project.ProjectID,
                        Title = project.ProjectName.ToString() + " .. " + project.ProjectVersion,
                        ReasonText = CultureUtility.GetResxNameByValue("Select_Reason"),
                    });
                }
                if (DeclineReasons.Any())
                {
                    IsApprovePopupVisible = true;
                    // The popup shares this DeclineReasons instance. The reasons written by
                    // SelectedItemCommand are therefore on the same objects that
                    // DeclineProcessCommand reads.
                    TelnotraDeclinePopup declineViewContent = new TelnotraDeclinePopup(true)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineProccessCommand = DeclineProcessCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };
                    ApprovePopOverConentview.Content = declineViewContent;
                }
            }
        }
        /// <summary>
        /// NavigateToProjectDetailsPage
        /// </summary>
        /// <param name="item"></param>
        private void NavigateToProjectDetailsPage(ProjectApproval item)
        {
            try
            {
                // The detail view model gets the row's ProjectID, ApprovalStepID, NMIVisibility
                // and RequisitionTypeID. A failure while building it or navigating is logged.
                AppNavigationService.NavigateTo(new ProjectDetailPageViewModel(item.ProjectID, true, item.ApprovalStepID,
                                                item.NMIVisibility, item.RequisitionTypeID), false);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
