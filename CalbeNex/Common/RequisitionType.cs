namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Requisition type IDs (ReqTypeID) of the approval and engagement lists.
    /// </summary>
    public enum RequisitionType
    {
        StaffAugmentation = 1,
        StatementOfWork = 2
    }
}
