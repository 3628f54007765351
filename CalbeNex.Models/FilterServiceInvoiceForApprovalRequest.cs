using System;

using CalbeNex.Common;

namespace CalbeNex.Models
{
    ///<summary>
    /// SIFilterListRequest
    ///</summary>
    public class FilterServiceInvoiceForApprovalRequest : RequestBase
    {
        /// <summary>
        /// Gets/Sets Offset
        /// </summary> 
        public int Offset { get; set; }
        /// <summary>
        /// Gets/Sets Page Size
        /// </summary> 
        public int PageSize { get; set; }
        /// <summary>
        /// Gets/Sets SortColumnName
        /// </summary> 
        public string SortColumnName { get; set; }
        /// <summary>
        /// Gets/Sets IsSortInAscendingOrder
        /// </summary> 
        public bool IsSortInAscendingOrder { get; set; }
        /// <summary>
        /// Gets/Sets ServiceInvoiceID
        /// </summary> 
        public int ServiceInvoiceID { get; set; }
        /// <summary>
        /// Gets/Sets ServiceProviderInvoiceID
        /// </summary> 
        public string ServiceProviderInvoiceID { get; set; }
        /// <summary>
        /// Gets/Sets MinUpdatedDate
        /// </summary> 
        public DateTime? MinUpdatedDate { get; set; }
        /// <summary>
        /// Gets/Sets MaxUpdatedDate
        /// </summary> 
        public DateTime? MaxUpdatedDate { get; set; }
        /// <summary>
        /// Gets/Sets EngagementName
        /// </summary> 
        public string EngagementName { get; set; }
        /// <summary>
        /// Gets/Sets EngagementID
        /// </summary> 
        public int EngagementID { get; set; }

        /// <summary>
        /// Gets/Sets MinInvoiceAmount
        /// </summary> 
        public string MinInvoiceAmount { get; set; }

        /// <summary>
        /// Gets/Sets MaxInvoiceAmount
        /// </summary> 
        public string MaxInvoiceAmount { get; set; }

        /// <summary>
        /// Gets/Sets SPName
        /// </summary> 
        public string ServiceProvider { get; set; }

        /// <summary>
        /// Gets/Sets CLientID
        /// </summary> 
        public int ClientID { get; set; }

        ///<summary>
        /// Gets/Sets DefaultApprover
        /// </summary>
        public string DefaultApprover { get; set; }

        /// <summary>
        /// Gets/Sets PrimaryManager
        /// </summary>
        public string PrimaryManager { get; set; }

        /// <summary>
        /// Gets and Sets the OrgLevelID
        /// </summary>
        public int OrgLevelID { get; set; }

    }
}
