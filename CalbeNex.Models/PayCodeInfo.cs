namespace CalbeNex.Models
{
    /// <summary>
    /// A pay code a time entry can be booked on.
    /// </summary>
    public class PayCodeInfo
    {
        public int PayCodeID { get; set; }
        public string PayCodeName { get; set; }
        public int PayCodeRateTypeID { get; set; }
        public string UnitHeader { get; set; }
        public bool IsUnitsDropdownVisibleForPeriodicDetail { get; set; }
    }
}
