using CalbeNex.Common;
using CalbeNex.Common.DataProvider.Manager;
using CalbeNex.Common.DataProvider.Manager.Interface;
using CalbeNex.Common.Helpers;
using CalbeNex.Common.Helpers.Converters;
using CalbeNex.Common.Helpers.Extensions;
using CalbeNex.Common.Multimedia;
using CalbeNex.Common.Multimedia.Interfaces;
using CalbeNex.Common.Resources.Languages;
using CalbeNex.Common.Validators;
using CalbeNex.Controls;
using CalbeNex.Controls.CustomControls;
using CalbeNex.CoreServices.StructureLogging;
using CalbeNex.CoreServices.StructureLogging.Enumerations;
using CalbeNex.Models.Authentication;
using CalbeNex.Models.Configuration.Settings;
using CalbeNex.Models.DataObjects;
using CalbeNex.Models.DataObjects.Company;
using CalbeNex.Models.DataObjects.Configuration;
using CalbeNex.Models.DataObjects.Configuration.Settings;
using CalbeNex.Models.DataObjects.Core;
using CalbeNex.Models.DataObjects.Exceptions;
using CalbeNex.Models.DataObjects.Resources.EmbeddedResources;
using CalbeNex.Models.DataObjects.Settings;
using CalbeNex.Navigation;
using CalbeNex.ViewModels;
using CalbeNex.ViewModels.Business;
using CalbeNex.ViewModels.Engagement.AuditTrails.ChangeAudit;
using CalbeNex.ViewModels.Authentication;
using CalbeNex.Views.Miscellaneous;
using CalbeNex.Views.WorkRequest;
using CalbeNex.Views.Services;
using CalbeNex.Views.Search;
using CalbeNex.Views.Engagement;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RPO;

namespace CalbeNex.Views
{
    [RequireValidation]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementChangeRequestDetailSummaryPage : ContentView
    
    {
		#region Public Properties

		#endregion

		#region Public Members
		/// <summary>
		/// The view is a ContentView, not a Page, so it is embedded inside a host page. Its content
		/// is a Grid wrapping an empty BodySection StackLayout.
		/// </summary>
		public EngagementChangeRequestDetailSummaryPage()
        {
            // InitializeComponent builds the compiled XAML tree and assigns the named fields
            // parentGrid and BodySection. Until it returns, those fields are null, so any code
            // that reads or fills them must come after this call.
            InitializeComponent();
        }
        #endregion
    }
}
