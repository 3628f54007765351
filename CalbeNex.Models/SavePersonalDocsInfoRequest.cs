/*
 * Sends personal-document data with the enrollment IDs; the constructor creates it with its three
 * lists empty.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class SavePersonalDocsInfoRequest : EnrollmentBase
    {
        public PersonalDocsInfo PersonalDocsInfo { get; set; }

        public SavePersonalDocsInfoRequest()
        {
            PersonalDocsInfo = new PersonalDocsInfo();
        }
    }
}
