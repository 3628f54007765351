/*
 * Asks for out-of-office settings one page at a time, with an optional client ID.
 */
namespace CalbeNex.Models
{
    public class OutOfOfficeSettingsRequest : RequestBase
    {
        public int? ClientID { get; set; }

        public int Offset { get; set; }

        public int PageSize { get; set; }
    }
}
