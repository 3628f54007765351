/*
 * Builds a reusable content view whose layout and controls come from paired XAML markup.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class InterviewHistoryPage : ContentView
    {
        public InterviewHistoryPage()
        {
            InitializeComponent();
        }       
    }
}
