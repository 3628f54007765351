/*
 * Codes residency choices as 4 to 7; the default value 0 has no name.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollResidencyType
    {
        A_CITIZEN_OF_UNITED_STAT = 4,
        NON_CITIZEN_NATIONAL = 5,
        LAWFULL_PERMENANT_RESIDENT = 6,
        ALIEN_ATHUORISED_TO_WORK = 7
    }
}
