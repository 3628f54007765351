/*
 * Shows one row per vendor entry in the current user's in-app message data, each with its unread
 * count, and on NextPageCommand opens the message list for the picked vendor and client.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using CalbeNex.CoreServices;

namespace CalbeNex.ViewModels
{
    public class MessageCenterAgreementSelectionPageViewModel : BaseListViewModel
    {
        #region Fields
        private ICommand _nextPageCommand;
        #endregion

        #region Constructor
        public MessageCenterAgreementSelectionPageViewModel()
        {
            try
            {
                this.TitleName = CultureUtility.GetResxNameByValue("Agreement");
                // Without InAppMessage data, SelectionList is not set here and keeps its existing
                // value. Unread counts become strings, so 4 becomes "4".
                if (App.UserSession.CurrentUserInfo.InAppMessage != null)
                    this.SelectionList = App.UserSession.CurrentUserInfo.InAppMessage.VendorDetails.ToList().Select(x => new DropDownItem
                    {
                        Name = x.VendorName,
                        BubbleCount = Convert.ToString(x.UnreadMessageCount),
                        BubbleCountAutomationID = "MessageCenterBubbleCount",
                        VendorID = x.VendorID,
                        ClientID = x.ClientID
                    }).ToObservableCollection();
                // True when no vendor rows are present.
                this.IsVisibleNoRecords = !SelectionList.Any();
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Command Constructor
        /// <summary>
        /// Gets or sets nextpagecommand
        /// </summary>
        public ICommand NextPageCommand
        {
            get => _nextPageCommand ?? (_nextPageCommand = new Command(() =>
            {
                try
                {                   
                    if (SelectedItem != null)
                    {
                        // Both ids are copied out before SelectedItem is cleared, so the next page
                        // still receives them. With no selection, nothing happens.
                        var messageCenterData = new MessageCenterData() { VendorId = ((DropDownItem)SelectedItem).VendorID, ClientId = ((DropDownItem)SelectedItem).ClientID };
                        SelectedItem = null;

                        AppNavigationService.NavigateTo(new MessageCenterListPageViewModel(messageCenterData));
                    }
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set => _nextPageCommand = value;
        }
        #endregion
    }
}
