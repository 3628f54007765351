using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// A Dummy ViewModel to navigate to header page with search and back button only.
    /// </summary>
    public class TelnotraSelectionPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Has no state; used only as a navigation target.
        /// </summary>
        public TelnotraSelectionPageViewModel() : base()
        {
             
        }

    }
}
