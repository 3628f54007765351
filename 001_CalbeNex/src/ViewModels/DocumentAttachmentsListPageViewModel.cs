using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The attachments tab of a supplier document (DocumentAttachmentsListPage): lists the
    /// document's attachments, adds, opens and removes them.
    /// </summary>
    public class DocumentAttachmentsListPageViewModel : BaseViewModel
    {
        #region Private Members

        private readonly DocumentsData _selectedDocument;
        private readonly int _supplierDocumentsTabId;
        private readonly DocumentsDetailsPageViewModel _documentsDetailsPageViewModel;
        private ObservableCollection<DocumentAttachment> _documentAttachments = new ObservableCollection<DocumentAttachment>();
        private bool _canAddAttachment;
        private bool _isVisibleNoAttachments;
        private ICommand _addAttachmentCommand;
        private ICommand _downloadAttachmentCommand;
        private ICommand _removeAttachmentCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Shows the attachments of <paramref name="selectedDocument"/> on the documents tab
        /// <paramref name="supplierDocumentsTabId"/>.
        /// </summary>
        public DocumentAttachmentsListPageViewModel(DocumentsData selectedDocument, int supplierDocumentsTabId, DocumentsDetailsPageViewModel documentsDetailsPageViewModel)
        {
            try
            {
                _selectedDocument = selectedDocument;
                _supplierDocumentsTabId = supplierDocumentsTabId;
                _documentsDetailsPageViewModel = documentsDetailsPageViewModel;
                CanAddAttachment = selectedDocument != null;
                GetDocumentAttachments();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Properties

        public ObservableCollection<DocumentAttachment> DocumentAttachments { get => _documentAttachments; set => SetProperty(ref _documentAttachments, value); }

        public bool CanAddAttachment { get => _canAddAttachment; set => SetProperty(ref _canAddAttachment, value); }

        public bool IsVisibleNoAttachments { get => _isVisibleNoAttachments; set => SetProperty(ref _isVisibleNoAttachments, value); }

        /// <summary>
        /// The base list view's "No Result"; stays hidden, as the page shows its own through
        /// IsVisibleNoAttachments.
        /// </summary>
        public bool IsVisibleNoRecords { get; set; }

        #endregion

        #region Commands

        /// <summary>Picks a file and saves it as an attachment of the document.</summary>
        public ICommand AddAttachmentCommand => _addAttachmentCommand ??= new Command(async () =>
        {
            try
            {
                var fileResult = await FilePicker.PickAsync();
                if (fileResult == null)
                {
                    return;
                }
                byte[] content;
                using (var stream = await fileResult.OpenReadAsync())
                using (var memory = new MemoryStream())
                {
                    await stream.CopyToAsync(memory);
                    content = memory.ToArray();
                }
                SaveAttachment(fileResult.FileName, content);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }, () => !IsBusy);

        /// <summary>Downloads the tapped attachment and opens it.</summary>
        public ICommand DownloadAttachmentCommand => _downloadAttachmentCommand ??= new Command<DocumentAttachment>(OpenAttachment, _ => !IsBusy);

        /// <summary>Asks for confirmation, then deletes the tapped attachment.</summary>
        public ICommand RemoveAttachmentCommand => _removeAttachmentCommand ??= new Command<DocumentAttachment>(async attachment =>
        {
            try
            {
                await DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("DELETE_ATTACHEMENT_CONFIRAMTION"), CultureUtility.GetResxNameByValue(Constants.ALERT),
                    CultureUtility.GetResxNameByValue("Yes"), CultureUtility.GetResxNameByValue("No"), confirmed =>
                    {
                        if (confirmed)
                        {
                            RemoveAttachment(attachment);
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }, _ => !IsBusy);

        #endregion

        #region Methods

        /// <summary>Loads the attachments of the selected document.</summary>
        public void GetDocumentAttachments()
        {
            if (IsBusy || _selectedDocument == null)
            {
                return;
            }
            IsBusy = true;
            var request = new GetDocumentAttachmentsRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                DocID = _selectedDocument.DocID,
                DocumentsTabId = _supplierDocumentsTabId
            };
            ServiceCaller.CallHostService<GetDocumentAttachmentsRequest, DocumentAttachmentsResponse>(request, HostServices.GET_DOCUMENT_ATTACHMENTS_REQUEST, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        DocumentAttachments = new ObservableCollection<DocumentAttachment>(response.DocumentAttachments ?? Enumerable.Empty<DocumentAttachment>());
                        IsVisibleNoAttachments = !DocumentAttachments.Any();
                    }
                    else
                    {
                        DialogService.ShowMessage(response, CultureUtility.GetResxNameByValue(Constants.ALERT));
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void OpenAttachment(DocumentAttachment attachment)
        {
            if (attachment == null || IsBusy)
            {
                return;
            }
            IsBusy = true;
            var request = new DownloadAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = attachment.ObjectID,
                AttachmentID = attachment.AttachmentID,
                RelativePath = attachment.RelativePath
            };
            ServiceCaller.CallHostService<DownloadAttachmentRequest, DownloadAttachmentResponse>(request, Constants.DownloadAttachmentRequest, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        var fileName = FileNameValidator.GetValidFileName(attachment.ActualFileName);
                        if (new FileHelper().WriteText(fileName, response.FileContent, response.MimeType))
                        {
                            AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, Constants.Attachment));
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response, CultureUtility.GetResxNameByValue(Constants.ALERT));
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void SaveAttachment(string fileName, byte[] content)
        {
            IsBusy = true;
            var request = new SaveDocumentAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                UserType = App.UserSession.CurrentUserInfo.UserTypeID,
                FileContent = content,
                ActualFileName = fileName,
                Description = fileName,
                DocID = _selectedDocument.DocID,
                DocumentName = _selectedDocument.DocumentName
            };
            ServiceCaller.CallHostService<SaveDocumentAttachmentRequest, SaveDocumentAttachmentResponse>(request, HostServices.SAVE_DOCUMENT_ATTACHMENT_REQUEST, response =>
            {
                try
                {
                    IsBusy = false;
                    if (response.ResultSuccess)
                    {
                        GetDocumentAttachments();
                    }
                    else
                    {
                        DialogService.ShowMessage(response, CultureUtility.GetResxNameByValue(Constants.ALERT));
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            });
        }

        private void RemoveAttachment(DocumentAttachment attachment)
        {
            if (attachment == null)
            {
                return;
            }
            IsBusy = true;
            var request = new DeleteDocumentAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                AttachmentID = attachment.AttachmentID,
                ObjectID = attachment.ObjectID,
                ObjectPKID = attachment.ObjectPKID,
                DocSectionID = attachment.DocSectionID
            };
            ServiceCaller.CallHostService<DeleteDocumentAttachmentRequest, DeleteDocumentAttachmentResponse>(request, HostServices.DELETE_DOCUMENT_ATTACHMENTS_REQUEST, response =>
            {
                try
                {
                    IsBusy = false;
                    if (response.ResultSuccess)
                    {
                        GetDocumentAttachments();
                    }
                    else
                    {
                        DialogService.ShowMessage(response, CultureUtility.GetResxNameByValue(Constants.ALERT));
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            });
        }

        #endregion
    }
}
