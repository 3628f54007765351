/*
 * Returns a page of certifications for a requisition with a total record count. Each certification
 * shows its required parts both as flags and as display strings.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetRequisitionCertificationsForSupplierResponse : ResponseBase
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<RequisitionCertification> RequisitionCertifications { get; set; }
        public int RecordCount { get; set; }
    }
    public class RequisitionCertification
    {
        public string CertificationName { get; set; }
        public bool RequireExpirationDate { get; set; }
        public bool Required { get; set; }
        public bool RequireAttachment { get; set; }
        public bool RequireIssueDate { get; set; }
        public bool RequireCertNumber { get; set; }
        /// <summary>
        /// Each flag above has a string twin holding its display text, and nothing here keeps a
        /// flag and its twin in agreement.
        /// </summary>
        public string RequireExpirationDateString { get; set; }
        public string RequiredString { get; set; }
        public string RequireAttachmentString { get; set; }
        public string RequireIssueDateString { get; set; }
        public string RequireCertNumberString { get; set; }
    }
}
