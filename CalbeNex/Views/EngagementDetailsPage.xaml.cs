/*
 * Code-behind for a Xamarin.Forms content page whose constructor builds its layout from XAML
 * markup.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.Views
{
    public partial class EngagementDetailsPage : ContentPage
    {
        public EngagementDetailsPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
