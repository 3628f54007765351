namespace CalbeNex.ViewModels
{
    public class CloseEngagementPageViewModel : BaseDetailViewModel
    {
        public CloseEngagementPageViewModel()
        {
            // The inherited TitleName is set once here from a culture resource lookup keyed
            // "Close_Engagement".
            TitleName = Utilities.CultureUtility.GetResxNameByValue("Close_Engagement", false);
        }
    }
}
