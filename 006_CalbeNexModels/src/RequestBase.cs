namespace CalbeNex.Models
{
	/// <summary>
	/// Every request carries the logged on user for the server to act for.
	/// </summary>
	public class RequestBase
    {
        public UserInfo LoggedonUser { get; set; }
    }
}
