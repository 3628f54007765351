/*
 * Asks for the preferred-language choices available to the given client.
 */
namespace CalbeNex.Models
{
    public class PreferrableLanguageRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
