/*
 * Response type that adds no members of its own to ResponseBase.
 */
namespace CalbeNex.Models
{
  public  class AcknowledgeDecisionResponse:ResponseBase
    {
    }
}
