/*
 * Response with misc-document decline reasons as a drop-down and a flag for whether any are
 * available.
 */
namespace CalbeNex.Models
{
    /// <summary>
    /// Response class for misc docs decline reasons controller
    /// </summary>
    public class MiscDocsDeclineReasonsResponse : ResponseBase
    {
        public MiscDocsDeclineReasonsResponse()
        {
            declineReasonsDropDown = new DropDown();
        }

        public bool IsDeclineReasonsAvailable { get; set; }

        /// <summary>
        /// Public, and also wrapped by DeclineReasonsDropDown, so both expose the same object,
        /// which starts as an empty DropDown.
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
