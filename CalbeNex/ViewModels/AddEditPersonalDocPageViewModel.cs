/*
 * Backs a page that adds a personal document attachment or views an existing one, using a parent
 * PersonalDocumentPageViewModel whose PersonalDocsInfo supplies the document types. The user picks
 * a type through a selection page and enters a description. File bytes come from the file picker,
 * the photo picker or the camera, and each source checks the file and stores the bytes and a path
 * in filebyteArray and filePath. SaveCommand validates the description and type, then posts those
 * bytes with a one-attachment request to the upload service; on success it hands the returned data
 * back to the parent and reloads the parent's list. For an existing attachment, DownloadCommand
 * fetches its content, writes it to a local file and opens it in an attachment page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Resx;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class AddEditPersonalDocPageViewModel : BaseDetailViewModel
    {
        #region Private Variables
        /// <summary>
        /// Extensions allowed for personal document uploads
        /// </summary>
        private const string AllowedUploadExtensions = ".doc,.pdf,.tif,.jpg,.docx,.xls,.xlsx,.jpeg";

        /// <summary>
        /// filehelper object
        /// </summary>
        private FileHelper _fileHelper;

        /// <summary>
        /// The filebyte array
        /// </summary>
        private byte[] filebyteArray;

        /// <summary>
        /// The file path
        /// </summary>
        private string filePath;

        /// <summary>
        /// The existing attachment being viewed, or null when the page adds a new one;
        /// HandleAttchment reads its ID, relative path and file name.
        /// </summary>
        private ResourceDocumentAttachment _resourceDocument;
        private bool _isEditAttachment;
        private bool _isAddAttachment; 
        #endregion

        #region Constructor
        public AddEditPersonalDocPageViewModel(PersonalDocumentPageViewModel personalDocumentPageViewModel, ResourceDocumentAttachment resourceDocument = null)
        {
            // The header, mode flags and type list all depend on resourceDocument: null means add,
            // anything else means view. If the parent's PersonalDocsInfoResponse chain is missing,
            // the exception is logged and the remaining assignments, including SetData, are
            // skipped.
            try
            {
                DetailPageHeader = resourceDocument == null ? CultureUtility.GetResxNameByValue(ResxKeys.ADD_ATTACHMENT) : CultureUtility.GetResxNameByValue(ResxKeys.VIEW_ATTACHMENT);
                PersonalDocumentPageVM = personalDocumentPageViewModel;
                ResourceDocument = resourceDocument;
                IsAddAttachment = resourceDocument == null;
                // Setting IsEditAttachment also rewrites IsAddAttachment to its opposite, so the
                // two flags end consistent whichever of these lines runs last.
                IsEditAttachment = resourceDocument != null;
                // TypesCollection keeps the SelectListItem entries as they come; SetData
                // separately builds SelectionList from the same items in the DropDownItem form
                // that SelectedItemCommand expects back.
                TypesCollection = PersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo.DropdownItems;
                SetData();
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc);
            }
        }
        #endregion

        #region Properties
        public PersonalDocumentPageViewModel PersonalDocumentPageVM { get; set; }
        public ResourceDocumentAttachment ResourceDocument
        {
            get { return _resourceDocument; }
            set { SetProperty(ref _resourceDocument, value); }
        }

        /// <summary>
        /// true if view/Edit attachments
        /// </summary>
        public bool IsEditAttachment
        {
            get { return _isEditAttachment; }
            set
            {
                SetProperty(ref _isEditAttachment, value);
                // Writing the inverse here keeps the add and edit flags opposite. IsAddAttachment
                // has no such link back, so setting it directly leaves IsEditAttachment unchanged.
                IsAddAttachment = !value;
            }
        }

        /// <summary>
        /// true if add attachment
        /// </summary>
        public bool IsAddAttachment
        {
            get { return _isAddAttachment; }
            set { SetProperty(ref _isAddAttachment, value); }
        }
        #endregion

        #region Data Members
        private string _fileName;
        private string _description;
        private string _type;
        /// <summary>
        /// TypeValue holds the selected type's value as text; UploadFileToserver reads
        /// SelectedType.Value directly instead.
        /// </summary>
        private string _typeValue;
        private SelectListItem _selectedType;
        private System.Collections.Generic.List<SelectListItem> _typesCollection;
        #endregion

        #region Public Properties
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                SetProperty(ref _fileName, value);
            }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Type
        {
            get { return _type; }
            set
            {
                SetProperty(ref _type, value);
            }
        }

        public string TypeValue
        {
            get { return _typeValue; }
            set { SetProperty(ref _typeValue, value); }
        }

        public SelectListItem SelectedType
        {
            get
            {
                return _selectedType;
            }
            set
            {
                // Type and TypeValue are cleared first so that a null selection leaves both empty.
                // A non-null selection then copies its Text and Value, e.g. {Text = "Visa", Value
                // = "7"} gives Type "Visa" and TypeValue "7".
                SetProperty(ref _selectedType, value);
                Type = string.Empty;
                TypeValue = string.Empty;

                if (value != null)
                {
                    Type = value.Text;
                    TypeValue = value.Value;
                }
            }
        }

        public System.Collections.Generic.List<SelectListItem> TypesCollection
        {
            get
            {
                return _typesCollection;
            }
            set { SetProperty(ref _typesCollection, value); }
        }

        #endregion

        #region Commands
        private ICommand _documentTypeSelectCommand;
        private ICommand _documentTypesCommand;
        private ICommand _selectedItemCommand;
        private ICommand _uploadAttachmentCommand;
        private IAsyncCommand _takePhotoCommand;
        private ICommand _cancelCommand;
        private ICommand _saveCommand;
        private ICommand _downloadCommand;
        private ICommand _clearCommand;


        public ICommand DocumentTypeSelectCommand
        {
            get
            {
                // The command is created on first read and cached. It only navigates back and does
                // not change the selection.
                return _documentTypeSelectCommand ??
                  (_documentTypeSelectCommand = new Command(() =>
                  {
                      try
                      {
                          AppNavigationService.GoBack();
                      }
                      catch (Exception exc)
                      {
                          LoggerService.LogException(exc);
                      }
                  }));
            }

            set { _documentTypeSelectCommand = value; }
        }

        public ICommand DocumentTypesCommand
        {
            get
            {
                return _documentTypesCommand ??
                  (_documentTypesCommand = new Command(() =>
                  {
                      try
                      {
                          // TitleName is set before navigating, so the selection page opens with a
                          // title joined from the SELECT and TYPE resource strings and a space.
                          // This view model is passed along with the new SelectionPage.
                          TitleName = CultureUtility.GetResxNameByValue(ResxKeys.SELECT) + " " + CultureUtility.GetResxNameByValue(ResxKeys.TYPE);
                          AppNavigationService.NavigateTo<AddEditPersonalDocPageViewModel>(new SelectionPage(), this);
                      }
                      catch (Exception exc)
                      {
                          LoggerService.LogException(exc);
                      }
                  }));
            }

            set { _documentTypesCommand = value; }
        }

        public ICommand SelectedItemCommand
        {
            get
            {
                // The command parameter is ignored and the choice is read from SelectedItem. The
                // command can run only while IsBusy is false.
                return _selectedItemCommand ??
                  (_selectedItemCommand = new Command((obj) =>
                   {
                       try
                       {
                           // If SelectedItem is not a DropDownItem, the cast yields null, reading
                           // Name throws, and the catch logs the exception without navigating
                           // back. Otherwise the item becomes a SelectListItem so that the
                           // SelectedType setter fills Type and TypeValue.
                           var dropdownItem = SelectedItem as DropDownItem;
                           SelectedType = new SelectListItem() { Text = dropdownItem.Name, Value = dropdownItem.Value };
                           AppNavigationService.GoBack();

                       }
                       catch (Exception exc)
                       {
                           LoggerService.LogException(exc);
                       }
                   }, (_)
                       => !IsBusy));
            }

            set { _selectedItemCommand = value; }
        }


        /// <summary>
        /// Command to upload attachment file to server
        /// </summary>
        public ICommand UploadAttachmentCommand
        {
            get
            {
                return _uploadAttachmentCommand ??
                  (_uploadAttachmentCommand = new Command(async () =>
                  {
                      try
                      {
                          // On iOS the user chooses between two sources in a dialog; other
                          // platforms go straight to the file picker.
                          if (Device.RuntimePlatform == Constants.iOS)
                          {
                              // This call is inside the iOS branch, so the third argument's
                              // condition is true and it passes null. The callback compares the
                              // returned label with the localized strings: the CHOOSE_FROM_ICLOUD
                              // label runs UploadDocumentFromGallary, the CHOOSE_FROM_LIBRARY
                              // label runs UploadFromGallery, and cancel or any other label does
                              // nothing.
                              await DialogService.TwoActionButtonsConfirmDailog(
                                        string.Empty,
                                        CultureUtility.GetResxNameByValue(ResxKeys.BTN_CANCEL),
                                        Constants.iOS == Device.RuntimePlatform ? null : string.Empty,
                                        CultureUtility.GetResxNameByValue(ResxKeys.CHOOSE_FROM_ICLOUD),
                                        CultureUtility.GetResxNameByValue(ResxKeys.CHOOSE_FROM_LIBRARY),
                                        new System.Action<string>(async re =>
                                        {
                                            if (re != CultureUtility.GetResxNameByValue(ResxKeys.BTN_CANCEL))
                                            {
                                                if (re == CultureUtility.GetResxNameByValue(ResxKeys.CHOOSE_FROM_ICLOUD))
                                                {
                                                    await UploadDocumentFromGallary();
                                                }
                                                else if (re == CultureUtility.GetResxNameByValue(ResxKeys.CHOOSE_FROM_LIBRARY))
                                                {
                                                    await UploadFromGallery();
                                                }
                                            }
                                        }));
                          }
                          else
                          {
                              await UploadDocumentFromGallary();
                          }

                      }
                      catch (Exception exc)
                      {
                          LoggerService.LogException(exc);
                      }
                  }));
            }

            set { _uploadAttachmentCommand = value; }
        }

        /// <summary>
        /// Command to click photo from mobile
        /// </summary>
        public IAsyncCommand TakePhotoCommand
        {
            get
            {
                // AsyncCommand routes any exception from StartTakePhotoProcess to the onException
                // handler, which logs it, because that method has no catch of its own.
                return _takePhotoCommand ??
                        (_takePhotoCommand = new AsyncCommand(StartTakePhotoProcess, onException: (ex) => LoggerService.LogException(ex)));
            }

            set { _takePhotoCommand = value; }
        }

        /// <summary>
        /// Command to cancel add attachment
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ??
                  (_cancelCommand = new Command(() =>
                  {
                      try
                      {
                          // Clears the entered values and any loaded file before leaving; FileName
                          // is not reset here.
                          ResetPageValues();
                          AppNavigationService.GoBack();
                      }
                      catch (Exception exc)
                      {
                          LoggerService.LogException(exc);
                      }
                  }));
            }

            set { _cancelCommand = value; }
        }

        /// <summary>
        /// Command to save attachment
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ??
                  (_saveCommand = new Command(() =>
                  {
                      try
                      {
                          // Validation, the missing-file check and the service call all happen
                          // inside this method. The outcome is handled in the callback passed to
                          // the service caller.
                          UploadFileToserver();
                      }
                      catch (Exception exc)
                      {
                          LoggerService.LogException(exc);
                      }
                  }));
            }

            set { _saveCommand = value; }
        }

        /// <summary>
        /// Command to download selected attachment
        /// </summary>
        public ICommand DownloadCommand
        {
            get
            {
                return _downloadCommand ??
                  (_downloadCommand = new Command(() =>
                  {
                      try
                      {
                          // Needs ResourceDocument to be set, which happens only when the page was
                          // opened with an existing attachment. With null, building the request
                          // throws and the error is logged.
                          this.HandleAttchment();
                      }
                      catch (Exception exc)
                      {
                          LoggerService.LogException(exc);
                      }
                  }));
            }

            set { _downloadCommand = value; }
        }

        public ICommand ClearCommand
        {
            // The string parameter names the field to clear; HandleClearCommand lists the accepted
            // values.
            get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); }
            set { _clearCommand = value; }
        } 
        #endregion

        #region Private Methods
        private void SetData()
        {
            try
            {
                IsFooterButtonsVisible = true;
                // Each dropdown Value is converted with Convert.ToString, so every DropDownItem
                // carries its value as a string.
                SelectionList = PersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo.DropdownItems.Select(x => new DropDownItem()
                {
                    Name = x.Text,
                    Value = Convert.ToString(x.Value)
                }).ToObservableCollection();

                // Only an existing attachment prefills the form. Assigning SelectedType also
                // overwrites Type with the same name and sets TypeValue from DocTypeID, e.g.
                // DocTypeID 12 gives "12". UploadFileToserver later converts that value back with
                // Convert.ToInt32.
                if (ResourceDocument != null)
                {
                    FileName = ResourceDocument.FileName;
                    Description = ResourceDocument.Description;
                    Type = ResourceDocument.DocumentTypeName;
                    SelectedType = new SelectListItem { Text = ResourceDocument.DocumentTypeName, Value = ResourceDocument.DocTypeID.ToString() };
                }
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc);
            }
        }

        private void ResetPageValues()
        {
            // The order matters. Setting SelectedType to null empties Type and TypeValue through
            // its setter, and then Type is set to null, so Type ends null rather than empty.
            Description = string.Empty;
            filebyteArray = null;
            filePath = string.Empty;
            SelectedType = null;
            Type = null;
            TypeValue = string.Empty;
        }

        /// <summary>
        /// Photo-library source. Storage-read permission is checked and requested if needed. A
        /// cancelled pick returns early and keeps the previously stored file.
        /// </summary>
        private async Task UploadFromGallery()
        {
            try
            {
                var permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();
                if (permissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
                    permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
                if (permissionStatus == Xamarin.Essentials.PermissionStatus.Granted)
                {
                    var file = await Xamarin.Essentials.MediaPicker.PickPhotoAsync();
                    if (file == null)
                        return;

                    // The extension is the text after the last dot, without the dot. It must match
                    // one entry of AllowedUploadExtensions whole, ignoring case.
                    int idx = file.FullPath.LastIndexOf('.');
                    var extension = file.FullPath.Substring(idx + 1);
                    // Example: "scan.PDF" gives "PDF", and ".PDF" matches ".pdf" ignoring case. A
                    // path with no dot gives idx -1, so the whole path becomes the extension and
                    // the check fails.
                    if (!AllowedUploadExtensions.Split(',').Contains("." + extension, StringComparer.OrdinalIgnoreCase))
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.PERSONAL_DOC_FILES_EXTENSION_RESTRICTION), Constants.ALERT);
                        return;
                    }
                    else
                    {
                        // The stream length is checked before ReadToEnd copies the bytes. On
                        // refusal, filebyteArray and filePath keep whatever an earlier pick
                        // stored.
                        using (var stream = file.OpenReadAsync().Result)
                        {
                            //To check File size.
                            long sizeInBytes = stream.Length;

                            //2.5MB = 2621440 (1 MB =1048576)
                            if (sizeInBytes > 2621440)
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.PERSONAL_DOC_FILESIZE_LIMIT), Constants.ALERT);
                                return;
                            }
                            // Only an accepted file replaces the stored bytes and path, and both
                            // are set together.
                            this.filebyteArray = this.ReadToEnd(stream);
                            this.filePath = file.FullPath;
                        }
                    }
                }
                else
                {
                    // If permission is still not granted, the app settings page is opened when the
                    // platform can open the "app-settings:" URI; otherwise the method ends with no
                    // message.
                    bool status = await Xamarin.Essentials.Launcher.CanOpenAsync("app-settings:");
                    if (status)
                        await Xamarin.Essentials.Launcher.OpenAsync("app-settings:");
                }



            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Document source using the general file picker. It applies the same permission, extension
        /// and size rules as UploadFromGallery, except that a denied permission ends the method
        /// without opening settings.
        /// </summary>
        private async Task UploadDocumentFromGallary()
        {
            try
            {
                var permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();
                if (permissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
                    permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
                if (permissionStatus == Xamarin.Essentials.PermissionStatus.Granted)
                {
                    // Null means the picker was dismissed, and any earlier selection stays in
                    // place.
                    var file = await Xamarin.Essentials.FilePicker.PickAsync();
                    if (file == null)
                        return;

                    int idx = file.FullPath.LastIndexOf('.');
                    var extension = file.FullPath.Substring(idx + 1);
                    if (!AllowedUploadExtensions.Split(',').Contains("." + extension, StringComparer.OrdinalIgnoreCase))
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.PERSONAL_DOC_FILES_EXTENSION_RESTRICTION), Constants.ALERT);
                        return;
                    }
                    else
                    {
                        // A file of exactly 2,621,440 bytes passes the check below; one byte more
                        // is refused with the size-limit alert.
                        using (var stream = file.OpenReadAsync().Result)
                        {
                            //To check File size.
                            long sizeInBytes = stream.Length;

                            //2.5MB = 2621440 (1 MB =1048576)
                            if (sizeInBytes > 2621440)
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.PERSONAL_DOC_FILESIZE_LIMIT), Constants.ALERT);
                                return;
                            }
                            this.filebyteArray = this.ReadToEnd(stream);
                            this.filePath = file.FullPath;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Copies a stream's full content into an array of exactly its length. A seekable stream is
        /// rewound to 0 first and its position is restored in finally, so all bytes are read
        /// whatever the current position and the caller sees the stream where it was.
        /// </summary>
        private byte[] ReadToEnd(System.IO.Stream stream)
        {

            long originalPosition = 0L; ;
            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                byte[] readBuffer = new byte[4096];
                int bytesRead = -1;
                int totalBytesRead = 0;
                // Each Read fills the buffer from totalBytesRead onward. When the buffer is full,
                // one extra byte is probed: end of stream returns the buffer as is, and otherwise
                // the buffer doubles and the probed byte is stored at index totalBytesRead.
                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;
                    // Example with 5,000 bytes: the reads fill 4,096 and the probe gets byte
                    // 4,097. The buffer grows to 8,192 with a total of 4,097, the next read adds
                    // 903, and the following read returns 0. The 5,000 bytes are then copied to a
                    // new array. With exactly 4,096 bytes, the probe returns -1 and the 4,096-byte
                    // buffer is returned.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        // end of stream
                        if (nextByte == -1)
                        {
                            return readBuffer;
                        }
                        // resize the byte array to the twice
                        byte[] temp = new byte[readBuffer.Length * 2];
                        Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                        Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                        // continue                  
                        readBuffer = temp;
                        totalBytesRead++;
                    }
                }
                // An empty stream leaves totalBytesRead at 0, so this check fails and a
                // zero-length array is returned below.
                if (readBuffer.Length == totalBytesRead)
                {
                    return readBuffer;
                }
                // copy to the right size buffer
                var buffer = new byte[totalBytesRead];
                Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                return buffer;
            }
            catch (Exception exc)
            {
                // A read failure is logged and turned into an empty array, so callers receive zero
                // bytes rather than an exception.
                LoggerService.LogException(exc, false);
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
        /// Save path: validation first, then a check that some source stored bytes, and only then
        /// the request. IsBusy is raised before the service call and is cleared in the callback's
        /// finally, whether the response succeeded, failed or threw.
        /// </summary>
        private void UploadFileToserver()
        {
            try
            {
                if (ValidateSaveDocument())
                {
                    if (filebyteArray != null)
                    {
                        IsBusy = true;
                        // AttachmentID is 0 here, as is ObjectPKID in the URL. DocTypeID parses
                        // the selected type's string value, e.g. "12" becomes 12. A non-numeric
                        // value throws FormatException, which the outer catch logs.
                        var newAttachment = new ResourceDocumentAttachment()
                        {
                            ObjectID = (int)ObjectType.ResourceDocument,
                            AttachmentID = 0,
                            Description = Description,
                            DocTypeID = Convert.ToInt32(SelectedType.Value),
                            DocumentTypeName = SelectedType.Text
                        };

                        var uploadParams = new SavePersonalDocsInfoRequest
                        {
                            EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                            EnrollmentClientID = UserSession.CurrentUserInfo.EnrollmentClientID,
                            PersonalDocsInfo = PersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo
                        };
                        // Attachments is replaced with a one-item list, so the request carries
                        // only the attachment being added.
                        uploadParams.PersonalDocsInfo.Attachments = new System.Collections.Generic.List<ResourceDocumentAttachment>();
                        uploadParams.PersonalDocsInfo.Attachments.Add(newAttachment);

                        // The endpoint is the session's DataCenterUrl plus SaveDocsInfoRequest and
                        // a query string of the logged-on user's IDs, language and time-zone
                        // settings. ObjectID is set to the ResourceDocument object type and
                        // RecordCount to 0.
                        string uploadUrl = UserSession.DataCenterUrl + "SaveDocsInfoRequest?ObjectID=" + ((int)ObjectType.ResourceDocument).ToString() + "&ObjectPKID=0&UserID=" + UserSession.LoggedonUser.UserID.ToString() + "&UserType=" + UserSession.CurrentUserInfo.UserTypeID.ToString() + "&UserPreferredLanguageID=" + UserSession.LoggedonUser.UserPreferredLanguageID.ToString() + "&UserPreferredCNLanguageID=" + UserSession.LoggedonUser.UserPreferredCNLanguageID.ToString() + "&UserPreferredLanguageName=" + UserSession.LoggedonUser.UserPreferredLanguageName + "&UserPreferredTimeZoneName=" + UserSession.LoggedonUser.UserPreferredTimeZoneName + "&ZCWUserID=" + UserSession.LoggedonUser.ZCWUserID.ToString() + "&UserGUID=" + UserSession.LoggedonUser.UserGUID.ToString() + "&UserPreferredTimeZoneID=" + UserSession.LoggedonUser.UserPreferredTimeZoneID.ToString() + "&RecordCount=0";
                        ServiceCaller.CallUploadHostService<SavePersonalDocsInfoRequest, SavePersonalDocsInfoResponse>(
                            uploadParams, "SaveDocsInfoRequest", filebyteArray, filePath, uploadUrl,
                            new Action<SavePersonalDocsInfoResponse>(
                                ResponseObject =>
                                {
                                    try
                                    {
                                        // On success, the parent's PersonalDocsInfo is replaced
                                        // with the returned data first, then this page is popped,
                                        // and then the parent's LoadAttachmentList runs.
                                        if (ResponseObject.ResultSuccess)
                                        {
                                            PersonalDocumentPageVM.PersonalDocsInfoResponse.PersonalDocsInfo = ResponseObject.PersonalDocsInfo;
                                            AppNavigationService.GoBack();
                                            PersonalDocumentPageVM.LoadAttachmentList();
                                        }
                                        else
                                        {
                                            // A failed save shows the response's message and
                                            // leaves the page open with its values.
                                            DialogService.ShowMessage(ResponseObject);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        LoggerService.LogException(exc);
                                    }
                                    finally
                                    {
                                        IsBusy = false;
                                    }
                                }));

                    }
                    else
                    {
                        // This branch is reached when description and type are valid but no picker
                        // or camera has stored any bytes yet.
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.FILES_ATTACH), Constants.ALERT);
                    }
                }
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc);
            }
        }

        private bool ValidateSaveDocument()
        {
            // Checks run in order and stop at the first failure, so only one alert shows; with
            // both fields empty, the user sees the description message. A null or empty
            // Description fails, but whitespace-only text passes. Any exception counts as invalid.
            bool isValid = true;
            try
            {
                if (string.IsNullOrEmpty(Description))
                {
                    isValid = false;
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.REQUIRED_DESCRIPTION), Constants.ALERT);
                }
                else if (SelectedType == null)
                {
                    isValid = false;
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.VAL_DOCUMENTTYPE_REQUIRED), Constants.ALERT);
                }

                return isValid;
            }
            catch (Exception exc)
            {
                isValid = false;
                LoggerService.LogException(exc);

                return isValid;
            }
        }

        private void HandleAttchment()
        {
            try
            {
                // The request takes the attachment's ID, cast to int, and its RelativePath, so the
                // download targets the document the page was opened with.
                DownloadAttachmentRequest downloadAttachmentRequest = new DownloadAttachmentRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    ObjectID = (int)ObjectType.ResourceDocument,
                    AttachmentID = (int)ResourceDocument.AttachmentID,
                    RelativePath = ResourceDocument.RelativePath
                };
                this.IsBusy = true;
                ServiceCaller.CallHostService<DownloadAttachmentRequest, DownloadAttachmentResponse>(
                    downloadAttachmentRequest, Constants.DownloadAttachmentRequest,
                    new Action<DownloadAttachmentResponse>(response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The file is written only when both MimeType and FileContent are
                                // present. If either is null, nothing is shown and only IsBusy is
                                // cleared.
                                if (response.MimeType != null && response.FileContent != null)
                                {
                                    this._fileHelper = new FileHelper();
                                    // The stored file name is cleaned by FileNameValidator before
                                    // writing. The same cleaned name goes to
                                    // AttachmentPageViewModel, and that page opens only if
                                    // WriteText reports success.
                                    var filename = FileNameValidator.GetValidFileName(ResourceDocument.FileName);
                                    var isWriteFile = this._fileHelper.WriteText(filename, response.FileContent, response.MimeType);

                                    if (isWriteFile)
                                    {
                                        AppNavigationService.NavigateTo(new AttachmentPageViewModel(filename, Constants.Attachment));
                                    }
                                }
                            }
                            else
                            {
                                this.DialogService.ShowMessage(response, Constants.ALERT);
                            }
                        }
                        catch (Exception exc)
                        {
                            this.LoggerService.LogException(exc);
                        }
                        finally
                        {
                            this.IsBusy = false;
                        }
                    }));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// To take photo from camera
        /// </summary>
        private async Task StartTakePhotoProcess()
        {
            // Camera permission is checked and requested if needed. If it stays denied, or the
            // device cannot capture, the method ends with no message. A cancelled capture (null
            // photo) also ends it and keeps any earlier file.
            var permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();
            if (permissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
                permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
            if (permissionStatus == Xamarin.Essentials.PermissionStatus.Granted)
            {
                if (Xamarin.Essentials.MediaPicker.IsCaptureSupported)
                {
                    Xamarin.Essentials.FileResult photo;
                    var result = await Xamarin.Essentials.MediaPicker.CapturePhotoAsync();
                    photo = result;
                    if (photo == null) { return; }

                    var stream = await photo.OpenReadAsync();
                    using (stream)
                    {
                        // A null stream skips the resize prompt entirely.
                        if (stream != null)
                        {
                            // ConfirmImageResizeOptions asks how to handle the photo. A positive
                            // userAction means a resize option was picked, and the image is
                            // re-encoded from its path with that option. Zero or less keeps the
                            // original photo, read now because the stream is closed before the
                            // prompt returns.
                            byte[] photoBytes = ReadToEnd(stream);
                            ImageProcessor.ConfirmImageResizeOptions(new Action<int>(userAction =>
                            {
                                try
                                {
                                    if (userAction > 0)
                                    {
                                        _fileHelper = new FileHelper();
                                        TELNOTRAImageInfo context = new TELNOTRAImageInfo();
                                        context = _fileHelper.GetImageInfo(photo.FullPath, userAction);
                                        // The size rules differ by branch: a resized image of
                                        // exactly 2,621,440 bytes is refused here, while the
                                        // unresized photo below is refused only above that size.
                                        if (context.ByteArray.Length >= 2621440)
                                        {
                                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.FILE_SIZE_LIMIT), Constants.ALERT);
                                        }
                                        else
                                        {
                                            filebyteArray = context.ByteArray;
                                            // The photo is named from the current date and time
                                            // plus the JPG extension constant rather than from the
                                            // capture path. The exact text of
                                            // DateTime.Now.ToString() depends on the current
                                            // culture.
                                            filePath = DateTime.Now.ToString() + FileExtenstionConstant.ImageJPG;
                                        }
                                    }
                                    else if (photoBytes.Length > 2621440)
                                    {
                                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.FILE_SIZE_LIMIT), Constants.ALERT);
                                    }
                                    else
                                    {
                                        filebyteArray = photoBytes;
                                        filePath = DateTime.Now.ToString() + FileExtenstionConstant.ImageJPG;
                                    }


                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                                finally
                                {
                                    // IsBusy is cleared after whichever branch runs, including
                                    // when resizing throws.
                                    IsBusy = false;
                                }
                            }));
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Field names are matched case-sensitively. "description" clears Description, and "type"
        /// clears SelectedType, whose setter also empties Type and TypeValue. Any other value does
        /// nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "description":
                        Description = string.Empty;
                        break;

                    case "type":
                        SelectedType = null;
                        break;
                    default:
                        break;

                }
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc);
            }
        }
        #endregion
    }
}
