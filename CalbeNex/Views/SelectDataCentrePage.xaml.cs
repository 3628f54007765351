/*
 * Sets up the data-centre selection page, shifting the logo down on phones and applying iOS
 * safe-area padding each time it appears.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    public partial class SelectDataCentrePage
    {
        public SelectDataCentrePage()
        {
            InitializeComponent();

            // Phones get 120 units above the logo; other idioms get none.
            if (Device.Idiom == TargetIdiom.Phone)
                magnetLogo.Margin = new Thickness(0, 120, 0, 10);
            else
                magnetLogo.Margin = new Thickness(0, 0, 0, 10);
        }
        
        protected override void OnAppearing() 
        {
            base.OnAppearing();

            Thickness padding  = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            // Zeroing the bottom inset keeps only top and side safe-area padding.
            padding.Bottom = 0;
            Padding = padding;
        }     
    }
}
