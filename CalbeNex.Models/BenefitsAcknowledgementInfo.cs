/*
 * Carries the benefits acknowledgement data for one enrollment: the resource's insurance answers,
 * the insurance source types to choose from, and the acknowledgement document's name and path.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class BenefitsAcknowledgementInfo
    {
        /// <summary>
        /// Creates the nested object and list up front, so callers can read or add to them without
        /// a null check.
        /// </summary>
        public BenefitsAcknowledgementInfo()
        {
            ResourceBenefitsInfo = new ResourceBenefitsInfo();
            HealthInsuranceSourceTypeInfo = new List<HealthInsuranceSourceTypeInfo>();

        }
        public int EnrollmentStatusID { get; set; }
        public ResourceBenefitsInfo ResourceBenefitsInfo { get; set; }
        public List<HealthInsuranceSourceTypeInfo> HealthInsuranceSourceTypeInfo { get; set; }
        public string BADocumentName { get; set; }
        public string BADocumentPath { get; set; }
    }
}
