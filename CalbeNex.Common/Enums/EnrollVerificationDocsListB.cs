/*
 * Codes two List B verification document choices, ids 11 and 28.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollVerificationDocsListB
    {
        US_STATE_ISSUED_DRIVER_LICENSE = 11,
        ID_CARD_ISSUED_BY_US_FEDERAL_STATE_LOCAL_GOVERNMENT_AGENCY = 28
    }
}
