using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The attachments tab of a supplier document (DocumentAttachmentsListPage): lists the
    /// document's attachments, opens and removes them, and adds and edits them through
    /// DocumentAddAttachmentPage, whose binding context it is.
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
        private ICommand _editAttachmentCommand;
        private ICommand _uploadAttachmentCommand;
        private ICommand _clearCommand;
        private ICommand _cancelCommand;
        private ICommand _saveCommand;
        private DocumentAttachment _selectedAttachment;
        private string _docType;
        private string _diversityCertificationName;
        private string _issuingAuthority;
        private string _issuedDate;
        private string _expirationDate;
        private string _description;
        private string _fileName;
        private byte[] _fileContent;
        private bool _isVisibleByVendorSwitchValue;
        private bool _showDownloadFileButton;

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

        /// <summary>The attachment the form edits; null when it adds one.</summary>
        public DocumentAttachment SelectedAttachment { get => _selectedAttachment; set => SetProperty(ref _selectedAttachment, value); }

        public bool IsDiversityDocument => _supplierDocumentsTabId == (int)SupplierDocumentsTabEnum.DiversityCertificationsTab;

        public bool IsRequiredDocument => _supplierDocumentsTabId == (int)SupplierDocumentsTabEnum.DocumentsTab;

        /// <summary>The Visible By Vendor switch is shown to users other than the vendor.</summary>
        public bool IsVisibleByVendor => App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.Vendor;

        public string ExpiredDateCaption => CultureUtility.GetResxNameByValue("Expiration_Date");

        public string DescriptionCaption => CultureUtility.GetResxNameByValue("Description");

        /// <summary>An expiration date is picked from today on.</summary>
        public bool IsMinExiprationDateSet => true;

        public string DocType { get => _docType; set => SetProperty(ref _docType, value); }

        public string DiversityCertificationName { get => _diversityCertificationName; set => SetProperty(ref _diversityCertificationName, value); }

        public string IssuingAuthority { get => _issuingAuthority; set => SetProperty(ref _issuingAuthority, value); }

        public string IssuedDate { get => _issuedDate; set => SetProperty(ref _issuedDate, value); }

        public string ExpirationDate { get => _expirationDate; set => SetProperty(ref _expirationDate, value); }

        public string Description { get => _description; set => SetProperty(ref _description, value); }

        public string FileName { get => _fileName; set => SetProperty(ref _fileName, value); }

        public bool IsVisibleByVendorSwitchValue { get => _isVisibleByVendorSwitchValue; set => SetProperty(ref _isVisibleByVendorSwitchValue, value); }

        /// <summary>An edited attachment shows its file name and Download File.</summary>
        public bool ShowDownloadFileButton { get => _showDownloadFileButton; set => SetProperty(ref _showDownloadFileButton, value); }

        #endregion

        #region Commands

        /// <summary>Opens the attachment form empty.</summary>
        public ICommand AddAttachmentCommand => _addAttachmentCommand ??= new Command(() => OpenAttachmentForm(null), () => !IsBusy);

        /// <summary>Opens the attachment form filled from the tapped attachment.</summary>
        public ICommand EditAttachmentCommand => _editAttachmentCommand ??= new Command<DocumentAttachment>(OpenAttachmentForm, _ => !IsBusy);

        /// <summary>Picks the file the form saves.</summary>
        public ICommand UploadAttachmentCommand => _uploadAttachmentCommand ??= new Command(async () =>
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
                _fileContent = content;
                FileName = fileResult.FileName;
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

        /// <summary>Empties the form's field its parameter names.</summary>
        public ICommand ClearCommand => _clearCommand ??= new Command<string>(HandleClearCommand);

        /// <summary>Goes back (a row's Cancel, the form's Cancel).</summary>
        public ICommand CancelCommand => _cancelCommand ??= new Command(() =>
        {
            AppNavigationService.GoBack();
        });

        /// <summary>Saves the form's attachment; a new one needs a file.</summary>
        public ICommand SaveCommand => _saveCommand ??= new Command(() =>
        {
            try
            {
                if (SelectedAttachment == null && _fileContent == null)
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("FilesAttach", false), CultureUtility.GetResxNameByValue(Constants.ALERT));
                    return;
                }
                SaveAttachment();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        });

        #endregion

        #region Methods

        /// <summary>
        /// Fills the form from <paramref name="attachment"/> (empty when null) and opens it with
        /// this view model as its binding context.
        /// </summary>
        private void OpenAttachmentForm(DocumentAttachment attachment)
        {
            try
            {
                SelectedAttachment = attachment;
                DetailPageHeader = CultureUtility.GetResxNameByValue(attachment == null ? "Add_Attachment" : "Edit_Attachment", false);
                DocType = attachment?.DocType ?? _selectedDocument.DocumentName;
                DiversityCertificationName = attachment?.DiversityCertificationName;
                IssuingAuthority = attachment?.IssuingAuthority;
                IssuedDate = attachment?.IssuedDateString;
                ExpirationDate = attachment?.ExpirationDateString;
                Description = attachment?.Description;
                IsVisibleByVendorSwitchValue = attachment?.IsVendorVisible ?? false;
                FileName = attachment?.ActualFileName;
                _fileContent = null;
                ShowDownloadFileButton = attachment != null;
                IsFooterButtonsVisible = true;
                AppNavigationService.NavigateTo(new DocumentAddAttachmentPage(), this);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "diversitycertificationname":
                        DiversityCertificationName = string.Empty;
                        break;
                    case "issuingauthority":
                        IssuingAuthority = string.Empty;
                        break;
                    case "description":
                        Description = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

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

        private void SaveAttachment()
        {
            IsBusy = true;
            var request = new SaveDocumentAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                UserType = App.UserSession.CurrentUserInfo.UserTypeID,
                FileContent = _fileContent,
                ActualFileName = FileName,
                Description = Description,
                DocID = _selectedDocument.DocID,
                DocumentName = _selectedDocument.DocumentName,
                AttachmentID = SelectedAttachment?.AttachmentID ?? 0,
                ExpirationDate = ExpirationDate,
                IsVendorVisible = IsVisibleByVendorSwitchValue,
                DiversityCertificationName = DiversityCertificationName,
                IssuingAuthority = IssuingAuthority,
                IssuedDate = IssuedDate,
                DocType = DocType,
                IsRequiredDocument = IsRequiredDocument
            };
            ServiceCaller.CallHostService<SaveDocumentAttachmentRequest, SaveDocumentAttachmentResponse>(request, HostServices.SAVE_DOCUMENT_ATTACHMENT_REQUEST, response =>
            {
                try
                {
                    IsBusy = false;
                    if (response.ResultSuccess)
                    {
                        AppNavigationService.GoBack();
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
