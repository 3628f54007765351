/*
 * Models for misc-document approval. MiscDocumentInfo is one listed document, MiscDoc is one
 * approve or decline decision sent back, and ApproveOrDeclineMiscDocResponse splits the results
 * into succeeded and failed entries. MiscDocumentInfo keeps raw and text forms side by side, such
 * as PayAmount and PayAmountForExport or CreateDt and CreateDtString. Its two UI-state properties
 * go through SetProperty from ModelBase. Constructors create the lists, so they start empty rather
 * than null.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class MiscDocumentInfo : ModelBase
    {
        public MiscDocumentInfo()
        {
            ItemNamesList = new List<string>();
        }

        public int MiscDocID { get; set; }

        public string Solution { get; set; }

        public string MemberName { get; set; }

        public string ProjName { get; set; }

        public DateTime ProjStartDate { get; set; }

        /// <summary>
        /// Text form of PayAmount for export, and nothing here keeps the two in step, which holds
        /// for BillAmountForExport too.
        /// </summary>
        public string PayAmountForExport { get; set; }

        public decimal PayAmount { get; set; }

        public string BillAmountForExport { get; set; }

        public decimal BillAmount { get; set; }

        public DateTime CreateDt { get; set; }

        public string MiscDocStatusType { get; set; }

        public int ResourceID { get; set; }

        public string ResourceCode { get; set; }

        public int VendorID { get; set; }

        public string PayCurrencyCode { get; set; }

        public string CurrencyCode { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string ClientName { get; set; }

        public string ClassName { get; set; }

        public string ProjectVersion { get; set; }

        public int ProjID { get; set; }

        public string CreateDtString { get; set; }

        public string ProjStartDateString { get; set; }

        public string ItemName { get; set; }

        public int MiscDocStatusID { get; set; }

        /// <summary>
        /// Starts empty from the constructor and is kept apart from the single ItemName value.
        /// </summary>
        public List<string> ItemNamesList { get; set; }

        public bool IsApproveDeclineCheckboxEnable { get; set; }

        public bool IsApprover { get; set; }

        public int? EngagementID { get; set; }


        public string PayCurrencyString { get; set; }

        /// <summary>
        /// Backing field that is written only through SetProperty in the setter below.
        /// </summary>
        private ApprovalActionType _selectedImageSource;
        public ApprovalActionType SelectedImageSource
        {
            get
            {
                return _selectedImageSource;
            }
            set
            {
                // Goes through SetProperty rather than a plain assignment, unlike the
                // auto-properties above, so ModelBase handles the change.
                SetProperty(ref _selectedImageSource, value);
            }
        }

        private bool _isShowApproveDeclineDecesionSection;
        public bool IsShowApproveDeclineDecesionSection
        {
            get
            {
                return _isShowApproveDeclineDecesionSection;
            }
            set
            {
                // Same SetProperty path as SelectedImageSource, for the approve/decline section
                // flag.
                SetProperty(ref _isShowApproveDeclineDecesionSection, value);
            }
        }

        public bool IsServiceProvider { get; set; }
    }

    public class ApproveOrDeclineMiscDocResponse : ResponseBase
    {
        public ApproveOrDeclineMiscDocResponse()
        {
            successMiscDoc = new List<SuccessFailMiscDoc>();
            failedMiscDoc = new List<SuccessFailMiscDoc>();
        }

        /// <summary>
        /// Succeeded IDs come as one string beside the SuccessMiscDoc list.
        /// </summary>
        public string SuccessIDs { get; set; }

        private List<SuccessFailMiscDoc> successMiscDoc;

        public List<SuccessFailMiscDoc> SuccessMiscDoc
        {
            get { return successMiscDoc; }
            set { successMiscDoc = value; }
        }

        private List<SuccessFailMiscDoc> failedMiscDoc;

        public List<SuccessFailMiscDoc> FailedMiscDoc
        {
            get { return failedMiscDoc; }
            set { failedMiscDoc = value; }
        }
    }

    public class SuccessFailMiscDoc
    {
        /// <summary>
        /// Text here, while MiscDoc and MiscDocumentInfo use int, so results must be converted to
        /// match them up.
        /// </summary>
        public string MiscDocID { get; set; }

        public string ErrorMessage { get; set; }       
    }

    public class MiscDoc
    {
        public int MiscDocID { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Plain int, so it is zero when no reason is set, unlike the nullable ReasonsID on manager
        /// rebates.
        /// </summary>
        public int RejectionReasonID { get; set; }

        public string Title { get; set; }

        public ApprovalActionType SelectedActionType { get; set; }
    }
}
