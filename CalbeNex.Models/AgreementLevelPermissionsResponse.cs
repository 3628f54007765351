namespace CalbeNex.Models
{
    /// <summary>
    /// What the user may do with timesheets and expenses under the chosen agreement.
    /// </summary>
    public class AgreementLevelPermissionsResponse : ResponseBase
    {
        public bool AllowToAddTimesheet { get; set; }
        public bool? AllowToSubmitTimesheet { get; set; }
        public bool AllowToAddExpense { get; set; }
        public bool? AllowToSubmitExpense { get; set; }
    }
}
