/*
 * Loads a supplier's documents of one tab from the host service in pages of 10 and keeps them in
 * DocumentsList for the list page. LoadDocuments drives every fetch. The constructor asks for the
 * first page, ItemTresholdReachedCommand asks for the next one, and ApplyCommand rebuilds the list
 * from offset 0 with the values of FilterDocumentPageVM. IsBusy is set during each load, so
 * LoadDocuments returns at once if a fetch is already running. RecordCount and ItemTreshold tell
 * it when no pages remain. DetailPageCommand and SignCommand open the details page or the signing
 * page for one chosen document.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using CalbeNex.Common;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.Forms;

    /// <summary>
    /// Lists the supplier's documents of one documents tab (DocumentsType): required documents or
    /// diversity certifications.
    /// </summary>
    public class DocumentsListPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// 1 selects required documents, and any other value is treated as diversity certifications
        /// for the header. The filter's signed date and status fields show only for 1. The value is
        /// also sent as DocumentsTabId in each request and passed to the details page.
        /// </summary>
        private int _documentsTabId;
        /// <summary>
        /// Holds every document received since the list was last reset. Each new page is appended
        /// here and DocumentsList is then set from it, so the bound list is replaced as a whole
        /// rather than added to.
        /// </summary>
        private ObservableCollection<DocumentsData> TempDocumentsList;
        private ObservableCollection<DocumentsData> _documentsList;
        private FilterDocumentPageViewModel _filterDocumentPageVM;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;

        public DocumentsListPageViewModel(int documentsTabId)
        {
            try
            {
                this._documentsTabId = documentsTabId;
                this.DetailPageHeader = CultureUtility.GetResxNameByValue(documentsTabId == 1 ? "DASHLETCAPTION_REQUIRED_DOCUMENTS" : "DIVERSITY_CERTIFICATIONS");
                this.TempDocumentsList = new ObservableCollection<DocumentsData>();
                // Requests the first page; DocumentsList is still empty here, so the request's
                // offset is 0.
                this.LoadDocuments();
                // Fired when the list nears its end; it loads the next page without setting
                // ItemTreshold back to 1. LoadDocuments itself also returns at once while IsBusy
                // is true.
                this.ItemTresholdReachedCommand = new Command((obj) =>
                {
                    this.LoadDocuments(true);
                }, (obj) => !this.IsBusy);
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }

        /// <summary>
        /// Gets the documents shown in the list.
        /// </summary>
        public ObservableCollection<DocumentsData> DocumentsList
        {
            get
            {
                // Created on first read, so LoadDocuments can count and test it before any page
                // has arrived.
                return this._documentsList ?? (this._documentsList = new ObservableCollection<DocumentsData>());
            }

            set
            {
                this.SetProperty(ref this._documentsList, value);
            }
        }

        /// <summary>
        /// Gets or sets the filter that FilterDocumentPage shows; only documents show the signed date and status.
        /// </summary>
        public FilterDocumentPageViewModel FilterDocumentPageVM
        {
            get
            {
                // Built on first read with the tab id. After ResetCommand sets this to null, the
                // next read builds a fresh filter whose fields hold their defaults.
                return this._filterDocumentPageVM ?? (this._filterDocumentPageVM = new FilterDocumentPageViewModel() { SupplierDocumentsTabId = this._documentsTabId, IsVisible = this._documentsTabId == 1 });
            }

            set
            {
                this.SetProperty(ref this._filterDocumentPageVM, value);
            }
        }

        /// <summary>
        /// Gets or sets the search command: opens the filter page.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return this._searchCommand ?? (this._searchCommand = new Command(() =>
                {
                    try
                    {
                        // Reading FilterDocumentPageVM here builds a new filter if Reset cleared
                        // the old one, so the filter page never gets null.
                        AppNavigationService.NavigateTo(this, FilterDocumentPageVM, false);
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._searchCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the reset command: a new filter (built by FilterDocumentPageVM) clears every field.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                // Only clears the filter; the list keeps the documents already loaded until
                // ApplyCommand reloads them.
                return this._resetCommand ?? (this._resetCommand = new Command(() => this.FilterDocumentPageVM = null));
            }

            set
            {
                this._resetCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the apply command: reloads the list from the first page with the filter.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                return this._applyCommand ?? (this._applyCommand = new Command(() =>
                {
                    try
                    {
                        // isFromDocusign true skips the all-loaded check and empties both lists,
                        // so the request goes out with offset 0 and the new filter values. If a
                        // load is already running, LoadDocuments returns at once and nothing is
                        // reloaded.
                        this.LoadDocuments(false, true);
                        // Goes back right after sending the request; the list fills when the
                        // response arrives.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._applyCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command to call the service while the item threshold is reached.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Command to navigate the Detail page
        /// </summary>
        private ICommand _detailPageCommand { get; set; }
        public ICommand DetailPageCommand
        {
            get
            {
                return this._detailPageCommand ?? (this._detailPageCommand = new Command<DocumentsData>(
                    (DocumentsData selectedDocument) =>
                    {
                        try
                        {
                            // Ignores taps while a load or another navigation holds IsBusy.
                            if (IsBusy) return;

                            IsBusy = true;
                            // Passes the chosen document and the tab id. IsBusy is held only for
                            // this call and is cleared in finally.
                            AppNavigationService.NavigateTo(new DocumentsDetailsPageViewModel(selectedDocument, this._documentsTabId), false);
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }));
            }

            set
            {
                this._detailPageCommand = value;
            }
        }

        /// <summary>
        /// Command to sign the document: asks for its signing info and opens the signing page.
        /// </summary>
        private ICommand _signCommand { get; set; }
        public ICommand SignCommand
        {
            get
            {
                return this._signCommand ?? (this._signCommand = new Command<DocumentsData>(
                    (DocumentsData selectedDocument) =>
                    {
                        try
                        {
                            // Stays true until the response arrives and the callback's finally
                            // clears it. Meanwhile LoadDocuments and DetailPageCommand do nothing.
                            IsBusy = true;
                            // The document ids come from the chosen row, and the vendor and master
                            // supplier ids come from the signed-in user's session.
                            ServiceCaller.CallHostService(
                                new ResourceDocumentInfoRequest()
                                {
                                    LoggedonUser = App.UserSession.LoggedonUser,
                                    ClientDocId = selectedDocument.ClientDocID,
                                    DocId = selectedDocument.DocID,
                                    TemplateID = selectedDocument.TemplateID,
                                    EnvelopId = selectedDocument.EnvelopeID,
                                    VendorId = App.UserSession.CurrentUserInfo.VendorID,
                                    MasterSupplierId = App.UserSession.CurrentUserInfo.MasterSupplierId
                                },
                                "ResourceDocumentInfoRequest",
                                (ResourceDocumentInfoResponse response) =>
                                {
                                    try
                                    {
                                        if (response.ResultSuccess)
                                        {
                                            // DocusignPageViewModel reports a failure through
                                            // isError, and the page is opened only when it is
                                            // false.
                                            var docusignPageViewModel = new DocusignPageViewModel(response.DocumentInfo, 0, GlobalConstant.REQUIRED_DOCUMENT_DASHLATE);
                                            if (!docusignPageViewModel.isError)
                                            {
                                                AppNavigationService.NavigateTo(docusignPageViewModel, false);
                                            }
                                        }
                                        else
                                        {
                                            // A failed request shows the response's message
                                            // instead of opening anything.
                                            DialogService.ShowMessage(response, string.Empty);
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        LoggerService.LogException(exception, true);
                                    }
                                    finally
                                    {
                                        IsBusy = false;
                                    }
                                });
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                    }));
            }

            set
            {
                this._signCommand = value;
            }
        }

        /// <summary>
        /// Loads the next page of documents that the filter selects; after signing or a filter search
        /// (isFromDocusign) the list is rebuilt from the first page.
        /// </summary>
        public void LoadDocuments(bool isFromLoadMore = false, bool isFromDocusign = false)
        {
            // One load at a time: a call made during a running load returns without doing
            // anything, load-more calls included.
            if (this.IsBusy) return;
            IsBusy = true;

            // Stops paging when every record is already shown. For example, with RecordCount 23
            // and 23 documents loaded, no request is sent. An empty list always fetches, and a
            // filter reload skips this test because the counts belong to the old filter.
            if (!isFromDocusign && this.DocumentsList.Any() && this.DocumentsList.Count == this.RecordCount)
            {
                IsBusy = false;
                // -1 is also set when a page comes back empty. Any load other than load-more sets
                // it back to 1.
                ItemTreshold = -1;
                return;
            }

            if (!isFromLoadMore)
                this.ItemTreshold = 1;

            if (isFromDocusign)
            {
                // Both collections are replaced, so Offset below becomes 0 and old pages are not
                // merged with the filtered ones.
                this.DocumentsList = new ObservableCollection<DocumentsData>();
                this.TempDocumentsList = new ObservableCollection<DocumentsData>();
            }

            // Offset is the count already shown: after two full pages it is 20, asking for the
            // rows after the first 20. Each empty date field is sent as DateTime.MinValue; filled
            // ones are parsed with CultureUtility.GetDateValueInEnglish.
            ServiceCaller.CallHostService(
                new FilterSupplierDocumentRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    MasterSupplierID = App.UserSession.CurrentUserInfo.MasterSupplierId,
                    DocumentsTabId = this._documentsTabId,
                    PageSize = 10,
                    Offset = this.DocumentsList.Count,
                    Status = FilterDocumentPageVM.DocStatusValue,
                    MinSignDate = string.IsNullOrEmpty(FilterDocumentPageVM.MinSignDate) ? DateTime.MinValue : CultureUtility.GetDateValueInEnglish(FilterDocumentPageVM.MinSignDate),
                    MaxSignDate = string.IsNullOrEmpty(FilterDocumentPageVM.MaxSignDate) ? DateTime.MinValue : CultureUtility.GetDateValueInEnglish(FilterDocumentPageVM.MaxSignDate),
                    MinAttachExpDate = string.IsNullOrEmpty(FilterDocumentPageVM.MinAttachmentExpiredDate) ? DateTime.MinValue : CultureUtility.GetDateValueInEnglish(FilterDocumentPageVM.MinAttachmentExpiredDate),
                    MaxAttachExpDate = string.IsNullOrEmpty(FilterDocumentPageVM.MaxAttachmentExpiredDate) ? DateTime.MinValue : CultureUtility.GetDateValueInEnglish(FilterDocumentPageVM.MaxAttachmentExpiredDate),
                    SortColumnName = FilterDocumentPageVM.SortBy,
                    IsSortInAscendingOrder = FilterDocumentPageVM.IsSortInAscendingOrder
                },
                HostServices.DOCUMENTS_LIST_REQUEST,
                (SupplierDocumentResponse response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // RecordCount is the server's total for this filter and feeds the
                            // all-loaded test at the top.
                            this.RecordCount = response.RecordCount;
                            if (response.Documents == null || response.Documents.Count == 0)
                            {
                                // This page has no rows, so the end is marked with ItemTreshold -1
                                // and the list is left as it is.
                                ItemTreshold = -1;
                            }
                            else
                            {
                                response.Documents.ForEach(x => this.TempDocumentsList.Add(x));
                                // Set as a whole so that the property change is raised for the new
                                // collection.
                                this.DocumentsList = this.TempDocumentsList.ToObservableCollection();
                            }

                            // Shows the empty-state message only when the server reports no
                            // records at all.
                            this.IsVisibleNoRecords = this.RecordCount == 0;
                        }
                        else
                        {
                            // On failure the list and RecordCount stay as they were.
                            DialogService.ShowMessage(response, string.Empty);
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                    finally
                    {
                        // Cleared after success, failure or an exception, so the next load can
                        // start.
                        IsBusy = false;
                    }
                });
        }
    }
}
