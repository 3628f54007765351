namespace CalbeNex.Models
{
    /// <summary>
    /// One preferred interview date and time as shown in the pickers.
    /// </summary>
    public class InterViewDateTime
    {
        public string PreferredDate { get; set; }
        public string PreferredTime { get; set; }
    }
}
