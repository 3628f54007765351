using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Project Header Detail
    /// </summary>
    public class ProjectHeaderInfo
    {
        /// <summary>
        /// Gets/sets BusinessUnit
        /// </summary>
        public CustomizedField BusinessUnit { get; set; }
        /// <summary>
        /// Gets/sets Project Name
        /// </summary>
        public CustomizedField ProjectName { get; set; }
        /// <summary>
        /// Gets/sets Amendment Type
        /// </summary>
        public CustomizedField AmendmentType { get; set; }
        /// <summary>
        /// Gets/sets Resource Name
        /// </summary>
        public CustomizedField ResourceName { get; set; }
        /// <summary>
        /// Gets/sets Rate
        /// </summary>
        public CustomizedField Rate { get; set; }
        /// <summary>
        /// Gets/sets Estimated Spend
        /// </summary>
        public CustomizedField EstimatedSpend { get; set; }
        /// <summary>
        /// Gets/sets PO Number
        /// </summary>
        public CustomizedField PONumber { get; set; }
        /// <summary>
        /// Gets/sets Start Date
        /// </summary>
        public CustomizedField StartDate { get; set; }
        /// <summary>
        /// Gets/sets End Date
        /// </summary>
        public CustomizedField EndDate { get; set; }
        /// <summary>
        /// Gets/sets Pay Codes
        /// </summary>
        public List<PayCodeInfo> PayCodes { get; set; }
        /// <summary>
        /// Gets/sets ProjectID
        /// </summary>
        public CustomizedField ProjectID { get; set; }
        /// <summary>
        /// Gets/sets Manager
        /// </summary>
        public string Manager { get; set; }
        /// <summary>
        /// Gets/sets Timesheet SpendLimit
        /// </summary>
        public CustomizedField TimesheetSpendLimit { get; set; }
        /// <summary>
        /// Gets/sets Project status
        /// </summary>
        public CustomizedField ProjectStatus { get; set; }
    }
    /// <summary>
    /// Same shape as SpendLimit, with pay codes and totals, but a separate type so the actual spend
    /// and the limit can be told apart on the project header.
    /// </summary>
    public class ActualSpend: SpendLimit
    {

    }
    /// <summary>
    /// Holds plain values with no logic, so EstimatedTotal is whatever the payload sends and is not
    /// worked out from rate, hours and duration here.
    /// </summary>
    public class EstimatedSpend
    {
        /// <summary>
        /// Gets/sets RegularRate
        /// </summary>
        public decimal RegularRate { get; set; }
        /// <summary>
        /// Gets/sets Hours
        /// </summary>
        public decimal Hours { get; set; }
        /// <summary>
        /// Gets/sets EstimatedDuration
        /// </summary>
        public int EstimatedDuration { get; set; }
        /// <summary>
        /// Gets/sets EstimatedTotal
        /// </summary>
        public decimal EstimatedTotal { get; set; }
        /// <summary>
        /// Gets/sets CurrancyCode
        /// </summary>
        public string CurrancyCode { get; set; }
        /// <summary>
        /// Gets/sets PayUnit
        /// </summary>
        public string PayUnit { get; set; }
    }

    /// <summary>
    /// Groups per-pay-code limits with overall totals; TotalSpend is stored as sent, not summed
    /// from PayCodes.
    /// </summary>
    public class SpendLimit
    {
        /// <summary>
        /// Seeds PayCodes empty, and because ActualSpend inherits this constructor it gets the same
        /// default.
        /// </summary>
        public SpendLimit()
        {
            PayCodes = new List<RatesPayCode>();
        }

        /// <summary>
        /// Gets/sets PayCodes
        /// </summary>
        public List<RatesPayCode> PayCodes { get; set; }
        /// <summary>
        /// Gets/sets Total Expenses Spend
        /// </summary>
        public decimal TotalExpensesSpend { get; set; }
        /// <summary>
        /// Gets/sets currancy code
        /// </summary>
        public string CurrancyCode { get; set; }
        /// <summary>
        /// Gets/sets Total Spend
        /// </summary>
        public decimal TotalSpend { get; set; }
    }

    /// <summary>
    /// RatesPayCode
    /// </summary>
    public class RatesPayCode
    {
        /// <summary>
        /// A new pay code is active by default and has an empty child list, so code that walks the
        /// tree never meets a null ProjectPayCodes here.
        /// </summary>
        public RatesPayCode()
        {
            // The list holds RatesPayCode items, so pay codes can nest; walking it recursively has
            // no depth limit in this class.
            ProjectPayCodes = new List<RatesPayCode>();
            // True unless the payload says otherwise; ActiveString is separate and is not kept in
            // step with this flag.
            Active = true;
        }
        /// <summary>
        /// Gets/sets pay code id
        /// </summary>
        public int ID { get { return PayCodeID; } }
        /// <summary>
        /// Gets/sets pay code id
        /// </summary>
        public int PayCodeID { get; set; }
        /// <summary>
        /// Gets/sets project id
        /// </summary>
        public int ProjID { get; set; }
        /// <summary>
        /// Gets/sets name
        /// </summary>
        public string PayCodeName { get; set; }
        /// <summary>
        /// Gets/sets desc
        /// </summary>
        public string PayCodeDesc { get; set; }
        /// <summary>
        /// Gets/sets pay unit
        /// </summary>
        public string PayUnit { get; set; }
        /// <summary>
        /// Gets/sets createdate
        /// </summary>
        public System.DateTime CreateDt { get; set; }
        /// <summary>
        /// Gets/sets last touched by
        /// </summary>
        public int LastTouchBy { get; set; }
        /// <summary>
        /// Gets/sets created by
        /// </summary>
        public int CreatedBy { get; set; }
        /// <summary>
        /// Gets/sets member code
        /// </summary>
        public string ResourceCode { get; set; }
        /// <summary>
        /// Gets/sets member id
        /// </summary>
        public int ResourceID { get; set; }
        /// <summary>
        /// Gets/sets pay rate
        /// </summary>
        public decimal? Rate { get; set; }
        /// <summary>
        /// Gets/sets Client Bill Rate
        /// </summary>
        public decimal ClientBillRate { get; set; }
        /// <summary>
        /// Gets/sets basecode
        /// </summary>
        public byte BaseCode { get; set; }
        /// <summary>
        /// Gets/sets client code
        /// </summary>
        public string ProjTrackCode { get; set; }
        /// <summary>
        /// Gets/sets payCodeType id
        /// </summary>
        public int PayCodeTypeID { get; set; }
        /// <summary>
        /// Gets/sets Active value
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        /// Gets/sets Active value as String
        /// </summary>
        public string ActiveString { get; set; }
        /// <summary>
        /// Gets/sets Client code
        /// </summary>
        public string ClientCode { get; set; }      
       
        /// <summary>
        /// Gets/sets spend limit
        /// </summary>
        public decimal? SpendLimit { get; set; }
        /// <summary>
        /// Gets/sets Total Spend
        /// </summary>
        public decimal? TotalSpend { get; set; }
        /// <summary>
        /// Gets/sets EndClientBillRate
        /// </summary>
        public decimal? EndClientBillRate { get; set; }
        /// <summary>
        /// Gets/sets EndMemberPayRate
        /// </summary>
        public decimal? EndMemberPayRate { get; set; }
        /// <summary>
        /// Gets/sets EffectiveBegin
        /// </summary>
        public System.DateTime EffectiveBegin { get; set; }
        /// <summary>
        /// Gets/sets EffectiveEnd
        /// </summary>
        public System.DateTime? EffectiveEnd { get; set; }
        /// <summary>
        /// Gets/sets PaycodeRateTypeID
        /// </summary>
        public int PaycodeRateTypeID { get; set; }
        /// <summary>
        /// Gets/sets RootProject ID
        /// </summary>
        public int RootProjectID { get; set; }
        /// <summary>
        /// Gets/sets IsValid
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets/sets Workable
        /// </summary>
        public bool Workable { get; set; }

        /// <summary>
        /// Gets/sets Overtime
        /// </summary>
        public bool Overtime { get; set; }

        /// <summary>
        /// Gets/sets DoubleTime
        /// </summary>
        public bool DoubleTime { get; set; }

        /// <summary>
        /// Gets/sets Payable
        /// </summary>
        public bool Payable { get; set; }

        /// <summary>
        /// Gets/sets Billable
        /// </summary>
        public bool Billable { get; set; }

        /// <summary>
        /// Gets/sets IsAccrualRequired
        /// </summary>
        public bool IsAccrualRequired { get; set; }

        /// <summary>
        /// Gets/sets DefaultRateRatio
        /// </summary>
        public decimal? DefaultRateRatio { get; set; }

        /// <summary>
        /// Gets/sets MinimumRateRatio
        /// </summary>
        public decimal? MinimumRateRatio { get; set; }

        /// <summary>
        /// This is a double while the other spend amounts are decimal, so mixing them in arithmetic
        /// needs an explicit conversion.
        /// </summary>
        public double DeltaSpend { get; set; }

        public string CurrancyCode { get; set; }
        /// <summary>
        /// Nullable, like ParentTotalSpend, so an absent parent value stays distinct from zero.
        /// </summary>
        public decimal? ParentSpendLimit { get; set; }

        public decimal? ParentTotalSpend { get; set; }

        public string Name { get; set; }

        public bool Premium { get; set; }
        /// <summary>
        /// Gets/sets project pay codes
        /// </summary>
        public List<RatesPayCode> ProjectPayCodes { get; set; }

    }
}
