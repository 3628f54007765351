/*
 * Response carrying resume text and a list of attachment records. Attachments starts as an empty
 * list, but its setter accepts null, so a reader can still see null after an assignment.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateAttachmentResponse : ResponseBase
    {
        [DataMember]
        public string ResumeText { get; set; }

 
        private List<AttachmentInfo> attachments = new List<AttachmentInfo>();

        public CandidateAttachmentResponse()
        {

            attachments = new List<AttachmentInfo>();
        }
        [DataMember]
        public List<AttachmentInfo> Attachments
        {
            get { return attachments; }
            set { attachments = value; }
        }
    }
}
