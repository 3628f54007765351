/*
 * Backs a paged list of work orders. Each call to LoadWorkOrders requests ten rows, appends them
 * to TempWorkOrder and publishes them through WorkOrders. IsBusy lets only one load or document
 * request run at a time, and the RecordCount from the last response stops load-more once the list
 * is complete. The filter page edits the shared FilterWorkOrderVM; ApplyCommand validates its date
 * ranges, sets IsFromFilter and reloads from offset zero, which copies the chosen criteria into
 * the request. SignCommand either downloads a signed document or asks for document details, then
 * opens the Docusign page or downloads the document.
 */
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ViewWorkOrderPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Created anew for each download response that carries content, and used only to write
        /// that file.
        /// </summary>
        private FileHelper _fileHelper;

        private WorkOrder _selectedWorkOrder;
        /// <summary>
        /// Backing list for every row received since the last reset; each page is appended here and
        /// WorkOrders is rebuilt from it.
        /// </summary>
        private List<WorkOrder> _tempWorkOrder;
        private ObservableCollection<WorkOrder> _workOrders;
        /// <summary>
        /// Filter state shared with the filter page. The getter creates a default instance on first
        /// use, and ResetCommand swaps in a fresh one.
        /// </summary>
        private FilterWorkOrderPageViewModel _filterWorkOrderVM;
        private Command _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;

        public ViewWorkOrderPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Work_Orders");
                // The first page is requested here, so the list starts loading as soon as the view
                // model is built.
                LoadWorkOrders();
                // Load-more keeps the current offset (WorkOrders.Count) and is refused while a
                // load or document request holds IsBusy.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadWorkOrders(true);
                }, (_) => !IsBusy);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region ICommand

        public ICommand ItemTresholdReachedCommand { get; set; }
        private ICommand _signCommand { get; set; }
        public ICommand SignCommand
        {
            get
            {
                // Signed equal to 1 marks a signed document, so it is fetched directly. Any other
                // value goes through the document-info lookup, which chooses between the Docusign
                // page and a download.
                return _signCommand ?? (_signCommand = new Command<WorkOrder>((selectedWorkOrder) =>
                {
                    try
                    {
                        if (selectedWorkOrder.Signed.Equals(1))
                            DownloadDocument(selectedWorkOrder);
                        else
                            GetPendingDocumentDetail(selectedWorkOrder);

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }));
            }
            set
            {
                _signCommand = value;
            }
        }

        public Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Opens the page for FilterWorkOrderVM. That instance is held here, so
                        // whatever it contains when ApplyCommand runs is what the next load reads.
                        AppNavigationService.NavigateTo(this, FilterWorkOrderVM);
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
                return _resetCommand ?? (_resetCommand = new Command((obj) =>
                {
                    try
                    {
                        // Only the filter state is replaced; the list already shown is not
                        // reloaded until ApplyCommand runs.
                        FilterWorkOrderVM = new FilterWorkOrderPageViewModel(true);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (_) => !IsBusy));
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
                return _applyCommand ?? (_applyCommand = new Command((obj) =>
                {
                    try
                    {
                        string error = string.Empty;
                        // When validation fails, the list stays as it was and the returned message
                        // is shown.
                        if (CheckValidation(out error))
                        {
                            IsFromFilter = true;
                            // Emptying the list first makes WorkOrders.Any() false, so the
                            // all-rows-loaded guard in LoadWorkOrders cannot skip the filtered
                            // reload.
                            WorkOrders = new ObservableCollection<WorkOrder>();
                            LoadWorkOrders();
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
            set
            {
                _applyCommand = value;
            }
        }
        #endregion

        #region Public Properties

        public WorkOrder SelectedWorkOrder
        {
            get
            {
                return _selectedWorkOrder;
            }
            set
            {
                SetProperty(ref _selectedWorkOrder, value);
            }
        }

        public List<WorkOrder> TempWorkOrder
        {
            get
            {
                return _tempWorkOrder ?? (_tempWorkOrder = new List<WorkOrder>());
            }
            set
            {
                SetProperty(ref _tempWorkOrder, value);
            }
        }

        public ObservableCollection<WorkOrder> WorkOrders
        {
            get
            {
                return _workOrders ?? (_workOrders = new ObservableCollection<WorkOrder>());
            }
            set
            {
                SetProperty(ref _workOrders, value);
            }
        }

        public FilterWorkOrderPageViewModel FilterWorkOrderVM
        {
            get
            {
                return _filterWorkOrderVM ?? (_filterWorkOrderVM = new FilterWorkOrderPageViewModel(false));
            }
            set
            {
                // Null is ignored, so the current filter state is kept.
                if (value != null)
                    SetProperty(ref _filterWorkOrderVM, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requests one page of ten work orders and appends it to the list. isFromLoadMore leaves
        /// ItemTreshold as it is. isFromDocusign restarts from offset 0 with emptied collections
        /// and bypasses the all-rows-loaded guard. IsBusy is set here and cleared only in the
        /// response callback.
        /// </summary>
        public void LoadWorkOrders(bool isFromLoadMore = false, bool isFromDocusign = false)
        {
            if (IsBusy) return;
            IsBusy = true;
            // Example: with RecordCount 25, pages load at offsets 0, 10 and 20. Once
            // WorkOrders.Count reaches 25, a further load-more ends here and sets ItemTreshold to
            // -1, the same value used when a page comes back empty.
            if (!isFromDocusign && WorkOrders.Any() && WorkOrders.Count == RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // A first load, a filter or a reload after signing arms the threshold again; load-more
            // calls keep the current value.
            if (!isFromLoadMore)
                ItemTreshold = 1;
            FilterWorkOrdersRequest _request = new FilterWorkOrdersRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                PageSize = 10,
                Offset = (IsFromFilter || isFromDocusign) ? 0 : WorkOrders.Count,
                VendorID = (App.UserSession.VendorContatcs != null) ? App.UserSession.VendorContatcs.VendorID : App.UserSession.CurrentUserInfo.VendorID,
                IsSigned = "0"
            };

            // Runs only for a load started after ApplyCommand set IsFromFilter, because the flag
            // is cleared inside this block.
            if (IsFromFilter)
            {
                WorkOrders = new ObservableCollection<WorkOrder>();
                TempWorkOrder = new List<WorkOrder>();

                IsFromFilter = false;

                // Each text criterion is sent only when both its display text and its value are
                // filled; otherwise an empty string is sent.
                if (!string.IsNullOrEmpty(FilterWorkOrderVM.DivisionName) && !string.IsNullOrEmpty(FilterWorkOrderVM.DivisionValue))
                    _request.Divison = FilterWorkOrderVM.DivisionValue;
                else
                    _request.Divison = string.Empty;

                if (!string.IsNullOrEmpty(FilterWorkOrderVM.DocStatus) && !string.IsNullOrEmpty(FilterWorkOrderVM.DocStatusValue))
                    _request.ProjectStatus = FilterWorkOrderVM.DocStatusValue;
                else
                    _request.ProjectStatus = string.Empty;

                if (!string.IsNullOrEmpty(FilterWorkOrderVM.ProjectName) && !string.IsNullOrEmpty(FilterWorkOrderVM.ProjectNameValue))
                    _request.Project = FilterWorkOrderVM.ProjectNameValue;
                else
                    _request.Project = string.Empty;

                if (!string.IsNullOrEmpty(FilterWorkOrderVM.ProjectVersion) && !string.IsNullOrEmpty(FilterWorkOrderVM.ProjectVersionValue))
                    _request.ProjectVersion = FilterWorkOrderVM.ProjectVersionValue;
                else
                    _request.ProjectVersion = string.Empty;

                if (!string.IsNullOrEmpty(FilterWorkOrderVM.ProjectAmedment) && !string.IsNullOrEmpty(FilterWorkOrderVM.ProjectAmedmentValue))
                    _request.ProjectAmendment = FilterWorkOrderVM.ProjectAmedmentValue;
                else
                    _request.ProjectAmendment = string.Empty;

                if (!string.IsNullOrEmpty(FilterWorkOrderVM.ResourceFirstName) && !string.IsNullOrEmpty(FilterWorkOrderVM.ResourceFirstNameValue))
                    _request.ResourceFirst = FilterWorkOrderVM.ResourceFirstNameValue;
                else
                    _request.ResourceFirst = string.Empty;

                if (!string.IsNullOrEmpty(FilterWorkOrderVM.ResourceLastName) && !string.IsNullOrEmpty(FilterWorkOrderVM.ResourceLastNameValue))
                    _request.ResourceLast = FilterWorkOrderVM.ResourceLastNameValue;
                else
                    _request.ResourceLast = string.Empty;

                // The signed criterion needs a selected item as well as text, and falls back to
                // null rather than an empty string.
                if (!string.IsNullOrEmpty(FilterWorkOrderVM.Signed) && FilterWorkOrderVM.SelectedSigned != null)
                    _request.IsSigned = FilterWorkOrderVM.SignedValue;
                else
                    _request.IsSigned = null;

                // Dates are converted with CultureUtility.GetDateValueInEnglish before sending; an
                // empty date leaves that bound null.
                if (FilterWorkOrderVM.MinManagerDt != null && !string.IsNullOrEmpty(FilterWorkOrderVM.MinManagerDt))
                    _request.MinStartDateManager = CultureUtility.GetDateValueInEnglish(FilterWorkOrderVM.MinManagerDt);
                else
                    _request.MinStartDateManager = null;

                if (FilterWorkOrderVM.MaxManagerDt != null && !string.IsNullOrEmpty(FilterWorkOrderVM.MaxManagerDt))
                    _request.MaxStartDateManager = CultureUtility.GetDateValueInEnglish(FilterWorkOrderVM.MaxManagerDt);
                else
                    _request.MaxStartDateManager = null;

                if (FilterWorkOrderVM.MinSupplierDt != null && !string.IsNullOrEmpty(FilterWorkOrderVM.MinSupplierDt))
                    _request.MinStartDateSupplier = CultureUtility.GetDateValueInEnglish(FilterWorkOrderVM.MinSupplierDt);
                else
                    _request.MinStartDateSupplier = null;


                if (FilterWorkOrderVM.MaxSupplierDt != null && !string.IsNullOrEmpty(FilterWorkOrderVM.MaxSupplierDt))
                    _request.MaxStartDateSupplier = CultureUtility.GetDateValueInEnglish(FilterWorkOrderVM.MaxSupplierDt);
                else
                    _request.MaxStartDateSupplier = null;
            }

            // Sort settings are read on every call, not only in the filter branch, so load-more
            // pages also send the chosen column and direction. A null or empty SortBy becomes an
            // empty column name.
            _request.SortColumnName = string.IsNullOrEmpty(FilterWorkOrderVM.SortBy) ? "" : (FilterWorkOrderVM.SortBy != null) ? FilterWorkOrderVM.SortBy : string.Empty;
            _request.IsSortInAscendingOrder = FilterWorkOrderVM.IsSortInAscendingOrder;

            // After a signature the list is rebuilt from the first rows. Offset was set to 0
            // above for this case, and the collections are cleared only after the request is
            // built.
            if (isFromDocusign)
            {
                TempWorkOrder = new List<WorkOrder>();
                WorkOrders = new ObservableCollection<WorkOrder>();
            }
            // The callback releases IsBusy in its finally block on every path, including the early
            // return for an empty page.
            ServiceCaller.CallHostService(_request, "FilterWorkOrdersRequest", (WorkOrdersResponse workOrderResponse) =>
            {
                try
                {
                    if (workOrderResponse.ResultSuccess)
                    {
                        // RecordCount is the total the server reports, not the page size; the
                        // guard at the top of this method compares WorkOrders.Count against it.
                        RecordCount = workOrderResponse.RecordCount;
                        IsVisibleNoRecords = RecordCount == 0;
                        if (workOrderResponse.WorkOrders.Count == 0)
                        {
                            ItemTreshold = -1;
                            return;
                        }
                        foreach (var item in workOrderResponse.WorkOrders)
                        {
                            // Signed 1 shows the view button and "Yes", and 0 shows the sign
                            // button and "No". Any other value shows neither button and "No".
                            item.IsViewButton = item.Signed.Equals(1);
                            item.IsSignButton = item.Signed.Equals(0);
                            item.IsSigned = item.Signed.Equals(1) ? "Yes" : "No";
                            TempWorkOrder.Add(item);
                        }
                        // Each page publishes a new collection built from all rows accumulated in
                        // TempWorkOrder, rather than adding to the existing WorkOrders.
                        WorkOrders = TempWorkOrder.ToObservableCollection();
                    }
                    else
                    {
                        DialogService.ShowMessage(workOrderResponse, "");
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
        /// Returns true when neither the supplier nor the manager date range yields a message from
        /// EntryTextValidation.ValidateMaxMin. Each range is checked only when both ends are
        /// filled, so a range with a single bound passes. If the validator throws, the exception is
        /// logged and the result rests on the message set before the throw.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            bool flag = true;
            string errorMessage = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(FilterWorkOrderVM.MinSupplierDt) && !string.IsNullOrEmpty(FilterWorkOrderVM.MaxSupplierDt))
                    EntryTextValidation.ValidateMaxMin(FilterWorkOrderVM.MinSupplierDt, FilterWorkOrderVM.MaxSupplierDt, true, out errorMessage);
                if (!string.IsNullOrEmpty(FilterWorkOrderVM.MinManagerDt) && !string.IsNullOrEmpty(FilterWorkOrderVM.MaxManagerDt))
                    EntryTextValidation.ValidateMaxMin(FilterWorkOrderVM.MinManagerDt, FilterWorkOrderVM.MaxManagerDt, true, out errorMessage);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            error = errorMessage;
            if (!string.IsNullOrEmpty(error))
                flag = false;
            return flag;
        }

        /// <summary>
        /// Fetches the document for a work order and, when the response carries both a MIME type
        /// and content, saves it under the project name and opens it on the attachment page.
        /// Returns at once if another request holds IsBusy.
        /// </summary>
        private void DownloadDocument(WorkOrder workOrder)
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;

                var downloadDocumentRequest = new DocumentDownloadRequest
                {
                    ClientDocId = workOrder.DocID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    PendingSignature = workOrder.PendingSignature,
                    ProjId = workOrder.ProjID,
                    ResourceId = workOrder.ResourceID,
                    DocSectionId = 11
                };
                ServiceCaller.CallHostService(downloadDocumentRequest, "DocumentDownloadRequest", (DownloadAttachmentResponse response) =>
                {
                    try
                    {
                        string fileNameExtension = string.Empty;
                        if (response.ResultSuccess)
                        {
                            // A successful response missing the MIME type or the content ends here
                            // without any message.
                            if (response.MimeType != null && response.FileContent != null)
                            {
                                _fileHelper = new FileHelper();
                                // The extension comes from the lower-cased MIME type, and the name
                                // is the trimmed project name plus that extension, passed through
                                // FileNameValidator.
                                fileNameExtension = FileNameExtension.GetFileNameExtension(response.MimeType.ToLower());
                                string fileName = FileNameValidator.GetValidFileName(workOrder.ProjName.Trim() + fileNameExtension);

                                // The attachment page opens only when the file was written;
                                // otherwise nothing is shown.
                                if (_fileHelper.WriteText(fileName, response.FileContent, response.MimeType))
                                {
                                    AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "LBL_Document"));
                                }
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "Alert");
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

        /// <summary>
        /// Asks for document details to decide the next step. An envelope ID that is null or empty,
        /// or a document still pending, opens the Docusign page; otherwise the document is
        /// downloaded.
        /// </summary>
        private void GetPendingDocumentDetail(WorkOrder workOrder)
        {
            try
            {
                IsBusy = true;
                DocumentInfoRequest request = new DocumentInfoRequest()
                {
                    ClientDocId = workOrder.DocID,
                    DocSectionId = 11,
                    PendingSignature = workOrder.PendingSignature,
                    ProjId = workOrder.ProjID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService(request, "DocumentInfoRequest", (DocumentInfoResponse r) =>
                {
                    bool download = false;
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            if (r.DocumentInfo.EnvelopeID == null || r.DocumentInfo.EnvelopeID == Guid.Empty)
                            {
                                OpenDocusignPage(r.DocumentInfo);
                            }
                            else if (r.DocumentInfo.IsPendingDocument)
                            {
                                OpenDocusignPage(r.DocumentInfo);
                            }
                            else
                            {
                                download = true;
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(r, "Alert");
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
                    // The download starts after the finally block has cleared IsBusy. Called
                    // inside the try, DownloadDocument would see IsBusy still set and return
                    // without doing anything.
                    if (download)
                        DownloadDocument(workOrder);
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// Builds the Docusign view model from the document, the number 9 and the "workorderlist"
        /// string. It navigates only when that view model's isError flag is false right after it is
        /// built.
        /// </summary>
        private void OpenDocusignPage(DocumentInfo document)
        {
            try
            {
                var docusignPageViewModel = new DocusignPageViewModel(document, 9, "workorderlist");
                if (!docusignPageViewModel.isError)
                    AppNavigationService.NavigateTo(docusignPageViewModel);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
