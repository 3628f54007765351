/*
 * Adds no members, so only what ResponseBase defines is returned.
 */
namespace CalbeNex.Models
{
    public class UpdateUserDossierDetailsResponse : ResponseBase
    {
    }
}
