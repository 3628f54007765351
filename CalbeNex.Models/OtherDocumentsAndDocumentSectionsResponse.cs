/*
 * Returns an enrollment's other documents and document sections, with the admin's access to verify
 * personal documents. Both lists use the same OtherDocument shape, and neither is created here, so
 * each stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class OtherDocumentsAndDocumentSectionsResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to true, so the access is granted unless the sender sets it to false.
        /// </summary>
        public bool IsAdminHavePersonalDocumentsVerificationAccess { get; set; } = true;
        public List<OtherDocument> DocumentList { get; set; }

        /// <summary>
        /// Uses the same OtherDocument type as DocumentList, so a section entry fills in only the
        /// fields that apply to it.
        /// </summary>
        public List<OtherDocument> DocSectionList { get; set; }
    }

    /// <summary>
    /// One document or section row, with its section, PII flags and a due date.
    /// </summary>
    public class OtherDocument
    {
        public int DocID { get; set; }
        public int DocSectionID { get; set; }
        public string SectionName { get; set; }
        public bool RequireDocumentToCollectPII { get; set; }
        public bool DocumentContainsPII { get; set; }
        public int ClientDocID { get; set; }
        /// <summary>
        /// Nullable, so a document with no due date carries null.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public string Name { get; set; }
    }
}
