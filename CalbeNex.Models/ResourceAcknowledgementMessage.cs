/*
 * Holds one acknowledgement message for a resource, with its client, language, decline text and
 * schedule date; ScheduleDate is not nullable, so an unset value is DateTime.MinValue.
 */
using System;

namespace CalbeNex.Models
{
	public class ResourceAcknowledgementMessage
    {
        public int ResourceAcknowledgementID { get; set; }
        public int ClientID { get; set; }
        public int ResourceAcknowledgementDetailID { get; set; }
        public int LanguageID { get; set; }
        public string Message { get; set; }
        public string DeclineText { get; set; }
        public DateTime ScheduleDate { get; set; }
        public string ClientName { get; set; }
        public bool Acknowledged { get; set; }
    }
}
