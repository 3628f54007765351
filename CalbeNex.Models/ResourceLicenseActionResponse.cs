/*
 * License action result with popup and section-completion flags; the constructor creates
 * ResourceLicenseInfo so it starts non-null.
 */
namespace CalbeNex.Models
{
    public class ResourceLicenseActionResponse : ResponseBase
    {
        public ResourceLicenseInfo ResourceLicenseInfo { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        public bool IsBackGroundInformationSectionsCompleted { get; set; }
        public ResourceLicenseActionResponse()
        {
            ResourceLicenseInfo = new ResourceLicenseInfo();
        }
    }
}
