using System;
using System.Linq;


namespace CalbeNex.Models
{
   /// <summary>
    /// Request object for Uploading an attachment on REST end
   /// </summary>
    public class UploadAttachmentRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the type of object for which the attachment is to be added
        /// </summary>
        public int ObjectID { get; set; }


        /// <summary>
        /// Gets or sets the unique identifier of the object for which the attachment is to be added
        /// </summary>
        public int ObjectPKID { get; set; }

                
        /// <summary>
        /// Gets or sets identifier of the user who is adding the attachment
        /// </summary>
        public int UserID { get; set; }


        /// <summary>
        /// Gets or sets type of the user who is adding the attachment
        /// </summary>
        public int UserType { get; set; }


        /// <summary>
        /// Gets or sets name of the user who is adding the attachment
        /// </summary>
        public string UserName { get; set; }


        /// <summary>
        /// Gets or sets identifier of the user preferred language
        /// </summary>
        public int UserPreferredLanguageID { get; set; }

        /// <summary>
        /// A second preferred-language id sent along with UserPreferredLanguageID. Both are plain
        /// ints and default to 0 when not set.
        /// </summary>
        public int UserPreferredCNLanguageID { get; set; }
        /// <summary>
        /// Gets or sets preferred language of the user who is adding the attachment
        /// </summary>
        public string UserPreferredLanguageName { get; set; }


        /// <summary>
        /// Gets or sets identifier of the user preferred time zone
        /// </summary>
        public int UserPreferredTimeZoneID { get; set; }


        /// <summary>
        /// Gets or sets preferred time zone of the user who is adding the attachment
        /// </summary>
        public string UserPreferredTimeZoneName { get; set; }


        /// <summary>
        /// Gets or sets culture of the user who is adding the attachment
        /// </summary>
        public string UserCulture { get; set; }


        /// <summary>
        /// Gets or sets unique identifier of the user who is adding the attachment
        /// </summary>
        public int MELBETOUserID { get; set; }
        

        /// <summary>
        /// Gets or sets global unique identifier of the user who is adding the attachment
        /// </summary>
        public Guid UserGUID { get; set; }


        /// <summary>
        /// Gets or sets the total number of the attachments
        /// </summary>
        public int RecordCount { get; set; }


        /// <summary>
        /// Gets or sets the description of the attachment
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets a flag indicating whether it is a SOW attachment
        /// </summary>
        public bool IsSowAttachment { get; set; }


        /// <summary>
        /// Gets or sets a flag indicating whether it is the statement of work
        /// </summary>
        public bool IsStatementOfWork { get; set; }


        /// <summary>
        /// Gets or sets a flag indicating whether visible to service provider
        /// </summary>
        public bool IsVisibleBySuppiler { get; set; }


        /// <summary>
        /// Gets or sets a flag indicating whether the visible to service provider option is shown
        /// </summary>
        public bool IsVisibleBySuppilerVisible { get; set; }


        /// <summary>
        /// Gets or sets a flag indicating whether to display on the top or not
        /// </summary>
        public bool DisplayOnTop { get; set; }

    }

    /// <summary>
    /// Request object for Updating an attachment on REST end
   /// </summary>
    public class UpdateAttachmentRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the object  id for whom the attachment is made
        /// </summary>
        public int ObjectID { get; set; }


        /// <summary>
        /// Gets or sets the unique identifier of the attachment to be updated
        /// </summary>
        public int AttachmentID{ get; set; }
      

        /// <summary>
        /// Gets or sets the value for is SOW attachment
        /// </summary>
        public bool IsSowAttachment { get; set; }

        /// <summary>
        /// Gets or sets the value for is statement of work
        /// </summary>
        public bool IsStatementOfWork { get; set; }

        /// <summary>
        /// Gets or sets the value for visible by supplier Visibility 
        /// </summary>
        public bool VisibleByServiceProvider{ get; set; }

        /// <summary>
        /// Gets or sets the value for display on Top
        /// </summary>
        public bool DisplayOnTop { get; set; }

    }


    /// <summary>
    /// Response from REST end for Updating an attachment
    /// </summary>
    public class UpdateAttachmentResponse : ResponseBase
    {
    }
}
