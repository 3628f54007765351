using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The rounded panel of TelnotraActivityIndicator; a platform renderer draws its rounded
    /// border.
    /// </summary>
    public class TelnotraRoundBorderStackLayout : StackLayout
    {
    }
}
