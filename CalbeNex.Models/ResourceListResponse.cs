using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of resources with the total count.
    /// </summary>
    public class ResourceListResponse : ResponseBase
    {
        public List<Resource> ResourceList { get; set; }
        public int RecordCount { get; set; }
    }
}
