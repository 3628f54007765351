namespace CalbeNex.Models
{
    /// <summary>
    /// Credentials and device details sent to sign in.
    /// </summary>
    public class LoginRequest : RequestBase
    {
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string DeviceID { get; set; }
        public string DeviceToken { get; set; }
        public string BuildVersionNo { get; set; }
        public bool IsMFACookiePresent { get; set; }
    }
}
