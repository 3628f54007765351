using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Utilities.Extensions
{
    /// <summary>
    /// {i18n:Translate Key}: the text of a resource key, read through CultureUtility. Set to a
    /// FormattedString property (Label.FormattedText) it gives a FormattedString, else a string;
    /// without a service provider it gives the string.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        /// <summary>Adds ": " after the text, for a caption followed by its value.</summary>
        public bool IsTitle { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            string text = CultureUtility.GetResxNameByValue(Text, IsTitle);
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            Type targetType = (target?.TargetProperty as BindableProperty)?.ReturnType ?? (target?.TargetProperty as PropertyInfo)?.PropertyType;
            if (targetType == typeof(FormattedString))
            {
                return (FormattedString)text;
            }
            return text;
        }
    }
}
