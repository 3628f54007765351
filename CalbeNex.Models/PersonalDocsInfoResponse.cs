/*
 * Returns the personal-documents data with the template, previous/next and proceed-button objects;
 * the constructor creates all four, so PersonalDocsInfo's own lists also start empty. It derives
 * from ResponseBase and so declares the three shared members itself.
 */
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
     public class PersonalDocsInfoResponse:ResponseBase
    {
        public PersonalDocsInfoResponse()
        {
            PersonalDocsInfo = new PersonalDocsInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
        public PersonalDocsInfo PersonalDocsInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
    }
}
