/*
 * Response describing a user's SSO mapping: the UPN and NewUpn, user IDs, client and domain, and
 * audit fields, with the client's SSO settings nested inside.
 */
using System;

namespace CalbeNex.Models
{
    public class SSOUserConfigurationResponse : ResponseBase
    {
        public int SSOUserConfigurationID { get; set; }

        public string AuthenticationType { get; set; }

        public string Upn { get; set; }

        public int MELBETOUserID { get; set; }

        public int CreatedByID { get; set; }

        public DateTime CreatedDate { get; set; }

        public int ModifiedByID { get; set; }

        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Nested client settings that have no initializer, so they are null unless the sender
        /// fills them.
        /// </summary>
        public SSOClientConfigurationResponse SSOClientConfiguration { get; set; }

        public Guid UserID { get; set; }

        public string LoweredUserName { get; set; }

        public string NewUpn { get; set; }

        public int ClientID { get; set; }

        public string Domain { get; set; }
        public string SSOClientID { get; set; }

    }
}
