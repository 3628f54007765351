/*
 * Drives a screen where a signed-in user who has not yet accepted the GDPR end-user agreement
 * reads it, picks a language, and accepts or declines. The constructor fills the header, the HTML
 * body and the localized button and label texts from the session's current user info. Choosing a
 * language runs LoadLanguge, then the selection page, then SelectedItemCommand, then GetEulaText,
 * which refetches the text and swaps the labels. ActionCommand records the accept or decline
 * choice in a shared flag. GDPRContinueCommand reads that flag and either sends the acceptance and
 * moves on to the dashboard, or shows the must-accept message and returns to login.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Pages are swapped by assigning App.Current.MainPage with this same instance as the binding
    /// context, so the chosen language, texts and accept flag carry across the GDPR page and the
    /// language selection page.
    /// </summary>
    public class GDPRPageViewModel : BaseLoginViewModel
    {
        #region Variables

        /// <summary>
        /// Holds the item last read from SelectedItem in SelectedItemCommand; it is only used
        /// within that command.
        /// </summary>
        private DropDownItem SelectedLanggue;
        /// <summary>
        /// Starts as false, so pressing Continue before any ActionCommand call is treated as not
        /// accepted.
        /// </summary>
        private bool Accepated;
        /// <summary>
        /// ActionCommand compares its argument against this value: an argument of 1 means decline,
        /// and any other value means accept.
        /// </summary>
        int Decline = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// The screen is only populated when the agreement is still unaccepted and
        /// EndUserLicenseAgreementTypeID is 2. Otherwise every bound text stays null.
        /// </summary>
        public GDPRPageViewModel()
        {
            try
            {
                if (!App.UserSession.CurrentUserInfo.GDPREULAAccepted && App.UserSession.CurrentUserInfo.EndUserLicenseAgreementTypeID == 2)
                {
                    var loginResponse = App.UserSession.CurrentUserInfo;
                    GDPRHeaderText = loginResponse.GDPREulaHeaderText;
                    // The EULA body arrives as an HTML fragment, and LoadHtmlContent wraps it in a
                    // full document before it is bound.
                    LoadHtmlContent(loginResponse.GDPREulaText);

                    // A fresh empty instance is set first so bindings have an object even when the
                    // list is missing. The lookup below can still replace it with null if no entry
                    // matches PreferredLanguageID.
                    EulaPreferredLanguage = new EulaPreferredLanguage();
                    if (loginResponse.PrefferedLanguageList != null && loginResponse.PrefferedLanguageList.Count > 0)
                    {
                        EulaPreferredLanguage = loginResponse.PrefferedLanguageList.FirstOrDefault(x => x.LanguageID == loginResponse.PreferredLanguageID);

                        if (EulaPreferredLanguage != null)
                        {
                            // LanguageID set here is the starting point for both
                            // SelectedItemCommand's "did the language change" check and the
                            // LanguageID sent in the accept request.
                            LanguageID = EulaPreferredLanguage.LanguageID;
                            LanguageName = EulaPreferredLanguage.LanguageName;

                            GDPRContinueButtonText = EulaPreferredLanguage.ButtonContinue;
                            GDPRAcceptText = EulaPreferredLanguage.IAccept;
                            GDPRDeclineText = EulaPreferredLanguage.IDecline;

                            LoadEulaAcceptText(EulaPreferredLanguage.EulaAcceptStatement);
                        }
                    }

                    // On tablets the base container fills the screen with no margin, instead of
                    // whatever the base view model's defaults are.
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        TabletBaseStackLayoutContainerVerticalOptions = LayoutOptions.Fill;
                        TabletBaseStackLayoutContainerMargin = new Thickness(0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading session data is logged and the page is left partly
                // filled, rather than throwing out of the constructor.
                LoggerService.LogException(ex);
            }

        }

        #endregion

        #region Variables


        private string _languageName;
        private int _languageID;
        private string _gdprAcceptText;
        private string _gdprDeclineText;
        private string _gdprContinueButtonText;
        private string _gdprHeaderText;
        private EulaPreferredLanguage _eulaPreferredLanguage;
        private FormattedString _eulaAcceptStatement;
        private PreferredLanguageResponse _preferredLanguages;
        private ICommand _gdprGetPrefferedLanguageCommand;
        private ICommand _goBackCommand;
        private ICommand _selectedItemCommand;
        private IAsyncCommand _gdprContinueCommand;
        private Command<int> _actionCommand;

        #endregion

        #region Properties

        public string LanguageName
        {
            get => _languageName;
            set
            {
                // A null assignment is ignored, so the previous name stays. Empty text or the
                // localized "SelectWithDots" placeholder resets LanguageID to 0.
                // HandleGDPRContinueCommand treats 0 as "no choice" and falls back to
                // PreferredLanguageID.
                if (value == null) return;
                SetProperty(ref _languageName, value);
                if (string.IsNullOrEmpty(value) || value == CultureUtility.GetResxNameByValue("SelectWithDots", false))
                {
                    LanguageID = 0;
                }
            }
        }
        public int LanguageID { get => _languageID; set => SetProperty(ref _languageID, value); }
        /// <summary>
        /// These text setters ignore null, so a language entry with a missing string keeps the
        /// previously shown text instead of blanking it.
        /// </summary>
        public string GDPRAcceptText { get => _gdprAcceptText; set { if (value == null) return; SetProperty(ref _gdprAcceptText, value); } }
        public string GDPRDeclineText { get => _gdprDeclineText; set { if (value == null) return; SetProperty(ref _gdprDeclineText, value); } }
        public string GDPRContinueButtonText { get => _gdprContinueButtonText; set { if (value == null) return; SetProperty(ref _gdprContinueButtonText, value); } }
        public string GDPRHeaderText { get => _gdprHeaderText; set { if (value == null) return; SetProperty(ref _gdprHeaderText, value); } }
        public EulaPreferredLanguage EulaPreferredLanguage { get => _eulaPreferredLanguage; set => SetProperty(ref _eulaPreferredLanguage, value); }
        private string _gdprHtmlText;
        public string GDPRHtmlText { get => _gdprHtmlText; set { if (value == null) return; SetProperty(ref _gdprHtmlText, value); } }
        public FormattedString EulaAcceptStatement { get => _eulaAcceptStatement; set => SetProperty(ref _eulaAcceptStatement, value); }
        public PreferredLanguageResponse PreferredLanguages { get => _preferredLanguages; set => SetProperty(ref _preferredLanguages, value); }
        /// <summary>
        /// Builds the language list or reuses the cached one. It is disabled while IsBusy is true.
        /// </summary>
        public ICommand GDPRGetPrefferedLanguageCommand { get => _gdprGetPrefferedLanguageCommand ?? (_gdprGetPrefferedLanguageCommand = new Command((obj) => LoadLanguge(), (_) => !IsBusy)); set => _gdprGetPrefferedLanguageCommand = value; }
        /// <summary>
        /// Recreates the GDPR page bound to this same instance, so returning from the selection
        /// page keeps all current state.
        /// </summary>
        public ICommand GoBackCommand { get => _goBackCommand ?? (_goBackCommand = new Command((obj) => App.Current.MainPage = new GDPRPage() { BindingContext = this }, (_) => !IsBusy)); set => _goBackCommand = value; }
        public ICommand SelectedItemCommand { get => _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
        {
            try
            {
                SelectedLanggue = SelectedItem as DropDownItem;
                if (SelectedLanggue != null)
                {
                    // DropDownItem.Value was built from LanguageID.ToString() in LoadLanguge, so a
                    // string compare detects whether a different language was picked. For example,
                    // current ID 3 and selected value "3" means no refetch.
                    if(LanguageID.ToString() != SelectedLanggue.Value)
                    {
                        // The match is done on lowercased strings, so a Value differing only in
                        // letter case still finds its language.
                        var language = PreferredLanguages.PrefferedLanguageList.FirstOrDefault(x => x.LanguageID.ToString().ToLower() == SelectedLanggue.Value.ToLower());
                        if (language != null)
                        {
                            LanguageName = language.LanguageName;
                            LanguageID = language.LanguageID;
                            // GetEulaText's result arrives in a callback and is not awaited. The
                            // page below may show before the new text and labels are bound, and
                            // they update through property change notifications.
                            GetEulaText(LanguageID);
                        }
                    }
                    
                }
                // This always returns to the GDPR page, whether or not the language changed or was
                // found.
                App.Current.MainPage = new GDPRPage() { BindingContext = this };
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }, (_) => !IsBusy)); set => _selectedItemCommand = value; }
        public IAsyncCommand GDPRContinueCommand { get => _gdprContinueCommand ?? (_gdprContinueCommand = new AsyncCommand(HandleGDPRContinueCommand, (_) => !IsBusy)); set => _gdprContinueCommand = value; }
        public Command<int> ActionCommand { get => _actionCommand ?? (_actionCommand = new Command<int>((item) =>
        {
            try
            {
                // Sets the flag to false only when item equals Decline (1). For example, item 0 or
                // 2 sets it to true. The flag is read later by HandleGDPRContinueCommand.
                Accepated = item != Decline ? true : false;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            
        })); set => _actionCommand = value; }

        #endregion


        #region Methods

        /// <summary>
        /// Builds the full HTML page for GDPRHtmlText. On Android and iOS a style block with
        /// platform-specific font-family syntax is placed in the head. On any other platform the
        /// head is left empty.
        /// </summary>
        void LoadHtmlContent(string content)
        {
            string HedarHTML = string.Empty;
            if (Device.RuntimePlatform == Device.Android)
            {
                // Android refers to fonts in the "file#family" form, while the iOS block uses
                // plain family names. The CSS sizes and colours are otherwise the same in both.
                HedarHTML = @"
                               <style>
                               p {
                                   font-family: RobotoRegular.ttf#Roboto;
                                   font-size: 12px;
                                   line-height: 18px;
                                   color: #444444;
                               }

                               h2 {
                                   font-family: RobotoMedium.ttf#Roboto-Medium;
                                   font-size: 14px;
                                   color: #222222;
                               }
                               *:not(html) {
                                   -webkit-transform: translate3d(0, 0, 0);
                               }
                           </style>";
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                HedarHTML = @"
                               <style>
                               p {
                                   font-family: Roboto;
                                   font-size: 12px;
                                   line-height: 18px;
                                   color: #444444;
                               }

                               h2 {
                                   font-family: Roboto-Medium;
                                   font-size: 14px;
                                   color: #222222;
                               }
                               *:not(html) {
                                   -webkit-transform: translate3d(0, 0, 0);
                               }
                           </style>";
            }
           
            // The content is inserted without escaping, so any markup it contains is rendered as
            // HTML.
            GDPRHtmlText = "<!DOCTYPE html><html><head>" + HedarHTML + "</head>" + "<body>" +
                           content + "</body></html>";
        }

        void LoadEulaAcceptText(string AcceptStatement)
        {
            if (AcceptStatement.Contains("<b>"))
            {
                string firstString = string.Empty, bold = string.Empty, secondString = string.Empty;
                // Splitting on "<b>" yields at least two parts here because Contains found the
                // tag. Only parts 0 and 1 are used, so text after a second <b> is dropped.
                var splitbyb = Regex.Split(AcceptStatement, "<b>");
                if (splitbyb.Any())
                    firstString = splitbyb[0];
                // Part 1 is split on "</b>": element 0 is the bold text and element 1 is the
                // trailing text.
                var splits = Regex.Split(splitbyb[1], "</b>");
                if (splits.Any())
                {
                    bold = splits[0];
                    secondString = splits[1];
                }

                var badgeCount = new FormattedString();
                badgeCount.Spans.Add(new Span
                {
                    Text = $"{firstString}",
                    TextColor = (Color)Application.Current.Resources["Color_444444"],
                    FontFamily = "FontItalic",
                    FontSize = 12
                });

                badgeCount.Spans.Add(new Span
                {
                    Text = $"{bold}",
                    TextColor = (Color)Application.Current.Resources["Color_444444"],
                    FontFamily = "FontBold",
                    FontSize = 12
                });
                badgeCount.Spans.Add(new Span
                {
                    Text = $"{secondString}",
                    TextColor = (Color)Application.Current.Resources["Color_444444"],
                    FontFamily = "FontItalic",
                    FontSize = 12
                });

                EulaAcceptStatement = badgeCount;
            }
            else
            {
                // Without a <b> tag, the whole statement becomes one italic span.
                var badgeCount = new FormattedString();
                badgeCount.Spans.Add(new Span
                {
                    Text = $"{AcceptStatement}",
                    TextColor = (Color)Application.Current.Resources["Color_444444"],
                    FontFamily = "FontItalic",
                    FontSize = 12
                });

                EulaAcceptStatement = badgeCount;
            }
        }

        /// <summary>
        /// Opens the language selection page. The host service is only called when both
        /// PreferredLanguages and SelectionList are still null. Once loaded, later calls reuse the
        /// cached list and just show the page again.
        /// </summary>
        void LoadLanguge()
        {
            try
            {
                TitleName = CultureUtility.GetResxNameByValue("Language", false);
                if (PreferredLanguages == null && SelectionList == null)
                {
                    PreferrableLanguageRequest preferrableLanguageRequest = new PreferrableLanguageRequest()
                    {
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };


                    // The selection page is shown only inside this callback and only when the
                    // result succeeds. A failed result shows the service message and leaves the
                    // caches null, so the next call retries.
                    ServiceCaller.CallHostService<PreferrableLanguageRequest, PreferredLanguageResponse>(preferrableLanguageRequest, "GetUserDossierDetailForPreferrableLanguageRequest", (PreferredLanguageResponse displayLanguageResponseObject) =>
                    {
                        try
                        {
                            if (displayLanguageResponseObject.ResultSuccess)
                            {
                                // Each DropDownItem stores the language ID as a string in Value.
                                // SelectedItemCommand relies on this to map the pick back to a
                                // PreferredLanguages entry.
                                SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>();
                                PreferredLanguages = displayLanguageResponseObject;
                                foreach (var item in PreferredLanguages.PrefferedLanguageList)
                                {
                                    SelectionList.Add(new DropDownItem() { Name = item.LanguageName, Value = item.LanguageID.ToString() });
                                }

                                App.Current.MainPage = new Controls.SelectionPage() { BindingContext = this };

                            }
                            else
                            {
                                DialogService.ShowMessage(displayLanguageResponseObject);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    });
                }
                else
                {
                    App.Current.MainPage = new Controls.SelectionPage() { BindingContext = this };
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            finally
            {
                // This runs when the method returns, which does not wait for the service callback
                // above.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Requests the agreement text for languageId and, on success, replaces the header and HTML
        /// body. The button and label texts come from the session's PrefferedLanguageList, not from
        /// the PreferredLanguages response.
        /// </summary>
        void GetEulaText(int languageId)
        {
            try
            {
                var req = new EulaTextRequest()
                {
                    EndUserLicenseAgreementTypeID = App.UserSession.CurrentUserInfo.EndUserLicenseAgreementTypeID,
                    LanguageID = languageId,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<EulaTextRequest, EulaTextResponse>(req, "EulaTextRequest", (eulaTextResponse) =>
                {
                    try
                    {
                        if (eulaTextResponse.ResultSuccess)
                        {
                            LoadHtmlContent(eulaTextResponse.GDPREulaText);
                            GDPRHeaderText = eulaTextResponse.GDPREulaHeaderText;
                            // If no session entry matches languageId, EulaPreferredLanguage ends
                            // up null and the Continue, Accept, Decline and accept-statement texts
                            // keep their previous values.
                            EulaPreferredLanguage = new EulaPreferredLanguage();
                            if (App.UserSession.CurrentUserInfo.PrefferedLanguageList != null && App.UserSession.CurrentUserInfo.PrefferedLanguageList.Count > 0)
                            {
                                EulaPreferredLanguage = App.UserSession.CurrentUserInfo.PrefferedLanguageList.FirstOrDefault(x => x.LanguageID == languageId);

                                if (EulaPreferredLanguage != null)
                                {
                                    GDPRContinueButtonText = EulaPreferredLanguage.ButtonContinue;
                                    GDPRAcceptText = EulaPreferredLanguage.IAccept;
                                    GDPRDeclineText = EulaPreferredLanguage.IDecline;

                                    LoadEulaAcceptText(EulaPreferredLanguage.EulaAcceptStatement);
                                }
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(eulaTextResponse);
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

        async Task HandleGDPRContinueCommand()
        {
            try
            {
                // The IsBusy guard stops a second tap from sending a second accept request while
                // the first is in flight.
                if (IsBusy) return;
                IsBusy = true;

                // Looked up so that the must-accept message is shown in the currently selected
                // language.
                var prefLang = App.UserSession.CurrentUserInfo.PrefferedLanguageList.FirstOrDefault(x => x.LanguageID == LanguageID);

                if (!Accepated)
                {
                    // When not accepted, the user can only confirm with OK, which replaces the
                    // main page with a new login view model. The agreement is not sent to the
                    // host.
                    await DialogService.ShowSingleButtonConfirmationMessage(prefLang.EulaMustAccept, string.Empty, CultureUtility.GetResxNameByValue("Btn_OK", false), () =>
                    {
                        AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                    });                    
                }
                else
                {
                    EulaAcceptRequest eulaAcceptRequest = new EulaAcceptRequest()
                    {
                        AcceptGDPREula = Accepated,
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        EndUserLicenseAgreementTypeID = App.UserSession.CurrentUserInfo.EndUserLicenseAgreementTypeID,
                        LanguageID = LanguageID != 0 ? LanguageID : App.UserSession.CurrentUserInfo.PreferredLanguageID,
                        UserId = App.UserSession.CurrentUserInfo.UserID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    await ServiceCaller.CallHostService<EulaAcceptRequest, EulaAcceptResponse>(eulaAcceptRequest, "EulaAcceptRequest", (eulaAcceptResponse) =>
                    {
                        try
                        {
                            if (eulaAcceptResponse.ResultSuccess)
                            {
                                // Only a successful host response moves the user on to the
                                // dashboard. A failure shows the service message and leaves them
                                // on this page.
                                DashboardPage();
                            }
                            else
                            {
                                DialogService.ShowMessage(eulaAcceptResponse);
                            }                            
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // IsBusy is cleared here, once the host response has been handled, so
                            // Continue is re-enabled only after the call completes.
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                // If the request throws before the callback runs, the flag is cleared here so the
                // command does not stay disabled.
                IsBusy = false;
            }
        }
        #endregion
    }
}
