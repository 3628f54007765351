/*
 * Numbers enrollment panels 1 to 15 in declaration order with no gaps; 0, the type's default,
 * names no panel.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollmentPanels
    {
        Message = 1,
        Contact = 2,
        Personal = 3,
        Diversity = 4,
        EmployeeVerification = 5,
        Emergency = 6,
        Tax = 7,
        WorkLocation = 8,
        Payment = 9,
        Background = 10,
        Document = 11,
        BenefitsAcknowledgement = 12,
        PersonalDocuments = 13,
        OfferLetter = 14,
        UniqueIdentification = 15
    }
}
