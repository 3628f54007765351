/*
 * Gives each end-user agreement or disclaimer kind a fixed code, 1 to 3.
 */
namespace CalbeNex.Common.Enums
{
    public enum EndUserLicenseAgreementType
    {
        TelnotraEula = 1,
        GdprEula = 2,
        SmsNotificationDisclaimer = 3
    }
}
