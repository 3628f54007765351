/*
 * Gives a message-center detail layout two slots, a body and a row of footer buttons, that a
 * containing page fills through the Body and FooterButtons properties.
 */
using Xamarin.CommunityToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseDetailPageMessageCenter : ContentView
    {
        public BaseDetailPageMessageCenter()
        {
            // Creates BodyContent and FooterButtonsContent from the XAML, so both properties work
            // only after this call.
            InitializeComponent();
        }

        public View Body
        {
            get { return BodyContent.Content; }
            // Replaces whatever view the body slot held before.
            set { BodyContent.Content = value; }
        }

        public View FooterButtons
        {
            get { return FooterButtonsContent.Content; }
            set { FooterButtonsContent.Content = value; }
        }
    }
}
