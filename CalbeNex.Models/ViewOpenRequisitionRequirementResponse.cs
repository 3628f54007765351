/*
 * Returns a requisition's requirements, education level and background check and drug screen
 * settings as customized fields.
 */
namespace CalbeNex.Models
{
    public class ViewOpenRequisitionRequirementResponse : ResponseBase
    {
        public CustomizedField Requirements { get; set; }
        public CustomizedField EducationLevel { get; set; }
        public CustomizedField BackgroundCheckRequired { get; set; }
        public CustomizedField DrugScreenRequired { get; set; }
    }
}
