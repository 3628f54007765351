/*
 * Response holding rebate decline reasons as a drop-down, with a flag for whether any are
 * available.
 */
namespace CalbeNex.Models
{
    public class DeclineReasonsManagerRebatesResponse : ResponseBase
    {
        public DeclineReasonsManagerRebatesResponse()
        {
            declineReasonsDropDown = new DropDown();
        }

        public bool IsDeclineReasonsAvailable { get; set; }

        /// <summary>
        /// Backs DeclineReasonsDropDown and is public, so both reach the same object, which starts
        /// as an empty DropDown.
        /// </summary>
        public DropDown declineReasonsDropDown;

        public DropDown DeclineReasonsDropDown
        {
            get
            {
                return declineReasonsDropDown;
            }
            set
            {
                declineReasonsDropDown = value;
            }
        }
    }
}
