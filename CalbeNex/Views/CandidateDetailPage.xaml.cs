/*
 * Xamarin.Forms page whose constructor does nothing beyond building its XAML-declared layout.
 */
using Xamarin.Forms;

using CalbeNex.ViewModels;
using CalbeNex.Controls;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
    public partial class CandidateDetailPage : ContentPage
    {
        public CandidateDetailPage()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
