/*
 * Holds a resource's federal, state-of-residence and work-location withholding settings, with IDs
 * and display names, plus audit values and has-state-tax flags. The constructor seeds the status
 * IDs and zeroes the amounts, so those members start with chosen values rather than type defaults;
 * names and audit strings stay null.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class ResourceTaxInfo
    {
        public ResourceTaxInfo()
        {
            // Fixed starting IDs: marital status 8, then filing status 2 and special withholding
            // status 3 for federal, state and work location alike, so all three start with the
            // same filing and special statuses.
            MaritalStatusID = 8;
            FedFilingStatusID = 2;
            FedMultipleJobs = false;
            FedNumberofDependents = 0;
            FedNumberofOtherDependents = 0;
            FedOtherIncome = 0;
            FedDeductions = 0;
            FedExtraWithholding = 0;
            FedSpecialWithholdingTaxStatusID = 3;
            // Both state codes start as empty strings rather than null.
            StateofResidence = "";
            StateFilingStatusID = 2;
            StateWithholdingAllowances = 0;
            StateAdditionalWitholdingAmount = 0;
            StateSpecialWithholdingTaxStatusID = 3;
            WorkLocationState = "";
            WorkLocationFilingStatusID = 2;
            WorkLocationWithholdingAllowances = 0;
            WorkLocationAdditionalWitholdingAmount = 0;
            WorkLocationSpecialWithholdingTaxStatusID = 3;
        }

        public int ResourceTaxInfoID { get; set; }

        public int ResourceID { get; set; }

        public int MaritalStatusID { get; set; }
        public string MaritalStatusName { get; set; }

        public int FedFilingStatusID { get; set; }
        public string FedFilingStatusName { get; set; }

        public bool FedMultipleJobs { get; set; }

        public int FedNumberofDependents { get; set; }

        public int FedNumberofOtherDependents { get; set; }

        public double FedOtherIncome { get; set; }

        public double FedDeductions { get; set; }

        public double FedExtraWithholding { get; set; }

        public int FedSpecialWithholdingTaxStatusID { get; set; }
        public string FedSpecialWithholdingTaxStatusName { get; set; }

        public string StateofResidence { get; set; }

        /// <summary>
        /// The state and work-location IDs and amounts are nullable, unlike the federal ones, so
        /// they can later hold null even though the constructor gives them values.
        /// </summary>
        public int? StateFilingStatusID { get; set; }
        public string StateFilingStatusName { get; set; }

        public double? StateWithholdingAllowances { get; set; }
        public double? StateAdditionalWitholdingAmount { get; set; }

        public int? StateSpecialWithholdingTaxStatusID { get; set; }
        public string StateSpecialWithholdingTaxStatusName { get; set; }

        public string WorkLocationState { get; set; }

        public int? WorkLocationFilingStatusID { get; set; }

        /// <summary>
        /// An int?, while the matching state allowance is a double?, so only the state value can
        /// hold a fraction.
        /// </summary>
        public int? WorkLocationWithholdingAllowances { get; set; }

        public double? WorkLocationAdditionalWitholdingAmount { get; set; }

        public int? WorkLocationSpecialWithholdingTaxStatusID { get; set; }
        public string UpdatedByLogin { get; set; }
        public string ImpersonatedByUser { get; set; }

        public int ZCWUserID { get; set; }
        public bool HasWorkLocationStateTax { get; set; }
        public bool HasStateTax { get; set; }
        public string FedMultipleJobsText { get; set; }
    }
}
