namespace CalbeNex.Models
{
    /// <summary>
    /// ProjectHeaderInfoRequest
    /// </summary>
    public class ProjectHeaderInfoRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets ProjectID for Request
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets ClientID for Request
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets/sets ContactID for Request
        /// </summary>
        public int ContactID { get; set; }
    }

    /// <summary>
    /// ProjectHeaderInfoResponse
    /// </summary>
    public class ProjectHeaderInfoResponse : ResponseBase
    {
        /// <summary>
        /// Creates every nested header object up front so views can bind into them without null
        /// checks, even on an empty reply.
        /// </summary>
        public ProjectHeaderInfoResponse()
        {
            // Stored in a backing field; the setter still lets callers replace it with null.
            projectHeaderInfo = new ProjectHeaderInfo();
            this.ManagedProject = new ManagedProject();
            // ActualSpend and SpendLimit each start with an empty PayCodes list through the
            // SpendLimit constructor.
            this.ActualSpend = new ActualSpend();
            this.SpendLimit = new SpendLimit();
            // EstimatedSpend starts with zeros and null strings; its total is not computed here.
            this.EstimatedSpend = new EstimatedSpend();
        }

        /// <summary>
        /// Gets/sets ProjectHeaderInfo
        /// </summary>
        private ProjectHeaderInfo projectHeaderInfo;
        public ProjectHeaderInfo ProjectHeaderInfo
        {
            get { return projectHeaderInfo; }
            set { projectHeaderInfo = value; }
        }

        /// <summary>
        /// Gets/sets project trackcode assign permission
        /// </summary>
        public bool HasAssignTrackcodePermission { get; set; }

        /// <summary>
        /// Gets/sets project trackcode add permission
        /// </summary>
        public bool HasAddTrackcodePermission { get; set; }

        /// <summary>
        /// Gets/sets projStatusTypeID
        /// </summary>
        public int ProjStatusID { get; set; }

        /// <summary>
        /// Gets/sets projVerison
        /// </summary>
        public string ProjectVersion { get; set; }
        /// <summary>
        /// Gets/sets division
        /// </summary>
        public string Division { get; set; }

        /// <summary>
        /// Gets/sets ManagedProject
        /// </summary> 
        public ManagedProject ManagedProject { get; set; }


        /// <summary>        
        /// Gets/sets ActualSpend 
        /// </summary>
        public ActualSpend ActualSpend { get; set; }
        /// <summary>        
        /// Gets/sets SpendLimit 
        /// </summary>
        public SpendLimit SpendLimit { get; set; }
        /// <summary>
        /// Gets/sets EstimatedSpend
        /// </summary>
        public EstimatedSpend EstimatedSpend { get; set; }
    }
}
