/*
 * Shows the user's expense reports as a list loaded ten at a time from the host service, filtered
 * by the criteria held in a FilterViewExpensePageViewModel. The constructor starts the first load,
 * ItemTresholdReachedCommand loads more, and ApplyCommand checks the date range, resets paging and
 * reloads before going back from the search page. LoadExpenses copies the filter into a request,
 * and its callback decorates each new report with captions for the user's type, adds it to
 * TempExpenses unless its ExpRptID is already there, and rebuilds ExpenseReports from that list.
 * IsBusy allows one load at a time, and ItemTreshold -1 marks that nothing more is to be fetched.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ViewExpensePageViewModel : BaseListViewModel
    {
        #region Private Properties
        /// <summary>
        /// True for resource users; makes each loaded report show its submit date instead of a
        /// resource name.
        /// </summary>
        private bool isResource;
        /// <summary>
        /// True for client managers and vendors; copied onto each loaded report as IsClientVisible.
        /// </summary>
        private bool isClientVisible;
        private ExpenseReport _selectedExpense;
        /// <summary>
        /// Every unique report loaded since the last filter apply; duplicates are checked against
        /// it and ExpenseReports is rebuilt from it after each page.
        /// </summary>
        private List<ExpenseReport> _tempExpenses;
        private ObservableCollection<ExpenseReport> _expenseReports;
        private FilterViewExpensePageViewModel _filterExpensesVM;
        private bool _isAddExpenseVisible;
        /// <summary>
        /// ItemTreshold as it stood when the constructor ran, restored on Apply because
        /// LoadExpenses sets ItemTreshold to -1 once everything is loaded.
        /// </summary>
        private int _initialItemTreshold;
        #endregion

        #region Public Properties    

        public ExpenseReport SelectedExpense
        {
            get { return _selectedExpense; }
            set { SetProperty(ref _selectedExpense, value); }
        }

        public List<ExpenseReport> TempExpenses
        {
            get { return _tempExpenses ?? (_tempExpenses = new List<ExpenseReport>()); }
            set { SetProperty(ref _tempExpenses, value); }
        }
        public ObservableCollection<ExpenseReport> ExpenseReports
        {
            get { return _expenseReports ?? (_expenseReports = new ObservableCollection<ExpenseReport>()); }
            set { SetProperty(ref _expenseReports, value); }
        }

        /// <summary>
        /// Created on first read; the same instance is handed to the search page and read by
        /// LoadExpenses, so edits made there apply on the next load.
        /// </summary>
        public FilterViewExpensePageViewModel FilterExpensesVM
        {
            get { return _filterExpensesVM ?? (_filterExpensesVM = new FilterViewExpensePageViewModel()); }
            set { SetProperty(ref _filterExpensesVM, value); }
        }

        public bool IsAddExpenseVisible
        {
            get { return _isAddExpenseVisible; }
            set { SetProperty(ref _isAddExpenseVisible, value); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Set in the constructor to load the next page; disabled while IsBusy is set.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Opens the detail page for the report passed as the command parameter, not for
        /// SelectedExpense.
        /// </summary>
        public ICommand DetailPageCommand
        {
            get => _detailPageCommand ?? (_detailPageCommand = new Command<ExpenseReport>((ExpenseReport selectedExpense) =>
            {
                try
                {
                    AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(selectedExpense), false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set { _detailPageCommand = value; }
        }
        private ICommand _detailPageCommand { get; set; }

        /// <summary>
        /// Opens the search page on FilterExpensesVM, so criteria carry over between visits until
        /// ResetCommand replaces the instance.
        /// </summary>
        public Command SearchCommand
        {
            get => _searchCommand ?? (_searchCommand = new Command(() =>
            {
                try
                {
                    AppNavigationService.NavigateTo(this, FilterExpensesVM);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set { _searchCommand = value; }
        }
        private Command _searchCommand;

        /// <summary>
        /// Swaps in a new filter instance, whose constructor restores the user-type defaults; the
        /// list itself isn't reloaded here.
        /// </summary>
        public ICommand ResetCommand
        {
            get => _resetCommand ?? (_resetCommand = new Command(obj =>
            {
                try
                {
                    FilterExpensesVM = new FilterViewExpensePageViewModel();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
                      _ => !IsBusy));
            set { _resetCommand = value; }
        }
        private ICommand _resetCommand;

        public ICommand ApplyCommand
        {
            get => _applyCommand ?? (_applyCommand = new Command(obj =>
            {
                try
                {
                    string error = string.Empty;
                    if (ValidateExpenseRequest(out error))
                    {
                        // IsFromFilter makes LoadExpenses start at offset 0 and clear
                        // TempExpenses; restoring ItemTreshold undoes a -1 left by the previous
                        // filter; emptying ExpenseReports keeps the all-loaded check from stopping
                        // the new load.
                        IsFromFilter = true;
                        ItemTreshold = _initialItemTreshold;
                        ExpenseReports = new ObservableCollection<ExpenseReport>();
                        LoadExpenses();
                        // LoadExpenses only starts the service call, so navigation back happens
                        // while results may still be arriving.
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
                       _ => !IsBusy));
            set { _applyCommand = value; }
        }
        private ICommand _applyCommand;
        /// <summary>
        /// Command to create a new expense.
        /// </summary>    
        public ICommand AddExpenseCommand
        {
            get => _addExpenseCommand ?? (_addExpenseCommand = new Command(obj =>
            {
                try
                {
                    // Creation is delegated to the flyout menu's NavigationCommonViewModel; if the
                    // root page, flyout, its binding context or its menu items are missing,
                    // nothing happens.
                    if (App.RootPage != null && App.RootPage.Flyout != null)
                    {
                        var leftMenu = App.RootPage.Flyout.BindingContext as NavigationCommonViewModel;
                        if (leftMenu != null && leftMenu.LeftMenuItems != null)
                        {
                            leftMenu.CreateTimeSheetExpenseMethod(true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, obj => !IsBusy));
            set { _addExpenseCommand = value; }
        }
        private ICommand _addExpenseCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public ViewExpensePageViewModel()
           : base()
        {
            try
            {
                isResource = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource;
                isClientVisible = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ClientManager || App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor;
                SetAddExpenseVisibility();
                DetailPageHeader = CultureUtility.GetResxNameByValue("Expense_Reports");
                // Captured before the first load, which may set ItemTreshold to -1 on an empty
                // result.
                _initialItemTreshold = ItemTreshold;
                LoadExpenses();

                // Each call asks for the page after what ExpenseReports already holds.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadExpenses(true);
                }, obj => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fails only when both dates are set and the maximum parses earlier than the minimum;
        /// equal dates pass, and a single or missing date skips the check. error is empty whenever
        /// the result is true.
        /// </summary>
        private bool ValidateExpenseRequest(out string error)
        {
            bool response = true;
            error = string.Empty;
            if (!string.IsNullOrEmpty(FilterExpensesVM.MinSubmitStartDate) && !string.IsNullOrEmpty(FilterExpensesVM.MaxSubmitStartDate))
            {
                if (CultureUtility.GetDateValueInEnglish(FilterExpensesVM.MaxSubmitStartDate) < CultureUtility.GetDateValueInEnglish(FilterExpensesVM.MinSubmitStartDate))
                {
                    response = false;
                    error = CultureUtility.GetResxNameByValue("MaxValue_greaterORequal_MinValue");
                }
                else
                {
                    response = true;
                }
            }
            return response;
        }
        private void LoadExpenses(bool isFromLoadMore = false)
        {
            // A call made while another load runs is dropped, not queued.
            if (IsBusy)
                return;
            IsBusy = true;
            //If all records fetched from Table 
            if (ExpenseReports.Any() && ExpenseReports.Count == RecordCount)
            {
                // Example: RecordCount 25 with pages of 10, 10 and 5 loaded gives Count 25, so no
                // request is sent and ItemTreshold is set to -1.
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // Offset is the number of reports already shown, e.g. 20 after two pages, or 0 on a
            // filter apply.
            var request = new FilterExpensesForSearchRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                PageSize = 10,
                Offset = IsFromFilter ? 0 : ExpenseReports.Count
            };
            // Clears the duplicate check list so the new filter rebuilds the list from its first
            // page; IsFromFilter is reset so later loads page from the current count.
            if (IsFromFilter)
            {
                TempExpenses = new List<ExpenseReport>();
                IsFromFilter = false;
            }

            // A division is sent only when Division is set, isn't the placeholder text and
            // SelectedDivision is present; the selected item's trimmed Name is what goes out.
            if (!string.IsNullOrEmpty(FilterExpensesVM.Division) && FilterExpensesVM.Division != CultureUtility.GetResxNameByValue("SelectWithDots") && FilterExpensesVM.SelectedDivision != null)
            {
                request.ClientName = FilterExpensesVM.SelectedDivision.Name.Trim();
            }

            // Without an agreement selection that passes these checks, the user's own VendorID
            // from the session is sent instead.
            if (!string.IsNullOrEmpty(FilterExpensesVM.VendorAgreement) && FilterExpensesVM.VendorAgreement != CultureUtility.GetResxNameByValue("SelectWithDots") && FilterExpensesVM.SelectedAgreement != null)
            {
                request.VendorID = Convert.ToInt32(FilterExpensesVM.SelectedAgreement.VendorID);
            }
            else
            {
                request.VendorID = App.UserSession.CurrentUserInfo.VendorID;
            }

            request.ResourceName = FilterExpensesVM.ResourceName;
            request.ExpRptDesc = FilterExpensesVM.Descp;
            request.ProjectName = FilterExpensesVM.ProjectName;

            // Only a status with StatusID above 0 is sent, as a one-item list; SelectedStatus is
            // never null here because its getter creates an empty one.
            if (!string.IsNullOrEmpty(FilterExpensesVM.Status) && FilterExpensesVM.Status != CultureUtility.GetResxNameByValue("SelectWithDots") && FilterExpensesVM.SelectedStatus != null && FilterExpensesVM.SelectedStatus.StatusID>0)
            {
                request.Statuses = new List<Statuses>();
                request.Statuses.Add(new Statuses() { StatusID = FilterExpensesVM.SelectedStatus.StatusID});
            }

            // Date strings are parsed with the same helper the validation uses.
            if (FilterExpensesVM.MinSubmitStartDate != null && !string.IsNullOrEmpty(FilterExpensesVM.MinSubmitStartDate))
            {
                request.MinSubmitDate = CultureUtility.GetDateValueInEnglish(FilterExpensesVM.MinSubmitStartDate);
            }
            if (FilterExpensesVM.MaxSubmitStartDate != null && !string.IsNullOrEmpty(FilterExpensesVM.MaxSubmitStartDate))
            {
                request.MaxSubmitDate = CultureUtility.GetDateValueInEnglish(FilterExpensesVM.MaxSubmitStartDate);
            }

            // The sort column is sent unless its text is the placeholder, while the sort direction
            // below is always sent.
            if (FilterExpensesVM.SortColumnText != CultureUtility.GetResxNameByValue("SelectWithDots"))
            {
                request.SortColumnName = FilterExpensesVM.SortBy;
            }

            request.IsSortInAscendingOrder = FilterExpensesVM.IsSortInAscendingOrder;

            ServiceCaller.CallHostService<FilterExpensesForSearchRequest, FilterExpensesForSearchResponse>(request, "FilterExpensesForSearchRequest", (expenseResponse) =>
            {
                try
                {
                    if (expenseResponse.ResultSuccess)
                    {
                        // RecordCount is the total the server reports, and the all-loaded check at
                        // the start of the next call compares against it.
                        RecordCount = expenseResponse.RecordCount;
                        IsVisibleNoRecords = RecordCount == 0;
                        // An empty page ends paging; the return still runs the finally that clears
                        // IsBusy.
                        if (expenseResponse.ExpenseReports.Count == 0)
                        {
                            ItemTreshold = -1;
                            return;
                        }
                        foreach (var expitem in expenseResponse.ExpenseReports)
                        {
                            #region set field captions
                            // Reports already in TempExpenses are skipped by ExpRptID, so an
                            // overlapping page adds nothing twice.
                            if (!TempExpenses.Any(p => p.ExpRptID == expitem.ExpRptID))
                            {
                                // Vendors get the vendor agreement caption, the customer label and
                                // the vendor name; other users get the division caption, label and
                                // client name.
                                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor)
                                {
                                    expitem.DivisiontCaptionValue = CultureUtility.GetResxNameByValue("Vendor_Agreement") + ": ";
                                }
                                else
                                {
                                    expitem.DivisiontCaptionValue = CultureUtility.GetResxNameByValue("Division") + ": ";
                                }
                                // Resource users see the submit date where others see the resource
                                // name, and the resource field is hidden for them.
                                expitem.ResourceNameDisplay = isResource ? expitem.SubmitDate : expitem.ResourceName;
                                expitem.IsResourceVisible = !isResource;
                                expitem.IsClientVisible = isClientVisible;
                                expitem.ClientNameLabel = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor ? CultureUtility.GetResxNameByValue("Customer") : CultureUtility.GetResxNameByValue("Division");

                                expitem.DivisiontNameValue = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor ? expitem.VendorName : expitem.ClientName;

                                TempExpenses.Add(expitem);
                            }
                            #endregion
                        }

                        // A new collection is built from all of TempExpenses each time and
                        // replaces the bound one instead of being appended to.
                        ExpenseReports = TempExpenses.ToObservableCollection();
                    }
                    else
                    {
                        // A failed response is shown to the user, and the list stays as it was.
                        DialogService.ShowMessage(expenseResponse);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs on success, failure and exception alike, so the next load or threshold
                    // call can proceed.
                    IsBusy = false;
                }
            });

        }

        /// <summary>
        /// Hides the add button unless the client expense module is enabled, AllowToAddExpense is
        /// true, and either there is no custom permission matrix or its expense matrix allows
        /// ExpensesEdit. Example: a matrix present with a null ExpensesPermissionMatrix keeps the
        /// button hidden. Null session objects are checked first, so they hide the button instead
        /// of throwing.
        /// </summary>
        private void SetAddExpenseVisibility()
        {
            //AllowToAddExpense Customized Permission
            IsAddExpenseVisible = false;
            if (App.UserSession != null && App.UserSession.CurrentUserInfo != null &&
                App.UserSession.CurrentUserInfo.UserPermissions != null && App.UserSession.CurrentUserInfo.UserPermissions.IsClientExpenseModuleEnabled)
            {
                if (App.UserSession.CurrentUserInfo.UserPermissions.AllowToAddExpense == true)
                {
                    if (App.UserSession.CurrentUserInfo.CustomPermissionMatrix == null || (App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ExpensesPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ExpensesPermissionMatrix.ExpensesEdit))
                    {
                        IsAddExpenseVisible = true;
                    }
                }
            }
        }
        #endregion
    }
}
