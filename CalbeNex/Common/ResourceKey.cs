namespace CalbeNex.Resx
{
    /// <summary>
    /// Names of keys of AppResources.resx, read with CultureUtility.GetResxNameByValue.
    /// </summary>
    public static class ResourceKey
    {
        public const string Agreement_not_allowed_Add_Timesheet = nameof(Agreement_not_allowed_Add_Timesheet);
        public const string Requisition = nameof(Requisition);
        public const string Select_End_Date = nameof(Select_End_Date);
        public const string Select_Project = nameof(Select_Project);
        public const string Type = nameof(Type);
        public const string agreement_is_not_allowed_to_add_expense = nameof(agreement_is_not_allowed_to_add_expense);
        public const string one_agreement_required = nameof(one_agreement_required);
    }
}
