/*
 * Returns the GDPR EULA body text and its header text.
 */
namespace CalbeNex.Models
{
	public class EulaTextResponse : ResponseBase
    {
        public string GDPREulaText { get; set; }
        public string GDPREulaHeaderText { get; set; }
	}
}
