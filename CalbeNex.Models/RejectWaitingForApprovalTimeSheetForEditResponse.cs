/*
 * Adds no members, so every result is carried by what ResponseBase defines.
 */
using CalbeNex.Models;

namespace CalbeNex.Models
{
    public class RejectWaitingForApprovalTimeSheetForEditResponse : ResponseBase
    {
    }
}
