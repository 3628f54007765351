/*
 * Places caller-supplied views into three named content slots from its XAML: a body, a footer
 * button area and a pop-up.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseListPageWithFooter : ContentView
    {
        public BaseListPageWithFooter()
        {
            // Creates BodyContent, FooterButtonsContent and PopUpContent, which the properties
            // below read and write.
            InitializeComponent();
        }

        public View Body
        {
            get { return BodyContent.Content; }
            // Assigning replaces whatever view the slot held.
            set { BodyContent.Content = value; }
        }

        public View FooterButtons
        {
            get { return FooterButtonsContent.Content; }
            set { FooterButtonsContent.Content = value; }
        }
        
        public View PopUp
        {
            get { return PopUpContent.Content; }
            set { PopUpContent.Content = value; }
        }
    }
}
