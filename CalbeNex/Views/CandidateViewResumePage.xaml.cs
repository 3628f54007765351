/*
 * A view that can be placed inside pages, with its layout defined entirely in XAML.
 */
using CalbeNex.Models;
using CalbeNex.Controls;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using CalbeNex.Common;

namespace CalbeNex.Views
{
    public partial class CandidateViewResumePage : ContentView
    {
        public CandidateViewResumePage()
        {
            // Builds the XAML elements so they exist for any later code.
            InitializeComponent();
        }
    }
}
