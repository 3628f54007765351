/*
 * Lets the user pick a division from the session's division drop-down items, stores its Value as
 * the session ClientID, and then routes by the page id given to the constructor. Timesheet and
 * expense routes branch on user type and may chain through resource and project lookups, skipping
 * a picker when exactly one result comes back. Requisition and engagement routes first fetch the
 * division's requisition types; with more than one type, a second call fetches bubble counts
 * before the type picker opens. IsBusy blocks re-entry into these flows, and IsSubsequentCall lets
 * the outer callback leave clearing IsBusy to the inner callback when a second call is made.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// After a division is picked, it stores the division as the current ClientID and routes to the
    /// screen named by the page id.
    /// </summary>
    public class DivisionSelectionPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Read by every timesheet route to choose between the expense and timesheet variants of
        /// the agreement, resource and project pages it opens.
        /// </summary>
        public bool IsFromExpense { get; set; }

        /// <summary>
        /// Routing key matched against lowercase literals in NextPageCommand and the two
        /// requisition flows; a value matching no case sets ClientID and navigates nowhere.
        /// </summary>
        private string _pageId;

        /// <summary>
        /// Backing field for the lazily created command; the public setter can replace it.
        /// </summary>
        private ICommand _nextPageCommand;

        /// <summary>
        /// Any exception here, such as a missing CurrentUserInfo, is logged and construction still
        /// completes, leaving the page without a populated SelectionList.
        /// </summary>
        public DivisionSelectionPageViewModel(string pageId)
        {
            try
            {
                _pageId = pageId;
                TitleName = CultureUtility.GetResxNameByValue("Division");
                SelectionList = App.UserSession.CurrentUserInfo.DivisionDropDownItems.ToObservableCollection();
                // With zero divisions, the no-records view is shown instead of an empty list.
                IsVisibleNoRecords = !(SelectionList.Any());
                IsVisibleSearchIcon = false;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Reads and writes the same field the switch uses, so setting PageID after construction
        /// changes where later taps go.
        /// </summary>
        public string PageID
        {
            get => _pageId;
            set => SetProperty(ref _pageId, value);
        }

        public ICommand NextPageCommand
        {
            // Built on first access; later reads return the same instance until the setter
            // replaces it.
            get => _nextPageCommand ?? (_nextPageCommand = new Command(() =>
             {
                 try
                 {
                     // A tap with no selection, including a repeat after the selection was cleared
                     // below, does nothing.
                     if (SelectedItem != null)
                     {
                         // The chosen division's Value must parse as an int, because it becomes
                         // the ClientID used by every later request. The selection is cleared so
                         // the same item can be picked again.
                         App.UserSession.CurrentUserInfo.ClientID = Convert.ToInt32(((DropDownItem)SelectedItem).Value);
                         this.SelectedItem = null;
                         // ClientID is already updated when routing starts, so every request built
                         // by the routes below uses the new division.
                         switch (_pageId)
                         {
                             // For these pages, picking a division only sets ClientID and stays
                             // put.
                             case "contactus":
                             case "settings":
                                 break;
                             // Both pages use the StaffAugmentation requisition type in
                             // ManageSubmissionList; only sowapprovallist uses SOW.
                             case "submissionsapproval":
                             case "saapprovallist":
                                 ManageSubmissionList();
                                 break;
                             case "approveserviceinvoices":
                                 // Opens the invoice list directly, with no requisition lookup and
                                 // no busy check.
                                 AppNavigationService.NavigateTo(new ApproveServiceInoivceListPageViewModel(), false);
                                 break;
                             case "sowapprovallist":
                                ManageSubmissionList();
                                break;
                             // Both engagement pages share one lookup and are told apart only when
                             // the single-type result is routed.
                             case "viewengagement":
                            case "engagementdocuments":
                                NavigateToEngagementListPage();
                                break;
                            case "approveengagement":
                                NavigateToEngagementListPage();
                                break;
                            // With no IsFromExpense set, the timesheet variants of the later pages
                            // are used.
                            case "createtimesheet":
                                DisplayCreateTimesheetForUserType();
                                break;
                            case "createexpense":
                                // IsFromExpense stays true for the life of this view model, so any
                                // later timesheet route from it is also treated as an expense.
                                IsFromExpense = true;
                                DisplayCreateTimesheetForUserType();
                                break;
                         }
                     }
                 }
                 catch (Exception ex)
                 {
                     // A Value that does not parse as an int lands here before ClientID is
                     // assigned and before SelectedItem is cleared, so both keep their old values.
                     LoggerService.LogException(ex, true);
                 }
             }));
            set => _nextPageCommand = value;
        }


        /// <summary>
        /// Routes by user type: resources go straight to project selection, vendors pick an
        /// agreement, and read-only internal users pick a resource first. Other user types do
        /// nothing.
        /// </summary>
        public void DisplayCreateTimesheetForUserType()
        {
            try
            {
                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource)
                {
                    // Builds the resource from the session user; VendorID is not set here, so the
                    // expense path copies whatever Resource starts with.
                    var resource = new Resource
                    {
                        ResourceID = App.UserSession.CurrentUserInfo.ResourceID,
                        ResourceName = App.UserSession.CurrentUserInfo.FullName
                    };
                    DispalyTimesheetProjectList(resource, true);
                }
                else if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor)
                {
                    // The agreement picker gets Expenses or Timesheet from IsFromExpense, so the
                    // createexpense route opens it with Expenses and createtimesheet with
                    // Timesheet.
                    AppNavigationService.NavigateTo(new SelectAgreementPageViewModel(IsFromExpense ? ObjectType.Expenses : ObjectType.Timesheet, IsFromExpense)
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Select_Agreement"),
                        IsVisibleGoBackIcon = true,
                        IsVisibleSearchIcon = false
                    },
                        new TelnotraSelectionWithHeaderPageViewModel(), false);

                }
                else if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.InternalUser_ReadOnly)
                {
                    DispalyTimesheetResourceList();
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }
        

        /// <summary>
        /// When LoadProjects returns a single project, the flow skips ahead to the expense detail
        /// or end-date screen. When it returns null with success, the project picker is shown. The
        /// expense path reads resource, so resource must not be null.
        /// </summary>
        public void DispalyTimesheetProjectList(Resource resource = null, bool isCurrentPage = true)
        {
            try
            {
                    // This instance only runs LoadProjects; when no single project comes back, a
                    // new ProjectSelectionPageViewModel is built for the picker.
                    ProjectSelectionPageViewModel pages = new ProjectSelectionPageViewModel(resource, IsFromExpense);
                    // When isSucess is false, the callback does nothing and no page opens.
                    pages.LoadProjects((project, isSucess) =>
                    {
                        if (isSucess)
                        {
                            if (project!=null)
                            {
                                if(IsFromExpense)
                                {
                                    // The report is seeded with the resource and the one project,
                                    // so the expense detail page opens without a project choice.
                                    ExpenseReport expenseReport = new ExpenseReport();
                                    expenseReport.ResourceID = resource.ResourceID;
                                    expenseReport.ProjID = project.ProjectID;
                                    expenseReport.VendorID = resource.VendorID;
                             AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(expenseReport) , false);
                                }
                             else
                                    {
                                // The timesheet path hands the resource and the single project to
                                // end-date selection.
                                AppNavigationService.NavigateTo(new EndDateSelectionViewModel(resource, project)
                                {
                                    Title = CultureUtility.GetResxNameByValue("Select_End_Date"),
                                    IsVisibleGoBackIcon = true,
                                    IsVisibleSearchIcon = false
                                },
                                    new TelnotraSelectionWithHeaderPageViewModel(), false);
                                }
                            }
                            else
                            {
                                    // A null project with success means the user must choose, so
                                    // the picker is shown with the same resource and expense flag.
                                    AppNavigationService.NavigateTo(new ProjectSelectionPageViewModel(resource, IsFromExpense)
                                    {
                                        Title = CultureUtility.GetResxNameByValue("Select_Project"),
                                        IsVisibleGoBackIcon = true,
                                        IsVisibleSearchIcon = false
                                    },
                                        new TelnotraSelectionWithHeaderPageViewModel(), false);

                            }
                        }
                    });
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }

        /// <summary>
        /// IsBusy guards against re-entry. It is cleared in the callback, or in the catch if
        /// starting the load throws.
        /// </summary>
        public void DispalyTimesheetResourceList()
        {
            // Declared outside the callback so the same instance that loaded resources is the one
            // pushed when the user has to choose.
            SelectResourceNamePageViewModel resourceVM;
            try
            {
                // A second tap while a lookup is in flight returns without starting another.
                if (IsBusy)
                { 
                    return;
                }

                IsBusy = true;
                resourceVM = new SelectResourceNamePageViewModel(isFromExpenseTemp : IsFromExpense);
                // The callback runs once the resource lookup completes; only a successful reply
                // leads anywhere.
                resourceVM.LoadResources((resource, issuccess) =>
                {
                    if (issuccess)
                    {
                        if (resource != null)
                        {
                            // When only one resource is returned, project selection runs for it
                            // directly. Otherwise the resource picker is shown.
                            DispalyTimesheetProjectList(resource, false);
                        }
                        else
                        {
                            AppNavigationService.NavigateTo(resourceVM,
                                new TelnotraSelectionWithHeaderPageViewModel(), false);
                        }
                    }
                    // IsBusy is cleared after the project lookup has only been started;
                    // DispalyTimesheetProjectList has no busy check of its own, so it is not
                    // blocked by this flag.
                    IsBusy = false;
                });
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
                // Covers a throw while starting the load, when the callback will not clear the
                // flag.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the requisition types for the division. With more than one type, bubble counts
        /// are fetched and the type picker opens; otherwise the single type, or null, is stored and
        /// the list page opens.
        /// </summary>
        private void ManageSubmissionList()
        {
            var moduleObjectID = 3;
            // ClientID here is the division just stored by NextPageCommand.
            var submissionReq = new RequisitionSelectionRequest()
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser,
            };

            // Only sowapprovallist asks for SOW types; the other two pages that reach here ask for
            // StaffAugmentation.
            if (this._pageId == "sowapprovallist")
            {
                submissionReq.ReqTypeId = ((int)ReqType.SOW).ToString();
            }
            else
            {
                submissionReq.ReqTypeId = ((int)ReqType.StaffAugmentation).ToString();
            }

            // The request is built before the busy check, so a rejected tap only costs the object
            // allocation.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Runs when the type lookup completes and decides between the picker flow and direct
            // navigation.
            ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(submissionReq, "GetRequisitionTypesRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The reply's types are stored before counting them, so even a single-type
                        // reply replaces the session list.
                        App.UserSession.RequisitionTypes = r.reqTypes;
                        // With two or more types the user must choose, so bubble counts are
                        // fetched for the picker.
                        if (r.reqTypes.Count > 1)
                        {
                            var submissionDivisonRequest = new DivisonRequisitionBubbleCountsRequest()
                            {
                                DivisionID = App.UserSession.CurrentUserInfo.ClientID,
                                RequisitionTypes = r.reqTypes,
                                ObjectID = (int)ObjectType.ReqSubmission,
                                LoggedonUser = App.UserSession.LoggedonUser,
                            };

                            // For the two approval-list pages ObjectID becomes ApproveStaffAug;
                            // submissionsapproval keeps ReqSubmission.
                            if (_pageId == "sowapprovallist" || _pageId == "saapprovallist")
                            {
                                submissionDivisonRequest.ObjectID = (_pageId == "sowapprovallist") ? (int)ObjectType.ApproveStaffAug : (int)ObjectType.ApproveStaffAug;
                            }

                            // moduleObjectID is fixed at 3, so which branch runs depends on the
                            // value of Objects.SARequisition.
                            if (moduleObjectID == (int)ObjectType.ApproveStaffAug)
                            {
                                // When this branch runs, ReqTypeID follows the page: SOW for
                                // sowapprovallist and StaffAugmentation for the others.
                                submissionDivisonRequest.ReqTypeID = (_pageId == "sowapprovallist") ? (int)ReqType.SOW : (int)ReqType.StaffAugmentation;
                            }
                            else
                            {
                                submissionDivisonRequest.ReqTypeID = 0;
                            }
                            // IsSubsequentCall tells the outer finally to leave IsBusy set; the
                            // inner callback clears both flags when the second call completes.
                            IsSubsequentCall = true;

                            // The second call; its callback, not the outer finally, ends the busy
                            // period.
                            ServiceCaller.CallHostService<DivisonRequisitionBubbleCountsRequest, DivisonRequisitionBubbleCountsResponse>(submissionDivisonRequest, "GetDivisonRequisitionBubbleCountsRequest", (res1) =>
                             {
                                 try
                                 {
                                     if (res1.ResultSuccess)
                                     {
                                         // The bubble-count reply's type list replaces the first
                                         // reply's list before it is stored.
                                         r.reqTypes = res1.RequisitionTypes;
                                         // An empty list of types is stored as null.
                                         App.UserSession.RequisitionTypes = r.reqTypes.Count == 0 ? null : r.reqTypes;
                                         // The picker gets the page id so it can route once a type
                                         // is chosen.
                                         AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(_pageId) { IsVisibleGoBackIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                                     }
                                 }
                                 catch (Exception ex)
                                 {
                                     LoggerService.LogException(ex, true);
                                 }
                                 finally
                                 {
                                     // Both flags are cleared whether or not the reply succeeded;
                                     // a failed reply shows no dialog and opens no page.
                                     IsBusy = false;
                                     IsSubsequentCall = false;
                                 }
                             });
                        }
                        else
                        {
                            // With exactly one type, that type is selected; with zero, the
                            // selection is null, and the list page still opens.
                            App.UserSession.SelectedRequisionType = r.reqTypes.Count == 0 ? null : r.reqTypes[0];
                            // Each approval page opens its own list; since the type is already
                            // selected, no picker is shown.
                            switch (this._pageId)
                            {
                                case "submissionsapproval":
                                    AppNavigationService.NavigateTo(new ManageSubmissionPageViewModel(false), false);
                                    break;
                                case "sowapprovallist":
                                    AppNavigationService.NavigateTo(new ApproveSOWRequisitionListPageViewModel(), false);
                                    break;
                                case "saapprovallist":
                                    AppNavigationService.NavigateTo(new ApproveSARequisitionListPageViewModel(), false);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A failed type lookup shows the reply's message and opens no page.
                        DialogService.ShowMessage(r);
                    }

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    // When the second call was started, IsSubsequentCall is still true here, so
                    // IsBusy stays set until that call's callback runs.
                    if (!this.IsSubsequentCall)
                    {
                        IsBusy = false;
                    }
                }
            });
        }

        /// <summary>
        /// Same two-step flow as ManageSubmissionList, but for SOW engagement types. IsForAll is
        /// set when more than one engagement is pending review.
        /// </summary>
        private void NavigateToEngagementListPage()
        {
            // Unlike ManageSubmissionList, the busy check comes before the request is built.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // The type is always SOW here; IsForAll becomes true only with two or more pending
            // engagement reviews, so one pending review gives false.
            var submissionReq = new RequisitionSelectionRequest()
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser,
                ReqTypeId = ((int)ReqType.SOW).ToString(),
                IsForAll = App.UserSession.NumberOfPendingEngagementsReview > 1
            };
            ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(submissionReq, "GetRequisitionTypesRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        App.UserSession.RequisitionTypes = r.reqTypes;
                        if (r.reqTypes.Count > 1)
                        {
                            // ObjectID is ManageEngagement for all three engagement pages, and no
                            // ReqTypeID is set.
                            var submissionDivisonRequest = new DivisonRequisitionBubbleCountsRequest()
                            {
                                DivisionID = App.UserSession.CurrentUserInfo.ClientID,
                                RequisitionTypes = r.reqTypes,
                                ObjectID = (int)ObjectType.ManageEngagement,
                                LoggedonUser = App.UserSession.LoggedonUser,

                            };
                            // Hands the clearing of IsBusy to the inner callback, as in
                            // ManageSubmissionList.
                            IsSubsequentCall = true;
                            ServiceCaller.CallHostService<DivisonRequisitionBubbleCountsRequest, DivisonRequisitionBubbleCountsResponse>(submissionDivisonRequest, "GetDivisonRequisitionBubbleCountsRequest", (res1) =>
                            {
                                try
                                {
                                    if (res1.ResultSuccess)
                                    {
                                        // As in ManageSubmissionList, the count reply's types
                                        // replace the stored list, and an empty list is stored as
                                        // null.
                                        r.reqTypes = res1.RequisitionTypes;
                                        App.UserSession.RequisitionTypes = r.reqTypes.Count == 0 ? null : r.reqTypes;
                                        AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(_pageId) { IsVisibleGoBackIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex, true);
                                }
                                finally
                                {
                                    IsBusy = false;
                                    IsSubsequentCall = false;
                                }
                            });
                        }
                        else
                        {
                            // Zero types select null and one type selects that type before the
                            // engagement page opens.
                            App.UserSession.SelectedRequisionType = r.reqTypes.Count == 0 ? null : r.reqTypes[0];
                            switch (_pageId)
                            {
                                case "viewengagement":
                                    // The last argument selects the documents variant of the
                                    // engagement list.
                                    AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false,0,0,false), false);
                                    break;
                                    case "engagementdocuments":
                                    AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false,0,0,true), false);
                                    break;
                                    // Approval uses its own list page and does not take the
                                    // documents flag.
                                    case "approveengagement":
                                    AppNavigationService.NavigateTo(new ApproveEngagementListPageViewModel(), false);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A failed type lookup shows the reply's message and stops there.
                        DialogService.ShowMessage(r);
                    }

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    // Skipped while the bubble-count call is pending, since its callback clears
                    // IsBusy.
                    if (!this.IsSubsequentCall)
                    {
                        IsBusy = false;
                    }
                }
            });
        }
    }
}
