/*
 * A Xamarin.Forms content view whose layout comes from XAML.
 */
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class SubmissionHistoryPage : Xamarin.Forms.ContentView
    {
        public SubmissionHistoryPage()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
