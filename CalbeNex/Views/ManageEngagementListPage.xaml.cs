/*
 * Xamarin.Forms page code-behind with compiled XAML, whose constructor only loads the markup.
 */
using System.Runtime.CompilerServices;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageEngagementListPage : ContentPage
    {
        public ManageEngagementListPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
