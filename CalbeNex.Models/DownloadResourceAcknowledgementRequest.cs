/*
 * Has no fields of its own; it sends only the inherited LoggedonUser.
 */
namespace CalbeNex.Models
{
	public class DownloadResourceAcknowledgementRequest : RequestBase
    {
    }
}
