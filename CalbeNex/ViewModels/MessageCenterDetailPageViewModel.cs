/*
 * Drives the detail page for one message-center message. The constructor sets the page headers and
 * asks the host service for the message's data through GetMessageCenterViewData. On success it
 * stores the returned MessageInfo, rebuilds the footer with a Close button and an optional Reply
 * button, and marks the list item read through the list view model. A callback then fills the
 * category-specific labels and, if requested, the up/down arrow visibility. The arrow command
 * loads the neighbouring message from the list view model's MessageInfoList, found by
 * MessageCenterContactMappingID. Close and back navigate back and make the list reload.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{

    #region Class MessageCenterDetailPageViewModel
    public class MessageCenterDetailPageViewModel : BaseDetailViewModel
    {
        #region private property

        /// <summary>
        /// The list view model that opened this page. It is shared for three purposes:
        /// MarkReadRequest, the MessageInfoList used to find neighbouring messages, and the reload
        /// triggered when leaving the page.
        /// </summary>
        private MessageCenterListPageViewModel messagingListViewModel;
        private string _messageBody, _firstConfiguratbleLableCaption, _firstConfiguratbleLableValue, _secondConfiguratbleLableCaption, _secondConfiguratbleLableValue;
        private MessageInfo _messageInformation;
        private bool _isVisibleDetailsButton = true;
        /// <summary>
        /// These default arrow parameters match the strings ExecuteArrowActionCommand tests.
        /// "nextmessage" moves forward, and any other value, including "previousmessage", moves
        /// back.
        /// </summary>
        private string _detailsTitle, _upArrowCommandParameter = "previousmessage", _downArrowCommandParameter = "nextmessage";
        private Grid _footerButtonsContent;
        #endregion

        #region public propert
        public string MessageBody
        {
            get => _messageBody;
            set => SetProperty(ref _messageBody, value, "MessageBody");
        }

        public string FirstConfiguratbleLableCaption
        {
            get => _firstConfiguratbleLableCaption;
            set => SetProperty(ref _firstConfiguratbleLableCaption, value, "FirstConfiguratbleLableCaption");
        }

        public string FirstConfiguratbleLableValue
        {
            get => _firstConfiguratbleLableValue;
            set => SetProperty(ref _firstConfiguratbleLableValue, value, "FirstConfiguratbleLableValue");
        }

        public string SecondConfiguratbleLableCaption
        {
            get => _secondConfiguratbleLableCaption;
            set => SetProperty(ref _secondConfiguratbleLableCaption, value, "SecondConfiguratbleLableCaption");
        }

        public string SecondConfiguratbleLableValue
        {
            get => _secondConfiguratbleLableValue;
            set => SetProperty(ref _secondConfiguratbleLableValue, value, "SecondConfiguratbleLableValue");
        }

        public MessageInfo MesssageInformation
        {
            get => _messageInformation;
            set => SetProperty(ref _messageInformation, value, "MesssageInformation");
        }

        public string DetailsTitle
        {
            get => _detailsTitle;
            set => SetProperty(ref _detailsTitle, value, "DetailsTitle");
        }
        public bool IsVisibleDetailsButton
        {
            get => _isVisibleDetailsButton;
            set => SetProperty(ref _isVisibleDetailsButton, value, "IsVisibleDetailsButton");
        }

        /// <summary>
        /// Gets or sets whether page navigate from submission detail or not
        /// </summary>
        public bool IsFromSubmission { get; set; }


        /// <summary>
        /// Gets or sets the interview Details Response
        /// </summary>
        public InterviewDetailsResponse InterviewDetailsResponse { get; set; }

        /// <summary>
        ///  Gets or sets the up arrow parameter 
        /// </summary>
        public string UpArrowCommandParameter
        {
            get => _upArrowCommandParameter;
            set
            {
                // A null or empty value is ignored, so the arrow keeps its default
                // "previousmessage" parameter instead of losing its direction.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _upArrowCommandParameter, value, "UpArrowCommandParameter");
                }
            }
        }

        /// <summary>
        ///  Gets or sets the down arrow parameter 
        /// </summary>
        public string DownArrowCommandParameter
        {
            get => _downArrowCommandParameter;
            set
            {
                // A null or empty value is ignored, so the "nextmessage" default survives a
                // binding that supplies nothing.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _downArrowCommandParameter, value, "DownArrowCommandParameter");
                }
            }
        }

        public Grid FooterButtonsContent
        {
            // The grid is created lazily, so a read before LoadFooterButton runs returns an empty
            // grid rather than null. LoadFooterButton later replaces it with a populated one.
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set => SetProperty(ref _footerButtonsContent, value);

        }
        #endregion

        #region Constructor
        /// <summary>
        /// The page content is filled asynchronously. The header and back icon are set at once,
        /// while the message fields appear only when the service reply arrives. Arrow visibility is
        /// computed on first load only when handleNextPreviousButtons is true. Exceptions are
        /// logged and not rethrown.
        /// </summary>
        public MessageCenterDetailPageViewModel(MessageCenterListPageViewModel messagingListVM, MessageInfo messageInfo, bool handleNextPreviousButtons = false)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Message_Center") + ":";
                DetailPageHeader1 = CultureUtility.GetResxNameByValue("View");
                IsVisibleGoBackIcon = true;

                messagingListViewModel = messagingListVM;
                GetMessageCenterViewData(messageInfo, (r) =>
                {
                    try
                    {
                        // r is false when the service reported failure. MesssageInformation is
                        // still null at that point, so nothing further is set. The details button
                        // is shown only when the message was not opened from the interview list,
                        // project detail or project list. For example, a message opened from the
                        // project list gets false.
                        if (r && MesssageInformation != null)
                        {

                            IsVisibleDetailsButton = !MesssageInformation.IsFromInterviewList
                                && !MesssageInformation.IsFromProjectDetail
                                && !MesssageInformation.IsFromProjectList;

                            HandleConfigurableLabelsVisibility();

                            if (handleNextPreviousButtons)
                            {
                                HandleNextPreviousArrowVisibility();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        #endregion

        #region Commands
        ICommand _interviewProjectCommand;
        public ICommand InterviewProjectCommand
        {
            // The category is compared lower-cased, so "Interview" and "INTERVIEW" both go to the
            // interview list. Categories other than interview and project, and an empty category,
            // do nothing.
            get => _interviewProjectCommand ?? (_interviewProjectCommand = new Command(() =>
            {
                try
                {
                    if (MesssageInformation != null && !string.IsNullOrEmpty(MesssageInformation.Category))
                    {
                        if (MesssageInformation.Category.ToLower() == "interview")
                        {
                            NavigateToInterviewsListPage();
                        }
                        else if (MesssageInformation.Category.ToLower() == "project")
                        {
                            NavigateToProjectDetailsPage();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _interviewProjectCommand = value;

        }
        ICommand _goBackCommand;
        public override ICommand GoBackCommand
        {
            // The CanExecute delegate reports false while IsBusy is set, so the back action is
            // refused while a message load is in progress.
            get => _goBackCommand ?? (_goBackCommand = new Command(

             (obj) =>
             {
                 try
                 {
                     BackToListPage();
                 }
                 catch (Exception ex)
                 {
                     LoggerService.LogException(ex);
                 }
             },
             (_) => !IsBusy));
            set => _goBackCommand = value;
        }

        /// <summary>
        /// Gets or sets close button
        /// </summary>
        ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get => _closeCommand ?? (_closeCommand = new Command(() =>
            {
                try
                {
                    BackToListPage();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _closeCommand = value;
        }

        /// <summary>
        /// Gets or sets reply button
        /// </summary>
        ICommand _messageCenterReplyCommand;
        public ICommand MessageCenterReplyCommand
        {
            get => _messageCenterReplyCommand ?? (_messageCenterReplyCommand = new Command(() =>
            {
                try
                {
                    // The reply page gets null as its first argument plus the currently displayed
                    // message. After an arrow move, that is the message now shown, not the one the
                    // page opened with.
                    AppNavigationService.NavigateTo(new MessageCenterReplyPageViewModel(null, MesssageInformation));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _messageCenterReplyCommand = value;
        }

        /// <summary>
        /// Gets or sets up/down arrow command
        /// </summary>
        ICommand _arrowActionCommand;
        public ICommand ArrowActionCommand
        {
            // The command parameter string picks the direction: "nextmessage" moves forward,
            // anything else moves backward.
            get => _arrowActionCommand ?? (_arrowActionCommand = new Command<string>((string messageType) =>
             {
                 try
                 {
                     ExecuteArrowActionCommand(messageType);
                 }
                 catch (Exception ex)
                 {
                     LoggerService.LogException(ex);
                 }
             }));
            set => _arrowActionCommand = value;
        }
        #endregion

        #region Private functions
        // To get message center information data from host serive
        void GetMessageCenterViewData(MessageInfo messageInfo, Action<bool> callback)
        {
            // If a load is already running, the method returns without invoking the callback, so a
            // second arrow tap during loading is dropped silently.
            if (IsBusy) return;
            IsBusy = true;


            // The request is built from the passed-in list item, not from the currently displayed
            // MesssageInformation. This is what lets an arrow move request a different message.
            MessageCenterViewReplyActionRequest request = new MessageCenterViewReplyActionRequest
            {

                MessageCenterDetailsID = messageInfo.MessageCenterDetailsID,
                Category = messageInfo.Category,
                IsViewAction = messageInfo.IsViewMessage,
                IsFromInterviewList = messageInfo.IsFromInterviewList,
                IsFromProjectDetail = messageInfo.IsFromProjectDetail,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<MessageCenterViewReplyActionRequest, MessageCenterViewReplyActionResponse>(request, nameof(MessageCenterViewReplyActionRequest), (response) => {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // The service reply replaces the displayed message. ClientID comes from
                        // the session, and the mapping ID is copied from the list item so later
                        // FindIndex lookups on MessageInfoList match this message.
                        MesssageInformation = response.MessageInfo;
                        MesssageInformation.ClientID = App.UserSession.CurrentUserInfo.ClientID;
                        MesssageInformation.MessageCenterContactMappingID = messageInfo.MessageCenterContactMappingID;

                        // The footer is rebuilt on every successful load, because the Reply button
                        // depends on the newly loaded message's IsReplyButtonVisible.
                        LoadFooterButton();

                        // Only unread items trigger MarkReadRequest. The local flag is set first,
                        // so viewing the same list item again does not resend the request.
                        if (messageInfo.IsRead == false)
                        {
                            messageInfo.IsRead = true;
                            messagingListViewModel.MarkReadRequest(messageInfo);
                        }
                        callback(true);
                    }
                    else
                    {
                        // On failure the response is shown to the user and the callback gets
                        // false. If an exception is thrown, the callback is not called at all, but
                        // the finally block still clears IsBusy.
                        DialogService.ShowMessage(response);
                        callback(false);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        // To Manage footer button
        void LoadFooterButton()
        {
            IsFooterButtonsVisible = true;
            // A new Grid replaces the old one rather than being cleared, so moving between
            // messages never stacks buttons from the previous message.
            FooterButtonsContent = new Grid() { ColumnSpacing = 16 };
            FooterButtonsContent.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto }
            };

            // With Reply visible, two 0.5-star columns split the width equally, with Close in
            // column 0 and Reply in column 1. Otherwise a single 1-star column gives Close the
            // full width.
            if (MesssageInformation.IsReplyButtonVisible)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
            }
            else
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            SetCloseButton(0);
            if (MesssageInformation.IsReplyButtonVisible)
            {
                SetReplyButton(1);
            }
        }

        void SetCloseButton(int col)
        {
            var button = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Close"),
                Command = CloseCommand,
                AutomationId= "MessageCenterDetailCloseButton"
            };
            Grid.SetColumn(button, col);
            FooterButtonsContent.Children.Add(button);
        }

        void SetReplyButton(int col)
        {
            var button = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Reply")
            };
            button.Style = (Style)Application.Current.Resources["formPage_buttonPrimary"];
            button.Command = MessageCenterReplyCommand;
            button.AutomationId = "MessageCenterDetailReplyButton";
            Grid.SetColumn(button, col);
            FooterButtonsContent.Children.Add(button);
        }
        void NavigateToInterviewsListPage()
        {
            AppNavigationService.NavigateTo(new InterviewListPageViewModel(MesssageInformation, true));
        }

        void NavigateToProjectDetailsPage()
        {
            AppNavigationService.NavigateTo(new ProjectDetailPageViewModel(MesssageInformation.ProjectID, false, 0, true));
        }

        void HandleNextPreviousArrowVisibility()
        {
            // If the list is null or empty, both arrow flags keep whatever values they already
            // had.
            if (messagingListViewModel.MessageInfoList != null && messagingListViewModel.MessageInfoList.Any() && messagingListViewModel.MessageInfoList.Count > 0)
            {
                if (messagingListViewModel.MessageInfoList.Count == 1)
                {
                    // A single-message list has nowhere to move, so both arrows are hidden.
                    IsVisibleUpArrowIcon = IsVisibleDownArrowIcon = false;
                }
                else
                {
                    // The index comes from matching the mapping ID, not from object identity. With
                    // 3 messages: index 0 hides up and shows down, index 1 shows both, and index 2
                    // shows up and hides down.
                    int indexIL = messagingListViewModel.MessageInfoList.ToList().FindIndex(c => c.MessageCenterContactMappingID == MesssageInformation.MessageCenterContactMappingID);
                    IsVisibleUpArrowIcon = indexIL != 0;
                    IsVisibleDownArrowIcon = indexIL != messagingListViewModel.MessageInfoList.Count - 1;
                }
            }
        }

        void HandleConfigurableLabelsVisibility()
        {
            if (MesssageInformation != null && !string.IsNullOrEmpty(MesssageInformation.Category))
            {
                // Interview messages show the requisition ID and name, and project messages show
                // the project version and name. For any other category, the labels and
                // DetailsTitle keep their previous values.
                if (MesssageInformation.Category.ToLower() == "interview")
                {
                    FirstConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Requisition_ID", true);
                    // ReqID is converted with ToString. For the project branch, the version is
                    // already a string.
                    FirstConfiguratbleLableValue = MesssageInformation.ReqID.ToString();

                    SecondConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Requisition", true);
                    SecondConfiguratbleLableValue = MesssageInformation.ReqName;

                    DetailsTitle = CultureUtility.GetResxNameByValue("InterviewDetails");
                }
                else if (MesssageInformation.Category.ToLower() == "project")
                {
                    FirstConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Project_Version", true);
                    FirstConfiguratbleLableValue = MesssageInformation.ProjectVersion;

                    SecondConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Project_Name", true);
                    SecondConfiguratbleLableValue = MesssageInformation.ProjectName;

                    DetailsTitle = CultureUtility.GetResxNameByValue("ProjectDetails");
                }
            }
        }

        void ExecuteArrowActionCommand(string messageType)
        {
            // The current message is located by mapping ID, and the neighbour is read by offset.
            // For example, at index 2, "nextmessage" reads item 3 and any other parameter reads
            // item 1.
            int indexIL = messagingListViewModel.MessageInfoList.ToList().FindIndex(c => c.MessageCenterContactMappingID == MesssageInformation.MessageCenterContactMappingID);

            MessageInfo messageInfo = null;
            if (messageType == "nextmessage")
            {
                messageInfo = messagingListViewModel.MessageInfoList[indexIL + 1];
            }
            else
            {
                messageInfo = messagingListViewModel.MessageInfoList[indexIL - 1];
            }

            // The null check covers a null entry in the list, since the indexer itself returns the
            // neighbour directly.
            if (messageInfo != null)
            {
                // Setting IsViewMessage on the list item makes the next request go out with
                // IsViewAction true.
                messageInfo.IsViewMessage = true;
                // After an arrow move, only the labels and arrows are refreshed.
                // IsVisibleDetailsButton keeps the value computed for the first message.
                GetMessageCenterViewData(messageInfo, (r) =>
                {
                    try
                    {
                        if (r && MesssageInformation != null)
                        {
                            HandleConfigurableLabelsVisibility();
                            HandleNextPreviousArrowVisibility();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// The list flags are set before LoadItemList is called, so the reload sees IsFromFilter
        /// and IsReloadRequired already true. Navigation back happens first, and the list then
        /// reloads in place.
        /// </summary>
        void BackToListPage()
        {
            AppNavigationService.NavigateBack();
            messagingListViewModel.IsFromFilter = true;
            messagingListViewModel.IsReloadRequired = true;
            messagingListViewModel.LoadItemList();
        }
        #endregion
    }
    #endregion
}
