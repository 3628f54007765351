/*
 * Request that applies one approve or decline action to a batch of misc documents for a client.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ApproveOrDeclineMiscDocRequest : RequestBase
    {
        public int ActionTypeID { get; set; }

        /// <summary>
        /// Starts empty so callers can add documents at once, though the setter can replace it,
        /// even with null.
        /// </summary>
        private List<MiscDoc> miscDocList = new List<MiscDoc>();

        public List<MiscDoc> MiscDocList
        {
            get
            {
                return miscDocList;
            }
            set
            {
                miscDocList = value;
            }
        }

        public int ClientID { get; set; }

        public bool IsDeclineReasonsAvailable { get; set; }
    }
}
