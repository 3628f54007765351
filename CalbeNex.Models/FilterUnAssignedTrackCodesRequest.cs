namespace CalbeNex.Models
{
    /// <summary>
    /// Filters and pages a project's assigned or unassigned track codes.
    /// </summary>
    public class FilterUnAssignedTrackCodesRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public string TrackCode { get; set; }
        public string TrackCodeName { get; set; }
        public string TrackCodeAssigned { get; set; }
        public bool IsUnassginedFilter { get; set; }
        public int OffSet { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
