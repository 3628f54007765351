/*
 * Holds one page of a candidate's certifications plus a count, along with the record type for each
 * certification. Certifications starts as an empty list, but its setter accepts null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateCertificationsResponse : ResponseBase
    {
        [DataMember]
        public System.Collections.Generic.List<CandidateCertifications> Certifications
        {
            get { return this.certifications; }
            set { this.certifications = value; }
        }
        private List<CandidateCertifications> certifications = new List<CandidateCertifications>();

        /// <summary>
        /// RecordCount is set independently of Certifications.Count, and nothing here makes the two
        /// agree.
        /// </summary>
        [DataMember]
        public int RecordCount { get; set; }
    }

    [DataContract]
    public class CandidateCertifications
    {
        /// <summary>
        /// The dates are plain strings, so their format is whatever the sender writes; nothing in
        /// this type parses them.
        /// </summary>
        [DataMember]
        public string ExpirationDate { get; set; }

        [DataMember]
        public string CertificationNumber { get; set; }

        [DataMember]
        public string IssuingAuthority { get; set; }

        [DataMember]
        public string JobCertName { get; set; }

        [DataMember]
        public string IssueDate { get; set; }

    }
}
