/*
 * Reports a batch approval result as two lists: engagements whose action succeeded and engagements
 * whose action failed.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ApproveOrDeclineSOWEngagementResponse : ResponseBase
    {
        List<SuccessFailSOWEngagement> successSOWEngagements;
        List<SuccessFailSOWEngagement> failedSOWEngagements;
        /// <summary>
        /// Both lists start empty, so callers can add to them or count them without a null check.
        /// The setters below still accept null, which would undo this.
        /// </summary>
        public  ApproveOrDeclineSOWEngagementResponse()
        {
            failedSOWEngagements = new List<SuccessFailSOWEngagement>();
            successSOWEngagements = new List<SuccessFailSOWEngagement>();
        }

        public List<SuccessFailSOWEngagement> SuccessSOWEngagement
        {
            get
            {
                return successSOWEngagements;
            }
            set
            {
                successSOWEngagements = value;
            }
        }
        public List<SuccessFailSOWEngagement> FailedSOWEngagement
        {
            get
            {
                return failedSOWEngagements;
            }
            set
            {
                failedSOWEngagements = value;
            }
        }
    }
}
