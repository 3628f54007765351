using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The plain entry inside TelnotraEntry and SmartContentPageEntry; a platform renderer draws it
    /// without the native underline, since the surrounding frame is its border.
    /// </summary>
    public class StandardEntry : Entry
    {
    }
}
