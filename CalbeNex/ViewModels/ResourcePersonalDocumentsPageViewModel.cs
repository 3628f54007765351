/*
 * Backs a page that lists the current enrollment's personal document attachments and opens an
 * add/edit page for a new or existing attachment. The constructor sets localized titles and starts
 * LoadAttachmentList. That method sends a request through ServiceCaller, and its callback rebuilds
 * AttachmentsList and sets the empty-state flag. IsBusy is the shared guard: it blocks overlapping
 * loads and disables DetailPageCommand. The callback's finally block clears it, or the outer catch
 * does if starting the call throws.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.Forms;

    public class ResourcePersonalDocumentsPageViewModel : BaseListViewModel
    {
        private string _addDocumentButtontitle;

        /// <summary>
        /// True only after a successful response that yields zero attachments. It stays false
        /// before the first response and after a failed one.
        /// </summary>
        private bool _isVisibleNoAttachments;

        private PersonalDocsInfoResponse _personalDocsInfoResponse;

        private Grid _personalDocumentContent;

        /// <summary>
        /// The attachment handed to the add/edit page. Null there means a new document is being
        /// added.
        /// </summary>
        private ResourceDocumentAttachment _selectedDocument;

        private ObservableCollection<ResourceDocumentAttachment> _attachmentsList;

        private ICommand _addDocumentCommand;

        private Command<ResourceDocumentAttachment> _detailPageCommand;
        public string AddDocumentButtontitle
        {
          get { return _addDocumentButtontitle; }
          set { this.SetProperty(ref _addDocumentButtontitle, value); }
        }

        public bool IsVisibleNoAttachments
        {
            get { return _isVisibleNoAttachments; }
            set { this.SetProperty(ref _isVisibleNoAttachments, value); }
        }

        public PersonalDocsInfoResponse PersonalDocsInfoResponse
        {
            get { return _personalDocsInfoResponse; }
            set { this.SetProperty(ref _personalDocsInfoResponse, value); }
        }

        public Grid PersonalDocumentContent
        {
            get { return _personalDocumentContent; }
            set { this.SetProperty(ref _personalDocumentContent, value); }
        }

        public ResourceDocumentAttachment SelectedDocument
        {
            get { return _selectedDocument; }
            set { this.SetProperty(ref _selectedDocument, value); }
        }

        public ObservableCollection<ResourceDocumentAttachment> AttachmentsList
        {
            // Created lazily so bindings never see null before the first response. The callback
            // later swaps in a new instance through the setter, which raises change notification.
            get { return _attachmentsList ?? (_attachmentsList = new ObservableCollection<ResourceDocumentAttachment>()); }

            set { this.SetProperty(ref _attachmentsList, value); }
        }

        public ResourcePersonalDocumentsPageViewModel()
        {
            try
            {
                IsVisibleSearchIcon = false;
                // Two localized resource strings are joined with a single space to form the button
                // text.
                AddDocumentButtontitle = CultureUtility.GetResxNameByValue("Add", false) + " " + CultureUtility.GetResxNameByValue("LBL_Document", false);
                //// Set the header for Detail Page
                DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_CANDIDATES_DETAILS_PERSONAL", false) + " " +
                                   CultureUtility.GetResxNameByValue("Documents", false);
                // Any exception from the titles or from starting the load is logged, and the view
                // model is still constructed.
                LoadAttachmentList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public ICommand AddDocumentCommand
        {
            // Built once on first access and cached. The setter replaces the cached command.
            get => this._addDocumentCommand ?? (this._addDocumentCommand = new Command(() =>
            {
                try
                {
                    // Clearing the selection first means the add/edit view model receives null, so
                    // an earlier tap on a list item cannot leak into the add flow.
                    this.SelectedDocument = null;
                    this.AppNavigationService.NavigateTo(new AddEditResourcePersonalDocumentPageViewModel(this, this.SelectedDocument));
                }
                catch (Exception ex)
                {
                    this.LoggerService.LogException(ex);
                }
            }));
            set => this._addDocumentCommand = value;
        }

        public Command<ResourceDocumentAttachment> DetailPageCommand
        {
            // Created once and cached. Its can-execute delegate returns false while IsBusy is set,
            // so a load in progress blocks opening a document.
            get => this._detailPageCommand
?? (this._detailPageCommand = new Command<ResourceDocumentAttachment>(item =>
{
    try
    {
        // The tapped attachment is stored before navigating, so the add/edit page receives that
        // existing record together with this list view model.
        this.SelectedDocument = item;
        this.AppNavigationService.NavigateTo(new AddEditResourcePersonalDocumentPageViewModel(this, this.SelectedDocument));
    }
    catch (Exception ex)
    {
        this.LoggerService.LogException(ex);
    }
}, _ => !IsBusy));
            set => this._detailPageCommand = value;
        }

        public void LoadAttachmentList()
        {
           
            // No work if busy
            if (IsBusy)
            {
                return;
            }

            //// The busy flag will be reset on call back function when service is complete
            IsBusy = true;
            try
            {
                // If CurrentUserInfo is null, reading its properties throws. The outer catch then
                // logs the error and clears IsBusy.
                var currentUserInfo = App.UserSession.CurrentUserInfo;
                var request = new PersonalDocsInfoRequest
                {
                    EnrollmentClientID = currentUserInfo.EnrollmentClientID,
                    EnrollmentID = currentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };
                // The string names the host operation. The lambda is the callback that runs with
                // the response.
                ServiceCaller.CallHostService<PersonalDocsInfoRequest, PersonalDocsInfoResponse>(
                request,
                "PersonalDocsInfoRequest",
                response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            PersonalDocsInfoResponse = response;
                            // The list is rebuilt on every successful response. On an empty or
                            // missing list the collection stays empty.
                            AttachmentsList = new ObservableCollection<ResourceDocumentAttachment>();
                            if (response.PersonalDocsInfo != null && response.PersonalDocsInfo.Attachments != null && response.PersonalDocsInfo.Attachments.Any())
                            {
                                foreach (ResourceDocumentAttachment info in response.PersonalDocsInfo.Attachments)
                                {
                                    // An attachment without a CreateDate gets an empty string
                                    // instead of a formatted date.
                                    info.CreateDateString = info.CreateDate != null ? info.CreateDate.Value.GetCultureDateWithformat("dd-MMM-yyyy") : string.Empty;
                                    AttachmentsList.Add(info);
                                }
                            }

                            // Evaluated after the loop, so a null, missing or empty attachment
                            // list shows the empty-state indicator.
                            this.IsVisibleNoAttachments = this.AttachmentsList.Count == 0;
                        }
                        else
                        {
                            // A failed response leaves the previous list and
                            // PersonalDocsInfoResponse untouched and only shows the message.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Always reset the IsBusy falg on callback methods
                        this.IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                this.LoggerService.LogException(ex);
                // Needed because the callback's finally never runs when the call fails to start.
                // Without this reset, IsBusy would stay true and every later load would return
                // early.
                this.IsBusy = false;
            }
        }
    }
}
