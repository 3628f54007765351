using HtmlLabel.Forms.Plugin.Abstractions;
using CalbeNex.CacheServices.Interfaces;
using CalbeNex.Common;
using CalbeNex.CoreServices;
using CalbeNex.CoreServices.Interfaces;
using CalbeNex.Messages;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class CompareCandidatePage : ContentPage
    {
        public CompareCandidatePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
