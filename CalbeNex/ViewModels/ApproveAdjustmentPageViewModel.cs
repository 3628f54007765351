/*
 * Drives a paged list of adjustments waiting for the user's approval, and the flow for approving
 * or declining them. LoadApproveAdjustments builds a request from FilterApproveAdjustmentVM and
 * fetches ten records per page from the host service. Each new record is decorated and added to
 * TempApprovalAdjustments, and that list is then republished as AdjustmentApprovals. Row and bulk
 * choices go through a cached action popup into SelectAdjustmentToPerformAction, which keeps the
 * pending decisions in SelectedAdustmentsForApproval. Applying them sends approvals first and can
 * offer a decline popup afterwards. A successful result sets IsReloadRequired, so closing the
 * result popup reloads the list, and IsBusy keeps loads and most commands from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Page model for the approval list. It relies on base members such as IsBusy, RecordCount,
    /// ItemTreshold, IsFromFilter, IsReloadRequired, IsFromDetail, IsAllSelected and the popup
    /// containers, and it coordinates them through the commands and private helpers below.
    /// </summary>
    public class ApproveAdjustmentPageViewModel : BaseApproveListViewModel
    {
        /// <summary>
        /// The row the action popup is acting on. It is null, or lazily a blank instance, when the
        /// popup was opened for all rows.
        /// </summary>
        private ApproveAdjustmentInfo _selectedApproveAdjustment;
        /// <summary>
        /// Hide flags from the most recent successful list response. They are passed on to the
        /// detail page so it hides the same columns.
        /// </summary>
        private AdjustmentProperties _selectedAdjustmentProperties;
        /// <summary>
        /// The collection the view binds to. It is replaced as a whole after each page loads,
        /// rather than appended to item by item.
        /// </summary>
        private ObservableCollection<ApproveAdjustmentInfo> _adjustmentApprovals;
        /// <summary>
        /// Holds every record loaded so far across pages. Its ApprovalStepID values are checked to
        /// skip duplicates, and it is reset only on a filtered or reload fetch.
        /// </summary>
        private List<ApproveAdjustmentInfo> _tempApprovalAdjustments;
        /// <summary>
        /// Pending decisions, one step per chosen adjustment and keyed by AdjustmentID. This list
        /// is what the approve and decline requests are built from.
        /// </summary>
        private List<AdjustmentApprovalStep> _selectedAdustmentsForApproval;
        /// <summary>
        /// Filter page model whose values feed every request. It is replaced as a whole by
        /// ResetCommand.
        /// </summary>
        private FilterApproveAdjustmentPageViewModel _filterApproveAdjustmentVM;
        private Command _searchCommand; 
        private ICommand _resetCommand;
        private ICommand _applyCommand;
        private IAsyncCommand _applyActionDecisionCommand;
        private ICommand _declineAdjustmentsCommand;
        private ICommand _closeActionPopupCommand;
        private ICommand _openDeclinePopupCommand;
        private ICommand _openActionPopupCommand;
        private ICommand _applyActionCommand;
        private ICommand _detailPageNavigationCommand;
        private ICommand _setDecisionCommand; 
        /// <summary>
        /// Sort direction captured when a filter was last applied. Later page loads reuse it even
        /// if the filter page has since been edited but not applied.
        /// </summary>
        private bool _isSortInAscendingOrder;

        public ApproveAdjustmentInfo SelectedApproveAdjustment
        {
            // Lazily creates an empty instance. Setting null, as OpenActionPopupCommand does,
            // therefore makes the next read return a new blank object rather than null.
            get { return _selectedApproveAdjustment ?? (_selectedApproveAdjustment = new ApproveAdjustmentInfo()); }
            set { SetProperty(ref _selectedApproveAdjustment, value); }
        }

        public AdjustmentProperties SelectedAdjustmentProperties
        {
            get { return _selectedAdjustmentProperties; }
            set { SetProperty(ref _selectedAdjustmentProperties, value); }
        }

        public ObservableCollection<ApproveAdjustmentInfo> AdjustmentApprovals
        {
            get { return _adjustmentApprovals ?? (_adjustmentApprovals = new ObservableCollection<ApproveAdjustmentInfo>()); }
            set { SetProperty(ref _adjustmentApprovals, value); }
        }

        public List<ApproveAdjustmentInfo> TempApprovalAdjustments
        {
            get { return _tempApprovalAdjustments ?? (_tempApprovalAdjustments = new List<ApproveAdjustmentInfo>()); }
            set { SetProperty(ref _tempApprovalAdjustments, value); }
        }

        public List<AdjustmentApprovalStep> SelectedAdustmentsForApproval
        {
            get { return _selectedAdustmentsForApproval ?? (_selectedAdustmentsForApproval = new List<AdjustmentApprovalStep>()); }
            set { SetProperty(ref _selectedAdustmentsForApproval, value); }
        }

        public FilterApproveAdjustmentPageViewModel FilterApproveAdjustmentVM
        {
            get { return _filterApproveAdjustmentVM ?? (_filterApproveAdjustmentVM = new FilterApproveAdjustmentPageViewModel()); }
            set { SetProperty(ref _filterApproveAdjustmentVM, value); }
        }

        //Filter
        public Command SearchCommand
        {
            get
            {
                // Opens the filter page for FilterApproveAdjustmentVM and passes this page model
                // along with it, so ApplyCommand can call GoBack to return here.
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(this, FilterApproveAdjustmentVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
        }

        public ICommand ResetCommand
        {
            get
            {
                // Swaps in a fresh filter model, which clears every criterion. It does not reload
                // the list; that happens only when ApplyCommand runs.
                return _resetCommand ?? (_resetCommand =
                           new Command(obj =>
                           {
                               try
                               {
                                   FilterApproveAdjustmentVM = new FilterApproveAdjustmentPageViewModel();
                               }
                               catch (Exception ex)
                               {
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _resetCommand = value; }
        }

        public ICommand ApplyCommand
        {
            get
            {
                // Applies the filter page. The date and amount ranges are validated first, and an
                // invalid range shows its message and leaves the user on the filter page.
                return _applyCommand ?? (_applyCommand =
                           new Command(obj =>
                           {
                               try
                               {
                                   string errorMessage = string.Empty;
                                   if (ValidateFilterRequest(out errorMessage))
                                   {
                                       // IsFromFilter makes the next load send the filter criteria
                                       // from offset zero and reset the accumulated lists.
                                       IsFromFilter = true;
                                       // Emptying the collection first lets the load get past the
                                       // "everything already loaded" check in
                                       // LoadApproveAdjustments, which needs a non-empty list to
                                       // return early.
                                       AdjustmentApprovals = new ObservableCollection<ApproveAdjustmentInfo>();
                                       LoadApproveAdjustments();
                                       // GoBack runs straight after the request is started. The
                                       // list fills in when the service callback arrives, not
                                       // before navigation.
                                       AppNavigationService.GoBack();
                                   }
                                   else
                                   {
                                       DialogService.InfoDailog(errorMessage);
                                   }

                               }
                               catch (Exception ex)
                               {
                                   IsBusy = false;
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _applyCommand = value; }
        }

        public IAsyncCommand ApplyActionDecisionCommand
        {
            get
            {
                // Runs the approve/decline sequence asynchronously. Any exception it throws is
                // logged by the onException handler instead of reaching the UI.
                return _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new AsyncCommand(
                           StartApproveDeclineProcess,
                            onException: ex =>
                            {
                                LoggerService.LogException(ex);
                            }));
            }
            set { _applyActionDecisionCommand = value; }
        }

        public ICommand DeclineAdjustmentsCommand
        {
            get
            {
                // Sends the declines once reasons are chosen. This command is given to the decline
                // popup, which edits the Note of each DeclineReason built in CallDeclineProcess.
                return _declineAdjustmentsCommand ?? (_declineAdjustmentsCommand =
                           new Command(obj =>
                           {
                               try
                               {
                                   var declineAdjustments =
                                       SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                                   // Matches each reason to its step by adjustment ID, because
                                   // CallDeclineProcess created one reason per decline with PkID
                                   // set to that ID.
                                   foreach (var declineReason in DeclineReasons)
                                   {
                                       foreach (var ajustment in declineAdjustments)
                                       {
                                           if (ajustment.AdjustmentID == declineReason.PkID)
                                           {
                                               ajustment.DeclineReason = declineReason.Note;
                                           }
                                       }
                                   }
                                   // Declines go out with action ID 4. The result popup is shown
                                   // with hasDeclines false and hasApprovals false, so it lists
                                   // the decline steps and offers no further decline button.
                                   CallApproveDeclineServices(declineAdjustments,
                                       4,
                                       result =>
                                       {
                                           IsBusy = false;
                                           CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false,
                                               false);
                                       });
                               }
                               catch (Exception ex)
                               {
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _declineAdjustmentsCommand = value; }
        }

        public ICommand CloseActionPopupCommand
        {
            get
            {
                // Closes every popup and drops all pending decisions, so nothing chosen before is
                // kept for the next round.
                return _closeActionPopupCommand ?? (_closeActionPopupCommand =
                           new Command(obj =>
                           {
                               try
                               {
                                   IsApprovePopupVisible = false;
                                   IsActionPopupVisible = false;
                                   IsVisibleApplyDecision = false;
                                   SelectedAdustmentsForApproval.Clear();
                                   // Materialising the query is what runs the lambda that resets
                                   // each marked row's image to None. The collection it produces
                                   // is discarded.
                                   AdjustmentApprovals.Where(x => x.SelectedActionType != ApprovalActionType.None).Select(c =>
                                   {
                                       c.SelectedImageSource = ApprovalActionType.None;
                                       return c;
                                   }).ToObservableCollection();

                                   // Set by CallApprovePopup when the service reported any
                                   // successes. Setting IsFromFilter forces a fresh first page, so
                                   // the processed items drop out of the list.
                                   if (IsReloadRequired)
                                   {
                                       IsFromFilter = true;
                                       LoadApproveAdjustments();
                                   }
                                   // Empties the popover host so the result or decline popup is
                                   // removed.
                                   ApprovePopOverConentview.Content = new ContentView();
                               }
                               catch (Exception ex)
                               {
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _closeActionPopupCommand = value; }
        }

        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                // Moves from the approval results popup to the decline reasons popup. The approval
                // popup exposes this command only when declines were also pending.
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand =
                           new Command(obj =>
                           {
                               try
                               {
                                   CallDeclineProcess();
                               }
                               catch (Exception ex)
                               {
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _openDeclinePopupCommand = value; }
        }

        public ICommand OpenActionPopupCommand
        {
            get
            {
                // Opens the action popup in "all rows" mode. Clearing the selected row makes
                // SelectAdjustmentToPerformAction apply the chosen action to every loaded item.
                return _openActionPopupCommand ?? (_openActionPopupCommand =
                           new Command(obj =>
                           {
                               try
                               {
                                   IsAllSelected = true;
                                   SelectedApproveAdjustment = null;
                                   IsActionPopupVisible = true;
                                   ShowActionPopup();
                               }
                               catch (Exception ex)
                               {
                                    LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _openActionPopupCommand = value; }
        }

        public ICommand ApplyActionCommand
        {
            get
            {
                // Receives the action type picked in the action popup. The popup is hidden before
                // the selection is recorded.
                return _applyActionCommand ?? (_applyActionCommand =
                           new Command<ApprovalActionType>(
                           (ApprovalActionType selectedActionType) =>
                           {
                               try
                               {
                                   IsActionPopupVisible = false;
                                   SelectAdjustmentToPerformAction(selectedActionType);
                               }
                               catch (Exception ex)
                               {
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _applyActionCommand = value; }
        }

        public ICommand DetailPageNavigationCommand
        {
            get
            {
                // Copies the list row into the shape the detail page expects.
                return _detailPageNavigationCommand ?? (_detailPageNavigationCommand =
                           new Command<ApproveAdjustmentInfo>(
                           (ApproveAdjustmentInfo selectedAdjustment) =>
                           {
                               try
                               {
                                   var selectedApprovalInfo = new AdjustmentInfo
                                   {
                                       AdjustmentID = selectedAdjustment.AdjustmentID,
                                       DocumentType = selectedAdjustment.DocumentType,
                                       DocumentID = selectedAdjustment.DocumentID,
                                       ClientID = selectedAdjustment.ClientID,
                                       ClientName = selectedAdjustment.ClientName,
                                       ProjectName = selectedAdjustment.ProjectName,
                                       EngagementID = selectedAdjustment.EngagementID,
                                       AdjustmentCustomerAmount = selectedAdjustment.AdjustmentCustomerAmount,
                                       SupplierName = selectedAdjustment.SupplierName,
                                       ApprovalStepID = selectedAdjustment.ApprovalStepID
                                   };

                                   // Detail access needs both a document type and a positive
                                   // document ID. For example, type "T" with ID 0 opens the page
                                   // without detail access.
                                   var isAdjustmentDetailAccess = !string.IsNullOrEmpty(selectedAdjustment.DocumentType) && selectedAdjustment.DocumentID > 0;
                                   AppNavigationService.NavigateTo(new AdjustmentDetailPageViewModel(selectedApprovalInfo, false, isAdjustmentDetailAccess, SelectedAdjustmentProperties));
                               }
                               catch (Exception ex)
                               {
                                   LoggerService.LogException(ex);
                               }
                           },
                               _ => !IsBusy));
            }
            set { _detailPageNavigationCommand = value; }
        }

        public ICommand SetDecisionCommand
        {
            get
            {
                // Per-row entry point. It records which row is being decided and shows the action
                // popup in single-row mode.
                return _setDecisionCommand ?? (_setDecisionCommand =
                           new Command<ApproveAdjustmentInfo>(
                           (ApproveAdjustmentInfo selectedAdjustment) =>
                           {
                               IsAllSelected = false;
                               SelectedApproveAdjustment = selectedAdjustment;
                               IsActionPopupVisible = true;
                               ShowActionPopup();
                           }));
            }
            set { _setDecisionCommand = value; }
        }

        /// <summary>
        /// Sets the header, wires the load-more command and starts the first page load straight
        /// away.
        /// </summary>
        public ApproveAdjustmentPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_Adjustments");

                // Fired when scrolling nears the end. It loads the next page with isFromLoadMore
                // true, which leaves ItemTreshold unchanged.
                ItemTresholdReachedCommand = new Command(
                    obj =>
                    {
                        LoadApproveAdjustments(true);
                    },
                    _ => !IsBusy);
                LoadApproveAdjustments();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Loads one page of ten records, or a fresh first page when a filter is applied or a
        /// reload is needed. Results are decorated, deduplicated by ApprovalStepID into
        /// TempApprovalAdjustments and republished. IsBusy stays set from the start until the
        /// service callback's finally block, or until one of the early exits releases it.
        /// </summary>
        public void LoadApproveAdjustments(bool isFromLoadMore = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Everything has been loaded and no reload is pending. ItemTreshold is set to -1 so no
            // further pages are asked for. For example, 25 loaded with RecordCount 25 ends here.
            if (AdjustmentApprovals.Any() && AdjustmentApprovals.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // A fetch happens when the list is empty, partly loaded, or a filter was just applied.
            // In any other case IsBusy is released and no request is sent.
            if (AdjustmentApprovals.Count <= 0 || AdjustmentApprovals.Count < RecordCount || IsFromFilter)
            {
                // A first or filtered load sets ItemTreshold back to 1 so paging can resume after
                // an earlier -1.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // PageSize is fixed at 10. A filtered fetch stores the filter's sort direction in
                // _isSortInAscendingOrder, and paging fetches reuse the stored value so later
                // pages keep the same order.
                var request = new FilterAdjustmentsForApprovalRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    PageSize = 10,
                    IsSortInAscendingOrder = IsFromFilter ? (_isSortInAscendingOrder = FilterApproveAdjustmentVM.IsSortInAscendingOrder) : _isSortInAscendingOrder,
                    SortColumnName = FilterApproveAdjustmentVM.SortColumnName,
                };

                // A filtered or reload fetch starts over: pending decisions are cleared, both
                // lists are reset and the flags are consumed. Offset stays at its default, so the
                // first page comes back.
                if (IsFromFilter)
                {
                    SelectedAdustmentsForApproval.Clear();
                    // FilterClientID is only sent on a filtered fetch, and only when a division is
                    // both named and selected. Otherwise it is 0.
                    request.FilterClientID = !string.IsNullOrEmpty(FilterApproveAdjustmentVM.Division) && FilterApproveAdjustmentVM.SelectedDivision != null ? Convert.ToInt32(FilterApproveAdjustmentVM.SelectedDivision.Value) : 0;

                    AdjustmentApprovals = new ObservableCollection<ApproveAdjustmentInfo>();
                    TempApprovalAdjustments = new List<ApproveAdjustmentInfo>();
                    IsFromFilter = false;
                    IsReloadRequired = false;
                }
                else
                {
                    // Paging continues from what is already shown. For example, with 20 loaded out
                    // of a RecordCount of 25, Offset 20 asks for items 21 to 25.
                    request.Offset = AdjustmentApprovals.Count;
                }

                // The placeholder division text counts as no choice. In that case the request
                // falls back to the current user's ClientID.
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.Division) && FilterApproveAdjustmentVM.Division != CultureUtility.GetResxNameByValue("SelectWithDots"))
                {
                    request.ClientID = Convert.ToInt32(FilterApproveAdjustmentVM.SelectedDivision.Value);
                }
                else
                {
                    request.ClientID = UserSession.CurrentUserInfo.ClientID;
                }

                // Each criterion below is set only when its filter field is non-empty, so blank
                // fields leave the request's defaults untouched. Numeric and date fields are
                // converted from their text here.
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.SelectedSupplierName))
                {
                    request.SupplierName = FilterApproveAdjustmentVM.SelectedSupplierName;
                }

                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.AdjustmentID))
                {
                    request.AdjustmentID = Convert.ToInt32(FilterApproveAdjustmentVM.AdjustmentID);
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.SelectedType))
                {
                    request.AdjustmentType = FilterApproveAdjustmentVM.SelectedType;
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.EngagementName))
                {
                    request.ProjectEngagementName = FilterApproveAdjustmentVM.EngagementName;
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.EngagementID))
                {
                    request.EngagementID = Convert.ToInt32(FilterApproveAdjustmentVM.EngagementID);
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.ProjectName))
                {
                    request.ProjectName = FilterApproveAdjustmentVM.ProjectName;
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.ProjectVersion))
                {
                    request.ProjectVersion = FilterApproveAdjustmentVM.ProjectVersion;
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.ResourceCode))
                {
                    request.ResourceCode = FilterApproveAdjustmentVM.ResourceCode;
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MinSubmittedDate))
                {
                    request.MinSubmittedDate = Convert.ToDateTime(FilterApproveAdjustmentVM.MinSubmittedDate);
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MaxSubmittedDate))
                {
                    request.MaxSubmittedDate = Convert.ToDateTime(FilterApproveAdjustmentVM.MaxSubmittedDate);
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MinPayAmount))
                {
                    request.MinAdjustmentPayAmount = Convert.ToDecimal(FilterApproveAdjustmentVM.MinPayAmount);
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MaxPayAmount))
                {
                    request.MaxAdjustmentPayAmount = Convert.ToDecimal(FilterApproveAdjustmentVM.MaxPayAmount);
                }
                // Customer amount bounds are passed as the raw text from the filter page, while
                // pay amount bounds are converted to decimal above.
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MinCustomerAmount))
                {
                    request.MinAdjustmentCustomerAmount = FilterApproveAdjustmentVM.MinCustomerAmount;
                }
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MaxCustomerAmount))
                {
                    request.MaxAdjustmentCustomerAmount = FilterApproveAdjustmentVM.MaxCustomerAmount;
                }
                if (FilterApproveAdjustmentVM.SelectedBusinessUnit != null)
                {
                    request.OrgLevelID = FilterApproveAdjustmentVM.SelectedBusinessUnit.OrgLevelChildID;
                }

                // The callback updates all state. IsBusy is cleared in its finally block whether
                // the response succeeds, fails or throws.
                ServiceCaller.CallHostService<FilterAdjustmentsForApprovalRequest, FilterAdjustmentsForApprovalResponse>(request,
                    "FilterAdjustmentsForApprovalRequest",
                    (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The total count drives both the "no records" message and the
                                // early-exit check at the top of this method.
                                RecordCount = response.RecordCount;
                                IsVisibleNoRecords = RecordCount == 0;

                                // An empty page stops further paging, and the list already shown
                                // is left as it is.
                                if (!response.AdjustmentInfo.Any())
                                {
                                    ItemTreshold = -1;
                                    return;
                                }

                                foreach (var adjustment in response.AdjustmentInfo)
                                {
                                    // Records whose ApprovalStepID has already been loaded are
                                    // skipped, so a page that overlaps an earlier one adds no
                                    // duplicates.
                                    if (!TempApprovalAdjustments.Any(p => p.ApprovalStepID == adjustment.ApprovalStepID))
                                    {
                                        // Detail access defaults to true and is replaced by a
                                        // permission check for types T, E and I. Any other
                                        // document type keeps true and gets no original document
                                        // text.
                                        adjustment.IsDisplayDetail = true;
                                        switch (adjustment.DocumentType)
                                        {
                                            case "T":
                                                adjustment.OriginalDocumentText = "Timesheet (" + adjustment.DocumentID + ")";
                                                adjustment.IsTimesheetDateDisplay = true;
                                                // Detail is shown for timesheets when the first
                                                // permission check passes or the user lacks the
                                                // second one.
                                                adjustment.IsDisplayDetail = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcerates", adjustment.RequisitionTypeID, 9, false) || !PermissionCheck.HasPermission(adjustment.RequisitionTypeID, 9);
                                                break;
                                            case "E":
                                                adjustment.OriginalDocumentText = "Expense Report (" + adjustment.DocumentID + ")";
                                                adjustment.IsTimesheetDateDisplay = true;
                                                adjustment.IsDisplayDetail = PermissionCheck.HasPermission(adjustment.RequisitionTypeID, 2);
                                                break;
                                            case "I":
                                                adjustment.OriginalDocumentText = "Service Invoice (" + adjustment.DocumentID + ")";
                                                adjustment.IsTimesheetDateDisplay = true;
                                                // Service invoices with an empty resource name show
                                                // the supplier name in its place.
                                                adjustment.ResourceName = adjustment.ResourceName == string.Empty ? adjustment.SupplierName : adjustment.ResourceName;
                                                adjustment.IsDisplayDetail = PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictserviceinvoice", adjustment.RequisitionTypeID, 1, false);
                                                break;
                                        }
                                        // The sick time balance is shown only when tracking is on
                                        // and the first custom field exists and is visible to the
                                        // manager.
                                        if (adjustment.SickTimeAccrualTracking &&
                                            adjustment.SickTimeCustomizedFieldsCollection.Count > 0 &&
                                            adjustment.SickTimeCustomizedFieldsCollection[0].VisibleToManager)
                                        {
                                            var sickTimeField = adjustment.SickTimeCustomizedFieldsCollection[0];
                                            adjustment.SicktimebalanceLabel = sickTimeField.Caption + ": ";
                                            adjustment.IsSicktimebalanceVisible = sickTimeField.VisibleToManager;
                                            // The unit is chosen from the value. For example,
                                            // "2.5" becomes "2.5 (Hours)", while "1", "0.5" or a
                                            // negative value takes the singular "Hour" text.
                                            adjustment.SicktimebalanceValue = Convert.ToDouble(sickTimeField.DefaultValue) > 1 ? sickTimeField.DefaultValue + " (" + CultureUtility.GetResxNameByValue("Hours") + ")" : sickTimeField.DefaultValue + " (" + CultureUtility.GetResxNameByValue("Hour") + ")";
                                        }
                                        TempApprovalAdjustments.Add(adjustment);
                                    }
                                }
                                // The whole accumulated list is republished, replacing the bound
                                // collection, rather than only this page's new items.
                                AdjustmentApprovals = TempApprovalAdjustments.ToObservableCollection();
                                SelectedAdjustmentProperties = new AdjustmentProperties
                                {
                                    HideResource = response.HideResource,
                                    HideProject = response.HideProject,
                                    HideEngagement = response.HideEngagement,
                                    HideProjectEngagement = response.HideProjectEngagement,
                                    HideSupplier = response.HideSupplier,
                                    HideServiceProvider = response.HideServiceProvider,
                                    HideSupplierServiceProvider = response.HideSupplierServiceProvider
                                };
                                IsFromFilter = false;
                                // A load started after returning from the detail flow navigates
                                // back once the data is in. The flag is then cleared either way.
                                if (IsFromDetail)
                                {
                                    AppNavigationService.GoBack();
                                }
                                IsFromDetail = false;
                            }
                            else
                            {
                                // A failed response is reported to the user. RecordCount and the
                                // list stay as they were.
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
                // The list already holds every record and no filter is pending, so no request is
                // sent.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks the three min/max ranges on the filter page. A range is checked only when both
        /// ends are filled in; the date range is validated with the flag true, and both amount
        /// ranges with false. The first failing range sets errorMessage and returns false. An
        /// exception is logged, and the method still returns true.
        /// </summary>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            bool isValidateDate = true;
            errorMessage = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MinSubmittedDate) && !string.IsNullOrEmpty(FilterApproveAdjustmentVM.MaxSubmittedDate))
                {
                    if (!EntryTextValidation.ValidateMaxMin(FilterApproveAdjustmentVM.MinSubmittedDate, FilterApproveAdjustmentVM.MaxSubmittedDate, true, out errorMessage))
                    {
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MinPayAmount) && !string.IsNullOrEmpty(FilterApproveAdjustmentVM.MaxPayAmount))
                {
                    if (!EntryTextValidation.ValidateMaxMin(FilterApproveAdjustmentVM.MinPayAmount, FilterApproveAdjustmentVM.MaxPayAmount, false, out errorMessage))
                    {
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(FilterApproveAdjustmentVM.MinCustomerAmount) && !string.IsNullOrEmpty(FilterApproveAdjustmentVM.MaxCustomerAmount))
                {
                    if (!EntryTextValidation.ValidateMaxMin(FilterApproveAdjustmentVM.MinCustomerAmount, FilterApproveAdjustmentVM.MaxCustomerAmount, false, out errorMessage))
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

            return isValidateDate;
        }

        /// <summary>
        /// Records the action picked in the popup, for either the selected row or every loaded row,
        /// and keeps SelectedAdustmentsForApproval in step with the row images. None removes a
        /// row's decision. The apply button is shown only while any decision remains.
        /// </summary>
        private void SelectAdjustmentToPerformAction(ApprovalActionType actionType)
        {
            try
            {
                if (!IsAllSelected)
                {
                    ///Update the Selected Timesheet
                    AdjustmentApprovals.Where(x => x.AdjustmentID == SelectedApproveAdjustment.AdjustmentID).Select(c =>
                    {
                        c.SelectedImageSource = actionType;
                        return c;
                    }).ToObservableCollection();

                    ///AdjustmentApprovalStep in list for Approve or Decline
                    var adjustmentStep = SelectedAdustmentsForApproval.Where(x => x.AdjustmentID == SelectedApproveAdjustment.AdjustmentID).FirstOrDefault();

                    if (actionType != ApprovalActionType.None)
                    {
                        // A row gets at most one step. Choosing again changes the existing step's
                        // action instead of adding a second one.
                        if (adjustmentStep == null)
                        {
                            // The title is what the decline and result popups show. Service
                            // invoices use the supplier name, for example "Supplier .. 57"; other
                            // types use the resource name.
                            SelectedAdustmentsForApproval.Add(new AdjustmentApprovalStep
                            {
                                ApprovalStepID = SelectedApproveAdjustment.ApprovalStepID,
                                AdjustmentID = SelectedApproveAdjustment.AdjustmentID,
                                DeclineReason = string.Empty,
                                SelectedActionType = actionType,
                                DisplayDeclineTitle = SelectedApproveAdjustment.DocumentType == "I" ? SelectedApproveAdjustment.SupplierName + " .. " + SelectedApproveAdjustment.AdjustmentID : SelectedApproveAdjustment.ResourceName + " .. " + SelectedApproveAdjustment.AdjustmentID
                            });
                        }
                        else
                        {
                            adjustmentStep.SelectedActionType = actionType;
                        }
                    }
                    else
                    {
                        // None removes any existing step, so the row takes no part in the next
                        // apply.
                        if (adjustmentStep != null)
                        {
                            SelectedAdustmentsForApproval.Remove(adjustmentStep);
                        }
                        adjustmentStep = null;
                    }

                }
                else
                {
                    // Bulk mode covers only the rows loaded so far, not every record counted by
                    // the service. The images are updated the same way as above.
                    AdjustmentApprovals.Select(c =>
                    {
                        c.SelectedImageSource = actionType;
                        return c;
                    }).ToObservableCollection();

                    // Bulk mode rebuilds the whole list, so earlier per-row choices are replaced.
                    // Choosing None leaves it empty.
                    SelectedAdustmentsForApproval.Clear();

                    if (actionType != ApprovalActionType.None)
                    {
                        foreach (var adjustment in AdjustmentApprovals) 
                        {
                            SelectedAdustmentsForApproval.Add(new AdjustmentApprovalStep
                            {
                                ApprovalStepID = adjustment.ApprovalStepID,
                                AdjustmentID = adjustment.AdjustmentID,
                                DeclineReason = string.Empty,
                                SelectedActionType = actionType,
                                DisplayDeclineTitle = adjustment.DocumentType == "I" ? adjustment.SupplierName + " .. " + adjustment.AdjustmentID : adjustment.ResourceName + " .. " + adjustment.AdjustmentID
                            });
                        }
                    }
                    // Bulk mode lasts for one choice only. Later selections fall back to
                    // single-row mode unless the popup is opened again through
                    // OpenActionPopupCommand.
                    IsAllSelected = false;
                }

                IsVisibleApplyDecision = SelectedAdustmentsForApproval.Any();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the action selection popup once and caches it in ActionSelectionPopupContent.
        /// Later calls reuse it, and its IsAllSelected binding shows which mode is in force.
        /// </summary>
        private void ShowActionPopup()
        {
            if (ActionSelectionPopupContent == null)
            {
                TelnotraActionSelectionPopup telnotraSelectionPopupPopup = new TelnotraActionSelectionPopup(false, true);
                // Binds the popup's IsAllSelected to this page model's property by name, so its
                // appearance follows the single-row or bulk mode.
                telnotraSelectionPopupPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding(nameof(IsAllSelected)));
                telnotraSelectionPopupPopup.ApplyActionCommand = ApplyActionCommand;
                ActionSelectionPopupContent = new ContentView
                {
                    Content = telnotraSelectionPopupPopup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
        }

        /// <summary>
        /// Entry point for ApplyActionDecisionCommand, which does nothing when no decisions are
        /// pending. If any approval is pending, the sick time check runs first through
        /// PerformApprovals; otherwise only declines are pending and PerformApprovesAndDeclines
        /// opens the decline popup.
        /// </summary>
        private async Task StartApproveDeclineProcess()
        {
            IsAllSelected = false;
            if (SelectedAdustmentsForApproval != null && SelectedAdustmentsForApproval.Any())
            {
                IsFromDetail = false;
                // One approval is enough to take this branch, even when declines are also pending,
                // so any pending decline is handled after the approvals.
                if (SelectedAdustmentsForApproval.Any(item => item.SelectedActionType == ApprovalActionType.Approve))
                {
                    await PerformApprovals();
                }
                else
                {
                    PerformApprovesAndDeclines();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation on each selected adjustment whose single sick time field holds a
        /// negative balance. Answering Cancel drops that adjustment from the selection. Whatever is
        /// still selected is then sent on by CallApproveDeclienMethod.
        /// </summary>
        private async Task PerformApprovals()
        {
            ///Process only when Approvals are in the list.
            if (SelectedAdustmentsForApproval.Any())
            {
                ///Get Approve Adjustments List.
                var approveAdjustments = AdjustmentApprovals.Where(p => SelectedAdustmentsForApproval.Any(q => q.AdjustmentID == p.AdjustmentID)).
                                            Where(p => p.SickTimeCustomizedFieldsCollection != null &&
                                            p.SickTimeCustomizedFieldsCollection.Count == 1 &&
                                            p.SickTimeCustomizedFieldsCollection.FirstOrDefault() != null &&
                                            Convert.ToDouble(p.SickTimeCustomizedFieldsCollection.FirstOrDefault().DefaultValue) < 0);

                /// Validation to call, Sick Time adjustments which have negative values.
                if (approveAdjustments != null && approveAdjustments.Any())
                {
                    // Prompts come one at a time, because each dialog is awaited before the next
                    // message is built.
                    foreach (var sickTimeAdjustment in approveAdjustments)
                    {
                        ///Popup message to Stake holder
                        string message = CultureUtility.GetResxNameByValue("validation_adjustment1") + Environment.NewLine +
                                         sickTimeAdjustment.ResourceName + "\n" +
                                         "(" + CultureUtility.GetResxNameByValue("Adjustment_ID") + ":" + sickTimeAdjustment.AdjustmentID + ")\n" +
                                         CultureUtility.GetResxNameByValue("Validation_AccrualBalance") + " " +
                                         sickTimeAdjustment.SickTimeCustomizedFieldsCollection.FirstOrDefault().DefaultValue + CultureUtility.GetResxNameByValue("Hours") + "\n\n" +
                                         CultureUtility.GetResxNameByValue("Continue_with_approval") + CultureUtility.GetResxNameByValue("For_This") + CultureUtility.GetResxNameByValue("Adjustment_que");
                        ///Confirmation popup.
                        await DialogService.ConfirmDailog(message,
                        CultureUtility.GetResxNameByValue("Alert"),
                        CultureUtility.GetResxNameByValue("Btn_OK"),
                        CultureUtility.GetResxNameByValue("Btn_CANCEL"),
                        re =>
                        {
                            // The step is removed from the selection when the dialog is
                            // cancelled.
                            if (!re)
                            {
                                ///remove selected adjustment from approve.
                                var removeAdj = SelectedAdustmentsForApproval.Where(p => p.AdjustmentID == sickTimeAdjustment.AdjustmentID).FirstOrDefault();

                                if (removeAdj != null)
                                {
                                    SelectedAdustmentsForApproval.Remove(removeAdj);
                                }
                            }
                        });
                    }
                }
                // Runs after every prompt is answered, using whatever remains selected. If nothing
                // remains, no service call is made.
                CallApproveDeclienMethod();
            }
        }

        /// <summary>
        /// Sends the pending decisions when no extra confirmation is needed. Approvals go out with
        /// action ID 3; when only declines are pending, the decline reasons popup opens without any
        /// service call.
        /// </summary>
        private void PerformApprovesAndDeclines()
        {
            if (SelectedAdustmentsForApproval != null && SelectedAdustmentsForApproval.Any())
            {
                var approves = SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                var declines = SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                // With both kinds pending, only the approvals are sent here. The result popup is
                // given hasDeclines true, so it offers a button that leads on to the decline
                // popup.
                if (approves != null && approves.Any() && declines != null && declines.Any())
                {
                    CallApproveDeclineServices(approves,
                                   3,
                               result =>
                               {
                                   IsBusy = false;
                                   CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"),
                                       true);
                               });
                }
                else if (approves != null && approves.Count > 0)
                {
                    CallApproveDeclineServices(approves,
                                    3,
                                result =>
                                {
                                    IsBusy = false;
                                    CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false);
                                });
                }
                else if (declines != null && declines.Any())
                {
                    // No request is sent for declines until reasons are chosen, so the busy flag
                    // is released before the popup opens.
                    IsBusy = false;
                    CallDeclineProcess();
                }
            }
        }

        /// <summary>
        /// Same routing as PerformApprovesAndDeclines, but it runs after the sick time prompts, so
        /// it sees only the steps the user kept. It also sets IsBusy itself before routing.
        /// </summary>
        private void CallApproveDeclienMethod()
        {
            try
            {
                if (SelectedAdustmentsForApproval != null && SelectedAdustmentsForApproval.Any())
                {
                    IsBusy = true;
                    var approves = SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                    var declines = SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                    if (approves != null && approves.Any() && declines != null && declines.Any())
                    {
                        CallApproveDeclineServices(approves,
                                       3,
                                   result =>
                                   {
                                       IsBusy = false;
                                       CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"),
                                           true);
                                   });
                    }
                    else if (approves != null && approves.Any())
                    {
                        CallApproveDeclineServices(approves,
                                        3,
                                    result =>
                                    {
                                        IsBusy = false;
                                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false);
                                    });
                    }
                    else if (declines != null && declines.Any())
                    {
                        IsBusy = false;
                        CallDeclineProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Sends one approve-or-decline request for the given steps. ActionID is first set on each
        /// step, so the shared step objects keep that value. The callback receives the service's
        /// success IDs, or an empty string when the call fails.
        /// </summary>
        private void CallApproveDeclineServices(List<AdjustmentApprovalStep> approveDeclines, int actionTypeID, Action<string> callback)
        {
            IsBusy = true;
            // The lambda changes the existing step objects in place. The new list holds the same
            // instances, so the change also shows in SelectedAdustmentsForApproval.
            approveDeclines = approveDeclines.Select(p =>
            {
                p.ActionID = actionTypeID;
                return p;
            }).ToList();
            var request = new ApproveOrDeclineAdjustmentRequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                AdjustmentApprovals = approveDeclines
            };
            ServiceCaller.CallHostService<ApproveOrDeclineAdjustmentRequest, ApproveOrDeclineAdjustmentResponse>(request,
                "ApproveOrDeclineAdjustmentRequest",
                (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            callback(r.SuccessIDs);
                        }
                        else
                        {
                            // An empty string tells CallApprovePopup that nothing succeeded, so
                            // every row there is shown as failed and no reload is flagged.
                            callback(string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Clears the busy flag even if the callback throws.
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Shows the result popup for one kind of decision. Steps of the kind named by hasApprovals
        /// are listed, each marked successful when its ID appears in the comma-separated result.
        /// hasDeclines adds a button that opens the decline popup.
        /// </summary>
        private void CallApprovePopup(string resultSuccessIDs, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            var successAdjustmenstIDs = new List<string>();
            if (!string.IsNullOrEmpty(resultSuccessIDs))
            {
                // Any success changes the server-side list, so the next close reloads the list
                // from the first page.
                IsReloadRequired = true;
                successAdjustmenstIDs = resultSuccessIDs.Split(',').ToList();
            }
            // hasApprovals picks which pending steps are reported. Declines reach here only from
            // DeclineAdjustmentsCommand, which passes false.
            var approveDeclineSteps = SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == (hasApprovals ? ApprovalActionType.Approve : ApprovalActionType.Decline)).ToList();

            var telnotraApprovalPopup = new TelnotraApprovalPopup(hasDeclines, false) { HeaderCaption = title };
            if (hasDeclines)
            {
                telnotraApprovalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            telnotraApprovalPopup.CloseActionPopupCommand = CloseActionPopupCommand;

            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = telnotraApprovalPopup;
            List<MessageApprove> messageApproves = new List<MessageApprove>();
            foreach (var item in approveDeclineSteps)
            {
                // Every entry starts as failed. Commas in the title are shown as " .. " to match
                // the separator used when titles are built.
                MessageApprove messageApprove = new MessageApprove { PkID = item.AdjustmentID.ToString(), Title = item.DisplayDeclineTitle.Replace(",", " .. "), IsSuccess = false };

                if (!string.IsNullOrEmpty(resultSuccessIDs))
                {
                    foreach (var ids in successAdjustmenstIDs)
                    {
                        // Entries are trimmed before comparing. For example, "101, 102" marks
                        // adjustments 101 and 102 as successful.
                        if (ids.Trim() == Convert.ToString(item.AdjustmentID))
                        {
                            messageApprove.IsSuccess = true;
                        }
                    }
                }
                messageApproves.Add(messageApprove);
            }
            telnotraApprovalPopup.SuccessMessages = messageApproves;
        }

        /// <summary>
        /// Builds one DeclineReason per pending decline, keyed by AdjustmentID and starting with
        /// the "select reason" text. It then shows the decline popup wired to
        /// DeclineAdjustmentsCommand and CloseActionPopupCommand.
        /// </summary>
        private void CallDeclineProcess()
        {
            try
            {
                var declines = SelectedAdustmentsForApproval.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                if (declines.Any())
                {
                    // A new collection is created each time, so reasons from an earlier decline
                    // round are never reused.
                    DeclineReasons = new ObservableCollection<DeclineReason>();
                    foreach (var item in declines)
                    {
                        DeclineReasons.Add(new DeclineReason
                        {
                            PkID = item.AdjustmentID,
                            Title = item.DisplayDeclineTitle,
                            ReasonText = CultureUtility.GetResxNameByValue("Select_Reason")
                        });
                    }
                    // The decline popup goes into the same popover host as the result popup,
                    // replacing whatever it was showing.
                    IsApprovePopupVisible = true;
                    var telnotraDeclinePopup = new TelnotraDeclinePopup(false)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineProccessCommand = DeclineAdjustmentsCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };
                    ApprovePopOverConentview.Content = telnotraDeclinePopup;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
