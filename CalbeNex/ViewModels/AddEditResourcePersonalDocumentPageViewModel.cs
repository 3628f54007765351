/*
 * Backs a page for adding a personal document for a resource, or for viewing and downloading one
 * that is already stored. The constructor chooses add or view mode from whether a document is
 * passed in. It takes the document types from the parent list view model and fills the fields. A
 * type is picked on a selection page that is handed this view model. The file comes from the file
 * picker, the photo library or the camera, and its bytes and path wait in two fields until Save
 * validates the form and uploads them. On success the parent's document info is replaced with the
 * server's and its list is reloaded; download writes the stored file to the device and opens it in
 * a viewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Add Edit Resource Personal Document Page View Model class.
    /// </summary>
    public class AddEditResourcePersonalDocumentPageViewModel : BaseDetailViewModel
    {
        #region Private Members

        /// <summary>
        /// Created only in the camera flow, where it builds the resized image for the option the
        /// user picks.
        /// </summary>
        private FileHelper _fileHelper;
        /// <summary>
        /// Bytes of the file waiting to be uploaded. A picker or the camera sets it only after its
        /// checks pass, ResetPageValues clears it, and UploadFileToserver refuses to save while it
        /// is null.
        /// </summary>
        private byte[] filebyteArray;
        /// <summary>
        /// Sent to the upload call together with filebyteArray. It is the picked file's full path,
        /// or for camera photos a name built from the current time with a .jpg ending.
        /// </summary>
        private string filePath;

        /// <summary>
        /// isAddAttachment private member.
        /// </summary>
        private bool _isAddAttachment;

        /// <summary>
        /// isEditAttachment private member.
        /// </summary>
        private bool _isEditAttachment;

        /// <summary>
        /// documentTypeTitle private member.
        /// </summary>
        private string _documentTypeTitle;

        /// <summary>
        /// resourceDocument private member.
        /// </summary>
        private ResourceDocumentAttachment _resourceDocument;

        /// <summary>
        /// resourceTypesCollection private member.
        /// </summary>
        private List<SelectListItem> _typesCollection;

        /// <summary>
        /// fileName private member.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// description private member.
        /// </summary>
        private string _description;

        /// <summary>
        /// type private member.
        /// </summary>
        private string _type;

        /// <summary>
        /// typeValue private member.
        /// </summary>
        private string _typeValue;

        /// <summary>
        /// selectedType private member.
        /// </summary>
        private SelectListItem _selectedType;

        /// <summary>
        /// The documents type select command private member.
        /// </summary>
        private ICommand _documentTypeSelectCommand;

        /// <summary>
        /// The documents types command private member.
        /// </summary>
        private ICommand _documentTypesCommand;

        /// <summary>
        /// The _selected item private member.
        /// </summary>
        private ICommand _selectedItemCommand;

        /// <summary>
        /// The uploadAttachment command.
        /// </summary>
        private ICommand _uploadAttachmentCommand;

        /// <summary>
        /// The take photo command.
        /// </summary>
        private IAsyncCommand _takePhotoCommand;

        /// <summary>
        /// The cancel command private member.
        /// </summary>
        private ICommand _cancelCommand;

        /// <summary>
        /// The save command private member.
        /// </summary>
        private ICommand _saveCommand;

        /// <summary>
        /// The _download attachment command.
        /// </summary>
        private IAsyncCommand _downloadDocumentCommand;

        /// <summary>
        /// The clear command.
        /// </summary>
        private ICommand _clearCommand;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Personal Document Page View Model.
        /// </summary>
        public ResourcePersonalDocumentsPageViewModel ResourcePersonalDocumentPageVM { get; set; }

        /// <summary>
        /// IsAddAttachment property.
        /// </summary>
        public bool IsAddAttachment
        {
            get
            {
                return this._isAddAttachment;
            }

            set
            {
                this.SetProperty(ref this._isAddAttachment, value, nameof(this.IsAddAttachment));
            }
        }

        /// <summary>
        /// IsEditAttachment property.
        /// </summary>
        public bool IsEditAttachment
        {
            get
            {
                return this._isEditAttachment;
            }

            set
            {
                this.SetProperty(ref this._isEditAttachment, value, nameof(this.IsEditAttachment));
            }
        }

        /// <summary>
        /// DocumentTypeTitle property.
        /// </summary>
        public string DocumentTypeTitle
        {
            get
            {
                return this._documentTypeTitle;
            }

            set
            {
                this.SetProperty(ref this._documentTypeTitle, value, nameof(this.DocumentTypeTitle));
            }
        }

        /// <summary>
        /// RsourceDocument property.
        /// </summary>
        public ResourceDocumentAttachment ResourceDocument
        {
            get
            {
                return this._resourceDocument;
            }

            set
            {
                this.SetProperty(ref this._resourceDocument, value, nameof(this.ResourceDocument));
            }
        }

        /// <summary>
        /// Types Collection property.
        /// </summary>
        public List<SelectListItem> TypesCollection
        {
            get
            {
                return this._typesCollection;
            }

            set
            {
                this.SetProperty(ref this._typesCollection, value, nameof(this.TypesCollection));
            }
        }

        /// <summary>
        /// FileName Property.
        /// </summary>
        public string FileName
        {
            get
            {
                return this._fileName;
            }

            set
            {
                this.SetProperty(ref this._fileName, value, nameof(this.FileName));
            }
        }

        /// <summary>
        /// Description Property.
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this.SetProperty(ref this._description, value, nameof(this.Description));
            }
        }

        /// <summary>
        /// Type Property.
        /// </summary>
        public string Type
        {
            get
            {
                return this._type;
            }

            set
            {
                this.SetProperty(ref this._type, value, nameof(this.Type));
            }
        }

        /// <summary>
        /// TypeValue Property.
        /// </summary>
        public string TypeValue
        {
            get
            {
                return this._typeValue;
            }

            set
            {
                this.SetProperty(ref this._typeValue, value, nameof(this.TypeValue));
            }
        }

        /// <summary>
        /// Selected Type Property.
        /// </summary>
        public SelectListItem SelectedType
        {
            get
            {
                return this._selectedType;
            }

            set
            {
                this.SetProperty(ref this._selectedType, value, nameof(this.SelectedType));
                // Type and TypeValue are emptied first so that a null selection leaves no stale
                // text, then filled from the new item. For example, an item with Text "Passport"
                // and Value "3" gives Type "Passport" and TypeValue "3".
                this.Type = string.Empty;
                this.TypeValue = string.Empty;

                if (value != null)
                {
                    this.Type = value.Text;
                    this.TypeValue = value.Value;
                }
            }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AddEditResourcePersonalDocumentPageViewModel Class.
        /// </summary>
        public AddEditResourcePersonalDocumentPageViewModel(ResourcePersonalDocumentsPageViewModel resourcePersonalDocumentsPageViewModel, ResourceDocumentAttachment selectedDocument = null)
        {
            try
            {
                // The parent view model must be set before the types list and SetData read its
                // PersonalDocsInfoResponse. If anything in that chain is null, the exception is
                // logged and the remaining steps, including SetData, are skipped.
                this.ResourceDocument = selectedDocument;
                ResourcePersonalDocumentPageVM = resourcePersonalDocumentsPageViewModel;
                // No document means add mode; any document means view mode, and the header below
                // reads "View" instead of "Add".
                this.IsAddAttachment = (selectedDocument == null);
                this.IsEditAttachment = !this.IsAddAttachment;
                this.TypesCollection = this.ResourcePersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo.DropdownItems;
                // Labels are looked up by resource key and joined with a space, here giving the
                // document type heading.
                this.DocumentTypeTitle = CultureUtility.GetResxNameByValue("LBL_Document",false) + " " + CultureUtility.GetResxNameByValue("Type",false);
                DetailPageHeader = (this.IsAddAttachment == true ? CultureUtility.GetResxNameByValue("Add",false) : CultureUtility.GetResxNameByValue("View",false)) + " " + CultureUtility.GetResxNameByValue("LBL_Document",false);
                // Runs last because it reads ResourceDocument and the parent view model, which are
                // both set above.
                SetData();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion Constructor

        #region Command

        /// <summary>
        /// Document Type Select Command.
        /// </summary>
        public ICommand DocumentTypeSelectCommand
        {
            get
            { 
                return _documentTypeSelectCommand ?? (_documentTypeSelectCommand = new Command(() =>
                {
                    try
                    {
                        // Used from the selection page to return without changing the current
                        // selection.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _documentTypeSelectCommand = value;
            }
        }

        /// <summary>
        /// Document Types Command.
        /// </summary>
        public ICommand DocumentTypesCommand
        {
            get
            { 
                return _documentTypesCommand ?? (_documentTypesCommand = new Command(() =>
                {
                    try
                    {
                        try
                        {
                            // TitleName is set before navigating so the selection page shows the
                            // select type heading. This view model is passed along with the page,
                            // so a pick lands in SelectedItem and is handled by
                            // SelectedItemCommand.
                            this.TitleName = CultureUtility.GetResxNameByValue("Select",false) + " " + CultureUtility.GetResxNameByValue("Type",false);
                            AppNavigationService.NavigateTo<AddEditResourcePersonalDocumentPageViewModel>(new SelectionPage() as Page, this);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _documentTypesCommand = value;
            }
        }

        /// <summary>
        /// The Selected ObjectType command.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return this._selectedItemCommand ?? (this._selectedItemCommand = new Command(
                    (object obj) =>
                    {
                        try
                        {
                            // SelectedItem is filled from the selection page. If it is not a
                            // DropDownItem, val is null, the next line throws, the error is logged
                            // and the selection page stays open.
                            var val = this.SelectedItem as DropDownItem;
                            // Assigning through SelectedType also sets Type and TypeValue in its
                            // setter.
                            SelectedType = new SelectListItem() { Text = val.Name, Value = val.Value };
                            // Returns from the selection page only after the choice has been
                            // stored.
                            AppNavigationService.GoBack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                    (object _) => !IsBusy));
            }

            set
            {
                this._selectedItemCommand = value;
            }
        }

        /// <summary>
        /// The upload attachment command.
        /// </summary>
        public ICommand UploadAttachmentCommand
        {
            get
            {
                return this._uploadAttachmentCommand ?? (this._uploadAttachmentCommand = new Command(
                async () =>
                {
                    try
                    {
                        // On iOS the user picks a source first: the iCloud label leads to the
                        // general file picker and the library label to the photo picker. Any other
                        // reply, including cancel, does nothing. Other platforms go straight to
                        // the file picker.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // Inside this iOS-only branch the third argument always evaluates to
                            // null.
                            await DialogService.TwoActionButtonsConfirmDailog(string.Empty, CultureUtility.GetResxNameByValue("Btn_CANCEL",false), Device.RuntimePlatform == Device.iOS ? null : string.Empty, CultureUtility.GetResxNameByValue("Choose_From_iCloud",false), CultureUtility.GetResxNameByValue("Choose_From_Library",false), async (string re) =>
                            {
                                // The reply is the text of the tapped button, so it is compared
                                // with the same localized labels that were shown.
                                if (re != CultureUtility.GetResxNameByValue("Btn_CANCEL",false))
                                {
                                    if (re == CultureUtility.GetResxNameByValue("Choose_From_iCloud",false))
                                    {
                                        await UploadDocumentFromGallary();
                                    }
                                    else if (re == CultureUtility.GetResxNameByValue("Choose_From_Library",false))
                                    {
                                        await UploadFromGallery();
                                    }
                                }
                            });
                        }
                        else
                        {
                            await UploadDocumentFromGallary();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                this._uploadAttachmentCommand = value;
            }
        }

        /// <summary>
        /// The take photo command.
        /// </summary>
        public IAsyncCommand TakePhotoCommand
        {
            get
            {
                // allowsMultipleExecutions false keeps a second capture from starting while one is
                // still running. Exceptions go to onException and are logged.
                return this._takePhotoCommand ?? (this._takePhotoCommand = new AsyncCommand(
                    this.StartTakePhotoProcess,
                    onException: ex =>
                    {
                        LoggerService.LogException(ex);
                    },
                    allowsMultipleExecutions: false));
            }

            set
            {
                this._takePhotoCommand = value;
            }
        }

        /// <summary>
        /// Cancel Command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            { 
                return _cancelCommand ?? (_cancelCommand = new Command(() =>
                {
                    try
                    {
                        // Clears the picked file, the description and the type before leaving, so
                        // nothing is kept for a later visit.
                        ResetPageValues();
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _cancelCommand = value;
            }
        }

        /// <summary>
        /// Save Command.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            { 
                return _saveCommand ?? (_saveCommand = new Command(() =>
                {
                    try
                    {
                        // The upload only starts here and finishes in a service callback, so this
                        // command returns before the save completes.
                        this.UploadFileToserver();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _saveCommand = value;
            }
        }

        /// <summary>
        /// The download attachment command.
        /// </summary>
        public IAsyncCommand DownloadCommand
        {
            get
            {
                // Like TakePhotoCommand, a second tap is ignored while a download is running, and
                // failures are logged.
                return this._downloadDocumentCommand ?? (this._downloadDocumentCommand = new AsyncCommand(
                    this.StartDownloadFile,
                    onException: ex =>
                    {
                        LoggerService.LogException(ex);
                    },
                    allowsMultipleExecutions: false));
            }

            set
            {
                this._downloadDocumentCommand = value;
            }
        }

        /// <summary>
        /// The clear command.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                // The command parameter names the field to clear; HandleClearCommand maps it.
                return this._clearCommand ?? (this._clearCommand = new Command<string>(this.HandleClearCommand));
            }

            set
            {
                this._clearCommand = value;
            }
        }
        #endregion Command

        #region Methods

        /// <summary>
        /// Reset Page Values.
        /// </summary>
        private void ResetPageValues()
        {
            Description = string.Empty;
            filebyteArray = null;
            filePath = string.Empty;
            // Setting SelectedType to null already empties Type and TypeValue through its setter.
            // The next line then sets Type to null rather than to an empty string.
            SelectedType = null;
            Type = null;
            TypeValue = string.Empty;
        }

        /// <summary>
        /// Take attachment from gallery.
        /// </summary>
        /// <returns>Return task.</returns>
        private async Task UploadFromGallery()
        {
            try
            {
                // Storage read permission is checked and requested once if it is missing. If it is
                // still refused and the app settings address can be opened, the user is sent to
                // the app settings instead of the picker.
                PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.StorageRead>();
                }

                if (status == PermissionStatus.Granted)
                {
                    var fileResult = await MediaPicker.PickPhotoAsync();

                    // A null result means the user closed the picker; any earlier selection stays.
                    if (fileResult == null)
                        return;

                    // If the path has no dot, LastIndexOf returns -1 and Substring(0) gives the
                    // whole path, which then fails the extension check. For "scan.PDF" the
                    // extension is "PDF", and ".PDF" matches ".pdf".
                    int startindex = fileResult.FullPath.LastIndexOf('.');
                    string extension = fileResult.FullPath.Substring(startindex + 1);

                    // The extension is the text after the last dot and must match one entry of this
                    // list whole; the check ignores case.
                    if (!".doc,.pdf,.tif,.jpg,.docx,.jpeg".Split(',').Contains("." + extension, StringComparer.OrdinalIgnoreCase))
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("PersonalDocFilesExtensionRestriction", false),"Alert");
                        return;
                    }

                    // Size is checked on the stream before reading, so a file over 2,621,440 bytes
                    // (2.5 MiB) is never loaded. Any rejected file leaves filebyteArray and
                    // filePath unchanged.
                    using (var stream = fileResult.OpenReadAsync().Result)
                    {
                        if (stream.Length > 2621440)
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("PersonalDocFileSizeLimit", false),"Alert");
                            return;
                        }

                        filebyteArray = ReadToEnd(stream);


                        // The path is kept only after the bytes were read, so the two fields
                        // always describe the same file.
                        filePath = fileResult.FullPath;
                    }

                }
                else if (await Launcher.CanOpenAsync("app-settings:"))
                {
                    await Launcher.OpenAsync("app-settings:");
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Take attachment from gallery.
        /// </summary>
        /// <returns>Return task.</returns>
        private async Task UploadDocumentFromGallary()
        {
            try
            {
                // Same permission step as UploadFromGallery, but a refusal ends here without a
                // message and without opening settings.
                PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.StorageRead>();
                }

                if (status == PermissionStatus.Granted)
                {
                    // The general file picker is used here, so documents such as .pdf or .docx can
                    // be chosen; the checks below match UploadFromGallery.
                    var fileResult = await FilePicker.PickAsync();

                    if (fileResult == null)
                        return;

                    int startindex = fileResult.FullPath.LastIndexOf('.');
                    string extension = fileResult.FullPath.Substring(startindex + 1);

                    // The extension is the text after the last dot and must match one list entry;
                    // case is ignored.
                    if (!".doc,.pdf,.tif,.jpg,.docx,.jpeg".Split(',').Contains("." + extension, StringComparer.OrdinalIgnoreCase))
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("PersonalDocFilesExtensionRestriction", false),"Alert");
                        return;
                    }

                    using (var stream = fileResult.OpenReadAsync().Result)
                    {
                        // The limit is 2,621,440 bytes here too; a file of exactly that size is
                        // accepted.
                        if (stream.Length > 2621440)
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("PersonalDocFileSizeLimit", false),"Alert");
                            return;
                        }

                        filebyteArray = ReadToEnd(stream);
                        filePath = fileResult.FullPath;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Read to end.
        /// </summary>
        /// <param name="stream">Contains stream.</param>
        /// <returns>Returns bytes.</returns>
        private byte[] ReadToEnd(Stream stream)
        {
            // The position is saved and the stream rewound so it is read from the start, and the
            // position is restored in finally. A stream that cannot seek is read from wherever it
            // currently is.
            long originalPosition = 0;

            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                // The buffer starts at 4096 bytes and doubles as needed. Each Read fills the free
                // tail of the buffer.
                byte[] readBuffer = new byte[4096];
                int totalBytesRead = 0;
                int bytesRead;

                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // When the buffer is full, one more byte is probed. For a 5000-byte stream the
                    // first reads fill 4096 bytes, the probe finds byte 4097, and the buffer grows
                    // to 8192 holding 4097. The next Read returns the remaining 903 bytes and the
                    // one after returns 0.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();

                        // A probe of -1 means the stream ended exactly at the buffer size. The
                        // next Read then asks for zero bytes, gets 0, and the loop ends.
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            // The probed byte is stored right after the copied data, so no byte is
                            // lost by probing.
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;

                // The result is trimmed to the bytes actually read, so a 5000-byte stream yields a
                // 5000-byte array. An exact fit, such as 4096 bytes, is returned without a copy,
                // and an empty stream yields an empty array.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }

                return buffer;
            }
            catch (Exception ex)
            {
                // A read failure is logged and yields an empty array, so callers get zero bytes
                // instead of an exception.
                LoggerService.LogException(ex,false);
                return new byte[0];
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

        /// <summary>
        /// Upload file to server.
        /// </summary>
        private void UploadFileToserver()
        {
            try
            {
                // Validation shows its own alert and returns false, and a missing file shows the
                // FilesAttach alert. IsBusy is raised only after both checks pass, so a rejected
                // save never leaves the page busy.
                if (ValidateSaveDocument())
                {
                    if (filebyteArray != null)
                    {
                        IsBusy = true;
                        // The new attachment has AttachmentID 0 and takes its type from
                        // SelectedType. Validation has already ensured that SelectedType.Value
                        // converts to a nonzero integer.
                        var personalDocument = new ResourceDocumentAttachment
                        {
                            ObjectID = 90,
                            AttachmentID = 0,
                            Description = this.Description,
                            DocTypeID = Convert.ToInt32(this.SelectedType.Value),
                            DocumentTypeName = this.SelectedType.Text
                        };

                        var personalDocRequest = new SavePersonalDocsInfoRequest
                        {
                            EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                            EnrollmentClientID = UserSession.CurrentUserInfo.EnrollmentClientID,
                            PersonalDocsInfo = ResourcePersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo,
                            
                        };
                        // The request carries the parent's PersonalDocsInfo with its Attachments
                        // replaced by a list that holds only the new attachment.
                        personalDocRequest.PersonalDocsInfo.Attachments = new List<ResourceDocumentAttachment>();
                        personalDocRequest.PersonalDocsInfo.Attachments.Add(personalDocument);

                        // The address is the data center URL plus the service name, with the
                        // user's session identifiers, language and time zone preferences appended
                        // as query parameters.
                        string host = UserSession.DataCenterUrl + "SaveDocsInfoRequest?ObjectID=" + 90 + "&ObjectPKID=0&UserID=" + UserSession.LoggedonUser.UserID + "&UserType=" + UserSession.CurrentUserInfo.UserTypeID
                                             + "&UserPreferredLanguageID=" + UserSession.LoggedonUser.UserPreferredLanguageID + "&UserPreferredCNLanguageID=" + UserSession.LoggedonUser.UserPreferredCNLanguageID + "&UserPreferredLanguageName=" + UserSession.LoggedonUser.UserPreferredLanguageName + "&UserPreferredTimeZoneName=" + UserSession.LoggedonUser.UserPreferredTimeZoneName
                                             + "&ZCWUserID=" + UserSession.LoggedonUser.ZCWUserID + "&UserGUID=" + UserSession.LoggedonUser.UserGUID + "&UserPreferredTimeZoneID=" + UserSession.LoggedonUser.UserPreferredTimeZoneID + "&RecordCount=0";

                        // The bytes and path go with the request, and the callback runs when the
                        // service replies.
                        ServiceCaller.CallUploadHostService<SavePersonalDocsInfoRequest, SavePersonalDocsInfoResponse>(personalDocRequest, "SaveDocsInfoRequest", this.filebyteArray, filePath, host, (ResponseObject) =>
                        {
                            try
                            {
                                // On success the parent's document info is replaced with the
                                // server's, the page goes back, and then the parent list is
                                // rebuilt from that new info. On failure the message is shown and
                                // the page keeps what was entered.
                                if (ResponseObject.ResultSuccess)
                                {
                                    this.ResourcePersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo = ResponseObject.PersonalDocsInfo;
                                    AppNavigationService.GoBack();
                                    ResourcePersonalDocumentPageVM.LoadAttachmentList();
                                }
                                else
                                    DialogService.ShowMessage(ResponseObject, "");
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Cleared after success or failure, so the page does not stay busy
                                // after the reply.
                                IsBusy = false;
                            }
                        });
                    }
                    else
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("FilesAttach", false),"Alert");
                    }
                }
            }

            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Assigns the data.
        /// </summary>
        private void SetData()
        {
            try
            {
                // SelectionList feeds the selection page. It is built from the same dropdown items
                // as TypesCollection, with each value converted to a string.
                IsFooterButtonsVisible = true;
                SelectionList = ResourcePersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo.DropdownItems.Select(x => new DropDownItem()
                {
                    Name = x.Text,
                    Value = Convert.ToString(x.Value)
                }).ToObservableCollection();

                // Only view mode fills the fields. Setting SelectedType also rewrites Type with
                // the same name and sets TypeValue to the type ID as text.
                if (this.ResourceDocument != null)
                {
                    this.FileName = this.ResourceDocument.FileName;
                    this.Description = this.ResourceDocument.Description;
                    this.Type = this.ResourceDocument.DocumentTypeName;
                    this.SelectedType = new SelectListItem() { Text = this.ResourceDocument.DocumentTypeName, Value = this.ResourceDocument.DocTypeID.ToString() };
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the start download process.
        /// </summary>
        /// <returns>Awaited task.</returns>
        private async Task StartDownloadFile()
        {
            // Storage read permission is checked and requested once. If it is refused, nothing
            // happens and no message is shown.
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            if (status == PermissionStatus.Granted)
            {
                HandleAttchment();
            }
        }

        /// <summary>
        /// Private method to handle the attachment.
        /// </summary>
        private void HandleAttchment()
        {
            // Uses ResourceDocument, so it only applies in view mode. The request fields come from
            // that document, and IsSow is true when it has an EnvelopID. IsBusy and
            // IsSubsequentCall stay raised until the callback's finally clears them both.
            this.IsBusy = true;
            IsSubsequentCall = true;

            // Download the uploaded attachment.
            var downloadAttachmentRequest = new DownloadAttachmentRequest()
            {
                LoggedonUser = UserSession.LoggedonUser,
                ObjectID = this.ResourceDocument.ObjectID,
                AttachmentID = this.ResourceDocument.AttachmentID.Value,
                RelativePath = this.ResourceDocument.RelativePath,
                IsSow = (this.ResourceDocument.EnvelopID.HasValue)
            };

            ServiceCaller.CallHostService<DownloadAttachmentRequest, DownloadAttachmentResponse>(downloadAttachmentRequest, "DownloadAttachmentRequest", (DownloadAttachmentResponse response) =>
            {
                try
                {
                    this.IsBusy = true;

                    FileHelper fileHelper = new FileHelper();

                    if (response.ResultSuccess)
                    {
                        FileHelper fileHelp = new FileHelper();
                        // The stored file name is passed through FileNameValidator before writing.
                        var fileName = FileNameValidator.GetValidFileName(this.ResourceDocument.FileName);
                        bool fileCreated = fileHelp.WriteText(fileName, response.FileContent, response.MimeType);

                        if (fileCreated)
                        {
                            // The viewer opens only if WriteText reports that the file was
                            // created; otherwise nothing more is shown.
                            AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "LBL_Document"));
                        }
                    }
                    else
                    {
                        // A failed response is shown to the user and nothing is written.
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = IsSubsequentCall = false;
                }
            });
        }

        /// <summary>
        /// Private method to validate save document.
        /// </summary>
        /// <returns>Returns boolean.</returns>
        private bool ValidateSaveDocument()
        {
            // Checks run in order and stop at the first failure, so only one alert is shown:
            // description first, then type.
            var isValid = true;

            try
            {
                if (string.IsNullOrEmpty(Description))
                {
                    isValid = false;
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Required_Description",false),"Alert");

                    return isValid;
                }
                else if (SelectedType == null || (SelectedType != null && Convert.ToInt32(SelectedType.Value) == 0))
                {
                    // A null selection, or a value that converts to 0, counts as no type;
                    // Convert.ToInt32 turns a null string into 0.
                    isValid = false;
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("VAL_DOCUMENTTYPE_REQUIRED",false),"Alert");

                    return isValid;
                }
                return isValid;
            }
            catch (Exception ex)
            {
                // A type value that is not a number throws in the check above and lands here, so
                // the save is refused without an alert.
                isValid = false;
                LoggerService.LogException(ex);
                return isValid;
            }
        }

        /// <summary>
        /// Take photo from camera.
        /// </summary>
        private async Task StartTakePhotoProcess()
        {
            // Requires camera permission and capture support on the device. If either is missing,
            // the method ends without a message.
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();
            }

            if (status == PermissionStatus.Granted && MediaPicker.IsCaptureSupported)
            {
                var photo = await Xamarin.Essentials.MediaPicker.CapturePhotoAsync();

                // A null photo means the user closed the camera; the earlier pending file stays.
                if (photo == null)
                    return;
                using (var stream = await photo.OpenReadAsync())
                {
                    if (stream != null)
                    {
                        // The photo is read now, because the stream is closed before the prompt
                        // returns.
                        byte[] photoBytes = ReadToEnd(stream);
                        // The callback's userAction decides the outcome: a positive value builds a
                        // resized image from the photo file for that option, and any other value
                        // keeps the original bytes read above.
                        ImageProcessor.ConfirmImageResizeOptions(
                                userAction =>
                                {
                                    try
                                    {
                                        if (userAction > 0)
                                        {
                                            _fileHelper = new FileHelper();
                                            TELNOTRAImageInfo telnotraImageInfo = new TELNOTRAImageInfo();
                                            telnotraImageInfo = _fileHelper.GetImageInfo(photo.FullPath, userAction);
                                            // The resized image is rejected at 2,621,440 bytes or
                                            // more, while the original photo is rejected only
                                            // above that size. An accepted image replaces any
                                            // earlier pending file.
                                            if (telnotraImageInfo.ByteArray.Length >= 2621440)
                                            {
                                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("FileSizeLimit",false),"Alert");
                                            }
                                            else
                                            {
                                                filebyteArray = telnotraImageInfo.ByteArray;
                                                // The name is the current local date and time text
                                                // plus ".jpg", so its exact form depends on the
                                                // device culture.
                                                filePath = DateTime.Now.ToString() + ".jpg";
                                            }                                            
                                        }
                                        else
                                        {
                                            if (photoBytes.Length > 2621440)
                                            {
                                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("FileSizeLimit", false), "Alert");
                                            }
                                            else
                                            {
                                                filebyteArray = photoBytes;
                                                filePath = DateTime.Now.ToString() + ".jpg";
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggerService.LogException(ex);
                                    }
                                    finally
                                    {
                                        // Cleared whatever the outcome, including when the size
                                        // check rejects the photo.
                                        IsBusy = false;
                                    }
                                });
                    }
                }
            }
        }

        /// <summary>
        /// Handles the clear command.
        /// </summary>
        /// <param name="fieldName">The field name to be cleared.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Only "description" and "type" do anything; any other parameter, including null,
                // leaves the page unchanged.
                switch (fieldName)
                {
                    case "description":
                        this.Description = string.Empty;
                        break;
                    case "type":
                        // Clearing through SelectedType also empties Type and TypeValue in its
                        // setter.
                        this.SelectedType = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion Methods

    }
}
