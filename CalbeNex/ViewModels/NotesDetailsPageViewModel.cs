/*
 * Declares no members beyond a parameterless constructor; it carries only BaseViewModel's
 * behavior.
 */
namespace CalbeNex.ViewModels
{
    public class NotesDetailsPageViewModel : BaseViewModel
    {
        public NotesDetailsPageViewModel()
        {
        }
    }
}
