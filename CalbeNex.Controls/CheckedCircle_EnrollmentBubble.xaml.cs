/*
 * Code-behind for a XAML-defined content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public partial class CheckedCircle_EnrollmentBubble : ContentView
    {
        public CheckedCircle_EnrollmentBubble()
        {
            InitializeComponent();
        }


    }
}
