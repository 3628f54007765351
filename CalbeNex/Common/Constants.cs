using CalbeNex.Common.Enums;
using CalbeNex.Utilities;

namespace CalbeNex.Common
{
    /// <summary>
    /// Shared values of the app's view models. The request names are the operation names of
    /// <see cref="HostServices"/>.
    /// </summary>
    public static class Constants
    {
        #region Platform

        /// <summary>The value of Device.RuntimePlatform on iOS.</summary>
        public const string iOS = "iOS";

        /// <summary>The URI that opens the app's page in the iOS Settings app.</summary>
        public const string AppSettings = "app-settings:";

        #endregion

        #region Dialogs and titles

        public const string ALERT = GlobalConstant.MESSAGE_TYPE_ALERT;

        public const string Attachment = "Attachment";

        #endregion

        #region Attachments

        public const char CharDot = '.';

        /// <summary>The file extensions (without the dot) that may be marked as statement of work.</summary>
        public static readonly string[] Attachment_Extenstion_doc_docx_pdf = { "doc", "docx", "pdf" };

        /// <summary>The file extensions (without the dot) that may be attached.</summary>
        public static readonly string[] Attachment_Extenstion_doc_pdf_tif_jpg_docx_xls_xlsx_jpeg = { "doc", "pdf", "tif", "jpg", "docx", "xls", "xlsx", "jpeg" };

        #endregion

        #region Grid columns

        public const int FirstIndex = 0;

        public const int SecondIndex = 1;

        public const int ThirdIndex = 2;

        #endregion

        #region Request names

        public const string BusinessUnitRequest = HostServices.BUSINESSUNIT_REQUEST;

        public const string DeleteAttachmentRequest = HostServices.DELETE_ATTACHMENT_REQUEST;

        public const string DownloadAttachmentRequest = HostServices.GET_DOWNLOAD_ATTACHMENT_REQUEST;

        public const string GetEngagementAttachmentsRequest = HostServices.GET_ENGAGEMENT_ATTACHMENTS_REQUEST;

        public const string GetResourcesToFilterExpenseForApprovalRequest = HostServices.GET_RESOURCE_TO_FILTER_EXPENSE_FOR_APPROVAL_REQUEST;

        public const string SOWDocumentInfoRequest = HostServices.SOW_DOCUEMNT_INFO_REQUEST;

        public const string SaveOrSubmitExpenseReportRequest = HostServices.SAVE_OR_SUBMIT_EXPENSE_REQUEST;

        public const string UpdateAttachmentRequest = HostServices.SOW_UPDATE_ATTACHMENT_REQUEST;

        public const string UploadAttachmentRequest = HostServices.UPLOAD_ATTACHMENT_REQUEST;

        #endregion

        #region Notes

        /// <summary>The object a note belongs to (Note.ObjectID), by the object type.</summary>
        public enum NoteObjectValue
        {
            Requisition = ObjectType.Requisition,
            TimeSheet = ObjectType.Timesheet,
            /// <summary>A submission note, keyed by the submission ID.</summary>
            ResponseText = ObjectType.ReqSubmission,
            RequisitionStatus = ObjectType.StatusChangeReasons
        }

        /// <summary>The share-with groups preselected for a note (NoteShareWithList.ShareWithID).</summary>
        public enum curUserType
        {
            vendor = NoteShareWith.Supplier,
            hiringManager = NoteShareWith.Managers
        }

        #endregion
    }
}
