/*
 * Flat record for one candidate submission to a requisition, mixing submission state, rates,
 * requisition details, candidate, manager and vendor contact data, scoring values and display
 * flags, with no behavior of its own. SubmitCandidateToRequisitionResponse returns one, and
 * SubmitCandidateToRequisitionWithMaxMarkupRequest sends one. Nullable value members can be
 * absent, while non-nullable ones fall back to zero, false or DateTime.MinValue when unset.
 * Several members overlap, such as Notes and SubmissionNotes or FirstName and CandFirstName, and
 * nothing here keeps those pairs in step. Every property is a DataMember under its exact name, so
 * renaming one changes the serialized contract.
 */
using System;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class ReqSubmissionCustom
    {
        /// <summary>
        /// ReqSubID, ReqDistID, ReqID and ReqCandID are plain ints, so an unset one reads as 0
        /// rather than as absent.
        /// </summary>
        [DataMember]
        public int ReqSubID { get; set; }

        [DataMember]
        public int ReqDistID { get; set; }

        [DataMember]
        public int ReqID { get; set; }

        [DataMember]
        public int ReqCandID { get; set; }

        [DataMember]
        public int VendorID { get; set; }

        [DataMember]
        public int ReqSubStatusID { get; set; }

        /// <summary>
        /// ReqSubRate is nullable, unlike ReqSubClientRate and Bill_Rate, so a missing rate stays
        /// null instead of becoming 0.
        /// </summary>
        [DataMember]
        public decimal? ReqSubRate { get; set; }

        /// <summary>
        /// This is a short?, so copying it into an int widens implicitly, but assigning an int to
        /// it needs an explicit cast.
        /// </summary>
        [DataMember]
        public short? PaycodeRateTypeID { get; set; }

        /// <summary>
        /// ReqSubSubmitDate is non-nullable, so an unset value reads as DateTime.MinValue, while
        /// the hired and declined dates are nullable and can be missing.
        /// </summary>
        [DataMember]
        public DateTime ReqSubSubmitDate { get; set; }

        [DataMember]
        public int ReqSubSubmitBy { get; set; }

        [DataMember]
        public DateTime? ReqSubHiredDate { get; set; }

        [DataMember]
        public int? ReqSubHiredBy { get; set; }

        [DataMember]
        public DateTime? ReqSubDeclinedDate { get; set; }

        [DataMember]
        public int? ReqSubDeclinedBy { get; set; }

        /// <summary>
        /// Free text with no length or format limit enforced in this type.
        /// </summary>
        [DataMember]
        public string ReqSubDeclineReason { get; set; }

        [DataMember]
        public int? ContactID { get; set; }

        [DataMember]
        public string ReqSubVendorNote { get; set; }

        /// <summary>
        /// The currency is carried as a string rather than an enum, so this type accepts any value.
        /// </summary>
        [DataMember]
        public string ReqSubCurrencyID { get; set; }

        /// <summary>
        /// The odd casing is kept as written, and zcCandidateID is also the serialized name.
        /// </summary>
        [DataMember]
        public int? zcCandidateID { get; set; }

        [DataMember]
        public decimal? PayRate { get; set; }

        [DataMember]
        public int? ParentReqSubID { get; set; }

        [DataMember]
        public int? StatusReasonID { get; set; }

        [DataMember]
        public int? ProjID { get; set; }

        [DataMember]
        public bool? IsRehire { get; set; }

        [DataMember]
        public int? ResourceID { get; set; }

        [DataMember]
        public string ResourceCode { get; set; }

        [DataMember]
        public bool? IsTerminatedInLast90Days { get; set; }

        [DataMember]
        public DateTime? EnrollmentDateTimeCalled { get; set; }

        [DataMember]
        public int? EnrollmentDateTimeCalledBy { get; set; }

        [DataMember]
        public string SubmissionNotes { get; set; }

        /// <summary>
        /// The four Calculated rates and the four End rates are separate nullable values; nothing
        /// here derives one set from the other.
        /// </summary>
        [DataMember]
        public decimal? CalculatedRegBillRate { get; set; }

        [DataMember]
        public decimal? CalculatedRegPayRate { get; set; }

        [DataMember]
        public decimal? CalculatedOTBillRate { get; set; }

        [DataMember]
        public decimal? CalculatedOTPayRate { get; set; }

        [DataMember]
        public decimal? EndClientBillRate { get; set; }

        [DataMember]
        public decimal? EndCandidatePayRate { get; set; }

        [DataMember]
        public decimal? EndClientOTBillRate { get; set; }

        [DataMember]
        public decimal? EndCandidateOTPayRate { get; set; }

        /// <summary>
        /// StartDate and EndDate are nullable and are not checked against each other, so this type
        /// does not reject an EndDate earlier than StartDate.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool EnrollmentCompleted { get; set; }

        [DataMember]
        public bool CounterAccepted { get; set; }


        /// <summary>
        /// IsRequired = false is already the DataMember default, so this behaves like the plain
        /// attribute; the lower-case name is the serialized name.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? originalreqcandid { get; set; }


        [DataMember(IsRequired = false)]
        public decimal? originalreqsubrate { get; set; }

        /// <summary>
        /// ReqSubClientRate and AdminFee are non-nullable decimals, so a value of 0 and an unset
        /// value look the same to a reader.
        /// </summary>
        [DataMember]
        public decimal ReqSubClientRate { get; set; }

        [DataMember]
        public decimal? SubmittedMarkup { get; set; }

        [DataMember]
        public bool ApprovalRequired { get; set; }

        [DataMember]
        public bool Approved { get; set; }

        [DataMember]
        public decimal AdminFee { get; set; }

        [DataMember]
        public bool FixedAdminFee { get; set; }

        [DataMember]
        public bool SkipBillRateAndPayRateComparison
        {
            get; set;
        }

        /// <summary>
        /// TotalRows and Counters are ints set by the sender; this type never computes them from
        /// any list.
        /// </summary>
        [DataMember]
        public int TotalRows { get; set; }

        [DataMember]
        public int Counters { get; set; }

        [DataMember]
        public int? ProjectClassID { get; set; }

        [DataMember]
        public int? MarkupMatrixID { get; set; }

        [DataMember]
        public bool ShortlistCandidate { get; set; }

        [DataMember]
        public bool EnableShortlist { get; set; }

        [DataMember]
        public bool VisibleShortlist { get; set; }

        /// <summary>
        /// UserTypeID is a nullable int, while UserType further down is an enum; the two are set
        /// separately and may disagree.
        /// </summary>
        [DataMember]
        public int? UserTypeID { get; set; }

        [DataMember]
        public int ReqSubActvityTypeID { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public string ApprovalFlowName { get; set; }

        [DataMember]
        public string MSPCompanyName { get; set; }

        [DataMember]
        public string MSPProgramManagerName { get; set; }

        [DataMember]
        public string MSPProgramManagerEmail { get; set; }

        [DataMember]
        public string VendorName { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        /// <summary>
        /// These scores use float, CandidateScore uses double and the review scores use decimal, so
        /// comparing across them needs conversion.
        /// </summary>
        [DataMember]
        public float RankingScore { get; set; }

        [DataMember]
        public float ScheduledHours { get; set; }

        [DataMember]
        public string ResumeRelativePath { get; set; }

        [DataMember]
        public int ActiveSubmits { get; set; }

        [DataMember]
        public int ClientID { get; set; }


        [DataMember]
        public float CertificationScore { get; set; }

        [DataMember]
        public int Interviewed { get; set; }

        [DataMember]
        public bool DNR { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public int LOS { get; set; }

        /// <summary>
        /// MaxMarkupSNP is a non-nullable decimal, while MaxSupplierMarkupPercentage is nullable;
        /// the two are independent members.
        /// </summary>
        [DataMember]
        public decimal MaxMarkupSNP { get; set; }

        [DataMember]
        public bool PreIdentifiedReq { get; set; }

        /// <summary>
        /// PreviousReqSubStatusID, OriginalReqSubmissionStatusID and StatusID sit beside
        /// ReqSubStatusID as separate ints, and nothing here ties their values together.
        /// </summary>
        [DataMember]
        public int PreviousReqSubStatusID { get; set; }

        [DataMember]
        public string ReqName { get; set; }

        [DataMember]
        public string ReqProjectName { get; set; }

        [DataMember]
        public DateTime? ReqStartDate { get; set; }

        [DataMember]
        public DateTime? ReqEndDate { get; set; }

        [DataMember]
        public decimal? ReqTargetRate { get; set; }

        [DataMember]
        public string ReqCurrencyID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ReqMaxRate, MinSubRate and MarketBillRate are non-nullable, so a missing bound cannot be
        /// told apart from a bound of 0.
        /// </summary>
        [DataMember]
        public decimal ReqMaxRate { get; set; }

        [DataMember]
        public decimal MinSubRate { get; set; }

        [DataMember]
        public decimal MarketBillRate { get; set; }

        [DataMember]
        public string ReqAddr1 { get; set; }

        [DataMember]
        public string ReqAddr2 { get; set; }

        [DataMember]
        public string ReqCity { get; set; }

        /// <summary>
        /// StateCode is a string while ReqState is an int, and each is set independently.
        /// </summary>
        [DataMember]
        public string StateCode { get; set; }


        [DataMember]
        public string ReqPostalCode { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MidName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public int ReqTypeID { get; set; }

        [DataMember]
        public int ReqStatusID { get; set; }

        [DataMember]
        public int NumCount { get; set; }

        [DataMember]
        public string ReqCountry { get; set; }

        [DataMember]
        public int ReqState { get; set; }

        [DataMember]
        public int JobCatID { get; set; }

        [DataMember]
        public int OriginalReqSubmissionStatusID { get; set; }

        [DataMember]
        public bool SendMail { get; set; }

        [DataMember]
        public string ClientName { get; set; }

        [DataMember]
        public string ReqStatusName { get; set; }

        [DataMember]
        public string SubName { get; set; }

        /// <summary>
        /// JobCatActive is an int rather than a bool, so this type places no limit on its values.
        /// </summary>
        [DataMember]
        public int JobCatActive { get; set; }

        [DataMember]
        public bool RequireVendorToAcceptOffer { get; set; }

        [DataMember]
        public string ReqSubAttachment { get; set; }

        [DataMember]
        public CalbeNex.Common.Enums.UserType UserType { get; set; }

        [DataMember]
        public int? UserID { get; set; }

        /// <summary>
        /// This date is non-nullable, so it reads as DateTime.MinValue when the sender leaves it
        /// out.
        /// </summary>
        [DataMember]
        public DateTime ReqSubHistoryOn { get; set; }

        [DataMember]
        public bool UseNewEnrollProcess { get; set; }

        [DataMember]
        public string ReqSubStatusName { get; set; }

        [DataMember]
        public string ResumeText { get; set; }

        [DataMember]
        public bool HasNotes { get; set; }

        [DataMember]
        public bool ShowNotesIndicator { get; set; }

        /// <summary>
        /// ReqQty is nullable, so a missing quantity is null rather than 0.
        /// </summary>
        [DataMember]
        public int? ReqQty { get; set; }

        [DataMember]
        public int JobClassID { get; set; }

        [DataMember]
        public int OrgLevelID { get; set; }

        [DataMember]
        public int SupplierMarkupRuleID { get; set; }

        /// <summary>
        /// Both markup percentages are nullable, so a null means no value was sent, which is
        /// distinct from 0.
        /// </summary>
        [DataMember]
        public decimal? MaxSupplierMarkupPercentage { get; set; }

        [DataMember]
        public decimal? FixedSupplierMarkupPercentage { get; set; }

        [DataMember]
        public bool EnableExceedMaxSupplierMarkup { get; set; }

        [DataMember]
        public bool IsHireLinkVisible { get; set; }

        [DataMember]
        public bool IsOfferLinkVisible { get; set; }

        /// <summary>
        /// CandidateScore is the only double in this type.
        /// </summary>
        [DataMember]
        public double CandidateScore { get; set; }

        [DataMember]
        public int StatusID { get; set; }


        /// <summary>
        /// RateDiff is stored as given; it is not computed from the rates in this type.
        /// </summary>
        [DataMember]
        public decimal? RateDiff { get; set; }

        [DataMember]
        public bool Withdraw { get; set; }

        /// <summary>
        /// Bill_Rate and Submit_Date keep their underscores in the serialized names and sit
        /// alongside ReqSubRate and ReqSubSubmitDate with no link between them.
        /// </summary>
        [DataMember]
        public decimal Bill_Rate { get; set; }

        [DataMember]
        public DateTime Submit_Date { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public bool IsAutoEnroll { get; set; }

        [DataMember]
        public string AutoEnrollText { get; set; }

        [DataMember]
        public bool AllowAutoEnroll { get; set; }

        /// <summary>
        /// The interview date and time, the time zone and the combined text are three independent
        /// strings; this type does not build the combined one from the other two.
        /// </summary>
        [DataMember]
        public string InterviewDateTime { get; set; }
        [DataMember]
        public string InterviewTimeZone { get; set; }
        [DataMember]
        public string InterviewDateTimeWithTimeZone { get; set; }

        [DataMember]
        public int? RequisitionTypeID { get; set; }

        [DataMember]
        public string Projectname { get; set; }

        [DataMember]
        public string CandFirstName { get; set; }

        [DataMember]
        public string CandLastName { get; set; }

        [DataMember]
        public string CandEmail { get; set; }

        [DataMember]
        public string ManagerFirstName { get; set; }

        [DataMember]
        public string ManagerLastName { get; set; }

        [DataMember]
        public string ManagerEmail { get; set; }

        /// <summary>
        /// The upper-case names are kept as written, and the serialized names keep this casing.
        /// </summary>
        [DataMember]
        public string VENDORFIRSTNAME { get; set; }

        [DataMember]
        public string VENDORLASTNAME { get; set; }

        [DataMember]
        public string VENDOREMAIL { get; set; }

        [DataMember]
        public string LOCATION { get; set; }

        [DataMember]
        public string SERVICECENTER { get; set; }

        [DataMember]
        public string SERVICEEMAIL { get; set; }

        [DataMember]
        public string SERVICEPHONE { get; set; }

        [DataMember]
        public string ONBOARDEMAIL { get; set; }

        [DataMember]
        public string ONBOARDPHONE { get; set; }
        [DataMember]
        public string REQOWNERSEMAIL { get; set; }

        [DataMember]
        public string CandName { get; set; }

        /// <summary>
        /// ZindexScore is a nullable int and ZindexDistribution is a string; both are carried
        /// exactly as given.
        /// </summary>
        [DataMember]
        public int? ZindexScore { get; set; }

        [DataMember]
        public string ZindexDistribution { get; set; }

        [DataMember]
        public bool IsArchived { get; set; }

        [DataMember]
        public int AttachmentID { get; set; }

        [DataMember]
        public decimal MarkUp { get; set; }
        [DataMember]
        public bool IsRequisitionAccessible { get; set; }
        /// <summary>
        /// IsTenureCompleted and the service-length ints are all nullable, so each can be absent,
        /// and nothing here checks LengthOfService against MaxLengthOfService.
        /// </summary>
        [DataMember]
        public bool? IsTenureCompleted { get; set; }
        [DataMember]
        public int? MaxLengthOfService { get; set; }
        [DataMember]
        public int? BreakInService { get; set; }
        [DataMember]
        public int? LengthOfService { get; set; }
        [DataMember]
        public int? TenureRuleID { get; set; }
        /// <summary>
        /// The four review scores are non-nullable decimals, so an unset score reads as 0.
        /// </summary>
        [DataMember]
        public decimal CandidateReviewScore { get; set; }
        [DataMember]
        public decimal QualityScore { get; set; }
        [DataMember]
        public decimal DeliverableScore { get; set; }
        [DataMember]
        public decimal RehireScore { get; set; }
        /// <summary>
        /// Nullable like BreakInService, so an unset maximum is null.
        /// </summary>
        [DataMember]
        public int? MaxBreakInService { get; set; }
    }
}
