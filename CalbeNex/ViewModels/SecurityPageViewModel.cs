/*
 * Runs a security settings screen with three forms: one sets the security question and answer, one
 * changes the password, and one resets MFA enrollment. The forms share one detail area, and a
 * footer button changes to match the form shown. The constructor asks the host service for the
 * stored question data and for the extra tab list. Each reply arrives in a callback that fills the
 * bound properties and picks the first form. Tab commands call LoadNMIOptionsData, which swaps the
 * content and rebuilds the footer. Each submit path checks and sets the shared IsBusy flag,
 * validates input, sends one request and clears IsBusy in the reply's finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using static CalbeNex.Services.CommonService;
using Enums = CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class SecurityPageViewModel : BaseDetailViewModel
    {
        private Grid _footerButtonsContent;
        /// <summary>
        /// The getter creates an empty Grid the first time it is read, so a binding that reads it
        /// before any form is loaded gets a grid instead of null. LoadFooterButtons replaces the
        /// whole grid through the setter, which raises the change notice.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get
            {
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value, nameof(FooterButtonsContent));
            }
        }

        private ListView _commonListView;
        /// <summary>
        /// The getter creates a bare ListView on first read. LoadSequrityQuestions replaces it with
        /// a configured list each time the question picker opens.
        /// </summary>
        public ListView CommonListView
        {
            get
            {
                return _commonListView ?? (_commonListView = new ListView());
            }
            set
            {
                SetProperty(ref _commonListView, value, nameof(CommonListView));
            }
        }

        private string _currentPassword;
        public string CurrentPassword
        {
            get
            {
                return _currentPassword;
            }
            set
            {
                SetProperty(ref _currentPassword, value, nameof(CurrentPassword));
            }
        }

        private string _newPassword;
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                SetProperty(ref _newPassword, value, nameof(NewPassword));
            }
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                SetProperty(ref _confirmPassword, value, nameof(ConfirmPassword));
            }
        }

        private string _securityQuestionSystemDefault;
        /// <summary>
        /// This is the question text shown to the user. For question ID 99 it holds the list's own
        /// text for ID 99, and the user's own wording lives in CustomSequrityQuestion.
        /// </summary>
        public string SecurityQuestionSystemDefault
        {
            get
            {
                return _securityQuestionSystemDefault;
            }
            set
            {
                SetProperty(ref _securityQuestionSystemDefault, value, nameof(SecurityQuestionSystemDefault));
            }
        }

        private string _customSequrityQuestion;
        /// <summary>
        /// This is free text sent as CustomSecurityQuestion on update. The reply fills it only when
        /// the stored question ID is 99, and picking ID 99 empties it. Picking any other ID leaves
        /// its text as it was.
        /// </summary>
        public string CustomSequrityQuestion
        {
            get
            {
                return _customSequrityQuestion;
            }
            set
            {
                SetProperty(ref _customSequrityQuestion, value, nameof(CustomSequrityQuestion));
            }
        }

        private bool _customSequrityQuestionVisible;
        public bool CustomSequrityQuestionVisible
        {
            get
            {
                return _customSequrityQuestionVisible;
            }
            set
            {
                SetProperty(ref _customSequrityQuestionVisible, value, nameof(CustomSequrityQuestionVisible));
            }
        }
        

        private int _securityQuestionSystemDefaultID;
        /// <summary>
        /// This ID is sent with the update request. It is set either from the load reply or from a
        /// picked question.
        /// </summary>
        public int SecurityQuestionSystemDefaultID
        {
            get
            {
                return _securityQuestionSystemDefaultID;
            }
            set
            {
                SetProperty(ref _securityQuestionSystemDefaultID, value, nameof(SecurityQuestionSystemDefaultID));
            }
        }

        private string _securityAnswer;
        public string SecurityAnswer
        {
            get
            {
                return _securityAnswer;
            }
            set
            {
                SetProperty(ref _securityAnswer, value, nameof(SecurityAnswer));
            }
        }

        private List<SecurityQuestion> _securityQuestionList;
        /// <summary>
        /// This list is the picker's item source and the lookup used to find the text for ID 99. It
        /// stays null until GetSecurityQuestions gets a successful reply.
        /// </summary>
        public List<SecurityQuestion> SecurityQuestionList
        {
            get
            {
                return _securityQuestionList;
            }
            set
            {
                SetProperty(ref _securityQuestionList, value, nameof(SecurityQuestionList));
            }
        }

      

        private SecurityQuestion _selectedSecurityQuestion;
        /// <summary>
        /// The question picker writes to this property through the binding set up in
        /// LoadSequrityQuestions. The setter then updates the text, ID, answer and custom-question
        /// fields.
        /// </summary>
        public SecurityQuestion SelectedSecurityQuestion
        {
            get
            {
                return _selectedSecurityQuestion;
            }
            set
            {
                SetProperty(ref _selectedSecurityQuestion, value, nameof(SelectedSecurityQuestion));

                if (value != null)
                {
                    // Every question picked, including the same one again, wipes the typed answer
                    // so an answer is never sent against a question it was not written for. An
                    // empty selection (a new picker list) keeps it.
                    SecurityAnswer = string.Empty;

                    SecurityQuestionSystemDefaultID = value.SecurityQuestionID;

                    // ID 99 switches the form into custom mode. Example: picking ID 3 shows that
                    // item's QuestionText and hides the custom box. Picking ID 99 shows the list's
                    // text for 99, then empties and shows the custom box.
                    if (value.SecurityQuestionID != 99)
                    {
                        SecurityQuestionSystemDefault = value.QuestionText;
                        CustomSequrityQuestionVisible = false;
                    }
                    else
                    {
                        CustomSequrityQuestionVisible = true;
                        SecurityQuestionSystemDefault = SecurityQuestionList.FirstOrDefault(x => x.SecurityQuestionID == 99).QuestionText;
                        CustomSequrityQuestion = string.Empty;
                    }
                }
            }
        }

        private string _mFAPassword;
        /// <summary>
        /// This is the password typed on the MFA reset form, sent as Password by ResetMFA. If it is
        /// empty, ResetMFACommand stops before any request is made.
        /// </summary>
        public string MFAPassword
        {
            get
            {
                return _mFAPassword;
            }
            set
            {
                SetProperty(ref _mFAPassword, value, nameof(MFAPassword));
            }
        }

        private ContentView _confirmPopUpContentView;
        /// <summary>
        /// The popup is built the first time the password format is requested and is reused after
        /// that.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set { SetProperty(ref _confirmPopUpContentView, value, nameof(ConfirmPopUpContentView)); }
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                // The command parameter is the field key that HandleClearCommand switches on.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        private ICommand _sequrityQuestionsCommand;
        public ICommand SequrityQuestionsCommand
        {
            get
            {
                // This opens the question picker. Any exception is logged and not rethrown. The
                // can-execute check reports false while IsBusy is set.
                return _sequrityQuestionsCommand ?? (_sequrityQuestionsCommand = new Command((option) => {
                    try
                    {
                        LoadSequrityQuestions();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _sequrityQuestionsCommand = value;
            }
        }

        private ICommand _updateSequrityQuestionCommand;
        public ICommand UpdateSequrityQuestionCommand
        {
            get
            {
                // This submits the question and answer through UpdateSecurityDetails. Exceptions
                // are logged, and the command reports it cannot run while busy.
                return _updateSequrityQuestionCommand ?? (_updateSequrityQuestionCommand = new Command((obj) => {
                    try
                    {
                        UpdateSecurityDetails();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _updateSequrityQuestionCommand = value;
            }
        }

        private ICommand _updateUserPasswordCommand;
        public ICommand UpdateUserPasswordCommand
        {
            get
            {
                // This submits the password change through UpdatePassword, with the same logging
                // and busy guard.
                return _updateUserPasswordCommand ?? (_updateUserPasswordCommand = new Command((obj) => {
                    try
                    {
                       UpdatePassword();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _updateUserPasswordCommand = value;
            }
        }
        #region Tabs
        /// <summary>
        /// This is the tab whose content fills the secondary area right now. Choosing the primary
        /// tab sets it back to null.
        /// </summary>
        MoreInfoTab currentTab = null;
        /// <summary>
        /// This is the last tab put in the secondary slot. It is kept after currentTab is cleared
        /// so the secondary button can bring that tab back.
        /// </summary>
        MoreInfoTab secondaryTab = null;
        private ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            get
            {
                if (_primaryTabCommand == null)
                    _primaryTabCommand = new Command((obj) =>
                    {
                        try
                        {
                            // This loads the content for option 55, the same value the question
                            // reply loads at startup. Clearing currentTab makes the next secondary
                            // click fall back to secondaryTab.
                            LoadNMIOptionsData(55);
                            currentTab = null;
                            SecondaryClicked = false;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => { return !IsBusy; });
                return _primaryTabCommand;
            }
            set { _primaryTabCommand = value; }
        }

        private ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get
            {
                if (_secondaryTabCommand == null)
                    _secondaryTabCommand = new Command((obj) =>
                    {
                        try
                        {
                            //using the current tab to determine which view to load next
                            //... because we use one secondary area for several nmi details.
                            if (currentTab == null)
                            {
                                // After the primary tab has been shown, the secondary button
                                // restores whichever tab last filled the secondary slot.
                                currentTab = secondaryTab;
                            }

                            if (currentTab != null)
                            {
                                // A tab whose ID is zero or below loads nothing and leaves
                                // SecondaryClicked as it was.
                                if (currentTab.TabID > 0)
                                {
                                    LoadNMIOptionsData(currentTab.TabID);
                                    SecondaryClicked = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => { return !IsBusy; });
                return _secondaryTabCommand;
            }
            set { _secondaryTabCommand = value; }
        }

        private ICommand _moreTabsOpenCommand;
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                if (_moreTabsOpenCommand == null)
                    _moreTabsOpenCommand = new Command((obj) =>
                    {
                        // This only shows the tab popup. Choosing an entry is handled by
                        // NavigateToMoreInfoPageCommand.
                        IsMoreInfoPopupVisible = true;
                    }, (_) => { return !IsBusy; });
                return _moreTabsOpenCommand;
            }
            set { _moreTabsOpenCommand = value; }
        }

        private ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                if (_moreTabsCloseCommand == null)
                    _moreTabsCloseCommand = new Command((obj) =>
                    {
                        IsMoreInfoPopupVisible = false;
                    }, (_) => { return !IsBusy; });
                return _moreTabsCloseCommand;
            }
            set { _moreTabsCloseCommand = value; }
        }

        private ICommand _navigateToMoreInfoPageCommand;
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                if (_navigateToMoreInfoPageCommand == null)
                    _navigateToMoreInfoPageCommand = new Command<MoreInfoTab>((selectedTab) =>
                    {
                        try
                        {
                            // Content reloads only when the chosen tab differs from the one shown.
                            // Example: with Password shown, picking Password again only closes the
                            // popup, while picking MFA reset loads it.
                            if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                            {
                                LoadNMIOptionsData(selectedTab.TabID);
                                // Both fields are set so that a later primary-then-secondary
                                // toggle returns to this tab.
                                currentTab = secondaryTab = selectedTab;
                                SecondaryCaption = selectedTab.TabCaption;
                                SecondaryClicked = true;
                            }
                            IsMoreInfoPopupVisible = false;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => { return !IsBusy; });
                return _navigateToMoreInfoPageCommand;
            }
            set { _navigateToMoreInfoPageCommand = value; }
        }

        private ICommand _showPasswordFormatCommand;
        public ICommand ShowPasswordFormatCommand
        {
            get
            {
                if (_showPasswordFormatCommand == null)
                    _showPasswordFormatCommand = new Command((obj) =>
                    {
                        try
                        {
                            // The popup is created once; later clicks only make it visible again.
                            if (ConfirmPopUpContentView == null)
                            {
                                // The popup's close button reuses the shared
                                // CloseConfirmPopupCommand, so closing it goes through the same
                                // path as other confirm popups.
                                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Password_Format"), string.Empty, string.Empty, string.Empty, false, true, false, new PasswordFormatPage())
                                {
                                    CloseButtonCommand = CloseConfirmPopupCommand,
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalOptions = LayoutOptions.FillAndExpand
                                };
                            }
                            IsConfirmPopupVisible = true;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => { return !IsBusy; });
                return _showPasswordFormatCommand;
            }
            set { _showPasswordFormatCommand = value; }
        }

        private ICommand _resetMFACommand;
        public ICommand ResetMFACommand
        {
            get
            {
                if (_resetMFACommand == null)
                    _resetMFACommand = new Command((obj) =>
                    {
                        try
                        {
                            // An empty MFA password shows an alert and sends nothing to the
                            // service.
                            if (!string.IsNullOrEmpty(MFAPassword))
                            {
                                ResetMFA();
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_CURRENTPASSWORD"), "Alert");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => { return !IsBusy; });
                return _resetMFACommand;
            }
            set { _resetMFACommand = value; }
        }
        #endregion

        /// <summary>
        /// The order matters here. The captions are set first, then the question load starts and
        /// sets IsBusy, and the tab list request follows while that flag is still set.
        /// </summary>
        public SecurityPageViewModel() : base()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Security");
                PrimaryCaption = CultureUtility.GetResxNameByValue("Set_Question");
                SecondaryCaption = CultureUtility.GetResxNameByValue("Password");
                GetSecurityQuestions();
                LoadMoreInfoData();

                IsFooterButtonsVisible = true;
                IsVisibleHamburgerIcon = true;
            }
            catch (Exception ex)
            {
               LoggerService.LogException(ex);
            }
        }

        //Methods
        private void GetSecurityQuestions()
        {
            // This re-entry guard drops the call if another request is still in flight.
            if (IsBusy)
                return;
            IsBusy = true;
            SecurityQuestionsRequest request = new SecurityQuestionsRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // The host service is given the request name and a callback. Everything below runs
            // when the reply arrives, not when this call returns.
            ServiceCaller.CallHostService<SecurityQuestionsRequest, SecurityQuestionsResponse>(request, "GetSecurityQuestionsRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                      SecurityQuestionList = r.SecurityQuestionList;
                      SecurityAnswer = r.SecurityAnswer;
                      // The ID is written directly rather than through SelectedSecurityQuestion,
                      // so the stored answer set just above is not wiped.
                      SecurityQuestionSystemDefaultID = r.SecurityQuestionSystemDefaultID;

                      // Example: a stored ID of 3 shows the reply's question text and hides the
                      // custom box. A stored ID of 99 shows the list's text for 99 and opens the
                      // custom box.
                      if(r.SecurityQuestionSystemDefaultID != 99)
                        {
                           SecurityQuestionSystemDefault = r.SecurityQuestionSystemDefault;
                            CustomSequrityQuestionVisible = false;
                        }
                        else
                        {
                            CustomSequrityQuestionVisible = true;
                           var customSequrity = SecurityQuestionList.FirstOrDefault(x => x.SecurityQuestionID == 99);

                            if (customSequrity != null)
                            {
                              SecurityQuestionSystemDefault = SecurityQuestionList.FirstOrDefault(x => x.SecurityQuestionID == 99).QuestionText;
                            }
                             

                            // For ID 99, the reply's SecurityQuestionSystemDefault holds the
                            // user's own question wording, so it goes into the custom box.
                            CustomSequrityQuestion = r.SecurityQuestionSystemDefault;
                        }
                        // The first form is shown only after a successful load. A failed reply
                        // shows its message and leaves the detail area unchanged.
                        LoadNMIOptionsData(55);
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // The finally block clears the flag even if handling the reply throws, so the
                    // commands become usable again.
                    IsBusy = false;
                }
            });
           
        }

        private void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                switch (nmiOption)
                {
                    case (int)Enums.NmiOptionType.Question:
                        // The question case also resets SecondaryClicked. The primary tab then
                        // shows as selected even when this is reached from the load reply rather
                        // than from the tab command.
                        SecondaryClicked = false;
                        LoadFooterButtons(nmiOption);
                        // Each switch builds a new child view model and swaps the detail content.
                        // Switching tabs does not reuse an earlier child view model.
                        DetailContentView.Content = AppNavigationService.GetContentView(this, new QuestionPageViewModel());
                        break;
                    case (int)Enums.NmiOptionType.Password:
                        LoadFooterButtons(nmiOption);
                        DetailContentView.Content = AppNavigationService.GetContentView(this, new PasswordPageViewModel());
                        break;
                    case (int)Enums.NmiOptionType.MFAReset:
                        LoadFooterButtons(nmiOption);
                        DetailContentView.Content = AppNavigationService.GetContentView(this, new MFAResetPageViewModel());
                        break;
                    default:
                        // Unknown option values hide the footer buttons and leave the current
                        // detail content in place.
                        IsFooterContentButtonsVisible = false;
                        break;
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        private void LoadMoreInfoData()
        {
            // The list always starts with the Password tab. The MFA reset tab is appended later
            // only if the visibility reply allows it, so Password comes first.
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>()
            {
                new MoreInfoTab
                {
                    TabCaption = CultureUtility.GetResxNameByValue("Password"),
                    TabID = (int)Enums.NmiOptionType.Password
                }
            };
            GetMFAResetTabVisibility();
        }

        private void GetMFAResetTabVisibility()
        {
            MFAResetTabVisibilityRequest request = new MFAResetTabVisibilityRequest
            {
                UniqueIdentityMappingID = App.UserSession.CurrentUserInfo.MFADetails?.UniqueIdentityMappingID ?? 0,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<MFAResetTabVisibilityRequest, MFAResetTabVisibilityResponse>(request, "MFAResetTabVisibilityRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        if (response.IsMFAResetVisible)
                        {
                            // This is appended after Password, so the popup order is Password,
                            // then MFA reset.
                            MoreInfoOptions.Add(new MoreInfoTab
                            {
                                TabCaption = CultureUtility.GetResxNameByValue("MFA_RESET"),
                                TabID = (int)Enums.NmiOptionType.MFAReset                                
                            });
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                    // This runs after both success and failure replies, so the secondary caption
                    // is always set. Example: with no tab chosen yet, it falls back to the first
                    // option, Password.
                    if (currentTab != null)
                    {
                        secondaryTab = currentTab;
                        SecondaryCaption = secondaryTab.TabCaption;
                    }
                    else
                    {
                        secondaryTab = MoreInfoOptions.FirstOrDefault();
                        SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
                    }
                   
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // This clears IsBusy even though this method never set it. The flag is shared
                    // with GetSecurityQuestions, which the constructor starts just before.
                    IsBusy = false;
                }
            });
        }
        
        private void UpdateSecurityDetails()
        {
            // Re-entry guard: a second tap while a request is pending does nothing.
            if (IsBusy)
                return;
            IsBusy = true;
            // If validation fails, the busy flag is cleared at once and the message is shown, with
            // no request sent.
            if (ValidateSecurityDetails(out string errorMessage))
            {
                // CustomSecurityQuestion is sent as it stands for every question ID, not only for
                // ID 99.
                UpdateSecurityRequest request = new UpdateSecurityRequest()
                {
                    SecurityAnswer = SecurityAnswer,
                    SecurityQuestionSystemDefaultID = SecurityQuestionSystemDefaultID,
                    CustomSecurityQuestion = CustomSequrityQuestion,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<UpdateSecurityRequest, UpdateSecurityResponse>(request, "UpdateSecurityRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // On success the user sees a localized confirmation. The form fields
                            // keep their values.
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("security_update1"), string.Empty);
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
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
                IsBusy = false;
                DialogService.InfoDailog(errorMessage, "Alert");
            }
        }

        private void UpdatePassword()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // The validation rules are those in ValidatePassword; the service may still reject the
            // change and answer with its own message.
            if (ValidatePassword(out string errorMessage))
            {
                UpdateUserPasswordRequest request = new UpdateUserPasswordRequest()
                {
                    CurrentPassword = CurrentPassword,
                    NewPassword = NewPassword,
                    RetypeNewPassword = ConfirmPassword,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<UpdateUserPasswordRequest, UpdateUserPasswordResponse>(request, "UpdateUserPasswordRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // The password fields are emptied only on success, so after a failure
                            // the user can correct what was typed.
                            CurrentPassword = string.Empty;
                            NewPassword = string.Empty;
                            ConfirmPassword = string.Empty;

                            // The success message is read from the first result message, so a
                            // successful reply is expected to carry at least one.
                            DialogService.InfoDailog(r.ResultMessages[0].Message, "Alert");
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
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
                IsBusy = false;
                DialogService.InfoDailog(errorMessage, "Alert");
            }
        }

        private bool ValidatePassword(out string errorMessage)
        {
            errorMessage = string.Empty;
            // The first failing rule decides the message. Example: an empty current password
            // reports the missing-password text even if the new and confirm fields also differ.
            if (string.IsNullOrEmpty(CurrentPassword) || (string.IsNullOrEmpty(NewPassword)) || (string.IsNullOrEmpty(ConfirmPassword)))
            {
                errorMessage = CultureUtility.GetResxNameByValue("CM_Provide_Password");
                return false;
            }
            else if (NewPassword != ConfirmPassword)
            {
                // The comparison is ordinal and case-sensitive. Example: "Pass1" against "pass1"
                // gives the mismatch message.
                errorMessage = CultureUtility.GetResxNameByValue("CM_Password_Not_Match");
                return false;
            }
            return true;
        }

        private bool ValidateSecurityDetails(out string errorMessage)
        {
            errorMessage = string.Empty;
            // Only the displayed question text and the answer are checked. For ID 99 the display
            // text comes from the list, and the custom box is not checked here.
            if ((string.IsNullOrEmpty(SecurityQuestionSystemDefault))
                || (string.IsNullOrEmpty(SecurityAnswer)))
            {
                errorMessage = CultureUtility.GetResxNameByValue("CM_Provide_Security_QA");
                return false;
            }
            return true;
        }

        private void LoadSequrityQuestions()
        {
            // The busy flag is cleared before the list is built, so commands on the picker page
            // are not blocked by a leftover flag.
            IsBusy = false;

            // Each row gets a fresh cell built by GetOptionsTemplate.
            DataTemplate ConttractListDataTemplate = new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell
                {
                    View = GetOptionsTemplate()
                };
                return viewCell;
            });

            CommonListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = ConttractListDataTemplate

            };

            // Tapping any row runs GoBackCommand. The chosen item reaches SelectedSecurityQuestion
            // through the binding set below.
            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = GoBackCommand,
                EventName = "ItemTapped"
            });

            TitleName = CultureUtility.GetResxNameByValue("Security_Question");
            CommonListView.ItemsSource = SecurityQuestionList;
            // This binds the list's selected item by path to SelectedSecurityQuestion, resolved
            // against whatever BindingContext the list receives. The setter then updates the
            // question fields.
            CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedSecurityQuestion");

            // The picker page opens with this same view model, so the page shows this
            // CommonListView and TitleName.
            AppNavigationService.NavigateTo<SecurityPageViewModel>(new DynamicSelectionPage(false), this, false);
        }

        /// <summary>
        /// Each row is a styled stack holding a label bound to QuestionText, followed by a divider.
        /// The styles are looked up by key in the application resources.
        /// </summary>
        private StackLayout GetOptionsTemplate()
        {
            StackLayout stkLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };
            Label lblOption = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };
            lblOption.SetBinding(Label.TextProperty, "QuestionText");
            stkLayout.Children.Add(lblOption);
            BoxView boxView = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"]
            };
            stkLayout.Children.Add(boxView);

            return stkLayout;
        }

        /// <summary>
        /// The keys are "question", "customquestion" and "answer". Any other value, including null,
        /// changes nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "question": SecurityQuestionSystemDefault = string.Empty; break;
                    case "customquestion": CustomSequrityQuestion = string.Empty; break;
                    case "answer": SecurityAnswer = string.Empty; break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void LoadFooterButtons(int selectedTypeId)
        {
            // A new grid is made on every call, so the previous form's button is dropped. The grid
            // has one auto-height row.
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;

            // Each known option adds exactly one button wired to that form's command. Any other
            // value leaves the grid empty.
            switch (selectedTypeId)
            {
                case (int)Enums.NmiOptionType.Question:
                    Button btnSequrityQuestion = new Button
                    {
                        Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                        Text = CultureUtility.GetResxNameByValue("Set_Question"),
                        Command = UpdateSequrityQuestionCommand,
                        IsEnabled = true,
                        AutomationId = "SecurityUpdateQuestionButton"
                    };
                    FooterButtonsContent.Children.Add(btnSequrityQuestion);
                    break;
                case (int)Enums.NmiOptionType.Password:
                    Button btnUpdatePassword = new Button
                    {
                        Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                        Text = CultureUtility.GetResxNameByValue("BTN_SET_PASSWORD"),
                        Command = UpdateUserPasswordCommand,
                        AutomationId = "SecurityUpdatePasswordButton"
                    };
                    FooterButtonsContent.Children.Add(btnUpdatePassword);
                    break;
                case (int)Enums.NmiOptionType.MFAReset:
                    Button btnResetMFA = new Button
                    {
                        Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                        Text = CultureUtility.GetResxNameByValue("Btn_Reset"),
                        Command = ResetMFACommand,
                        AutomationId = "SecurityResetMFAButton"
                    };
                    FooterButtonsContent.Children.Add(btnResetMFA);
                    break;
                default:
                    
                    break;
            }
        }

        /// <summary>
        /// The reset reads MFADetails directly for the mapping ID, while the tab-visibility request
        /// falls back to 0.
        /// </summary>
        private void ResetMFA()
        {
            // Re-entry guard: this returns at once if another request is still pending.
            if (IsBusy)
                return;
            IsBusy = true;
           
            ResetMFAEnrollmentRequest request = new ResetMFAEnrollmentRequest
            {
                Password = MFAPassword,
                UniqueIdentityMappingID = App.UserSession.CurrentUserInfo.MFADetails.UniqueIdentityMappingID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<ResetMFAEnrollmentRequest, ResetMFAEnrollmentResponse>(request, "ResetMFAEnrollmentRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // When the user is not locked out, the two remembered-user entries are
                        // removed from secure storage. When locked out, the reply's message is
                        // shown instead.
                        if (!response.IsLockedOut)
                        {
                            AppSecureStorage.RemoveSecureStorage("MFARememberedUser");
                            AppSecureStorage.RemoveSecureStorage("MFARememberedUserDATE");
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                        // Both successful outcomes end in logout. A failed reply only shows its
                        // message and keeps the session.
                        CommonFunction.Logout(this);
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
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

    }
}
