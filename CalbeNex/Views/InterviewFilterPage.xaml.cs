/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using CalbeNex.Controls;
using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InterviewFilterPage : ContentPage
    {
        public InterviewFilterPage()
        {
            // Builds the XAML-defined controls; named elements are unusable until this runs.
            InitializeComponent();
        }
    }

}
