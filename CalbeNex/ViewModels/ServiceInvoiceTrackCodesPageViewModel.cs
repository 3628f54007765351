/*
 * Drives the page where a service invoice line item is given a track code and a tax track code.
 * The constructor loads the engagement's options and the item's current codes from the host
 * service into trackCodeList, taxCodeList and the TrackCode and TaxCode properties.
 * TrackTaxCodeCommand fills the shared selection list and opens the selection page.
 * ItemSelectedCommand maps the base SelectedItem back to an option, and ClearCommand empties a
 * field. SubmitCommand checks only the fields the service marked visible, sends the chosen IDs,
 * navigates back and asks the invoice list to reload, while the load and the submit share IsBusy
 * so that a call is skipped while another holds it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Service Invoice Track Codes PageViewModel
    /// </summary>
    public class ServiceInvoiceTrackCodesPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Engagement whose codes are loaded and updated; it is sent in both the load and the
        /// update request.
        /// </summary>
        private int engagmenetID;
        /// <summary>
        /// True when the page was opened from the detail view; a successful submit then makes one
        /// extra GoBack.
        /// </summary>
        private bool isFromDetail;
        /// <summary>
        /// Track code options as returned by the load call; the selection page gets copies of them,
        /// and a pick is resolved back against this list by value.
        /// </summary>
        private List<DropDownOptionItem> trackCodeList;
        private List<DropDownOptionItem> taxCodeList;
        /// <summary>
        /// Line item being edited; its detail ID, purchase order line ID and current code IDs form
        /// the load request.
        /// </summary>
        private LineItem selectedItem;
        /// <summary>
        /// Last successful load response, kept after its fields have been copied into the
        /// properties.
        /// </summary>
        private GetServiceInvoiceLineItemTrackCodesResponse responseObj;
        private bool _trackCodeVisible;
        private bool _taxTrackCodeVisible;
        private ObservableCollection<DropDownOptionItem> _taxTrackCodeList;
        private DropDownOptionItem _trackCode;
        private string _trackCodeName;
        private DropDownOptionItem _taxCode;
        private string _taxCodeName;
        private ICommand _trackTaxCodeCommand;
        private ICommand _submitCommand;
        private ICommand _clearCommand;
        private ICommand _itemSelectedCommand;

        /// <summary>
        /// Gets or sets a value indicating whether track code visible
        /// </summary>
        public bool TrackCodeVisible
        {
            get
            {
                return _trackCodeVisible;
            }

            set
            {
                SetProperty(ref _trackCodeVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether tax track code visible
        /// </summary>
        public bool TaxTrackCodeVisible
        {
            get
            { 
                return _taxTrackCodeVisible; 
            }

            set
            { 
                SetProperty(ref _taxTrackCodeVisible, value); 
            }
        }

        /// <summary>
        /// Gets or sets the Tax Track Code List 
        /// </summary>
        public ObservableCollection<DropDownOptionItem> TaxTrackCodeList
        {
            get
            {
                return _taxTrackCodeList;
            }

            set
            {
                SetProperty(ref _taxTrackCodeList, value);
            }
        }

        /// <summary>
        /// Gets or sets the Track Code
        /// </summary>
        public DropDownOptionItem TrackCode
        {
            get 
            { 
                return _trackCode; 
            }

            set 
            { 
                // The name only follows real options: a null value or the No_Selection placeholder
                // leaves TrackCodeName at its previous value, so clearing the field does not blank
                // the shown name.
                SetProperty(ref _trackCode, value);
                if (value != null) 
                {
                    if (value.Text != CultureUtility.GetResxNameByValue("No_Selection"))
                    {
                        TrackCodeName = value.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Track Code Name
        /// </summary>
        public string TrackCodeName
        {
            get
            {
                return _trackCodeName;
            }

            set
            {
                SetProperty(ref _trackCodeName, value);
            }
        }

        /// <summary>
        /// Gets or sets the tax code
        /// </summary>
        public DropDownOptionItem TaxCode
        {
            get
            { 
                return _taxCode; 
            }

            set
            {
                // Same rule as TrackCode: TaxCodeName changes only for a non-null value whose text
                // is not the No_Selection placeholder.
                SetProperty(ref _taxCode, value);
                if (value != null)
                {
                    if (value.Text != CultureUtility.GetResxNameByValue("No_Selection"))
                    {
                        TaxCodeName = value.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the tax code name
        /// </summary>
        public string TaxCodeName
        {
            get
            {
                return _taxCodeName;
            }

            set
            {
                SetProperty(ref _taxCodeName, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceInvoiceTrackCodesPageViewModel"/> class
        /// </summary>
        /// <param name="engagmenetId">engagement ID</param>
        /// <param name="lineItem">line item object</param>
        /// <param name="iscameFromDetail">Was navigation came from detail</param>
        public ServiceInvoiceTrackCodesPageViewModel(int engagmenetId, LineItem lineItem, bool iscameFromDetail = false)
            : base()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Assign_Track_Code");
                isFromDetail = iscameFromDetail;
                selectedItem = lineItem;
                engagmenetID = engagmenetId;
                // The fields above must be set first, because LoadList reads selectedItem and
                // engagmenetID to build its request.
                LoadList();
                IsFooterButtonsVisible = true;
            }

            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets or sets the track and tax code command
        /// </summary>
        public ICommand TrackTaxCodeCommand
        {
            get
            {
                return _trackTaxCodeCommand ??= new Command<string>((option) =>
                {
                    try
                    {
                        // The option string picks which list feeds the selection page, and
                        // SelectionType records which field is being chosen; any other string does
                        // nothing.
                        switch (option)
                        {
                            case "track":
                                // Options are copied from Text/Value into DropDownItem Name/Value.
                                // If no load has succeeded, trackCodeList is null, Select throws,
                                // and the catch below only logs it.
                                SelectionList = trackCodeList.Select(x => new DropDownItem() { Name = x.Text, Value = x.Value }).ToObservableCollection();
                                SelectionType = "track";
                                TitleName = CultureUtility.GetResxNameByValue("Track_Code");
                                IsVisibleNoRecords = !SelectionList.Any();
                                AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel(), false);
                                break;
                            case "tax":
                                SelectionList = taxCodeList.Select(x => new DropDownItem() { Name = x.Text, Value = x.Value }).ToObservableCollection();
                                SelectionType = "tax";
                                TitleName = CultureUtility.GetResxNameByValue("Tax_Track_Code");
                                IsVisibleNoRecords = !SelectionList.Any();
                                AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel(), false);
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }                    
                });
            }

            set
            {
                _trackTaxCodeCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the track code submit command
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return _submitCommand ??= new Command(() =>
                {
                    try
                    {
                        UpdateTrackCode();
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
        /// Gets or sets the track code list clear command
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
        /// Load the intial load the details on fields and operation
        /// </summary>
        private void LoadList()
        {
            // Skips the load entirely while another call holds IsBusy; the callback's finally
            // block is what releases it.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // A null TrackCodeID or TaxTrackCodeID on the line item is sent as 0.
            var request = new GetServiceInvoiceLineItemTrackCodesRequest()
            {
                ServiceInvoiceDetailID = selectedItem.ServiceInvoiceDetailID,
                TrackCodeID = selectedItem.TrackCodeID ?? 0,
                TaxTrackCodeID = selectedItem.TaxTrackCodeID ?? 0,
                PurchaseOrderLineItemID = selectedItem.PurchaseOrderLineItemID,
                TrackCodeAction = 2,
                EngagementID = engagmenetID,
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<GetServiceInvoiceLineItemTrackCodesRequest, GetServiceInvoiceLineItemTrackCodesResponse>(
                    request,
                    "GetServiceInvoiceLineItemTrackCodesRequest",
                    (response) =>
                    {
                        try
                        {
                            // On failure the lists stay null, so the track and tax commands cannot
                            // fill the selection page until a load succeeds.
                            if (response.ResultSuccess)
                            {
                                responseObj = response;
                                TrackCodeVisible = responseObj.TrackCodeVisible;
                                TaxTrackCodeVisible = responseObj.TaxTrackCodeVisible;
                                trackCodeList = responseObj.EngagementTrackCode;
                                taxCodeList = responseObj.EngagementTaxTrackCode;                                
                                // Preselects the option whose Value equals the engagement's
                                // current code ID as a string, e.g. ID 15 matches Value "15";
                                // FirstOrDefault gives null when nothing matches.
                                TrackCode = responseObj.EngagementTrackCode.Where(p => p.Value == responseObj.EngagementTrackCodeID.ToString()).FirstOrDefault();
                                TaxCode = responseObj.EngagementTaxTrackCode.Where(p => p.Value == responseObj.EngagementTaxTrackCodeID.ToString()).FirstOrDefault();
                                // With no match, a placeholder item with the No_Selection text is
                                // shown. Its setter does not copy that text into TrackCodeName,
                                // and ValidateRequest rejects it when the field is visible.
                                if (TrackCode == null)
                                {
                                    TrackCode = new DropDownOptionItem() { Text = CultureUtility.GetResxNameByValue("No_Selection") };
                                }

                                if (TaxCode == null)
                                {
                                    TaxCode = new DropDownOptionItem() { Text = CultureUtility.GetResxNameByValue("No_Selection") };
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
                            // Runs on success, on failure and on exception, so IsBusy is released
                            // once the callback has run.
                            IsBusy = false;
                        }
                    });
        }

        /// <summary>
        /// Update Track Code and Tax Track code services
        /// </summary>
        private void UpdateTrackCode()
        {
            string errorMessage = string.Empty;
            // Validation runs before the busy check, so an invalid form shows its message even
            // while a call is pending.
            if (ValidateRequest(out errorMessage))
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    // A code ID is sent only when its name is not empty and an option is set,
                    // otherwise 0. Example: with TaxTrackCodeVisible false and TaxCode cleared to
                    // null, TaxTrackCodeID is 0.
                    var request = new UpdateServiceInvoiceLineItemTrackCodeRequest()
                    {
                        ServiceInvoiceDetailID = selectedItem.ServiceInvoiceDetailID,
                        TrackCodeID = TrackCodeName != string.Empty && TrackCode != null ? Convert.ToInt32(TrackCode.Value) : 0,
                        TaxTrackCodeID = TaxCodeName != string.Empty && TaxCode != null ? Convert.ToInt32(TaxCode.Value) : 0,
                        EngagementID = engagmenetID,
                        LoggedonUser = UserSession.LoggedonUser,
                    };
                    ServiceCaller.CallHostService<UpdateServiceInvoiceLineItemTrackCodeRequest, ResponseBase>(
                    request,
                    "UpdateServiceInvoiceLineItemTrackCodeRequest",
                    (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // Shows the first message of the service response.
                                DialogService.InfoDailog(response.ResultMessages[0].Message, string.Empty);
                                // Pops two pages, or three when opened from detail, before the
                                // list is refreshed.
                                if (isFromDetail)
                                {
                                    AppNavigationService.GoBack();
                                }

                                AppNavigationService.GoBack();
                                AppNavigationService.GoBack();
                                // Refreshes the invoice list held by the registered detail view
                                // model, if there is one; IsFromFilter and IsReloadRequired are
                                // set before GetServiceInvoiceData is called.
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
                            IsBusy = false;
                        }
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
            else
            {
                // A failed validation never reaches the service and never touches IsBusy.
                DialogService.InfoDailog(errorMessage, string.Empty);
            }
        }

        /// <summary>
        /// Validate the track code and tax track code operations
        /// </summary>
        /// <param name="errorMessage">error message</param>
        /// <returns>return true when the selection is valid</returns>
        private bool ValidateRequest(out string errorMessage)
        {
            errorMessage = string.Empty;
            // Each check applies only when the service marked that field visible; a hidden field
            // always passes.
            if (TrackCodeVisible)
            {
                // Both the shown name and the option's own text must be a real choice: not null or
                // empty, and not either placeholder text.
                if (string.IsNullOrEmpty(TrackCodeName)
                    || TrackCodeName == CultureUtility.GetResxNameByValue("SelectWithDots")
                    || TrackCodeName == CultureUtility.GetResxNameByValue("No_Selection")
                    || TrackCode == null
                    || string.IsNullOrEmpty(TrackCode.Text)
                    || TrackCode.Text == CultureUtility.GetResxNameByValue("SelectWithDots")
                    || TrackCode.Text == CultureUtility.GetResxNameByValue("No_Selection"))
                {
                    errorMessage = CultureUtility.GetResxNameByValue("Validation_Track_Code");
                    return false;
                }
            }

            // The track check returns first, so when both fields are invalid only the track
            // message is shown.
            if (TaxTrackCodeVisible)
            {
                if (string.IsNullOrEmpty(TaxCodeName)
                    || TaxCodeName == CultureUtility.GetResxNameByValue("SelectWithDots")
                    || TaxCodeName == CultureUtility.GetResxNameByValue("No_Selection")
                    || TaxCode == null
                    || string.IsNullOrEmpty(TaxCode.Text)
                    || TaxCode.Text == CultureUtility.GetResxNameByValue("SelectWithDots")
                    || TaxCode.Text == CultureUtility.GetResxNameByValue("No_Selection"))
                {
                    errorMessage = CultureUtility.GetResxNameByValue("Validation_Tax_Track_Code");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clear on the Tacking and Tax Tracking of the coe and name
        /// </summary>
        /// <param name="fieldName">field name</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Setting a code to null leaves its name unchanged (see the TrackCode setter); a
                // visible field then fails validation on the null check. Other field names do
                // nothing.
                switch (fieldName)
                {
                    case "track":
                        TrackCode = null;
                        break;
                    case "tax":
                        TaxCode = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// This is the operation Item Selection on the Track code and tax code text input
        /// </summary>
        /// <param name="fieldName">field name</param>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // SelectedItem is set outside this class; a value that is not a DropDownItem
                // becomes null here.
                var selItem = SelectedItem as DropDownItem;
                switch (fieldName)
                {
                    case "track":
                        // Resolves the picked DropDownItem back to the original option by
                        // comparing Value strings; no pick or no match sets the code to null.
                        TrackCode = selItem != null ? trackCodeList.FirstOrDefault(x => Convert.ToString(x.Value) == selItem.Value) : null;
                        break;
                    case "tax":
                        TaxCode = selItem != null ? taxCodeList.FirstOrDefault(x => Convert.ToString(x.Value) == selItem.Value) : null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
