namespace CalbeNex.Models
{
    /// <summary>
    /// One item being declined, with the reason and note the user gives for it.
    /// </summary>
    public class DeclineReason : ModelBase
    {
        public int PkID { get; set; }
        public string AnotherID { get; set; }
        public string Title { get; set; }
        private int _reasonID;
        public int ReasonID
        {
            get => _reasonID;
            set => SetProperty(ref _reasonID, value);
        }
        private string _reasonText;
        public string ReasonText
        {
            get => _reasonText;
            set => SetProperty(ref _reasonText, value);
        }
        private string _note;
        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }
    }
}
