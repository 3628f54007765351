/*
 * Code-behind for a Xamarin.Forms ContentView whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public partial class Pointer_EnrollmentBubble : ContentView
    {
        public Pointer_EnrollmentBubble()
        {
            // Builds the XAML-declared children, which stay unset until this runs.
            InitializeComponent();
        }
    }
}
