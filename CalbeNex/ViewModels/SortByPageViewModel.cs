using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    ///<summary>To sort the page view by passing parameters
    ///</summary>
    public class SortByPageViewModel : BaseViewModel
    {


        /// <summary>
        /// Has no state of its own; used only as a navigation target.
        /// </summary>
        public SortByPageViewModel()
        {           
        }
    }
}
