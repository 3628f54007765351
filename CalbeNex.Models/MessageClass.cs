namespace CalbeNex.Models
{
    /// <summary>
    /// Message sent through MessagingCenter; Title names the event, for example "done".
    /// </summary>
    public class MessageClass
    {
        public string Title { get; set; }
    }
}
