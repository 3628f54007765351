/*
 * Response of DocumentsData rows with a record count and a non-compliant flag; the constructor
 * starts the list empty rather than null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SupplierDocumentResponse : ResponseBase
    {
        public SupplierDocumentResponse()
        {
            Documents = new List<DocumentsData>();
        }
        public List<DocumentsData> Documents { get; set; }
        public bool IsNonCompliant { get; set; }
        public int RecordCount { get; set; }
    }
}
