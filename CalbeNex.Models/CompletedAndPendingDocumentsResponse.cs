/*
 * Response carrying three document lists: pending, completed and counter-signature. None of them
 * is created by default, so each may be null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class CompletedAndPendingDocumentsResponse : ResponseBase
    {
        public List<DocumentInfo> PendingDocumentList { get; set; }
        public List<DocumentInfo> CompletedDocumentList { get; set; }
        public List<DocumentInfo> CounterSignatureDocumentList { get; set; }
    }
}
