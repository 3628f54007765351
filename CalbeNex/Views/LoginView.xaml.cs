/*
 * Content view whose constructor builds its layout from the paired XAML.
 */
namespace CalbeNex.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class TrackCodePage : ContentView
    {
        public TrackCodePage()
        {
            // Must run first so that elements named in the XAML exist.
            InitializeComponent();
        }
    }
}
