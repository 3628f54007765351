/*
 * Loads the privacy policy text for a language from the host service and provides language
 * selection and exit navigation. The constructor sets the page flags and header, then calls
 * LoadPrivacyPolicyData, which sends a PrivacyPolicyRequest and applies the response in its
 * callback: the text, the LanguageID, the language list (only if none is held yet) and the
 * SelectedLanguage. IsBusy stops loads from overlapping and is cleared in the callback's finally
 * block. SelectLanguageCommand passes this instance to the language picker, which later reloads it
 * or builds a replacement. Close and back pick their destination from App.IsUSerLoggedIn and
 * PageName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class PrivacyPolicyPageViewModel : BaseDetailViewModel
    {
        #region Fields
        string _privacyPolicymessage = string.Empty;
        string _languageName;
        int _languageID;
        List<PreferredLanguage> _languagesList;
        PreferredLanguage _selectedLanguage;
        #endregion
        #region Properties
        /// <summary>
        /// The value "ssopage" sends close and back to the SSO login page for users who are not
        /// logged in; any other value sends them to the normal login page.
        /// </summary>
        public string PageName { get; set; }
        public string LanguageName
        {
            get { return _languageName; }
            set
            {
                SetProperty(ref _languageName, value);
                // Clearing the name, or setting it to the "SelectWithDots" resource text, resets
                // LanguageID to 0, so a later load of any positive ID is not skipped as a repeat.
                if (string.IsNullOrEmpty(value) || value == CultureUtility.GetResxNameByValue("SelectWithDots"))
                {
                    LanguageID = 0;
                }
            }
        }
        public int LanguageID
        {
            get { return _languageID; }
            set { SetProperty(ref _languageID, value); }
        }
        public List<PreferredLanguage> LanguagesList
        {
            get { return _languagesList ??= new List<PreferredLanguage>(); }
            set { SetProperty(ref _languagesList, value); }
        }
        public string PrivacyPolicyMessage
        {
            get { return _privacyPolicymessage; }
            set { SetProperty(ref _privacyPolicymessage, value); }
        }
        public PreferredLanguage SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                SetProperty(ref _selectedLanguage, value);
                // Null, as set by ClearCommand, leaves LanguageID and LanguageName as they were.
                // Setting LanguageName below can reset the ID just set to 0 when the name is empty
                // or equals the placeholder text.
                if (value != null)
                {
                    LanguageID = value.LanguageID;
                    LanguageName = value.LanguageName;
                }
            }
        }
        #endregion

        #region Constructors
        public PrivacyPolicyPageViewModel(int languageID = 0, List<PreferredLanguage> languagesList = null)
        {
            try
            {
                // Without a list, the getter's empty list stays in place, so the first successful
                // response fills it.
                if (languagesList != null)
                {
                    LanguagesList = languagesList;
                }
                IsVisibleNoRecords = false;
                IsFooterButtonsVisible = true;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Privacy_Policy_Caption");
                // Negative IDs are sent as 0; for example, -1 loads as 0. LanguageID is still 0 at
                // this point, so the repeat check cannot skip a positive ID.
                LoadPrivacyPolicyData(languageID > 0 ? languageID : 0);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
        #region Commands   
        ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // Only the field name "selectlanguage" has an effect; any other parameter does
            // nothing.
            get => _clearCommand ?? (_clearCommand = new Command<string>((fieldName) => HandleClearCommand(fieldName)));
            set => _clearCommand = value;
        }
        ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get => _closeCommand ?? (_closeCommand = new Command(HandleCloseCommand));
            set => _closeCommand = value;
        }
        ICommand _selectLanguageCommand;
        public ICommand SelectLanguageCommand
        {
            get => _selectLanguageCommand ?? (_selectLanguageCommand = new Command(() =>
            {
                try
                {
                    // The getter never returns null, so this effectively waits until languages are
                    // known, either from the constructor or from a response.
                    if (LanguagesList != null && LanguagesList.Any())
                    {
                        // Logged-in users get the picker pushed onto the navigation stack;
                        // otherwise it replaces the main page, and the picker then builds a new
                        // privacy policy view model instead of going back.
                        if (App.IsUSerLoggedIn)
                        {
                            AppNavigationService.NavigateTo(new PrivacyPolicyLanguageSelectionPageViewModel(LanguagesList,this));
                        }
                        else
                        {
                            AppNavigationService.PresentAsMainPage(new PrivacyPolicyLanguageSelectionPageViewModel(LanguagesList, this));
                        }
                            
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _selectLanguageCommand = value;
        }
        ICommand _goBackCommand;
        public ICommand GoBackCommand
        {
            // The back navigation is awaited, and the command is disabled while IsBusy;
            // CloseCommand has neither behaviour and calls GoBack.
            get => _goBackCommand ?? (_goBackCommand = new Command(async obj =>
            {
                if (App.IsUSerLoggedIn)
                    await AppNavigationService.NavigateBack();
                else if (!string.IsNullOrEmpty(PageName) && String.Equals(PageName, "ssopage"))
                    AppNavigationService.PresentAsMainPage(new SsoLoginPageViewModel());
                else
                    AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
            }, _ => !IsBusy));
            set => _goBackCommand = value;
        }

        #endregion
        #region Methods
        void HandleClearCommand(string fieldName)
        {
            try
            {
                if (fieldName == "selectlanguage")
                    SelectedLanguage = null;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        void HandleCloseCommand()
        {
            try
            {
                if (App.IsUSerLoggedIn)
                    AppNavigationService.GoBack();
                else if (!string.IsNullOrEmpty(PageName) && string.Equals(PageName, "ssopage"))
                    AppNavigationService.PresentAsMainPage(new SsoLoginPageViewModel());
                else
                    AppNavigationService.PresentAsMainPage(new LoginPageViewModel());                
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        public void LoadPrivacyPolicyData(int languageID = 0)
        {
            try
            {
                // A load is skipped while one is in flight, or when a positive ID is already
                // shown; with LanguageID 2, a call with 2 returns, while a call with 0 always
                // loads unless busy.
                if (IsBusy || (languageID > 0 && languageID == LanguageID))
                    return;
                // IsBusy is set before the service call and is cleared only in the response
                // callback's finally block.
                IsBusy = true;
                var privacyPolicyRequest = new PrivacyPolicyRequest();
                if (App.UserSession.LoggedonUser != null)
                    privacyPolicyRequest.LoggedonUser = App.UserSession.LoggedonUser;
                // Any non-positive ID is sent as 0.
                privacyPolicyRequest.LanguageID = languageID > 0 ? languageID : 0;
                ServiceCaller.CallHostService<PrivacyPolicyRequest, PrivacyPolicyResponse>(privacyPolicyRequest, "PrivacyPolicyRequest", response =>
                {
                    try
                    {
                        if (response != null && response.ResultSuccess)
                        {
                            PrivacyPolicyMessage = response.PrivacyPolicyText;
                            // The recorded ID comes from the response rather than the request, so
                            // a request with 0 ends up holding whatever language the service
                            // returned.
                            LanguageID = response.LanguageID;
                            // A list supplied earlier is kept; a null LanguageList in the response
                            // leaves an empty list, because the getter replaces null.
                            if (!LanguagesList.Any())
                            {
                                LanguagesList = response.LanguageList;
                            }
                            // When no language matches, SelectedLanguage becomes null and its
                            // setter leaves LanguageID and LanguageName unchanged.
                            SelectedLanguage = LanguagesList.Where(language => language.LanguageID == LanguageID).FirstOrDefault();
                        }
                        else
                            DialogService.ShowMessage(response);                        
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Clearing IsBusy here lets later loads and back navigation run again,
                        // whether the response was applied or failed.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
