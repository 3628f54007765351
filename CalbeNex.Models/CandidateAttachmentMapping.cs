/*
 * Serializable row describing one attachment in a candidate submission, with file identity, path,
 * description, and display and selection flags. It has no base class and no change handling, and
 * SubmitCandidateToRequisitionRequest sends a list of these.
 */
using System;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateAttachmentMapping
    {
        [DataMember]
        public bool SelectCheckBox { get; set; }

        [DataMember]
        public string ActualFileName { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// ModifiedDate is a DateTime here, unlike the string used by
        /// CandidateSubmissionAttachment.
        /// </summary>
        [DataMember]
        public DateTime ModifiedDate { get; set; }

        [DataMember]
        public int ReqCandidateAttachmentID { get; set; }

        [DataMember]
        public int ObjectId { get; set; }

        [DataMember]
        public int AttachmentId { get; set; }

        [DataMember]
        public string RelativePath { get; set; }

        [DataMember]
        public bool DisplayRemoveLink { get; set; }

        [DataMember]
        public bool DisplayViewLink { get; set; }

        [DataMember]
        public bool IsArchived { get; set; }

        /// <summary>
        /// IsResume is a string here, though CandidateAttachmentRequest and
        /// CandidateSubmissionAttachment both use bool.
        /// </summary>
        [DataMember]
        public string IsResume { get; set; }

        [DataMember]
        public bool IsDisabled { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }
    }
}
