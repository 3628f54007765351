namespace CalbeNex.Models
{
    /// <summary>
    /// One text/value option of a server-built pick list; IsSelected marks the option shown as
    /// chosen.
    /// </summary>
    public class SelectListItem : ModelBase
    {
        public string Text { get; set; }
        public string Value { get; set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
