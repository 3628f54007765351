/*
 * Returns the privacy policy text, its language and the list of languages to choose from.
 */
using System.Collections.Generic;
using CalbeNex.Models;

namespace CalbeNex.Models
{
    public class PrivacyPolicyResponse : ResponseBase
    {
        /// <summary>
        /// The list starts empty rather than null.
        /// </summary>
        public PrivacyPolicyResponse()
        {
            LanguageList = new List<PreferredLanguage>();
        }
        public List<PreferredLanguage> LanguageList { get; set; }
        public string PrivacyPolicyText { get; set; }
        public int LanguageID { get; set; }
    }
}
