namespace CalbeNex.Models
{
   /// <summary>
   /// IsPIReq asks for the schedule as it applies to that kind of requisition.
   /// </summary>
   public class RequisitionWorkScheduleRequest: RequestBase
    {
        /// <summary>
        /// Gets or sets the req identifier.
        /// </summary>
        /// <value>The req identifier.</value>
        public int ReqID { get; set; }
        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public int ClientID { get; set; }
        public bool IsPIReq { get; set; }
    }
}
