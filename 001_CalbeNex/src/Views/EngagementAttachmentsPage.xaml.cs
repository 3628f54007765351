using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.CoreServices.Client;
using CalbeNex.Models;
using CalbeNex.Models.DNN;
using CalbeNex.Utilities;
using System.IO.IsolatedStorage;
using CoreServices.Engagements;

namespace CalbeNex.Views
{
    public partial class EngagementAttachmentsPage : ContentView
    {
        /// <summary>
        /// A ContentView despite its name, so it is hosted inside another page.
        /// </summary>
        public EngagementAttachmentsPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
