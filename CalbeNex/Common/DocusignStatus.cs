namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// DocuSign envelope statuses numbered in the order of DocuSignRecipientStatusCode
    /// (Created = 0), so Sent and Delivered are the 1 and 2 of the pending-signature filter.
    /// </summary>
    public enum DocusignStatus
    {
        Created = 0,
        Sent = 1,
        Delivered = 2
    }
}
