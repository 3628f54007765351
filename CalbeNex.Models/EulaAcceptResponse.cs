/*
 * Adds nothing to ResponseBase; callers read only ResultSuccess and ResultMessages.
 */
namespace CalbeNex.Models
{
	public class EulaAcceptResponse : ResponseBase
    {
	}
}
