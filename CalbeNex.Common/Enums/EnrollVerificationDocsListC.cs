/*
 * Holds the single List C document choice, the social security card, 18.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollVerificationDocsListC
    {
        US_SOCIAL_SECURITY_CARD = 18
    }

}
