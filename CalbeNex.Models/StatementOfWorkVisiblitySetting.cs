namespace CalbeNex.Models
{
    /// <summary>
    /// DocuSign state of a statement-of-work attachment, deciding which sign links are shown.
    /// </summary>
    public class StatementOfWorkVisiblitySetting
    {
        public bool IsDocuSignProcessRequired { get; set; }
        public bool IsDocuSignLinkVisible { get; set; }
        public bool IsDocusignProcessInit { get; set; }
        public bool IsDocusignProcessCompleted { get; set; }
        public string ToolTipForIcon { get; set; }
    }
}
