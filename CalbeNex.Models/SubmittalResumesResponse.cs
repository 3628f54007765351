namespace CalbeNex.Models
{
    /// <summary>
    /// The candidate's resume as HTML; empty when there is none.
    /// </summary>
    public class SubmittalResumesResponse : ResponseBase
    {
        public string ResumeText { get; set; }
    }
}
