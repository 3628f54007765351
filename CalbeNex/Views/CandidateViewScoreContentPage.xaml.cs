/*
 * Page code-behind that adds no behavior, leaving layout to its XAML.
 */
using CalbeNex.Models;
using CalbeNex.Controls;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using CalbeNex.Common;

namespace CalbeNex.Views
{
    public partial class CandidateViewScoreContentPage : ContentPage
    {
        public CandidateViewScoreContentPage()
        {
            // Must run before any code touches XAML-named elements.
            InitializeComponent();
        }
    }
}
