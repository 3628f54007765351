using Xamarin.Forms;

namespace CalbeNex.Controls {

    /// <summary>
    /// TelnotraWebView is a webview with bindable Uri and Html properties.
    /// </summary>
    public class TelnotraWebView : WebView {

        #region URI

        /// <summary>
        /// Property for Uri bindable property.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(string), typeof(TelnotraWebView),
            defaultValue: null,
            propertyChanged: null);

        /// <summary>
        /// Gets Uri
        /// </summary>
        public string Uri {
            get {
                return (string)GetValue(UriProperty);
            }
            set {
                SetValue(UriProperty, value);
            }
        }
        #endregion

        #region HTML

        /// <summary>
        /// Property for HTML bindable property.
        /// </summary>
        public static readonly BindableProperty HtmlProperty = BindableProperty.Create("Html", typeof(string), typeof(TelnotraWebView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        /// <summary>
        /// Gets Html
        /// </summary>
        public string Html {
            get {
                return (string)GetValue(HtmlProperty);
            }
            set {
                SetValue(HtmlProperty, value);
            }
        }
        #endregion
    }
}
