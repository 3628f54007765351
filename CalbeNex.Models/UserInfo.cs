/*
 * Plain data holder for the signed-in user's identifiers, names, culture, preferred language and
 * time zone, and profile image name. It has no logic of its own.
 */
using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// The signed-in user sent with every request, built from the login answer.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// UserGUID and UserID are two separate identifiers of the same user: a Guid and an int.
        /// </summary>
        public Guid UserGUID { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public int UserType { get; set; }
        public string UserCulture { get; set; }
        public int MELBETOUserID { get; set; }
        public int ZCWUserID { get; set; }
        /// <summary>
        /// Two preferred-language IDs are kept side by side, and nothing here ties them to each
        /// other or to UserCulture.
        /// </summary>
        public int UserPreferredCNLanguageID { get; set; }
        public int UserPreferredLanguageID { get; set; }
        public string UserPreferredLanguageName { get; set; }
        public int UserPreferredTimeZoneID { get; set; }
        public string UserPreferredTimeZoneName { get; set; }
        public string UserProfileImageName { get; set; }
    }
}
