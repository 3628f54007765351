/*
 * Pairs a request scoped to a client with a response that carries that client's business units.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class BusinessUnitRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
    public class BusinessUnitResponse : ResponseBase
    {
        List<BusinessUnit> _businessUnit;
        public List<BusinessUnit> BusinessUnits
        {
            get
            {
                // The list is created lazily, so the getter never returns null, even right after
                // null has been assigned.
                return _businessUnit ?? (_businessUnit = new List<BusinessUnit>());
            }
            set
            {
                _businessUnit = value;
            }
        }
    }
}
