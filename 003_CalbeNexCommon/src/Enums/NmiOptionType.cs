namespace CalbeNex.Common.Enums
{
    public enum NmiOptionType
    {
        Question = 1,
        Password,
        MFAReset
    }
}
