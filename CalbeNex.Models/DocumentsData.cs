/*
 * One row of document data prepared for display: IDs, section and status names, sign status,
 * expiration text and three Xamarin.Forms colors. Dates are held as text, not DateTime, so sorting
 * or comparing them by value means parsing them first.
 */
using Xamarin.Forms;

namespace CalbeNex.Models
{
    public class DocumentsData
    {
        public int DocPKID { get; set; }
        public int DocID { get; set; }
        public int DocSectionID { get; set; }
        public string DocSectionName { get; set; }
        public string DocumentName { get; set; }
        public string DocPath { get; set; }
        public string TemplateID { get; set; }
        /// <summary>
        /// Status is held both as text and as an ID, with OldDocStatusID alongside; nothing here
        /// keeps the three consistent.
        /// </summary>
        public string DocumentStatus { get; set; }
        public int DocumentStatusID { get; set; }
        public string DocumentStatusClass { get; set; }
        public string Notes { get; set; }
        public string DateApproved { get; set; }
        public string ExpirationDate { get; set; }
        /// <summary>
        /// An int, while IsSigned below is a bool; the two are set independently.
        /// </summary>
        public int SignStatus { get; set; }
        public bool IsNotificationVisible { get; set; }
        public string TooltipForNotification { get; set; }
        public string EnvelopeID { get; set; }
        public int OldDocStatusID { get; set; }
        public int TotalCount { get; set; }
        public int ClientDocID { get; set; }
        public int TrackID { get; set; }
        public bool CanExpire { get; set; }
        public bool IsComplianceDocument { get; set; }
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public bool IsSigned { get; set; }
        public bool IsFromSupplier { get; set; }
        public bool IsSignedActionVisible { get; set; }
        public int MasterSupplierMBEStatusAssignID { get; set; }
        public bool IsDescriptionRequired { get; set; }
        public string EntityName { get; set; }
        public bool HasExpiredAttachments { get; set; }
        public string DisplayedDocumentName { get; set; }
        /// <summary>
        /// The colors tie this model to Xamarin.Forms; they are assigned by callers, not derived
        /// from status here.
        /// </summary>
        public Color DisplayedDocumentColor { get; set; }
        public Color DisplayedSignStatusColor { get; set; }
    }
}
