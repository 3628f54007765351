/*
 * Defines timesheet kind and timesheet status codes as enums with explicit integer values.
 */
namespace CalbeNex.Utilities.Enums
{
    /// <summary>
    /// Each member is a distinct power of two, so values can be combined with bitwise OR and tested
    /// with AND.
    /// </summary>
    public enum TimesheetType
    {
        Hourly = 1,
        Periodic = 2,
        Milestone = 8,
        DailyWithHourlyDetail = 16,
        HourlyWithDetail = 32,
        PeriodicWithDetail = 64,
        PeriodicDaily = 128
    }

    /// <summary>
    /// Status values are also distinct powers of two, and a stored integer maps back only by its
    /// exact value.
    /// </summary>
    public enum TimesheetStatus
    {
        InProgress = 1,
        Waiting_for_Manager_Approval = 2,
        WaitingForZCProcessing = 4,
        Approved = 8,
        Processing = 16,
        Fully_Paid = 32,
        Declined = 64,
        Locked = 512,
        Voided = 1024,
        Unapproved_Payroll = 2048,
        Paid_Unapproved = 4096,
        Fully_Paid_Approved = 8192
    }
}
