using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The date picker that TelnotraDatePickerWithCaption and TelnotraDatePicker open; a platform
    /// renderer shows only its native dialog.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
    }
}
