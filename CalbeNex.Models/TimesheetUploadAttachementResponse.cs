/*
 * Response adding nothing to ResponseBase; only the inherited members come back.
 */
namespace CalbeNex.Models
{
    public class TimesheetUploadAttachementResponse : ResponseBase
    {
    }
}
