namespace CalbeNex.Models
{
    /// <summary>
    /// One option of a selection list: Name is shown, Value identifies it. The share-with and
    /// bubble members serve the note share list and the agreement list.
    /// </summary>
    public class DropDownItem : ModelBase
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public int VendorID { get; set; }
        public int ClientID { get; set; }
        public int? ShareWithID { get; set; }

        private bool _isShareWith;
        /// <summary>
        /// Toggled from the list and reset by the note page, so it notifies.
        /// </summary>
        public bool IsShareWith
        {
            get => _isShareWith;
            set => SetProperty(ref _isShareWith, value);
        }

        private bool _isEnabled = true;
        /// <summary>
        /// Items start enabled; the note page disables the entry that cannot be unticked.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public string BubbleCountAutomationID { get; set; }

        private string _bubbleCount;
        /// <summary>
        /// Count shown in the bubble beside the name. Setting it shows the bubble for a count
        /// other than empty or "0".
        /// </summary>
        public string BubbleCount
        {
            get => _bubbleCount;
            set
            {
                SetProperty(ref _bubbleCount, value);
                IsBubbleCountVisible = !string.IsNullOrEmpty(value) && value != "0";
            }
        }

        private bool _isBubbleCountVisible;
        public bool IsBubbleCountVisible
        {
            get => _isBubbleCountVisible;
            set => SetProperty(ref _isBubbleCountVisible, value);
        }
    }
}
