/*
 * Adds no members to ResponseBase; it carries only the inherited response fields.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class SaveContactInfoResponse : ResponseBase
    {
    }
}
