/*
 * Two flags for timesheet editing and approval management, both false by default.
 */
namespace CalbeNex.Models
{
    public class TimesheetsPermissionMatrix
    {
        public bool TimesheetsEdit { get; set; }
        public bool TimesheetsManageApproval { get; set; }
    }
}
