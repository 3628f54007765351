using System.Collections.Generic;
using CalbeNex.Utilities;
using Xamarin.Forms;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// One page of submittals plus requisition level settings that shape the actions offered for
    /// each candidate.
    /// </summary>
    public class ManageSubmittalsResponse:ResponseBase
    {
        public List<RequisitionSubmittal> requisitionSubmittals { get; set; }
        public int OrgLevelID { get; set; }
        public bool RequireVendorToAcceptOffer { get; set; }
        public bool PreQualifiedCandidateOnly { get; set; }
        public int RecordCount { get; set; }
        public FilterSupplierBillRate FilterSupplierBillRate { get; set; }
        public bool VendorNeutral { get; set; }
        public string ReqStatusName { get; set; }
    }

    /// <summary>
    /// Context passed to the interview flow, recording the requisition and the screen it was opened
    /// from.
    /// </summary>
    public class ManageSubmittalsInterviewData
    {
        public int ReqID { get; set; }
        public int ReqTypeID { get; set; }
        public int OrgLevelID { get; set; }
        public bool RequireVendorToAcceptOffer { get; set; }
        public bool PreQualifiedCandidateOnly { get; set; }
        public bool IsFromSubmission { get; set; }
        public bool IsFromDetail { get; set; }
        public bool IsFromCompare { get; set; }
        public string ReqStatus { get; set; }
    }
    /// <summary>
    /// Action shown for a submittal, pairing its label with the action type string.
    /// </summary>
    public class ActionTypes
    {
        public string Name { get; set; }
        public string ActionType { get; set; }
    }
    /// <summary>
    /// One submittal row; ImageName raises change notifications so its marker image can change in
    /// place.
    /// </summary>
    public class RequisitionSubmittal : ModelBase
    {
        
        /// <summary>
        /// Gets or sets the req sub identifier.
        /// </summary>
        /// <value>The req sub identifier.</value>
        public int ReqSubID { get; set; }

        /// <summary>
        /// Gets or sets the req cand identifier.
        /// </summary>
        /// <value>The req cand identifier.</value>
        public int ReqCandID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the active submits.
        /// </summary>
        /// <value>The active submits.</value>
        public int ActiveSubmits { get; set; }

        /// <summary>
        /// Gets or sets the agreement.
        /// </summary>
        /// <value>The agreement.</value>
        public string Agreement { get; set; }

        /// <summary>
        /// Gets or sets the interviewed.
        /// </summary>
        /// <value>The interviewed.</value>
        public int Interviewed { get; set; }

        /// <summary>
        /// Gets or sets the name of the req sub status.
        /// </summary>
        /// <value>The name of the req sub status.</value>
        public string ReqSubStatusName { get; set; }

        /// <summary>
        /// Gets or sets the req sub submit date.
        /// </summary>
        /// <value>The req sub submit date.</value>
        public string ReqSubSubmitDate { get; set; }

        /// <summary>
        /// Gets or sets the req sub currency identifier.
        /// </summary>
        /// <value>The req sub currency identifier.</value>
        public string ReqSubCurrencyID { get; set; }
        public bool EnableVendorNeutral { get; set; }
        public int ClientID { get; set; }
        public int CandidateScore { get; set; }
        public string ImageName { get => _imageName; set => SetProperty(ref _imageName, value); }
        /// <summary>
        /// Every row starts with the blue round image until it is set.
        /// </summary>
        private string _imageName = "blue_round.png";
        public bool DisplayCandidateScore { get; set; }
        public CustomizedField SupplierBillRate { get; set; }
        public int ReqSubStatusID { get; set; }

        /// <summary>
        /// String forms of Interviewed and CandidateScore, kept alongside the numbers for display.
        /// </summary>
        public string InterviewedString { get; set; }
        public string CandidateScoreString { get; set; }
        public List<ActionTypes> Actions { get; set; }
        public bool IsHire { get; set; }
        public bool IsOffer { get; set; }
        public string AgreementCaption { get; set; }
    }

    /// <summary>
    /// Caption and visibility for the supplier bill rate column, and whether candidate scores are
    /// displayed.
    /// </summary>
    public class FilterSupplierBillRate
    {
        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public bool DisplayCandidateScore { get; set; }
    }
}
