/*
 * Hosts a XAML layout and passes its Body property through to the named BodyContent element's
 * Content.
 */
using CalbeNex.Controls;
using Xamarin.Forms;

namespace CalbeNex.ContentViews
{
    public partial class BaseListPage : ContentView
    {
        public BaseListPage()
        {
            // Creates BodyContent, so Body can only be used once the constructor has returned.
            InitializeComponent();
        }

        public View Body { get => BodyContent.Content; set => BodyContent.Content = value; }
    }
}
