namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// The enrollment statuses in which an enrollment step stays editable.
    /// </summary>
    public enum EnrollmentStatusName
    {
        NotStarted = 0,
        InProgress = EnrollmentStatus.InProgress
    }
}
