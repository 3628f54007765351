/*
 * Codes multifactor channels; None is 0, the type's default value.
 */
namespace CalbeNex.Common.Enums
{
    public enum MFAChannels
    {
        None = 0,
        Email = 1,
        SMS = 2,
        Voice = 3,
        TOTP = 4,
        Guardian = 5,
        Recovery = 6
    }
}
