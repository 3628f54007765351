/*
 * Lists the expense reports waiting for the user's approval, loads them from the host service ten
 * at a time using the criteria held in FilterApproveExpensesVM, and lets the user mark one report
 * or every loaded report to approve or decline. A mark goes through ShowActionPopup and
 * ApplyActionCommand into SelectExpenseToPerformAction, which keeps SelectedExpensesForApprovals
 * in step with the rows. ApplyActionDecisionCommand then sends approvals through
 * CallApproveDeclineServices and shows the outcome with CallApprovePopup. Declines go through
 * CallDeclineProcess and DeclineProcessCommand. IsBusy blocks overlapping loads and commands.
 * IsFromFilter and IsReloadRequired decide when the list is rebuilt from offset zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Keeps the page state in properties that build their value on first read. Most commands catch
    /// and log their own exceptions, so the UI sees no failure.
    /// </summary>
    public class ApproveExpensePageViewModel : BaseApproveListViewModel
    {
        ObservableCollection<ExpenseInfo> _expenseApprovals;
        public ObservableCollection<ExpenseInfo> ExpenseApprovals
        {
            // Never returns null. After each page this is replaced by a new collection built from
            // tempExpenseApprovals, so anything holding the old instance stops seeing updates.
            get => _expenseApprovals ?? (_expenseApprovals = new ObservableCollection<ExpenseInfo>());
            set => SetProperty(ref _expenseApprovals, value);
        }

        ExpenseInfo _selectedApproveExpense;
        public ExpenseInfo SelectedApproveExpense
        {
            // A null value set here, as OpenActionPopupCommand does, comes back on the next read
            // as a blank ExpenseInfo. Readers such as SelectExpenseToPerformAction therefore never
            // see null.
            get => _selectedApproveExpense ?? (_selectedApproveExpense = new ExpenseInfo());
            set => SetProperty(ref _selectedApproveExpense, value);
        }

        DeclineReason _selectedDeclineItem;
        public DeclineReason SelectedDeclineItem
        {
            get => _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason());
            // A null value is ignored, so a tap whose parameter is not a DeclineReason keeps the
            // earlier selection.
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedDeclineItem, value);
                }
            }
        }

        /// <summary>
        /// Holds at most one step per ExpRptID when marks come from single rows. The select-all
        /// path adds one step per loaded row. This list is what gets sent to the service.
        /// </summary>
        ObservableCollection<ExpenseApprovalStep> _selectedExpensesForApprovals;

        public ObservableCollection<ExpenseApprovalStep> SelectedExpensesForApprovals
        {
            get => _selectedExpensesForApprovals ?? (_selectedExpensesForApprovals = new ObservableCollection<ExpenseApprovalStep>());
            set => SetProperty(ref _selectedExpensesForApprovals, value);
        }


		FilterApproveExpensePageViewModel _filterApproveExpensesVM;
		public FilterApproveExpensePageViewModel FilterApproveExpensesVM
        {
			// ResetCommand swaps in a fresh instance, which clears every criterion at once.
			get => _filterApproveExpensesVM ?? (_filterApproveExpensesVM = new FilterApproveExpensePageViewModel());
            set => SetProperty(ref _filterApproveExpensesVM, value);
        }

        /// <summary>
        /// Gathers rows across pages, unique by ApprovalStepID. ExpenseApprovals is rebuilt from it
        /// after each response.
        /// </summary>
        List<ExpenseInfo> tempExpenseApprovals = new List<ExpenseInfo>();
        public ApproveExpensePageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_Expense_Reports");
                IsVisibleNoRecords = false;
                IsAllSelected = false;
                // Starts loading the first page while the view model is being built. The guard in
                // LoadApproveExpense stops a second load while this one is still pending.
                LoadApproveExpense();
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    // Passing true keeps ItemTreshold unchanged when the next page is requested.
                    LoadApproveExpense(true);
                },
                (_) => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
		ICommand _detailPageNavigationCommand;
		public ICommand DetailPageNavigationCommand
        {
            get => _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<ExpenseInfo>((ExpenseInfo expense) =>
            {
                try
                {
                    IsAllSelected = false;
                    // Must be set before the navigation call, because NavigateToExpenseDetailsPage
                    // reads SelectedApproveExpense and ignores its parameter.
                    SelectedApproveExpense = expense;
                    NavigateToExpenseDetailsPage(expense);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _detailPageNavigationCommand = value;
        }

		ICommand _applyActionDecisionCommand;
		public ICommand ApplyActionDecisionCommand
        {
            get => _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command<object>((obj) =>
            {
                try
                {
                    PerformApprovesAndDeclines();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _applyActionDecisionCommand = value;
        }

        ICommand _openActionPopupCommand;
		public ICommand OpenActionPopupCommand
        {
            get => _openActionPopupCommand ?? (_openActionPopupCommand = new Command<object>((obj) =>
            {
                try
                {
                    // IsAllSelected tells SelectExpenseToPerformAction to apply the chosen action
                    // to every loaded row. Clearing the single selection leaves no row targeted on
                    // its own.
                    IsAllSelected = true;
                    SelectedApproveExpense = null;
                    IsActionPopupVisible = true;
                    ShowActionPopup();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _openActionPopupCommand = value;
        }

        ICommand _applyActionCommand;
        public ICommand ApplyActionCommand
        {
            get => _applyActionCommand ?? (_applyActionCommand = new Command<ApprovalActionType>((ApprovalActionType selectedActionType) =>
            {
                try
                {
                    // Hides the popup before the marks change, so the list shows the updated
                    // icons.
                    IsActionPopupVisible = false;
                    SelectExpenseToPerformAction(selectedActionType);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _applyActionCommand = value;
        }

        ICommand _setDecisionCommand;
        public ICommand SetDecisionCommand
        {
            get => _setDecisionCommand ?? (_setDecisionCommand = new Command<ExpenseInfo>((ExpenseInfo selectedExpense) =>
            {
                // Targets only this row. IsAllSelected is turned off so the action is not spread
                // to every row.
                IsAllSelected = false;
                SelectedApproveExpense = selectedExpense;
                IsActionPopupVisible = true;
                ShowActionPopup();
            },
            (_) => !IsBusy));
            set => _setDecisionCommand = value;
        }

        ICommand _openDeclinePopupCommand;
        public ICommand OpenDeclinePopupCommand
        {
            get => _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command<object>((obj) =>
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
            (_) => !IsBusy));
            set => _openDeclinePopupCommand = value;
        }

        ICommand _closeActionPopupCommand;
        public ICommand CloseActionPopupCommand
        {
            get => _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command<object>((obj) =>
            {
                try
                {
                    IsApprovePopupVisible = false;
                    IsActionPopupVisible = false;
                    IsVisibleApplyDecision = false;
                    // Drops every pending decision, whether or not the service took it.
                    SelectedExpensesForApprovals.Clear();
                    // Select runs lazily. The ToObservableCollection call is what makes the lambda
                    // run and reset each row's mark to None; the collection it returns is
                    // discarded.
                    ExpenseApprovals.Select(c =>
                    {
                        c.SelectedImageSource = ApprovalActionType.None;
                        return c;
                    })
                    .ToObservableCollection();

                    // IsReloadRequired is set by CallApprovePopup when the service reported at
                    // least one success. Setting IsFromFilter makes the reload start again at
                    // offset zero, so handled reports drop out of the list.
                    if (IsReloadRequired)
                    {
                        IsFromFilter = true;
                        LoadApproveExpense();
                        RefreshPullCount((int)Common.Enums.EngagementModuleTitle.MyExpense);
                    }
                    // Replaces the popup body with an empty view so the last result or decline
                    // popup is not shown again.
                    ApprovePopOverConentview.Content = new ContentView();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _closeActionPopupCommand = value;
        }

        ICommand _declineProcessCommand;
        public ICommand DeclineProcessCommand
        {
            get => _declineProcessCommand ?? (_declineProcessCommand = new Command<object>((obj) =>
            {
                try
                {
                    // Only decline steps are sent. Approvals were already sent before the decline
                    // popup could open.
                    var declineList = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                    // DeclineReasons was built by CallDeclineProcess with PkID equal to each
                    // step's ExpRptID. Matching on that ID copies each chosen note to its own
                    // step. Example: declines for reports 101 and 205 each take the Note of the
                    // reason entry with the same ID.
                    foreach (var declineReason in DeclineReasons)
                    {
                        foreach (var expenseInfo in declineList)
                        {
                            if (expenseInfo.ExpRptID == declineReason.PkID)
                            {
                                expenseInfo.DeclineReason = declineReason.Note;
                            }
                        }
                    }

                    // 4 is passed as the action ID for the decline list. In the callback,
                    // hasApprovals false makes CallApprovePopup list the decline steps.
                    // hasDeclines false leaves out the option to open the decline popup again.
                    CallApproveDeclineServices(declineList, 4, (string result, List<ResultMessage> message) =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline"), hasDeclines: false, hasApprovals: false);
                    });

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _declineProcessCommand = value;
        }
		Command<object> _declineReasonTappedCommand;
		public Command<object> DeclineReasonTappedCommand
        {
            get => _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<object>((object selectedDeclineItem) =>
            {
                try
                {
                    // Remembers which report's reason row was tapped before the selection page
                    // opens.
                    SelectedDeclineItem = selectedDeclineItem as DeclineReason;
                    SelectionList = CancelReasons.ToObservableCollection();
                    TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                    // Opens a SelectionPage showing CancelReasons under the decline-reason title,
                    // and passes this view model with it.
                    AppNavigationService.NavigateTo<ApproveExpensePageViewModel>(new SelectionPage(), this);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _declineReasonTappedCommand = value;
        }

        Command _searchCommand;
        public Command SearchCommand
        {
            // This command has no CanExecute check, so unlike the others it stays usable while
            // IsBusy is set.
            get => _searchCommand ?? (_searchCommand = new Command(() =>
               {
                   try
                   {
                       AppNavigationService.NavigateTo(this, FilterApproveExpensesVM);
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex);
                   }
               }));
            set => _searchCommand = value;
        }

        ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get => _resetCommand ?? (_resetCommand = new Command<object>((obj) =>
            {
                try
                {
                    // Only resets the criteria. The list keeps its rows until ApplyCommand reloads
                    // it.
                    FilterApproveExpensesVM = new FilterApproveExpensePageViewModel();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _resetCommand = value;
        }

        ICommand _applyCommand;
        public ICommand ApplyCommand
        {
            get => _applyCommand ?? (_applyCommand = new Command<object>((obj) =>
            {
                try
                {
                    string error = string.Empty;
                    // Only the date range is checked, and only when both dates are filled in.
                    if (ValidateExpenseRequest(out error))
                    {
                        IsFromFilter = true;
                        // Emptying the list first makes the "already fully loaded" early exit in
                        // LoadApproveExpense false, so the filtered request is always sent.
                        ExpenseApprovals = new ObservableCollection<ExpenseInfo>();
                        LoadApproveExpense();
                        AppNavigationService.GoBack();
                    }
                    else
                    {
                        DialogService.InfoDailog(error, string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _applyCommand = value;
        }

        ICommand _selectBusinessCommand;
        public ICommand SelectBusinessCommand
        {
            get => _selectBusinessCommand ?? (_selectBusinessCommand = new Command<object>((obj) =>
            {
                try
                {
                    // Only closes the current page. No value is taken from obj.
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _selectBusinessCommand = value;
        }

        #region Supporting Methods
        public void LoadApproveExpense(bool isFromLoadMore = false)
        {
			// Overlapping calls are dropped, not queued. Each path below must set IsBusy back to
			// false, or no later load can run.
			if (IsBusy)
			{
				return;
			}
            IsBusy = true;
            // Every RecordCount row is already in the list and no reload is pending, so no request
            // is made and ItemTreshold is set to -1.
            if (ExpenseApprovals.Any() && ExpenseApprovals.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // Loads when the list is empty, when more rows remain, or when a reset is asked for.
            // Example: RecordCount 25 with 20 rows loaded sends Offset 20 and PageSize 10.
            if (ExpenseApprovals.Count <= 0 || ExpenseApprovals.Count < this.RecordCount || IsFromFilter)
            {
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                FilterExpensesForApprovalRequest objFilterExpensesForApprovalRequest = new FilterExpensesForApprovalRequest();
                // Must be read before the reset below clears IsFromFilter. Otherwise a filtered
                // reload would ask for the rows after the old count.
                objFilterExpensesForApprovalRequest.Offset = IsFromFilter ? 0 : ExpenseApprovals.Count;
                objFilterExpensesForApprovalRequest.PageSize = 10;
                objFilterExpensesForApprovalRequest.LoggedonUser = App.UserSession.LoggedonUser;
                // Clears the rows, the temp list and the pending decisions before the request, so
                // the response fills an empty list.
                if (IsFromFilter)
                {
                    SelectedExpensesForApprovals.Clear();
                    ExpenseApprovals = new ObservableCollection<ExpenseInfo>();
                    tempExpenseApprovals = new List<ExpenseInfo>();
                    IsFromFilter = false;
                }
                // A division counts only when its text is not the placeholder returned for
                // SelectWithDots and an item is actually selected. Its Value is converted to the
                // integer ClientID.
                if (!string.IsNullOrEmpty(FilterApproveExpensesVM.Division) && FilterApproveExpensesVM.Division != CultureUtility.GetResxNameByValue("SelectWithDots") && FilterApproveExpensesVM.SelectedDivision != null)
                {
                    objFilterExpensesForApprovalRequest.ClientID = Convert.ToInt32(FilterApproveExpensesVM.SelectedDivision.Value);
                }
                objFilterExpensesForApprovalRequest.ProjectName = FilterApproveExpensesVM.ProjectName;

                if (!string.IsNullOrEmpty(FilterApproveExpensesVM.ExpenseID))
                {
                    try
                    {
                        // int.Parse throws on text such as "12a" or on a value past the int range.
                        // The catch releases IsBusy before rethrowing, so the guard is not left
                        // set, and the calling command logs the exception.
                        objFilterExpensesForApprovalRequest.ExpRptID = int.Parse(FilterApproveExpensesVM.ExpenseID);
                    }
                    catch
                    {
                        IsBusy = false;
                        throw;
                    }
                }

                // The placeholder resource text is treated the same as no name.
                if (!string.IsNullOrEmpty(FilterApproveExpensesVM.ResourceName) && FilterApproveExpensesVM.ResourceName != CultureUtility.GetResxNameByValue("SelectWithDots"))
                {
                    objFilterExpensesForApprovalRequest.Name = FilterApproveExpensesVM.ResourceName;
                }
                objFilterExpensesForApprovalRequest.ProjectVersion = FilterApproveExpensesVM.ProjectVersion;
                objFilterExpensesForApprovalRequest.ResourceCode = FilterApproveExpensesVM.ResourceCode;
                objFilterExpensesForApprovalRequest.ExpenseReportDesc = FilterApproveExpensesVM.Description;

                if (!string.IsNullOrEmpty(FilterApproveExpensesVM.WillPayAmount))
                {
                    // The amount text goes through CultureUtility.GetDecimalValueInEnglish before
                    // it is sent.
                    objFilterExpensesForApprovalRequest.WillPayAmt = CultureUtility.GetDecimalValueInEnglish(FilterApproveExpensesVM.WillPayAmount);
                }

                if (FilterApproveExpensesVM.MinSubmitStartDate != null && !string.IsNullOrEmpty(FilterApproveExpensesVM.MinSubmitStartDate))
                {
                    // Empty date fields send null, which leaves that end of the range open.
                    objFilterExpensesForApprovalRequest.MinCreateDate = CultureUtility.GetDateValueInEnglish(FilterApproveExpensesVM.MinSubmitStartDate);
                }
                else
                {
                    objFilterExpensesForApprovalRequest.MinCreateDate = null;
                }

                if (FilterApproveExpensesVM.MaxSubmitStartDate != null && !string.IsNullOrEmpty(FilterApproveExpensesVM.MaxSubmitStartDate))
                {
                    objFilterExpensesForApprovalRequest.MaxCreateDate = CultureUtility.GetDateValueInEnglish(FilterApproveExpensesVM.MaxSubmitStartDate);
                }
                else
                {
                    objFilterExpensesForApprovalRequest.MaxCreateDate = null;
                }
                // The placeholder text and null both send an empty column name; any other text is
                // sent as is. Example: SortBy null gives "", and SortBy equal to the
                // SelectWithDots text also gives "".
                objFilterExpensesForApprovalRequest.SortColumnName = !string.IsNullOrEmpty(FilterApproveExpensesVM.SortBy) && FilterApproveExpensesVM.SortBy == CultureUtility.GetResxNameByValue("SelectWithDots") ? "" : (FilterApproveExpensesVM.SortBy != null ? FilterApproveExpensesVM.SortBy : string.Empty);
                objFilterExpensesForApprovalRequest.IsSortInAscendingOrder = FilterApproveExpensesVM.IsSortInAscendingOrder;

                //businessunit
                if (!string.IsNullOrEmpty(FilterApproveExpensesVM.BusinessUnit) && FilterApproveExpensesVM.BusinessUnit != CultureUtility.GetResxNameByValue("SelectWithDots") && FilterApproveExpensesVM.SelectedBusinessUnit != null)
                {
                    // Like the division, a business unit is used only when it is not the
                    // placeholder and one is selected. Its OrgLevelChildID is sent as OrgLevelID.
                    objFilterExpensesForApprovalRequest.OrgLevelID = FilterApproveExpensesVM.SelectedBusinessUnit.OrgLevelChildID;
                }


                // IsBusy stays true until this callback's finally block runs, whether the response
                // succeeds, fails or throws.
                ServiceCaller.CallHostService<FilterExpensesForApprovalRequest, FilterExpensesForApprovalResponse>(objFilterExpensesForApprovalRequest, "FilterExpensesForApprovalRequest", (expenseResponse) =>
                {
                    try
                    {
                        if (expenseResponse.ResultSuccess)
                        {
                            // The server's total. The checks at the top of LoadApproveExpense
                            // compare it with the loaded count to decide whether more pages exist.
                            this.RecordCount = expenseResponse.RecordCount;

                            // Runs only if IsFromFilter was set again while the request was
                            // pending, because it was cleared before the request was sent.
                            if (IsFromFilter)
                            {
                                IsFromFilter = false;
                                tempExpenseApprovals = new List<ExpenseInfo>();
                                ExpenseApprovals.Clear();
                                IsVisibleApplyDecision = false;
                            }
                            foreach (var expenseItem in expenseResponse.Expenses)
                            {
                                // Skips rows already held by ApprovalStepID, so a page that
                                // overlaps the previous one adds no duplicates.
                                if (!tempExpenseApprovals.Any(p => p.ApprovalStepID == expenseItem.ApprovalStepID))
                                {
                                    tempExpenseApprovals.Add(expenseItem);
                                }
                            }
                            // The rows are the same ExpenseInfo objects as before, so marks set
                            // through SelectedImageSource carry over into the new collection.
                            ExpenseApprovals = tempExpenseApprovals.ToObservableCollection();
                            // After a reload asked for from the detail page, goes back one page
                            // and hides the apply bar. The flag is cleared only when the response
                            // succeeds.
                            if (IsFromDetail)
                            {
                                IsVisibleApplyDecision = false;
                                AppNavigationService.GoBack();
                            }
                            IsFromDetail = false;
                            IsReloadRequired = false;
                        }
                        else
                        {
                            DialogService.ShowMessage(expenseResponse);
                        }
                        // Also runs on failure, where it uses the RecordCount kept from the last
                        // successful response.
                        IsVisibleNoRecords = RecordCount == 0;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                );
            }
            else
            {
                // Nothing left to load, so the guard taken above is released.
                IsBusy = false;
            }
        }

        bool ValidateExpenseRequest(out string error)
        {
            bool isValidate = true;
            error = string.Empty;

            // ValidateMaxMin fills error when the range is rejected. When either date is empty the
            // check is skipped and validation passes.
            if (!string.IsNullOrEmpty(FilterApproveExpensesVM.MinSubmitStartDate) && !string.IsNullOrEmpty(FilterApproveExpensesVM.MaxSubmitStartDate) &&
                !EntryTextValidation.ValidateMaxMin(FilterApproveExpensesVM.MinSubmitStartDate, FilterApproveExpensesVM.MaxSubmitStartDate, true, out error))
            {
                return false;
            }
            return isValidate;
        }

        void SelectExpenseToPerformAction(ApprovalActionType actionType)
        {
            if (!IsAllSelected)
            {
                // Marks every row with the selected report's ExpenseReportID.
                // ToObservableCollection is what makes the lazy Select run.
                ExpenseApprovals.Where(x => x.ExpenseReportID == SelectedApproveExpense.ExpenseReportID).Select(c =>
                {
                    c.SelectedImageSource = actionType;
                    return c;
                }).ToObservableCollection();

                // Example: choosing Approve on report 101 adds a step. Choosing Decline on 101
                // later switches that same step. Choosing None removes it.
                var expenseApprovalStep = SelectedExpensesForApprovals.Where(x => x.ExpRptID == SelectedApproveExpense.ExpenseReportID).FirstOrDefault();

                if (actionType != ApprovalActionType.None)
                {
                    if (expenseApprovalStep == null)
                    {
                        SelectedExpensesForApprovals.Add(new ExpenseApprovalStep()
                        {
                            ApprovalStepID = SelectedApproveExpense.ApprovalStepID,
                            SelectedActionType = actionType,
                            ExpRptID = SelectedApproveExpense.ExpenseReportID,
                            ExpenseName = SelectedApproveExpense.Name + " .. " + SelectedApproveExpense.ExpenseReportID
                        });
                    }
                    else
                    {
                        expenseApprovalStep.SelectedActionType = actionType;
                    }
                }
                else
                {
                    if (expenseApprovalStep != null)
                    {
                        SelectedExpensesForApprovals.Remove(expenseApprovalStep);
                    }
                    expenseApprovalStep = null;
                }
            }
            else
            {
                // Applies the action to every loaded row. Rows on pages not yet fetched are not
                // included.
                ExpenseApprovals.Select(c =>
                {
                    c.SelectedImageSource = actionType;
                    return c;
                }).ToObservableCollection();

                // Cleared before rebuilding, so select-all replaces any earlier single-row choices
                // instead of adding to them.
                SelectedExpensesForApprovals.Clear();

                if (actionType != ApprovalActionType.None)
                {
                    foreach (var item in ExpenseApprovals)
                    {
                        SelectedExpensesForApprovals.Add(new ExpenseApprovalStep()
                        {
                            ApprovalStepID = item.ApprovalStepID,
                            SelectedActionType = actionType,
                            ExpRptID = item.ExpenseReportID,
                            ExpenseName = item.Name + " .. " + item.ExpenseReportID
                        });
                    }
                }
                // Reset so the next popup opened from a single row does not act on the whole list.
                IsAllSelected = false;
            }

            // The apply bar shows only while at least one decision is pending.
            IsVisibleApplyDecision = SelectedExpensesForApprovals.Any();
        }

        void ShowActionPopup()
        {
            // The popup is built once and cached in ActionSelectionPopupContent. Later calls reuse
            // it, and the binding on IsAllSelected keeps it current with this view model.
            if (ActionSelectionPopupContent == null)
            {
                // The all option is hidden and the decline option is shown. The popup's choice
                // flows back through ApplyActionCommand.
                TelnotraActionSelectionPopup actionSelectionPopup = new TelnotraActionSelectionPopup(isVisibleAllOption: false, isVisibleDeclineOption: true);
                actionSelectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding(nameof(IsAllSelected)));
                actionSelectionPopup.ApplyActionCommand = ApplyActionCommand;
                ContentView content = new ContentView { Content = actionSelectionPopup };
                content.VerticalOptions = LayoutOptions.Center;
                content.HorizontalOptions = LayoutOptions.FillAndExpand;
                ActionSelectionPopupContent = content;
            }
        }

        void PerformApprovesAndDeclines()
        {
            try
            {
                // Set before any check; each path below releases it or leaves that to the service
                // call.
                IsBusy = true;

                if (SelectedExpensesForApprovals != null && SelectedExpensesForApprovals.Count > 0)
                {
                    var selectedExpensesForApprovals = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                    var selectedExpensesForDeclines = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                    // When both kinds are pending, approvals are sent first. hasDeclines true
                    // makes the result popup offer OpenDeclinePopupCommand, so the user then
                    // continues to the declines.
                    if (selectedExpensesForApprovals != null && selectedExpensesForApprovals.Any() && selectedExpensesForDeclines != null && selectedExpensesForDeclines.Any())
                    {
                        // 3 is passed as the action ID for the approval list.
                        CallApproveDeclineServices(selectedExpensesForApprovals, 3, (string result, List<ResultMessage> messages) =>
                        {
                            try
                            {
                                CallApprovePopup(result, messages, CultureUtility.GetResxNameByValue("Btn_Approve"), hasDeclines: true);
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
                    else if (selectedExpensesForApprovals != null && selectedExpensesForApprovals.Count > 0)
                    {
                        CallApproveDeclineServices(selectedExpensesForApprovals, 3, (string result, List<ResultMessage> messages) =>
                        {
                            try
                            {
                                CallApprovePopup(result, messages, CultureUtility.GetResxNameByValue("Btn_Approve"), hasDeclines: false);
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
                    else if (selectedExpensesForDeclines != null && selectedExpensesForDeclines.Any())
                    {
                        // With only declines pending, no service call is made here. The busy flag
                        // is released and the decline popup opens, which sends the declines once
                        // reasons are picked.
                        IsBusy = false;
                        CallDeclineProcess();
                    }
                    else
                    {
                        IsBusy = false;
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

        void CallApproveDeclineServices(List<ExpenseApprovalStep> approveDeclineList, int actionTypeID, Action<string, List<ResultMessage>> callback)
        {
            // Set again here because the decline path calls this method directly, without going
            // through PerformApprovesAndDeclines.
            IsBusy = true;

            ApproveDeclineExpenseRequest request = new ApproveDeclineExpenseRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ExpenseApprovalSteps = approveDeclineList.Select(x =>
                {
                    x.ActionID = actionTypeID;
                    return x;
                }).ToList()
            };

            ServiceCaller.CallHostService<ApproveDeclineExpenseRequest, ApproveDeclineExpenseResponse>(request, "ApproveDeclineExpenseRequest", (r) =>
            {
                try
                {
                    // On success the callback gets the comma-separated SuccessIDs and no messages.
                    // On failure it gets an empty string and the server's ResultMessages.
                    if (r.ResultSuccess)
                    {
                        callback(r.SuccessIDs, new List<ResultMessage>());
                    }
                    else
                    {
                        callback(string.Empty, r.ResultMessages);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs after the callback, so the busy flag is cleared even if the callback
                    // throws.
                    IsBusy = false;
                }
            });
        }

        void CallApprovePopup(string resultSuccessIDs, List<ResultMessage> messages, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            List<string> successIDs = new List<string>();

            if (!string.IsNullOrEmpty(resultSuccessIDs))
            {
                // Any success means the list is out of date, so CloseActionPopupCommand will
                // reload it.
                IsReloadRequired = true;
                // Example: "101, 205" splits into "101" and " 205". The Trim in the comparison
                // below still matches report 205.
                successIDs = resultSuccessIDs.Split(',').ToList();
            }

            // hasApprovals picks whether the result lists the approve steps or the decline steps.
            List<ExpenseApprovalStep> expenseActionList = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == (hasApprovals ? ApprovalActionType.Approve : ApprovalActionType.Decline)).ToList();

            TelnotraApprovalPopup actionApprovalPopup = new TelnotraApprovalPopup(isVisibleMailOption: hasDeclines, isVisibleManagerSelect: false) { HeaderCaption = title };
            // Only when declines are still pending does the popup get a way to open the decline
            // step.
            if (hasDeclines)
            {
                actionApprovalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            actionApprovalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = actionApprovalPopup;
            List<MessageApprove> arryMessage = new List<MessageApprove>();

            // With no success IDs, the popup shows the server's messages as errors. If there are
            // none, it shows one failure entry with no title.
            if (successIDs.Count == 0)
            {
                if (messages.Count > 0)
                {
                    foreach (ResultMessage resultMessage in messages)
                    {
                        MessageApprove messageApprove = new MessageApprove();
                        messageApprove.Title = resultMessage.Message.ToString();
                        messageApprove.IsSuccess = false;
                        arryMessage.Add(messageApprove);
                    }
                }
                else
                {
                    MessageApprove messageApprove = new MessageApprove();
                    messageApprove.IsSuccess = false;
                    arryMessage.Add(messageApprove);
                }
                actionApprovalPopup.ErrorMessages = arryMessage;
            }
            else
            {
                foreach (ExpenseApprovalStep expenseAction in expenseActionList)
                {
                    // Each step starts as failed and is marked successful only if its ExpRptID is
                    // in the returned ID list.
                    MessageApprove messageApprove = new MessageApprove() { PkID = expenseAction.ExpRptID.ToString(), Title = expenseAction.ExpenseName, IsSuccess = false };
                    foreach (string successID in successIDs)
                    {
                        if (successID.Trim() == expenseAction.ExpRptID.ToString())
                        {
                            messageApprove.IsSuccess = true;
                        }
                    }
                    arryMessage.Add(messageApprove);
                }

                actionApprovalPopup.SuccessMessages = arryMessage;
            }
        }

        void CallDeclineProcess()
        {
            var expenseActions = SelectedExpensesForApprovals.Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();

            if (expenseActions.Any())
            {
                // Rebuilt on every call, so reasons picked in an earlier decline popup are not
                // kept.
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var item in expenseActions)
                {
                    // PkID is set to the report ID so DeclineProcessCommand can match each reason
                    // back to its step.
                    DeclineReasons.Add(new DeclineReason() { PkID = item.ExpRptID, Title = item.ExpenseName.ToString(), ReasonText = CultureUtility.GetResxNameByValue("Select_Reason") });
                }
                if (DeclineReasons.Any())
                {
                    IsApprovePopupVisible = true;
                    TelnotraDeclinePopup declinePopup = new TelnotraDeclinePopup(isVisibleMailOption: false)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineProccessCommand = DeclineProcessCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };

                    // Nothing is shown when no decline is pending, and the current popup stays as
                    // it is.
                    ApprovePopOverConentview.Content = declinePopup;
                }
            }
        }

        void NavigateToExpenseDetailsPage(ExpenseInfo expense)
        {
            // Built from SelectedApproveExpense, not the expense parameter, so callers must set
            // SelectedApproveExpense first. A missing ClientID becomes 0, and CreateDate is used
            // as the display date.
            AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(expense: new ExpenseReport()
            {
                ExpRptID = SelectedApproveExpense.ExpenseReportID,
                ExpRptDesc = SelectedApproveExpense.Name,
                ClientID = SelectedApproveExpense.ClientID.GetValueOrDefault(),
                ClientName = SelectedApproveExpense.ClientName,
                ApprovalStepID = SelectedApproveExpense.ApprovalStepID,
                ExpenseDateDisplay = SelectedApproveExpense.CreateDate,
                RequisitionTypeID = SelectedApproveExpense.RequisitionTypeID
            }));
        }
        #endregion
    }
}
