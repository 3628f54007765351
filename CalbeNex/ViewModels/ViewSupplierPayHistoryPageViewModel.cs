/*
 * Drives a paged, filterable list of supplier payments and opens the payment references for a
 * tapped entry. LoadSupplierPaymentHistories builds a SupplierPaymentsRequest from
 * FilterSupplierPaymentVM, requests ten rows past those already shown, merges them into
 * TempPayHistories by CheckID and republishes the bound collection. The constructor wires the
 * scroll and tap commands before the first load, and ApplyCommand validates the filter, empties
 * the list and restarts from offset zero. IsBusy guards each load so only one request runs at a
 * time and also blocks the commands that check it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ViewSupplierPayHistoryPageViewModel : BaseListViewModel
    {
        #region Private Variables

        /// <summary>
        /// Accumulates the rows fetched since the last fresh or filtered load; the bound collection
        /// is rebuilt from this list after every page.
        /// </summary>
        private List<SupplierPayment> _tempPayHistories;
        /// <summary>
        /// Filter page state: the page SearchCommand opens, and the source read by validation and
        /// by request building.
        /// </summary>
        private FilterSupplierPayHistoryPageViewModel _filterSupplierPaymentVM;
        private System.Collections.ObjectModel.ObservableCollection<SupplierPayment> _supplierPaymentHistories;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;

        #endregion

        #region Public Binding Properties

        /// <summary>
        /// List to store the PayHistoryitems temporarily
        /// </summary>
        public List<SupplierPayment> TempPayHistories
        {
            get
            {
                // Created on first read so callers never see null; a filtered load replaces it
                // with an empty list.
                return _tempPayHistories ?? (_tempPayHistories = new List<SupplierPayment>());
            }
            set
            {
                _tempPayHistories = value;
            }
        }

        /// <summary>
        /// Prpertyto show/hide and bind the Filter view
        /// </summary>
        public FilterSupplierPayHistoryPageViewModel FilterSupplierPaymentVM
        {
            get
            {
                return _filterSupplierPaymentVM ?? (_filterSupplierPaymentVM = new FilterSupplierPayHistoryPageViewModel());
            }
            set
            {
                // A null assignment is ignored, so filter reads in the load never hit null.
                if (value != null)
                {
                    SetProperty(ref _filterSupplierPaymentVM, value, nameof(FilterSupplierPaymentVM));
                }
            }
        }

        /// <summary>
        /// List of Payhistory
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SupplierPayment> SupplierPaymentHistories
        {
            get
            {
                return _supplierPaymentHistories ?? (_supplierPaymentHistories = new System.Collections.ObjectModel.ObservableCollection<SupplierPayment>());
            }
            set
            {
                if (value != null)
                {
                    // Each page merge assigns a new instance here, which raises the change
                    // notification the view relies on; null is ignored.
                    SetProperty(ref _supplierPaymentHistories, value, nameof(SupplierPaymentHistories));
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
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Opens the filter page on this same instance, so its edits are what the
                        // next Apply reads; there is no busy check here.
                        AppNavigationService.NavigateTo(this, FilterSupplierPaymentVM);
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
                           // Swaps in a default filter; the list shown is not reloaded until
                           // ApplyCommand runs.
                           FilterSupplierPaymentVM = new FilterSupplierPayHistoryPageViewModel();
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
                        // A failed check leaves the list and filter page unchanged and shows the
                        // first error found.
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            // The flag must be set and the collection emptied before loading, or
                            // the 'all loaded' check could return early and the old row count
                            // would be sent as the offset.
                            IsFromFilter = true;
                            SupplierPaymentHistories = new System.Collections.ObjectModel.ObservableCollection<SupplierPayment>();
                            LoadSupplierPaymentHistories();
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
        /// Bound to the list's remaining-items threshold; its load passes true so ItemTreshold is
        /// not set back to 1 during scrolling.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        public ICommand DetailPageNavigationCommand { get; set; }
        #endregion

        #region  Contructor

        public ViewSupplierPayHistoryPageViewModel()
        {
            try
            {
                // Get the Page Header
                DetailPageHeader = CultureUtility.GetResxNameByValue("Payment_History", false);

                // Command for loading more data on scroll
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadSupplierPaymentHistories(true);
                }, obj => !IsBusy);

                // Command to view PaymentReferences page
                DetailPageNavigationCommand = new Command<SupplierPayment>((selectedPayHistory) =>
                {
                    try
                    {
                        // Opening the references page needs no service call, so IsBusy is not
                        // touched; the command's CanExecute still rejects taps while a load runs.
                        AppNavigationService.NavigateTo(new PaymentReferencesPageViewModel(selectedPayHistory));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy);

                // The first page is requested only after both commands are assigned.
                LoadSupplierPaymentHistories();
                
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to validate Filter Request like Max/Min Check date and Check amount
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            // A min/max pair is checked only when both bounds are filled in. Dates are checked
            // before amounts and the first failure returns false with its message; true is passed
            // only for the date pair.
            errorMessage = string.Empty;
            // Validate Min and Max dates
            if (!string.IsNullOrEmpty(FilterSupplierPaymentVM.MinCheckDate) && !string.IsNullOrEmpty(FilterSupplierPaymentVM.MaxCheckDate))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterSupplierPaymentVM.MinCheckDate, FilterSupplierPaymentVM.MaxCheckDate, true, out errorMessage))
                {
                    return false;
                }
            }

            // Validate Min and Max Check Amount
            if (!string.IsNullOrEmpty(FilterSupplierPaymentVM.MinCheckAmount) && !string.IsNullOrEmpty(FilterSupplierPaymentVM.MaxCheckAmount))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterSupplierPaymentVM.MinCheckAmount, FilterSupplierPaymentVM.MaxCheckAmount, false, out errorMessage))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Method to Fetch Payment Histories
        /// </summary>
        /// <param name="isFromLoadMore"></param>
        private void LoadSupplierPaymentHistories(bool isFromLoadMore = false)
        {
            // Busy guard: a load arriving during a request is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // If all records are already loaded, stop the api call
            if (SupplierPaymentHistories.Any() && SupplierPaymentHistories.Count == RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // A list longer than RecordCount with no pending filter matches none of these tests
            // and takes the else branch below.
            if ((SupplierPaymentHistories.Count <= 0) || (SupplierPaymentHistories.Count < RecordCount) || IsFromFilter)
            {
                // If it's a fresh load then hide the list and show the loader
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // Constructing the data to be sent in request
                var filteredSupplierPaymentHistoriesRequest = new SupplierPaymentsRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    PageSize = 10
                };

                // Offset will be the count of items already fetched
                if (IsFromFilter)
                {
                    // To clear the data of earlier list
                    filteredSupplierPaymentHistoriesRequest.OffSet = 0;
                    // A filtered load restarts at offset zero and drops the accumulated rows;
                    // clearing the flag makes later scroll loads page normally.
                    TempPayHistories = new List<SupplierPayment>();
                    IsFromFilter = false;
                }
                else
                {
                    // The offset equals rows already shown: with 30 rows and page size 10 the
                    // request asks for rows 30 to 39.
                    filteredSupplierPaymentHistoriesRequest.OffSet = SupplierPaymentHistories.Count;
                }

                // VendorID is set only for a real agreement choice: non-empty text that is not the
                // localized placeholder, with a SelectedAgreement present; otherwise VendorID is
                // left unset.
                if (!string.IsNullOrEmpty(FilterSupplierPaymentVM.VendorAgreement) && FilterSupplierPaymentVM.VendorAgreement != CultureUtility.GetResxNameByValue("SelectWithDots", false)
                    && (FilterSupplierPaymentVM.SelectedAgreement != null))
                {
                    filteredSupplierPaymentHistoriesRequest.VendorID = Convert.ToInt32(FilterSupplierPaymentVM.SelectedAgreement.VendorID);
                }
                // Dates are sent only when entered, converted by
                // CultureUtility.GetDateValueInEnglish.
                if (FilterSupplierPaymentVM.MinCheckDate != null && !string.IsNullOrEmpty(FilterSupplierPaymentVM.MinCheckDate))
                {
                    filteredSupplierPaymentHistoriesRequest.MinCheckDate = CultureUtility.GetDateValueInEnglish(FilterSupplierPaymentVM.MinCheckDate);
                }

                if (FilterSupplierPaymentVM.MaxCheckDate != null && !string.IsNullOrEmpty(FilterSupplierPaymentVM.MaxCheckDate))
                {
                    filteredSupplierPaymentHistoriesRequest.MaxCheckDate = CultureUtility.GetDateValueInEnglish(FilterSupplierPaymentVM.MaxCheckDate);
                }

                if (FilterSupplierPaymentVM.CheckNumber != null && !string.IsNullOrEmpty(FilterSupplierPaymentVM.CheckNumber))
                {
                    filteredSupplierPaymentHistoriesRequest.CheckNum = FilterSupplierPaymentVM.CheckNumber;
                }

                // Amount bounds are sent as the entered strings; empty ones stay unset.
                if (!string.IsNullOrEmpty(FilterSupplierPaymentVM.MinCheckAmount))
                {
                    filteredSupplierPaymentHistoriesRequest.MinCheckAmount = FilterSupplierPaymentVM.MinCheckAmount;
                }

                if (!string.IsNullOrEmpty(FilterSupplierPaymentVM.MaxCheckAmount))
                {
                    filteredSupplierPaymentHistoriesRequest.MaxCheckAmount = FilterSupplierPaymentVM.MaxCheckAmount;
                }

                // The sort column is sent only when a real column was chosen; the ascending flag
                // is sent every time.
                if (FilterSupplierPaymentVM.SortColumnText != CultureUtility.GetResxNameByValue("SelectWithDots", false))
                {
                    filteredSupplierPaymentHistoriesRequest.SortColumnName = FilterSupplierPaymentVM.SortBy;
                }

                filteredSupplierPaymentHistoriesRequest.IsSortInAscendingOrder = FilterSupplierPaymentVM.IsSortInAscendingOrder;


                ServiceCaller.CallHostService<SupplierPaymentsRequest, SupplierPaymentsResponse>(filteredSupplierPaymentHistoriesRequest, "GetSupplierPaymentsRequest", (response) =>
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
                            // An empty page ends scroll loading and keeps the rows already shown.
                            if (!response.SupplierPayments.Any())
                            {
                                // Disable infinite loading in scroll
                                ItemTreshold = -1;
                                return;
                            }
                            foreach (var supItem in response.SupplierPayments)
                            {
                                // Payments already held with the same CheckID are skipped, so
                                // overlapping pages add no duplicates.
                                if (!TempPayHistories.Any(p => p.CheckID == supItem.CheckID))
                                {
                                    TempPayHistories.Add(supItem);
                                }
                            }
                            // A new collection instance is published so the setter raises one
                            // change notification for the whole list.
                            SupplierPaymentHistories = TempPayHistories.ToObservableCollection();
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
                        // Cleared in finally on success, failure and exception, which lets the
                        // next load run.
                        IsBusy = false;
                    }
                });
            }
            else
            {
                // Nothing is requested on this path, so IsBusy is released here; otherwise every
                // later load would return at the busy guard.
                IsBusy = false;
            }
        }
        #endregion
    }
}
