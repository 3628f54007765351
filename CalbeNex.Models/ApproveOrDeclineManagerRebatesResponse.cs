using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Class to get the attributes of approving or declining of manager rebates
    /// </summary>
    public class ApproveOrDeclineManagerRebatesResponse : ResponseBase
    {
        /// <summary>
        /// Both lists created so either can be read without a null check.
        /// </summary>
        public ApproveOrDeclineManagerRebatesResponse()
        {
            SuccessRebates = new List<SuccessFailRebate>();
            FailedRebates = new List<SuccessFailRebate>();
        }

        /// <summary>
        /// Gets or sets the success IDs
        /// </summary>
        public string SuccessIDs { get; set; }

        /// <summary>
        /// Gets or sets the success rebates
        /// </summary>
        public List<SuccessFailRebate> SuccessRebates { get; set; }

        /// <summary>
        /// Gets or sets the failed rebates
        /// </summary>
        public List<SuccessFailRebate> FailedRebates { get; set; }
    }

    /// <summary>
    /// One rebate's result; the ID is a string here though the request uses int.
    /// </summary>
    public class SuccessFailRebate
    {
        /// <summary>
        /// Gets or sets the rebate ID
        /// </summary>
        public string RebateID { get; set; }

        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
