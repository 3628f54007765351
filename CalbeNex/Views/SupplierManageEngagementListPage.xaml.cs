/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using CalbeNex.Models;
using CalbeNex.ViewModels;
using System.Runtime.CompilerServices;
using CalbeNex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{    
    public partial class SupplierManageEngagementListPage : ContentPage
    {

        public SupplierManageEngagementListPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
