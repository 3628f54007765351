/*
 * Shows the signed-in user's in-app messages, optionally limited to one vendor and client, and
 * loads them from the host service in pages of PageSize. LoadItemList builds each request from
 * quickFilter, the filter page view model and the number of messages already shown, then appends
 * the response to MessageInfoList. IsReloadRequired decides whether a load starts again from the
 * first page, and IsFromFilter decides whether the filter fields are sent. Dismissing goes through
 * a confirm popup that keeps the chosen message in messageToDismiss until DismissMessage finishes.
 * IsBusy is held during each load and dismiss, and most commands cannot run while it is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The message center list: all, unread or sent messages, fetched in pages of 10, with its
    /// filter, and the view, reply, dismiss and new-message actions of each message.
    /// </summary>
    public class MessageCenterListPageViewModel : BaseListViewModel
    {
        #region Variables
        /// <summary>
        /// Rows asked for per request; the offset grows by this step as full pages load.
        /// </summary>
        private const int PageSize = 10;
        /// <summary>
        /// Null when the list is opened from the menu; in that case 0 is sent as the vendor and
        /// client ids in every request and new message.
        /// </summary>
        private readonly MessageCenterData messageCenterData;
        private ObservableCollection<MessageInfo> _messageInfoList;
        private MessageInfo _selectedMessageInfo;
        /// <summary>
        /// The message waiting for confirmation between MessageCenterDismissCommand and
        /// DismissProceedCommand. It is cleared on cancel and after each dismiss.
        /// </summary>
        private MessageInfo messageToDismiss;
        /// <summary>
        /// 1, 2 or 3, as set by QuickFilterCommand; it starts at 1, which shows all messages.
        /// </summary>
        private int quickFilter = 1;
        /// <summary>
        /// Lowercase "true" or "false" text, one for each quick filter button; only the one
        /// matching quickFilter is "true".
        /// </summary>
        private string _enableAllButton = "true";
        private string _enableUnreadButton = "false";
        private string _enableSentButton = "false";
        private View _messageCenterHeaderGrid;
        private FilterMessageCenterPageViewModel _filterMessageCenterPageVM;
        #endregion

        #region Constructor
        /// <summary>
        /// messageCenterData is null when the list is opened from the menu; otherwise it holds the
        /// vendor and client the list is limited to.
        /// </summary>
        public MessageCenterListPageViewModel(MessageCenterData messageCenterData)
        {
            try
            {
                this.messageCenterData = messageCenterData;
                MessageCenterHeaderGrid = new Label { Text = CultureUtility.GetResxNameByValue("Message_Center"), AutomationId = "MessageCenterListHeaderLabel" };
                // Fired when the list nears its end to load the next page. LoadItemList refuses it
                // when busy or when all rows are shown.
                ItemTresholdReachedCommand = new Command(() => LoadItemList(_isFromLoadMore: true));
                // The footer holds the quick filters and the New Message button.
                IsFooterContentButtonsVisible = true;
                // Loads the first page: the list is empty, so the offset is 0 and no filter fields
                // are sent.
                LoadItemList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Properties
        public ObservableCollection<MessageInfo> MessageInfoList
        {
            // Created on first read, so Count can be used before any response arrives.
            get => _messageInfoList ?? (_messageInfoList = new ObservableCollection<MessageInfo>());
            set => SetProperty(ref _messageInfoList, value);
        }

        public MessageInfo SelectedMessageInfo { get => _selectedMessageInfo; set => SetProperty(ref _selectedMessageInfo, value); }

        /// <summary>Set by the pages that change messages, so the next load starts again.</summary>
        public bool IsFromFilter { get; set; }

        public bool IsReloadRequired { get; set; }

        public string EnableAllButton { get => _enableAllButton; set => SetProperty(ref _enableAllButton, value); }
        public string EnableUnreadButton { get => _enableUnreadButton; set => SetProperty(ref _enableUnreadButton, value); }
        public string EnableSentButton { get => _enableSentButton; set => SetProperty(ref _enableSentButton, value); }

        public View MessageCenterHeaderGrid { get => _messageCenterHeaderGrid; set => SetProperty(ref _messageCenterHeaderGrid, value); }

        public FilterMessageCenterPageViewModel FilterMessageCenterPageVM
        {
            // Created on first read; ResetCommand replaces it with a fresh one.
            get => _filterMessageCenterPageVM ?? (_filterMessageCenterPageVM = new FilterMessageCenterPageViewModel());
            set => SetProperty(ref _filterMessageCenterPageVM, value);
        }

        public ICommand ItemTresholdReachedCommand { get; set; }
        #endregion

        #region Commands
        private ICommand _quickFilterCommand;
        /// <summary>1 shows all messages, 2 the unread ones, 3 the sent ones.</summary>
        public ICommand QuickFilterCommand
        {
            get => _quickFilterCommand ?? (_quickFilterCommand = new Command<int>(filter =>
            {
                try
                {
                    // The fields change before the reload so that LoadItemList reads the new
                    // filter. For example, filter 2 makes EnableUnreadButton "true" and the other
                    // two "false", and the request is sent with IsRead false.
                    quickFilter = filter;
                    // ToLower turns bool's "True" or "False" into lowercase text.
                    EnableAllButton = (filter == 1).ToString().ToLower();
                    EnableUnreadButton = (filter == 2).ToString().ToLower();
                    EnableSentButton = (filter == 3).ToString().ToLower();
                    // Forces the reload to clear the list first, so rows from the old quick filter
                    // are dropped.
                    IsReloadRequired = true;
                    LoadItemList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _quickFilterCommand = value;
        }

        private ICommand _detailPageCommand;
        public ICommand DetailPageCommand
        {
            get => _detailPageCommand ?? (_detailPageCommand = new Command<MessageInfo>(item =>
            {
                try
                {
                    // Remembered in SelectedMessageInfo before the detail page opens; the detail
                    // page also gets this list view model.
                    SelectedMessageInfo = item;
                    AppNavigationService.NavigateTo(new MessageCenterDetailPageViewModel(this, item, true));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _detailPageCommand = value;
        }

        private ICommand _messageCenterReplyCommand;
        public ICommand MessageCenterReplyCommand
        {
            get => _messageCenterReplyCommand ?? (_messageCenterReplyCommand = new Command<MessageInfo>(item =>
            {
                try
                {
                    // The reply page gets this list view model along with the message.
                    AppNavigationService.NavigateTo(new MessageCenterReplyPageViewModel(this, item));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _messageCenterReplyCommand = value;
        }

        private ICommand _messageCenterDismissCommand;
        /// <summary>Asks for confirmation; DismissProceedCommand then dismisses the message.</summary>
        public ICommand MessageCenterDismissCommand
        {
            get => _messageCenterDismissCommand ?? (_messageCenterDismissCommand = new Command<MessageInfo>(item =>
            {
                // Only remembers the message and shows the popup; nothing is sent until
                // DismissProceedCommand runs.
                messageToDismiss = item;
                IsConfirmPopupVisible = true;
            }, _ => !IsBusy));
            set => _messageCenterDismissCommand = value;
        }

        private ICommand _dismissCancelCommand;
        public ICommand DismissCancelCommand
        {
            get => _dismissCancelCommand ?? (_dismissCancelCommand = new Command(() =>
            {
                // Dropping the message means a later proceed does nothing, since DismissMessage
                // returns on null.
                messageToDismiss = null;
                IsConfirmPopupVisible = false;
            }));
            set => _dismissCancelCommand = value;
        }

        private ICommand _dismissProceedCommand;
        public ICommand DismissProceedCommand
        {
            get => _dismissProceedCommand ?? (_dismissProceedCommand = new Command(() =>
            {
                // The popup closes before the request is sent. DismissMessage returns at once if
                // no message is waiting.
                IsConfirmPopupVisible = false;
                DismissMessage(messageToDismiss);
            }, () => !IsBusy));
            set => _dismissProceedCommand = value;
        }

        private ICommand _newMessageCommand;
        public ICommand NewMessageCommand
        {
            get => _newMessageCommand ?? (_newMessageCommand = new Command(() =>
            {
                try
                {
                    // Vendor and client come from messageCenterData, or 0 each when the list was
                    // opened from the menu.
                    var newInAppMessage = new NewInAppMessage
                    {
                        VendorId = messageCenterData?.VendorId ?? 0,
                        ClientID = messageCenterData?.ClientId ?? 0,
                        LoggedonUser = UserSession.LoggedonUser
                    };
                    AppNavigationService.NavigateTo(new NewMessagePageViewModel(this, newInAppMessage));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, () => !IsBusy));
            set => _newMessageCommand = value;
        }

        private ICommand _searchCommand;
        public ICommand SearchCommand
        {
            get => _searchCommand ?? (_searchCommand = new Command(() =>
            {
                try
                {
                    // Reading FilterMessageCenterPageVM here creates it on first use.
                    AppNavigationService.NavigateTo(this, FilterMessageCenterPageVM);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, () => !IsBusy));
            set => _searchCommand = value;
        }

        private ICommand _applyCommand;
        public ICommand ApplyCommand
        {
            get => _applyCommand ?? (_applyCommand = new Command(() =>
            {
                try
                {
                    // From now on every load sends the filter page's fields, later load-more pages
                    // included. Both flags are set before LoadItemList reads them. If a load is
                    // already running, LoadItemList returns at once and IsReloadRequired stays
                    // set, so the next load starts over.
                    IsFromFilter = true;
                    IsReloadRequired = true;
                    LoadItemList();
                    // Goes back without waiting for the response; the list fills when the response
                    // arrives.
                    AppNavigationService.NavigateBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, () => !IsBusy));
            set => _applyCommand = value;
        }

        private ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get => _resetCommand ?? (_resetCommand = new Command(() =>
            {
                // Only the filter fields are reset, and IsFromFilter keeps its value. The list is
                // reloaded only on Apply, but later load-more pages already send the reset values.
                FilterMessageCenterPageVM = new FilterMessageCenterPageViewModel();
            }));
            set => _resetCommand = value;
        }

        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            // Leaves the filter page without reloading; any edited fields stay in
            // FilterMessageCenterPageVM.
            get => _cancelCommand ?? (_cancelCommand = new Command(() => AppNavigationService.NavigateBack()));
            set => _cancelCommand = value;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the first page, or with _isFromLoadMore the next page, of the messages that the
        /// quick filter and the filter page select. IsReloadRequired starts again from the first
        /// page.
        /// </summary>
        public void LoadItemList(bool _isFromLoadMore = false)
        {
            try
            {
                // Skips when busy, and skips load-more once every record is shown: with
                // RecordCount 25 and 25 rows, nothing is requested. A call that is not load-more
                // is not checked against the count.
                if (IsBusy || (_isFromLoadMore && MessageInfoList.Count >= RecordCount))
                {
                    return;
                }
                // Clearing first makes the offset below 0, so the list restarts from the first
                // page.
                if (IsReloadRequired)
                {
                    MessageInfoList.Clear();
                    IsReloadRequired = false;
                }

                // IsRead false asks for unread messages only (filter 2) and IsComposed true for
                // sent messages only (filter 3); null leaves that condition out. Offset is the row
                // count, so after two pages it is 20.
                var request = new FilterMessageCenterDataRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    VendorId = messageCenterData?.VendorId ?? 0,
                    ClientId = messageCenterData?.ClientId ?? 0,
                    IsRead = quickFilter == 2 ? false : (bool?)null,
                    IsComposed = quickFilter == 3 ? true : (bool?)null,
                    Offset = MessageInfoList.Count,
                    PageSize = PageSize,
                    SortColumnName = FilterMessageCenterPageVM.SortBy,
                    IsSortInAscendingOrder = FilterMessageCenterPageVM.IsSortInAscendingOrder
                };
                // Filter fields are sent only after Apply has set IsFromFilter; the sort settings
                // are sent on every load.
                if (IsFromFilter)
                {
                    request.CandidateName = FilterMessageCenterPageVM.CandidateName;
                    request.ResourceName = FilterMessageCenterPageVM.ResourceName;
                    request.ProjectVersion = FilterMessageCenterPageVM.ProjectVersion;
                    request.RequisitionName = FilterMessageCenterPageVM.Requisition;
                    // A requisition id that is empty or not a whole number is sent as null.
                    request.RequisitionID = int.TryParse(FilterMessageCenterPageVM.RequisitionID, out int reqID) ? reqID : (int?)null;
                }

                // Set only after the request is built. The outer catch clears it if the call
                // throws before the callback runs.
                IsBusy = true;
                ServiceCaller.CallHostService<FilterMessageCenterDataRequest, MessageConfigurationInfoResponse>(request, HostServices.GET_MESSAGING_LIST_REQUEST, response =>
                {
                    try
                    {
                        // A failed response or a null list leaves the rows and RecordCount
                        // unchanged, and no message is shown.
                        if (response.ResultSuccess && response.MessageList != null)
                        {
                            // TotalCount is the server's total for this query and feeds the
                            // load-more test at the top.
                            RecordCount = response.TotalCount;
                            foreach (var item in response.MessageList)
                            {
                                MessageInfoList.Add(item);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                        // The button bound while the list was loading; it asks CanExecute again.
                        ((Command)NewMessageCommand).ChangeCanExecute();
                    }
                });
            }
            catch (Exception ex)
            {
                // Cleared here too, so a failure before the callback does not leave IsBusy set.
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }

        /// <summary>Tells the server that the message has been read.</summary>
        public void MarkReadRequest(MessageInfo messageInfo)
        {
            try
            {
                var request = new MarkReadInAppMessageRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    MessageCenterContactMappingID = messageInfo.MessageCenterContactMappingID,
                    VendorID = messageInfo.VendorID
                };
                // Sent without waiting: the callback ignores the response and IsBusy is not
                // touched.
                ServiceCaller.CallHostService<MarkReadInAppMessageRequest, ResponseBase>(request, HostServices.MARKREAD_IN_APP_MESSAGE_REQUEST, response => { });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void DismissMessage(MessageInfo messageInfo)
        {
            try
            {
                // A null message, as after a cancel, sends nothing.
                if (messageInfo == null)
                {
                    return;
                }
                var request = new DismissInAppMessageRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    MessageCenterContactMappingID = messageInfo.MessageCenterContactMappingID,
                    VendorID = messageInfo.VendorID
                };
                IsBusy = true;
                ServiceCaller.CallHostService<DismissInAppMessageRequest, DismissInAppMessageResponse>(request, HostServices.DISMISS_IN_APP_MESSAGE_REQUEST, response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The row is removed only after the server accepts the dismiss.
                            // RecordCount drops by one but not below 0, so with 25 of 25 shown it
                            // becomes 24 of 24 and the load-more test still holds.
                            MessageInfoList.Remove(messageInfo);
                            RecordCount = Math.Max(RecordCount - 1, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared whatever the result, so the next dismiss starts again from the
                        // popup.
                        messageToDismiss = null;
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
