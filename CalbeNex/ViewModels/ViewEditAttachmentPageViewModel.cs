/*
 * Empty view model; all of its behaviour comes from BaseViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class ViewEditAttachmentPageViewModel : BaseViewModel
    {
        public ViewEditAttachmentPageViewModel()
        {
        }
    }
}
