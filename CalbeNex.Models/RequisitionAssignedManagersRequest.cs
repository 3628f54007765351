namespace CalbeNex.Models
{
    /// <summary>
    /// Request model for RequisitionAssignedManagers.
    /// </summary>
    /// <seealso cref="CalbeNex.Models.RequestBase" />
    public class RequisitionAssignedManagersRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets or sets the requisition template identifier.
        /// </summary>
        /// <value>The requisition template identifier.</value>
        public int ReqTemplateID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [requisition from copy].
        /// </summary>
        /// <value><c>true</c> if [requisition from copy]; otherwise, <c>false</c>.</value>
        public bool ReqFromCopy { get; set; }

        /// <summary>
        /// Gets or sets the requisition identifier.
        /// </summary>
        /// <value>The requisition identifier.</value>
        public int RequisitionID { get; set; }

        /// <summary>
        /// Gets or sets the contact identifier.
        /// </summary>
        /// <value>The contact identifier.</value>
        public int ContactID { get; set; }

        /// <summary>
        /// Gets or sets the organization level identifier.
        /// </summary>
        /// <value>The organization level identifier.</value>
        public int OrganizationLevelID { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        /// <value>The offset.</value>
        public int Offset { get; set; }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public int PageSize { get; set; }
    }
}
