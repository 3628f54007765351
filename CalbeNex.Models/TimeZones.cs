/*
 * Describes one time zone: names, abbreviation, offsets, daylight-saving window and active state.
 * It is the item type of the TimeZones list in AddNotesDataResponse.
 */
using System;

namespace CalbeNex.Models
{
    public class TimeZones
    {
        /// <summary>
        /// Nullable, so an entry without an ID can exist in the list.
        /// </summary>
        public int? TZID { get; set; }
        public string TZStandardName { get; set; }
        public string TZAbbreviation { get; set; }
        public string TZDisplayName { get; set; }
        public string TZAlternateName1 { get; set; }
        public string TZAlternateName2 { get; set; }
        public string TZAlternateName3 { get; set; }
        public string TZAlternateName4 { get; set; }
        public string TZAlternateName5 { get; set; }
        /// <summary>
        /// The offset is held three ways: as a string, as display text, and split into whole hours
        /// and minutes.
        /// </summary>
        public string TZOffset { get; set; }
        public string TZOffsetText { get; set; }
        public int TZOffsetInHours { get; set; }
        public int TZOffsetInMins { get; set; }
        public bool TZIsDST { get; set; }
        /// <summary>
        /// Both are nullable, so a zone whose TZIsDST is false can leave these dates unset.
        /// </summary>
        public DateTime? TZDSTStart { get; set; }
        public DateTime? TZDSTEnd { get; set; }
        public bool IsActive { get; set; }
        public string TZStandardName_SystemDefaultText { get; set; }

        public string StandardDisplay { get; set; }

        public string StandardName { get; set; }
    }
}
