/*
 * Describes one stored attachment with its file, uploader, dates, supplier visibility,
 * statement-of-work and envelope state. Several settings come in both a string and a bool form,
 * such as SowValue with IsStatementOfWork and DisplayOnTopValue with DisplayOnTop; all are plain
 * properties, so nothing here keeps such pairs in agreement.
 */
using System;

namespace CalbeNex.Models
{
    public class AttachmentInfo
    {
        public string FileName { get; set; }
        public int? AttachmentID { get; set; }
        public string RelativePath { get; set; }
        public string UploadedBy { get; set; }
        /// <summary>
        /// CreateDate is nullable and CreateDateString is set separately; neither is derived from
        /// the other here.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public string CreateDateString { get; set; }
        public string SowValue { get; set; }
        public string DisplayOnTopValue { get; set; }
        public bool ShowRemoveLink { get; set; }
        public bool IsVisibleBySuppilerDisabled { get; set; }
        public string Description { get; set; }
        public int PKID { get; set; }
        /// <summary>
        /// IsResume is a string here but a bool in DownloadAttachmentRequest.
        /// </summary>
        public string IsResume { get; set; }
        public string DocumentName { get; set; }
        public int ObjectPKID { get; set; }
        public bool IsVisibleBySuppiler { get; set; }
        public int DocTypeID { get; set; }
        public string DocumentTypeName { get; set; }
        public bool DisplayDownloadLink { get; set; }
        public bool IsStatementOfWork { get; set; }
        public int ExtraAttachmentTablePKID { get; set; }
        public bool IsArchived { get; set; }
        public bool DisplayOnTop { get; set; }
        public bool IsSOWDisbled { get; set; }
        public bool IsDisabled { get; set; }
        public string VisibleBySupplerValue { get; set; }
        public bool IsDocuSignBtnVisible { get; set; }
        public StatementOfWorkVisiblitySetting StatementOfWorkVisiblitySetting { get; set; }
        public Guid? EnvelopID { get; set; }
        public int EngagementID { get; set; }
        public int EngagementChangeRequestID { get; set; }
    }
}
