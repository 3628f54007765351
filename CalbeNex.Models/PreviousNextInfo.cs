/*
 * Carries the previous, current and next step IDs with button visibility; the IDs default to 0 and
 * both visibility flags start false.
 */
using System.ComponentModel.DataAnnotations;
namespace CalbeNex.Models
{
    public class PreviousNextInfo
    {
        public int PreviousStepID { get; set; }
        public int CurrentStepID { get; set; }
        public int NextStepID { get; set; }
        public int EnrollmentStatusID { get; set; }
        public bool PreviousButtonVisible { get; set; }
        public bool NextButtonVisible { get; set; }        
    }
}
