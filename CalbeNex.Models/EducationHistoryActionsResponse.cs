/*
 * Education-history action result with popup and section-completion flags; the empty constructor
 * leaves EducationHistoryDetails null until a caller assigns it.
 */
namespace CalbeNex.Models
{
    public class EducationHistoryActionsResponse : ResponseBase
    {
        public EducationHistoryInfo EducationHistoryDetails { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        public bool IsBackGroundInformationSectionsCompleted { get; set; }
        public EducationHistoryActionsResponse()
        {
        }
    }
}
