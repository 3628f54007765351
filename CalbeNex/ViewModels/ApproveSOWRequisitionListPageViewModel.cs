/*
 * Loads a paged, filterable list of SOW requisitions from the approval filter request and lets the
 * user approve or decline them, one row at a time or all at once. LoadApproveSOWRequisition
 * fetches pages of ten and merges them by ReqID into TempSOWReqApprovalList, then republishes
 * SOWRequisitionsApprovalList; every request parameter comes from FilterSOWReqViewModel. Choices
 * made in the action popup collect in SelectedSOWReqForApprovals. PerformApprovesAndDeclines
 * submits approvals first, while declines go through GetDeclineReason, the decline popup, the
 * reason selection page and DeclineProcessCommand before CallApproveDeclineServices sends them.
 * The shared flags IsBusy, IsFromFilter, IsReloadRequired and IsAllSelected gate the commands and
 * decide when the list is reloaded from offset zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ApproveSOWRequisitionListPageViewModel : BaseApproveListViewModel
    {
        /// <summary>
        /// The visible list. Each loaded page rebuilds it from TempSOWReqApprovalList rather than
        /// adding rows to it, and a filter reload replaces it with an empty collection.
        /// </summary>
        private ObservableCollection<RequisitionInfo> _sowRequisitionsApprovalList;
        /// <summary>
        /// Pending decisions, holding at most one entry per requisition ID. Choosing None removes
        /// an entry, so Any() on this collection decides whether the apply-decision button is
        /// shown.
        /// </summary>
        private ObservableCollection<ApproveOrDeclineSOWRequisition> _selectedSOWReqForApprovals;
        /// <summary>
        /// Accumulates every requisition fetched since the last filter reload, deduplicated by
        /// ReqID. It is the source that each page merge copies into the visible list.
        /// </summary>
        private List<RequisitionInfo> _tempsowReqApprovalList;
        /// <summary>
        /// The row that single-row actions and detail navigation act on. Bulk actions set it to
        /// null, after which the getter hands back a fresh, empty RequisitionInfo.
        /// </summary>
        private RequisitionInfo _selectedSOWRequisition;
        /// <summary>
        /// Filter criteria read by every list request. The same instance is handed to the filter
        /// page, so values typed there reach LoadApproveSOWRequisition directly.
        /// </summary>
        private FilterSOWRequisitionPageViewModel _filterSOWReqViewModel;
        /// <summary>
        /// The decline-reason row the user last tapped. SelectedItemCommand writes the chosen
        /// reason into this object.
        /// </summary>
        private DeclineReason _selectedDeclineItem;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;
        private ICommand _detailPageNavigationCommand;
        private ICommand _applyActionDecisionCommand;
        private ICommand _openActionPopupCommand;
        private ICommand _applyActionCommand;
        private ICommand _setDecisionCommand;
        private ICommand _openDeclinePopupCommand;
        private ICommand _closeActionPopupCommand;
        private ICommand _declineProcessCommand;
        private Command<object> _declineReasonTappedCommand;
        private ICommand _selectedItemCommand;

        public ApproveSOWRequisitionListPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_SOW_Requisitions");
                // The first page is requested as soon as the view model is built.
                LoadApproveSOWRequisition();
                // Infinite-scroll hook that asks for the next page. Its can-execute check blocks
                // it while a request is in flight, and LoadApproveSOWRequisition also returns
                // early when busy.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadApproveSOWRequisition(true);
                }, _ => !IsBusy);
            }
            catch (Exception ex)
            {
                // A failure during construction is logged and shown to the user as a dialog alert.
                LoggerService.LogException(ex, showDialogAlert: true);
            }
        }

        public ObservableCollection<RequisitionInfo> SOWRequisitionsApprovalList
        {
            // Created lazily so that bindings and the LINQ calls below never see a null
            // collection.
            get => _sowRequisitionsApprovalList ?? (_sowRequisitionsApprovalList = new ObservableCollection<RequisitionInfo>());
            set => SetProperty(ref _sowRequisitionsApprovalList, value);
        }

        public ObservableCollection<ApproveOrDeclineSOWRequisition> SelectedSOWReqForApprovals
        {
            get => _selectedSOWReqForApprovals ?? (_selectedSOWReqForApprovals = new ObservableCollection<ApproveOrDeclineSOWRequisition>());
            set => SetProperty(ref _selectedSOWReqForApprovals, value);
        }

        public List<RequisitionInfo> TempSOWReqApprovalList
        {
            get => _tempsowReqApprovalList ?? (_tempsowReqApprovalList = new List<RequisitionInfo>());
            set => SetProperty(ref _tempsowReqApprovalList, value);
        }

        public RequisitionInfo SelectedSOWRequisition
        {
            // Because of the lazy getter, reading this property after OpenActionPopupCommand
            // assigns null yields an empty RequisitionInfo, not null.
            get => _selectedSOWRequisition ?? (_selectedSOWRequisition = new RequisitionInfo());
            set => SetProperty(ref _selectedSOWRequisition, value);
        }

        public FilterSOWRequisitionPageViewModel FilterSOWReqViewModel
        {
            // Starts with a null field list. ResetCommand later rebuilds it around the list that
            // LoadApproveSOWRequisition has filled.
            get => _filterSOWReqViewModel ?? (_filterSOWReqViewModel = new FilterSOWRequisitionPageViewModel(null));
            // A null assignment is ignored, so the filter view model and its FilterWelnevikFieldList
            // are kept.
            set { if (value != null) { SetProperty(ref _filterSOWReqViewModel, value); } }
        }

        public DeclineReason SelectedDeclineItem
        {
            get => _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason());
            // A null assignment is ignored. The `as` cast in DeclineReasonTappedCommand therefore
            // leaves the previous item in place when the parameter is not a DeclineReason.
            set { if (value != null) { SetProperty(ref _selectedDeclineItem, value); } }
        }


        public ICommand SearchCommand
        {
            // Prepares the filter page's requisition type and its optional field captions, then
            // navigates to that page.
            get => _searchCommand ??
                   (_searchCommand = new Command(() =>
                    {
                        try
                        {
                            // Keeps a requisition type that was already chosen. Otherwise it
                            // defaults to the session's selected type name, or to empty when the
                            // session has none.
                            FilterSOWReqViewModel.ReqTypeName = string.IsNullOrEmpty(FilterSOWReqViewModel.ReqTypeName)
                            ? (UserSession.SelectedRequisionType != null ? UserSession.SelectedRequisionType.Name : string.Empty)
                            : FilterSOWReqViewModel.ReqTypeName;
                            if (FilterSOWReqViewModel.FilterWelnevikFieldList != null)
                            {
                                // FieldID 0 and 1 are tags that LoadApproveSOWRequisition puts on
                                // the business-unit and estimated-cost fields. Each loaded page
                                // appends another pair, so the last pair in the list wins here.
                                foreach (var filterWelnevikField in FilterSOWReqViewModel.FilterWelnevikFieldList)
                                {
                                    if (filterWelnevikField.FieldID == 0)
                                    {
                                        FilterSOWReqViewModel.IsBusinessUnitVisible = filterWelnevikField.IsVisible;
                                        // The caption is copied only when the field is visible, so
                                        // a hidden field keeps whatever caption it had before.
                                        if (FilterSOWReqViewModel.IsBusinessUnitVisible)
                                        {
                                            FilterSOWReqViewModel.BusinessUnitCaption = filterWelnevikField.Caption;
                                        }
                                    }
                                    if (filterWelnevikField.FieldID == 1)
                                    {
                                        FilterSOWReqViewModel.IsEstimatedCostVisible = filterWelnevikField.IsVisible;
                                        if (FilterSOWReqViewModel.IsEstimatedCostVisible)
                                        {
                                            FilterSOWReqViewModel.EstimatedCostCaption = filterWelnevikField.Caption;
                                        }
                                    }
                                }
                            }
                            AppNavigationService.NavigateTo(this, FilterSOWReqViewModel);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            set => _searchCommand = value;
        }

        public ICommand ResetCommand
        {
            get => _resetCommand ??
                   (_resetCommand = new Command(obj =>
                   {
                       try
                       {
                           // Keeps the field list, which holds the captions and visibility, while
                           // every other criterion goes back to the defaults of a new instance.
                           // The list itself is not reloaded until ApplyCommand runs.
                           var getList = FilterSOWReqViewModel.FilterWelnevikFieldList;
                           FilterSOWReqViewModel = new FilterSOWRequisitionPageViewModel(getList);
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _resetCommand = value;
        }

        public ICommand ApplyCommand
        {
            get => _applyCommand ??
                   (_applyCommand = new Command(obj =>
                   {
                       try
                       {
                           string message = string.Empty;
                           // ValidateEntry returns the message of the first failed check, and that
                           // message is shown instead of loading.
                           if (ValidateEntry(out message))
                           {
                               // IsFromFilter makes the next load request offset 0, clear pending
                               // decisions and reset the accumulated lists.
                               IsFromFilter = true;
                               // Emptying the visible list also sidesteps the early exit in
                               // LoadApproveSOWRequisition, which returns when the list already
                               // holds RecordCount rows.
                               SOWRequisitionsApprovalList = new ObservableCollection<RequisitionInfo>();
                               LoadApproveSOWRequisition();
                               // Returns from the filter page; the list is filled when the load
                               // request's callback runs.
                               AppNavigationService.GoBack();
                           }
                           else
                           {
                               DialogService.InfoDailog(message, string.Empty);
                           }
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _applyCommand = value;
        }

        public ICommand DetailPageNavigationCommand
        {
            get => _detailPageNavigationCommand ??
                   (_detailPageNavigationCommand = new Command<RequisitionInfo>(requisition =>
                   {
                       try
                       {
                           // Navigating to a single requisition clears bulk mode, so a later row
                           // action is not applied to every row.
                           IsAllSelected = false;
                           SelectedSOWRequisition = requisition;
                           AppNavigationService.NavigateTo(new SowRequisitionDetailPageViewModel(SelectedSOWRequisition));
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _detailPageNavigationCommand = value;
        }

        public ICommand ApplyActionDecisionCommand
        {
            get => _applyActionDecisionCommand ??
                   (_applyActionDecisionCommand = new Command(obj =>
                   {
                       try
                       {
                           PerformApprovesAndDeclines();
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _applyActionDecisionCommand = value;
        }

        public ICommand OpenActionPopupCommand
        {
            get => _openActionPopupCommand ??
                   (_openActionPopupCommand = new Command(obj =>
                   {
                       try
                       {
                           // Bulk mode: with IsAllSelected true, the action picked in the popup is
                           // applied to every row by SelectSOWReqToPerformAction.
                           IsAllSelected = true;
                           SelectedSOWRequisition = null;
                           IsActionPopupVisible = true;
                           ShowActionPopup();
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _openActionPopupCommand = value;
        }

        public ICommand ApplyActionCommand
        {
            get => _applyActionCommand ??
                   (_applyActionCommand = new Command<ApprovalActionType>(selectedActionType =>
                    {
                        try
                        {
                            // The popup is hidden before the action is applied.
                            // SelectSOWReqToPerformAction then updates the rows and the pending
                            // list.
                            IsActionPopupVisible = false;
                            SelectSOWReqToPerformAction(selectedActionType);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));
            set => _applyActionCommand = value;
        }

        public ICommand SetDecisionCommand
        {
            get => _setDecisionCommand ??
                   (_setDecisionCommand = new Command<RequisitionInfo>(selectedSOWReq =>
                   {
                       // Per-row entry point. Clearing IsAllSelected makes the chosen action apply
                       // only to the requisition passed in.
                       IsAllSelected = false;

                       SelectedSOWRequisition = selectedSOWReq;
                       IsActionPopupVisible = true;
                       ShowActionPopup();
                   }, _ => !IsBusy));
            set => _setDecisionCommand = value;
        }

        public ICommand OpenDeclinePopupCommand
        {
            get => _openDeclinePopupCommand ??
                   (_openDeclinePopupCommand = new Command(obj =>
                   {
                       try
                       {
                           // Wired into the approval result popup only when approvals and declines
                           // were mixed, so the pending declines can follow after the approvals.
                           GetDeclineReason();
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _openDeclinePopupCommand = value;
        }

        public ICommand CloseActionPopupCommand
        {
            get => _closeActionPopupCommand ??
                   (_closeActionPopupCommand = new Command(obj =>
                   {
                       try
                       {
                           IsApprovePopupVisible = false;
                           IsActionPopupVisible = false;
                           IsVisibleApplyDecision = false;
                           // Discards all pending decisions, including declines that were never
                           // submitted.
                           SelectedSOWReqForApprovals.Clear();
                           // ToObservableCollection forces the Select lambda to run, which sets
                           // every row back to None. The resulting collection itself is discarded.
                           SOWRequisitionsApprovalList.Select(c => { c.SelectedActionType = ApprovalActionType.None; return c; }).ToObservableCollection();
                           // IsReloadRequired is set by CallApprovePopup once the service reports
                           // results. IsFromFilter must also be set, because with only
                           // IsReloadRequired true and the list full, LoadApproveSOWRequisition
                           // takes its else branch and fetches nothing.
                           if (IsReloadRequired)
                           {
                               IsFromFilter = true;
                               LoadApproveSOWRequisition();
                           }
                           // Replacing the content removes the result or decline popup from the
                           // popover.
                           ApprovePopOverConentview.Content = new ContentView();
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _closeActionPopupCommand = value;
        }

        public ICommand DeclineProcessCommand
        {
            get => _declineProcessCommand ??
                                 (_declineProcessCommand = new Command(obj =>
                                 {
                                     try
                                     {
                                         // Matches the reasons shown in the decline popup to
                                         // pending declines by RequisitionID == PkID;
                                         // CallDeclineProcess builds one reason row per declined
                                         // requisition. For example, rows 12 and 15 each copy
                                         // their ReasonID and Note to requisitions 12 and 15.
                                         var declineList = SelectedSOWReqForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                                                                 .ToList();
                                         foreach (var declineReason in DeclineReasons)
                                         {
                                             foreach (var sowReq in declineList)
                                             {
                                                 if (sowReq.RequisitionID == declineReason.PkID)
                                                 {
                                                     sowReq.DeclineReasonID = declineReason.ReasonID;
                                                     sowReq.Note = declineReason.Note;
                                                     // Ends up holding the note of the last matched row.
                                                     // CallApproveDeclineServices refuses to send
                                                     // declines when reasons exist and this note is
                                                     // empty.
                                                     CancelNote = declineReason.Note;
                                                 }
                                             }
                                         }

                                         // Action ID 2 goes with decline lists and 1 with approve
                                         // lists throughout this class.
                                         CallApproveDeclineServices(declineList, 2, result =>
                                         {
                                             IsBusy = false;
                                             CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                                         });
                                     }
                                     catch (Exception ex)
                                     {
                                         LoggerService.LogException(ex);
                                     }
                                 }, _ => !IsBusy));
            set => _declineProcessCommand = value;
        }

        public Command<object> DeclineReasonTappedCommand
        {
            get => _declineReasonTappedCommand ??
                   (_declineReasonTappedCommand = new Command<object>(selectedDeclineItem =>
                   {
                       try
                       {
                           SelectedDeclineItem = selectedDeclineItem as DeclineReason;
                           // The selection page lists the reasons that GetDeclineReason fetched
                           // into CancelReasons.
                           SelectionList = CancelReasons.ToObservableCollection();
                           TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                           // Opens the shared SelectionPage and passes this view model with it.
                           // The pick then comes back through SelectedItem and
                           // SelectedItemCommand.
                           AppNavigationService.NavigateTo<ApproveSOWRequisitionListPageViewModel>(new SelectionPage(), this);
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _declineReasonTappedCommand = value;
        }

        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ??
                   (_selectedItemCommand = new Command(obj =>
                   {
                       try
                       {
                           // Copies the picked dropdown item onto the tapped decline row,
                           // converting the Value string to an int ReasonID. If no DropDownItem
                           // was picked, the null dereference is caught and logged.
                           SelectedCancelReason = SelectedItem as DropDownItem;
                           SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                           SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                           AppNavigationService.GoBack();
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, _ => !IsBusy));
            set => _selectedItemCommand = value;
        }

        private bool ValidateEntry(out string errorMessage)
        {
            errorMessage = string.Empty;
            // An empty requisition type or the "select" placeholder text both count as no type
            // chosen.
            if (string.IsNullOrEmpty(FilterSOWReqViewModel.ReqTypeName) || FilterSOWReqViewModel.ReqTypeName == CultureUtility.GetResxNameByValue("SelectWithDots"))
            {
                errorMessage = CultureUtility.GetResxNameByValue("RequisitionType_Validation");
                return false;
            }
            // A date range is checked only when both bounds are present and neither equals
            // DateTime.MinValue.ToString(), the text that stands for an unset date. The true
            // argument marks the values as dates and the false one below marks costs.
            if (!string.IsNullOrEmpty(FilterSOWReqViewModel.MinReqStartDate) && FilterSOWReqViewModel.MinReqStartDate != DateTime.MinValue.ToString()
                       && !string.IsNullOrEmpty(FilterSOWReqViewModel.MaxReqStartDate) && FilterSOWReqViewModel.MaxReqStartDate != DateTime.MinValue.ToString() &&
                       !EntryTextValidation.ValidateMaxMin(FilterSOWReqViewModel.MinReqStartDate, FilterSOWReqViewModel.MaxReqStartDate, true, out errorMessage))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(FilterSOWReqViewModel.MinReqEndDate) && FilterSOWReqViewModel.MinReqEndDate != DateTime.MinValue.ToString()
                        && !string.IsNullOrEmpty(FilterSOWReqViewModel.MaxReqEndDate) && FilterSOWReqViewModel.MaxReqEndDate != DateTime.MinValue.ToString() &&
                        !EntryTextValidation.ValidateMaxMin(FilterSOWReqViewModel.MinReqEndDate, FilterSOWReqViewModel.MaxReqEndDate, true, out errorMessage))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(FilterSOWReqViewModel.MinEstimatedCost) && !string.IsNullOrEmpty(FilterSOWReqViewModel.MaxEstimatedCost) &&
                        !EntryTextValidation.ValidateMaxMin(FilterSOWReqViewModel.MinEstimatedCost, FilterSOWReqViewModel.MaxEstimatedCost, false, out errorMessage))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the action popup once and caches it in ActionSelectionPopupContent. Later calls
        /// reuse it, and its IsAllSelected binding tracks bulk versus single-row mode.
        /// </summary>
        private void ShowActionPopup()
        {
            if (ActionSelectionPopupContent == null)
            {
                var approvalActionPopup = new TelnotraActionSelectionPopup(false, true);
                approvalActionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding("IsAllSelected"));
                // Points the popup at this view model's ApplyActionCommand, so a choice made there
                // runs SelectSOWReqToPerformAction.
                approvalActionPopup.ApplyActionCommand = ApplyActionCommand;
                ActionSelectionPopupContent = new ContentView
                {
                    Content = approvalActionPopup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
        }

        /// <summary>
        /// Example: choosing Approve on row 5 and then Decline on row 7 leaves pending [5:Approve,
        /// 7:Decline]. Choosing None on row 5 afterwards leaves only [7:Decline].
        /// </summary>
        private void SelectSOWReqToPerformAction(ApprovalActionType actionType)
        {
            if (!IsAllSelected)
            {
                // ToObservableCollection forces the lambda to run, so the matching row shows the
                // chosen action; the collection is discarded.
                SOWRequisitionsApprovalList.Where(x => x.ReqID == SelectedSOWRequisition.ReqID)
                               .Select(c => { c.SelectedActionType = actionType; return c; })
                               .ToObservableCollection();
                // Each requisition has at most one pending entry, which is either updated in place
                // or created.
                var sowAction = SelectedSOWReqForApprovals.Where(x => x.RequisitionID == SelectedSOWRequisition.ReqID)
                                               .FirstOrDefault();
                if (actionType != ApprovalActionType.None)
                {
                    if (sowAction == null)
                    {
                        // A missing ApprovalStepId is sent as 0.
                        SelectedSOWReqForApprovals.Add(new ApproveOrDeclineSOWRequisition
                        {
                            ReasonNotes = string.Empty,
                            RequisitionID = SelectedSOWRequisition.ReqID,
                            ReqStartDate = Convert.ToDateTime(SelectedSOWRequisition.ReqStartDate),
                            ReqEndDate = Convert.ToDateTime(SelectedSOWRequisition.ReqEndDate),
                            ReqName = SelectedSOWRequisition.ReqName,
                            ApprovalStepID = SelectedSOWRequisition.ApprovalStepId ?? 0,
                            SelectedActionType = actionType
                        });
                    }
                    else
                    {
                        sowAction.SelectedActionType = actionType;
                    }
                }
                else
                {
                    if (sowAction != null)
                    {
                        SelectedSOWReqForApprovals.Remove(sowAction);
                    }
                    sowAction = null;
                }
            }
            else
            {
                // Bulk mode marks every loaded row. Rows not yet paged in are not included.
                SOWRequisitionsApprovalList.Select(c => { c.SelectedActionType = actionType; return c; }).ToObservableCollection();
                // The pending list is rebuilt from scratch, so choosing None in bulk mode leaves
                // nothing pending.
                SelectedSOWReqForApprovals.Clear();
                if (actionType != ApprovalActionType.None)
                {
                    foreach (var req in SOWRequisitionsApprovalList)
                    {
                        SelectedSOWReqForApprovals.Add(new ApproveOrDeclineSOWRequisition
                        {
                            ReasonNotes = string.Empty,
                            DeclineReasonID = 0,
                            RequisitionID = req.ReqID,
                            ReqStartDate = Convert.ToDateTime(req.ReqStartDate),
                            ReqEndDate = Convert.ToDateTime(req.ReqEndDate),
                            ReqName = req.ReqName,
                            ApprovalStepID = req.ApprovalStepId ?? 0,
                            SelectedActionType = actionType
                        });
                    }
                }
                // Bulk mode lasts for a single action; the next popup use starts in single-row
                // mode unless it is reopened in bulk.
                IsAllSelected = false;
            }
            // The apply-decision button appears only while at least one decision is pending.
            IsVisibleApplyDecision = SelectedSOWReqForApprovals.Any();
        }

        private void PerformApprovesAndDeclines()
        {
            try
            {
                // Set before the check. When nothing is pending, the flag is cleared below.
                IsBusy = true;
                if (SelectedSOWReqForApprovals != null && SelectedSOWReqForApprovals.Count > 0)
                {
                    var approveList = SelectedSOWReqForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                    var declineList = SelectedSOWReqForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                    // Mixed case: only the approvals are sent now. Passing hasDeclines true adds a
                    // decline button to the result popup, and that button continues with the
                    // declines still held in SelectedSOWReqForApprovals.
                    if (approveList != null && approveList.Any() && declineList != null && declineList.Any())
                    {
                        CallApproveDeclineServices(approveList, 1, result =>
                        {
                            try
                            {
                                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), true, true);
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
                    else if (approveList != null && approveList.Count > 0)
                    {
                        CallApproveDeclineServices(approveList, 1, result =>
                        {
                            try
                            {
                                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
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
                    else if (declineList != null && declineList.Any())
                    {
                        // Nothing is sent here, so the busy flag is cleared before
                        // GetDeclineReason runs its own request.
                        IsBusy = false;
                        GetDeclineReason();
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the client's decline reasons, then shows the decline popup, or sends the
        /// declines straight away when the service returns no reasons.
        /// </summary>
        private void GetDeclineReason()
        {
            try
            {
                var request = new SOWRequisitionDeclineReasonsRequest
                {
                    ClientID = UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<SOWRequisitionDeclineReasonsRequest, SOWRequisitionDeclineReasonsResponse>(request, "GetSOWRequisitionDeclineReasonsRequest", response =>
                {
                    try
                    {
                        // With reasons available, they become dropdown items for the selection
                        // page, and the user must pick one per declined requisition.
                        if (response.DeclineReasons.Any())
                        {
                            CancelReasons = new List<DropDownItem>();
                            foreach (var item in response.DeclineReasons)
                            {
                                CancelReasons.Add(new DropDownItem
                                {
                                    Name = item.Text,
                                    Value = item.Value,
                                });
                            }
                            CallDeclineProcess();
                        }
                        else
                        {
                            // With no reasons, the pending declines are submitted directly, and
                            // the result popup is titled Decline with no further decline step.
                            var declineList = SelectedSOWReqForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                                           .ToList();
                            CallApproveDeclineServices(declineList, 2, result =>
                            {
                                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared in finally so that a failed response still re-enables the
                        // commands.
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
        /// Sends one approve (1) or decline (2) request for the given list and calls the callback
        /// with the response. The busy flag is cleared after the callback runs, even if it throws.
        /// </summary>
        private void CallApproveDeclineServices(List<ApproveOrDeclineSOWRequisition> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWRequisitionResponse> callback)
        {
            // A decline is blocked when reasons exist but no note was captured. In that case no
            // request is sent and the callback is never called.
            if (CancelReasons.Any() && actionTypeID == 2 && string.IsNullOrEmpty(CancelNote))
            {
                DialogService.ShowError(CultureUtility.GetResxNameByValue("Validation_Necessary_Comments"), "");
                return;
            }
            IsBusy = true;
            // The request carries the list objects themselves, so the EngagementName assignment
            // below also changes the pending entries.
            var request = new ApproveOrDeclineSOWRequisitionRequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                ActionTypeID = actionTypeID,
                SOWRequisitions = approveDeclineList
            };
            // ToList forces the Select lambda to run so that every entry's EngagementName is set
            // to its ReqName.
            request.SOWRequisitions.Select(c => { c.EngagementName = c.ReqName; return c; }).ToList();

            ServiceCaller.CallHostService<ApproveOrDeclineSOWRequisitionRequest, ApproveOrDeclineSOWRequisitionResponse>(request,
                "ApproveOrDeclineSOWRequisitionRequest",
                r =>
            {
                try
                {
                    callback(r);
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
        /// Builds the result popup from the service response and shows it in
        /// ApprovePopOverConentview. The title, the decline button and which pending entries
        /// (approvals or declines) are listed come from the arguments.
        /// </summary>
        private void CallApprovePopup(ApproveOrDeclineSOWRequisitionResponse response, string title, bool hasDeclines = false, bool ISApproveMessage = true)
        {
            var approveReqNames = new List<string>();
            var aprvalList = new List<SuccessFailSOWRequisition>();
            var failedList = new List<SuccessFailSOWRequisition>();
            List<ApproveOrDeclineSOWRequisition> SelectedSOWReqList = new List<ApproveOrDeclineSOWRequisition>();
            aprvalList = response.SuccessSOWReq;
            failedList = response.FailedSOWReq;

            // Picks the pending entries of the action just submitted. Both kinds remain in
            // SelectedSOWReqForApprovals until the popup is closed.
            if (ISApproveMessage)
                SelectedSOWReqList = SelectedSOWReqForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
            else
                SelectedSOWReqList = SelectedSOWReqForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

            var approvePopup = new TelnotraApprovalPopup(hasDeclines, false)
            {
                HeaderCaption = title
            };
            if (hasDeclines)
            {
                approvePopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            approvePopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvePopup;
            var messageList = new List<MessageApprove>();
            // With no successes but some server messages, the popup shows those messages as errors
            // instead of per-requisition lines.
            if (aprvalList.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var error in response.ResultMessages)
                {
                    var message = new MessageApprove();
                    message.Title = error.Message.ToString();
                    message.IsSuccess = false;
                    messageList.Add(message);
                }
                approvePopup.ErrorMessages = messageList;
            }
            else
            {
                // One line per pending entry, failed by default. A pending entry absent from both
                // response lists stays a failure, labelled only by its PkID.
                foreach (var approve in SelectedSOWReqList)
                {
                    var message = new MessageApprove { PkID = approve.RequisitionID.ToString(), IsSuccess = false };
                    foreach (var item in aprvalList)
                    {
                        // Any reported success or failure, provided at least one entry is pending,
                        // marks the list for reload when the popup closes.
                        IsReloadRequired = true;
                        if (item.RequisitionID == approve.RequisitionID)
                        {
                            message.IsSuccess = true;
                            // Title example: EngagementName "Alpha", ID 42 and UpdatedDate D give
                            // "Alpha .. 42 (D)."; with no engagement name the title is just "42".
                            message.Title = string.IsNullOrEmpty(item.EngagementName) ? item.RequisitionID.ToString() : item.EngagementName + " .. " + item.RequisitionID + " (" + item.UpdatedDate + ").";
                        }
                    }
                    foreach (var item in failedList)
                    {
                        IsReloadRequired = true;
                        if (item.RequisitionID == approve.RequisitionID)
                        {
                            // Runs after the success loop, so an ID present in both lists ends up
                            // marked as failed.
                            message.IsSuccess = false;
                            message.Title = string.IsNullOrEmpty(item.EngagementName) ? item.RequisitionID.ToString() : item.EngagementName + " .. " + item.RequisitionID + " (" + item.UpdatedDate + ").";
                        }
                    }
                    messageList.Add(message);
                }
                approvePopup.SuccessMessages = messageList;
            }
        }

        /// <summary>
        /// Builds one DeclineReason row per pending decline, keyed by RequisitionID in PkID and
        /// starting with placeholder text, then shows the decline popup. Rebuilding DeclineReasons
        /// discards any reasons picked earlier.
        /// </summary>
        private void CallDeclineProcess()
        {
            var declineList = SelectedSOWReqForApprovals
                                        .Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();
            if (declineList.Any())
            {
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var item in declineList)
                {
                    DeclineReasons.Add(new DeclineReason
                    {
                        PkID = item.RequisitionID,
                        Title = item.ReqName.ToString() + " .. " + item.RequisitionID.ToString(),
                        ReasonText = CultureUtility.GetResxNameByValue("Select_Reason"),
                    });
                }
                if (DeclineReasons.Any())
                {
                    IsApprovePopupVisible = true;
                    // The popup's tap, process and close actions run this view model's commands;
                    // DeclineProcessCommand later reads the reasons chosen in these rows.
                    var declinePopup = new TelnotraDeclinePopup(true)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineProccessCommand = DeclineProcessCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };
                    ApprovePopOverConentview.Content = declinePopup;
                }
            }
        }
        /// <summary>
        /// Loads either the next page or, when IsFromFilter is set, the first page again from
        /// offset 0. Returns at once while another load or action is busy.
        /// </summary>
        public void LoadApproveSOWRequisition(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                // Everything is already loaded: for example, 35 rows when RecordCount is 35.
                // ItemTreshold -1 stops further infinite-scroll calls.
                if (SOWRequisitionsApprovalList.Any() && SOWRequisitionsApprovalList.Count == RecordCount && !IsReloadRequired)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }
                // A fetch happens only while rows are missing or a filter reload was requested.
                // For example, 35 of 35 rows with only IsReloadRequired set falls through to the
                // else branch and fetches nothing.
                if (SOWRequisitionsApprovalList.Count <= 0 || SOWRequisitionsApprovalList.Count < RecordCount || IsFromFilter)
                {

                    // A fresh load turns the threshold back on; load-more calls leave it as it is.
                    if (!isFromLoadMore)
                    {
                        ItemTreshold = 1;
                    }
                    // Pages hold 10 rows. The offset is the number of rows already shown, for
                    // example 20 rows loaded gives offset 20, unless this is a filter reload.
                    var request = new FilterSOWRequisitionsForApprovalRequest
                    {
                        LoggedonUser = UserSession.LoggedonUser,
                        PageSize = 10,
                        ClientID = FilterSOWReqViewModel.SelectedDivision != null && !string.IsNullOrWhiteSpace(FilterSOWReqViewModel.SelectedDivision.Value) && FilterSOWReqViewModel.SelectedDivision.Value != "0"
                                                             ? Convert.ToInt32(FilterSOWReqViewModel.SelectedDivision.Value)
                                                             : UserSession.CurrentUserInfo.ClientID,
                        ContactID = UserSession.CurrentUserInfo.ContactID,
                        Offset = IsFromFilter ? 0 : SOWRequisitionsApprovalList.Count,
                        RequisitionTypeID = UserSession.SelectedRequisionType == null ? 0 : Convert.ToInt32(UserSession.SelectedRequisionType.Value)
                    };
                    // Runs after Offset was computed, because Offset reads IsFromFilter before
                    // this block clears it.
                    if (IsFromFilter)
                    {
                        SelectedSOWReqForApprovals.Clear();
                        IsFromFilter = false;
                        TempSOWReqApprovalList = new List<RequisitionInfo>();
                        SOWRequisitionsApprovalList = new ObservableCollection<RequisitionInfo>();
                        IsReloadRequired = false;
                    }
                    // The "select" placeholder text is sent as an empty business unit.
                    request.BusinessUnit = !string.IsNullOrEmpty(FilterSOWReqViewModel.BusinessUnit) && FilterSOWReqViewModel.BusinessUnit == CultureUtility.GetResxNameByValue("SelectWithDots") ? "" : FilterSOWReqViewModel.BusinessUnit;
                    request.OrgLevelID = FilterSOWReqViewModel.OrgLevelID;
                    // Overrides the RequisitionTypeID set in the initializer: the filter's type if
                    // one is chosen, else the session's type, else 0.
                    request.RequisitionTypeID = FilterSOWReqViewModel.SelectedRequisitionType != null && !string.IsNullOrEmpty(FilterSOWReqViewModel.SelectedRequisitionType.Value) ? Convert.ToInt32(FilterSOWReqViewModel.SelectedRequisitionType.Value) : Convert.ToInt32(UserSession.SelectedRequisionType?.Value ?? "0");
                    request.ServiceProviderName = FilterSOWReqViewModel.ServiceProvider;
                    request.ReqName = FilterSOWReqViewModel.ReqName;
                    // An empty ReqID means no ID filter and is sent as 0.
                    request.ReqID = FilterSOWReqViewModel.ReqID != "" ? Convert.ToInt32(FilterSOWReqViewModel.ReqID) : 0;
                    // An empty date is sent as DateTime.MinValue, the same value ValidateEntry
                    // treats as unset.
                    request.MinReqStartDate = !string.IsNullOrEmpty(FilterSOWReqViewModel.MinReqStartDate) ? Convert.ToDateTime(FilterSOWReqViewModel.MinReqStartDate) : DateTime.MinValue;
                    request.MaxReqStartDate = !string.IsNullOrEmpty(FilterSOWReqViewModel.MaxReqStartDate) ? Convert.ToDateTime(FilterSOWReqViewModel.MaxReqStartDate) : DateTime.MinValue;
                    request.MinReqEndDate = !string.IsNullOrEmpty(FilterSOWReqViewModel.MinReqEndDate) ? Convert.ToDateTime(FilterSOWReqViewModel.MinReqEndDate) : DateTime.MinValue;
                    request.MaxReqEndDate = !string.IsNullOrEmpty(FilterSOWReqViewModel.MaxReqEndDate) ? Convert.ToDateTime(FilterSOWReqViewModel.MaxReqEndDate) : DateTime.MinValue;
                    request.MinEstimatedCost = FilterSOWReqViewModel.MinEstimatedCost;
                    request.MaxEstimatedCost = FilterSOWReqViewModel.MaxEstimatedCost;
                    request.PrimaryManager = FilterSOWReqViewModel.PrimaryManager;
                    request.Location = FilterSOWReqViewModel.Location;
                    request.SortColumnName = FilterSOWReqViewModel.SortBy;
                    request.IsSortInAscendingOrder = FilterSOWReqViewModel.IsSortInAscendingOrder;
                    ServiceCaller.CallHostService<FilterSOWRequisitionsForApprovalRequest, SOWRequisitionsForApprovalResponse>(
                        request, "FilterSOWRequisitionsForApprovalRequest", r =>
                        {
                            try
                            {
                                if (r.ResultSuccess)
                                {
                                    // The server's total count drives both the no-records message
                                    // and the early exit at the top of this method.
                                    RecordCount = r.RecordCount;
                                    IsVisibleNoRecords = RecordCount == 0;
                                    // An empty page means there is nothing more to scroll to. The
                                    // finally block still clears the busy flag.
                                    if (r.SOWRequisitionsInfo.Count == 0)
                                    {
                                        ItemTreshold = -1;
                                        return;
                                    }
                                    foreach (var item in r.SOWRequisitionsInfo)
                                    {
                                        // Skips IDs that are already held, so overlapping pages do
                                        // not add duplicate rows.
                                        if (!TempSOWReqApprovalList.Any(p => p.ReqID == item.ReqID))
                                        {
                                            TempSOWReqApprovalList.Add(item);
                                        }
                                    }
                                    SOWRequisitionsApprovalList = TempSOWReqApprovalList.ToObservableCollection();

                                    // Tags the two optional filter fields with the IDs that
                                    // SearchCommand looks for, then appends them on every
                                    // successful page.
                                    r.FilterBusinessUnit.FieldID = 0;
                                    r.FilterEstimatedCost.FieldID = 1;
                                    FilterSOWReqViewModel.FilterWelnevikFieldList.Add(r.FilterBusinessUnit);
                                    FilterSOWReqViewModel.FilterWelnevikFieldList.Add(r.FilterEstimatedCost);
                                }
                                else
                                {
                                    // A failed result is shown to the user and leaves the current
                                    // list unchanged.
                                    DialogService.ShowMessage(r);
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
                    // No fetch was needed, so only the busy flag set above is released.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
