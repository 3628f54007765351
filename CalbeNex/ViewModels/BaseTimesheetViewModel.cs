using System.Collections.Generic;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Shared save and submit flow for timesheet view models. It checks for an empty timesheet,
    /// builds the service request, and for a submit works through the sick-balance and confirmation
    /// dialogs before reloading the detail page's view model.
    /// </summary>
    public class BaseTimesheetViewModel : BaseDetailViewModel
    {
        public BaseTimesheetViewModel()
        {

        }
        #region Public Methods

        /// <summary>
        /// The empty-timesheet check runs first, and the request is built and sent only when that
        /// check reports true. An actionType of 2 goes through SubmitTimesheetData, which shows its
        /// own dialogs and does not call callBackSaveSubmit. Any other value sends the request once
        /// and passes the raw response to callBackSaveSubmit.
        /// </summary>
        public void SaveOrSubmitTimesheetRequest(TimesheetDetailsResponse timesheetDetailObj, Models.Timesheet selectedTimesheet, int actionType,
            System.Action<SaveOrSubmitTimesheetResponse> callBackSaveSubmit, bool isEditable = false)
        {
            try
            {
                // IsBusy is raised before the check because the check may show a dialog. The
                // lambdas raise it again because they run later, after the dialog is answered.
                IsBusy = true;
                CheckZeroHourValidation(timesheetDetailObj, isEditable, actionType, (res) =>
                {
                    IsBusy = true;
                    try
                    {
                        if (res)
                        {
                            IsBusy = true;
                            // For a client-type user the resource comes from the timesheet detail;
                            // for any other user type it is the logged-on user's own ResourceID.
                            // EndDate keeps only the date part, while BeginDate is passed as is.
                            var saveOrSubmitTimeSheetRequest = new SaveOrSubmitTimesheetRequest
                            {
                                TimesheetEntries = timesheetDetailObj.TimeSheetEntryList,
                                Notes = timesheetDetailObj.Note,
                                TimesheetCustomFields = timesheetDetailObj.TimesheetCustomFields,
                                EndDate = timesheetDetailObj.EndDt.Date,
                                BeginDate = timesheetDetailObj.BeginDate,
                                LoggedonUser = App.UserSession.LoggedonUser,
                                ResourceID = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Client ? timesheetDetailObj.ResourceID : App.UserSession.CurrentUserInfo.ResourceID,
                                ContactId = App.UserSession.CurrentUserInfo.ContactID,
                                ProjectID = timesheetDetailObj.ProjectID,
                                PrimaryApprovalManagerID = timesheetDetailObj.ApprovalManagerId,
                                ActionTypeID = actionType,
                                IsEditRequest = isEditable
                            };
                            // With a null selectedTimesheet, TimesheetID keeps its default, so the
                            // request carries no existing id.
                            if (selectedTimesheet != null)
                            {
                                saveOrSubmitTimeSheetRequest.TimesheetID = selectedTimesheet.TimesheetID;
                            }
                            if (actionType == 2)
                            {
                                SubmitTimesheetData(saveOrSubmitTimeSheetRequest, selectedTimesheet, timesheetDetailObj);
                            }
                            else
                            {
                                SaveorSubmitTimesheet(saveOrSubmitTimeSheetRequest, (response) =>
                                {
                                    callBackSaveSubmit(response);
                                });
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // This callback can run after the outer try has returned, so its
                        // exceptions are logged here rather than by the outer catch.
                        LoggerService.LogException(ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Only exceptions raised while starting the check arrive here. Nothing is
                // rethrown, so the caller sees no error and callBackSaveSubmit is not called.
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sends the request to the host operation named "SaveOrSubmitTimesheetRequest" and
        /// forwards the response to callBack. IsBusy is left true, so the caller's callback must
        /// clear it.
        /// </summary>
        private void SaveorSubmitTimesheet(SaveOrSubmitTimesheetRequest timesheetRequest, System.Action<SaveOrSubmitTimesheetResponse> callBack)
        {
            try
            {
                IsBusy = true;
                ServiceCaller.CallHostService<SaveOrSubmitTimesheetRequest, SaveOrSubmitTimesheetResponse>(timesheetRequest, "SaveOrSubmitTimesheetRequest", (r) =>
                {
                    IsBusy = true;
                    callBack(r);
                });
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Submits, then reacts to the response in up to three rounds. A negative sick-balance
        /// prompt resends the request with IsSickAllow true, and a confirmation prompt resends it
        /// with IsOTConfirmed true. The same request object is changed and resent each round, so
        /// flags set in an earlier round stay set. Each successful path shows the submitted message
        /// and reloads the detail view model.
        /// </summary>
        public void SubmitTimesheetData(SaveOrSubmitTimesheetRequest timesheetRequest, Models.Timesheet selectedTimesheet, TimesheetDetailsResponse timesheetDetailObj)
        {
            TimesheetDetailPageViewModel vm;
            try
            {
                // The detail page's view model is looked up once, before any call, and captured by
                // every callback below. The reload therefore targets the page that was current
                // when the submit started.
                vm = AppNavigationService.GetCurrentPage("timesheetdetailpage").BindingContext as TimesheetDetailPageViewModel;
                // With sick accrual tracking on, the first send goes out with IsSickAllow false,
                // so the service can report a negative balance rather than accept it. The warning
                // flag is copied from the detail.
                if (timesheetDetailObj.SickTimeAccrualTracking)
                {
                    timesheetRequest.IsSickAllow = false;
                    timesheetRequest.IsDisplaySickTimeNegativeBalanceWarning = timesheetDetailObj.IsDisplaySickTimeNegativeBalanceWarning;
                }
                SaveorSubmitTimesheet(timesheetRequest, (response) =>
                {
                    if (response.ResultSuccess)
                    {
                        if (selectedTimesheet != null)
                        {
                            // The returned id is copied back and IsCopyPrevious is cleared, so the
                            // caller's timesheet now refers to the stored record.
                            selectedTimesheet.TimesheetID = response.TimesheetID;
                            selectedTimesheet.IsCopyPrevious = false;
                        }
                        // The submit succeeded but reported a negative sick balance. OK resends
                        // with IsSickAllow true; Cancel only clears IsBusy.
                        if (response.IsSickNegative)
                        {
                            DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("Warning_AccrualBalance"), CultureUtility.GetResxNameByValue("Alert"),
                                CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), (res) =>
                                {
                                    if (res)
                                    {
                                        timesheetRequest.IsSickAllow = true;
                                        SaveorSubmitTimesheet(timesheetRequest, (re) =>
                                        {
                                            if (re.ResultSuccess)
                                            {
                                                IsBusy = false;
                                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Timesheet_submitted"), string.Empty);
                                                vm.SetTimesheetDetailsInitialData(selectedTimesheet, false, false);
                                            }
                                            else
                                            {
                                                // A failed resend that carries confirmation messages
                                                // gets one more round with IsOTConfirmed set. A
                                                // decline is handled inside
                                                // CheckConfrimationMessage, which clears IsBusy
                                                // itself.
                                                if (re.Confirmation != null && re.Confirmation.ConfirmationMessages.Any())
                                                {
                                                    CheckConfrimationMessage(re, (result) =>
                                                    {
                                                        if (result)
                                                        {
                                                            timesheetRequest.IsOTConfirmed = true;
                                                            SaveorSubmitTimesheet(timesheetRequest, (reinner) =>
                                                            {
                                                                IsBusy = false;
                                                                if (reinner.ResultSuccess)
                                                                {
                                                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Timesheet_submitted"), string.Empty);
                                                                    vm.SetTimesheetDetailsInitialData(selectedTimesheet, false, false);
                                                                }
                                                                else
                                                                {
                                                                    DialogService.ShowMessage(reinner);
                                                                }
                                                            });
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    DialogService.ShowMessage(re);
                                                    IsBusy = false;
                                                }
                                            }
                                        });
                                    }
                                    else
                                    {
                                        IsBusy = false;
                                    }
                                });
                        }
                        else
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Timesheet_submitted"), string.Empty);
                            IsBusy = false;
                            vm.SetTimesheetDetailsInitialData(selectedTimesheet, false, false);
                        }
                    }
                    else
                    {
                        // The first send failed. If the service returned confirmation messages,
                        // the user is asked to confirm them and the request is resent with
                        // IsOTConfirmed true; otherwise the response is shown as a message.
                        if (response.Confirmation != null && response.Confirmation.ConfirmationMessages.Any())
                        {
                            CheckConfrimationMessage(response, (result) =>
                            {
                                if (result)
                                {
                                    timesheetRequest.IsOTConfirmed = true;
                                    SaveorSubmitTimesheet(timesheetRequest, (reinner) =>
                                    {
                                        IsBusy = false;
                                        // In this branch the returned TimesheetID is copied back
                                        // before success is checked, so a failed resend also
                                        // overwrites the id.
                                        if (selectedTimesheet != null)
                                        {
                                            selectedTimesheet.TimesheetID = reinner.TimesheetID;
                                        }
                                        if (reinner.ResultSuccess)
                                        {
                                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Timesheet_submitted"), string.Empty);
                                            vm.SetTimesheetDetailsInitialData(selectedTimesheet, false, false);
                                        }
                                        else
                                        {
                                            DialogService.ShowMessage(reinner);
                                        }
                                    });
                                }
                            });
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                            IsBusy = false;
                        }
                    }
                });
                // This runs right after the call is started, not after the response arrives. The
                // button is therefore enabled again while the service call may still be pending.
                vm.IsButtonEnabled = true;
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Joins the text of every confirmation message with a blank line between them and shows it
        /// in one confirm dialog; for example, messages "A" and "B" become "A\r\n\r\nB". Confirm
        /// reports true. Cancel first clears IsBusy and enables the detail page's button again,
        /// then reports false. response.Confirmation must not be null; both callers check that
        /// first.
        /// </summary>
        public void CheckConfrimationMessage(SaveOrSubmitTimesheetResponse response, System.Action<bool> callback)
        {
            List<string> confirmationMessages = response.Confirmation.ConfirmationMessages.Select(p => p.Message).ToList();
            string warningMsg = string.Join("\r\n\r\n", confirmationMessages);
            DialogService.ConfirmDailog(warningMsg, CultureUtility.GetResxNameByValue("Please_Confirm"),
                CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), (res) =>
                {
                    if (res)
                    {
                        callback(true);
                    }
                    else
                    {
                        var dashboardVM = AppNavigationService.GetCurrentPage("timesheetdetailpage").BindingContext as TimesheetDetailPageViewModel;
                        IsBusy = false;
                        dashboardVM.IsButtonEnabled = true;
                        callback(false);
                    }
                });
        }
        /// <summary>
        /// Reports true at once unless the entry list exists and is empty, so a null list also
        /// passes straight through. For an empty list, the user is asked to confirm saving or
        /// submitting a timesheet with zero hours, and the answer is passed to the callback.
        /// </summary>
        private void CheckZeroHourValidation(TimesheetDetailsResponse timesheetDetailObj, bool isEditable, int actionType, System.Action<bool> callabck)
        {
            try
            {
                IsBusy = true;
                //validation for an empty timesheet when user clicked on submit or save button
                string actionName = actionType == 1 ? CultureUtility.GetResxNameByValue("Btn_Save") : CultureUtility.GetResxNameByValue("Submit");
                // An actionType of 1 picks the save label for the prompt, and any other value
                // picks the submit label. That label is passed through GetResxNameByValue a second
                // time when the message is built.
                if (timesheetDetailObj.TimeSheetEntryList != null && !timesheetDetailObj.TimeSheetEntryList.Any())
                {
                    DialogService.ConfirmDailog($"{CultureUtility.GetResxNameByValue("Confirm_Msg")} {CultureUtility.GetResxNameByValue(actionName)} {CultureUtility.GetResxNameByValue("Zero_Timesheet")}", CultureUtility.GetResxNameByValue("Please_Confirm"),
                        CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), (response) =>
                        {
                            if (response)
                            {
                                callabck(true);
                            }
                            else
                            {
                                // On cancel the callback gets false first, so the caller's flow
                                // stops. Only then are the page's busy state and button reset.
                                callabck(false);
                                var dashboardVM = AppNavigationService.GetCurrentPage("timesheetdetailpage").BindingContext as TimesheetDetailPageViewModel;
                                IsBusy = false;
                                dashboardVM.IsButtonEnabled = true;
                            }
                        });
                }
                else
                {
                    callabck(true);
                }
            }
            catch (System.Exception ex)
            {
                // If an exception occurs before the callback runs, the callback is never invoked,
                // so the save or submit ends with only a log entry.
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
