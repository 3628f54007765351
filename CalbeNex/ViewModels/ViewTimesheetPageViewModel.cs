/*
 * Lists timesheets for the signed-in user, ten per page, and filters them through a shared
 * FilterTimesheetPageViewModel. The constructor decides whether the add-time button shows,
 * requests the first page and wires ItemTresholdReachedCommand to fetch further pages.
 * LoadTimesheet turns the filter's fields into a FilterTimesheetsForSearchRequest. Its callback
 * merges new timesheets into TempTimeSheetList, skipping IDs already held, and then republishes
 * that list as TimeSheetList. ApplyCommand validates the date ranges, sets IsFromFilter and clears
 * the list so the next load restarts at offset 0, while IsBusy keeps loads from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.CoreServices;
using View = Xamarin.Forms.View;
using Plugin.DeviceInfo;

namespace CalbeNex.ViewModels
{
    public class ViewTimesheetPageViewModel : BaseListViewModel
    {
        bool _isAddTimeVisible;
        public ViewTimesheetPageViewModel()
        {
            try
            {
                DetailPageHeader = Utilities.CultureUtility.GetResxNameByValue("Timesheets_Capital");
                SetAddTimeVisibility();
                LoadTimesheet();
                // Assigned after the first LoadTimesheet call; its CanExecute blocks further pages
                // while a request is outstanding, and LoadTimesheet checks IsBusy again itself.
                ItemTresholdReachedCommand = new Command((obj) => LoadTimesheet(true), (_) => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public bool IsAddTimeVisible
        {
            get { return _isAddTimeVisible; }
            set { SetProperty(ref _isAddTimeVisible, value); }
        }


        FilterTimesheetPageViewModel _filterTimesheetPageVM;
        public FilterTimesheetPageViewModel FilterTimesheetPageVM
        {
            get
            {
                // Created lazily with false and then kept, so its criteria persist across loads
                // until ResetCommand replaces the instance; the setter ignores null.
                return _filterTimesheetPageVM ?? (_filterTimesheetPageVM = new FilterTimesheetPageViewModel(false));
            }
            set
            {
                if (value != null)
                    SetProperty(ref _filterTimesheetPageVM, value);
            }
        }


        private Timesheet _selectedTimesheet;
        public Timesheet SelectedTimesheet
        {
            get { return _selectedTimesheet; }
            set
            {
                if (value != null)
                    SetProperty(ref _selectedTimesheet, value);
            }
        }

        public System.Windows.Input.ICommand ItemTresholdReachedCommand { get; set; }

        private ObservableCollection<Timesheet> _timesheetList;
        public ObservableCollection<Timesheet> TimeSheetList
        {
            get { return _timesheetList ?? (_timesheetList = new ObservableCollection<Timesheet>()); }
            set
            {
                if (value != null)
                    SetProperty(ref _timesheetList, value);
            }
        }

        private ObservableCollection<Timesheet> _tempTimesheetList;
        public ObservableCollection<Timesheet> TempTimeSheetList
        {
            // Accumulates every page loaded since the last filter; its IDs are used to drop
            // duplicates, and TimeSheetList is rebuilt from it after each response.
            get { return _tempTimesheetList ?? (_tempTimesheetList = new ObservableCollection<Timesheet>()); }
            set
            {
                if (value != null)
                    SetProperty(ref _tempTimesheetList, value);
            }
        }

        private Command<Timesheet> _detailPageCommand;
        public Command<Timesheet> DetailPageCommand
        {
            get
            {
                return _detailPageCommand ?? (_detailPageCommand = new Command<Timesheet>((Timesheet item) =>
                {
                    try
                    {
                        // Opens the detail page for the tapped timesheet; blocked while a load is
                        // running.
                        AppNavigationService.NavigateTo(new TimesheetDetailPageViewModel(item, false, false));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set { _detailPageCommand = value; }
        }


        Command _searchCommand;
        public Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Passes this view model together with the shared FilterTimesheetPageVM,
                        // the same instance LoadTimesheet reads its criteria from.
                        AppNavigationService.NavigateTo(this, FilterTimesheetPageVM, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
        }



        ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((obj) =>
                {
                    try
                    {
                        // Swaps in a fresh filter instance; the list is not reloaded until
                        // ApplyCommand runs.
                        FilterTimesheetPageVM = new FilterTimesheetPageViewModel(false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _resetCommand = value; }
        }

        ICommand _applyCommand;
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((obj) =>
                {
                    try
                    {
                        string error = string.Empty;
                        if (CheckValidation(out error))
                        {
                            // IsFromFilter plus an empty TimeSheetList make LoadTimesheet skip its
                            // all-loaded guard and request from offset 0.
                            IsFromFilter = true;
                            TimeSheetList = new ObservableCollection<Timesheet>();
                            LoadTimesheet();
                            // Runs as soon as LoadTimesheet returns, before the response arrives,
                            // and also when LoadTimesheet rejected the timesheet ID or pay amount.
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
                }, (_) => !IsBusy));
            }
            set { _applyCommand = value; }
        }


        ICommand _addTimeCommand;
        public ICommand AddTimeCommand
        {
            get
            {
                return _addTimeCommand ?? (_addTimeCommand = new Command((obj) =>
                {
                    try
                    {

                        // If the root page, its flyout, a NavigationCommonViewModel binding
                        // context or its LeftMenuItems is missing, the command does nothing.
                        if (App.RootPage != null && App.RootPage.Flyout != null)
                        {
                            var menuViewModel = App.RootPage.Flyout.BindingContext as NavigationCommonViewModel;
                            if (menuViewModel != null && menuViewModel.LeftMenuItems != null)
                            {
                                menuViewModel.CreateTimeSheetExpenseMethod(false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _addTimeCommand = value; }
        }


        private void SetAddTimeVisibility()
        {
            IsAddTimeVisible = false;
            // && binds tighter than ||, so a user whose type is not 2 passes this test no matter
            // what the permission matrix says. A missing user info or permission matrix leaves
            // the button hidden.
            if (App.UserSession?.CurrentUserInfo?.UserTypeID != (int)UserType.Manager ||
               App.UserSession.CurrentUserInfo.CustomPermissionMatrix?.TimesheetAllowed == true &&
               App.UserSession.CurrentUserInfo.CustomPermissionMatrix.TimesheetsPermissionMatrix != null &&
               App.UserSession.CurrentUserInfo.CustomPermissionMatrix.TimesheetsPermissionMatrix.TimesheetsEdit)
            {
                // Inside the outer test, only an AllowToAddTimesheet value of exactly true shows
                // the button; null or false keep the false set above.
                if (App.UserSession != null && App.UserSession.CurrentUserInfo != null && App.UserSession.CurrentUserInfo.UserPermissions != null)
                {
                    if (App.UserSession.CurrentUserInfo.UserPermissions.AllowToAddTimesheet != null)
                    {
                        if (App.UserSession.CurrentUserInfo.UserPermissions.AllowToAddTimesheet == true)
                            IsAddTimeVisible = true;
                    }
                }
            }
        }

        void LoadTimesheet(bool isFromLoadMore = false)
        {
            // Stops overlapping requests; the flag is cleared either in the response callback or
            // on the early returns below.
            if (IsBusy) return;
            IsBusy = true;
            // With everything already loaded, ItemTreshold is set to -1 and no request goes out.
            // After ApplyCommand the list is empty, so this guard is skipped.
            if (TimeSheetList.Any() && TimeSheetList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // IsFromFilter forces a request even when the counts alone would not.
            if ((TimeSheetList.Count <= 0 || TimeSheetList.Count < RecordCount) || IsFromFilter)
            {
                // A fresh load, from the constructor or a filter, sets ItemTreshold back to 1,
                // undoing an earlier -1; load-more calls leave it alone.
                if (!isFromLoadMore)
                    ItemTreshold = 1;

                // Example: with 20 timesheets held and RecordCount 25, the request asks for offset
                // 20; the 5 returned bring the count to 25, and the next call stops at the guard
                // above.
                var request = new FilterTimesheetsForSearchRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ResourceID = App.UserSession.CurrentUserInfo.ResourceID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    PageSize = 10,
                    Offset = IsFromFilter ? 0 : TimeSheetList.Count
                };
                // Reset here, before the checks below, so a rejected timesheet ID or pay amount
                // still leaves the filtered list empty and IsFromFilter cleared.
                if (IsFromFilter)
                { TempTimeSheetList = new ObservableCollection<Timesheet>(); IsFromFilter = false; }
                // The localized "SelectWithDots" text means no division was chosen.
                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.Division) && (FilterTimesheetPageVM.Division != Utilities.CultureUtility.GetResxNameByValue("SelectWithDots")))
                {
                    if (FilterTimesheetPageVM.SelectedDivision != null)
                        request.ClientID = Convert.ToInt32(FilterTimesheetPageVM.SelectedDivision.Value);
                }
                // Applied after the division, so an agreement's ClientID overrides the division's;
                // without an agreement the user's own VendorID is sent.
                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.VendoreAgreement) && (FilterTimesheetPageVM.VendoreAgreement != Utilities.CultureUtility.GetResxNameByValue("SelectWithDots")) && FilterTimesheetPageVM.SelectedAgreement != null)
                {
                    request.VendorID = Convert.ToInt32(FilterTimesheetPageVM.SelectedAgreement.VendorID);
                    request.ClientID = Convert.ToInt32(FilterTimesheetPageVM.SelectedAgreement.ClientID);
                }
                else request.VendorID = App.UserSession.CurrentUserInfo.VendorID;

                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.TimesheetID))
                {
                    var timesheetID = Utilities.LinqExtensions.ConvertToInteger(FilterTimesheetPageVM.TimesheetID);
                    // A result of 0 is rejected: an alert names the field, IsBusy is cleared and
                    // no request is sent.
                    if (timesheetID == 0)
                    {
                        DialogService.InfoDailog(Utilities.CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", Utilities.CultureUtility.GetResxNameByValue("Timesheet_ID")), "Alert");
                        IsBusy = false;
                        return;
                    }
                    else
                        request.TimesheetID = timesheetID;
                }
                request.ProjectName = FilterTimesheetPageVM.ProjectName;
                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.Status) && (FilterTimesheetPageVM.Status != Utilities.CultureUtility.GetResxNameByValue("SelectWithDots")))
                {
                    if (FilterTimesheetPageVM.SelectedStatus != null && FilterTimesheetPageVM.SelectedStatus.StatusID > 0)
                    {
                        // Only a chosen status with a positive StatusID is sent, as a one-element
                        // list; otherwise Statuses stays as the request initialised it.
                        request.Statuses = new List<Statuses>();
                        request.Statuses.Add(new Statuses() { StatusID = FilterTimesheetPageVM.SelectedStatus.StatusID });
                    }
                }
                // Unlike the submit dates below, empty period-ending bounds are explicitly set to
                // null.
                if (FilterTimesheetPageVM.MinPDEndDate != null && !string.IsNullOrEmpty(FilterTimesheetPageVM.MinPDEndDate))
                    request.MinPeriodEnding = Utilities.CultureUtility.GetDateValueInEnglish(FilterTimesheetPageVM.MinPDEndDate);
                else
                    request.MinPeriodEnding = null;

                if (FilterTimesheetPageVM.MaxPDEndDate != null && !string.IsNullOrEmpty(FilterTimesheetPageVM.MaxPDEndDate))
                    request.MaxPeriodEnding = Utilities.CultureUtility.GetDateValueInEnglish(FilterTimesheetPageVM.MaxPDEndDate);
                else
                    request.MaxPeriodEnding = null;
                // A non-empty pay amount must pass IsValidMoney; otherwise the same
                // alert-and-return path as the timesheet ID is taken.
                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.PayAmount))
                {
                    if (!Utilities.LinqExtensions.IsValidMoney(FilterTimesheetPageVM.PayAmount))
                    {
                        DialogService.InfoDailog(Utilities.CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", Utilities.CultureUtility.GetResxNameByValue("Pay_Amount")), "Alert");
                        IsBusy = false;
                        return;
                    }
                    request.PayAmount = Utilities.CultureUtility.GetDecimalValueInEnglish(FilterTimesheetPageVM.PayAmount);
                }
                if (FilterTimesheetPageVM.MinSubmitStartDate != null && !string.IsNullOrEmpty(FilterTimesheetPageVM.MinSubmitStartDate))
                    request.MinSubmitDate = Utilities.CultureUtility.GetDateValueInEnglish(FilterTimesheetPageVM.MinSubmitStartDate);
                if (FilterTimesheetPageVM.MaxSubmitStartDate != null && !string.IsNullOrEmpty(FilterTimesheetPageVM.MaxSubmitStartDate))
                    request.MaxSubmitDate = Utilities.CultureUtility.GetDateValueInEnglish(FilterTimesheetPageVM.MaxSubmitStartDate);
                request.ResourceFirstName = FilterTimesheetPageVM.ResourceFirstName;
                request.ResourceLastName = FilterTimesheetPageVM.ResourceLastName;
                request.ResourceCode = FilterTimesheetPageVM.ResourceCode;
                request.ProjectVersion = FilterTimesheetPageVM.ProjectVersion;
                request.SortColumnName = FilterTimesheetPageVM.SortBy;
                request.IsSortInAscendingOrder = FilterTimesheetPageVM.IsSortInAscendingOrder;
                // TimeSheetList, TempTimeSheetList and IsBusy are only updated inside this
                // callback.
                ServiceCaller.CallHostService<FilterTimesheetsForSearchRequest, TimesheetsResponse>(request, "FilterTimesheetsForSearchRequest", (timesheetResponse) =>
                {
                    try
                    {
                        if (timesheetResponse.ResultSuccess)
                        {
                            // Updated only on success; a failed response leaves the previous count
                            // and no-records state in place.
                            RecordCount = timesheetResponse.RecordCount;
                            IsVisibleNoRecords = RecordCount == 0;
                            // An empty page ends paging with ItemTreshold -1; returning inside try
                            // still runs the finally that clears IsBusy.
                            if (timesheetResponse.Timesheets.Count == 0)
                            {
                                ItemTreshold = -1;
                                return;
                            }

                            foreach (var item in timesheetResponse.Timesheets)
                            {
                                // Timesheets whose ID is already held are skipped, so overlapping
                                // pages do not produce duplicates.
                                if (!TempTimeSheetList.Any(p => p.TimesheetID == item.TimesheetID))
                                {
                                    // Customer is shown only to client users, division only to
                                    // vendor users, and resource name to either.
                                    item.CanDisplayCustomer = App.UserSession.LoggedonUser.UserType == (int)UserType.Client;
                                    item.CanDisplayDivision = App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor;
                                    item.CanDisplayResourceName = App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor || App.UserSession.LoggedonUser.UserType == (int)UserType.Client;
                                    // The permission check is keyed on the item's requisition type
                                    // within the timesheets module.
                                    item.HasResourceRatePermission = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcerates", (int)item.RequisitionTypeID, (int)Common.Enums.Module.Timesheets);
                                    TempTimeSheetList.Add(item);
                                }
                            }
                            // Publishes a new collection built from TempTimeSheetList rather than
                            // adding to the bound one, so the whole list is replaced after each
                            // page.
                            TimeSheetList = Utilities.LinqExtensions.ToObservableCollection(TempTimeSheetList);
                        }
                        else
                            DialogService.ShowMessage(timesheetResponse);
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

       
        /// <summary>
        /// Checks only the min/max pairs where both ends are filled in, returning the first failing
        /// pair's message in error; if the validator throws, the exception is logged and true is
        /// returned.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            bool isValid = true;
            error = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.MinSubmitStartDate) && !string.IsNullOrEmpty(FilterTimesheetPageVM.MaxSubmitStartDate))
                {
                    // The submit-date range is checked before the period-ending range, so its
                    // message wins when both fail.
                    if (!Utilities.EntryTextValidation.ValidateMaxMin(FilterTimesheetPageVM.MinSubmitStartDate, FilterTimesheetPageVM.MaxSubmitStartDate, true, out error))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(FilterTimesheetPageVM.MinPDEndDate) && !string.IsNullOrEmpty(FilterTimesheetPageVM.MaxPDEndDate))
                {
                    if (!Utilities.EntryTextValidation.ValidateMaxMin(FilterTimesheetPageVM.MinPDEndDate, FilterTimesheetPageVM.MaxPDEndDate, true, out error))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return isValid;
        }
    }
}
