/*
 * Defines a request for one client's rejection reasons and a response that carries them as a
 * dropdown.
 */
namespace CalbeNex.Models
{
    public class TimesheetDeclineReasonRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
    public class TimesheetDeclineReasonResponse : ResponseBase
    {
        /// <summary>
        /// The public field and the property share this storage, so a write through either one
        /// changes both. The constructor sets it to an empty DropDown.
        /// </summary>
        public DropDown rejectionReasonDropDown;
        public TimesheetDeclineReasonResponse()
        {
            rejectionReasonDropDown = new DropDown();
        }

        public DropDown RejectionReasonDropDown
        {
            get
            {
                return rejectionReasonDropDown;
            }
            set
            {
                rejectionReasonDropDown = value;
            }
        }
    }
}
