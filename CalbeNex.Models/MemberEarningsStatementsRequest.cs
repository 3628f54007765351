namespace CalbeNex.Models
{
    /// <summary>
    /// MemberEarningsStatementsRequest
    /// </summary>
    public class MemberEarningsStatementsRequest:RequestBase
    {
        /// <summary>
        /// Gets/sets datas for earnStatementID
        /// </summary>
        public int EarnStatementID { get; set; }

        /// <summary>
        /// Gets/sets datas for checkNumber
        /// </summary>
        public string CheckNumber { get; set; }

        /// <summary>
        /// Gets/sets datas for clientID
        /// </summary>
        public int ClientID { get; set; }
    }

    /// <summary>
    /// MemberEarningsStatementsResponse
    /// </summary>
    public class MemberEarningsStatementsResponse:ResponseBase
    {
        /// <summary>
        /// Gets/sets datas for OutputPDFstream
        /// </summary>
        public byte[] OutputPDFStream { get; set; }
    }
}
