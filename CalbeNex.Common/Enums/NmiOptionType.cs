namespace CalbeNex.Common.Enums
{
    public enum NmiOptionType
    {
        // The security page opens its question tab with the literal 55.
        Question = 55,
        Password,
        MFAReset
    }
}
