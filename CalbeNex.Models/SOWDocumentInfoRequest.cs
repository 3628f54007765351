/*
 * Identifies a statement-of-work document by requisition, engagement, optional change request and
 * attachment.
 */
namespace CalbeNex.Models
{
    public class SOWDocumentInfoRequest:RequestBase
    {
        #region properties
        /// <summary>
        /// The specific requisition
        /// </summary>
        public int ReqId { get; set; }

        public int EngagementId { get; set; }

        /// <summary>
        /// Nullable, so a document tied to no change request can leave it null.
        /// </summary>
        public int? EngagementChangeRequestId { get; set; }

        public int AttachmentId { get; set; }


        #endregion
    }
}
