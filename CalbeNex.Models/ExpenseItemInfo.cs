/*
 * One expense line item: its type, dates, trip details, amounts in two currencies and track code.
 * Computed read-only properties turn the raw values into display text. Date text falls back from
 * the expense date to the end date, and track-code and business-name checks treat a value equal to
 * the localized "N_A" text the same as an empty one. Those checks call
 * CultureUtility.GetResxNameByValue each time they are read, so their result follows that lookup.
 */
using System;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    public class ExpenseItemInfo
    {
        public int? ResourceID { get; set; }
        public int? ExpItemTypeID { get; set; }
        public int? ProjID { get; set; }
        public DateTime? CreateDt { get; set; }

        public DateTime? ExpenseDt { get; set; }
        /// <summary>
        /// Null when ExpenseDt is null; otherwise the day as two digits, the month's short name in
        /// the current culture and a four-digit year, joined by hyphens.
        /// </summary>
        public string ExpenseDtDisplay => ExpenseDt?.ToString("dd-MMM-yyyy");

        public int? ExpRptID { get; set; }
        public string BusinessPurpose { get; set; }
        public string BusinessName { get; set; }
        public string Method { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        public string Tolls { get; set; }
        public string Attendees { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Same shape as ExpenseDtDisplay but with a two-digit year, so which date is shown changes
        /// the year format too.
        /// </summary>
        public string EndDateDisplay => EndDate?.ToString("dd-MMM-yy");

        public bool? RequiresReceipt { get; set; }
        public bool? ConfirmReceipt { get; set; }
        public string ConfirmPerson { get; set; }
        public DateTime? ConfirmDt { get; set; }
        public string ModificationReason { get; set; }
        public string MileageRate { get; set; }
        public string DistanceUnits { get; set; }
        public string Distance { get; set; }
        public string BusinessExpense { get; set; }
        public int? TrackCodeID { get; set; }


        /// <summary>
        /// Amounts are strings, not numbers; each has a matching _dv string field, and the two are
        /// not tied together in this class.
        /// </summary>
        public string OrigAmt { get; set; }
        public string WillPayAmt { get; set; }
        public string OrigAmtPayCurrency { get; set; }
        public string WillPayAmtPayCurrency { get; set; }
        public string OrigAmt_dv { get; set; }
        public string WillPayAmt_dv { get; set; }
        public string OrigAmtPayCurrency_dv { get; set; }
        public string WillPayAmtPayCurrency_dv { get; set; }

        public string CurrencyCode { get; set; }
        public string PayCurrencyCode { get; set; }
        public string ExpenseItemTypeDesc { get; set; }
        public string TrackCodeName { get; set; }
        public string ExpItemDesc { get; set; }
        public string Symbol { get; set; }
        public string ExpCurrencyCode { get; set; }
        public string ExpSymbol { get; set; }
        /// <summary>
        /// Lower-case name, kept as it stands because callers bind to it by name.
        /// </summary>
        public string operationID { get; set; }
        public int ExpenseID {get;set;}
        public int ItemID { get; set; }
        /// <summary>
        /// Nullable, so an item with no conversion rate carries null rather than zero.
        /// </summary>
        public decimal? CurrencyRate { get; set; }

        /// <summary>
        /// True when TrackCodeName is null, empty, or the same as the text
        /// CultureUtility.GetResxNameByValue returns for "N_A"; that placeholder counts as having
        /// no track code.
        /// </summary>
        public bool IsEmptyTrackCode =>
            string.IsNullOrEmpty(TrackCodeName) || TrackCodeName == CultureUtility.GetResxNameByValue("N_A", false);

        /// <summary>
        /// True only when BusinessName has text that differs from the "N_A" placeholder text, so
        /// the placeholder counts as no name.
        /// </summary>
        public bool HasBusinessName => !string.IsNullOrEmpty(BusinessName) && BusinessName != CultureUtility.GetResxNameByValue("N_A", false);

        /// <summary>
        /// Picks the label to show with BusinessNameValue: the "Business_Purpose" text when there
        /// is no business name, else the "Business_Name" text.
        /// </summary>
        public string BusinessNameCaption =>
            !HasBusinessName
                ? CultureUtility.GetResxNameByValue("Business_Purpose", true)
                : CultureUtility.GetResxNameByValue("Business_Name", true);

        /// <summary>
        /// Follows the same test as BusinessNameCaption, so caption and value always match: the
        /// purpose when there is no real name, otherwise the name.
        /// </summary>
        public string BusinessNameValue => !HasBusinessName ? BusinessPurpose : BusinessName;

        /// <summary>
        /// Uses the expense date text when there is one, else the end date text; if both dates are
        /// null the result is null.
        /// </summary>
        public string ExpenseFinalDisplayedDate => ExpenseDtDisplay ?? EndDateDisplay;
    }
}
