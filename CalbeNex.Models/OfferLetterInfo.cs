
/*
 * Models the offer-letter step of enrollment. The load request adds nothing to EnrollmentBase. The
 * response's constructor builds OfferLetterInfo and the template and navigation objects, and
 * OfferLetterInfo's constructor builds its ProjectInfoViewModel and DocumentInfo, so a new
 * response has no null nested objects. OfferLetterInfo also carries a return URL for after
 * DocuSign and an xDocApiKey and xDocApiValue pair.
 */
namespace CalbeNex.Models
{
    public class OfferLetterInfoRequest : EnrollmentBase
    {
    }
    public class OfferLetterInfoResponse : ResponseBase
    {
        public OfferLetterInfoResponse()
        {
            OfferLetterInfo = new OfferLetterInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
        public OfferLetterInfo OfferLetterInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
    }

    public class OfferLetterInfo
    {
        public OfferLetterInfo()
        {
            ProjectInfo = new ProjectInfoViewModel();
            this.DocumentInfo = new DocumentInfo();
        }
        public int EnrollmentStatusID { get; set; }
        public int EnrollmentID { get; set; }
        public string FirstName { get; set; }
        public string MidName { get; set; }
        public string LastName { get; set; }
        public string PreviousName { get; set; }
        public int ClientID { get; set; }
        public ProjectInfoViewModel ProjectInfo { get; set; }
        public DocumentInfo DocumentInfo { get; set; }

        public string ReturnURLAfterDocuSign { get; set; }
        public string xDocApiKey { get; set; }
        public string xDocApiValue { get; set; }
    }

    /// <summary>
    /// The project dates and the rate are held as strings. Any date or number math on them needs
    /// parsing first.
    /// </summary>
    public class ProjectInfoViewModel
    {
        public int ProjID { get; set; }
        public string ProjectVersion { get; set; }
        public string ProjName { get; set; }
        public string ProjectStartDate { get; set; }
        public string ProjectEndDate { get; set; }
        public string ResourceRate { get; set; }
        public bool IsOfferLetterVisible { get; set; }
    }
}
