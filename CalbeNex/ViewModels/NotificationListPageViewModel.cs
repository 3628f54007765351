/*
 * Sets up the notifications page header and shows the suppressed-email info text taken from the
 * response passed in.
 */
using System;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class NotificationListPageViewModel : BaseListViewModel
    {
        private string _alerttSupMessage;
        public string AlertSupMessage
        {
            get
            {
                return _alerttSupMessage;
            }
            set
            {
                SetProperty(ref _alerttSupMessage, value);
            }
        }
        /// <summary>
        /// If EmailSupResponse is null, reading its text throws and is logged. The header stays
        /// set, the message stays null and the search icon keeps its prior state.
        /// </summary>
        public NotificationListPageViewModel(Models.EmailSuppressedResponse EmailSupResponse)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Notifications");
                AlertSupMessage = EmailSupResponse.SuppressedEmailInfoText;
                IsVisibleSearchIcon = false;
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }
    }
}
