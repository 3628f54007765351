/*
 * Builds the engagement filter page and picks its view model from the engagement process. Each
 * view model gets the page's navigation, its activity indicator and the same filter object, and
 * becomes the binding context that the page's bindings resolve against.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class FilterManageEngagementsPage : ContentPage
    {
        public FilterManageEngagementsPage(ManageEngagementFilter filter, EngagementProcesses process)
        {
            InitializeComponent();
            switch (process)
            {
                case EngagementProcesses.Offering:
                    BindingContext = new FilterManageOfferingsViewModel(Navigation, ActivityIndicator, filter);
                    break;

                case EngagementProcesses.Planning:
                    BindingContext = new FilterManagePlanningViewModel(Navigation, ActivityIndicator, filter);
                    break;

                case EngagementProcesses.QualityAssurance:
                    BindingContext = new FilterManageQualityAssuranceViewModel(Navigation, ActivityIndicator, filter);
                    break;

                case EngagementProcesses.Reporting:
                    BindingContext = new FilterManageReportingViewModel(Navigation, ActivityIndicator, filter);
                    break;

                // For any other process value, this constructor does not set BindingContext, so
                // the page gets no filter view model here.
                default:
                    break;
            }
        }
    }
}
