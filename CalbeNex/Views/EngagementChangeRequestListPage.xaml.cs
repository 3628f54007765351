/*
 * A ContentView, not a Page, so it is hosted inside another page; all its content comes from its
 * compiled XAML.
 */
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.ViewModels;
using CalbeNex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementChangeRequestListPage : ContentView
    {
        #region constructor
        public EngagementChangeRequestListPage()
        {
            // Loads the XAML-defined children; named elements are null until this runs.
            InitializeComponent();
        }
        #endregion
    }
}
