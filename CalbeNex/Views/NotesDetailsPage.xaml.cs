/*
 * A Xamarin.Forms page whose code only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.CoreServices;
using CalbeNex.ViewModels;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesDetailsPage : ContentPage
    {
        public NotesDetailsPage()
        {
            // Builds the XAML-declared elements; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
