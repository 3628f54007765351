namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Represents the DocuSign recipient status codes.
    /// </summary>
    public class DocuSignRecipientStatusCode
    {
        /// <summary>
        /// Created status of the recipient.
        /// </summary>
        public const string Created = "Created";

        /// <summary>
        /// Sent status of the recipient indicates the recipient has been sent an email notification that they are to receive the Envelope.
        /// </summary>
        public const string Sent = "Sent";

        /// <summary>
        /// Delivered status of the recipient indicates the recipient has been delivered the Envelope.
        /// </summary>
        public const string Delivered = "Delivered";

        /// <summary>
        /// Signed status of the recipient indicates the recipient has finished signing the Envelope.
        /// </summary>
        public const string Signed = "Signed";

        /// <summary>
        /// Declined status of the recipient indicates the recipient has declined signing the Envelope.
        /// </summary>
        public const string Declined = "Declined";

        /// <summary>
        /// Completed status of the recipient indicates the recipient has finished all of their actions for the Envelope.
        /// </summary>
        public const string Completed = "Completed";

        /// <summary>
        /// FaxPending status of the recipient indicates the recipient has one or more pending faxes for the Envelope.
        /// </summary>
        public const string FaxPending = "FaxPending";

        /// <summary>
        /// AutoResponded status of the recipient indicates the recipient responded to sent Envelope.
        /// </summary>
        public const string AutoResponded = "AutoResponded";
    }
}
