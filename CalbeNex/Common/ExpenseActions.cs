namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Action IDs an expense report sends: Save and Submit as in SaveSubmitAction, Approve and
    /// Decline as the approval steps' ActionID (3 and 4, as the approve list sends them).
    /// </summary>
    public enum ExpenseActions
    {
        Save = 1,
        Submit = 2,
        Approve = 3,
        Decline = 4
    }
}
