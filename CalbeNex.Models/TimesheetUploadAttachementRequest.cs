/*
 * Request carrying an attachment's raw bytes and description, together with the target object IDs
 * and the uploading user's identity, language, time zone and culture settings.
 */
using System;

namespace CalbeNex.Models
{
    public class TimesheetUploadAttachementRequest : RequestBase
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
        public int MELBETOUserID { get; set; }
        public Guid UserGUID { get; set; }
        public int RecordCount { get; set; }
        /// <summary>
        /// The whole file is held in memory as one byte array, which is null until assigned.
        /// </summary>
        public Byte[] FileContent { get; set; }
        public String Description { get; set; }
    }
}
