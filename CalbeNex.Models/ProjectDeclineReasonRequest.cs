using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Contains project decline reason
    /// </summary>
    public class ProjectDeclineReasonRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets Client ID
        /// </summary>
        public int ClientID { get; set; }
    }
    /// <summary>
    /// Contains project decline reason
    /// </summary>
    public class ProjectDeclineReasonResponse : ResponseBase
    {
        /// <summary>
        /// Gets/sets decline reasons
        /// </summary>
        public List<SelectListItem> DeclineReasons { get; set; }

        /// <summary>
        /// Starts empty so a decline picker can be bound before or without any reasons arriving.
        /// </summary>
        public ProjectDeclineReasonResponse()
        {
            // This is a public auto-property, so an explicit null in the payload replaces this
            // default.
            DeclineReasons = new List<SelectListItem>();
        }
    }
}
