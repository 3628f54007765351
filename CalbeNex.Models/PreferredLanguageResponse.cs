/*
 * Returns the language choices; note the Preffered spelling in the property name.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class PreferredLanguageResponse : ResponseBase
    {
        public List<PreferredLanguage> PrefferedLanguageList { get; set; }
    }
}
