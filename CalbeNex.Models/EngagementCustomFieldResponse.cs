/*
 * Returns an engagement's custom fields. The backing list has no initialiser, so it stays null
 * until it is set.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class EngagementCustomFieldResponse : ResponseBase
    {
        private List<UserDefinedFields> customFields;

        public List<UserDefinedFields> SOWEngagementCustomFields
        {
            get
            {
                return customFields;
            }
            set
            {
                customFields = value;
            }
        }
    }
}
