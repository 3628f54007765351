using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// Pricing section: rates, quantities, estimates and the options for unit, currency and
    /// overtime pickers.
    /// </summary>
    public class RequisitionPriceResponse : ResponseBase
    {
        /// <summary>
        /// Picker lists start empty so the view can bind before data arrives.
        /// </summary>
        public RequisitionPriceResponse()
        {
            unitDropDown = new List<DropDownItem>();
            currencyDropDown = new List<DropDownItem>();
            overtimeAllowedDropDown = new List<DropDownItem>();
        }

        private List<DropDownItem> unitDropDown;
        private List<DropDownItem> currencyDropDown;
        private List<DropDownItem> overtimeAllowedDropDown;
        public List<DropDownItem> UnitDropDown { get { return unitDropDown; } set { unitDropDown = value; } }
        public List<DropDownItem> CurrencyDropDown { get { return currencyDropDown; } set { currencyDropDown = value; } }
        public List<DropDownItem> OvertimeAllowedDropDown { get { return overtimeAllowedDropDown; } set { overtimeAllowedDropDown = value; } }
        /// <summary>
        /// Gets or sets the req currency identifier.
        /// </summary>
        /// <value>The req currency identifier.</value>
        public CustomizedField ReqCurrencyID { get; set; }
       

        /// <summary>
        /// Gets or sets the target rate.
        /// </summary>
        /// <value>The target rate.</value>
        public CustomizedField TargetRate { get; set; }

        /// <summary>
        /// Gets or sets the maximum rate.
        /// </summary>
        /// <value>The maximum rate.</value>
        public CustomizedField MaxRate { get; set; }

        /// <summary>
        /// Gets or sets the requested quantity.
        /// </summary>
        /// <value>The requested quantity.</value>
        public CustomizedField RequestedQuantity { get; set; }

        /// <summary>
        /// Gets or sets the expense allowed.
        /// </summary>
        /// <value>The expense allowed.</value>
        public CustomizedField ExpenseAllowed { get; set; }

        /// <summary>
        /// Gets or sets the estimated cost.
        /// </summary>
        /// <value>The estimated cost.</value>
        public CustomizedField EstimatedCost { get; set; }

        /// <summary>
        /// Gets or sets the estimated hours.
        /// </summary>
        /// <value>The estimated hours.</value>
        public CustomizedField EstimatedHours { get; set; }

        /// <summary>
        /// Gets or sets the estimated spent.
        /// </summary>
        /// <value>The estimated spent.</value>
        public CustomizedField EstimatedSpent { get; set; }

        /// <summary>
        /// Gets or sets the estimated expence amount.
        /// </summary>
        /// <value>The estimated expence amount.</value>
        public CustomizedField EstimatedExpenceAmount { get; set; }

        /// <summary>
        /// Gets or sets the allowed to exceed maximum bill rate.
        /// </summary>
        /// <value>The allowed to exceed maximum bill rate.</value>
        public CustomizedField AllowedToExceedMaxBillRate { get; set; }

        /// <summary>
        /// Gets or sets the market rate.
        /// </summary>
        /// <value>The market rate.</value>
        public CustomizedField MarketRate { get; set; }

        /// <summary>
        /// Gets or sets the estimated duration.
        /// </summary>
        /// <value>The estimated duration.</value>
        public CustomizedField EstimatedDuration { get; set; }

        /// <summary>
        /// Gets or sets the overtime type identifier.
        /// </summary>
        /// <value>The overtime type identifier.</value>
        public CustomizedField OvertimeTypeID { get; set; }

        /// <summary>
        /// Gets or sets the paycode rate type identifier.
        /// </summary>
        /// <value>The paycode rate type identifier.</value>
        public CustomizedField PaycodeRateTypeID { get; set; }

        /// <summary>
        /// Lowest bill rate among the submissions, shown beside the other rates.
        /// </summary>
        public CustomizedField LowsetBillRateSubmitted { get; set; }


    }

}
