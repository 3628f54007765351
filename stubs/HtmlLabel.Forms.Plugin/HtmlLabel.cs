// Stands in for Xam.Plugin.HtmlLabel's HtmlLabel: a plain Label holding its (HTML) text as is.
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
    }
}
