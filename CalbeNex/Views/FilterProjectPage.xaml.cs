/*
 * Xamarin.Forms page whose layout comes entirely from its compiled XAML; the code-behind only
 * loads that markup.
 */
using System.ComponentModel;
using CalbeNex.CoreServices;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile )]
    [DesignTimeVisible(true)]
    public partial class FilterProjectPage : ContentPage
    {
        public FilterProjectPage()
        {
            // Builds the XAML-declared controls; named elements stay unset until this call.
            InitializeComponent();
        }
    }
}
