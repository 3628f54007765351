/*
 * Special withholding tax statuses, question scoring categories and one visa code.
 */
namespace CalbeNex.Common.Enums
{
    public enum SpecialWithHoldingTaxStatus
    {
        Exempt = 1,
        Non_resident_Alien_NRA = 2,
        None = 3,
    }

    public enum QuestionType
    {
        Quality = 1,
        Timeliness = 2,
        Selection = 3,
        TotalScore = 4,
    }

    /// <summary>
    /// Only the OTHER visa code, 20, is defined.
    /// </summary>
    public enum VISA_TYPE
    {
        OTHER = 20,
    }
}
