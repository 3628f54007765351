/*
 * Empty base view model for filter pages that adds nothing to BaseViewModel.
 */
using Newtonsoft.Json;
using CalbeNex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class BaseFilterViewModel : BaseViewModel
    {
        #region Constructor

        public BaseFilterViewModel() : base()
        {
        }

        #endregion Constructor
    }
}
