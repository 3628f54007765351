/*
 * Shapes for a supplier-side engagement list. FilterSupplierEngagementRequest carries text
 * filters, date and amount ranges, paging and sort settings. SupplierEngagementListResponse
 * returns SOWSupplierEngagementInfo rows with primary manager and service provider lists and a
 * RecordCount. The request mirrors ManagerEngagementListRequest but uses MinEngagementBudget and
 * MaxEngagementBudget and has no PrimaryManager, IsMultipleReview or ManagerType.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common;

namespace CalbeNex.Models
{
    public class SOWSupplierEngagementInfo
    {
        public int ClientID { get; set; }
        public int EngagementID { get; set; }
        public string Division { get; set; }
        public string ServiceProviderName { get; set; }
        public string ClientName { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Money and date values in each row are strings, so sorting or summing them numerically
        /// needs parsing first.
        /// </summary>
        public string AmountAvailableForInvoice { get; set; }
        public string TotalSpend { get; set; }
        public int EngagementStatusID { get; set; }
        /// <summary>
        /// The signature and attachment rules mix bools and ints; the two int settings can carry
        /// more than two states.
        /// </summary>
        public bool RequireChangeRequestAttachment { get; set; }
        public int RequireChangeRequestAttachmentSignature { get; set; }
        public int RequireServiceProviderChangeRequestSignature { get; set; }
        public bool RequireChangeRequestAttachmentMSPSingature { get; set; }
        public bool RequireManagerSOWSignature { get; set; }
        public bool RequireServiceProviderSOWSignature { get; set; }
        public string ServiceClassification { get; set; }
        public string ProcurementContactName { get; set; }
        public string EngagementAmount { get; set; }
        public string EngagementName { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string ApprovedBudget { get; set; }
    }

    public class FilterSupplierEngagementRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public string Division { get; set; }
        public string EngagementName { get; set; }
        public int EngagementID { get; set; }
        public string ServiceProviderName { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Unset date bounds read DateTime.MinValue, since these fields are not nullable.
        /// </summary>
        public DateTime MinReqStartDate { get; set; }
        public DateTime MinReqEndDate { get; set; }
        public DateTime MaxReqStartDate { get; set; }
        public DateTime MaxReqEndDate { get; set; }
        /// <summary>
        /// Amount bounds are strings; this class neither parses them nor checks that min is not
        /// above max.
        /// </summary>
        public string MinEngagementBudget { get; set; }
        public string MaxEngagementBudget { get; set; }
        public string MinAvailableForInvoice { get; set; }
        public string MaxAvailableForInvoice { get; set; }
        /// <summary>
        /// Offset and PageSize are passed through as given; zero or negative values are not
        /// rejected here.
        /// </summary>
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public int RequisitionTypeID { get; set; }
        public bool IsFromFilter { get; set; }
        public string PendingSOWSignature { get; set; }
    }

    public class SupplierEngagementListResponse : ResponseBase
    {
        private List<SOWSupplierEngagementInfo> sowSupplierEngagementInfo;
        private List<SOWEngagementPrimaryManager> sowEngagementPrimaryManager;
        private List<SOWEngagementServiceProvider> sowEngagementServiceProvider;

        /// <summary>
        /// Starts every list empty so a new response enumerates without null checks; a null
        /// assigned through a setter is kept as is.
        /// </summary>
        public SupplierEngagementListResponse()
        {
            sowSupplierEngagementInfo = new List<SOWSupplierEngagementInfo>();
            sowEngagementPrimaryManager = new List<SOWEngagementPrimaryManager>();
            sowEngagementServiceProvider = new List<SOWEngagementServiceProvider>();
        }

        public List<SOWSupplierEngagementInfo> SOWSupplierEngagementInfo
        {
            get { return sowSupplierEngagementInfo; }
            set { sowSupplierEngagementInfo = value; }
        }
        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManager
        {
            get { return sowEngagementPrimaryManager; }
            set { sowEngagementPrimaryManager = value; }
        }
        public List<SOWEngagementServiceProvider> SOWEngagementServiceProvider
        {
            get { return sowEngagementServiceProvider; }
            set { sowEngagementServiceProvider = value; }
        }
        /// <summary>
        /// Set separately from the rows, so it may differ from SOWSupplierEngagementInfo.Count.
        /// </summary>
        public int RecordCount { get; set; }
    }
}
