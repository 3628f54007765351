/*
 * References action result with popup and section-completion flags; the constructor creates
 * ReferencesInfo so it starts non-null.
 */
namespace CalbeNex.Models
{
    public class ResourceReferencesActionResponse : ResponseBase
    {
        public ReferencesInfo ReferencesInfo { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        public bool IsBackGroundInformationSectionsCompleted { get; set; }
        public ResourceReferencesActionResponse()
        {
            ReferencesInfo = new ReferencesInfo();
        }
    }
}
