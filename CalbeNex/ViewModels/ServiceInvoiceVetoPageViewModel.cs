/*
 * Drives the page for vetoing one service invoice line item with a reason. The constructor
 * requests the client's veto reasons into CancelReasonCollection. ChooseReasonCommand hands that
 * list to the shared selection page, and ItemSelectedCommand copies the pick into
 * SelectedCancelReason and CancelReasonName. SubmitCommand sends the invoice, the line item and
 * the reason value, then navigates back and asks the invoice list to reload, while the load and
 * the submit share IsBusy so a call is skipped while the other is outstanding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Service Invoice Veto Page View Model
    /// </summary>
    public class ServiceInvoiceVetoPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Invoice and line item IDs are only stored here and read when the veto is submitted.
        /// </summary>
        private int serviceInvoiceID;
        private int serviceInvoiceDetailID;
        /// <summary>
        /// When true, a successful submit pops one more page.
        /// </summary>
        private bool isFromDetail;
        private List<DropDownItem> _cancelReasonCollection;
        private string _cancelReasonName;
        private ICommand _chooseReasonCommand;
        private ICommand _submitCommand;
        private ICommand _clearCommand;
        private ICommand _itemSelectedCommand;

        /// <summary>
        /// Gets or sets the Cancel Reason List 
        /// </summary>
        public List<DropDownItem> CancelReasonCollection
        {
            get
            {
                // A null backing field is replaced with a new empty list on read, so callers never
                // get null from this property.
                return _cancelReasonCollection ??= new List<DropDownItem>();
            }

            set
            {
                SetProperty(ref _cancelReasonCollection, value);
            }
        }

        /// <summary>
        /// Gets or sets the Veto name 
        /// </summary>
        public string CancelReasonName
        {
            get
            {
                return _cancelReasonName;
            }

            set
            {
                SetProperty(ref _cancelReasonName, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceInvoiceVetoPageViewModel"/> class
        /// </summary>
        /// <param name="serviceInvoiceID">service invoice ID</param>
        /// <param name="serviceInvoiceDetailID">service invoice detail ID</param>
        /// <param name="isFromDetail">was the navigation came from detail</param>
        public ServiceInvoiceVetoPageViewModel(int serviceInvoiceID, int serviceInvoiceDetailID, bool isFromDetail = false)
            : base()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Veto_Line_item");
                this.serviceInvoiceID = serviceInvoiceID;
                this.serviceInvoiceDetailID = serviceInvoiceDetailID;
                this.isFromDetail = isFromDetail;
                // Starts the asynchronous load of reasons; the IDs set above are only used later,
                // at submit.
                GetVetoReasons();
                IsFooterButtonsVisible = true;
            }

            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets or sets the choose veto reason command
        /// </summary>
        public ICommand ChooseReasonCommand
        {
            get
            {
                // The option argument is ignored; the reasons are handed to the selection page
                // unchanged, with SelectionType set to cancelreason.
                return _chooseReasonCommand ??= new Command<string>((option) =>
                {
                    try
                    {
                        SelectionList = CancelReasonCollection.ToObservableCollection();
                        SelectionType = "cancelreason";
                        TitleName = CultureUtility.GetResxNameByValue("Select_Reason");
                        IsVisibleNoRecords = !SelectionList.Any();
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel(), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }

            set
            {
                _chooseReasonCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the submit command
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return _submitCommand ??= new Command(() =>
                {
                    try
                    {
                        SubmitCloseReason();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }

            set
            {
                _submitCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the veto reason list clear command
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return _clearCommand ??= new Command<string>(HandleClearCommand);
            }

            set
            {
                _clearCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Item Selected and Assign the current selected item Selector
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            get
            {
                return _itemSelectedCommand ??= new Command<string>(HandleItemSelectedCommand);
            }

            set
            {
                _itemSelectedCommand = value;
            }
        }

        /// <summary>
        /// Get the veto reasons list operation
        /// </summary>
        private void GetVetoReasons()
        {
            // Skips the load while another call holds IsBusy; the finally block below releases it.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            var request = new VetoReasonsRequest()
            {
                LoggedonUser = UserSession.LoggedonUser,
                ClientID = UserSession.CurrentUserInfo.ClientID
            };

            ServiceCaller.CallHostService<VetoReasonsRequest, VetoReasonsResponse>(
                    request,
                    "GetVetoReasonsRequest",
                    (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // Clear acts on the current list, which the getter never returns
                                // as null, before the service's list replaces it.
                                CancelReasonCollection.Clear();
                                CancelReasonCollection = response.VetoLineItemReasonDropDown;
                                // Resets the choice to a Select placeholder with Value 0;
                                // CancelReasonName is not changed here.
                                SelectedCancelReason = new DropDownItem() { Name = CultureUtility.GetResxNameByValue("Select"), Value = "0" };
                                // An empty reason list turns on the no-records state, and a
                                // non-empty one turns it off.
                                if (CancelReasonCollection.Count <= 0)
                                {
                                    IsVisibleNoRecords = true;
                                }
                                else
                                {
                                    IsVisibleNoRecords = false;
                                }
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
                            IsBusy = false;
                        }
                    });
        }

        /// <summary>
        /// Veto Reason submit method
        /// </summary>
        private void SubmitCloseReason()
        {
            // Skips the submit while the load or an earlier submit still holds IsBusy.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // The reason value is used only when a reason is set and CancelReasonName is neither
            // empty nor the SelectWithDots text, otherwise 0. Example: right after the load,
            // SelectedCancelReason is the Select placeholder and CancelReasonName is unset, so 0
            // is sent; nothing stops the request in that case.
            var request = new SubmitVetoLineItemRequest()
            {
                ServiceInvoiceID = serviceInvoiceID,
                ReasonForVetoValue = SelectedCancelReason != null && !string.IsNullOrEmpty(CancelReasonName) && CancelReasonName != CultureUtility.GetResxNameByValue("SelectWithDots") ? Convert.ToInt32(SelectedCancelReason.Value) : 0,
                ServieInvoiceDetailID = serviceInvoiceDetailID,
                LoggedonUser = UserSession.LoggedonUser,
                ClientID = UserSession.CurrentUserInfo.ClientID
            };

            ServiceCaller.CallHostService<SubmitVetoLineItemRequest, ResponseBase>(
                    request,
                    "SubmitVetoLineItemRequest",
                    (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Successfully_updated"), "Alert");
                                // Pops two pages, or three when opened from detail, then reloads
                                // the invoice list if the detail view model is registered.
                                if (isFromDetail)
                                {
                                    AppNavigationService.GoBack();
                                }

                                AppNavigationService.GoBack();
                                AppNavigationService.GoBack();
                                if (AppNavigationService.GetPageViewModel("viewserviceinvoicedetail") is ViewServiceInvoicePageViewModel serviceInvoice && serviceInvoice.ViewServiceInvoiceListPageVM != null)
                                {
                                    ViewServiceInvoiceListPageViewModel svm = serviceInvoice.ViewServiceInvoiceListPageVM;
                                    svm.IsFromFilter = true;
                                    svm.IsReloadRequired = true;
                                    svm.GetServiceInvoiceData(false);
                                }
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
                            // Releases IsBusy once the callback has run, whatever the result.
                            IsBusy = false;
                        }
                    });
        }

        /// <summary>
        /// Veto Reason Clear method
        /// </summary>
        /// <param name="fieldName">Field name</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Other field names are ignored; both the reason and its name are reset, so a
                // later submit sends 0.
                if (fieldName == "cancelreason")
                {
                    SelectedCancelReason = null;
                    CancelReasonName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Assigns the veto reason selected from the veto reason list
        /// </summary>
        /// <param name="fieldName">field name</param>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                var selItem = SelectedItem as DropDownItem;
                if (fieldName == "cancelreason")
                {
                    // A null pick clears SelectedCancelReason but keeps the previous
                    // CancelReasonName, and submit then sends 0 because SelectedCancelReason is
                    // null.
                    SelectedCancelReason = selItem;
                    if (SelectedCancelReason != null)
                    {
                        CancelReasonName = SelectedCancelReason.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
