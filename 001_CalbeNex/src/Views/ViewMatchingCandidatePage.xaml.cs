using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ViewModels;
using CalbeNex.Common;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMatchingCandidatePage : ContentPage
    {
        /// <summary>
        /// Code-behind only loads the XAML; the binding context must be set by the caller.
        /// </summary>
        public ViewMatchingCandidatePage()
        {
            // Builds the compiled XAML tree; named elements such as listpage are null before this.
            InitializeComponent();
        }
    }
}
