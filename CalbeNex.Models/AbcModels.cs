/*
 * Data-only models: a record of one tracked verification document, and a request/response pair
 * that looks up per-field display and validation settings by VerifyDocID. The response starts with
 * an empty ListABCControlSetting, so callers can set its flags without a null check.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class EnrollVerificationDocTrackInfo
    {
 		public int EnrollVerificationDocTrackID { get; set; }
		 
		public int? VerifiyDocID { get; set; }
		 
		public int? ResourceID { get; set; }
		 
		public string IssuingAuthority { get; set; }
		 
		public string DocumentNumber { get; set; }
		 
		/// <summary>
		/// Nullable, so a document with no expiration date stays null rather than
		/// DateTime.MinValue.
		/// </summary>
		public DateTime? ExpirationDate { get; set; }
		 
		/// <summary>
		/// A second number/expiration pair kept beside the first one.
		/// </summary>
		public string SecondDocumentNumber { get; set; }
		 
		public DateTime? SecondExpirationDate { get; set; }
		 
		public bool IsNonState { get; set; }
		 
		/// <summary>
		/// Non-nullable int, so it reads 0 when never assigned.
		/// </summary>
		public int List { get; set; }
		 
		/// <summary>
		/// These three flags are kept separately from the IssuingAuthority, DocumentNumber and
		/// ExpirationDate values they are named after.
		/// </summary>
		public bool IssuingAuthorityBit { get; set; }
		 
		public bool DocumentNumberBit { get; set; }
		 
		public bool ExpirationDateBit { get; set; }
		 
		public int? DocumentTypeID { get; set; }
		 
		public int? DocumentID { get; set; }
		 
		public int? SupportdocID { get; set; }
		 
		public bool? IsArchived { get; set; }
		 
		public string IssuingAuthorityCode { get; set; }

	}

	
	public class ListABCControlSettingRequest : RequestBase
	{
		public int VerifyDocID { get; set; }
	}


	public class ListABCControlSettingResponse : ResponseBase
	{
		public ListABCControlSetting ListABCControlSetting { get; set; }
		/// <summary>
		/// Creating the settings object here means a fresh response never returns a null
		/// ListABCControlSetting.
		/// </summary>
		public ListABCControlSettingResponse()
		{
			this.ListABCControlSetting = new ListABCControlSetting();
		}
	}

	public class ListABCControlSetting
	{
		public bool IsVisibleDocumentNumber { get; set; }
		public bool IsVisibleIssuingAuthority { get; set; }
		public bool IsVisibleExpirationDate { get; set; }
		public bool IsVisibleSecondDocumentNumber { get; set; }
		public bool IsVisibleSecondExpirationDate { get; set; }

		public bool IsRequiredDocumentNumber { get; set; }
		public bool IsRequiredIssuingAuthority { get; set; }
		public bool IsRequiredExpirationDate { get; set; }
		/// <summary>
		/// Alien and visa numbers have required flags but no matching visibility flags.
		/// </summary>
		public bool IsRequiredAlienNumber { get; set; }
		public bool IsRequiredVisaNumber { get; set; }

		public int DocumentTypeID { get; set; }
		public string ErrorMessage { get; set; }
	}
}
