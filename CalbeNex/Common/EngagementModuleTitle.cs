namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// The module of a left-menu entry and dashboard tile (LeftNavigationData.ObjectType), by the
    /// module's object type.
    /// </summary>
    public enum EngagementModuleTitle
    {
        StaffAugmentationRequisition = ObjectType.Requisition,
        MyExpense = ObjectType.Expenses,
        MyTime = ObjectType.Timesheet,
        ManageSubmission = ObjectType.ReqSubmission,
        MyDocusignDocuments = ObjectType.Documents,
        ServiceInvoice = ObjectType.SOWServiceInvoice,
        ManageEngagement = ObjectType.SOWEngagement,
        MyProfile = ObjectType.MyProfile,
        MyTimeAndExpense = ObjectType.TimesheetAndExpenses
    }
}
