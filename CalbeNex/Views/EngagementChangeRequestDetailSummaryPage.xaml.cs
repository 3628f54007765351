/*
 * Code-behind for a Xamarin.Forms content view whose constructor just loads its XAML layout; the
 * class carries the RequireValidation attribute.
 */
using CalbeNex.Common;
using CalbeNex.Common.Validators;
using CalbeNex.Controls;
using CalbeNex.Models.Authentication;
using CalbeNex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [RequireValidation]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementChangeRequestDetailSummaryPage : ContentView
    
    {
		#region Public Properties

		#endregion

		#region Public Members
		public EngagementChangeRequestDetailSummaryPage()
        {
            // Builds the controls declared in the XAML, which XamlCompilation compiles ahead of
            // time instead of parsing at run time.
            InitializeComponent();
        }
        #endregion
    }
}
