/*
 * Employment-history action request: ActionName and PkID travel with an EmploymentHistoryInfo that
 * the constructor creates, so it starts non-null.
 */
namespace CalbeNex.Models
{
    public class EmploymentHistoryActionRequest : EnrollmentBase
    {
        public EmploymentHistoryInfo EmploymentHistoryInfo { get; set; }

        public EmploymentHistoryActionRequest()
        {
            EmploymentHistoryInfo = new EmploymentHistoryInfo();
        }
        public string ActionName { get; set; }
        public int PkID { get; set; }
    }
}
