/*
 * Returns the time-zone choices for the user dossier form.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class UserDossierDetailForPreferrableTimeZoneResponse : ResponseBase
    {
        public List<PreferredTimeZone> PrefferedTimeZoneList { get; set; }
    }
}
