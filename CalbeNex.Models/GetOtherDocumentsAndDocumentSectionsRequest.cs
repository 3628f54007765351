/*
 * Asks for one enrollment's other documents and document sections, by its EnrollmentID.
 */
namespace CalbeNex.Models
{
    public class GetOtherDocumentsAndDocumentSectionsRequest: RequestBase
    {
        public int EnrollmentID { get; set; }
    }
}
