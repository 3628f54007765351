/*
 * Whether a form is only saved or also submitted, coded 1 and 2.
 */
namespace CalbeNex.Common.Enums
{
    public enum SaveSubmitAction
    {
        Save=1,
        Submit=2
    }
}
