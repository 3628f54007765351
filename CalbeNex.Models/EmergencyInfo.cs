/*
 * Models the emergency-contact step of enrollment: a load request and its response, and a save
 * request that posts an EmergencyInfo back. Each constructor creates its nested objects up front.
 * Callers can set fields on a new response or save request without null checks on EmergencyInfo,
 * its AddressInfo and PhoneInfo, or the template and navigation objects.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class EmergencyInfoRequest : EnrollmentBase
    {       
    }
    public class EmergencyInfoResponse : ResponseBase
    {
        public EmergencyInfoResponse()
        {
            EmergencyInfo = new EmergencyInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
        public EmergencyInfo EmergencyInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
    }

    public class SaveEmergencyInfoRequest : EnrollmentBase
    {
        public SaveEmergencyInfoRequest() 
        {
            EmergencyInfo = new EmergencyInfo();
        }
        public EmergencyInfo EmergencyInfo { get; set; }
    }
    public class SaveEmergencyInfoResponse : ResponseBase
    {

    }
    public class EmergencyInfo
    {
        public EmergencyInfo()
        {
            this.AddressInfo = new AddressInfo();
            this.PhoneInfo = new PhoneInfo();
        }
        public CustomizedField EmerFirstName { get; set; }
        public CustomizedField EmerMidName { get; set; }
        public CustomizedField EmerLastName { get; set; }
        public CustomizedField EmerRelation { get; set; }
        /// <summary>
        /// The constructor does not create this list, unlike AddressInfo and PhoneInfo. It stays
        /// null until assigned, so code that enumerates it must check for null first.
        /// </summary>
        public List<SelectListItem> RelationshipList { get; set; }
        public CustomizedField EmergencyEmailaddress { get; set; }
        public AddressInfo AddressInfo { get; set; }
        public PhoneInfo PhoneInfo { get; set; }
        public int ClientID { get; set; }
    }
}
