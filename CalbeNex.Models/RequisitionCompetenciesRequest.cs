namespace CalbeNex.Models
{
    /// <summary>
    /// Paged request; Offset and PageSize select one slice of the competencies.
    /// </summary>
    public class RequisitionCompetenciesRequest : RequestBase
    {
       
        /// <summary>
        /// Gets or sets the req identifier.
        /// </summary>
        /// <value>The req identifier.</value>
        public int ReqID { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        /// <value>The offset.</value>
        public int Offset { get; set; }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public int PageSize { get; set; }
    }
}
