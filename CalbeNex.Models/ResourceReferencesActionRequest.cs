/*
 * References action request: ActionName and PkID travel with a ReferencesInfo that the constructor
 * creates.
 */
namespace CalbeNex.Models
{
    public class ResourceReferencesActionRequest : EnrollmentBase
    {
        public ReferencesInfo ReferencesInfo { get; set; }
        public ResourceReferencesActionRequest()
        {
            ReferencesInfo = new ReferencesInfo();
        }
        public string ActionName { get; set; }
        public int PkID { get; set; }

    }
}
