/*
 * Response returning three strings: DocApiKey, DocApiValue and DocIntKey.
 */
namespace CalbeNex.Models
{
    public class InitializeDocuSignResponse : ResponseBase
    {
        public string DocApiKey { get; set; }
        public string DocApiValue { get; set; }
        public string DocIntKey { get; set; }
    }
}
