namespace CalbeNex.Controls
{
    /// <summary>
    /// Texts and options a TELNOTRAInterviewReasonPopup is built with.
    /// </summary>
    public class ReasonPopupUI
    {
        public string PopupTitle { get; set; }

        public string CancelButtonText { get; set; }

        public string SubmitButtonText { get; set; }

        /// <summary>
        /// Caption of the comment editor.
        /// </summary>
        public string CommentLabel { get; set; }

        /// <summary>
        /// True adds the reason picker above the comment.
        /// </summary>
        public bool IsVisibalReason { get; set; }

        /// <summary>
        /// Caption of the reason picker.
        /// </summary>
        public string TelnotraDropDownCaption { get; set; }
    }
}
