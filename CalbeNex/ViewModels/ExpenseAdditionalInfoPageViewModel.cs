/*
 * A view model that adds nothing to BaseViewModel; its constructor only runs the base constructor.
 */
using Xamarin.Forms;
using CalbeNex.Utilities;
using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    public class ExpenseAdditionalInfoPageViewModel : BaseViewModel
    {
        public ExpenseAdditionalInfoPageViewModel() : base()
        {
        }
    }
}
