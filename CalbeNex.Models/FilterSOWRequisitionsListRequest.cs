using System;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// Filters the SOW Requisitions list.
    /// </summary>
    public class FilterSOWRequisitionsListRequest : RequestBase
    {
        /// <summary>
        /// Gets or Sets Client ID
        /// </summary>
        public int ClientId { get; set; }
        /// <summary>
        /// Gets or Sets Vendor Id
        /// </summary>
        public int VendorId { get; set; }
        /// <summary>
        /// Gets or Sets ReqID
        /// </summary>
        public int ReqID { get; set; }
        /// <summary>
        /// gets or sets Name of a requisition
        /// </summary>
        public string ReqName { get; set; }
        /// <summary>
        /// gets or sets Requisition type id
        /// </summary>
        public int ReqTypeID { get; set; }
        /// <summary>
        /// gets or sets Service class
        /// </summary>
        public string ServiceClass { get; set; }
        /// <summary>
        /// gets or sets Business Unit
        /// </summary>
        public string BusinessUnit { get; set; }
        ///<summary>
        /// gets or sets Division name
        /// </summary>
        public string Division { get; set; }
        /// <summary>
        /// gets or sets first name of owner of a requisition
        /// </summary>
        public string OwnerFirst { get; set; }
        ///<summary>
        /// gets or sets last name of owner of a requistion
        /// </summary>
        public string OwnerLast { get; set; }
        /// <summary>
        /// gets or sets service provider for SOW
        /// </summary>
        public string ServiceProviderName { get; set; }
        ///<summary>
        ///gets or sets minimum estimated cost
        ///</summary>
        public string MinEstimatedCost { get; set; }
        ///<summary>
        ///gets or sets maximum estimated cost
        ///</summary>
        public string MaxEstimatedCost { get; set; }
        ///<summary>
        ///gets or sets minimum milestone/expected start date 
        ///</summary>
        public DateTime? MinReqStartDate { get; set; }
        ///<summary>
        ///gets or sets maximum milestone/expected start date 
        ///</summary>
        public DateTime? MaxReqStartDate { get; set; }
        ///<summary>
        ///gets or sets minimum milestone/expected end date 
        ///</summary>
        public DateTime? MinReqEndDate { get; set; }
        ///<summary>
        ///gets or sets maximum milestone/expected end date 
        ///</summary>
        public DateTime? MaxReqEndDate { get; set; }
        ///<summary>
        ///gets or sets minimum requisition created date
        ///</summary>
        public DateTime? MinCreatedDate { get; set; }
        ///<summary>
        ///gets or sets maximum requisition created date
        ///</summary>
        public DateTime? MaxCreatedDate { get; set; }
        ///<summary>
        ///gets or sets mimimum requisition updated date
        ///</summary>
        public DateTime? MinUpdatedDate { get; set; }
        ///<summary>
        ///gets or sets maximum requisition updated date
        ///</summary>
        public DateTime? MaxUpdatedDate { get; set; }
        ///<summary>
        ///gets or sets requisition status 
        ///</summary>
        public string ReqStatus { get; set; }
        ///<summary>
        ///gets or sets evaluation status
        /// </summary> 
        public string EvaluationStatus { get; set; }
        ///<summary>
        ///gets or sets pending sow signature
        ///</summary>
        public string PendingSOWSignature { get; set; }
        /// <summary>
        /// Gets or sets Offset for the list of SOW requisition Ids for the resulting page
        /// </summary> 
        public int Offset { get; set; }
        /// <summary>
        /// Gets or sets Maximum number of SOW requisition Id to be listed in the SOW requisition list on a page
        /// </summary> 
        public int PageSize { get; set; }

        /// <summary>
        /// Gets or sets Column Name by which the SOW requisition list is sorted
        /// </summary> 
        public string SortColumnName { get; set; }

        /// <summary>
        /// Gets or sets Set True if SOW requisition list is sorted in Ascending Order
        /// </summary> 
        public bool IsSortInAscendingOrder { get; set; }
        /// <summary>
        /// Gets and sets the Manager Type (As Primary Manager / Manager)
        /// </summary>
        public string ManagerType { get; set; }
    }

}
