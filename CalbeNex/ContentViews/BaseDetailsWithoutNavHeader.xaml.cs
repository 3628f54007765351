/*
 * A reusable Xamarin.Forms view whose callers supply a body and footer buttons; both properties
 * forward to content holders built from the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseDetailsWithoutNavHeader : ContentView
    {
        public BaseDetailsWithoutNavHeader()
        {
            // Must run first, since it creates the BodyContent and FooterButtonsContent holders
            // that both properties read and write.
            InitializeComponent();
        }

        public View Body
        {
            get => BodyContent.Content;
            set => BodyContent.Content = value;
        }

        public View FooterButtons
        {
            get => FooterButtonsContent.Content;
            set => FooterButtonsContent.Content = value;
        }
    }
}
