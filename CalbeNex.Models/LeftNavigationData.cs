/*
 * Describes one left-menu row, such as a section header, the profile, logout or a separator line,
 * chosen by the Is... flags, with its child entries in Children. Only HeaderBubbleText,
 * IsBubbleVisible and IsNotificationHeader are set through ModelBase.SetProperty; the other
 * members are plain auto-properties.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace CalbeNex.Models
{
    /// <summary>
    /// One section of the left menu with its child entries; the bubble shows the section's pending
    /// count.
    /// </summary>
    public class LeftNavigationData : ModelBase
    {
        public string ParentId { get; set; }
        public int ObjectType { get; set; }
        public string ObjectName { get; set; }
        public string HeaderText { get; set; }
        public string AutomationID { get; set; }
        /// <summary>
        /// The Xamarin.Forms types ImageSource and Thickness tie this model to that UI library.
        /// </summary>
        public ImageSource ProfileImage { get; set; }
        public string UserRole { get; set; }
        public bool IsMainHeader { get; set; }
        public bool IsExpander { get; set; }
        public bool IsProfile { get; set; }
        public bool IsLogout { get; set; }
        public bool IsSignlLine { get; set; }
        public bool IsNotificationSignlLine { get; set; }
        public Thickness NotificationHeaderMargin { get; set; }
        /// <summary>
        /// The backing fields are changed only through their properties, so that SetProperty runs.
        /// </summary>
        private string _headerBubbleText;
        public string HeaderBubbleText
        {
            get => _headerBubbleText;
            set => SetProperty(ref _headerBubbleText, value);
        }
        private bool _isBubbleVisible;
        public bool IsBubbleVisible
        {
            get => _isBubbleVisible;
            set => SetProperty(ref _isBubbleVisible, value);
        }
        private bool _isNotificationHeader;
        public bool IsNotificationHeader
        {
            get => _isNotificationHeader;
            set => SetProperty(ref _isNotificationHeader, value);
        }
        /// <summary>
        /// Null until assigned; nothing here creates the list.
        /// </summary>
        public List<LeftNavigationChildData> Children { get; set; }
    }
}
