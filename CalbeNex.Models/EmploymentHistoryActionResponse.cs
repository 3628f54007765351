/*
 * Employment-history action result carrying the record info plus popup and section-completion
 * flags; the constructor creates EmploymentHistoryInfo so it starts non-null.
 */
namespace CalbeNex.Models
{
    public class EmploymentHistoryActionResponse : ResponseBase
    {
        public EmploymentHistoryInfo EmploymentHistoryInfo { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        public bool IsBackGroundInformationSectionsCompleted { get; set; }
        public EmploymentHistoryActionResponse()
        {
            EmploymentHistoryInfo = new EmploymentHistoryInfo();
        }
    }
}
