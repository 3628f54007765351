using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    ///  Selected Status of view regeion
    /// </summary>
    public class SelectStatusPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Has no state of its own; used only as a navigation target.
        /// </summary>
        public SelectStatusPageViewModel()
        {         
        }

    }
}
