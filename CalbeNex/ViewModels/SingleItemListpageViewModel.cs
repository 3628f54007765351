/*
 * List view model with only a parameterless constructor; all its behaviour comes from
 * BaseListViewModel.
 */
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class SingleItemListpageViewModel : BaseListViewModel
    {
        #region constructor

        /// <summary>
        /// default coonstructur 
        /// </summary>

        public SingleItemListpageViewModel() : base()
        {           
        }
        #endregion
    }
}
