/*
 * Numbers enrollment progress sections 1 to 12 in order; values differ from EnrollmentPanels,
 * where Tax is 7 but TAXINFO here is 6.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollmentStepsProgressSections
    {
        WELCOME = 1,
        CONTACTINFO = 2,
        PERSONALINFO = 3,
        EMPLOYEEINFO = 4,
        EMERGENCYINFO = 5,
        TAXINFO = 6,
        PAYMENTINFO = 7,
        BACKGROUNDINFO = 8,
        SIGNDOCS = 9,
        BENEFITSACKNOWLEDGEMENT = 10,
        PERSONALDOCUMENTS = 11,
        OFFERLETTER = 12
    }
}
