namespace CalbeNex.Models
{
    /// <summary>
    /// The saved timesheet's ID, or a confirmation the user must answer before it is saved.
    /// </summary>
    public class SaveOrSubmitTimesheetResponse : ResponseBase
    {
        public int TimesheetID { get; set; }
        public bool IsSickNegative { get; set; }
        public Confirmation Confirmation { get; set; }
    }
}
