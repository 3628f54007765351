/*
 * Detail view model with no members of its own; the constructor does nothing.
 */
using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    public class MileStoneTrackCodesPageViewModel : BaseDetailViewModel
    {
        public MileStoneTrackCodesPageViewModel()
        {
            
        }
    }
}
