/*
 * Uploads a profile picture as raw bytes, for a user chosen by type, ID and email.
 */
namespace CalbeNex.Models
{
    public class UpdateUserDossierPictureRequest : RequestBase
    {
        public int UserTypeID { get; set; }

        /// <summary>
        /// One field holds either a resource ID or a contact ID.
        /// </summary>
        public int ResourceIDOrContactID { get; set; }

        public string EmailAddress { get; set; }

        public byte[] FileContent { get; set; }
    }
}
