/*
 * Record for one attachment offered during candidate submission, carrying file identity, display
 * flags and a chosen approval action. Only IsSelected goes through ModelBase's SetProperty; every
 * other member is a plain auto-property.
 */
using System.Runtime.Serialization;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateSubmissionAttachment : ModelBase
    {
        private bool _isSelected;

        [DataMember]
        public int AttachmentId { get; set; }

        [DataMember]
        public string ActualFileName { get; set; }

        [DataMember]
        public string RelativePath { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int ObjectId { get; set; }

        [DataMember]
        public bool IsResume { get; set; }

        [DataMember]
        public bool DisplayRemoveLink { get; set; }

        [DataMember]
        public bool DisplayViewLink { get; set; }

        [DataMember]
        public bool SelectCheckBox { get; set; }

        /// <summary>
        /// ModifiedDate is kept as a string, unlike the DateTime in CandidateAttachmentMapping, so
        /// converting between the two needs parsing.
        /// </summary>
        [DataMember]
        public string ModifiedDate { get; set; }

        [DataMember]
        public int ReqCandidateAttachmentID { get; set; }

        [DataMember]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// InputElementType is a raw int with no enum mapping in this type.
        /// </summary>
        [DataMember]
        public int InputElementType { get; set; }

        [DataMember]
        public bool IsArchived { get; set; }

        [DataMember]
        public bool IsRecentResume { get; set; }

        [DataMember]
        public bool IsSelected
        {
            get { return _isSelected; }
            // The write goes through SetProperty, so any change handling in ModelBase runs when
            // the selection flips.
            set { SetProperty(ref _isSelected, value); }
        }

        [DataMember]
        public ApprovalActionType SelectedActionType { get; set; }
    }
}
