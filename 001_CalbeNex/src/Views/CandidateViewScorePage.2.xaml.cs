using CalbeNex.Models;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlFilePath("Views/Requisition/MoreInfo/CandidateViewScorePage.xaml")]
    public partial class CandidateViewScorePage : ContentView
    {
        /// <summary>
        /// Partial class; the layout comes from the XAML file named in the attribute above.
        /// </summary>
        public CandidateViewScorePage()
        {
            // Builds the XAML elements; named controls are null until this runs.
            InitializeComponent();
        }
    }
}
