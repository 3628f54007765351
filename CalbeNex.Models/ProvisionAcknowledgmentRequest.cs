namespace CalbeNex.Models
{
    /// <summary>
    /// ProvisionAcknowledgmentRequest request
    /// </summary>
    public class ProvisionAcknowledgmentRequest:RequestBase
    {
    }
}
