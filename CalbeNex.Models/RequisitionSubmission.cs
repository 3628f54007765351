/*
 * Row for one submission in the list returned by RequisitionSubmissionsForSupplierResponse,
 * holding display strings, CustomizedField rates and IDs. Only IsWithDrawLinkVisible goes through
 * ModelBase's SetProperty. The two visibility properties are computed from Xamarin.Forms
 * Device.Idiom on every read.
 */
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace CalbeNex.Models
{
    [DataContract]
    public class RequisitionSubmission : ModelBase
    {
        private bool _isWithDrawLinkVisible;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public bool Interview { get; set; }

        [DataMember]
        public string SubmitDate { get; set; }

        [DataMember]
        public CustomizedField ResourcePayRate { get; set; }

        [DataMember]
        public CustomizedField SupplierBillRate { get; set; }

        [DataMember]
        public string Difference { get; set; }

        [DataMember]
        public int ReqCandID { get; set; } 

        [DataMember]
        public bool IsWithDrawLinkVisible
        {
            get
            {
                return _isWithDrawLinkVisible;
            }
            set
            {
                // The write goes through SetProperty, so a change made after load passes through
                // ModelBase's handling.
                SetProperty(ref _isWithDrawLinkVisible, value);
            }
        }

        [DataMember]
        public int ReqSubID { get; set; }

        [DataMember]
        public int ReqSubStatusID { get; set; }
        //Indicates if it's a tablet or a phone
        public bool PhoneButtonsVisibility => Device.Idiom == TargetIdiom.Phone;
        /// <summary>
        /// Neither property is a DataMember, and on idioms other than phone or tablet, such as
        /// desktop, both return false.
        /// </summary>
        public bool TabletButtonsVisibility => Device.Idiom == TargetIdiom.Tablet;
    }
}
