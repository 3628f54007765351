/*
 * Xamarin.Forms page whose code-behind does nothing beyond loading its XAML layout.
 */
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class DocusignListPage : ContentPage
    {
        public DocusignListPage()
        {
            // Creates the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
