using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using CalbeNex.Models.UIModels;
using CalbeNex.Utilities.Helpers;
using Xamarin.CommunityToolkit.Extensions;
using CalbeNex.Models.Responses.Adjustment;
using CalbeNex.Models.Helpers;
using CalbeNex.Views.Layouts;

namespace CalbeNex.Views
{
    public partial class AdjustmentDetailsPage
    {
        /// <summary>
        /// Base type is ContentView, set by the XAML root element.
        /// </summary>
        public AdjustmentDetailsPage()
        {
            // Must run before any element declared in the XAML is used.
            InitializeComponent();
        }
    }
}
