using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The label that shows a TelnotraDatePicker's date; callers watch its Text.
    /// </summary>
    public class NewDateLabel : Label
    {
    }
}
