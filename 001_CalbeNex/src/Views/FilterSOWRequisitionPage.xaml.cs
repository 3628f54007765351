namespace CalbeNex.Views
{
    using Matcha.BackgroundService;
    using CalbeNex.Sync;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using CalbeNex.Common;
    using CalbeNex.CoreServices;
    using CalbeNex.Models;
    using CalbeNex.Models.Search;
    using static CalbeNex.CoreServices.EnumMaster;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/Requisition/SOW/FilterSOWRequisitionPage.xaml")]
    public partial class FilterSOWRequisitionPage : ContentPage
    {
        public FilterSOWRequisitionPage()
        {
            // Builds the page from its compiled XAML; any element named in that XAML stays null
            // until this call returns.
            InitializeComponent();
        }
    }
}
