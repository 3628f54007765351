/*
 * Validates and sends a save-or-submit request for an expense report, for view models that derive
 * from this one. SaveOrSubmitExpenseRequest first runs CheckHasRequiredValidation. Only when that
 * callback reports true does it build the request and pass it to SaveorSubmitExpense, which sends
 * it to the host service and forwards the response. Results travel through chained callbacks
 * rather than return values, so when validation fails or throws, the caller's callback is never
 * invoked. The two bindable properties hold the report details and the create-time values for
 * derived classes to fill.
 */
using System;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class BaseExpenseViewModel: BaseDetailWithTabViewModel
    {        
        #region Private Properties
        private ExpenseDetailsResponse _expenseDetailData;
        private ValuesRequiredToCreateExpensesResponse _dataForSaveOrSubmit;
        #endregion

        #region Binding Properties
        public ExpenseDetailsResponse ExpenseDetailData
        {
            get => _expenseDetailData;
            set => SetProperty(ref _expenseDetailData, value);
        }

        public ValuesRequiredToCreateExpensesResponse DataForSaveOrSubmit
        {
            get => _dataForSaveOrSubmit;
            set => SetProperty(ref _dataForSaveOrSubmit, value);
        }
        #endregion

        #region Constructor
        public BaseExpenseViewModel()
        {

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Calls the save or submit expense request.
        /// </summary>
        /// <param name="detailsResponse">The details response.</param>
        /// <param name="expenseReportDes">The expense report des.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="callBackSaveSubmit">The call back save submit.</param>
        protected void SaveOrSubmitExpenseRequest(ExpenseDetailsResponse detailsResponse, ValuesRequiredToCreateExpensesResponse dataForSaveOrSubmit, string expenseReportDes, int actionType, Action<SaveOrSubmitExpenseReportResponse> callBackSaveSubmit, List<int> DeletedItemsListCollection = null)
        {
            try
            {
                // All request building runs inside this callback, so nothing is sent unless every
                // required user-defined field has a value.
                CheckHasRequiredValidation(dataForSaveOrSubmit, (res) => 
                {
                    if(res)
                    {
                        // The description is written onto the caller's ExpenseReport object
                        // itself, so the change stays in detailsResponse even if the service call
                        // later fails.
                        detailsResponse.ExpenseReport.ExpRptDesc = expenseReportDes;
                        // An ApprovalManagerId of 0 is sent as null. IsSubmit is true only when
                        // actionType is 2, so for example actionType 1 sends IsSubmit false.
                        var expenseRequest = new SaveOrSubmitExpenseReportRequest()
                        {
                            ExpenseReport = detailsResponse.ExpenseReport,
                            ExpenseItems = detailsResponse.ExpenseItems,
                            DeletedExpenseItems = detailsResponse.DeletedExpenseItems,
                            ExpenseCustomFields = detailsResponse.ExpenseCustomFields,
                            ApprovalManagerId = detailsResponse.ApprovalManagerId == 0 ? null : detailsResponse.ApprovalManagerId,
                            LoggedonUser = App.UserSession.LoggedonUser,
                            ActionTypeID = actionType,
                            IsSubmit = actionType == 2
                        };
                        // When extra values are present, their user-defined fields replace the
                        // custom fields taken from detailsResponse, and their client, org level
                        // and project IDs are added.
                        if(dataForSaveOrSubmit != null)
                        {
                            expenseRequest.ExpenseCustomFields = dataForSaveOrSubmit.ExpenseUserDefinedFields;
                            expenseRequest.ClientID = dataForSaveOrSubmit.ClientID;
                            expenseRequest.OrgLevelID = dataForSaveOrSubmit.OrgLevelID;
                            expenseRequest.ProjectID = dataForSaveOrSubmit.ProjectID;
                        }

                        // The service response is handed to the caller's callback unchanged.
                        SaveorSubmitExpense(expenseRequest, (r) => { callBackSaveSubmit.Invoke(r); });
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Reports the outcome through the callback. A null argument or a null field list throws
        /// inside the try and is only logged, so in that case the callback is never called.
        /// </summary>
        private void CheckHasRequiredValidation(ValuesRequiredToCreateExpensesResponse dataforSaveorSubmit, Action<bool> callabck)
        {
            try
            {
                // Find returns the first field that is required and whose Value is null or empty.
                // A value of only spaces counts as filled.
                var result = dataforSaveorSubmit.ExpenseUserDefinedFields.Find(p=> p.IsRequired && string.IsNullOrEmpty(p.Value));
                if (result != null)
                {
                    // The localized info dialog is shown before false is reported, so the caller
                    // needs no message of its own.
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("AddlInfo_Info_Expense"));
                    callabck.Invoke(false);
                }
                else
                {
                    callabck.Invoke(true);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Saveorsubmits the expense.
        /// </summary>
        /// <param name="expenseRequest">The expense request.</param>
        /// <param name="callBack">The call back.</param>
        private void SaveorSubmitExpense(SaveOrSubmitExpenseReportRequest expenseRequest, Action<SaveOrSubmitExpenseReportResponse> callBack)
        {
            try
            {
                // The request is sent under the Constants.SaveOrSubmitExpenseReportRequest
                // operation name, and the response is passed straight to callBack.
                ServiceCaller.CallHostService<SaveOrSubmitExpenseReportRequest, SaveOrSubmitExpenseReportResponse>(expenseRequest,
                    Constants.SaveOrSubmitExpenseReportRequest,
                    r => { callBack.Invoke(r); });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
