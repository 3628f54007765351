/*
 * Links a permission name to a module and an optional requisition type.
 */
namespace CalbeNex.Models
{
    public class RolesPermissionMapping
    {
        public string PermissionName { get; set; }

        public int ModuleID { get; set; }

        public int? RequisitionTypeID { get; set; }
    }
}
