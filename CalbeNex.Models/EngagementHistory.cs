/*
 * Holds one field-change entry from an engagement's audit trail: old and new values, who posted
 * it, and when.
 */
namespace CalbeNex.Models
{
    public class EngagementHistory
    {
        public string FieldName { get; set; }

        public string NewValue { get; set; }

        public string OldValue { get; set; }

        public string PostedDateTime { get; set; }

        public string ImpersonatedByUser { get; set; }

        public string UserName { get; set; }
    }
}
