/*
 * Describes one engagement owner. Active and VisibleToVendors each pair a bool with a string form
 * for display, and nothing here keeps each pair in step.
 */
namespace CalbeNex.Models
{
    public class EngagementOwner
    {
        public string EngagementOwnerName { get; set; }

        public bool Active { get; set; }

        public string ActiveValue { get; set; }

        public bool VisibleToVendors { get; set; }

        public string VisibleToVendorsValue { get; set; }

        public string Role { get; set; }

        public int RoleID { get; set; }

        public string DivisionValue { get; set; }
    }
}
