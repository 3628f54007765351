/*
 * Education-history action request: ActionName and PkID travel with an EducationHistoryInfo that
 * the constructor creates, so it starts non-null.
 */
namespace CalbeNex.Models
{
    public class EducationHistoryActionsRequest : EnrollmentBase
    {
        public EducationHistoryInfo EducationHistoryInfo { get; set; }
        public EducationHistoryActionsRequest()
        {
            EducationHistoryInfo = new EducationHistoryInfo();
        }

        public string ActionName { get; set; }
        public int PkID { get; set; }
    }
}
