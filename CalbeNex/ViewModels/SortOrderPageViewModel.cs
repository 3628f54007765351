using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Sort order that having the Options of sorting list old to new
    /// </summary>
    public class SortOrderPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Has no state of its own; used only as a navigation target.
        /// </summary>
        public SortOrderPageViewModel()
        {         
        }
    }

}
