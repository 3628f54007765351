/*
 * Gives each multi-select list kind a fixed code; values are explicit and grouped by name prefix,
 * with gaps between groups.
 */
namespace CalbeNex.Common.Enums
{
    public enum MultiSelectTypes
    {
        /// <summary>
        /// Codes start at 6 and run without gaps to 17; 0, the type's default, has no member.
        /// </summary>
        Req_SubmissionStatus = 6,
        Req_InterviewStatus = 7,
        Agreement = 8,
        Division = 9,
        InterviewerLast = 10,
        PrimaryManagerLast = 11,
        Req_ReqName = 12,
        InApp_ProjectVersion = 13,
        InApp_ReqId = 14,
        InApp_ReqName = 15,
        InApp_ResourceName = 16,
        InApp_CandidateName = 17,
        /// <summary>
        /// 18 to 20 have no member; MiscDoc codes take 21 to 27 and WorkOrder codes 28 to 35.
        /// </summary>
        MiscDoc_Status = 21,
        MiscDoc_MiscDocument = 22,
        MiscDoc_Solution = 23,
        MiscDoc_ResourceFirst = 24,
        MiscDoc_ResourceLast = 25,
        MiscDoc_RebateID =26,
        MiscDoc_RebatePlan = 27,
        WorkOrder_Division = 28,
        WorkOrder_ProjectVersion = 29,
        WorkOrder_Project = 30,
        WorkOrder_ResourceLast = 31,
        WorkOrder_ResourceFirst = 32,
        WorkOrder_ProjectStatus = 33,
        WorkOrder_ProjectAmedment = 34,
        WorkOrder_Signed = 35,
        SOW_BusinessUnit = 36,
        SOW_ReqType = 37,
        SOW_PendingSignature = 38,
        /// <summary>
        /// SOW codes end at 38, and 39 to 49 have no member; 50 to 57 cover address and phone
        /// choices, with separate codes for the Pref and Alt forms.
        /// </summary>
        Country = 50,
        State = 51,
        PhoneType = 52,
        AltPhoneType = 53,
        PrefCountry = 54,
        PrefState = 55,
        PhoneCallingCode = 56,
        AltPhoneCallingCode = 57,
        /// <summary>
        /// 58 to 60 have no member, and after 69 the next code is 71.
        /// </summary>
        Gender = 61,
        Veteran = 62,
        EthnicOrigin = 63,
        Disability = 64,
        Month = 65,
        Date = 66,
        Year = 67,
        Relation = 68,
        Status = 69,
        Visa = 71,
        DocumentA = 72,
        DocumentB = 73,
        DocumentC = 74,
        BankType = 75,
        PaymentDistribution = 76,
        /// <summary>
        /// 77 to 79 have no member; after 82 the codes jump to 91.
        /// </summary>
        Attachment = 80,
        Resume = 81,
        SupplierManager = 82,
        SOW_ReqStatus = 91,
        /// <summary>
        /// 92 to 97 have no member; from 98 the codes run without a gap to 116.
        /// </summary>
        Manager_Type = 98,
        Document_Status = 99,
        Enrollment_HeighestEducation = 100,
        Enrollment_ReferenceType = 101,
        SOWTimesheet_Status = 102,
        SOWTimesheet_ResourceLast = 103,
        SOWTimesheet_ResourceFirst = 104,
        SOWTimesheet_ServiceProvider = 105,
        SOWTimesheet_Division = 106,
        SOWTimesheet_Engagement = 107,
        NationalID = 108,
        Marital_Status = 109,
        Federal_Filling_Status = 110,
        Special_WithHolding_Status = 111,
        State_Of_Resistance = 112,
        State_Filling_Status = 113,
        Special_WithHolding_TaxStatus_State = 114,
        /// <summary>
        /// 115 and 116 are the work-location forms of 113 and 114.
        /// </summary>
        WorkLocation_State_Filling_Status = 115,
        WorkLocation_Special_WithHolding_TaxStatus_State = 116

    }
}
