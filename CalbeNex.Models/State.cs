namespace CalbeNex.Models
{
    /// <summary>
    /// A state or province of the state picker.
    /// </summary>
    public class State
    {
        public string StateID { get; set; }
        public string StateCode { get; set; }
        public string StateName { get; set; }
    }
}
