/*
 * Lists preferred languages as drop-down items, lets the user pick one, and then returns to a
 * privacy policy view model with that choice. The constructor keeps the calling
 * PrivacyPolicyPageViewModel and turns each PreferredLanguage into a DropDownItem whose Value is
 * the language ID as text. Picking an item parses that Value to look the language up again. Both
 * going back and picking branch on App.IsUSerLoggedIn: logged-in users get the existing view model
 * reloaded followed by a back navigation, while others get a new PrivacyPolicyPageViewModel
 * presented as the main page. When no language was picked, the calling view model's LanguageID is
 * reused.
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
    public class PrivacyPolicyLanguageSelectionPageViewModel : BaseListViewModel
    {
        #region Fields
        /// <summary>
        /// The caller; it is reloaded in place, or its LanguageID and PageName seed a new view
        /// model, so both navigation paths need it to be non-null.
        /// </summary>
        PrivacyPolicyPageViewModel _privacyPolicyPageViewModel;
        List<PreferredLanguage> _languagesList;
        PreferredLanguage _selectedLanguage;
        #endregion

        #region Properties
        public List<PreferredLanguage> LanguagesList
        {
            // The getter never returns null, because a null backing field, including one set
            // through the setter, becomes an empty list on first read.
            get { return _languagesList ??= new List<PreferredLanguage>(); }
            set { SetProperty(ref _languagesList, value); }
        }
       
        public PreferredLanguage SelectedLanguage
        {
            get { return _selectedLanguage; }
            set { SetProperty(ref _selectedLanguage, value); }
        }
        #endregion

        #region Constructor
        public PrivacyPolicyLanguageSelectionPageViewModel(List<PreferredLanguage> languagesList,PrivacyPolicyPageViewModel privacyPolicyPageViewModel)
        {
            try
            {
                _privacyPolicyPageViewModel = privacyPolicyPageViewModel;
                LanguagesList = languagesList;
                // SelectionList is filled only when there are languages; an empty list leaves it
                // as the base class set it.
                if (LanguagesList != null && LanguagesList.Any())
                {
                    // The ID is stored as text, so LanguageID 3 becomes Value "3", which
                    // SelectedItemCommand turns back into 3 with Convert.ToInt32.
                    SelectionList = LanguagesList.Select(x => new DropDownItem() { Name = x.LanguageName, Value = Convert.ToString(x.LanguageID) }).ToObservableCollection<DropDownItem>();
                }
                TitleName = $"{CultureUtility.GetResxNameByValue("Select")} {CultureUtility.GetResxNameByValue("Language")}";
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Commands

        ICommand _goBackCommand;
        public ICommand GoBackCommand
        {
            // The command is disabled while IsBusy, so CanExecute blocks back navigation during a
            // load.
            get => _goBackCommand ?? (_goBackCommand = new Command(obj =>
            {
                if (App.IsUSerLoggedIn)
                    RefreshAndNavigateBackToPrivacyPolicyPage();
                else
                    OpenPrivacyPolicyPage();                
            }, _ => !IsBusy));
            set => _goBackCommand = value;
        }
      
        ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
            {
                try
                {
                    // A SelectedItem that is not a DropDownItem, or an ID that matches no language
                    // (FirstOrDefault gives null), leaves SelectedLanguage without a match, so
                    // navigation falls back to the caller's LanguageID.
                    if (SelectedItem is DropDownItem selectedItem)
                    {
                        SelectedLanguage = LanguagesList.Where(language => language.LanguageID == Convert.ToInt32(selectedItem.Value)).FirstOrDefault();
                    }
                    if (App.IsUSerLoggedIn)
                        RefreshAndNavigateBackToPrivacyPolicyPage();
                    else
                        OpenPrivacyPolicyPage();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _selectedItemCommand = value;
        }
        #endregion
        #region Methods

        void OpenPrivacyPolicyPage()
        {
            try
            {
                // The new view model starts loading the policy in its own constructor. PageName is
                // copied so that its close and back actions return to the same login page.
                var privacyPolicyPage = SelectedLanguage != null ? new PrivacyPolicyPageViewModel(SelectedLanguage.LanguageID, LanguagesList) : new PrivacyPolicyPageViewModel(_privacyPolicyPageViewModel.LanguageID, LanguagesList);                
                privacyPolicyPage.PageName= _privacyPolicyPageViewModel.PageName;
                AppNavigationService.PresentAsMainPage(privacyPolicyPage);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        void RefreshAndNavigateBackToPrivacyPolicyPage()
        {
            try
            {
                // LoadPrivacyPolicyData skips a positive ID equal to its current LanguageID, so
                // picking the language already shown, or falling back to the caller's own ID,
                // sends no new request.
                _privacyPolicyPageViewModel.LoadPrivacyPolicyData(SelectedLanguage != null ? SelectedLanguage.LanguageID : _privacyPolicyPageViewModel.LanguageID);
                // Navigation happens right after the request is sent; the response updates the
                // earlier page later, through the callback.
                AppNavigationService.NavigateBack();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
