/*
 * Xamarin.Forms page whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class InterviewRequestPage : ContentPage
    {
        public InterviewRequestPage()
        {
            InitializeComponent();
        }
    }
}
