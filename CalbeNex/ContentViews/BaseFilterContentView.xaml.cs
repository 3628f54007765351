/*
 * Lets a filter panel be assembled from four caller-supplied views (header, sort field, sort order
 * and body), each placed into a matching named content holder from the XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class BaseFilterContentView : ContentView
    {
        public BaseFilterContentView() : base()
        {
            // Creates the named holders that every property below forwards to, so it must run
            // before any of them is read or set.
            InitializeComponent();
        }

        /// <summary>
        /// Stores nothing itself; getting or setting reads or replaces HeaderContent's single
        /// child, and SortBy, SortOrder and Body do the same with their own holders.
        /// </summary>
        public View Header
        {
            set => HeaderContent.Content = value;
            get => HeaderContent.Content;
        }


        public View SortBy
        {
            set => SortByContent.Content = value;
            get => SortByContent.Content;
        }

        public View SortOrder
        {
            set => SortOrderContent.Content = value;
            get => SortOrderContent.Content;
        }


        public View Body
        {
            set => BodyContent.Content = value;
            get => BodyContent.Content;
        }
    }
}
