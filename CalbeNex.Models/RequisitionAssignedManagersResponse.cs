using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// Response model for Requisition Assigned Managers.
    /// </summary>
    /// <seealso cref="CalbeNex.Models.ResponseBase" />
    public class RequisitionAssignedManagersResponse : ResponseBase
    {
        /// <summary>
        /// The requisition assigned managers
        /// </summary>
        private List<RequisitionAssignedManager> requisitionAssignedManagers;

        /// <summary>
        /// The roles
        /// </summary>
        private List<Role> roles;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequisitionAssignedManagersResponse"/> class.
        /// </summary>
        public RequisitionAssignedManagersResponse()
        {
            // Both lists start empty so a reply missing either still binds without null checks.
            requisitionAssignedManagers = new List<RequisitionAssignedManager>();
            roles = new List<Role>();
        }

        /// <summary>
        /// Gets or sets the requisition assigned managers.
        /// </summary>
        /// <value>The requisition assigned managers.</value>
        public List<RequisitionAssignedManager> RequisitionAssignedManagers
        {
            get { return requisitionAssignedManagers; }
            set { requisitionAssignedManagers = value; }
        }

        /// <summary>
        /// Gets or sets the roles.
        /// </summary>
        /// <value>The roles.</value>
        public List<Role> Roles { get { return roles; } set { roles = value; } }

        /// <summary>
        /// Gets or sets the size of the record.
        /// </summary>
        /// <value>The size of the record.</value>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// Role option; both members are strings, unlike RequisitionAssignedManager.Role, which is a
    /// nullable int.
    /// </summary>
    public class Role
    {
        /// <summary>
        /// Gets or sets the role identifier.
        /// </summary>
        /// <value>The role identifier.</value>
        public string RoleID { get; set; }

        /// <summary>
        /// Gets or sets the roles.
        /// </summary>
        /// <value>The roles.</value>
        public string Roles { get; set; }
    }

    /// <summary>
    /// One assigned manager; the flags are shown as localized Yes or No text.
    /// </summary>
    public class RequisitionAssignedManager
    {
        /// <summary>
        /// Gets or sets the name of the requisition owner.
        /// </summary>
        /// <value>The name of the requisition owner.</value>
        public string RequisitionOwnerName { get; set; }

        /// <summary>
        /// Gets or sets the full name of the contact.
        /// </summary>
        /// <value>The full name of the contact.</value>
        public string ContactFullName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RequisitionAssignedManager"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [visible to vendors].
        /// </summary>
        /// <value><c>null</c> if [visible to vendors] contains no value, <c>true</c> if [visible to vendors]; otherwise, <c>false</c>.</value>
        public bool? VisibleToVendors { get; set; }

        /// <summary>
        /// Role ID in Requisition Assigned Managers screen.
        /// </summary>
        public int? Role { get; set; }

        /// <summary>
        /// Gets the visible to vendors text.
        /// </summary>
        /// <value>The visible to vendors text.</value>
        public string VisibleToVendorsText
        {
            get
            {
                // Null and false both display as "No"; only an explicit true displays as "Yes".
                if (VisibleToVendors != true)
                    return CultureUtility.GetResxNameByValue("No", false);
                else
                    return CultureUtility.GetResxNameByValue("Yes", false);
            }
        }

        /// <summary>
        /// Gets the is active text.
        /// </summary>
        /// <value>The is active text.</value>
        public string IsActiveText
        {
            get
            {
                // IsActive is a plain bool, so there is no null case here, unlike
                // VisibleToVendors.
                if (!IsActive)

                    return CultureUtility.GetResxNameByValue("No", false);
                else
                    return CultureUtility.GetResxNameByValue("Yes", false);
            }
        }

        /// <summary>
        /// Gets or sets the name of the role.
        /// </summary>
        /// <value>The name of the role.</value>
        public string RoleName { get; set; }

        /// <summary>
        /// The IsFromSowRequistion in Requisition Assigned Managers screen.
        /// </summary>
        public bool IsFromSowRequistion { get; set; }

        /// <summary>
        /// The IsFromRequisition in Requisition Assigned Managers screen.
        /// </summary>
        public bool IsFromRequisition { get; set; }
    }


}
