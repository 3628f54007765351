/*
 * Shapes a paged, filterable and sortable worker list for one engagement.
 * GetEngagementWorkerRequest names the engagement and client, gives Offset and PageSize for the
 * page, and nests a WorkerFilterData that holds the filter values and the sort column and
 * direction. GetEngagementWorkerResponse returns a page of WorkerInfo rows and a RecordCount. Each
 * WorkerInfo pairs CustomizedField entries for the shown columns with typed values such as dates,
 * rate and ids.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class WorkerInfo
    {
        public CustomizedField SelectedWorkersID { get; set; }
        public CustomizedField SelectWorkerLastName { get; set; }
        public CustomizedField SelectedWorkersFirstName { get; set; }
        public CustomizedField SelectedWorkersType { get; set; }
        public CustomizedField SelectedWorkersServiceCategory { get; set; }
        public CustomizedField SelectedWorkersStartDate { get; set; }
        public CustomizedField SelectedWorkersEndDate { get; set; }
        public CustomizedField SelectedWorkersLocationType { get; set; }
        public CustomizedField SelectedWorkersRate { get; set; }
        public CustomizedField SelectedWorkersUOM { get; set; }
        /// <summary>
        /// A typed value kept beside the CustomizedField columns. DateTime is a value type, so when
        /// unset this reads DateTime.MinValue, not null.
        /// </summary>
        public System.DateTime StratDate { get; set; }

        public System.DateTime EndDate { get; set; }
        public string ProvisioningStatusName { get; set; }

        public decimal Rate { get; set; }
        public int JobCatID { get; set; }
        public int UomId { get; set; }
        public int LocationId { get; set; }
        public string Workername { get; set; }
        public string WorkerDisplayName { get; set; }
        public bool IsWorkerRateVisible { get; set; }

        public CustomizedField SelectedWorkersLocation { get; set; }
        public CustomizedField SelectedWorkersManager { get; set; }
        public CustomizedField SelectedWorkersUnits { get; set; }
        public CustomizedField SelectedWorkersCost { get; set; }
    }

    public class WorkerFilterData
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Type { get; set; }
        public int ServiceCatId { get; set; }
        /// <summary>
        /// The date bounds are strings, not DateTime, so their format is up to the code that parses
        /// them.
        /// </summary>
        public string MinStartDate { get; set; }
        public string MaxStartDate { get; set; }

        public string MinEndDate { get; set; }

        public string MaxEndDate { get; set; }

        public int LocationId { get; set; }

        public string Rate { get; set; }

        public int UomId { get; set; }

        public bool isGreater { get; set; }

        public string LocationType { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public string WorkersLocation { get; set; }
        public string WorkersManager { get; set; }
        public string WorkersUnits { get; set; }
        public string WorkersCost { get; set; }
    }
    public class GetEngagementWorkerRequest : RequestBase
    {
        public int EngagementID { get; set; }
        public int ClientID { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }

        public WorkerFilterData FilterData { get; set; }
    }

    public class GetEngagementWorkerResponse : ResponseBase
    {
        private List<WorkerInfo> _EngagementWorker;

        /// <summary>
        /// Creates an empty list on the first read. Callers can enumerate or add to
        /// EngagementWorker without a null check, even when deserialization leaves it unset.
        /// Assigning null clears the field, and the next read creates a new empty list.
        /// </summary>
        public List<WorkerInfo> EngagementWorker
        {
            get => _EngagementWorker ?? (_EngagementWorker = new List<WorkerInfo>());
            set => _EngagementWorker = value;
        }
        public int RecordCount { get; set; }
        public bool IsProvisioningStatusNameColumnVisible { get; set; }
    }
}
