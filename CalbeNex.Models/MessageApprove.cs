namespace CalbeNex.Models
{
    /// <summary>
    /// One result row of the approval popup.
    /// </summary>
    public class MessageApprove
    {
        public string PkID { get; set; }
        public string Title { get; set; }
        public bool IsSuccess { get; set; }
    }
}
