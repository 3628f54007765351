/*
 * Screen modes numbered implicitly from 0, so an unset mode reads as View.
 */
namespace CalbeNex.Common.Enums
{
    public enum OperationMode
    {
        View,
        Edit,
        Add,
        Insert,
        Update,
        Editable
    }
}
