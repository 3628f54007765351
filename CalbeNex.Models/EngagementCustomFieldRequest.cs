/*
 * Identifies the engagement and client whose custom fields are wanted.
 */
namespace CalbeNex.Models
{
    public class EngagementCustomFieldRequest : RequestBase
    {
        public int EngagementID { get; set; }

        public int ClientID { get; set; }


    }
}
