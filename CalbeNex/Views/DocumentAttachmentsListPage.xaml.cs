/*
 * Xamarin.Forms view whose constructor builds its layout from the paired XAML markup.
 */
using Xamarin.Forms;


namespace CalbeNex.Views
{
    public partial class DocumentAttachmentsListPage : ContentView
    {
        public DocumentAttachmentsListPage()
        {
            InitializeComponent();
        }
    }
}
