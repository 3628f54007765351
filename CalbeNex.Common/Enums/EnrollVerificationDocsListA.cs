/*
 * Codes List A verification document choices with sparse ids 3, 6, 7 and 8.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollVerificationDocsListA
    {
        PERMANENT_RESIDENT_CARD_I_551 = 3,
        FOREIG_PASSPORT_WI_551_TEMP_MRIV = 6,
        EMPLOYMENT_AUTHORIZATION_CARD_I_766 = 7,
        FOREIGN_PASSPORT_I_94_OR_I_94A = 8
    }
}
