/*
 * Describes one verification document option: its title, type, residency and list grouping,
 * together with per-field flags for issuing authority, document number and expiration date.
 */
using System;

namespace CalbeNex.Models
{
    public class EnrollVerificationDoc
    {
        public int FromMobileID { get; set; }
        public int VerifiyDocID { get; set; }
        public string DocTitle { get; set; }
        public Nullable<int> DocumentTypeID { get; set; }
        public Nullable<int> ResidencyID { get; set; }
        /// <summary>
        /// IssuingAuthority, DocumentNumber and ExpirationDate are bools, while the matching
        /// IsVisible members are ints, so callers compare the latter as numbers.
        /// </summary>
        public Boolean IssuingAuthority { get; set; }
        public Boolean DocumentNumber { get; set; }
        public Boolean ExpirationDate { get; set; }
        public int List { get; set; }
        public int ListID { get; set; }
        public int IsVisibleIssuingAuthority { get; set; }
        public int IsVisibleDocumentNumber { get; set; }
        public int IsVisibleExpirationDate { get; set; }
        public Boolean RequiredAlienNumber { get; set; }
        public Boolean RequiredVisaNumber { get; set; }
        public Nullable<int> PassportType { get; set; }
        public Boolean IsVisibleSecondDocumentNumber { get; set; }
        public Boolean IsVisibleSecondExpirationDate { get; set; }
        /// <summary>
        /// The nullable ints keep an unset value apart from zero.
        /// </summary>
        public Nullable<int> DocumentID { get; set; }
        public Nullable<int> SupportdocID { get; set; }
        public Nullable<bool> IsArchived { get; set; }
    }
}
