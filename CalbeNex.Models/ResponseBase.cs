using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalbeNex.Models
{
    /// <summary>
    /// Common result flag and messages returned by every call.
    /// </summary>
    public class ResponseBase
    {

        List<ResultMessage> resultMessages;
        public ResponseBase()
        {
            // Starts empty so callers can read messages without a null check.
            resultMessages = new List<ResultMessage>();
        }
        // JsonProperty keeps both members read for the [DataContract] responses, whose other
        // members are read only when marked.
        [JsonProperty]
        public bool ResultSuccess { get; set; }

        [JsonProperty]
        public List<ResultMessage> ResultMessages
        {
            get { return resultMessages; }
            // The setter accepts null, so a deserialized null replaces the empty list.
            set { resultMessages = value; }
        }
    }

    /// <summary>
    /// One keyed message from the server, such as a validation or error note.
    /// </summary>
    public class ResultMessage
    {
        public string Key { get; set; }
        public string Message { get; set; }
    }
}
