using Newtonsoft.Json;

namespace CalbeNex.Models
{
	/// <summary>
	/// Every request carries the logged on user for the server to act for.
	/// </summary>
	public class RequestBase
    {
        // JsonProperty sends it for the [DataContract] requests too, whose other members are sent only when marked.
        [JsonProperty]
        public UserInfo LoggedonUser { get; set; }
    }
}
