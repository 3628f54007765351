using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;

using CalbeNex.Utilities;
using CalbeNex.Common;
using CalbeNex.Utilities.Extensions;
using CalbeNex.Utilities.iOSSpecific;

using CalbeNex.Models;
using RequisitionModel = CalbeNex.Models.Requisition;
using ResponsibilityModel = CalbeNex.Models.Responsibility;
using StepDesignationSectionModel = CalbeNex.Models.StepDesignationSection;
using FormPageStepModel = CalbeNex.Models.FormPageStep;

using Common = CalbeNex.Views.Common;
using ContentViews = CalbeNex.ContentViews;
using FontAwesome = TelnotraFontAwesomeLib.FontAwesome;
using Icon = TelnotraFontAwesomeLib.Icon;
using Nav = CalbeNex.Navigations;
using Behaviors = CalbeNex.Common.Behaviors;
using Devices = CalbeNex.Common.Devices;
using System.Runtime.CompilerServices;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionStepsPage : ContentView
    {
        /// <summary>
        /// Sets no BindingContext, so IsMsgFrameDisplay, InfoMessageText and RequisionStepsConainer
        /// resolve against whatever context the hosting view passes down.
        /// </summary>
        public RequisitionStepsPage()
        {
            // Builds the XAML tree; named elements such as tabScreen_requisition_steps stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
