/*
 * Layout view whose four properties each get or set the Content of a container named in its XAML,
 * so a page can supply the header, body, footer buttons and confirm pop-up.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseListWithoutNavHeaderView : ContentView
    {
        public BaseListWithoutNavHeaderView()
        {
            // This builds the named XAML containers that the properties forward to, so it must run
            // before any of them is used.
            InitializeComponent();
        }

        public View Body { get => BodyContent.Content; set => BodyContent.Content = value; }

        public View FooterButtons { get => FooterButtonsContent.Content; set => FooterButtonsContent.Content = value; }

        public View Header { get => HeaderContent.Content; set => HeaderContent.Content = value; }

        public View ConfirmPopUp { get => ConfirmPopUpContent.Content; set => ConfirmPopUpContent.Content = value; }
    }
}
