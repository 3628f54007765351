/*
 * Carries the current password, the new one and its retyped confirmation.
 */
namespace CalbeNex.Models
{
    public class UpdateUserPasswordRequest : RequestBase
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }

        public string RetypeNewPassword { get; set; }
    }
}
