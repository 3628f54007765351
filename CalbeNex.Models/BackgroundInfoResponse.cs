/*
 * Wraps the background section in a response together with the template, previous/next and
 * proceed-button data. The constructor creates all four nested objects, so callers can set their
 * members at once, but CountriesList stays null until assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class BackgroundInfoResponse : ResponseBase
    {
        public BackgroundInfoResponse()
        {

            BackgroundInfo = new BackgroundInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }

        public BackgroundInfo BackgroundInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
        public List<Country> CountriesList { get; set; }
    }
}
