/*
 * Declares an invoice edit view model that adds nothing to BaseDetailViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class ViewInvoiceEditPageViewModel : BaseDetailViewModel
    {
        public ViewInvoiceEditPageViewModel()
        {
            
        }
    }
}
