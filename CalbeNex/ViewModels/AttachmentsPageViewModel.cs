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
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The attachments tab shared by timesheets, expenses, requisitions and engagement change
    /// requests (AttachmentsPage): lists the record's attachments, opens, adds and removes them.
    /// </summary>
    public class AttachmentsPageViewModel : BaseViewModel
    {
        #region Private Members

        private readonly int _pkId;
        private readonly int _objectId;
        private readonly int _reqTypeId;
        private readonly int _attachmentId;
        private ObservableCollection<AttachmentInfo> _attachments = new ObservableCollection<AttachmentInfo>();
        private bool _canAddAttachment;
        private bool _isRemoveButtonVisible;
        private bool _isVisibleNoAttachments;
        private ICommand _addAttachmentCommand;
        private ICommand _detailPageCommand;
        private ICommand _infoIconTappedCommand;
        private ICommand _startRemoveGridAttachmentCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Shows the attachments of record <paramref name="pkId"/> of object type <paramref name="objectId"/>.
        /// Buyers (every user type but the supplier's) delete and add by the buyer flags, suppliers
        /// by the supplier flags; nobody adds without <paramref name="Addpermission"/>.
        /// </summary>
        public AttachmentsPageViewModel(int pkId, int objectId, bool Isbuyerdelete, bool Issupplierdelete, bool Isbuyeraddnew, bool Issupplieraddnew, bool Addpermission, int reqTypeId = 0, int attachmentId = 0)
        {
            try
            {
                _pkId = pkId;
                _objectId = objectId;
                _reqTypeId = reqTypeId;
                _attachmentId = attachmentId;
                var isSupplier = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Supplier;
                IsRemoveButtonVisible = isSupplier ? Issupplierdelete : Isbuyerdelete;
                CanAddAttachment = Addpermission && (isSupplier ? Issupplieraddnew : Isbuyeraddnew);
                IsDetailButtonVisible = true;
                IsDocumentTypeVisible = IsDescriptionVisible = IsUpdateByVisible = IsUpdateOnVisible = true;
                IsSOWVisilbe = IsDispTopVisible = !isSupplier;
                GetAttachments();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Properties

        /// <summary>The attachment saved by the last upload; the change request sends it with its save.</summary>
        public AttachmentLite attachmentLiteData { get; set; }

        /// <summary>Set when the tab is shown inside the SOW requisition detail pages.</summary>
        public bool IsFromSowRequisitionViewDetailPageViewModel { get; set; }

        /// <summary>The status of the SOW requisition whose attachments are shown.</summary>
        public int ReqStatusID { get; set; }

        /// <summary>The attachment display and action setup of the engagement change request.</summary>
        public EngagementAttachmentMetaData EngagementAttachmentMetaData { get; set; }

        public ObservableCollection<AttachmentInfo> Attachments { get => _attachments; set => SetProperty(ref _attachments, value); }

        public bool CanAddAttachment { get => _canAddAttachment; set => SetProperty(ref _canAddAttachment, value); }

        public bool IsRemoveButtonVisible { get => _isRemoveButtonVisible; set => SetProperty(ref _isRemoveButtonVisible, value); }

        public bool IsVisibleNoAttachments { get => _isVisibleNoAttachments; set => SetProperty(ref _isVisibleNoAttachments, value); }

        /// <summary>
        /// The base list view's "No Result"; stays hidden, as the page shows its own through
        /// IsVisibleNoAttachments.
        /// </summary>
        public bool IsVisibleNoRecords { get; set; }

        public bool IsDetailButtonVisible { get; set; }

        public bool IsDocumentTypeVisible { get; set; }

        public bool IsDescriptionVisible { get; set; }

        public bool IsResumeVisible { get; set; }

        public bool IsUpdateByVisible { get; set; }

        public bool IsUpdateOnVisible { get; set; }

        public bool IsSOWVisilbe { get; set; }

        public bool IsDispTopVisible { get; set; }

        public bool IsVisibleBySupplier { get; set; }

        #endregion

        #region Commands

        /// <summary>Picks a file and uploads it to the record.</summary>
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
                UploadAttachment(fileResult.FileName, content);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }, () => !IsBusy);

        /// <summary>Downloads the tapped attachment and opens it.</summary>
        public ICommand DetailPageCommand => _detailPageCommand ??= new Command<AttachmentInfo>(OpenAttachment, _ => !IsBusy);

        /// <summary>The DocuSign info icon: opens the attachment as well.</summary>
        public ICommand InfoIconTappedCommand => _infoIconTappedCommand ??= new Command<AttachmentInfo>(OpenAttachment, _ => !IsBusy);

        /// <summary>Asks for confirmation, then deletes the tapped attachment.</summary>
        public ICommand StartRemoveGridAttachmentCommand => _startRemoveGridAttachmentCommand ??= new Command<AttachmentInfo>(async attachment =>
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

        /// <summary>
        /// Loads the attachments of the record. A DocuSign refresh (isFromDocusign) reloads while
        /// another call is running.
        /// </summary>
        public void GetAttachments(bool isFromLoadMore = false, bool isFromDocusign = false)
        {
            if (IsBusy && !isFromDocusign)
            {
                return;
            }
            IsBusy = true;
            var request = new GetAttachmentsRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = _objectId,
                ObjectPKID = _pkId,
                ReqTypeID = _reqTypeId,
                AttachmentID = _attachmentId
            };
            ServiceCaller.CallHostService<GetAttachmentsRequest, GetAttachmentsResponse>(request, HostServices.GET_ATTACHMENTS_REQUEST, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        Attachments = new ObservableCollection<AttachmentInfo>(response.Attachments ?? Enumerable.Empty<AttachmentInfo>());
                        IsVisibleNoAttachments = !Attachments.Any();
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

        private void OpenAttachment(AttachmentInfo attachment)
        {
            if (attachment == null || IsBusy)
            {
                return;
            }
            IsBusy = true;
            var request = new DownloadAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = _objectId,
                AttachmentID = attachment.AttachmentID ?? 0,
                RelativePath = attachment.RelativePath,
                IsSow = attachment.IsStatementOfWork
            };
            ServiceCaller.CallHostService<DownloadAttachmentRequest, DownloadAttachmentResponse>(request, Constants.DownloadAttachmentRequest, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        var fileName = FileNameValidator.GetValidFileName(attachment.FileName);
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

        private void UploadAttachment(string fileName, byte[] content)
        {
            IsBusy = true;
            var user = App.UserSession.CurrentUserInfo;
            var request = new UploadAttachementRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = _objectId,
                ObjectPKID = _pkId,
                UserType = user.UserTypeID,
                FileContent = content,
                Description = fileName
            };
            ServiceCaller.CallHostService<UploadAttachementRequest, UploadAttachementResponse>(request, Constants.UploadAttachmentRequest, response =>
            {
                try
                {
                    IsBusy = false;
                    if (response.ResultSuccess)
                    {
                        attachmentLiteData = response.AttachmentData;
                        GetAttachments();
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

        private void RemoveAttachment(AttachmentInfo attachment)
        {
            IsBusy = true;
            var request = new DeleteAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = _objectId,
                AttachmentID = attachment.AttachmentID ?? 0,
                AttachmentPath = attachment.RelativePath
            };
            ServiceCaller.CallHostService<DeleteAttachmentRequest, DeleteAttachmentResponse>(request, Constants.DeleteAttachmentRequest, response =>
            {
                try
                {
                    IsBusy = false;
                    if (response.ResultSuccess)
                    {
                        GetAttachments();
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
