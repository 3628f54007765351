/*
 * Holds a resource's health insurance answers for benefits acknowledgement: interest or waiver,
 * the source type, the texts shown beside each choice, and flags that lock the top or bottom
 * section. Nothing in this class stops InterestHealthInsurance and WaiveHealthInsurance both being
 * true.
 */
namespace CalbeNex.Models
{
    public class ResourceBenefitsInfo
    {
        public int ResourceInsuranceID { get; set; }
        public int ResourceID { get; set; }
        public bool InterestHealthInsurance { get; set; }
        public bool WaiveHealthInsurance { get; set; }
        /// <summary>
        /// A plain int, so no source chosen reads zero.
        /// </summary>
        public int HealthInsuranceSourceTypeID { get; set; }
        public bool IsBAUpperSectionDisable { get; set; }
        public bool IsBABottomSectionDisable { get; set; }
        public string InterestHealthInsuranceText { get; set; }
        public string WaiveHealthInsuranceText { get; set; }
    }
}
