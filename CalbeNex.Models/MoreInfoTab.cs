/*
 * Tab entry mapped from JSON TabName and TabID, plus a locally set selection flag and icon.
 */
using Newtonsoft.Json;


namespace CalbeNex.Models
{
    public class MoreInfoTab
    {
        [JsonProperty("TabName")]
        public string TabCaption { get; set; }
        [JsonProperty("TabID")]

        public int TabID { get; set; }
        public bool IsSelectedTab { get; set; }
        public string TabIcon { get; set; }
    }
}
