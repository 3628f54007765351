/*
 * Reusable content view that callers fill with a main body and a decision popup, each property
 * passing straight through to the Content of a container defined in the XAML.
 */
namespace CalbeNex.ContentViews
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Internals;

    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BaseApproveListContentView : ContentView
    {
        public BaseApproveListContentView()
        {
            // Must run first, because it creates BodyContent and ActionDecisionPopupContent, which
            // both properties use.
            InitializeComponent();
        }

        public View Body
        {
            get { return BodyContent.Content; }
            set { BodyContent.Content = value; }
        }

        public View ActionDecisionPopup
        {
            get { return ActionDecisionPopupContent.Content; }
            set { ActionDecisionPopupContent.Content = value; }
        }
    }
}
