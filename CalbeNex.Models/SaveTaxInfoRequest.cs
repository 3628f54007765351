/*
 * Sends tax and work-location verification data with the enrollment IDs; the constructor creates
 * both, so neither starts null.
 */
namespace CalbeNex.Models
{
    public class SaveTaxInfoRequest : EnrollmentBase
    {
        public TaxInfo TaxInfo { get; set; }

        public WorkLocationVerificationInfo WorkLocationVerificationInfo { get; set; }

        public SaveTaxInfoRequest()
        {
            TaxInfo = new TaxInfo();
            WorkLocationVerificationInfo = new WorkLocationVerificationInfo();
        }
    }
}
