/*
 * Vendor and client pairing for a list row, with a count string and a bubble-visibility flag.
 */
namespace CalbeNex.Models
{
    public class VendorDetails : ModelBase
    {
        public int VendorID { get; set; }

        public string VendorName { get; set; }

        public int ClientID { get; set; }

        public string ClientName { get; set; }

        public string Counts { get; set; }

        /// <summary>
        /// Only this value goes through SetProperty, and nothing here ties it to Counts.
        /// </summary>
        private bool _isBubbleCountVisible;
        public bool IsBubbleCountVisible
        {
            get
            {
                return _isBubbleCountVisible;
            }
            set
            {
                SetProperty(ref _isBubbleCountVisible, value);
            }
        }
    }
}
