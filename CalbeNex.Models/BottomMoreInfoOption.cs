namespace CalbeNex.Models
{
    /// <summary>
    /// One action of the bottom "more" popup; ID picks the action and Index its place.
    /// </summary>
    public class BottomMoreInfoOption
    {
        public int ID { get; set; }
        public string Caption { get; set; }
        public int Index { get; set; }
    }
}
