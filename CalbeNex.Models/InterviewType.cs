/*
 * Pairs an interview type's numeric ID with its display name.
 */
namespace CalbeNex.Models
{
    public class InterviewType
    {
        public int InterviewTypeID { get; set; }
        public string InterviewTypeName { get; set; }
    }
}
