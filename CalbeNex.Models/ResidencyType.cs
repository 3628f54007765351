/*
 * One residency option for a benefit class; Selected is set through ModelBase.SetProperty with its
 * own name, while the other properties are plain auto-properties.
 */
namespace CalbeNex.Models
{
    public class ResidencyType : ModelBase
    {
        public int ResidencyID { get; set; }
        public string ResidencyDesc { get; set; }
        public int BenefitClassID { get; set; }
        public int SelectionUIID { get; set; }
        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                SetProperty(ref _selected, value, nameof(Selected));
            }
        }
    }
}
