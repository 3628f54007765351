using System.ComponentModel.DataAnnotations;
namespace CalbeNex.Models
{
    /// <summary>
    /// One field inside an enrollment panel, ordered by Order within its panel.
    /// </summary>
    public class EnrollmentFieldInfo
    {
        public int EnrollmentFieldID { get; set; }
        public int EnrollmentPanelID { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public short Order { get; set; }
        public string MessageValue { get; set; }

        /// <summary>
        /// This property will be set, where we have an attachment id already so we will use this
        /// to retrieve the attachment
        /// </summary>
        public int? AttachmentID { get; set; }

        /// <summary>
        /// Returned by the server and passed back unchanged when the field is used.
        /// </summary>
        public string AvailableToken { get; set; }
    }
}
