/*
 * Describes one person on an envelope status list: name, initials, email, three role flags and a
 * creation time.
 */
using System;

namespace CalbeNex.Models
{
    public class DocuSignEnvelopeStatusTrackHost
    {
        /// <summary>
        /// Empty; every member keeps its default until set.
        /// </summary>
        public DocuSignEnvelopeStatusTrackHost()
        {
        }
        public string UserName { get; set; }
        public string InitialName { get; set; }
        public string ToEmail { get; set; }
        public bool isVMSUser { get; set; }
        public bool IsManager { get; set; }
        public bool IsServiceProvider { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
