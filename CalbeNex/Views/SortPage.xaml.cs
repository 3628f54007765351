/*
 * Xamarin.Forms page whose code-behind only loads its XAML-defined layout.
 */
using Xamarin.Forms;

using CalbeNex.Common;
using CalbeNex.Services;
using CalbeNex.Controls;
using CalbeNex.ViewModels;


namespace CalbeNex.Views
{
    public partial class SortPage : ContentPage
    {
        public SortPage()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
