using Xamarin.Forms;

namespace CalbeNex.Views
{
    /// <summary>
    /// Base of the pages that take their layout from a control template (ResDocSignPage).
    /// </summary>
    public class BaseTemplatedContentPage : ContentPage
    {
    }
}
