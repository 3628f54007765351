/*
 * Code-behind for a Xamarin.Forms page whose only behaviour is loading its XAML-declared layout.
 */
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using CalbeNex.Utilities.Extensions;
using CalbeNex.Controls;

namespace CalbeNex.Views
{
    public partial class MessageCenterReplyPage : ContentPage
    {
        public MessageCenterReplyPage()
        {
            // Builds the controls from the paired XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
