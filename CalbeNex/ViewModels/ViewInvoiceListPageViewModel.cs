/*
 * Backs a paged, filterable list of invoices for the signed-in contact, along with editing of
 * supplier invoice numbers and opening invoice PDFs. The constructor sets the captions and loads
 * the first page, and the threshold command then pulls in further pages of ten. Filter criteria
 * live in one shared FilterViewInvoiceListPageViewModel: LoadViewInvoices reads them into each
 * request, and ApplyCommand validates them, clears the list and reloads from offset zero. Rows
 * build up in TempInvoices, which skips invoice numbers it already holds, and the whole list is
 * published again as Invoices after each page. Every service call is guarded by IsBusy, which is
 * set before the call and cleared in its callback, so overlapping loads, saves and downloads are
 * dropped, not queued.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using Enums = CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// ViewInvoice List View Model
    /// </summary>
    public class ViewInvoiceListPageViewModel : BaseListViewModel
    {
        #region Private Members
        private string _clientCaption;
        private VendorInvoiceResponse _vendorInvoiceData;
        /// <summary>
        /// Starts true, so a filter view model created before any response arrives is built with
        /// supplier numbers shown; the load callback later overwrites it.
        /// </summary>
        private bool _showSupplierInvoiceNumbers = true;
        private ObservableCollection<VendorInvoiceLight> _invoices;
        private VendorInvoiceLight _editInvoiceList;
        /// <summary>
        /// Holds the rows fetched so far; only the filter path (IsFromFilter) clears it before a
        /// fresh load.
        /// </summary>
        private List<VendorInvoiceLight> _tempInvoices;
        private VendorInvoiceLight _selectedInvoice;
        private FilterViewInvoiceListPageViewModel _filterViewInvoiceListPageVM;
        /// <summary>
        /// Holds the supplier invoice number captured when the edit page opens, so both cancel
        /// commands can restore it.
        /// </summary>
        private string oldInvoiceNumber { get; set; }
        private bool _isApprovePopupVisible;
        /// <summary>
        /// Starts as the localized "Edit" text; each processed invoice in a load overwrites it, so
        /// it ends up reflecting the last new invoice in a page.
        /// </summary>
        private string _buttonText = CultureUtility.GetResxNameByValue("Edit", false);
        private ICommand _saveInvoiceCancelCommand;
        private Command<int> _toggleGridCommand;
        private Command<VendorInvoiceLight> _navigateToDetailPageCommand;
        private Command<VendorInvoiceLight> _viewEditPageCommand;
        private Command<int> _editCommand;
        private Command<int> _saveCommand;
        private Command _resetCommand;
        private Command _applyCommand;
        private ICommand _searchCommand;
        private ICommand _cancelCommand;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the vendor is labeled as Client Division for Client and Subcontractor they see as Customer
        /// </summary>
        /// <value>The name of the Vendor.</value>
        public string ClientCaption {
            get {
                return _clientCaption;
            }
            set {
                SetProperty(ref _clientCaption, value);
            }
        }

        /// <summary>
        /// Gets or sets the ViewInvoiceList data.
        /// </summary>
        /// <value>The View Invoice List data.</value>
        public VendorInvoiceResponse VendorInvoiceData {
            get {
                // Created lazily so bindings never see null.
                return _vendorInvoiceData ?? (_vendorInvoiceData = new VendorInvoiceResponse { });
            }
            set {
                SetProperty(ref _vendorInvoiceData, value);
            }
        }

        /// <summary>
        /// Gets or sets the Invoices.
        /// </summary>
        /// <value>The Invoices.</value>
        public ObservableCollection<VendorInvoiceLight> Invoices {
            get {
                // Created lazily; loads replace the whole collection instead of adding to it, so
                // SetProperty raises one change for the new list.
                return _invoices ?? (_invoices = new ObservableCollection<VendorInvoiceLight>());
            }

            set {
                SetProperty(ref _invoices, value);
            }
        }


        /// <summary>
        /// Gets or sets the invoice being edited.
        /// </summary>
        /// <value>The invoice being edited.</value>
        public VendorInvoiceLight EditInvoiceList {
            get {
                // The edit command assigns the list row itself here, not a copy, so changes made
                // on the edit page show up directly in the row.
                return _editInvoiceList ?? (_editInvoiceList = new VendorInvoiceLight());
            }
            set {
                SetProperty(ref _editInvoiceList, value);
            }
        }

        /// <summary>
        /// Gets or sets the temporary invoices.
        /// </summary>
        /// <value>The temporary invoices.</value>
        public List<VendorInvoiceLight> TempInvoices {
            get {
                // Created lazily so the load callback can call Any and Add on it before any filter
                // reset.
                return _tempInvoices ?? (_tempInvoices = new List<VendorInvoiceLight>());
            }

            set {
                SetProperty(ref _tempInvoices, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected invoice.
        /// </summary>
        /// <value>The selected invoice.</value>
        public VendorInvoiceLight SelectedInvoice {
            get {
                return _selectedInvoice;
            }
            set {
                SetProperty(ref _selectedInvoice, value);
            }
        }
        /// <summary>
        /// Gets or sets the Filter View Invoice List Page View Model.
        /// </summary>
        /// <value>The Filter View Invoice List Page View Model.</value>
        public FilterViewInvoiceListPageViewModel FilterViewInvoiceListPageVM {
            get {
                // Built lazily with the supplier-number flag as it stands at first access;
                // SearchCommand reuses this same instance, so entered criteria persist between
                // visits to the filter page.
                return _filterViewInvoiceListPageVM ?? (_filterViewInvoiceListPageVM = new FilterViewInvoiceListPageViewModel(ShowSupplierInvoiceNumbers));
            }
            set {
                SetProperty(ref _filterViewInvoiceListPageVM, value);
            }
        }

        /// <summary>
        /// Gets or sets the show supplier invoice numbers.
        /// </summary>
        /// <value>The show supplier invoice numbers.</value>
        public bool ShowSupplierInvoiceNumbers {
            get {
                return _showSupplierInvoiceNumbers;
            }
            set {
                SetProperty(ref _showSupplierInvoiceNumbers, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is approve popup visible.
        /// </summary>
        /// <value><c>true</c> if this instance is approve popup visible; otherwise, <c>false</c>.</value>

        public bool IsApprovePopupVisible {
            get { return _isApprovePopupVisible; }
            set {
                SetProperty(ref _isApprovePopupVisible, value);
            }
        }


        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        /// <value>The button text.</value>
        public string ButtonText {
            get {
                return _buttonText;
            }
            set {
                SetProperty(ref _buttonText, value);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Assigned in the constructor; it loads the next page and can run only while no call is in
        /// progress.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets the save invoice cancel command.
        /// </summary>
        /// <value>The save invoice cancel command.</value>
        public ICommand SaveInvoiceCancelCommand {
            get {
                // Puts back the number captured by ViewEditPageCommand before leaving; because
                // EditInvoiceList is the list row itself, this discards anything typed but not
                // saved.
                return _saveInvoiceCancelCommand ?? (_saveInvoiceCancelCommand = new Xamarin.Forms.Command(
                            () => {
                                try {
                                    EditInvoiceList.VendorInvNum = oldInvoiceNumber;
                                    AppNavigationService.GoBack();
                                } catch(Exception ex) {
                                    LoggerService.LogException(ex, true);
                                }
                            }));
            }
            set {
                _saveInvoiceCancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the view of the toggle grid command.
        /// </summary>
        /// <value>The view of the toggle grid command.</value>
        public Command<int> ToggleGridCommand {
            get {
                // Finds the row by InvoiceID and flips its ExpandGrid flag; any exception is
                // logged, not thrown.
                return _toggleGridCommand ?? (_toggleGridCommand = new Command<int>((int invId) => {
                    try {
                        var item = Invoices.Where(exp => exp.InvoiceID == invId).FirstOrDefault();
                        item.ExpandGrid = !item.ExpandGrid;
                    } catch (Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _toggleGridCommand = value; }
        }

        /// <summary>
        /// Gets or sets the navigate to view invoice detail page.
        /// </summary>
        /// <value>The command used to navigate to view invoice detail page.</value>
        public Command<VendorInvoiceLight> NavigateToDetailPageCommand {
            get {
                // SelectedInvoice must be set before the download, because DownloadInvoicePDF
                // reads its InvoiceID.
                return _navigateToDetailPageCommand ?? (_navigateToDetailPageCommand = new Command<VendorInvoiceLight>((VendorInvoiceLight item) => {
                    try {
                        SelectedInvoice = item;
                        DownloadInvoicePDF();
                    } catch (Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _navigateToDetailPageCommand = value; }
        }

        /// <summary>
        /// Gets or sets the view listing page command.
        /// </summary>
        /// <value>The view of the listing page command.</value>
        public Command<VendorInvoiceLight> ViewEditPageCommand {
            get {
                // Invoices whose supplier number can be edited open the edit page; all others fall
                // through to the PDF download.
                return _viewEditPageCommand ?? (_viewEditPageCommand = new Command<VendorInvoiceLight>((VendorInvoiceLight invoiceList) => {
                    try {
                        SelectedInvoice = invoiceList;
                        if(invoiceList.EditVendorInvoiceNumber) {
                            // Remembers the current number so the cancel commands can undo edits
                            // made on the shared row.
                            oldInvoiceNumber = invoiceList.VendorInvNum;
                            EditInvoiceList = invoiceList;
                            DetailPageHeader = CultureUtility.GetResxNameByValue("Edit_Invoice_Numbers", false); ;
                            // Shows the footer buttons and hides both popups before the edit page
                            // is pushed.
                            IsFooterButtonsVisible = true;
                            IsApprovePopupVisible = false;
                            IsPNHandlingConfirmPopUpVisible = false;
                            // Passes this view model as the source of the navigation, with the
                            // edit page's view model as the target.
                            AppNavigationService.NavigateTo(this, new ViewInvoiceEditPageViewModel(), false);
                        } else {
                            DownloadInvoicePDF();
                        }
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _viewEditPageCommand = value; }
        }
        /// <summary>
        /// Gets or sets the edit command.
        /// </summary>
        /// <value>The edit command.</value>
        public Command<int> EditCommand {
            get {
                // Switches the matching row from label display to the entry field so the number
                // can be typed in place.
                return _editCommand ?? (_editCommand = new Command<int>((int invId) => {
                    try {
                        var item = Invoices.Where(exp => exp.InvoiceID == invId).FirstOrDefault();
                        item.DisplayVendorInvoiceEntry = true;
                        item.DisplayVendorInvoiceLabel = false;
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _editCommand = value; }
        }
        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public Command<int> SaveCommand {
            get {
                // Delegates to SaveInvoiceNumber, which holds its own busy guard and service call.
                return _saveCommand ?? (_saveCommand = new Command<int>((int invId) => {
                    try {
                        SaveInvoiceNumber(invId);
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _saveCommand = value; }
        }
        /// <summary>
        /// Gets or sets the reset command.
        /// </summary>
        /// <value>The reset command.</value>
        public Command ResetCommand {
            get {
                // Discards all criteria by replacing the filter view model with a fresh one; the
                // list is not reloaded until ApplyCommand runs.
                return _resetCommand ?? (_resetCommand = new Command(() => {
                    try {
                        FilterViewInvoiceListPageVM = new FilterViewInvoiceListPageViewModel(ShowSupplierInvoiceNumbers);
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _resetCommand = value; }
        }
        /// <summary>
        /// Gets or sets the apply command.
        /// </summary>
        /// <value>The apply command.</value>
        public Command ApplyCommand {
            get {
                // On a validation failure the message is shown and the user stays on the filter
                // page.
                return _applyCommand ?? (_applyCommand = new Command(() => {
                    try {
                        string errorMessage = string.Empty;
                        if(CheckValidation(out errorMessage)) {
                            // IsFromFilter makes LoadViewInvoices request offset 0 and clear
                            // TempInvoices; emptying Invoices also keeps the "all loaded" early
                            // exit in LoadViewInvoices from firing.
                            IsFromFilter = true;
                            Invoices = new ObservableCollection<VendorInvoiceLight>();
                            LoadViewInvoices();
                            // Returns from the filter page once the load call has been made.
                            AppNavigationService.GoBack();
                        } else {
                            DialogService.InfoDailog(errorMessage, string.Empty);
                        }
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _applyCommand = value; }
        }
        /// <summary>
        /// Gets or sets the search command.
        /// </summary>
        /// <value>The search command.</value>
        public ICommand SearchCommand {
            get {
                return _searchCommand ?? (_searchCommand = new Command(() => {
                    try {
                        // Opens the shared filter view model so its current criteria are shown
                        // again.
                        AppNavigationService.NavigateTo(this, FilterViewInvoiceListPageVM, false);
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _searchCommand = value; }
        }
        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand {
            get {
                // Same restore-and-leave behaviour as SaveInvoiceCancelCommand.
                return _cancelCommand ?? (_cancelCommand = new Command(() => {
                    try {
                        EditInvoiceList.VendorInvNum = oldInvoiceNumber;
                        AppNavigationService.GoBack();
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _cancelCommand = value; }
        }
        #endregion

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="CalbeNex.ViewModels.ViewInvoiceListPageViewModel"/> class.
        /// </summary>
        public ViewInvoiceListPageViewModel()
        {
            try {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Invoices", false); ;
                // Vendor users see the "Customer" caption; every other user type sees "Division".
                ClientCaption = App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Vendor ? CultureUtility.GetResxNameByValue("Customer", false) : CultureUtility.GetResxNameByValue("Division", false);
                // Fetches the first page; isFromLoadMore is false, so the threshold is armed at 1.
                LoadViewInvoices();

                // Load-more passes true so ItemTreshold is left as it is, and the can-execute
                // check blocks it while a call is running.
                ItemTresholdReachedCommand = new Command(
                    obj => {
                        LoadViewInvoices(true);
                    },
                    _ => !IsBusy
                );
            } catch(Exception ex) {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Loads the invoices matching the current filter and sets the Invoices collection
        /// </summary>
        public void LoadViewInvoices(bool isFromLoadMore = false)
        {
            try {
                // Drops the call, not queues it, while another service call is in progress.
                if(IsBusy)
                    return;
                IsBusy = true;
                // Stops paging once every server record is present: with RecordCount 23, pages of
                // 10 give 10, 20 and 23 rows, and the next trigger lands here and sets
                // ItemTreshold to -1 to end further threshold triggers.
                if(Invoices.Any() && Invoices.Count == RecordCount && IsReloadRequired == false) {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }
                // Pages are fixed at ten rows; offset and filters are filled in below.
                var req = new VendorInvoiceRequest {
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // A fresh filter load starts at offset 0 with an empty accumulator, and clears the
                // flag so later pages go back to offset paging.
                if(IsFromFilter) {
                    req.Offset = 0;
                    TempInvoices = new List<VendorInvoiceLight>();
                    IsFromFilter = false;
                } else {
                    // The offset equals the rows already shown: with 20 rows loaded, this asks for
                    // rows 21 to 30.
                    req.Offset = Invoices.Count;
                }
                // The vendor filter is sent only for a real selection, not for the placeholder
                // text.
                if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.VendorAgreement) && FilterViewInvoiceListPageVM.VendorAgreement != CultureUtility.GetResxNameByValue("SelectWithDots", false)) {
                    req.VendorID = FilterViewInvoiceListPageVM.VendorAgreementID;
                }
                // Invoice number and description are passed as they are, empty or not.
                req.InvoiceNum = FilterViewInvoiceListPageVM.InvoiceNum;
                req.Description = FilterViewInvoiceListPageVM.Description;
                // Amount bounds stay as strings and are set only when entered.
                if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinAmount)) {
                    req.MinAmount = FilterViewInvoiceListPageVM.MinAmount;
                }
                if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxAmount)) {
                    req.MaxAmount = FilterViewInvoiceListPageVM.MaxAmount;
                }
                if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.SupplierInvoice)) {
                    req.SupplierInvoiceNum = FilterViewInvoiceListPageVM.SupplierInvoice;
                }
                // A status id of 0 or below means no status filter; otherwise a one-item status
                // list is sent.
                if(FilterViewInvoiceListPageVM.SelectedStatus != null && FilterViewInvoiceListPageVM.SelectedStatus.StatusID > 0) {
                    req.Statuses = new List<Statuses>()
                        {
                            new Statuses(){StatusID=FilterViewInvoiceListPageVM.SelectedStatus.StatusID}
                        };
                }
                if(FilterViewInvoiceListPageVM.MinInvoiceDate != null && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinInvoiceDate)) {
                    // Date bounds are converted with GetDateValueInEnglish before sending, and
                    // each one is set only when non-empty.
                    req.MinInvoiceDate = CultureUtility.GetDateValueInEnglish(FilterViewInvoiceListPageVM.MinInvoiceDate);
                }
                if(FilterViewInvoiceListPageVM.MaxInvoiceDate != null && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxInvoiceDate)) {
                    req.MaxInvoiceDate = CultureUtility.GetDateValueInEnglish(FilterViewInvoiceListPageVM.MaxInvoiceDate);
                }
                if(FilterViewInvoiceListPageVM.MinEstimatedDueDate != null && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinEstimatedDueDate)) {
                    req.MinEstimatedDueDate = CultureUtility.GetDateValueInEnglish(FilterViewInvoiceListPageVM.MinEstimatedDueDate);
                }
                if(FilterViewInvoiceListPageVM.MaxEstimatedDueDate != null && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxEstimatedDueDate)) {
                    req.MaxEstimatedDueDate = CultureUtility.GetDateValueInEnglish(FilterViewInvoiceListPageVM.MaxEstimatedDueDate);
                }
                if(FilterViewInvoiceListPageVM.MinPeriodEndDate != null && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinPeriodEndDate)) {
                    req.MinPeriodEndingDate = CultureUtility.GetDateValueInEnglish(FilterViewInvoiceListPageVM.MinPeriodEndDate);
                }
                if(FilterViewInvoiceListPageVM.MaxPeriodEndDate != null && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxPeriodEndDate)) {
                    req.MaxPeriodEndingDate = CultureUtility.GetDateValueInEnglish(FilterViewInvoiceListPageVM.MaxPeriodEndDate);
                }
                // A null sort column is sent as an empty string.
                req.SortColumnName = FilterViewInvoiceListPageVM.SortBy != null ? FilterViewInvoiceListPageVM.SortBy : string.Empty;
                req.IsSortInAscendingOrder = FilterViewInvoiceListPageVM.IsSortInAscendingOrder;
                // Fetches only when the list is empty or still short of the server's total.
                if(Invoices.Count <= 0 || Invoices.Count < RecordCount || IsFromFilter) {
                    // Only initial and filter loads reset the threshold to 1; load-more calls keep
                    // the current value.
                    if(!isFromLoadMore) {
                        ItemTreshold = 1;
                    }
                    ServiceCaller.CallHostService<VendorInvoiceRequest, VendorInvoiceResponse>(req, "GetVendorInvoiceRequest", (response) => {
                        try {
                            if(response.ResultSuccess) {
                                // The total is refreshed from every successful page, so the
                                // early-exit check uses the latest count.
                                RecordCount = response.RecordCount;
                                foreach(VendorInvoiceLight invoice in response.VendorInvoiceDetailsList) {
                                    // Skips invoices whose InvoiceNum is already in the
                                    // accumulator, so overlapping pages do not duplicate rows.
                                    if(!TempInvoices.Any(p => p.InvoiceNum == invoice.InvoiceNum)) {
                                        invoice.FormattedInvoiceNumber = invoice.InvoiceNum;
                                        // With a supplier number present, the label is always
                                        // shown and the edit link only when the invoice is
                                        // editable; without one, editable invoices show the entry
                                        // field directly and the rest show the label.
                                        if(!string.IsNullOrEmpty(invoice.VendorInvNum)) {
                                            if(invoice.EditVendorInvoiceNumber == false) {
                                                ButtonText = CultureUtility.GetResxNameByValue("View", false);
                                                invoice.DisplayVendorInvoiceEntry = false;
                                                invoice.DisplayVendorInvoiceLabel = true;
                                                invoice.DisplayVendorInvoiceEditLink = false;
                                            } else {
                                                ButtonText = CultureUtility.GetResxNameByValue("Edit", false);
                                                invoice.DisplayVendorInvoiceEntry = false;
                                                invoice.DisplayVendorInvoiceLabel = true;
                                                invoice.DisplayVendorInvoiceEditLink = true;
                                            }
                                        } else {
                                            if(invoice.EditVendorInvoiceNumber == false) {
                                                ButtonText = CultureUtility.GetResxNameByValue("View", false);
                                                invoice.DisplayVendorInvoiceEntry = false;
                                                invoice.DisplayVendorInvoiceLabel = true;
                                                invoice.DisplayVendorInvoiceEditLink = false;
                                            } else {
                                                ButtonText = CultureUtility.GetResxNameByValue("Edit", false);
                                                invoice.DisplayVendorInvoiceEntry = true;
                                                invoice.DisplayVendorInvoiceLabel = false;
                                                invoice.DisplayVendorInvoiceEditLink = false;
                                            }
                                        }
                                        // Vendor users are recognised either by the user-type
                                        // name, compared case-insensitively, or by the numeric
                                        // type id.
                                        if(App.UserSession.CurrentUserInfo.UserType.Equals(Enums.UserType.Vendor.ToString(), StringComparison.OrdinalIgnoreCase) || App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Vendor) {
                                            // The page-level flag is taken from each invoice in
                                            // turn, so the last one processed decides it; where
                                            // supplier numbers are hidden, editing and the entry
                                            // field are turned off for that row.
                                            ShowSupplierInvoiceNumbers = invoice.ShowSupplierInvoiceNumbers;
                                            if(invoice.ShowSupplierInvoiceNumbers == false) {
                                                invoice.EditVendorInvoiceNumber = invoice.DisplayVendorInvoiceEntry = false;
                                            }
                                        }
                                        if(invoice.InvoiceDate != null) {
                                            // Nullable dates are formatted as dd-MMM-yyyy for
                                            // display; a null date leaves its display text unset.
                                            invoice.DisplayInvoiceDate = CultureUtility.GetCultureDateWithformat((DateTime)invoice.InvoiceDate, "dd-MMM-yyyy");
                                        }
                                        if(invoice.DueDate != null) {
                                            invoice.DisplayDueDate = CultureUtility.GetCultureDateWithformat((DateTime)invoice.DueDate, "dd-MMM-yyyy");
                                        }
                                        TempInvoices.Add(invoice);
                                    }
                                }
                                // Publishes the whole accumulator again, so on the next load-more
                                // Invoices.Count equals the total rows fetched.
                                Invoices = TempInvoices.ToObservableCollection();
                                // Passes the flag on so the filter page shows or hides its
                                // supplier-number field to match.
                                FilterViewInvoiceListPageVM.ShowSupplierInvoiceNumbers = ShowSupplierInvoiceNumbers;
                            } else {
                                // On failure the service message is shown, and RecordCount keeps
                                // its previous value.
                                DialogService.ShowMessage(response);
                            }
                            // Computed on success and on failure alike, from whatever RecordCount
                            // now holds.
                            IsVisibleNoRecords = (RecordCount == 0) ? true : false;
                        } catch(Exception ex) {
                            LoggerService.LogException(ex, true);
                        } finally {
                            // Cleared in finally so an exception in the handler cannot leave the
                            // list locked as busy.
                            IsBusy = false;
                        }
                    });
                } else {
                    // Nothing is left to fetch, so the busy flag set above is released here.
                    IsBusy = false;
                }
            } catch(Exception ex) {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Save the Invoice Number
        /// </summary>
        private void SaveInvoiceNumber(int invId)
        {
            try {
                // Shares the IsBusy guard with loads and downloads, so a save is ignored while any
                // of them is running.
                if(IsBusy)
                    return;
                IsBusy = true;
                var selectedInvoice = Invoices.Where(exp => exp.InvoiceID == invId).FirstOrDefault();
                // Sends the row's current VendorInvNum, which the entry field or edit page changed
                // in place on the same object.
                UpdateVendorInvoiceRequest request = new UpdateVendorInvoiceRequest {
                    InvoiceID = invId,
                    InvoiceNumber = selectedInvoice.InvoiceNum,
                    VendorInvNum = selectedInvoice.VendorInvNum,
                    UpdatedByLogin = "UserName",
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<UpdateVendorInvoiceRequest, UpdateVendorInvoiceResponse>(request, "UpdateVendorInvoiceRequest", (response) => {
                    try {
                        if(response.ResultSuccess) {
                            // On success the row switches back from the entry field to the label.
                            selectedInvoice.DisplayVendorInvoiceEntry = false;
                            selectedInvoice.DisplayVendorInvoiceLabel = true;
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Success_InvoiceNumber", false), string.Empty);
                            // Leaves the edit page after the success dialog.
                            AppNavigationService.GoBack();
                        } else {
                            DialogService.ShowMessage(response);
                        }
                    } catch(Exception ex) {
                        LoggerService.LogException(ex, true);
                    } finally {
                        // Released in finally whatever the response, pairing with the flag set
                        // before the call.
                        IsBusy = false;
                    }
                });
            } catch(Exception ex) {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Checks the validation.
        /// </summary>
        /// <param name="errorMessage">Error message.</param>
        private bool CheckValidation(out string errorMessage)
        {
            // Stays empty when every check passes.
            errorMessage = string.Empty;
            // A range is checked only when both ends are filled in, and the first failing range
            // returns its message. Checks run in this order: period end, invoice date, due date,
            // amount. The third argument is true for the date ranges and false for the amount
            // range.
            if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinPeriodEndDate) && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxPeriodEndDate)) {
                if(!EntryTextValidation.ValidateMaxMin(FilterViewInvoiceListPageVM.MinPeriodEndDate, FilterViewInvoiceListPageVM.MaxPeriodEndDate, true, out errorMessage)) {
                    return false;
                }
            }
            if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinInvoiceDate) && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxInvoiceDate)) {
                if(!EntryTextValidation.ValidateMaxMin(FilterViewInvoiceListPageVM.MinInvoiceDate, FilterViewInvoiceListPageVM.MaxInvoiceDate, true, out errorMessage)) {
                    return false;
                }
            }
            if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinEstimatedDueDate) && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxEstimatedDueDate)) {
                if(!EntryTextValidation.ValidateMaxMin(FilterViewInvoiceListPageVM.MinEstimatedDueDate, FilterViewInvoiceListPageVM.MaxEstimatedDueDate, true, out errorMessage)) {
                    return false;
                }
            }
            if(!string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MinAmount) && !string.IsNullOrEmpty(FilterViewInvoiceListPageVM.MaxAmount)) {
                if(!EntryTextValidation.ValidateMaxMin(FilterViewInvoiceListPageVM.MinAmount, FilterViewInvoiceListPageVM.MaxAmount, false, out errorMessage)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
		/// Handles the attchment.
		/// </summary>
		/// <param name="response">Response.</param>
		void HandleAttchment(VendorInvoicePDFResponse response)
        {
            try {
                // Saves the PDF stream under a filename passed through GetValidFileName, and opens
                // the attachment page only when the save returns true.
                FileHelper fileHelperobject = new FileHelper();
                if(response.ResultSuccess) {
                    string fileName = FileNameValidator.GetValidFileName(response.FileName);
                    if(fileHelperobject.SaveFiles(fileName, response.PDFResponseStream)) {
                        AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, CultureUtility.GetResxNameByValue("Invoice", false)), false);
                    }
                } else {
                    // A failed response is shown to the user, and nothing is saved.
                    DialogService.ShowMessage(response);
                }
            } catch(Exception ex) {
                LoggerService.LogException(ex, true);
            } finally {
                // Clears the busy flag that DownloadInvoicePDF set, so the download's guard is
                // released only when its response is handled.
                IsBusy = false;
            }
        }


        /// <summary>
        /// Downloads the invoice PDF.
        /// </summary>
        private void DownloadInvoicePDF()
        {
            try {
                // Ignored while any other call is running; on success, IsBusy is cleared only by
                // HandleAttchment.
                if(IsBusy)
                    return;
                IsBusy = true;
                GetVendorInvoicePDFRequest objWorkRequest = new GetVendorInvoicePDFRequest();
                // Depends on SelectedInvoice, which both calling commands assign just before
                // calling.
                objWorkRequest.InvoiceID = SelectedInvoice.InvoiceID;
                // The vendor id comes from the session user, not from the selected invoice.
                objWorkRequest.VendorID = App.UserSession.CurrentUserInfo.VendorID;
                objWorkRequest.LoggedonUser = App.UserSession.LoggedonUser;
                ServiceCaller.CallHostService<GetVendorInvoicePDFRequest, VendorInvoicePDFResponse>(objWorkRequest, "GetVendorInvoicePDFRequest", (response) => {
                    HandleAttchment(response);
                });
            } catch(Exception ex) {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
