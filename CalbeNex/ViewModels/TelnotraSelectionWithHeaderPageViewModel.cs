using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// A Dummy ViewModel to navigate to Search result page.
    /// </summary>
    public class TelnotraSelectionWithHeaderPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Has no state; passed as the header page model when navigating.
        /// </summary>
        public TelnotraSelectionWithHeaderPageViewModel() : base()
        {
               
        }

    }
}
