using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectDocumentListPage : ContentPage
    {
        /// <summary>
        /// Page has no code-behind logic; the XAML bindings supply items and paging.
        /// </summary>
        public ProjectDocumentListPage()
        {
            // Must run first so named XAML elements like ProjectDocList exist.
            InitializeComponent();
        }
    }
}
