namespace CalbeNex.Models
{
    /// <summary>
    /// Agreement-wide switches for the signed-in user. The nullable ones are shown only when true;
    /// null means the server did not say.
    /// </summary>
    public class UserPermissions
    {
        public bool? AllowToAddTimesheet { get; set; }
        public bool? AllowToSubmitTimesheet { get; set; }
        public bool? AllowToAddExpense { get; set; }
        public bool? AllowToSubmitExpense { get; set; }
        public bool? AllowEngagement { get; set; }
        public bool? AllowRequisitions { get; set; }
        public bool? AllowSOWRequisition { get; set; }
        public bool? AllowRFPCreation { get; set; }
        public bool AllowMiscDocs { get; set; }
        public bool IsMiscDocsApproval { get; set; }
        public bool IsZCWAccessible { get; set; }
        public bool IsClientExpenseModuleEnabled { get; set; }
        public bool EquipmentAcknowledgmentVisible { get; set; }
    }
}
