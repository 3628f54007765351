/*
 * The view model for the supplier interview request page; its constructor is empty and adds
 * nothing.
 */
using Xamarin.Forms;
using CalbeNex.Models;


namespace CalbeNex.ViewModels
{
    public class SupplierInterviewRequestPageViewModel : BaseViewModel
    {
        public SupplierInterviewRequestPageViewModel()
        {
        }

       
    }
}
