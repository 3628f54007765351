namespace CalbeNex.Models
{
    /// <summary>
    /// Temp Password Change Request class
    /// </summary>
    public class TempPasswordChangeRequest : RequestBase
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmNewPassword { get; set; }
    }

    /// <summary>
    /// Temp Password Change Response class
    /// </summary>
    public class TempPasswordChangeResponse : ResponseBase
    {        
    }
}
