/*
 * Sets up a detail page that only shows the localized "Review_Engagement" header with the footer
 * buttons hidden, and logs any exception raised while doing so.
 */
using System;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class EngagementReviewDetailPageViewModel : BaseDetailViewModel
    {
        public EngagementReviewDetailPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Review_Engagement");
                IsFooterButtonsVisible = false;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
    }
}
