/*
 * Drives a paged, filterable list of the signed-in resource's pay history and opens a selected
 * entry's pay statement as a PDF. LoadResourcePaymentHistories builds a FilterPayHistoriesRequest
 * from the values held in FilterResourcePaymentVM and asks the host service for ten rows past
 * those already shown. It merges the returned rows into TempPayHistories and republishes the bound
 * collection. The constructor does the first load, the threshold command loads further pages on
 * scroll, and ApplyCommand validates the filter and restarts from offset zero. IsBusy is set by
 * every load and by the statement download, so only one request runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ViewResourcePayHistoryPageViewModel : BaseListViewModel
    {
        #region Private Variables

        /// <summary>
        /// Accumulates the rows fetched since the last fresh or filtered load; each response is
        /// merged here and the bound collection is rebuilt from this list, so rows shown always
        /// equal rows held here.
        /// </summary>
        private List<PayHistory> _tempPayHistories;
        /// <summary>
        /// Holds the filter page's state: it is the page SearchCommand navigates to and the source
        /// of every filter field read by validation and request building.
        /// </summary>
        private FilterResourcePayHistoryPageViewModel _filterResourcePaymentVM;
        private System.Collections.ObjectModel.ObservableCollection<PayHistory> _resourcePaymentHistories;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;

        #endregion

        #region Public Binding Properties

        /// <summary>
        /// List to store the PayHistoryitems temporarily
        /// </summary>
        public List<PayHistory> TempPayHistories
        {
            get
            {
                // Created on first read so callers never see null; a filtered load swaps in an
                // empty list to drop the earlier rows.
                return _tempPayHistories ?? (_tempPayHistories = new List<PayHistory>());
            }
            set
            {
                _tempPayHistories = value;
            }
        }

        /// <summary>
        /// Property to show/hide and bind the Filter view
        /// </summary>
        public FilterResourcePayHistoryPageViewModel FilterResourcePaymentVM
        {
            get
            {
                return _filterResourcePaymentVM ?? (_filterResourcePaymentVM = new FilterResourcePayHistoryPageViewModel());
            }
            set
            {
                // A null assignment is ignored, so the getter's instance survives and the filter
                // reads in the load never hit null.
                if (value != null)
                {
                    SetProperty(ref _filterResourcePaymentVM, value, nameof(FilterResourcePaymentVM));
                }
            }
        }

        /// <summary>
        /// List of Earning statements
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PayHistory> ResourcePaymentHistories
        {
            get
            {
                return _resourcePaymentHistories ?? (_resourcePaymentHistories = new System.Collections.ObjectModel.ObservableCollection<PayHistory>());
            }
            set
            {
                // Each page merge assigns a new collection instance, and that assignment raises
                // the change notification the view relies on; null is ignored.
                if (value != null)
                {
                    SetProperty(ref _resourcePaymentHistories, value, nameof(ResourcePaymentHistories));
                }
            }
        }

        #endregion

        #region Public Command Properties

        /// <summary>
        /// Command to navigate to the Search page
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                // Opens the filter page bound to this same FilterResourcePaymentVM instance, so
                // edits made there are what validation and the next load read; unlike the other
                // commands it has no busy check.
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(this, FilterResourcePaymentVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _searchCommand = value;
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                   {
                       try
                       {
                           // Swaps in a default filter instance; the list already shown is not
                           // reloaded until ApplyCommand runs.
                           FilterResourcePaymentVM = new FilterResourcePayHistoryPageViewModel();
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, obj => !IsBusy));
            }
            set
            {
                _resetCommand = value;
            }
        }

        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command(obj =>
                {
                    try
                    {
                        // Validate filter request before calling API
                        var errorMessage = string.Empty;
                        // A failed check leaves the list and the filter page as they are and shows
                        // only the first error found.
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            // Order matters: the flag must be set and the collection emptied
                            // before loading, or the 'all loaded' check could return early and the
                            // request would use the old row count as its offset instead of zero.
                            IsFromFilter = true;
                            ResourcePaymentHistories = new System.Collections.ObjectModel.ObservableCollection<PayHistory>();
                            LoadResourcePaymentHistories();
                            // Leaves the filter page right after starting the load; the results
                            // are applied by the service callback.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            // Show validation alert message
                            DialogService.InfoDailog(errorMessage, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, obj => !IsBusy));
            }
            set
            {
                _applyCommand = value;
            }
        }

        /// <summary>
        /// Bound to the list's remaining-items threshold; its load passes true, so a scroll load
        /// does not set ItemTreshold back to 1.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        public ICommand DetailPageNavigationCommand { get; set; }
        #endregion

        #region  Contructor

        public ViewResourcePayHistoryPageViewModel()
        {
            try
            {
                // Get the Page Header
                DetailPageHeader = CultureUtility.GetResxNameByValue("Payment_History", false);

                // The first page is requested here, before the commands below exist; with an empty
                // collection the load goes straight to the request.
                LoadResourcePaymentHistories();

                // Command for loading more data on scroll
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadResourcePaymentHistories(true);
                }, obj => !IsBusy);

                // Command to view the pay statement of the selected item
                DetailPageNavigationCommand = new Command<PayHistory>((selectedPayHistory) =>
                {
                    try
                    {
                        // Each tapped PayHistory is handed to NavigateToDetailPage; exceptions
                        // while building the request are logged here, those raised in the response
                        // handler are logged inside it.
                        NavigateToDetailPage(selectedPayHistory);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to validate Filter Request like Max/Min Pay date,Wage,Expense,PayTotal
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            // A min/max pair is checked only when both bounds are filled in, so a single bound
            // always passes. Checks run in the order dates, wage, expense, pay total and stop at
            // the first failure, whose message returns through errorMessage; true is passed only
            // for the date pair.
            errorMessage = string.Empty;
            // Validate Min and Max dates

            if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinPayDate) && !string.IsNullOrEmpty(FilterResourcePaymentVM.MaxPayDate))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterResourcePaymentVM.MinPayDate, FilterResourcePaymentVM.MaxPayDate, true, out errorMessage))
                {
                    return false;
                }
            }

            // Validate Min and Max Wage

            if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinWage) && !string.IsNullOrEmpty(FilterResourcePaymentVM.MaxWage))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterResourcePaymentVM.MinWage, FilterResourcePaymentVM.MaxWage, false, out errorMessage))
                {
                    return false;
                }
            }

            // Validate Min and Max Expense

            if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinExpense) && !string.IsNullOrEmpty(FilterResourcePaymentVM.MaxExpense))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterResourcePaymentVM.MinExpense, FilterResourcePaymentVM.MaxExpense, false, out errorMessage))
                {
                    return false;
                }
            }

            // Validate Min and Max PayTotal

            if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinPayTotal) && !string.IsNullOrEmpty(FilterResourcePaymentVM.MaxPayTotal))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterResourcePaymentVM.MinPayTotal, FilterResourcePaymentVM.MaxPayTotal, false, out errorMessage))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Method to fetch the pay statement and open it as an attachment
        /// </summary>
        /// <param name="selectedPayHistory"></param>
        private void NavigateToDetailPage(PayHistory selectedPayHistory)
        {
            // Busy guard: a tap while any load or download is running does nothing, and IsBusy is
            // cleared again only in the response callback's finally.
            if (IsBusy)
            {
                return;
            }

            // Marks the view busy before building the request; the statement is identified by
            // EarnStatementID, the check number sent as text and the client converted to Int32.
            IsBusy = true;
            // Constructing the data to be sent in request
            var earningsRequest = new MemberEarningsStatementsRequest
            {
                EarnStatementID = selectedPayHistory.EarnStatementID,
                CheckNumber = selectedPayHistory.CheckNumber.ToString(),
                ClientID = Convert.ToInt32(selectedPayHistory.ClientID),
                LoggedonUser = UserSession.LoggedonUser
            };

            // Call API to get the details for the selected item
            ServiceCaller.CallHostService<MemberEarningsStatementsRequest, MemberEarningsStatementsResponse>(earningsRequest, "GetMemberEarningsStatementsRequest",
                response =>
                {
                    try
                    {
                        var fileHelper = new Controls.FileHelper();
                        if (response.ResultSuccess)
                        {
                            // The saved file is named after the check number with a .pdf
                            // extension, run through FileNameValidator; check number 1042 gives
                            // the candidate name 1042.pdf.
                            var fileName = FileNameValidator.GetValidFileName(selectedPayHistory.CheckNumber.ToString() + ".pdf");
                            // The attachment page opens only when SaveFiles reports success; a
                            // failed save shows nothing further.
                            if (fileHelper.SaveFiles(fileName, response.OutputPDFStream))
                            {
                                AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "Pay_Statement"));
                            }
                        }
                        else
                        {
                            // Service-level failures are reported from the response itself.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared in finally so an exception while saving or navigating cannot
                        // leave every busy-gated command disabled.
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Method to Fetch Payment Histories
        /// </summary>
        /// <param name="isFromLoadMore"></param>
        private void LoadResourcePaymentHistories(bool isFromLoadMore = false)
        {
            // Same busy guard as the detail download; a scroll or filter load that arrives during
            // a request is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // If all records are already loaded, stop the api call
            if (ResourcePaymentHistories.Any() && ResourcePaymentHistories.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // Passing the guard above means the list is empty or short of RecordCount, so this
            // test holds on every path that reaches it.
            if ((ResourcePaymentHistories.Count <= 0) || (ResourcePaymentHistories.Count < RecordCount) || IsFromFilter)
            {
                // If it's a fresh load then hide the list and show the loader
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // Constructing the data to be sent in request
                var filteredResourcePaymentHistoriesRequest = new FilterPayHistoriesRequest
                {
                    ResourceID = UserSession.CurrentUserInfo.ResourceID,
                    LoggedonUser = UserSession.LoggedonUser,
                    PageSize = 10
                };
                // The selected division's Value becomes the ClientID only when the division text
                // is filled, is not the localized placeholder and a selection object exists; any
                // other case falls back to the signed-in user's own client.
                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.Division) && FilterResourcePaymentVM.Division != CultureUtility.GetResxNameByValue("SelectWithDots", false)
                    && (FilterResourcePaymentVM.SelectedDivision != null))
                {
                    filteredResourcePaymentHistoriesRequest.ClientID = Convert.ToInt32(FilterResourcePaymentVM.SelectedDivision.Value);
                }
                else
                {
                    filteredResourcePaymentHistoriesRequest.ClientID = UserSession.CurrentUserInfo.ClientID;
                }

                // Offset will be the count of items already fetched
                if (IsFromFilter)
                {
                    // To clear the data of earlier list
                    filteredResourcePaymentHistoriesRequest.OffSet = 0;
                    // A filtered load restarts at offset zero and drops the accumulated rows so
                    // they cannot mix with the new result; clearing the flag makes later scroll
                    // loads page normally.
                    TempPayHistories = new List<PayHistory>();
                    IsFromFilter = false;
                }
                else
                {
                    // The paging offset equals the rows already shown: with 20 rows and page size
                    // 10 the request asks for rows 20 to 29.
                    filteredResourcePaymentHistoriesRequest.OffSet = ResourcePaymentHistories.Count;
                }

                // Dates are sent only when entered, after CultureUtility.GetDateValueInEnglish
                // converts the entered text.
                if (FilterResourcePaymentVM.MinPayDate != null && !string.IsNullOrEmpty(FilterResourcePaymentVM.MinPayDate))
                {
                    filteredResourcePaymentHistoriesRequest.MinPayDate = CultureUtility.GetDateValueInEnglish(FilterResourcePaymentVM.MinPayDate);
                }

                if (FilterResourcePaymentVM.MaxPayDate != null && !string.IsNullOrEmpty(FilterResourcePaymentVM.MaxPayDate))
                {
                    filteredResourcePaymentHistoriesRequest.MaxPayDate = CultureUtility.GetDateValueInEnglish(FilterResourcePaymentVM.MaxPayDate);
                }

                if (FilterResourcePaymentVM.CheckNumber != null && !string.IsNullOrEmpty(FilterResourcePaymentVM.CheckNumber))
                {
                    filteredResourcePaymentHistoriesRequest.CheckNumber = FilterResourcePaymentVM.CheckNumber;
                }

                // Amount bounds are sent as the entered strings; empty ones stay unset on the
                // request.
                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinWage))
                {
                    filteredResourcePaymentHistoriesRequest.MinWage = FilterResourcePaymentVM.MinWage;
                }

                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MaxWage))
                {
                    filteredResourcePaymentHistoriesRequest.MaxWage = FilterResourcePaymentVM.MaxWage;
                }

                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinExpense))
                {
                    filteredResourcePaymentHistoriesRequest.MinExpense = FilterResourcePaymentVM.MinExpense;
                }

                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MaxExpense))
                {
                    filteredResourcePaymentHistoriesRequest.MaxExpense = FilterResourcePaymentVM.MaxExpense;
                }

                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MinPayTotal))
                {
                    filteredResourcePaymentHistoriesRequest.MinPayTotal = FilterResourcePaymentVM.MinPayTotal;
                }

                if (!string.IsNullOrEmpty(FilterResourcePaymentVM.MaxPayTotal))
                {
                    filteredResourcePaymentHistoriesRequest.MaxPayTotal = FilterResourcePaymentVM.MaxPayTotal;
                }

                // The sort column is sent only when a real column was picked rather than the
                // localized placeholder, while the ascending flag below is sent every time.
                if (FilterResourcePaymentVM.SortColumnText != CultureUtility.GetResxNameByValue("SelectWithDots", false))
                {
                    filteredResourcePaymentHistoriesRequest.SortColumnName = FilterResourcePaymentVM.SortBy;
                }

                filteredResourcePaymentHistoriesRequest.IsSortInAscendingOrder = FilterResourcePaymentVM.IsSortInAscendingOrder;



                ServiceCaller.CallHostService<FilterPayHistoriesRequest, PayHistoryResponse>(filteredResourcePaymentHistoriesRequest, "FilterPayHistoriesRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // RecordCount is refreshed from every successful response and drives
                            // the 'all loaded' check on the next load; zero shows the no-records
                            // view.
                            RecordCount = response.RecordCount;
                            IsVisibleNoRecords = RecordCount == 0;
                            // An empty page also ends scroll loading, and the rows already shown
                            // stay as they are.
                            if (!response.PayHistories.Any())
                            {
                                // Disable infinite loading in scroll
                                ItemTreshold = -1;
                                return;
                            }
                            foreach (var resitem in response.PayHistories)
                            {
                                // Rows already held with the same EarnStatementID are skipped, so
                                // a page that overlaps an earlier one adds no duplicates.
                                if (!TempPayHistories.Any(p => p.EarnStatementID == resitem.EarnStatementID))
                                {
                                    if (!string.IsNullOrEmpty(resitem.Expense))
                                    {
                                        // IsExpenseVisible uses only the text before the first
                                        // space, parsed with the invariant culture: a first token
                                        // of 12.50 shows the expense, 0 hides it. Text that does
                                        // not parse throws, the collection is not republished for
                                        // that page and the exception is logged.
                                        var expense = resitem.Expense.Split(' ');
                                        resitem.IsExpenseVisible = Convert.ToDouble(expense[0], CultureInfo.InvariantCulture) > 0;
                                    }
                                    TempPayHistories.Add(resitem);
                                }
                            }
                            // A new collection instance is published rather than items added one
                            // by one, so the setter raises a single change notification for the
                            // whole list.
                            ResourcePaymentHistories = TempPayHistories.ToObservableCollection();
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared here on success, failure and exception alike, which is what lets
                        // the next load or tap run.
                        IsBusy = false;
                    }
                });
            }
        }
        #endregion
    }
}
