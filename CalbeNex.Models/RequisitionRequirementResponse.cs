namespace CalbeNex.Models
{
    /// <summary>
    /// Both the description and the requirements are text fields with their own display settings.
    /// </summary>
    public class RequisitionRequirementResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the req description.
        /// </summary>
        /// <value>The req description.</value>
        public CustomizedField ReqDescription { get; set; }

        /// <summary>
        /// Gets or sets the req requirements.
        /// </summary>
        /// <value>The req requirements.</value>
        public CustomizedField ReqRequirements { get; set; }

    }
}
