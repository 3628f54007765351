/*
 * Request and response for a manager-side engagement list. The request carries text filters, start
 * and end date ranges, budget and invoice ranges, paging and sort settings. The response returns
 * engagement rows, the primary manager and service provider lists, four filter fields and a
 * RecordCount.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common;

namespace CalbeNex.Models
{
    #region SOW Tab :  Manager Engagement List
    public class ManagerEngagementListRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public string Division { get; set; }
        public string EngagementName { get; set; }
        public int EngagementID { get; set; }
        public string ServiceProviderName { get; set; }
        public string PrimaryManager { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Non-nullable date bounds, so an unset bound reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime MinReqStartDate { get; set; }
        public DateTime MinReqEndDate { get; set; }
        public DateTime MaxReqStartDate { get; set; }
        public DateTime MaxReqEndDate { get; set; }
        /// <summary>
        /// Budget and invoice bounds are carried as strings, so nothing in this class parses them
        /// or checks min against max.
        /// </summary>
        public string MinApprovedBudget { get; set; }
        public string MaxApprovedBudget { get; set; }
        public string MinAvailableForInvoice { get; set; }
        public string MaxAvailableForInvoice { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public bool IsMultipleReview { get; set; }
        public int RequisitionTypeID { get; set; }
        public bool IsFromFilter { get; set; }
        public string PendingSOWSignature { get; set; }
        public string ManagerType { get; set; }
    }

    public class ManagerEngagementListResponse : ResponseBase
    {
        private List<SOWManagerEngagementInfo> _sowManagerEngagementInfo;
        private List<SOWEngagementPrimaryManager> _sowEngagementPrimaryManager;
        private List<SOWEngagementServiceProvider> _sowEngagementServiceProvider;
        /// <summary>
        /// Pre-fills all three lists so a new response enumerates as empty; unlike a lazy getter, a
        /// setter given null leaves the property null afterwards.
        /// </summary>
        public ManagerEngagementListResponse()
        {
            _sowManagerEngagementInfo = new List<SOWManagerEngagementInfo>();
            _sowEngagementPrimaryManager = new List<SOWEngagementPrimaryManager>();
            _sowEngagementServiceProvider = new List<SOWEngagementServiceProvider>();
        }
        public List<SOWManagerEngagementInfo> SOWManagerEngagementInfo
        {
            get { return _sowManagerEngagementInfo; }
            set { _sowManagerEngagementInfo = value; }
        }
        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManager
        {
            get { return _sowEngagementPrimaryManager; }
            set { _sowEngagementPrimaryManager = value; }
        }
        public List<SOWEngagementServiceProvider> SOWEngagementServiceProvider
        {
            get { return _sowEngagementServiceProvider; }
            set { _sowEngagementServiceProvider = value; }
        }
        /// <summary>
        /// These four filter fields are not initialized and stay null until assigned.
        /// </summary>
        public FilterWELNEVIKField FilterEngagementName { get; set; }
        public FilterWELNEVIKField FilterStartDate { get; set; }
        public FilterWELNEVIKField FilterEndDate { get; set; }
        public FilterWELNEVIKField FilterApprovedBudget { get; set; }
        /// <summary>
        /// Set independently of the lists, so it can differ from SOWManagerEngagementInfo.Count.
        /// </summary>
        public int RecordCount { get; set; }
    }
    #endregion
}
