/*
 * A compiled XAML view that shows whatever view callers assign to Body inside its inner
 * BodyContent container.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseSelectionListPage : ContentView
    {
        public BaseSelectionListPage()
        {
            // Must run first, because it builds BodyContent from the XAML that Body reads and
            // writes.
            InitializeComponent();
        }

        /// <summary>
        /// Holds no state of its own and passes gets and sets straight to BodyContent.Content.
        /// </summary>
        public View Body
        {
            get
            {
                return BodyContent.Content;
            }
            set
            {
                BodyContent.Content = value;
            }
        }
    }
}
