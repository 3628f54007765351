/*
 * Adds nothing to its base view model; the constructor is empty.
 */
using Xamarin.Forms;


namespace CalbeNex.ViewModels
{
    public class MultipleSelectionFilterPageViewModel : BaseViewModel
    {
        public MultipleSelectionFilterPageViewModel()
        {
        }
    }
}
