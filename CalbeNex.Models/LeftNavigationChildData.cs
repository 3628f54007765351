/*
 * Describes one child menu entry. Its bubble text and its two flags are set through
 * ModelBase.SetProperty, while ID, Text and AutomationID are plain auto-properties.
 */
namespace CalbeNex.Models
{
    /// <summary>
    /// One entry under a left-menu section; ID names the page it opens.
    /// </summary>
    public class LeftNavigationChildData : ModelBase
    {
        public string ID { get; set; }
        public string Text { get; set; }
        public string AutomationID { get; set; }
        /// <summary>
        /// Backing field: read and write it only through BubbleText, so that SetProperty sees each
        /// change.
        /// </summary>
        private string _bubbleText;
        public string BubbleText
        {
            get => _bubbleText;
            set => SetProperty(ref _bubbleText, value);
        }
        private bool _isBubbleVisible;
        public bool IsBubbleVisible
        {
            get => _isBubbleVisible;
            set => SetProperty(ref _isBubbleVisible, value);
        }
        private bool _isEmailChildSupressed;
        public bool IsEmailChildSupressed
        {
            get => _isEmailChildSupressed;
            set => SetProperty(ref _isEmailChildSupressed, value);
        }
    }
}
