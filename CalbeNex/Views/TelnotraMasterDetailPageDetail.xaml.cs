using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    /// <summary>
    /// The dashboard (detail of MainPage): one tile per module of TelnotraMasterDetailPageDetailViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelnotraMasterDetailPageDetail : ContentPage
    {
        public TelnotraMasterDetailPageDetail()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The tile pop-up's margins follow the orientation on tablets.
            (BindingContext as TelnotraMasterDetailPageDetailViewModel)?.DashboardSizeChangeCommand?.Execute(null);
        }
    }
}
