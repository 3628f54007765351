/*
 * Code-behind for a XAML-defined ContentView whose markup is compiled at build time; it adds no
 * behaviour beyond loading that markup when the view is constructed.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

using CalbeNex.Utilities;
using CalbeNex.Common;
using CalbeNex.Utilities.Extensions;

using CalbeNex.Models;

using Common = CalbeNex.Views.Common;
using ContentViews = CalbeNex.ContentViews;
using System.Runtime.CompilerServices;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionStepsPage : ContentView
    {
        public RequisitionStepsPage()
        {
            // Builds the view's visual tree from the XAML markup; any named elements declared
            // there are only set after this call returns.
            InitializeComponent();
        }
    }
}
