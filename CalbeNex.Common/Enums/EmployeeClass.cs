namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Members are numbered from one, so a default value of zero matches no member.
    /// </summary>
    public enum EmployeeClass
    {
        EOR = 1,
        SNP = 2,
        SOW = 3,
        /// <summary>
        /// Compared by name with the signed-in user's EmpClassID.
        /// </summary>
        FRS = 4,
        Military = 5

    }
}
