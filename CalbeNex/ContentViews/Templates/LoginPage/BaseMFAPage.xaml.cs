/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in the paired XAML and
 * compiled at build time; it adds no logic of its own.
 */
using System.Net.Http;
using CalbeNex.CoreServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews.Templates.LoginPage
{
    /// <summary>
    /// Base MFA Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseMFAPage : ContentView
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseMFAPage()
        {
            // Builds the child elements declared in the XAML, so named elements are usable only
            // after this call.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
