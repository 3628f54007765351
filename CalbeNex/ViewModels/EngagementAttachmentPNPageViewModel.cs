/*
 * Sets up the attachments detail screen for an engagement. It sets the localized header, hides the
 * footer buttons and the confirm, approve and more-info popups, then fills the detail area with
 * the view resolved for an attachments view model built from the three IDs.
 */
using System;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Class for EngagementAttachmentPNPageViewModel
    /// </summary>
    public class EngagementAttachmentPNPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EngagementAttachmentPNPageViewModel"/> class.
        /// </summary>
        public EngagementAttachmentPNPageViewModel(int engId, int reqTypeId, int attachmentid)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Attachments");
                IsFooterButtonsVisible = false;
                IsConfirmPopupVisible = false;
                IsApprovePopupVisible = false;
                IsMoreInfoPopupVisible = false;
                IsBottomMoreInfoPopupVisible = false;
                DetailContentView.Content = AppNavigationService.GetContentView(new EngagementAttachmentsPageViewModel(engId, reqTypeId, attachmentid));
            }
            catch (Exception ex)
            {
                // Setup failures are only logged, so if resolving the embedded view throws, the
                // page still opens with its header but no content.
                LoggerService.LogException(ex);
            }
        }
    }
}
