/*
 * Returns engagements awaiting approval, together with primary-manager and service-provider lists,
 * four filter field settings and a RecordCount. The constructor starts the three lists empty; the
 * four FilterWELNEVIKField properties get no initial value.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class FilterSOWEngagementForApprovalResponse : ResponseBase
    {
        List<SOWEngagementInfo> sowEngagementInfo;
        List<SOWEngagementPrimaryManager> sowEngagementPrimaryManager;
        List<SOWEngagementServiceProvider> sowEngagementServiceProvider;
        /// <summary>
        /// Because the lists start empty, callers can add to them or count them without a null
        /// check. The setters still accept null, which brings the null case back.
        /// </summary>
        public FilterSOWEngagementForApprovalResponse()
        {
            sowEngagementInfo = new List<SOWEngagementInfo>();
            sowEngagementPrimaryManager = new List<SOWEngagementPrimaryManager>();
            sowEngagementServiceProvider = new List<SOWEngagementServiceProvider>();
        }

        public List<SOWEngagementInfo> SOWEngagementInfo
        {
            get
            {
               return sowEngagementInfo;
            }
            set
            {
                sowEngagementInfo = value;
            }
        }

        public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManager
        {
            get
            {
                return sowEngagementPrimaryManager;
            }
            set
            {
                sowEngagementPrimaryManager = value;
            }
        }

        public List<SOWEngagementServiceProvider> SOWEngagementServiceProvider
        {
            get
            {
                return sowEngagementServiceProvider;
            }
            set
            {
                sowEngagementServiceProvider = value;
            }
        }

        /// <summary>
        /// The FilterWELNEVIKField members have no initialiser and stay null unless the payload or
        /// caller sets them.
        /// </summary>
        public FilterWELNEVIKField FilterEngagementName { get; set; }

        public FilterWELNEVIKField FilterStartDate { get; set; }

        public FilterWELNEVIKField FilterEndDate { get; set; }

        public FilterWELNEVIKField FilterApprovedBudget { get; set; }
        
        /// <summary>
        /// Set on its own; nothing here ties it to the length of SOWEngagementInfo.
        /// </summary>
        public int RecordCount { get; set; }

    }
}
