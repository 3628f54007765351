/*
 * Returns a requisition's pricing details: dropdown choices for units and overtime, plus
 * customized fields for rate, quantity, expenses, overtime type, submit limit, rate type and
 * lowest submitted bill rate.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetRequisitionPriceForSupplierResponse : ResponseBase
    {
        /// <summary>
        /// Neither dropdown list has an initializer, so each is null until assigned.
        /// </summary>
        public List<DropDownItem> UnitDropDown { get; set; }
        public List<DropDownItem> OvertimeAllowedDropDown { get; set; }
        public CustomizedField TargetRate { get; set; }
        public CustomizedField RequestedQuantity { get; set; }
        public CustomizedField ExpenseAllowed { get; set; }
        public CustomizedField OvertimeTypeID { get; set; }
        public CustomizedField MaxSubmits { get; set; }
        public CustomizedField PaycodeRateTypeID { get; set; }        
        public CustomizedField LowsetBillRateSubmitted { get; set; }
    }
}
