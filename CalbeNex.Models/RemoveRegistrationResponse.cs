/*
 * Response with one flag reporting whether a registration was removed.
 */
namespace CalbeNex.Models
{
    public class RemoveRegistrationResponse : ResponseBase
    {
        public bool RegistrationRemoved { get; set; }
    }
}
