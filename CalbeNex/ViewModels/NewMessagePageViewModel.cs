using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// New Message Page View Model
    /// </summary>
    public class NewMessagePageViewModel : BaseDetailViewModel
    {
        #region Private Variables    
        /// <summary>
        /// The messaging list view model
        /// </summary>
        private MessageCenterListPageViewModel messagingListViewModel;
        /// <summary>
        /// The new in application message data
        /// </summary>
        private NewInAppMessage newInAppMessageData;
        /// <summary>
        /// The message configuration information response
        /// </summary>
        private MessageConfigurationInfoResponse messageConfigurationInfoResponse;

        /// <summary>
        /// The get in application resources response
        /// </summary>
        private GetInAppResourcesResponse getInAppResourcesResponse;

        /// <summary>
        /// The common selection
        /// </summary>
        private int commonSelection;

        /// <summary>
        /// The project identifier
        /// </summary>
        private int projectID;

        /// <summary>
        /// The requid identifier
        /// </summary>
        private int reqID;

        /// <summary>
        /// The reqsub identifier
        /// </summary>
        private int reqSubID;

        /// <summary>
        /// The caption in active style
        /// </summary>
        private const string captionInActiveStyle = "formPage_inputGroup_label_inActive";

        /// <summary>
        /// The smart in active style
        /// </summary>
        private const string smartInActiveStyle = "entryText_inActive";

        /// <summary>
        /// The caption active style
        /// </summary>
        private const string captionActiveStyle = "formPage_inputGroup_label";

        /// <summary>
        /// The smart active style
        /// </summary>
        private const string smartActiveStyle = "entryText";
        #endregion

        #region Bindable Properties
        /// <summary>
        /// Gets or sets the message type selected.
        /// </summary>
        /// <value>
        /// The message type selected.
        /// </value>
        public SelectListItem MessageTypeSelected
        {
            // Selecting a type sets the cancel-reason section (3) active only for the type whose
            // Value is "1", and the candidate/resource section (2) active for any type. Clearing
            // the type (null) turns both off, which resets their selections.
            get => _messageTypeSelected;
            set
            {
                SetProperty(ref _messageTypeSelected, value);
                if (value != null)
                {
                    MessageType = _messageTypeSelected.Text;
                }

                // Runs on every set, including null, so clearing the type also resets the
                // dependent sections.
                UIActiveInactive(3, _messageTypeSelected != null && _messageTypeSelected.Value == "1");
                UIActiveInactive(2, _messageTypeSelected != null);
            }
        }

        /// <summary>
        /// The message type selected
        /// </summary>
        private SelectListItem _messageTypeSelected;

        /// <summary>
        /// Gets or sets the color of the body label.
        /// </summary>
        /// <value>
        /// The color of the body label.
        /// </value>
        public string BodyLabelColor
        {
            get => _bodyLabelColor;
            set { SetProperty(ref _bodyLabelColor, value); }
        }

        /// <summary>
        /// The body label color
        /// </summary>
        private string _bodyLabelColor;

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value> 
        /// The type of the message.
        /// </value>
        public string MessageType
        {
            get => _messageType;
            set { SetProperty(ref _messageType, value); }
        }

        /// <summary>
        /// The message type
        /// </summary>
        private string _messageType;

        /// <summary>
        /// Gets or sets the resources list.
        /// </summary>
        /// <value>
        /// The resources list.
        /// </value>
        public List<InAppResource> ResourcesList
        {
            get => _resourcesList;
            set { SetProperty(ref _resourcesList, value); }
        }

        /// <summary>
        /// The resources list
        /// </summary>
        private List<InAppResource> _resourcesList;

        /// <summary>
        /// Gets or sets the candidate resource selected.
        /// </summary>
        /// <value>
        /// The candidate resource selected.
        /// </value>
        public InAppResource CandidateResourceSelected
        {
            get => _candidateResourceSelected;
            set
            {
                try
                {
                    // The IDs below take the resource's values only when it carries the matching
                    // flag. Otherwise projectID, reqID and reqSubID are set to 0, while orgLevelID
                    // is always replaced.
                    SetProperty(ref _candidateResourceSelected, value);
                    if(value != null)
                    {
                        CandidateResource = value.ResourceLabel;
                        projectID = value.IsProject ? value.ProjID : 0;
                        reqID = value.IsInterview ? value.ReqID : 0;
                        reqSubID = value.IsInterview ? value.ReqSubID : 0;
                        orgLevelID = value.OrgLevelID;
                    }
                    // The subject/body section (4) follows whether a resource label is present.
                    // Both branches empty the subject and body, so any change of resource discards
                    // text already loaded for the previous one.
                    UIActiveInactive(4, !string.IsNullOrEmpty(CandidateResource));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// The candidate resource selected
        /// </summary>
        private InAppResource _candidateResourceSelected;

        /// <summary>
        /// Gets or sets the candidate resource.
        /// </summary>
        /// <value>
        /// The candidate resource.
        /// </value>
        public string CandidateResource
        {
            get => _candidateResource;
            set { SetProperty(ref _candidateResource, value); }
        }

        /// <summary>
        /// The candidate resource
        /// </summary>
        private string _candidateResource;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is candidate resource visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is candidate resource visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsCandidateResourceVisible
        {
            get => _isCandidateResourceVisible;
            set { SetProperty(ref _isCandidateResourceVisible, value); }
        }

        /// <summary>
        /// The is candidate resource visible
        /// </summary>
        private bool _isCandidateResourceVisible;

        /// <summary>
        /// Gets or sets the message body.
        /// </summary>
        /// <value>
        /// The message body.
        /// </value>
        public string MessageBody
        {
            get => _messageBody;
            set 
            {
                // Values longer than 300 characters are dropped without notice and the previous
                // body stays. This also applies to a server template longer than 300 characters.
                if (value.Length <= 300)
                {
                    SetProperty(ref _messageBody, value);
                }
            }
        }

        /// <summary>
        /// The message body
        /// </summary>
        private string _messageBody;

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>
        /// The subject.
        /// </value>
        public string Subject
        {
            get => _subject;
            set { SetProperty(ref _subject, value); }
        }

        /// <summary>
        /// The subject
        /// </summary>
        private string _subject;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cancel visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cancel visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsCancelVisible
        {
            get => _isCancelVisible;
            set { SetProperty(ref _isCancelVisible, value); }
        }

        /// <summary>
        /// The is cancel visible
        /// </summary>
        private bool _isCancelVisible;

        /// <summary>
        /// Gets or sets the interview cancel selected.
        /// </summary>
        /// <value>
        /// The interview cancel selected.
        /// </value>
        public SelectListItem InterviewCancelSelected
        {
            get => _interviewCancelSelected;
            set
            {
                // A null assignment is ignored, so the list's selection binding can never clear a
                // chosen reason. Resetting goes through UIActiveInactive, which assigns an empty
                // SelectListItem instead.
                if (value != null)
                {
                    SetProperty(ref _interviewCancelSelected, value);
                    InterviewCancelReason = InterviewCancelSelected.Text;
                }
            }
        }

        /// <summary>
        /// The interview cancel selected
        /// </summary>
        private SelectListItem _interviewCancelSelected;

        /// <summary>
        /// Gets or sets the interview cancel reason.
        /// </summary>
        /// <value>
        /// The interview cancel reason.
        /// </value>
        public string InterviewCancelReason
        {
            get => _interviewCancelReason;
            set { SetProperty(ref _interviewCancelReason, value); }
        }

        /// <summary>
        /// The interview cancel reason
        /// </summary>
        private string _interviewCancelReason;

        /// <summary>
        /// Gets or sets the common list view.
        /// </summary>
        /// <value>
        /// The common list view.
        /// </value>
        public ListView CommonListView
        {
            get => _commonListView ?? (_commonListView = new ListView());
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>
        /// The common list view
        /// </summary>
        private ListView _commonListView;

        /// <summary>
        /// The confirm pop up content view
        /// </summary>
        private ContentView _confirmPopUpContentView;

        /// <summary>
        /// Gets or sets the confirm pop up content view.
        /// </summary>
        /// <value>
        /// The confirm pop up content view.
        /// </value>
        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set { SetProperty(ref _confirmPopUpContentView, value); }
        }

        /// <summary>
        /// The subject body is enabled
        /// </summary>
        private bool _subjectBodyIsEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether [subject body is enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [subject body is enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SubjectBodyIsEnabled
        {
            get => _subjectBodyIsEnabled;
            set { SetProperty(ref _subjectBodyIsEnabled, value); }
        }

        /// <summary>
        /// The interview caption style
        /// </summary>
        private string _interviewCaptionStyle = "formPage_inputGroup_label_inActive";

        /// <summary>
        /// Gets or sets the interview caption style.
        /// </summary>
        /// <value>
        /// The interview caption style.
        /// </value>
        public string InterviewCaptionStyle
        {
            get => _interviewCaptionStyle;
            set { SetProperty(ref _interviewCaptionStyle, value); }
        }

        /// <summary>
        /// The interview smart entry style
        /// </summary>
        private string _interviewSmartEntryStyle;

        /// <summary>
        /// Gets or sets the interview smart entry style.
        /// </summary>
        /// <value>
        /// The interview smart entry style.
        /// </value>
        public string InterviewSmartEntryStyle
        {
            get => _interviewSmartEntryStyle;
            set { SetProperty(ref _interviewSmartEntryStyle, value); }
        }

        /// <summary>
        /// The candidate resource caption style
        /// </summary>
        private string _candidateResourceCaptionStyle;

        /// <summary>
        /// Gets or sets the candidate resource caption style.
        /// </summary>
        /// <value>
        /// The candidate resource caption style.
        /// </value>
        public string CandidateResourceCaptionStyle
        {
            get => _candidateResourceCaptionStyle;
            set { SetProperty(ref _candidateResourceCaptionStyle, value); }
        }

        /// <summary>
        /// The candidate smart entry caption style
        /// </summary>
        private string _candidateSmartEntryCaptionStyle;

        /// <summary>
        /// Gets or sets the candidate smart entry caption style.
        /// </summary>
        /// <value>
        /// The candidate smart entry caption style.
        /// </value>
        public string CandidateSmartEntryCaptionStyle
        {
            get => _candidateSmartEntryCaptionStyle;
            set { SetProperty(ref _candidateSmartEntryCaptionStyle, value); }
        }

        /// <summary>
        /// The subject caption style
        /// </summary>
        private string _subjectCaptionStyle;

        /// <summary>
        /// Gets or sets the subject caption style.
        /// </summary>
        /// <value>
        /// The subject caption style.
        /// </value>
        public string SubjectCaptionStyle
        {
            get => _subjectCaptionStyle;
            set { SetProperty(ref _subjectCaptionStyle, value); }
        }

        /// <summary>
        /// The subject styles Entry
        /// </summary>
        private string _subjectSmartEntryStyle;

        /// <summary>
        /// Gets or sets the subject caption style.
        /// </summary>
        /// <value>
        /// The subject smart entry caption style.
        /// </value>
        public string SubjectSmartEntryStyle
        {
            get => _subjectSmartEntryStyle;
            set { SetProperty(ref _subjectSmartEntryStyle, value); }
        }

        /// <summary>
        /// The footer buttons content
        /// </summary>
        private Grid _footerButtonsContent;

        /// <summary>
        /// Gets or sets the footer buttons content.
        /// </summary>
        /// <value>
        /// The footer buttons content.
        /// </value>
        public Grid FooterButtonsContent
        {
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set { SetProperty(ref _footerButtonsContent, value); }
        }

        /// <summary>
        /// The message type is enabled
        /// </summary>
        private bool _messageTypeIsEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether [message type is enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [message type is enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool MessageTypeIsEnabled
        {
            get => _messageTypeIsEnabled;
            set { SetProperty(ref _messageTypeIsEnabled, value); }
        }

        /// <summary>
        /// The candidate resource is enabled
        /// </summary>
        private bool _candidateResourceIsEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether [candidate resource is enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [candidate resource is enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool CandidateResourceIsEnabled
        {
            get => _candidateResourceIsEnabled;
            set { SetProperty(ref _candidateResourceIsEnabled, value); }
        }

        /// <summary>
        /// The selected item command
        /// </summary>
        private ICommand _selectedItemCommand;

        /// <summary>
        /// Gets or sets the selected item command.
        /// </summary>
        /// <value>
        /// The selected item command.
        /// </value>
        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command<object>(obj =>
            {
                try
                {
                    // The subject and body are fetched after a resource is tapped (selection 2).
                    // When the page has no resource picker, they are fetched as soon as a message
                    // type is tapped (selection 1), because the IDs then come from the launching
                    // screen. A cancel-reason tap (3) fetches nothing.
                    if ((commonSelection == 2 && CandidateResourceSelected != null)
                        || (!IsCandidateResourceVisible && commonSelection == 1 && MessageTypeSelected != null)
                        )
                    {
                        LoadSubjectBody();
                    }

                    // The selection page is closed whether or not a fetch was started.
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Reset so a later tap cannot be read as belonging to the previous picker.
                    commonSelection = 0;
                }
            }, (_) => !IsBusy));
            set => _selectedItemCommand = value;
        }

        /// <summary>
        /// The common selection command
        /// </summary>
        private ICommand _commonSelectionCommand;

        /// <summary>
        /// Gets or sets the common selection command.
        /// </summary>
        /// <value>
        /// The common selection command.
        /// </value>
        public ICommand CommonSelectionCommand
        {
            get => _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>(obj =>
            {
                try
                {
                    // Stored before loading the list, because GeTemplate and LoadCommonList read
                    // commonSelection to choose the bound property and item path. 1 is message
                    // type, 2 is candidate/resource and 3 is cancellation reason.
                    commonSelection = obj;
                    switch (commonSelection)
                    {                        
                        case 1:
                            if(messageConfigurationInfoResponse != null && messageConfigurationInfoResponse.MessageTypeSelectListItem.Any())
                            {
                                LoadCommonList();
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("LBL_MSG_MSGTYPE"), "Alert");
                            }
                            break;

                        case 2:
                            // The resource list is requested per message type, so it is not cached
                            // and the selected type's Value is sent each time.
                            LoadCandidateResource();
                            break;

                        case 3:
                            if (messageConfigurationInfoResponse != null && messageConfigurationInfoResponse.InterviewCancellationListItem.Any())
                            {
                                LoadCommonList();
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("LBL_MSG_CAN_REASON"), "Alert");
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _commonSelectionCommand = value;
        }

        /// <summary>
        /// The send new message command
        /// </summary>
        private ICommand _sendNewMessageCommand;

        /// <summary>
        /// Gets or sets the send new message command.
        /// </summary>
        /// <value>
        /// The send new message command.
        /// </value>
        public ICommand SendNewMessageCommand
        {
            get => _sendNewMessageCommand ?? (_sendNewMessageCommand = new Command(obj =>
            {
                try
                {
                    SendNewMessage();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy));
            set => _sendNewMessageCommand = value;
        }

        /// <summary>
        /// The clear command
        /// </summary>
        private ICommand _clearCommand;

        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        /// <value>
        /// The clear command.
        /// </value>
        public ICommand ClearCommand
        {
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }
        #endregion
        private int orgLevelID { get; set; }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NewMessagePageViewModel"/> class.
        /// </summary>
        /// <param name="messagingListVM">The messaging list VM.</param>
        /// <param name="newinnAppMessage">The newinn application message.</param>
        public NewMessagePageViewModel(MessageCenterListPageViewModel messagingListVM, NewInAppMessage newinnAppMessage)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Message_Center") + ":";
                DetailPageHeader1 = CultureUtility.GetResxNameByValue("New_Small");
                messagingListViewModel = messagingListVM;
                newInAppMessageData = newinnAppMessage;
                // The resource picker is shown only when the page is not opened from the interview
                // list, project detail or project list. In those cases the IDs come from
                // newInAppMessageData instead.
                IsCandidateResourceVisible = !(
                    newInAppMessageData.IsFromInterviewList ||
                    newInAppMessageData.IsFromProjectDetail ||
                    newInAppMessageData.IsFromProjectList);

                SubjectBodyIsEnabled = false;
                IsVisibleGoBackIcon = true;

                CandidateResourceCaptionStyle = captionInActiveStyle;
                CandidateSmartEntryCaptionStyle = smartInActiveStyle;
                SubjectCaptionStyle = captionInActiveStyle;
                SubjectSmartEntryStyle = smartInActiveStyle;
                InterviewCaptionStyle = captionInActiveStyle;
                InterviewSmartEntryStyle = smartInActiveStyle;
                IsFooterButtonsVisible = true;

                BodyLabelColor = "#B7B7B7";

                // Message types and cancellation reasons come from this response. The pickers for
                // selections 1 and 3 show an alert instead of a list until it has arrived
                // successfully.
                LoadNewMessage();

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the new message.
        /// </summary>
        private void LoadNewMessage()
        {
            // Guard shared by every service call on this page: a call made while another is
            // running returns without doing anything. IsBusy is cleared only in the callback's
            // finally block.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            ServiceCaller.CallHostService<CreateNewInAppMessageRequest, MessageConfigurationInfoResponse>(newInAppMessageData, "CreateNewInAppMessageRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        messageConfigurationInfoResponse = response;
                    }
                    else
                    {
                        DialogService.ShowMessage(response, "");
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

        /// <summary>
        /// Loads the candidate resource.
        /// </summary>
        private void LoadCandidateResource()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            ServiceCaller.CallHostService<GetInAppResourcesRequest, GetInAppResourcesResponse>(
                new GetInAppResourcesRequest
                {
                    MessageTypeID = Convert.ToInt32(MessageTypeSelected.Value),
                    ClientID = newInAppMessageData.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    VendorID = newInAppMessageData.VendorId
                }, "GetInAppResourcesRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            getInAppResourcesResponse = response;
                            // An empty list shows an alert and opens no picker.
                            ResourcesList = getInAppResourcesResponse.InAppResources;
                            if (ResourcesList.Count > 0)
                            {
                                LoadCommonList();
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("LBL_MSG_CANDIDATE"), "Alert");
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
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

        /// <summary>
        /// Loads the subject body.
        /// </summary>
        private void LoadSubjectBody()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            ServiceCaller.CallHostService<InAppMessageSubjectAndBodyRequest, InAppMessageSubjectAndBodyResponse>(new InAppMessageSubjectAndBodyRequest
            {
                MessageTypeID = Convert.ToInt32(MessageTypeSelected.Value),
                OrgLevelID = IsCandidateResourceVisible ? CandidateResourceSelected.OrgLevelID : newInAppMessageData.OrgLevelID,
                ReqID = IsCandidateResourceVisible ? CandidateResourceSelected.ReqID : newInAppMessageData.ReqID,
                ReqSubID = IsCandidateResourceVisible ? CandidateResourceSelected.ReqSubID : newInAppMessageData.ReqSubID,
                ProjID = IsCandidateResourceVisible ? CandidateResourceSelected.ProjID : newInAppMessageData.ProjID,
                LoggedonUser = App.UserSession.LoggedonUser
            }, "GetInAppMessageSubjectAndBodyRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // A body over 300 characters is rejected by the MessageBody setter,
                        // leaving the previous (already emptied) body in place.
                        MessageBody = response.Body != null ? response.Body : string.Empty;
                        // The type name is appended to the server subject, e.g. subject "Re: " and
                        // type text "Interview" give "Re: Interview". A null subject gives just
                        // "Interview".
                        Subject = (response.Subject != null ? response.Subject : string.Empty) + MessageTypeSelected.Text;
                        SubjectBodyIsEnabled = true;
                    }
                    else
                    {
                        DialogService.ShowMessage(response, "");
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

        /// <summary>
        /// Sends the new message.
        /// </summary>
        private void SendNewMessage()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // The validation message is written here by ValidateRequest. The frame flag below is
            // what reports the failure.
            var errorMessage = string.Empty;
            if (ValidateRequest(ref errorMessage))
            {
                IsRequiredFieldsValidationFrameVisible = false;
                ServiceCaller.CallHostService<SaveInAppMessageRequest, SaveInAppMessageResponse>(CreateSaveInAppMessageRequest(), "SaveInAppMessageRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Only a page opened from the message center goes back and reloads
                            // that list with filter and reload flags set. From interview or
                            // project screens the page stays open after a successful send.
                            if(!newInAppMessageData.IsFromInterviewList && 
                               !newInAppMessageData.IsFromProjectDetail && 
                               !newInAppMessageData.IsFromProjectList)
                            {
                                AppNavigationService.NavigateBack();
                                messagingListViewModel.IsFromFilter = true;
                                messagingListViewModel.IsReloadRequired = true;
                                messagingListViewModel.LoadItemList(false);
                            }                           
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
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
            else
            {
                // No service call was made, so IsBusy must be cleared here rather than in a
                // callback.
                IsBusy = false;
                IsRequiredFieldsValidationFrameVisible = true;
            }
        }

        /// <summary>
        /// Creates the save in application message request.
        /// </summary>
        /// <returns>
        /// SaveInAppMessageRequest
        /// </returns>
        private SaveInAppMessageRequest CreateSaveInAppMessageRequest()
        {
            // The launching screen's IDs are used only when no resource was chosen. A chosen
            // resource's IDs were already stored by the CandidateResourceSelected setter.
            if (CandidateResourceSelected == null)
            {
                if (newInAppMessageData.IsFromProjectList || newInAppMessageData.IsFromProjectDetail)
                {
                    projectID = newInAppMessageData.ProjID;
                    orgLevelID = newInAppMessageData.OrgLevelID;
                }
            }
            
            // Interview IDs and org level are taken from the launching data only for the interview
            // list, as the block above does for the project screens.
            if (CandidateResourceSelected == null && newInAppMessageData.IsFromInterviewList)
            {
                reqID = newInAppMessageData.ReqID;
                reqSubID = newInAppMessageData.ReqSubID;
                orgLevelID = newInAppMessageData.OrgLevelID;
            }
            return new SaveInAppMessageRequest
            {
                MessageData = new MessageInfo
                {
                    ProjectID = projectID,
                    ReqID = reqID,
                    ReqSubID = reqSubID,
                    MessageTypesID = Convert.ToInt32(MessageTypeSelected.Value),
                    MessageBody = MessageBody,
                    Subject = Subject,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    OrgLevelID = orgLevelID,
                    ParentMessageCenterDetailID = 0,
                    CancellatioStatusReasonID = 0,
                    IsReplied = false
                },
                CancellationReasonID = InterviewCancelSelected != null ? InterviewCancelSelected.Value : string.Empty,
                CancellationReasonText = InterviewCancelSelected != null ? InterviewCancelSelected.Text : string.Empty,
                LoggedonUser = App.UserSession.LoggedonUser
            };
        }

        /// <summary>
        /// Validates the request.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>
        /// bool
        /// </returns>
        private bool ValidateRequest(ref string errorMessage)
        {
            // Rules are checked in this order and the first failure wins. It runs type, then
            // cancellation reason (only when its section is visible), then resource (only when the
            // picker is shown), then body.
            if (MessageTypeSelected == null)
            {
                errorMessage = CultureUtility.GetResxNameByValue("LBL_MSGTYPE_REQUIRED");
                return false;
            }

            if (IsCancelVisible && (InterviewCancelSelected == null || string.IsNullOrEmpty(InterviewCancelSelected.Value)))
            {
                errorMessage = CultureUtility.GetResxNameByValue("LBL_INTERVIEWCANCELREASON_REQUIRED");
                return false;
            }

            if(!newInAppMessageData.IsFromProjectList && !newInAppMessageData.IsFromProjectDetail && 
                !newInAppMessageData.IsFromInterviewList && CandidateResourceSelected == null)
            {
                errorMessage = CultureUtility.GetResxNameByValue("LBL_CANDIDATE_RESOURCE_REQUIRED");
                return false;
            }

            if (string.IsNullOrEmpty(MessageBody))
            {
                errorMessage = CultureUtility.GetResxNameByValue("LBL_MESSAGEBODY_REQUIRED");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the clear command.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // The keys are the exact lowercase strings sent by the view. Any other value does
                // nothing.
                switch (fieldName)
                {
                    case "messagetype":
                        MessageTypeSelected = null;
                        break;
                    case "interviewcancelreson":
                        // Only the shown text is reset. InterviewCancelSelected keeps its value,
                        // so the previous reason is still sent.
                        InterviewCancelReason = string.Empty;
                        break;
                    case "candidateresource":
                        // Goes through the setter, so the subject/body section is switched off and
                        // emptied.
                        CandidateResourceSelected = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <returns>StackLayout</returns>
        private StackLayout GeTemplate()
        {
            var commonStackLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "NewMessageTitileStackLayout"
            };

            var commonLabel = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "NewMessageTitileLabel" };
            // The label binds Text for SelectListItem rows (1 and 3) and ResourceLabel for
            // InAppResource rows (2). Any other selection leaves the label unbound.
            switch (commonSelection)
            {
                case 1:
                case 3:
                    commonLabel.SetBinding(Label.TextProperty, "Text");
                    break;
                case 2:
                    commonLabel.SetBinding(Label.TextProperty, "ResourceLabel");
                    break;
            }

            commonStackLayout.Children.Add(commonLabel);

            var commonBoxView = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "NewMessageTitileBoxView" };
            commonStackLayout.Children.Add(commonBoxView);

            return commonStackLayout;

        }

        /// <summary>
        /// Loads the common list.
        /// </summary>
        private void LoadCommonList()
        {
            // A new ListView is built on every open, so behaviors and bindings from a previous
            // picker never carry over.
            var commonDataTemplate = new DataTemplate(() => new ViewCell { View = GeTemplate() });
            CommonListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = commonDataTemplate,
                AutomationId = "NewMessageCommonList"
            };

            CommonListView.Behaviors.Add(new Utilities.Behaviors.EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });

            switch (commonSelection)
            {
                case 1:
                    TitleName = CultureUtility.GetResxNameByValue("Message_Type");
                    CommonListView.ItemsSource = messageConfigurationInfoResponse.MessageTypeSelectListItem;
                    // The selected item is written to the view model through this two-way binding.
                    // ItemTapped then runs SelectedItemCommand, which reads the value already set.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "MessageTypeSelected");
                    break;

                case 2:
                    TitleName = CultureUtility.GetResxNameByValue("Candidate_Resource");
                    CommonListView.ItemsSource = ResourcesList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "CandidateResourceSelected");
                    break;

                case 3:
                    TitleName = CultureUtility.GetResxNameByValue("Cancellation_Reason");
                    CommonListView.ItemsSource = messageConfigurationInfoResponse.InterviewCancellationListItem;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "InterviewCancelSelected");
                    break;
            }

            // Navigation is posted to the main thread because this can run inside a service
            // callback.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo<NewMessagePageViewModel>(new DynamicSelectionPage(false), this, false);
            });
        }

        /// <summary>
        /// Switches a section of the form between its active and inactive look.
        /// </summary>
        /// <param name="select">The section to update.</param>
        /// <param name="enabledDisabled">Whether the section is active.</param>
        private void UIActiveInactive(int select, bool enabledDisabled)
        {
            // Sections are numbered 2 for candidate/resource, 3 for interview cancellation and 4
            // for subject and body. Other numbers do nothing.
            switch (select)
            {
                case 2:
                    if (!enabledDisabled)
                    {
                        // Set before the label. The setter copies the empty resource's
                        // ResourceLabel into CandidateResource and switches off section 4, and the
                        // next line then replaces that label with the placeholder.
                        CandidateResourceSelected = new InAppResource();
                        _candidateResourceSelected = null;
                        CandidateResource = CultureUtility.GetResxNameByValue("SelectWithDots");
                    }
                    CandidateResourceIsEnabled = enabledDisabled;
                    CandidateResourceCaptionStyle = enabledDisabled ? captionActiveStyle : captionInActiveStyle;
                    CandidateSmartEntryCaptionStyle = enabledDisabled ? smartActiveStyle : smartInActiveStyle;
                    break;
                case 3:
                    if (!enabledDisabled)
                    {
                        InterviewCancelSelected = new SelectListItem();
                        InterviewCancelReason = CultureUtility.GetResxNameByValue("SelectWithDots");
                    }
                    // Visible only when the section is active and the configuration holds at least
                    // one reason. This reads messageConfigurationInfoResponse, so it depends on
                    // LoadNewMessage having succeeded.
                    IsCancelVisible = (enabledDisabled && messageConfigurationInfoResponse.InterviewCancellationListItem.Count > 0);
                    break;
                case 4:
                    // Always emptied, so both enabling and disabling start the subject and body
                    // from blank.
                    MessageBody = string.Empty;
                    Subject = string.Empty;
                    SubjectBodyIsEnabled = enabledDisabled;
                    SubjectCaptionStyle = enabledDisabled ? captionActiveStyle : captionInActiveStyle;
                    SubjectSmartEntryStyle = enabledDisabled ? smartActiveStyle : smartInActiveStyle;
                    // The greys match the active and inactive label styles used above.
                    BodyLabelColor = enabledDisabled ? "#444444" : "#B7B7B7";
                    break;
            }
        }

        /// <summary>
        /// Configure Footer
        /// </summary>
        /// <param name="col"></param>
        private void SetCloseButton(int col)
        {
            var closeButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Close"),
                Command = GoBackCommand,
                AutomationId = "NewMessageGoBackButton"
            };

            Grid.SetColumn(closeButton, col);
            FooterButtonsContent.Children.Add(closeButton);
        }

        /// <summary>
        /// Configure Footer
        /// </summary>
        /// <param name="col"></param>
        private void SetSendButton(int col)
        {
            var sendButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Send"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = SendNewMessageCommand,
                AutomationId = "NewMessageSendButton"
            };

            Grid.SetColumn(sendButton, col);
            FooterButtonsContent.Children.Add(sendButton);
        }
        #endregion
    }
}
