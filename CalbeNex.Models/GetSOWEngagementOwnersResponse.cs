/*
 * Returns an engagement's owners. The list is created on first read, so the getter never returns
 * null, even after null is set.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetSOWEngagementOwnersResponse : ResponseBase
    {

        List<EngagementOwner> engagementOwners;

        public List<EngagementOwner> EngagementOwners
        {
            get
            {
                return engagementOwners ?? (engagementOwners = new List<EngagementOwner>());
            }
            set
            {
                engagementOwners = value;
            }
        }
    }
}
