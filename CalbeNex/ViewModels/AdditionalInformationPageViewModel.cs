/*
 * Empty view model for the additional information page.
 */
namespace CalbeNex.ViewModels
{
    public class AdditionalInformationPageViewModel : BaseViewModel
    {
        public AdditionalInformationPageViewModel()
        {
        }
    }
}
