/*
 * One health insurance source type a user can tick, with a selection flag that raises change
 * notice.
 */
namespace CalbeNex.Models
{
    public class HealthInsuranceSourceTypeInfo : ModelBase
    {
        private bool _isSelected;
        public int HealthInsuranceSourceTypeID { get; set; }
        public string HealthInsuranceSourcetype { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                // Goes through ModelBase.SetProperty rather than setting the field directly, so
                // any change notice ModelBase gives fires when the box is ticked or cleared.
                SetProperty(ref _isSelected, value);
            }
        }
    }
}
