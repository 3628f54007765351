/*
 * Holds one page of submissions plus the withdraw-reason dropdown items and a record count. The
 * constructor starts both lists empty, but the setters accept null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class RequisitionSubmissionsForSupplierResponse : ResponseBase
    {
        private List<RequisitionSubmission> requisitionSubmissions;
        private List<DropDownItem> subWithdrawReasonDropDown;

        /// <summary>
        /// The lists are created here so that a response built in code carries empty lists rather
        /// than null.
        /// </summary>
        public RequisitionSubmissionsForSupplierResponse()
        {
            requisitionSubmissions = new List<RequisitionSubmission>();
            subWithdrawReasonDropDown = new List<DropDownItem>();
        }

        [DataMember]
        public List<RequisitionSubmission> RequisitionSubmissions
        {
            get
            {
                return requisitionSubmissions;
            }
            set
            {
                requisitionSubmissions = value;
            }
        }

        [DataMember]
        public List<DropDownItem> SubWithdrawReasonDropDown
        {
            get
            {
                return subWithdrawReasonDropDown;
            }
            set
            {
                subWithdrawReasonDropDown = value;
            }
        }

        /// <summary>
        /// RecordCount is set on its own and need not equal RequisitionSubmissions.Count; for
        /// example, a page of 10 can come with a count of 42.
        /// </summary>
        [DataMember]
        public int RecordCount { get; set; }
    }
}
