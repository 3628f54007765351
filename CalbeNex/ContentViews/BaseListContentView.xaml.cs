/*
 * A list container view that lets a page supply its body, popup and confirmation popup by
 * forwarding each property to a matching content holder from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseListContentView : ContentView
    {
        public BaseListContentView()
        {
            // This call creates the named holders that all three properties read and write.
            InitializeComponent();
        }

        public View Body
        {
            get { return BodyContent.Content; }
            set { BodyContent.Content = value; }
        }

        public View PopUp
        {
            get { return PopUpContent.Content; }
            set { PopUpContent.Content = value; }
        }

        public View ConfirmPopUp
        {
            get { return ConfirmPopUpContent.Content; }
            set { ConfirmPopUpContent.Content = value; }
        }
    }
}
