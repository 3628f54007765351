/*
 * View model for the authenticator-app setup page; its only work is pulling the layout's top
 * margin up by 40 on tablets.
 */
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class MFAAppSetupPageViewModel : BaseViewModel
    {
        public MFAAppSetupPageViewModel()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                TabletBaseStackLayoutContainerMargin = new Thickness(0, -40, 0, 0);
            }
        }
    }
}
