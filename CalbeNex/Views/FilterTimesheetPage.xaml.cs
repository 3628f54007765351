/*
 * Xamarin.Forms page whose content is defined entirely by its XAML markup.
 */
using CalbeNex.Controls;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class FilterTimesheetPage : ContentPage
    {
        public FilterTimesheetPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
     }
}
