/*
 * Empty view model that only derives from BaseViewModel and adds no behaviour.
 */
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class ManagedProjectPageViewModel : BaseViewModel
    {
        public ManagedProjectPageViewModel()
        {

        }
    }
}
