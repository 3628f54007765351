/*
 * Uploads one file to the object named by ObjectID and ObjectPKID, with its description and
 * statement-of-work, supplier visibility and display-on-top flags. It repeats the user's ID,
 * names, language, time zone and culture as its own fields besides the inherited LoggedonUser.
 */
using System;

namespace CalbeNex.Models
{
	public class UploadAttachementRequest : RequestBase
    {
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int UserID { get; set; }
        public int UserType { get; set; }
        public string UserName { get; set; }
        public int UserPreferredLanguageID { get; set; }
        public int UserPreferredCNLanguageID { get; set; }
        public string UserPreferredLanguageName { get; set; }
        public int UserPreferredTimeZoneID { get; set; }
        public string UserPreferredTimeZoneName { get; set; }
        public string UserCulture { get; set; }
        public int ZCWUserID { get; set; }
        public Guid UserGUID { get; set; }
        public int RecordCount { get; set; }
        /// <summary>
        /// Json.NET writes this byte array as one base64 string.
        /// </summary>
        public byte[] FileContent { get; set; }
        public string Description { get; set; }
        public bool IsSowAttachment { get; set; }
        public bool IsStatementOfWork { get; set; }
        public bool IsVisibleBySuppiler { get; set; }
        public bool IsVisibleBySuppilerVisible { get; set; }
        public bool DisplayOnTop { get; set; }
    }
}
