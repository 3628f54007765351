/*
 * Carries what a note-adding screen needs: the existing notes, the flags that show or enable the
 * add controls, and the lists that fill the time-zone, share-with and note-type pickers. The three
 * picker collections are lazily created on first read, so callers can add to them without a null
 * check. Notes has no such guard and stays null until assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
    public class AddNotesDataResponse : ResponseBase
    {
        /// <summary>
        /// Backing fields for the three lazily created picker collections; each is null until its
        /// property is first read or assigned.
        /// </summary>
        private ObservableCollection<TimeZones> _TimeZones;
        private ObservableCollection<DropDownItem> _ShareWithList;
        private ObservableCollection<DropDownItem> _NoteTypeList;
        /// <summary>
        /// A plain auto-property, unlike the picker lists, so it reads as null when the response
        /// never filled it.
        /// </summary>
        public List<NoteItem> Notes { get; set; }

        public bool IsAddNoteButtonVisible { get; set; }

        public bool AddNoteButtonEnabled { get; set; }

        public bool IsAddSectionVisible { get; set; }

        public ObservableCollection<TimeZones> TimeZones
        {
            // The ??= stores a new empty collection on the first read, so later reads return the
            // same instance. Assigning null resets it, and the next read then yields a fresh empty
            // collection.
            get { return _TimeZones ??= new ObservableCollection<TimeZones>(); }
            set { _TimeZones = value; }
        }

        /// <summary>
        /// Follows the same lazy pattern as TimeZones, so it can be bound or appended to straight
        /// away.
        /// </summary>
        public ObservableCollection<DropDownItem> ShareWithList
        {
            get { return _ShareWithList ??= new ObservableCollection<DropDownItem>(); }
            set { _ShareWithList = value; }
        }

        /// <summary>
        /// Also lazily created; an unfilled response gives an empty note-type list, not null.
        /// </summary>
        public ObservableCollection<DropDownItem> NoteTypeList
        {
            get { return _NoteTypeList ??= new ObservableCollection<DropDownItem>(); }
            set { _NoteTypeList = value; }
        }

        public bool HideButtons { get; set; }

        public int TimeZoneID { get; set; }

        public string TimeAbbrevation { get; set; }

        /// <summary>
        /// Unlike NoteItem, which has no such member, the note type and the SLA and
        /// performance-date fields here are CustomizedField objects rather than plain values.
        /// </summary>
        public CustomizedField NoteTypeID { get; set; }

        public CustomizedField ServiceLevelAgreement { get; set; }

        public CustomizedField PerformanceDate { get; set; }

        /// <summary>
        /// Gets or sets the time of the performance.
        /// </summary>
        public string PerformanceTime { get; set; }

        /// <summary>
        /// Gets or sets the Record Type.
        /// </summary>
        public int? RecordType { get; set; }

        /// <summary>
        /// Gets or sets the Sub Object ID.
        /// </summary>
        public int? ObjectSubTypeID { get; set; }

        public bool IsSLANotVisibleBasedOnReqStatus { get; set; }
    }

    /// <summary>
    /// One note row, holding its text, who created and modified it and when, and a share flag and
    /// an email flag for each audience.
    /// </summary>
    public class NoteItem
    {
        public int ID { get; set; }

        public int NotesID { get; set; }

        public int ObjectID { get; set; }

        public int PKID { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Each ShareWith flag has a matching Email flag, so sharing and emailing are set per
        /// audience independently of each other.
        /// </summary>
        public bool ShareWithAdmin { get; set; }
        public bool ShareWithManager { get; set; }
        public bool ShareWithVendor { get; set; }
        public bool ShareWithMember { get; set; }
        public bool EmailAdmin { get; set; }
        public bool EmailManager { get; set; }
        public bool EmailVendor { get; set; }
        public bool EmailMember { get; set; }
        public int CreatedByUserTypeID { get; set; }
        public int CreatedByUserID { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public int ModifiedByUserType { get; set; }
        public int ModifiedByUserID { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public bool IsActive { get; set; }
        public string ShortNotes { get; set; }
        public string CreatedBy { get; set; }
        public int ActivityTypeID { get; set; }
        public string ActivityType { get; set; }
        public int? ObjectStatusID { get; set; }
        public bool ServiceLevelAgreement { get; set; }
        public bool ShareWithCandidateSubmissionSupplier { get; set; }
        public bool EmailToCandidateSubmissionSupplier { get; set; }
        /// <summary>
        /// Nullable, so a note may have no performance date; the server-time copy sits beside it,
        /// and TimeZoneID below is nullable as well.
        /// </summary>
        public System.DateTime? PerformanceDate { get; set; }
        public System.DateTime? PerformanceDateServerTime { get; set; }
        public int UserID { get; set; }
        public int UserTypeID { get; set; }
        public int EmailEventTypeID { get; set; }
        public int? ClientID { get; set; }
        public string DocumentName { get; set; }
        public string ExpirationDate { get; set; }
        public string Recommendation { get; set; }
        public string Decision { get; set; }
        public string Reason { get; set; }
        public string SubmitterName { get; set; }
        public string ObjectStatusName { get; set; }
        public string displayCreatedOn { get; set; }
        /// <summary>
        /// Non-nullable here, while the request types carry ReqDistID as int?, so an absent value
        /// arrives as 0.
        /// </summary>
        public int ReqDistID { get; set; }
        public string DistributedTo { get; set; }
        public int? OrgLevelID { get; set; }
        public int? TimeZoneID { get; set; }
        public string PerformanceTime { get; set; }
    }
}
