namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the veto reasons of one client.
    /// </summary>
    public class VetoReasonsRequest: RequestBase
    {
        /// <summary>
        /// client id
        /// </summary>
        public int ClientID { set; get; }
    }
}
