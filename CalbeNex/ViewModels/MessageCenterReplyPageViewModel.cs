/*
 * Backs a reply screen for one message-center message. The constructor sets the header and asks
 * the host service for the message's details. If that succeeds, the callback fills two
 * caption/value label pairs according to the message category, then builds a footer grid holding
 * Close and Reply buttons. The Reply command checks the typed body, copies it into the fetched
 * MessageInfo and posts a save request marked as a reply. Both a successful send and Close go
 * through NavigateToBack, which reloads the list view model before navigating back. IsBusy is the
 * shared flag that keeps the fetch and the send from starting while another call is in progress.
 */
using System;
using System.Windows.Input;
using Plugin.Fingerprint.Abstractions;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CalbeNex.ViewModels
{
    public class MessageCenterReplyPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// May be null; NavigateToBack then skips the list reload and only navigates back.
        /// </summary>
        private MessageCenterListPageViewModel messagingListViewModel;

        /// <summary>
        /// Holds the MessageInfo returned by the service, not the one passed to the constructor. It
        /// stays null until the fetch succeeds, and the send request later reuses and mutates this
        /// same object.
        /// </summary>
        private MessageInfo _messageInformation;

        public MessageInfo MesssageInformation
        {
            get => _messageInformation;
            set => SetProperty(ref _messageInformation, value);
        }

        private string _messageBody;

        public string MessageBody
        {
            get => _messageBody;
            set => SetProperty(ref _messageBody, value);
        }

        private string _firstConfiguratbleLableCaption;

        public string FirstConfiguratbleLableCaption
        {
            get => _firstConfiguratbleLableCaption;
            set => SetProperty(ref _firstConfiguratbleLableCaption, value);
        }

        private string _firstConfiguratbleLableValue;

        public string FirstConfiguratbleLableValue
        {
            get => _firstConfiguratbleLableValue;
            set => SetProperty(ref _firstConfiguratbleLableValue, value);
        }

        private string _secondConfiguratbleLableCaption;

        public string SecondConfiguratbleLableCaption
        {
            get => _secondConfiguratbleLableCaption;
            set => SetProperty(ref _secondConfiguratbleLableCaption, value);
        }

        private string _secondConfiguratbleLableValue;

        public string SecondConfiguratbleLableValue
        {
            get => _secondConfiguratbleLableValue;
            set => SetProperty(ref _secondConfiguratbleLableValue, value);
        }

        private Grid _footerButtonsContent;

        public Grid FooterButtonsContent
        {
            get
            {
                // Lazily creates an empty Grid so a binding gets a non-null value before
                // LoadFooterButton replaces it with the populated grid.
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set => SetProperty(ref _footerButtonsContent, value);
        }

        public MessageCenterReplyPageViewModel(MessageCenterListPageViewModel messagingListVM, MessageInfo messageInfo)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Message_Center") + ":";
                DetailPageHeader1 = CultureUtility.GetResxNameByValue("Reply");
                messagingListViewModel = messagingListVM;
                IsVisibleGoBackIcon = true;
                // When the callback receives false, nothing here runs, so the labels stay null and
                // the footer is never made visible or filled.
                GetMessageCenterViewData(messageInfo, (response) => {
                    if (response)
                    {
                        if (MesssageInformation != null && !string.IsNullOrEmpty(MesssageInformation.Category))
                        {
                            // The ToLower comparison makes the category match case-insensitive, so
                            // "Interview" and "INTERVIEW" both take this branch. Any category
                            // other than interview or project leaves all four label properties
                            // null.
                            if (MesssageInformation.Category.ToLower() == "interview")
                            {
                                FirstConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Requisition_ID", true);
                                FirstConfiguratbleLableValue = MesssageInformation.ReqID.ToString();

                                SecondConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Requisition", true);
                                SecondConfiguratbleLableValue = MesssageInformation.ReqName;
                            }
                            else if (MesssageInformation.Category.ToLower() == "project")
                            {
                                FirstConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Project_Version", true);
                                FirstConfiguratbleLableValue = MesssageInformation.ProjectVersion;

                                SecondConfiguratbleLableCaption = CultureUtility.GetResxNameByValue("Project_Name", true);
                                SecondConfiguratbleLableValue = MesssageInformation.ProjectName;
                            }
                        }
                        // LoadFooterButton assigns a new Grid to FooterButtonsContent, so any
                        // children added to the earlier grid are dropped.
                        LoadFooterButton();//Load button on the footer(NOTE: - Please call this at the end of all button,footer etc. loading)
                    }
                });
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Get or set the MessageCenterReplySendCommand  value.
        /// </summary>
        ICommand _messageCenterReplySendCommand;
        public ICommand MessageCenterReplySendCommand
        {
            get
            {
                // The command is built once and cached. The footer button captures the instance
                // that exists when it is created, so replacing the command through the setter
                // afterwards does not change that button.
                return _messageCenterReplySendCommand ?? (_messageCenterReplySendCommand = new Command(() =>
                {
                    try
                    {
                        MessageCenterReplySend();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set { _messageCenterReplySendCommand = value; }
        }

        /// <summary>
        /// Get or set the GoBackCommand  value.
        /// </summary>
        ICommand _goBackCommand;
        /// <summary>
        /// The Close button binds to this override, so closing and a successful send both end in
        /// NavigateToBack.
        /// </summary>
        public override ICommand GoBackCommand
        {
            get
            {
                return _goBackCommand ?? (_goBackCommand = new Command(() =>
                {
                    try
                    {
                        NavigateToBack();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }

                }));
            }
            set { _goBackCommand = value; }
        }

        /// <summary>
        /// Calling service to reply a message
        /// </summary>
        private void MessageCenterReplySend()
        {
            // A second tap while a call is still running is ignored without any message.
            if (IsBusy) return;

            // Only null or empty text is rejected; a body of spaces passes and is sent.
            if (string.IsNullOrEmpty(MessageBody))
            {
                DialogService.ShowError(CultureUtility.GetResxNameByValue("LBL_MESSAGEBODY_REQUIRED_SHORT"));
                return;
            }
            // IsBusy is cleared in the finally block of the response callback. A null response
            // therefore throws on ResultSuccess, the exception is logged, and the flag is still
            // reset.
            IsBusy = true;
            MesssageInformation.MessageBody = MessageBody;

            // The parent ID comes from the fetched message, which attaches the new message as a
            // reply to it.
            SaveInAppMessageRequest request = new SaveInAppMessageRequest()
            {
                MessageData = MesssageInformation,
                ParentMessageCenterDetailID = MesssageInformation.MessageCenterDetailsID,
                IsFromReply = true,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<SaveInAppMessageRequest, SaveInAppMessageResponse>(request, "SaveInAppMessageRequest", (response) =>
            {
                try
                {
                    // On failure the page stays open and MessageBody keeps the typed text, so the
                    // user can retry.
                    if (response.ResultSuccess)
                    {
                        NavigateToBack();
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex) { LoggerService.LogException(ex); }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// This will fetch the single message details
        /// </summary>
        /// <param name="messageInfo"></param>
        /// <param name="callback"></param>
        private void GetMessageCenterViewData(MessageInfo messageInfo, Action<bool> callback)
        {
            // An early return here never invokes the callback, so the constructor's label and
            // footer setup is skipped entirely.
            if (IsBusy)
                return;
            IsBusy = true;

            // messageInfo must be non-null, because every request field is read from it.
            MessageCenterViewReplyActionRequest request = new MessageCenterViewReplyActionRequest()
            {
                MessageCenterDetailsID = messageInfo.MessageCenterDetailsID,
                Category = messageInfo.Category,
                IsViewAction = messageInfo.IsViewMessage,
                IsFromInterviewList = messageInfo.IsFromInterviewList,
                IsFromProjectDetail = messageInfo.IsFromProjectDetail,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<MessageCenterViewReplyActionRequest, MessageCenterViewReplyActionResponse>(request, "MessageCenterViewReplyActionRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        MesssageInformation = response.MessageInfo;
                        // These two values overwrite whatever the response carried: the client ID
                        // from the session, and the mapping ID from the caller's message. They
                        // then travel inside MessageData when a reply is sent.
                        MesssageInformation.ClientID = App.UserSession.CurrentUserInfo.ClientID;
                        MesssageInformation.MessageCenterContactMappingID = messageInfo.MessageCenterContactMappingID;
                        // The callback runs inside this try block. Any exception from the
                        // constructor's label or footer code is therefore logged here, and IsBusy
                        // is still reset in finally.
                        callback.Invoke(true);
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                        callback.Invoke(false);
                    }
                }
                catch (Exception ex) { LoggerService.LogException(ex); }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void LoadFooterButton()
        {
            IsFooterButtonsVisible = true;
            // Two equal star columns, each 0.5, split the width evenly with 16 units of spacing
            // between them. Close goes in column 0 and Reply in column 1.
            FooterButtonsContent = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                  new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                  new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                  new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                ColumnSpacing = 16
            };

            // Both setters add to FooterButtonsContent, so the grid must be assigned before they
            // are called.
            this.SetCloseButton(0);
            this.SetSendButton(1);
        }

        private void SetCloseButton(int col)
        {
            // The style is read with the resource dictionary indexer, which throws if the key is
            // missing. Here that exception would surface in the fetch callback's catch block and
            // be logged.
            Button btnCloseButton = new Button()
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Close"),
                Command = this.GoBackCommand,
                AutomationId="MessageCenterReplyGoBackButton"
            };
            Grid.SetColumn(btnCloseButton, col);
            this.FooterButtonsContent.Children.Add(btnCloseButton);
        }

        private void SetSendButton(int col)
        {
            Button btnSendButton = new Button()
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Reply"),
                Command = this.MessageCenterReplySendCommand,
                AutomationId="MessageCenterReplySendButton"

            };
            Grid.SetColumn(btnSendButton, col);
            this.FooterButtonsContent.Children.Add(btnSendButton);
        }

        /// <summary>
        /// The two flags are set before LoadItemList is called so that the reload sees them. The
        /// page is popped only after the reload call returns.
        /// </summary>
        private void NavigateToBack()
        {
            if (messagingListViewModel != null)
            {
                messagingListViewModel.IsFromFilter = true;
                messagingListViewModel.IsReloadRequired = true;
                messagingListViewModel.LoadItemList();
            }

            AppNavigationService.NavigateBack();
        }
    }
}
