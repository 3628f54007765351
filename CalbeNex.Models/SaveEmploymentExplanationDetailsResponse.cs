/*
 * Returns the ID of the saved member employment explanation record.
 */
namespace CalbeNex.Models
{
   public class SaveEmploymentExplanationDetailsResponse: ResponseBase
   {

        public int MemberEmploymentExplanationID { get; set; }
    }
}
