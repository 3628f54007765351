/*
 * Fetches a requisition's attachments from the host ten at a time, appending each page to
 * RequisitionAttachmentsList, and downloads one when it is tapped. The constructor loads the first
 * page and points ItemTresholdReachedCommand at the same loader, so each further page comes when
 * the list reaches its threshold. Tapping an attachment downloads its content, writes it to a file
 * and opens the attachment page on that file. The loader and the download share IsBusy, so neither
 * starts while the other is in flight.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The attachments tab of a requisition: the list, fetched in pages of 10, and opening one.
    /// </summary>
    public class RequisitionAttachmentsPageViewModel : BaseListViewModel
    {
        #region Variables
        /// <summary>
        /// The requisition whose attachments are listed. It is sent with every page request.
        /// </summary>
        private readonly int reqID;
        private ObservableCollection<AttachmentInfo> _requisitionAttachmentsList;
        private ICommand _attchmentOpenCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the ID, wires paging to the loader and loads the first page. Any failure is
        /// logged instead of thrown.
        /// </summary>
        public RequisitionAttachmentsPageViewModel(int reqID, int reqTypeID = 0)
        {
            try
            {
                this.reqID = reqID;
                ItemTresholdReachedCommand = new Command(GetRequisitionAttachments);
                GetRequisitionAttachments();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Properties
        public ObservableCollection<AttachmentInfo> RequisitionAttachmentsList
        {
            // Created empty on first read; pages are appended to this same collection.
            get => _requisitionAttachmentsList ?? (_requisitionAttachmentsList = new ObservableCollection<AttachmentInfo>());
            set => SetProperty(ref _requisitionAttachmentsList, value);
        }

        /// <summary>
        /// Set by the constructor to the page loader, so reaching the list threshold asks for the
        /// next page.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        public ICommand AttchmentOpenCommand
        {
            // Built on first read and reused. It does nothing while IsBusy is true, and failures
            // are logged.
            get => _attchmentOpenCommand ?? (_attchmentOpenCommand = new Command<AttachmentInfo>(attachment =>
            {
                try
                {
                    OpenAttachment(attachment);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _attchmentOpenCommand = value;
        }
        #endregion

        #region Methods
        private void GetRequisitionAttachments()
        {
            // Loads only while the list holds fewer items than RecordCount.
            if (IsBusy || (RequisitionAttachmentsList.Count > 0 && RequisitionAttachmentsList.Count >= RecordCount))
                return;
            IsBusy = true;
            var request = new RequisitionAttachmentsRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                RequisitionID = reqID,
                PageSize = 10,
                OffSet = RequisitionAttachmentsList.Count
            };
            ServiceCaller.CallHostService<RequisitionAttachmentsRequest, RequisitionAttachmentsResponse>(request, HostServices.GET_REQUISITION_ATTACHMENTS_REQUEST, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // RecordCount is refreshed from every page, and the guard compares the
                        // list against it.
                        RecordCount = response.RecordCount;
                        foreach (var item in response.Attachments)
                        {
                            RequisitionAttachmentsList.Add(item);
                        }
                    }
                    else
                    {
                        // On failure nothing is appended, so the next threshold retries the same
                        // offset.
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

        private void OpenAttachment(AttachmentInfo attachment)
        {
            // A null tap, or a tap while a call is running, is ignored.
            if (IsBusy || attachment == null)
                return;
            IsBusy = true;
            // The file is found by its relative path under the requisition object type.
            var request = new DownloadAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = (int)Common.Enums.ObjectType.Requisition,
                RelativePath = attachment.RelativePath
            };
            ServiceCaller.CallHostService<DownloadAttachmentRequest, DownloadAttachmentResponse>(request, HostServices.GET_DOWNLOAD_ATTACHMENT_REQUEST, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // The name is passed through the validator before writing, and the same
                        // name is handed to the attachment page.
                        var fileName = FileNameValidator.GetValidFileName(attachment.FileName);
                        // Navigation happens only when the write reports success; otherwise
                        // nothing opens.
                        if (new FileHelper().WriteText(fileName, response.FileContent, response.MimeType))
                        {
                            AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "Attachment"));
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
        #endregion
    }
}
