/*
 * Sends whether the user accepts the GDPR EULA, for a given agreement type, language, user and
 * client.
 */
using System;

namespace CalbeNex.Models
{
	public class EulaAcceptRequest : RequestBase
    {
        public bool AcceptGDPREula { get; set; }
        public int LanguageID { get; set; }
        public int EndUserLicenseAgreementTypeID { get; set; }
        public Guid UserId { get; set; }
        public int ClientID { get; set; }
	}
}
