/*
 * Request naming an action type and a contact for a list of engagements.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ApproveOrDeclineSOWEngagementRequest : RequestBase
    {
        public int ActionTypeID { get; set; }
        public List<ApproveOrDeclineSOWEngagement> SOWEngagements { get { return sowEngagements; } set { sowEngagements = value; } }
        public int ContactID { get; set; }
        /// <summary>
        /// Starts empty, so Add works on a new request; the setter can still assign null.
        /// </summary>
        List<ApproveOrDeclineSOWEngagement> sowEngagements = new List<ApproveOrDeclineSOWEngagement>();
    }
}
