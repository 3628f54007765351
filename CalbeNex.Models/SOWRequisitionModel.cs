using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the SOWRequisitionModel
    /// </summary>
    public class SOWRequisitionModel
    {
        /// <summary>
        /// Only PriceDropdownList is created here. Every CustomizedField property stays null until
        /// it is assigned, so callers must check each one before reading it.
        /// </summary>
        public SOWRequisitionModel()
        {
            // Starts empty so that a price picker can bind to it even when rate cards are not
            // used.
            PriceDropdownList = new List<SelectListItem>();
        }
        
        /// <summary>
        /// Gets or sets requisition id
        /// </summary>
        public CustomizedField ReqID { get; set; }
        /// <summary>
        /// Gets or sets requisition status id
        /// </summary>
        public CustomizedField ReqStatusID { get; set; }
        /// <summary>
        /// Gets or sets evaluation status of the requisition
        /// </summary>
        public string EvaluationStatus { get; set; } 
        /// <summary>
        /// Gets or sets client name
        /// </summary>
        public CustomizedField ClientName { get; set; }
        /// <summary>
        /// Gets or sets business unit for requisition
        /// </summary>
        public CustomizedField BusinessUnits { get; set; }
        /// <summary>
        /// Gets or sets resource tracking
        /// </summary>
        public CustomizedField ResourceTracking { get; set; } 
        /// <summary>
        /// Gets or sets name of requisition
        /// </summary>
        public CustomizedField ReqName { get; set; } 
        /// <summary>
        /// Gets or sets name of requisition type
        /// </summary>
        public CustomizedField ReqTypeName { get; set; }
        /// <summary>
        /// Gets or sets service provider name
        /// </summary>
        public string ServiceProviderName { get; set; }
        /// <summary>
        /// Gets or sets job category name for requisition
        /// </summary>
        public CustomizedField JobCatName { get; set; } 
        /// <summary>
        /// Gets or sets location of project
        /// </summary>
        public string LocationOfProject { get; set; }
        /// <summary>
        /// Gets or sets an estimated start date
        /// </summary>
        public CustomizedField EstimatedStartDate { get; set; }
        /// <summary>
        /// Gets or sets an estimated end date
        /// </summary>
        public CustomizedField EstimatedEndDate { get; set; }
        /// <summary>
        /// Gets or sets an estimated cost
        /// </summary>
        public CustomizedField EstimatedCost { get; set; }
        /// <summary>
        /// Gets or sets requisition type description
        /// </summary>
        public string RequisitionTypeDesc { get; set; }
        /// <summary>
        /// Gets pricelist name
        /// </summary>
        public string PriceListName { get; set; } 
        /// <summary>
        /// Gets or sets requisition infomation
        /// </summary>
        public CustomizedField RequisitionInformation { get; set; }
        /// <summary>
        /// Gets or sets project budget name
        /// </summary>
        public string ProjectBudgetName { get; set; }
        /// <summary>
        /// Gets or sets ProjectBudgetID
        /// </summary>
        public int? ProjectBudgetID { get; set; }
        /// <summary>
        /// Gets or sets whether or not to show ManagedProject
        /// </summary>        
        public bool ShowManagedProject { get; set; }
        /// <summary>
        /// Gets or sets whether or not show managed project as link
        /// </summary>
        public bool ShowManagedProjectAsLink { get; set; }
        /// <summary>
        /// Gets or sets requisition Clients contact name
        /// </summary>
        public CustomizedField VelvanixContactName { get; set; }

        /// <summary>
        /// Gets or sets SOWUseRateCards
        /// </summary>
        public bool SOWUseRateCards { get; set; }

        ///<summary>
        ///gets or sets Drop Down List
        ///</summary>
        public List<SelectListItem> PriceDropdownList { get; set; }

        /// <summary>
        /// Gets or sets requisition typeid
        /// </summary>
        public Nullable<int> RequisitionTypeID { get; set; }

        /// <summary>
        /// Gets expense cap
        /// </summary>
        public CustomizedField ExpenseCap { get; set; }

    }
}
