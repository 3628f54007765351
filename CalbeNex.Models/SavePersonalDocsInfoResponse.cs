/*
 * Carries a PersonalDocsInfo in a response; the constructor creates it, so its three lists start
 * empty.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
       public class SavePersonalDocsInfoResponse : ResponseBase
    {
        public PersonalDocsInfo PersonalDocsInfo { get; set; }

        public SavePersonalDocsInfoResponse()
        {
            PersonalDocsInfo = new PersonalDocsInfo();
        }
    }
}
