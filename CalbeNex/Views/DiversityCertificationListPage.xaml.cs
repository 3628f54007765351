/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds the XAML-defined layout.
 */
using Xamarin.Forms;
using CalbeNex.ViewModels;
using CalbeNex.Models;
using IdentityModel.OidcClient;
using CalbeNex.CoreServices;
using CalbeNex.Common;
using CalbeNex.Utilities;

namespace CalbeNex.Views
{
    public partial class DiversityCertificationListPage : ContentPage
    {
        public DiversityCertificationListPage()
        {
            // Loads the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
