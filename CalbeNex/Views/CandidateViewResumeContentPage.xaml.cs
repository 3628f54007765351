/*
 * Page code-behind whose layout comes entirely from its XAML markup.
 */
using CalbeNex.Models;
using CalbeNex.Controls;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using CalbeNex.Common;

namespace CalbeNex.Views
{
    public partial class CandidateViewResumeContentPage : ContentPage
    {
        public CandidateViewResumeContentPage()
        {
            // Loads that markup; XAML-named elements stay unset until this call.
            InitializeComponent();
        }
    }
}
