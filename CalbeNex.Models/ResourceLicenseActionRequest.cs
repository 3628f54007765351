/*
 * License action request: ActionName and PkID travel with a ResourceLicenseInfo that the
 * constructor creates.
 */
namespace CalbeNex.Models
{
    public class ResourceLicenseActionRequest : EnrollmentBase
    {
        public ResourceLicenseInfo ResourceLicenseInfo { get; set; }
        public ResourceLicenseActionRequest()
        {
            ResourceLicenseInfo = new ResourceLicenseInfo();
        }
        public string ActionName { get; set; }
        public int PkID { get; set; }
    }
}
