/*
 * A contact's out-of-office window, email preference and proxy manager contact.
 */
using System;

namespace CalbeNex.Models
{
    public class OutOfOfficeSettings
    {
        public int ContactID { get; set; }

        /// <summary>
        /// Nullable, so "not set" can be told apart from false.
        /// </summary>
        public bool? OutOfOfficeActive { get; set; }

        public bool ReceiveEmails { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int ProxyManagerContactID { get; set; }
    }
}
