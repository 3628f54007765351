/*
 * Paged response of SOWDocumentModel rows with two record counts; the constructor starts the list
 * empty rather than null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class DocumentDashletDataResponse : ResponseBase
    {
        public List<SOWDocumentModel> SOWDocumentList { get; set; }
        public DocumentDashletDataResponse()
        {
            SOWDocumentList = new List<SOWDocumentModel>();
        }
        public int RecordCount { get; set; }
        public int DisplayedRecordsCount { get; set; }
    }
}
