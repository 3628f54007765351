using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// A TelnotraDropDownEntry under the name that EmergencyInfoPage uses: a tap on it runs
    /// SelectionCommand, which is the drop-down's TappedCommand.
    /// </summary>
    public class CustomPicker : TelnotraDropDownEntry
    {
        public static readonly BindableProperty SelectionCommandProperty = TappedCommandProperty;
    }
}
