/*
 * The request carries a project ID. The response extends ResponseBase and holds a list of
 * SelectListItem entries under ProjectApprovars.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// NMIProjectApproversRequest
    /// </summary>
    public class NMIProjectApproversRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets ProjectID
        /// </summary>
        public int ProjectID { get; set; }
    }
    /// <summary>
    /// NMIProjectApproversResponse
    /// </summary>
    public class NMIProjectApproversResponse : ResponseBase
    {
        public NMIProjectApproversResponse()
        {
            // Created empty, so a fresh response can be enumerated without a null check. The
            // setter can still replace the whole list, null included.
            projectApprovars = new List<SelectListItem>();
        }

        /// <summary>
        /// Gets/sets ProjectApprovars
        /// </summary>
        private List<SelectListItem> projectApprovars;
        public List<SelectListItem> ProjectApprovars
        {
            get { return projectApprovars; }
            set { projectApprovars = value; }
        }
    }
}
