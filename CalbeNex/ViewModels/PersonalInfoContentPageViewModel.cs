/*
 * Runs the personal-info step of enrollment. The constructor takes a PersonalInfoResponse,
 * decrypts its SSN fields, and builds a Xamarin.Forms grid in code for each panel the template
 * lists; the controls bind back to this view model by property path. Drop-down fields share one
 * ListView, shown on a DynamicSelectionPage: commonSelection records which list is open, and a
 * SelectedItem binding writes the pick into the matching property. The SSN and confirm entries
 * show masked text while unfocused and the real value while focused, and the real values live in
 * private fields. Host-service calls load the countries and the national-ID length rule in the
 * background, and SavePersonalInfo validates, encrypts the real SSN values and posts everything
 * back, reporting the result through a callback.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// View model for the personal-info onboarding step: it builds the personal, diversity and
    /// unique-identification panels in code and saves them through the host service. Only the
    /// panels listed in the template's EnrollmentPanelInfoList are built.
    /// </summary>
    public class PersonalInfoContentPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Holds the unmasked SSN or national ID. The bound SSNNumber property shows a masked copy
        /// whenever the entry does not have focus, so this field is what gets encrypted and saved.
        /// </summary>
        private string actualSSNNumber;
        /// <summary>
        /// Holds the unmasked confirm value, in the same way actualSSNNumber does for SSNNumber.
        /// </summary>
        private string actualConfirmSSNNumber;
        /// <summary>
        /// The PersonalInfo part of the response, with its SSN and ConfirmSSN already decrypted by
        /// the constructor. It is assigned only there, so it stays null when the response carries
        /// no PersonalInfo. LoadPersonalInfo, LoadUniqueResourceIdentiyInfo, DisableCitizenCountry,
        /// the DateOfBirth setter and the country setters all read it. SavePersonalInfo declares a
        /// local of the same name, which hides this field inside that method.
        /// </summary>
        private PersonalInfo personalInfo;
        /// <summary>
        /// The DiversityInfo part of the response. LoadDiverSityInfo builds the initial selections
        /// from it, and the diversity cases of LoadCommonList use its GenderList, VeteranList,
        /// EthnicOriginList and DisabilityList as list sources. SavePersonalInfo builds its own
        /// local DiversityInfo under the same name instead of changing this one.
        /// </summary>
        private DiversityInfo diversityInfo;
        /// <summary>
        /// The full server response. Its EnrollmentTemplateInfo supplies the status, the panel list
        /// and the fallback country code, and it is read again in the grid builders,
        /// GetCountryState and CheckValidation. ValidateCanididateStatus takes ReqSubId from its
        /// DiversityInfo.
        /// </summary>
        private PersonalInfoResponse personalInfoResponse;
        /// <summary>
        /// The hosting enrollment view model. This class sets its IsBusy around the save and status
        /// calls, and it fills its confirm-popup properties when a help icon or the diversity title
        /// is tapped.
        /// </summary>
        private BaseEnrollmentPageViewModel baseEnrollmentPageViewModel;
        /// <summary>
        /// Records which picker list is open. LoadCommonList and GeTemplate switch on it, and
        /// SelectedItemCommand resets it to 0 after a pick.
        /// </summary>
        private int commonSelection;
        /// <summary>
        /// The last reply from the length-rule service. CheckValidation keeps it so it can use
        /// PlaceHolderText as the error message when a national ID is too short.
        /// </summary>
        private NationalIDLengthByCountryCodeResponse nationalIDLengthByCountryCodeResponse;
        /// <summary>
        /// This is the minimum length returned by the length-rule service. CheckValidation rejects
        /// a national ID that is shorter than this value, and it stays 0 until that service replies.
        /// </summary>
        private int nationlIDLentgh;
        /// <summary>
        /// While an SSN entry is unfocused its MaxLength is raised to this value so the masked text
        /// can be shown. On focus it drops back to ssnCodeLength.
        /// </summary>
        private int ssnMaskingLength = 50;
        /// <summary>
        /// True when the template lists the Personal panel. It is set only at the end of the
        /// constructor, after the panels have loaded. It decides whether
        /// PerosnalInfoSelectedCountry passes its value on to SelectedCountry, whether the confirm
        /// setter copies the last digits into NationalID, whether the unique-ID grid is enabled,
        /// and whether CheckValidation checks the national ID.
        /// </summary>
        private bool isPersonalPanelVisible;
        /// <summary>
        /// True when the template lists the UniqueIdentification panel. GetCountryState's callback
        /// builds the unique-ID grid only when this is set, and it takes part in the same enable
        /// and validation tests as isPersonalPanelVisible.
        /// </summary>
        private bool isUniqueIdentificationPanelVisible;
        /// <summary>
        /// Sets the MaxLength of the SSN entries while they have focus. PerosnalInfoSelectedCountry
        /// sets it from the SSN or national-ID code length.
        /// </summary>
        private int ssnCodeLength;
        #region Binding Properies

        /// <summary>
        /// Holds whichever text the SSN entry shows at the moment: the masked copy while the entry
        /// is unfocused, and the real value while it has focus.
        /// </summary>
        private string _ssnNumber;
        /// <summary>
        /// Bound to the Text of the SSN entry in LoadPersonalInfo. The focus handlers and
        /// HandleClearCommand write it as well, and the confirm setter reads it to fill NationalID.
        /// </summary>
        public string SSNNumber
        {
            get { return _ssnNumber; }
            set
            {
                try
                {
                    // The value is stored and raised before the checks below run. A null value
                    // therefore throws on value.Length, and the exception is only logged.
                    SetProperty(ref _ssnNumber, value);
                    if (string.IsNullOrEmpty(value))
                    {
                        // An empty value also clears the real SSN. This keeps the Clear button
                        // from leaving the previous number behind for saving.
                        actualSSNNumber = value;
                    }
                    // Assigning the backing field again here raises no change notice, so this
                    // branch has no effect beyond what SetProperty already did.
                    if (value.Length <= 9)
                    {
                        _ssnNumber = value;
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
            }
        }

        private string _ssnConfirmNumber;
        /// <summary>
        /// Bound to the confirm entry's Text. Every write, including the swaps done by the focus
        /// handlers, runs the last-four copy into NationalID when both panels are shown.
        /// </summary>
        public string SsnConfirmNumber
        {
            get { return _ssnConfirmNumber; }
            set
            {
                try
                {
                    // The value is stored and raised first, in the same way as SSNNumber. A null
                    // value throws on value.Length and is only logged.
                    SetProperty(ref _ssnConfirmNumber, value);
                    // This test uses IsNullOrWhiteSpace, unlike IsNullOrEmpty in SSNNumber, so a
                    // confirm value that is only whitespace is also copied into
                    // actualConfirmSSNNumber as it stands.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        actualConfirmSSNNumber = value;
                    }
                    if (value.Length <= 9)
                    {
                        _ssnConfirmNumber = value;
                    }
                    // When both the personal and unique-ID panels are shown, a confirm value of 8
                    // or more characters fills NationalID with the last four characters of
                    // SSNNumber. For example, "123456789" gives "6789". At that moment SSNNumber
                    // may still hold the masked text.
                    if (!string.IsNullOrWhiteSpace(value) && value.Length >= 8 && isPersonalPanelVisible && isUniqueIdentificationPanelVisible)
                    {
                        // Math.Max keeps the start index at 0 when SSNNumber has fewer than four
                        // characters. For example, "12" gives start 0 and copies the whole "12",
                        // while "123456789" gives start 5 and copies "6789".
                        NationalID = SSNNumber.Substring(Math.Max(0, SSNNumber.Length - 4));
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
            }
        }

        private string _dateOfBirth;
        /// <summary>
        /// Bound to the date picker's Text. It is set from the saved value in LoadPersonalInfo, and
        /// it keeps the month and day pickers in step with the chosen date.
        /// </summary>
        public string DateOfBirth
        {
            get { return _dateOfBirth; }
            set
            {
                try
                {
                    SetProperty(ref _dateOfBirth, value);
                    // A non-empty date sets the month and day pickers, and an empty date resets
                    // them to blank items. personalInfo must be non-null here, or the exception is
                    // logged.
                    if (_dateOfBirth != null && !string.IsNullOrEmpty(_dateOfBirth))
                    {
                        if (personalInfo.Months != null)
                        {
                            // The date string is first turned into English form so
                            // Convert.ToDateTime can parse month names in a fixed culture.
                            DateTime dateGet = Convert.ToDateTime(CultureUtility.GetDateValueStringInEnglish(_dateOfBirth));
                            // Months item Values are parsed as integers and compared with
                            // DateTime.Month, which runs from 1 to 12. For example, a date in
                            // March matches an item whose Value is "3" or "03". When no item
                            // matches, FirstOrDefault gives null. The month is set before the day
                            // because the SelectedMonth setter clears SelectedDay whenever the
                            // month changes, so setting the day first would lose it.
                            SelectedMonth = personalInfo.Months.FirstOrDefault(x => Convert.ToInt32(x.Value) == dateGet.Month);
                        }
                        if (personalInfo.Days != null)
                        {
                            // This assumes the "dd-MMM-yyyy" format used by the date picker, so
                            // the first part is the day. For example, "05-Mar-1990" gives "05",
                            // which is matched against Days Text.
                            string[] getDate = _dateOfBirth.Split('-');
                            // Only the text before the first '-' is compared, and it must equal
                            // Days Text exactly. For example, "05" matches only an item whose Text
                            // is "05", not one whose Text is "5".
                            SelectedDay = personalInfo.Days.FirstOrDefault(x => x.Text == getDate[0]);
                        }
                    }
                    else
                    {
                        // The reset uses blank items rather than null. Through the SelectedMonth
                        // setter this still sets IsEnabledDay to true, because that flag tests
                        // only for null.
                        SelectedMonth = new SelectListItem();
                        SelectedDay = new SelectListItem();
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
            }
        }

        private SelectListItem _selectedMonth;

        /// <summary>
        /// Bound as the SelectedItem of the month list, and through Text to the month drop-down in
        /// the unique-ID panel. It is also set by the DateOfBirth setter and by
        /// LoadUniqueResourceIdentiyInfo, and SavePersonalInfo saves its Value as BirthOfMonth.
        /// </summary>
        public SelectListItem SelectedMonth
        {
            get { return _selectedMonth; }
            set
            {
                try
                {
                    // Choosing a different month clears the day, so a day that is invalid for the
                    // new month cannot carry over. Setting null skips the clear, but it still
                    // disables the day picker.
                    if (value != null && value != _selectedMonth)
                    {
                        SelectedDay = new SelectListItem();
                    }
                    SetProperty(ref _selectedMonth, value);
                    // Only a null month disables the day. Clearing the month through
                    // HandleClearCommand therefore turns IsEnabledDay off but leaves the current
                    // day selection in place.
                    IsEnabledDay = _selectedMonth != null;

                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
            }
        }

        private SelectListItem _selectedDay;

        /// <summary>
        /// Bound as the SelectedItem of the day list and as the day drop-down's text. Its Value is
        /// saved as DayOfMonth. The DateOfBirth setter, a month change, a list pick and
        /// LoadUniqueResourceIdentiyInfo can each replace it.
        /// </summary>
        public SelectListItem SelectedDay
        {
            get { return _selectedDay; }
            set
            {
                SetProperty(ref _selectedDay, value);
            }
        }

        private bool _isEnabledDay;

        public bool IsEnabledDay
        {
            get { return _isEnabledDay; }
            set
            {
                SetProperty(ref _isEnabledDay, value);
            }
        }

        private string _nationalID;

        /// <summary>
        /// Holds the national ID, or its last digits. It is loaded from personalInfo.NationalID,
        /// filled from the last four characters of SSNNumber by the confirm setter, or typed into
        /// the unique-ID entry. SavePersonalInfo sends it unchanged, and CheckValidation checks it.
        /// </summary>
        public string NationalID
        {
            get { return _nationalID; }
            set
            {
                SetProperty(ref _nationalID, value);
            }
        }

        private CountriesResponse _countriesResponse;

        /// <summary>
        /// Set by GetCountryState's callback. Its Countries list is the source for both country
        /// drop-downs in LoadCommonList. Until the reply arrives it is null, so opening a country
        /// list at that point throws inside LoadCommonList, and CommonSelectionCommand logs the
        /// exception.
        /// </summary>
        public CountriesResponse CountriesResponse
        {
            get
            {
                return _countriesResponse;
            }
            set
            {
                SetProperty(ref _countriesResponse, value);
            }
        }

        private bool _enableEditMode = true;

        /// <summary>
        /// It starts true, and the constructor sets it to false for statuses that cannot be edited.
        /// The grid builders copy its value into each control's IsEnabled when they run instead of
        /// binding to it, so a later change does not reach controls that already exist.
        /// SavePersonalInfo also reads it to decide whether to post anything.
        /// </summary>
        public bool EnableEditMode
        {
            get { return _enableEditMode; }
            set { SetProperty(ref _enableEditMode, value); }
        }

        private SelectListItem _selectedVeteren;

        /// <summary>
        /// The selected veteran answer. LoadDiverSityInfo sets it as a new SelectListItem, a list
        /// pick replaces it, and Clear sets it to null. SavePersonalInfo turns null into empty
        /// strings.
        /// </summary>
        public SelectListItem SelectedVeteren
        {
            get { return _selectedVeteren; }
            set
            {
                SetProperty(ref _selectedVeteren, value);
            }
        }

        private SelectListItem _selectedGender;

        /// <summary>
        /// The selected gender answer. LoadDiverSityInfo fills it, treating "0" as unanswered. It
        /// is bound to the gender drop-down's text and is saved with both Value and Text.
        /// </summary>
        public SelectListItem SelectedGender
        {
            get { return _selectedGender; }
            set
            {
                SetProperty(ref _selectedGender, value);
            }
        }

        private SelectListItem _selectedEthnicOriginID;

        public SelectListItem SelectedEthnicOriginID
        {
            get { return _selectedEthnicOriginID; }
            set
            {
                // Null is ignored, so the "ethinic" Clear command cannot empty this selection.
                if (value != null)
                {
                    SetProperty(ref _selectedEthnicOriginID, value);
                    // The free-text "other" entry is shown only when the Other ethnic origin is
                    // chosen.
                    SelectEthnicOriginOtherVisible = _selectedEthnicOriginID != null
                        ? SelectedEthnicOriginID.Value == ((int)DIEthnicOriginIDs.Other).ToString()
                        : false;
                }
            }
        }
        private bool _selectEthnicOriginOtherVisible;

        /// <summary>
        /// Bound to IsVisible of the free-text ethnic-origin entry in LoadDiverSityInfo. It is set
        /// only by the SelectedEthnicOriginID setter.
        /// </summary>
        public bool SelectEthnicOriginOtherVisible
        {
            get { return _selectEthnicOriginOtherVisible; }
            set { SetProperty(ref _selectEthnicOriginOtherVisible, value); }
        }
        private string _selectEthnicOriginOther;

        /// <summary>
        /// The free-text ethnic origin. CheckValidation requires it, and SavePersonalInfo sends it,
        /// only while the Other ethnic origin is selected.
        /// </summary>
        public string SelectEthnicOriginOther
        {
            get { return _selectEthnicOriginOther; }
            set { SetProperty(ref _selectEthnicOriginOther, value); }
        }
        private SelectListItem _selectedDisabilityID;

        /// <summary>
        /// The selected disability answer. It follows the same rules as SelectedVeteren: it is set
        /// from saved data, replaced by a pick, set to null by Clear, and saved as empty strings
        /// when null.
        /// </summary>
        public SelectListItem SelectedDisabilityID
        {
            get { return _selectedDisabilityID; }
            set
            {
                SetProperty(ref _selectedDisabilityID, value);
            }
        }

        private bool _enableCitizenCountry = true;

        /// <summary>
        /// It starts true and is changed only by DisableCitizenCountry, which locks it when a
        /// confirm SSN exists and the citizen country is USA.
        /// </summary>
        public bool EnableCitizenCountry
        {
            get { return _enableCitizenCountry; }
            set
            {
                SetProperty(ref _enableCitizenCountry, value);
            }
        }

        private Country _selectedCountry;
        /// <summary>
        /// The unique-ID panel's country, bound to its drop-down text and to the country list's
        /// SelectedItem. It is also set by GetCountryState and by PerosnalInfoSelectedCountry.
        /// SavePersonalInfo saves its CountryCode as CitizenCountry.
        /// </summary>
        public Country SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                SetProperty(ref _selectedCountry, value);
                // A null country, for example when FirstOrDefault finds no match, is stored and
                // skips the lookup. nationlIDLentgh then keeps whatever value it had before.
                if (_selectedCountry != null)
                {
                    // Every country change asks the server for that country's ID-length rule. The
                    // reply arrives later and updates nationlIDLentgh.
                    GetCountyBaseNationlIDLentgh();
                }
            }
        }
        private string _diversityIframeLink;

        /// <summary>
        /// Besides setting the visibility below, DiversityQuestionCommand passes this link to the
        /// question page. It stays null when the response had no DiversityInfo.
        /// </summary>
        public string DiversityIframeLink
        {
            get { return _diversityIframeLink; }
            set
            {
                SetProperty(ref _diversityIframeLink, value);
                // An empty link hides the diversity web view and gives it height 0. Any other link
                // shows it at height 1200.
                IsDiversityIframeVisible = !string.IsNullOrWhiteSpace(value);
            }
        }

        private bool _isDiversityIframeVisible;
        public bool IsDiversityIframeVisible
        {
            get { return _isDiversityIframeVisible; }
            set
            {
                SetProperty(ref _isDiversityIframeVisible, value);
                HeigthRequestBrowser = value ? 1200 : 0;
            }
        }

        private int _heigthRequestBrowser;
        /// <summary>
        /// The height request for the diversity web view, kept in step with
        /// IsDiversityIframeVisible: 1200 when a link is present and 0 otherwise.
        /// </summary>
        public int HeigthRequestBrowser
        {
            get { return _heigthRequestBrowser; }
            set
            {
                SetProperty(ref _heigthRequestBrowser, value);
            }
        }

        /// <summary>
        /// Exposes the unmasked SSN field directly. The setter writes the field without raising a
        /// change notice, so a bound view does not refresh when it is set.
        /// </summary>
        public string ActualSSNNumber
        {
            get { return actualSSNNumber; }
            set { actualSSNNumber = value; }
        }

        /// <summary>
        /// The SSN fields arrive encrypted and are decrypted in place here. All other failures in
        /// setup, including a null response or template, are logged instead of being thrown.
        /// </summary>
        public PersonalInfoContentPageViewModel(PersonalInfoResponse personalInfoResult, BaseEnrollmentPageViewModel enrollmentViewModel)
        {
            try
            {
                // Both references are stored first so that the load methods called below, and the
                // commands they wire up, can reach the host and the response.
                baseEnrollmentPageViewModel = enrollmentViewModel;
                personalInfoResponse = personalInfoResult;
                if (personalInfoResponse != null && personalInfoResponse.PersonalInfo != null)
                {
                    personalInfo = personalInfoResponse.PersonalInfo;
                    // Decryption happens before LoadPersonalInfo reads FieldValue, so the actual
                    // fields and the masked copies are built from the plain text.
                    personalInfo.SSN = WELNEVIKEncryptDecryptUtility.Decrypt(personalInfo.SSN);
                    personalInfo.ConfirmSSN = WELNEVIKEncryptDecryptUtility.Decrypt(personalInfo.ConfirmSSN);
                }
                // This line runs even when the first check found personalInfoResponse null, so a
                // null response throws here and the rest of setup is skipped.
                diversityInfo = personalInfoResponse.DiversityInfo;
                // Editing is allowed only while the enrollment is NotStarted or InProgress. Any
                // other status opens the form read-only.
                if (personalInfoResponse.EnrollmentTemplateInfo.EnrollmentStatusID != (int)EnrollmentStatusName.NotStarted && personalInfoResponse.EnrollmentTemplateInfo.EnrollmentStatusID != (int)EnrollmentStatusName.InProgress)
                {
                    // EnableEditMode must be final before any Load method runs, because each
                    // control copies its value into IsEnabled when it is created.
                    EnableEditMode = false;
                }
                // Each panel is built only when its ID is in EnrollmentPanelInfoList. The
                // unique-ID panel is not built here; it waits for the countries reply in
                // GetCountryState.
                if (personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.Any(p => p.EnrollmentPanelID == (int)EnrollmentPanels.Personal))
                {
                    LoadPersonalInfo();
                }
                if (personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.Any(p => p.EnrollmentPanelID == (int)EnrollmentPanels.Diversity))
                {
                    LoadDiverSityInfo();
                }

                if (personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.Any(p => p.EnrollmentPanelID == (int)EnrollmentPanels.UniqueIdentification))
                {
                    // This reads personalInfo.ConfirmSSN, so it needs PersonalInfo to have been
                    // present in the response.
                    DisableCitizenCountry(personalInfo.ConfirmSSN.FieldValue);
                }

                // These flags are set only after LoadPersonalInfo and LoadDiverSityInfo have run.
                // The SsnConfirmNumber setter therefore sees them as false during those loads, and
                // the last-four copy into NationalID does not fire then.
                isPersonalPanelVisible = personalInfoResult.EnrollmentTemplateInfo.EnrollmentPanelInfoList.Any(p => p.EnrollmentPanelID == (int)EnrollmentPanels.Personal);
                isUniqueIdentificationPanelVisible = personalInfoResult.EnrollmentTemplateInfo.EnrollmentPanelInfoList.Any(p => p.EnrollmentPanelID == (int)EnrollmentPanels.UniqueIdentification);
                // The country list loads asynchronously. The unique-ID panel and the country
                // selections are built in its callback, and that callback also clears IsBusy.
                GetCountryState();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        private Country _perosnalInfoSelectedCountry;
        /// <summary>
        /// The personal panel's country, bound to its drop-down text and to the resident-country
        /// list's SelectedItem. Unlike DisableCitizenCountry, the "USA" test here is exact and
        /// case-sensitive, so "usa" takes the national-ID branch.
        /// </summary>
        public Country PerosnalInfoSelectedCountry
        {
            get { return _perosnalInfoSelectedCountry; }
            set
            {
                SetProperty(ref _perosnalInfoSelectedCountry, value);
                // USA uses the server-supplied SSN captions and the SSN code length. Every other
                // country uses the national-ID captions and the national-ID length.
                if (_perosnalInfoSelectedCountry != null && _perosnalInfoSelectedCountry.CountryCode == "USA")
                {
                    SSNLabelName = personalInfo.SSN.Caption;
                    SSNLabelConfirmName = personalInfo.ConfirmSSN.Caption;
                    // The new ssnCodeLength takes effect the next time an SSN entry gets focus,
                    // because only the Focused handlers copy it into MaxLength.
                    ssnCodeLength = (int)Descriptions.SSNCodeLength;
                }
                else
                {
                    ssnCodeLength = (int)Descriptions.NationalIDCodeLength;
                    SSNLabelName = CultureUtility.GetResxNameByValue("TITLE_NATIONAL_ID");
                    SSNLabelConfirmName = CultureUtility.GetResxNameByValue("LBL_CONFIRM_NATIONALID");
                }
                // The personal-panel country also drives SelectedCountry, and through it the
                // ID-length lookup.
                if (value != null && isPersonalPanelVisible)
                {
                    // Each assignment here starts a new length request through the SelectedCountry
                    // setter, even when the country is unchanged. During GetCountryState that can
                    // mean two requests, and the reply that arrives last sets nationlIDLentgh.
                    SelectedCountry = value;
                }
            }
        }

        private string _sSNLabelName;

        /// <summary>
        /// The caption for the SSN label, bound to the label's span in LoadPersonalInfo. It comes
        /// from the server's SSN caption or, for non-USA countries, from the national-ID resource.
        /// </summary>
        public string SSNLabelName
        {
            get { return _sSNLabelName; }
            set { SetProperty(ref _sSNLabelName, value); }
        }

        private string _sSNLabelConfirmName;

        /// <summary>
        /// The caption for the confirm label. The confirm span starts with SSNLabelName text, but
        /// this binding replaces it.
        /// </summary>
        public string SSNLabelConfirmName
        {
            get { return _sSNLabelConfirmName; }
            set { SetProperty(ref _sSNLabelConfirmName, value); }
        }


        private Grid _personalInfoGrid;

        /// <summary>
        /// Assigned only by LoadPersonalInfo, so it stays null when the template has no Personal
        /// panel.
        /// </summary>
        public Grid PersonalInfoGrid
        {
            get { return _personalInfoGrid; }
            set { SetProperty(ref _personalInfoGrid, value); }
        }

        private Grid _diversityInfoGrid;

        /// <summary>
        /// Assigned only by LoadDiverSityInfo, so it stays null when the template has no Diversity
        /// panel.
        /// </summary>
        public Grid DiversityInfoGrid
        {
            get { return _diversityInfoGrid; }
            set { SetProperty(ref _diversityInfoGrid, value); }
        }

        private ListView _commonListView;

        /// <summary>
        /// LoadCommonList replaces this with a new ListView each time a list is opened, so no
        /// selection binding carries over from the previous category.
        /// </summary>
        public ListView CommonListView
        {
            // The list is created lazily, so the selection page never binds to null before a
            // category has been opened.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }
        private Grid _uniqueIdentificationInfoGrid;

        /// <summary>
        /// Assigned only from GetCountryState's callback, so this grid appears after the countries
        /// reply instead of during construction.
        /// </summary>
        public Grid UniqueIdentificationInfoGrid
        {
            get { return _uniqueIdentificationInfoGrid; }
            set { SetProperty(ref _uniqueIdentificationInfoGrid, value); }
        }


        #endregion

        #region Contract
        private ICommand _clearCommand;

        /// <summary>
        /// One Command&lt;string&gt; serves every clearable field in all three panels. The
        /// CommandParameter string on each control chooses the field in HandleClearCommand.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }

            set
            {
                _clearCommand = value;
            }
        }

        private ICommand _commonSelectionCommand;

        /// <summary>
        /// Shared by every drop-down. The parameter values come from MultiSelectTypes,
        /// CommonCategory and the literal 66, so each must stay distinct, or two categories would
        /// collide in LoadCommonList's switch.
        /// </summary>
        public ICommand CommonSelectionCommand
        {
            get
            {
                // The tapped entry passes its category number. LoadCommonList uses it to build and
                // open the matching list.
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>((obj) =>
                    {
                        try
                        {
                            // commonSelection must be set before LoadCommonList runs. GeTemplate
                            // also reads it whenever the ListView creates a row, which happens
                            // after the template has been made, so the value must stay set while
                            // the list is showing.
                            commonSelection = obj;
                            LoadCommonList();
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception);
                        }
                    }));
            }

            set
            {
                _commonSelectionCommand = value;
            }
        }

        private ICommand _selectedItemCommand;

        public ICommand SelectedItemCommand
        {
            get
            {
                // Each tap in a list goes back to the form. The new value reaches the view model
                // through the SelectedItem binding that LoadCommonList sets. The command cannot
                // run while IsBusy is true.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>((obj) =>
                  {
                      try
                      {
                          AppNavigationService.GoBack();
                      }
                      catch (Exception exception)
                      {
                          LoggerService.LogException(exception);
                      }
                      finally
                      {
                          // The reset sits in finally, so it happens even when GoBack throws.
                          commonSelection = 0;
                      }
                  }, (_) => !IsBusy));
            }

            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _infoIconTappedCommand;
        /// <summary>
        /// Opens the SSN help popup from the help image beside the SSN entry. The popup's close
        /// command belongs to the host, so closing is handled there.
        /// </summary>
        public ICommand InfoIconTappedCommand
        {
            get
            {
                return _infoIconTappedCommand ?? (_infoIconTappedCommand = new Command(() =>
                {
                    try
                    {
                        // The host is made visible and its content is set to null before a fresh
                        // popup is assigned, so every tap shows a newly built popup.
                        baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = null;
                        // Benefit class 26 shows the social insurance number title in place of the
                        // SSN caption. When PerosnalInfoSelectedCountry is not set, the national-ID
                        // help text is shown.
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new Controls.TelnotraConfirmDiloagPopup
                       (
                       personalInfoResponse != null && personalInfoResponse.PersonalInfo != null && personalInfoResponse.PersonalInfo.BenefitClassID != 26 ? SSNLabelName : CultureUtility.GetResxNameByValue("LBL_SOCIAL_INSURANCE_NUMBER"), PerosnalInfoSelectedCountry?.CountryCode == "USA" ? CultureUtility.GetResxNameByValue("TOOLTIP_VALID_SSN_HELP") : CultureUtility.GetResxNameByValue("HELP_TEXT_NATIONALID"), string.Empty, string.Empty, false, App.IsUSerLoggedIn, false, null)
                        {
                            CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand
                        };
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }));
            }
            set
            {
                _infoIconTappedCommand = value;
            }
        }

        private ICommand _genderIconTappedCommand;
        /// <summary>
        /// Opens the gender help popup from the help image in the military gender row built by
        /// LoadDiverSityInfo. It follows the same host-popup steps as InfoIconTappedCommand.
        /// </summary>
        public ICommand GenderIconTappedCommand
        {
            get
            {
                return _genderIconTappedCommand ?? (_genderIconTappedCommand = new Command(() =>
                {
                    try
                    {
                        baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = null;
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new Controls.TelnotraConfirmDiloagPopup
                       (
                       CultureUtility.GetResxNameByValue("LBL_DIVERSITY_GENDER"), CultureUtility.GetResxNameByValue("LBL_GENDER_INFO_MSG"), string.Empty, string.Empty, false, App.IsUSerLoggedIn, false, null)
                        {
                            CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand
                        };
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }));
            }
            set
            {
                _genderIconTappedCommand = value;
            }
        }

        private ICommand _diversityTitleTapCommand;
        /// <summary>
        /// Fired through the TouchEffect on the diversity caption label. It shows the voluntary
        /// disclaimer in the host's popup.
        /// </summary>
        public ICommand DiversityTitleTapCommand
        {
            get
            {
                return _diversityTitleTapCommand ?? (_diversityTitleTapCommand = new Command(() =>
                {
                    try
                    {
                        // The content is cleared first so the null check below always builds a
                        // fresh popup.
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = null;
                        baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;

                        if (baseEnrollmentPageViewModel.ConfirmPopUpContentView == null)
                        {
                            baseEnrollmentPageViewModel.ConfirmPopUpContentView = new Controls.TelnotraConfirmDiloagPopup
                            (
                            CultureUtility.GetResxNameByValue("Voluntary_EEOC_Information"), CultureUtility.GetResxNameByValue("LBL_DISCLAIMER_TEXT"), string.Empty, string.Empty, false, App.IsUSerLoggedIn, false, null)
                            {
                                CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }));
            }
            set
            {
                _diversityTitleTapCommand = value;
            }
        }

        private ICommand _diversityQuestionCommand;
        /// <summary>
        /// Opens the diversity question page with the current DiversityIframeLink, which may be
        /// null when no DiversityInfo was loaded.
        /// </summary>
        public ICommand DiversityQuestionCommand
        {
            get
            {
                return _diversityQuestionCommand ?? (_diversityQuestionCommand = new Command(() =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(new DiversityQuestionPageViewModel(DiversityIframeLink));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }));
            }
            set
            {
                _diversityQuestionCommand = value;
            }
        }
        #endregion

        #region Function

        /// <summary>
        /// Clears the field named by an entry's CommandParameter. A name with no case here, such as
        /// "perosnalcountry" or "country", does nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Each case string must match the CommandParameter given to a control in the grid
                // builders, spelling included, such as "confrimssn", "vetern" and "nationlid". A
                // string that matches no case changes nothing.
                switch (fieldName)
                {
                    case "ssnnumber":
                        // Through the SSNNumber setter, the empty string also clears
                        // actualSSNNumber, so a save after Clear sends an encrypted empty value
                        // and not the old number.
                        SSNNumber = string.Empty;
                        break;
                    case "confrimssn":
                        SsnConfirmNumber = string.Empty;
                        break;
                    case "gender":
                        // Setting the diversity selections to null makes SavePersonalInfo send an
                        // empty FieldValue and an empty Caption for that answer.
                        SelectedGender = null;
                        break;
                    case "vetern":
                        SelectedVeteren = null;
                        break;
                    case "ethinic":
                        SelectedEthnicOriginID = null;
                        break;
                    case "otherethinicentry":
                        SelectEthnicOriginOther = string.Empty;
                        break;
                    case "disability":
                        SelectedDisabilityID = null;
                        break;
                    case "nationlid":
                        NationalID = string.Empty;
                        break;
                    case "month":
                        // A null month passes the setter's non-null check without clearing the
                        // day, but it sets IsEnabledDay to false.
                        SelectedMonth = null;
                        break;
                    case "date":
                        SelectedDay = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }


        /// <summary>
        /// Fills the SSN and date-of-birth values and builds the personal-info grid. Row index i
        /// goes up once for each added row, so any field left out closes up the layout.
        /// </summary>
        private void LoadPersonalInfo()
        {
            if (personalInfo != null)
            {
                // The real values are kept in the private fields, and only masked copies go to the
                // bound properties.
                actualSSNNumber = !string.IsNullOrEmpty(personalInfo?.SSN?.FieldValue) ? personalInfo?.SSN?.FieldValue : string.Empty;
                SSNNumber = actualSSNNumber.PerformPartialMasking();
                actualConfirmSSNNumber = !string.IsNullOrEmpty(personalInfo?.ConfirmSSN?.FieldValue) ? personalInfo?.ConfirmSSN?.FieldValue : string.Empty;
                SsnConfirmNumber = actualConfirmSSNNumber.PerformPartialMasking();
                // Assigning DateOfBirth here runs its setter, which sets SelectedMonth and
                // SelectedDay from the date. LoadUniqueResourceIdentiyInfo later overwrites both
                // whenever BirthOfMonth or DayOfMonth is non-null.
                DateOfBirth = !string.IsNullOrEmpty(personalInfo?.DateOfBirth?.FieldValue) ? personalInfo?.DateOfBirth?.FieldValue : string.Empty;
                if (personalInfo.SSN != null)
                {
                    SSNLabelName = personalInfo.SSN.Caption;
                    SSNLabelConfirmName = personalInfo.ConfirmSSN.Caption;
                }
            }
            // i is the next free row of PersonalInfoGrid. Each block that adds a row places its
            // control at i and then raises it.
            int i = 0;
            PersonalInfoGrid = new Grid { RowSpacing = 0 };

            PersonalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // FirstOrDefault is safe here only because the constructor calls this method after
            // confirming that the personal-info panel is in the list.
            Label personalInfoCaptionLabel = new Label { Style = (Style)Application.Current.Resources["formPage_headerTitle"], Text = personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault(p => p.EnrollmentPanelID == (int)EnrollmentPanels.Personal).Caption, AutomationId = "PersonalInfoCaptionLabel" };
            Grid.SetRow(personalInfoCaptionLabel, i);
            PersonalInfoGrid.Children.Add(personalInfoCaptionLabel);
            i++;


            PersonalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // This drop-down opens the country list bound to PerosnalInfoSelectedCountry. Like
            // every binding in these builders, it gives only a path, so it resolves against the
            // BindingContext the grid inherits, and that context must be this view model.
            TelnotraDropDownEntry perosnalInfoResidentCountryDropDownEntry = new TelnotraDropDownEntry() { Caption = CultureUtility.GetResxNameByValue("Country_of_National_ID"), TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)CommonCategory.ResidentCountryCommonCategory, IsClearedEnable = true, IsRequired = true, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "perosnalcountry", AutomationId = "PerosnalInfoInfoGridCitizenCountryReadOnlyEntry" };
            perosnalInfoResidentCountryDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "PerosnalInfoSelectedCountry.CountryName");
            Grid.SetRow(perosnalInfoResidentCountryDropDownEntry, i);
            PersonalInfoGrid.Children.Add(perosnalInfoResidentCountryDropDownEntry);
            i++;
            if (personalInfo.SSN != null && personalInfo.SSN.IsVisible)
            {
                PersonalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The SSN wrapper uses the "_2" style, whose third column holds the help image.
                // The label sits in row 0, and the entry, the shim and the image sit in row 1.
                Grid perosnalInfoSSNGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper_2"] };
                perosnalInfoSSNGrid.Margin = new Thickness(0, 0, 0, 16);


                FormattedString perosnalInfoSSNformattedString = new FormattedString();
                // The span starts with the current SSNLabelName so it shows text before the
                // binding resolves. The binding then keeps it in step when the country changes the
                // caption.
                Span perosnalInfoSSNspan = new Span { Text = SSNLabelName };
                perosnalInfoSSNspan.SetBinding(Span.TextProperty, "SSNLabelName");

                perosnalInfoSSNformattedString.Spans.Add(perosnalInfoSSNspan);
                // The red asterisk marks the field as required.
                perosnalInfoSSNformattedString.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });

                Label perosnalInfoSSNLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], FormattedText = perosnalInfoSSNformattedString, AutomationId = "PerosnalInfoSSNLabel" };
                Grid.SetRow(perosnalInfoSSNLabel, 0);
                perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNLabel);
                // The SSN grid is placed at row i, and its inner rows 0 and 1 hold the label and
                // the entry.
                Grid.SetRow(perosnalInfoSSNGrid, i);
                PersonalInfoGrid.Children.Add(perosnalInfoSSNGrid);

                // i is raised twice in this block but only one row is added, so a later row index
                // can pass the row-definition count. Grid adds the missing rows automatically.
                i++;
                // The shim spans columns 0 and 1 of row 1, the same cells as the entry, while the
                // help image takes column 2.
                BoxView perosnalInfoSSNHelpButtonShimBoxView = new BoxView() { Style = (Style)Application.Current.Resources["entryTextHelpBtn_iconShim"] };
                Grid.SetColumnSpan(perosnalInfoSSNHelpButtonShimBoxView, 2);
                Grid.SetRow(perosnalInfoSSNHelpButtonShimBoxView, 1);
                perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNHelpButtonShimBoxView);

                TelnotraEntry perosnalInfoSSNEntry = new TelnotraEntry { Margin = new Thickness(0), FrameStyle = "entryTextWrapper", EntryStyle = "entryText", IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "ssnnumber", AutomationId = "PerosnalInfoSSNEntry" };
                // The focus handlers swap the masked and real SSN values. See
                // SSNnumberEntry_Focused and SSNNumberEntry_Unfocused.
                perosnalInfoSSNEntry.StandardEntry.Unfocused += SSNNumberEntry_Unfocused;
                perosnalInfoSSNEntry.StandardEntry.Focused += SSNnumberEntry_Focused;
                perosnalInfoSSNEntry.SetBinding(TelnotraEntry.TextProperty, "SSNNumber");
                Grid.SetRow(perosnalInfoSSNEntry, 1);
                perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNEntry);
                Image perosnalInfoSSNHelpImage = new Image { Style = (Style)Application.Current.Resources["imageHelpButton"] };

                // Tapping the help image runs InfoIconTappedCommand, which picks the SSN or
                // national-ID help text from PerosnalInfoSelectedCountry.
                perosnalInfoSSNHelpImage.GestureRecognizers.Add(new TapGestureRecognizer { Command = InfoIconTappedCommand });
                Grid.SetColumn(perosnalInfoSSNHelpImage, 2);
                Grid.SetRow(perosnalInfoSSNHelpImage, 1);
                perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNHelpImage);
                i++;

            }
            // The confirm block tests ConfirmSSN.Caption for null, while the SSN block tests the
            // SSN object itself. Here the label and entry share a plain wrapper with no help
            // column.
            if (personalInfo.ConfirmSSN.Caption != null && personalInfo.ConfirmSSN.IsVisible)
            {
                PersonalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid perosnalInfoConfirmSSNGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                Grid.SetRow(perosnalInfoConfirmSSNGrid, i);
                PersonalInfoGrid.Children.Add(perosnalInfoConfirmSSNGrid);
                i++;


                FormattedString perosnalInfoConfirmSSNformattedString = new FormattedString();
                Span perosnalInfoConfirmSSNspan = new Span { Text = SSNLabelName };
                perosnalInfoConfirmSSNspan.SetBinding(Span.TextProperty, "SSNLabelConfirmName");

                perosnalInfoConfirmSSNformattedString.Spans.Add(perosnalInfoConfirmSSNspan);
                perosnalInfoConfirmSSNformattedString.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });

                Label perosnalInfoConfirmSSNLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], FormattedText = perosnalInfoConfirmSSNformattedString, AutomationId = "PerosnalInfoConfirmSSNLabel" };
                perosnalInfoConfirmSSNGrid.Children.Add(perosnalInfoConfirmSSNLabel);

                // The confirm entry gets its own focus pair, which swaps between
                // actualConfirmSSNNumber and the masked copy in the same way the SSN handlers do.
                TelnotraEntry contactInfoPreferredNameEntry = new TelnotraEntry { FrameStyle = "entryTextWrapper", EntryStyle = "entryText", ClearCommand = ClearCommand, CommandParameter = "confrimssn", IsEnabled = EnableEditMode, AutomationId = "ContactInfoPreferredNameEntry" };
                contactInfoPreferredNameEntry.StandardEntry.Unfocused += ConfirmSSNEntry_Unfocused;
                contactInfoPreferredNameEntry.StandardEntry.Focused += ConfirmSSNEntry_Focused;
                contactInfoPreferredNameEntry.SetBinding(TelnotraEntry.TextProperty, "SsnConfirmNumber");
                Grid.SetRow(contactInfoPreferredNameEntry, 1);
                perosnalInfoConfirmSSNGrid.Children.Add(contactInfoPreferredNameEntry);
            }
            // The date-of-birth caption is read once into a plain span without a binding, so it
            // does not change after the grid is built.
            if (personalInfo.DateOfBirth.Caption != null && personalInfo.DateOfBirth.IsVisible)
            {
                PersonalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid perosnalInfoDobGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                Grid.SetRow(perosnalInfoDobGrid, i);
                PersonalInfoGrid.Children.Add(perosnalInfoDobGrid);
                i++;

                FormattedString perosnalInfodobformattedString = new FormattedString();
                perosnalInfodobformattedString.Spans.Add(new Span { Text = personalInfo.DateOfBirth.Caption });
                perosnalInfodobformattedString.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });

                Label perosnalInfodobLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], FormattedText = perosnalInfodobformattedString, AutomationId = "PerosnalInfodobLabel" };
                perosnalInfoDobGrid.Children.Add(perosnalInfodobLabel);

                // The format here must stay "dd-MMM-yyyy", because the DateOfBirth setter splits
                // on '-' to find the day.
                TelnotraDatePicker perosnalInfoDobDatePicker = new TelnotraDatePicker() { HorizontalOptions = LayoutOptions.FillAndExpand, DateFormate = "dd-MMM-yyyy", Margin = new Thickness(0, 0, 0, 16), IsEnabledEntry = EnableEditMode, IsFutureDateRequired = true, AutomationId = "PerosnalInfoDOBDatePicker" };
                perosnalInfoDobDatePicker.SetBinding(TelnotraDatePicker.TextProperty, "DateOfBirth");
                // The picker spans two columns of row 1, below the label, so it takes the full
                // width of the wrapper.
                Grid.SetColumnSpan(perosnalInfoDobDatePicker, 2);
                Grid.SetRow(perosnalInfoDobDatePicker, 1);
                perosnalInfoDobGrid.Children.Add(perosnalInfoDobDatePicker);
            }
        }

        /// <summary>
        /// On focus the entry is limited to the country's code length, and the real value replaces
        /// the masked text. Editing therefore starts from the actual digits.
        /// </summary>
        private void ConfirmSSNEntry_Focused(object sender, FocusEventArgs e)
        {
            // While the entry has focus it is limited to the country's code length, and the real
            // value is put back for editing.
            if (sender is StandardEntry notifyPropertyChanged)
            {
                notifyPropertyChanged.MaxLength = ssnCodeLength;
            }
            SsnConfirmNumber = actualConfirmSSNNumber;
        }

        private void ConfirmSSNEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Whatever the user typed becomes the real confirm value before it is masked for
                // display. If the text was left as the masked copy, it also becomes the real
                // value.
                if (!SsnConfirmNumber.Equals(actualConfirmSSNNumber))
                {
                    actualConfirmSSNNumber = SsnConfirmNumber;
                }
                if (sender is StandardEntry notifyPropertyChanged)
                {
                    notifyPropertyChanged.MaxLength = ssnMaskingLength;
                }
                SsnConfirmNumber = SsnConfirmNumber.PerformPartialMasking();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Trace of the SSN swap: on focus, MaxLength becomes ssnCodeLength and SSNNumber becomes
        /// the real value, for example "123456789". When the user types and leaves, the unfocus
        /// handler copies the typed text into actualSSNNumber, raises MaxLength to ssnMaskingLength
        /// and shows the masked copy.
        /// </summary>
        private void SSNnumberEntry_Focused(object sender, FocusEventArgs e)
        {
            if (sender is StandardEntry notifyPropertyChanged)
            {
                notifyPropertyChanged.MaxLength = ssnCodeLength;
            }
            SSNNumber = actualSSNNumber;
        }

        private void SSNNumberEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Whatever the user typed becomes the real SSN. The entry is then widened to
                // ssnMaskingLength and shows the masked text. A null SSNNumber throws here, and
                // the exception is logged.
                if (!SSNNumber.Equals(actualSSNNumber))
                {
                    actualSSNNumber = SSNNumber;
                }
                if (sender is StandardEntry notifyPropertyChanged)
                {
                    notifyPropertyChanged.MaxLength = ssnMaskingLength;
                }
                SSNNumber = SSNNumber.PerformPartialMasking();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Builds the selected items from the saved diversity answers, then builds the diversity
        /// grid. A Gender value of "0" counts as unanswered.
        /// </summary>
        private void LoadDiverSityInfo()
        {
            if (diversityInfo != null)
            {
                // Setting the link runs its setter, which shows or hides the diversity web view
                // and sets its height.
                DiversityIframeLink = diversityInfo.DiveristyIframeLink;
                // Each saved answer is turned into a fresh SelectListItem with the matching list
                // Text, or with the "SelectWithDots" placeholder when unanswered. A saved value
                // that is missing from its list gives null from FirstOrDefault, so reading .Text
                // throws, and the constructor's catch logs it and skips the rest of setup.
                SelectedGender = new SelectListItem
                {
                    Text = string.IsNullOrEmpty(diversityInfo.Gender?.FieldValue) || diversityInfo.Gender?.FieldValue == "0"
                        ? CultureUtility.GetResxNameByValue("SelectWithDots")
                        : diversityInfo.GenderList.FirstOrDefault(x => x.Value == diversityInfo?.Gender?.FieldValue).Text,
                    Value = string.IsNullOrEmpty(diversityInfo.Gender?.FieldValue) || diversityInfo.Gender?.FieldValue == "0"
                        ? string.Empty
                        : diversityInfo.Gender?.FieldValue
                };
                // Unlike gender, a veteran value of "0" gets no special treatment here. Only an
                // empty value counts as unanswered.
                SelectedVeteren = new SelectListItem
                {
                    Text = !string.IsNullOrEmpty(diversityInfo.VeteranID?.FieldValue)
                    ? diversityInfo.VeteranList.FirstOrDefault(x => x.Value == diversityInfo?.VeteranID?.FieldValue).Text
                    : CultureUtility.GetResxNameByValue("SelectWithDots"),
                    Value = !string.IsNullOrEmpty(diversityInfo.VeteranID?.FieldValue) ? diversityInfo.VeteranID?.FieldValue : string.Empty
                };
                // Assigning a non-null item runs the ethnic-origin setter, so
                // SelectEthnicOriginOtherVisible is set from the saved answer before the grid
                // exists.
                SelectedEthnicOriginID = new SelectListItem
                {
                    Text = !string.IsNullOrEmpty(diversityInfo.EthnicOriginID?.FieldValue)
                    ? diversityInfo.EthnicOriginList.FirstOrDefault(x => x.Value == diversityInfo?.EthnicOriginID?.FieldValue).Text
                    : CultureUtility.GetResxNameByValue("SelectWithDots"),
                    Value = !string.IsNullOrEmpty(diversityInfo.EthnicOriginID?.FieldValue) ? diversityInfo.EthnicOriginID?.FieldValue : string.Empty
                };
                SelectEthnicOriginOther = !string.IsNullOrEmpty(diversityInfo?.EthnicOriginOther?.FieldValue) ? diversityInfo?.EthnicOriginOther?.FieldValue : string.Empty;
                SelectedDisabilityID = new SelectListItem
                {
                    Text = !string.IsNullOrEmpty(diversityInfo.DisabilityID?.FieldValue)
                    ? diversityInfo.DisabilityList.FirstOrDefault(x => x.Value == diversityInfo?.DisabilityID?.FieldValue).Text
                    : CultureUtility.GetResxNameByValue("SelectWithDots"),
                    Value = !string.IsNullOrEmpty(diversityInfo.DisabilityID?.FieldValue) ? diversityInfo.DisabilityID?.FieldValue : string.Empty
                };
            }
            DiversityInfoGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, RowSpacing = 0 };
            // Row counter for DiversityInfoGrid. Row 0 always holds the section header, built
            // before the null check below, so the header shows even without diversity data.
            int i = 0;
            DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid diversityInfoExtraSpaceGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
            Grid.SetRow(diversityInfoExtraSpaceGrid, i);
            DiversityInfoGrid.Children.Add(diversityInfoExtraSpaceGrid);
            i++;
            BoxView diverSityInfoCollapseBarBoxView = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
            Grid.SetColumn(diverSityInfoCollapseBarBoxView, 0);
            diversityInfoExtraSpaceGrid.Children.Add(diverSityInfoCollapseBarBoxView);
            // The Diversity panel entry is known to exist because the constructor calls this
            // method only when that panel is listed. A blank caption is shown as empty text.
            Label diverSityInfoCaptionLabel = new Label { Text = !string.IsNullOrEmpty(personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault(x => x.EnrollmentPanelID == (int)EnrollmentPanels.Diversity).Caption) ? personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault(x => x.EnrollmentPanelID == (int)EnrollmentPanels.Diversity).Caption : string.Empty, AutomationId = "DiverSityInfoCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
            // Tapping the section caption opens the disclaimer popup through
            // DiversityTitleTapCommand.
            TouchEffect.SetCommand(diverSityInfoCaptionLabel, DiversityTitleTapCommand);
            diversityInfoExtraSpaceGrid.Children.Add(diverSityInfoCaptionLabel);
            BoxView diverSityInfoCollapseImageBoxView = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
            Grid.SetColumn(diverSityInfoCollapseImageBoxView, 2);
            diversityInfoExtraSpaceGrid.Children.Add(diverSityInfoCollapseImageBoxView);
            if (diversityInfo == null)
            {
                // With no DiversityInfo, only the header row is built and none of the answer rows
                // appear.
                return;
            }
            // When diversity is configured, only the gender row is built, and only for
            // military-class users. The other answers come from DiversityIframeLink.
            if (diversityInfo.IsDiversityConfigured)
            {

                if (diversityInfo.Gender.IsVisible)
                {
                    // EmpClassID is compared with the enum member's name as text, not with its
                    // number, so it must hold the name for the gender row to appear.
                    if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.Military.ToString())
                    {
                        DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        // The caption is hidden on the drop-down because the wrapper grid below
                        // supplies its own label in row 0.
                        TelnotraDropDownEntry diverSityInfoGenderReadOnlyEntry = new TelnotraDropDownEntry() { TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.Gender, HideLabelCaption = true, IsClearedEnable = true, HorizontalOptions = LayoutOptions.FillAndExpand, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "gender", VerticalOptions = LayoutOptions.FillAndExpand, IsRequired = diversityInfo.Gender.IsRequired, AutomationId = "DiverSityInfoGenderReadOnlyEntry" };
                        diverSityInfoGenderReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedGender.Text");
                        Grid perosnalInfoSSNGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper_2"] };
                        perosnalInfoSSNGrid.Margin = new Thickness(0, 0, 0, 0);
                        Label perosnalInfoSSNLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], Text = CultureUtility.GetResxNameByValue("LBL_DIVERSITY_GENDER"), AutomationId = "PerosnalInfoSSNLabel" };
                        Grid.SetRow(perosnalInfoSSNLabel, 0);
                        perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNLabel);
                        BoxView perosnalInfoSSNHelpButtonShimBoxView = new BoxView() { Style = (Style)Application.Current.Resources["entryTextHelpBtn_iconShim"] };
                        Grid.SetColumnSpan(perosnalInfoSSNHelpButtonShimBoxView, 2);
                        Grid.SetRow(perosnalInfoSSNHelpButtonShimBoxView, 1);
                        perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNHelpButtonShimBoxView);
                        Grid.SetRow(diverSityInfoGenderReadOnlyEntry, 1);
                        perosnalInfoSSNGrid.Children.Add(diverSityInfoGenderReadOnlyEntry);
                        Image perosnalInfoSSNHelpImage = new Image { Style = (Style)Application.Current.Resources["imageHelpButton"], Margin = new Thickness(0, 0, 0, 16) };

                        perosnalInfoSSNHelpImage.GestureRecognizers.Add(new TapGestureRecognizer { Command = GenderIconTappedCommand });
                        Grid.SetColumn(perosnalInfoSSNHelpImage, 2);
                        Grid.SetRow(perosnalInfoSSNHelpImage, 1);
                        perosnalInfoSSNGrid.Children.Add(perosnalInfoSSNHelpImage);
                        Grid.SetRow(perosnalInfoSSNGrid, i);
                        DiversityInfoGrid.Children.Add(perosnalInfoSSNGrid);
                        i++;
                    }
                }
            }
            else
            {
                // When diversity is not configured, each answer gets a row only when it is visible
                // and has a caption. i closes the gap left by any row that is skipped.
                if (diversityInfo.Gender.IsVisible && diversityInfo.Gender.Caption != null)
                {
                    DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TelnotraDropDownEntry diverSityInfoGenderReadOnlyEntry = new TelnotraDropDownEntry() { Caption = diversityInfo.Gender.Caption, TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.Gender, IsClearedEnable = true, HorizontalOptions = LayoutOptions.FillAndExpand, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "gender", IsRequired = diversityInfo.Gender.IsRequired, AutomationId = "DiverSityInfoGenderReadOnlyEntry" };
                    diverSityInfoGenderReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedGender.Text");
                    Grid.SetRow(diverSityInfoGenderReadOnlyEntry, i);
                    DiversityInfoGrid.Children.Add(diverSityInfoGenderReadOnlyEntry);
                    i++;
                }

                if (diversityInfo.VeteranID.Caption != null && diversityInfo.VeteranID.IsVisible)
                {
                    DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TelnotraDropDownEntry perosnalInfoDoBDropDownEntry = new TelnotraDropDownEntry() { Caption = diversityInfo.VeteranID.Caption, TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.Veteran, IsClearedEnable = true, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "vetern", IsRequired = diversityInfo.VeteranID.IsRequired, AutomationId = "DiverSityInfoVeternReadOnlyEntry" };
                    // Only the veteran drop-down gives BindingMode.OneWay explicitly. The other
                    // drop-downs use the default mode of TelnotraDropDownEntry.TextProperty.
                    perosnalInfoDoBDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedVeteren.Text", BindingMode.OneWay);
                    Grid.SetRow(perosnalInfoDoBDropDownEntry, i);
                    DiversityInfoGrid.Children.Add(perosnalInfoDoBDropDownEntry);
                    i++;
                }
                if (diversityInfo.EthnicOriginID.Caption != null && diversityInfo.EthnicOriginID.IsVisible)
                {
                    DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TelnotraDropDownEntry perosnalInfoInfoGridCitizenCountryReadOnlyEntry = new TelnotraDropDownEntry() { Caption = diversityInfo.EthnicOriginID.Caption, TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.EthnicOrigin, IsClearedEnable = true, IsRequired = diversityInfo.EthnicOriginID.IsRequired, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "ethinic", AutomationId = "DiverSityInfoEthnicOriginIDReadOnlyEntry" };
                    perosnalInfoInfoGridCitizenCountryReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedEthnicOriginID.Text");
                    Grid.SetRow(perosnalInfoInfoGridCitizenCountryReadOnlyEntry, i);
                    DiversityInfoGrid.Children.Add(perosnalInfoInfoGridCitizenCountryReadOnlyEntry);
                    i++;

                    // The free-text row is always added after the ethnic-origin row. Its
                    // visibility comes from the SelectEthnicOriginOtherVisible binding, not from
                    // whether the row exists.
                    DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TelnotraEntry diversityInfoNationalIDLabel = new TelnotraEntry { FrameStyle = "entryTextWrapper_isolated", EntryStyle = "entryText", IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "otherethinicentry", AutomationId = "DiverSityInfoEthnicOriginIDEntry" };
                    diversityInfoNationalIDLabel.SetBinding(TelnotraEntry.TextProperty, "SelectEthnicOriginOther");
                    diversityInfoNationalIDLabel.SetBinding(TelnotraEntry.IsVisibleProperty, "SelectEthnicOriginOtherVisible");
                    Grid.SetRow(diversityInfoNationalIDLabel, i);
                    DiversityInfoGrid.Children.Add(diversityInfoNationalIDLabel);
                    i++;
                }
                if (diversityInfo.DisabilityID.Caption != null && diversityInfo.DisabilityID.IsVisible)
                {
                    DiversityInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TelnotraDropDownEntry perosnalInfoInfoGridCitizenCountryReadOnlyEntry = new TelnotraDropDownEntry() { Caption = diversityInfo.DisabilityID.Caption, TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.Disability, IsClearedEnable = true, IsRequired = diversityInfo.DisabilityID.IsRequired, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "disability", AutomationId = "DiverSityInfoEthnicOriginIDReadOnlyEntry" };
                    perosnalInfoInfoGridCitizenCountryReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedDisabilityID.Text");
                    Grid.SetRow(perosnalInfoInfoGridCitizenCountryReadOnlyEntry, i);
                    DiversityInfoGrid.Children.Add(perosnalInfoInfoGridCitizenCountryReadOnlyEntry);
                    i++;
                }
            }
        }

        /// <summary>
        /// Builds a row for the selection list. Country lists bind CountryName, and every other
        /// list binds Text.
        /// </summary>
        private StackLayout GeTemplate()
        {
            StackLayout stackLayout = new StackLayout { Style = (Style)(Application.Current.Resources["selectListMenuBackground"]), AutomationId = "ContactInfoTitileStackLayout" };
            Label label = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "ContactInfoTitileLabel" };
            // Country lists hold Country objects, and every other list holds SelectListItem
            // objects, which is why the bound property name differs.
            if (commonSelection == (int)MultiSelectTypes.Country || commonSelection == (int)CommonCategory.ResidentCountryCommonCategory)
            {
                label.SetBinding(Label.TextProperty, "CountryName");
            }
            else
            {
                label.SetBinding(Label.TextProperty, "Text");
            }
            stackLayout.Children.Add(label);
            BoxView boxView = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "ContactInfoTitileBoxView" };
            stackLayout.Children.Add(boxView);
            return stackLayout;
        }

        /// <summary>
        /// Builds the list for commonSelection, binds its SelectedItem two-way to the matching
        /// property, and opens the selection page with this view model.
        /// </summary>
        private void LoadCommonList()
        {
            // The factory runs once for each row the ListView creates, so GeTemplate sees the
            // commonSelection that is current at that time.
            DataTemplate selectCheckListItemDataTemplate = new DataTemplate(() =>
            {
                return new ViewCell { View = GeTemplate() };
            });
            // A new ListView replaces the previous one on each call, so bindings and behaviors
            // from an earlier category do not stack up on one list.
            CommonListView = new ListView { Style = (Style)Application.Current.Resources["selectListMenuWrapper"], Margin = new Thickness(-20, 0, 0, 0), SeparatorVisibility = SeparatorVisibility.None, HasUnevenRows = true, SelectionMode = ListViewSelectionMode.Single, ItemTemplate = selectCheckListItemDataTemplate, AutomationId = "PerosnalInfoCommonList" };

            // Tapping an item runs SelectedItemCommand through this behavior, which goes back to
            // the form, while the SelectedItem binding set below stores the pick.
            CommonListView.Behaviors.Add(new Utilities.Behaviors.EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });
            // There is no default case. An unknown commonSelection leaves the list without items
            // or a title, and the selection page still opens.
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.Gender:
                    TitleName = diversityInfo.Gender.Caption;
                    CommonListView.ItemsSource = diversityInfo.GenderList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedGender");
                    break;
                case (int)MultiSelectTypes.Veteran:
                    TitleName = diversityInfo.VeteranID.Caption;
                    CommonListView.ItemsSource = diversityInfo.VeteranList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedVeteren");
                    break;
                case (int)MultiSelectTypes.EthnicOrigin:
                    TitleName = diversityInfo.EthnicOriginID.Caption;
                    CommonListView.ItemsSource = diversityInfo.EthnicOriginList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedEthnicOriginID");
                    break;
                case (int)MultiSelectTypes.Disability:
                    TitleName = diversityInfo.DisabilityID.Caption;
                    CommonListView.ItemsSource = diversityInfo.DisabilityList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedDisabilityID");
                    break;
                // Both country cases use the same Countries list. This one writes into
                // SelectedCountry, the unique-ID country, while the resident case below writes
                // into PerosnalInfoSelectedCountry.
                case (int)MultiSelectTypes.Country:
                    TitleName = CultureUtility.GetResxNameByValue("Country");
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedCountry");
                    break;
                case (int)CommonCategory.DOBCommonCategory:
                    TitleName = CultureUtility.GetResxNameByValue("SELECT_MONTH");
                    // The month list uses personalInfo.Months directly, so a pick becomes
                    // SelectedMonth, which in turn clears SelectedDay.
                    CommonListView.ItemsSource = personalInfo.Months;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedMonth");
                    break;
                // Case 66 is the number the day picker passes as its tapped parameter.
                case 66:
                    TitleName = CultureUtility.GetResxNameByValue("SELECT_DAY");
                    CommonListView.ItemsSource = personalInfo.Days;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedDay");
                    break;
                case (int)CommonCategory.ResidentCountryCommonCategory:
                    TitleName = CultureUtility.GetResxNameByValue("Country");
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "PerosnalInfoSelectedCountry");
                    break;
            }
            // Navigation is posted to the main thread, because this command can run from a non-UI
            // context.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The page is opened with this view model, so its content can bind to
                // CommonListView and TitleName.
                AppNavigationService.NavigateTo<PersonalInfoContentPageViewModel>(new Controls.DynamicSelectionPage(false), this);
            });
        }

        /// <summary>
        /// An existing confirm SSN locks the citizen country when that country is USA, in any
        /// letter case. With no confirm SSN, EnableCitizenCountry keeps its current value.
        /// </summary>
        private void DisableCitizenCountry(string confirmSSN)
        {
            if (!string.IsNullOrEmpty(confirmSSN))
            {
                // For example, with a confirm SSN present, a CitizenCountry of "USA" or "usa"
                // locks the country, while "CAN" or an empty value unlocks it.
                if (!string.IsNullOrEmpty(personalInfo.CitizenCountry))
                {
                    if (personalInfo.CitizenCountry.Equals("usa", StringComparison.OrdinalIgnoreCase))
                    {
                        EnableCitizenCountry = false;
                    }
                    else
                    {
                        EnableCitizenCountry = true;
                    }
                }
                else
                {
                    EnableCitizenCountry = true;
                }
            }
        }

        /// <summary>
        /// Posts a length-rule request for the country in SelectedCountry at the time of the call.
        /// The callback runs later and stores the reply.
        /// </summary>
        private void GetCountyBaseNationlIDLentgh()
        {
            ServiceCaller.CallHostService<NationalIDLengthByCountryCodeRequest, NationalIDLengthByCountryCodeResponse>(new NationalIDLengthByCountryCodeRequest
            {
                CountryCode = SelectedCountry.CountryCode,
                LoggedonUser = App.UserSession.LoggedonUser
            }, "NationalIDLengthByCountryCodeRequest",
            ResponseObject =>
            {
                try
                {
                    // A null reply throws on MinLength in the next step. The exception is logged,
                    // and nationlIDLentgh keeps its previous value.
                    nationalIDLengthByCountryCodeResponse = ResponseObject;
                    // Only MinLength is used. CheckValidation compares against it as the lower
                    // bound.
                    nationlIDLentgh = nationalIDLengthByCountryCodeResponse.MinLength;
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
            });
        }

        private void GetCountryState()
        {
            // The countries are fetched for the session's client. The callback then sets the
            // countries, the country selections and the unique-ID panel, in that order.
            ServiceCaller.CallHostService<CountriesRequest, CountriesResponse>(new CountriesRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            }, "GetCountriesRequest",
            countriesResponseObject =>
            {
                try
                {
                    CountriesResponse = countriesResponseObject;
                    if (CountriesResponse != null)
                    {
                        // SelectedCountry comes from the saved citizen country. The personal-panel
                        // country below may then replace it through PerosnalInfoSelectedCountry.
                        SelectedCountry = CountriesResponse?.Countries?.FirstOrDefault(country => country.CountryCode == personalInfo.CitizenCountry);
                        // The personal-panel country is chosen only when the template supplies a
                        // country code.
                        if (personalInfoResponse.EnrollmentTemplateInfo != null && !string.IsNullOrEmpty(personalInfoResponse.EnrollmentTemplateInfo.CountryCode))
                        {
                            // The saved citizen country wins over the template's country code.
                            // Neither is applied when the template has no country code.
                            if (personalInfoResponse.PersonalInfo != null && !string.IsNullOrEmpty(personalInfoResponse.PersonalInfo.CitizenCountry))
                            {
                                PerosnalInfoSelectedCountry = CountriesResponse?.Countries?.FirstOrDefault(country => country.CountryCode == personalInfoResponse.PersonalInfo.CitizenCountry);
                            }
                            else
                            {
                                PerosnalInfoSelectedCountry = CountriesResponse?.Countries?.FirstOrDefault(country => country.CountryCode == personalInfoResponse.EnrollmentTemplateInfo.CountryCode);
                            }
                        }
                    }
                    // The unique-ID grid is built after the country selections, so its country
                    // drop-down shows SelectedCountry as soon as the grid appears.
                    if (isUniqueIdentificationPanelVisible)
                    {
                        LoadUniqueResourceIdentiyInfo();
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void LoadUniqueResourceIdentiyInfo()
        {
            if (personalInfo != null)
            {
                // The unique-ID panel is built only after the countries reply arrives, so it shows
                // the saved NationalID and month/day values from the server.
                NationalID = personalInfo.NationalID != null ? personalInfo.NationalID : null;
                // A non-null but empty BirthOfMonth falls back to the first Months item. For
                // example, "" selects the first month, and "3" selects the item whose Value is
                // "3". The new month item clears SelectedDay through its setter, which is why the
                // day is set after it.
                if (personalInfo.BirthOfMonth != null)
                {
                    SelectedMonth = new SelectListItem
                    {
                        Text = !string.IsNullOrEmpty(personalInfo.BirthOfMonth) ? personalInfo.Months.FirstOrDefault(x => x.Value == personalInfo?.BirthOfMonth).Text : personalInfo.Months.FirstOrDefault().Text,
                        Value = !string.IsNullOrEmpty(personalInfo.BirthOfMonth) ? personalInfo.BirthOfMonth : personalInfo.Months.FirstOrDefault().Value,
                    };
                }
                // DayOfMonth follows the same rule: an empty value picks the first Days item, and
                // any other value picks the item whose Value matches.
                if (personalInfo.DayOfMonth != null)
                {
                    SelectedDay = new SelectListItem
                    {
                        Text = !string.IsNullOrEmpty(personalInfo.DayOfMonth) ? personalInfo.Days.FirstOrDefault(x => x.Value == personalInfo.DayOfMonth).Text : personalInfo.Days.FirstOrDefault().Text,
                        Value = !string.IsNullOrEmpty(personalInfo.DayOfMonth) ? personalInfo.DayOfMonth : personalInfo.Days.FirstOrDefault().Value,
                    };
                }
            }
            // Row counter for UniqueIdentificationInfoGrid. The header, the country, the
            // national-ID label, the entry, the month/day label and the month/day grid take rows 0
            // to 5.
            int i = 0;
            // The panel is editable only when the personal panel is hidden. When both panels are
            // shown, its values are filled from the personal fields.
            UniqueIdentificationInfoGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                IsEnabled = !(isPersonalPanelVisible && isUniqueIdentificationPanelVisible) && isUniqueIdentificationPanelVisible,
                Margin = new Thickness(0, 10, 0, 0)
            };
            UniqueIdentificationInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid uniqueIdentificationExtraSpaceGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"], HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(uniqueIdentificationExtraSpaceGrid, i);
            UniqueIdentificationInfoGrid.Children.Add(uniqueIdentificationExtraSpaceGrid);
            i++;
            BoxView permanentAddressInfoCollapseBarBoxView = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
            Grid.SetColumn(permanentAddressInfoCollapseBarBoxView, 0);
            uniqueIdentificationExtraSpaceGrid.Children.Add(permanentAddressInfoCollapseBarBoxView);
            // The caption is found by step ID and panel ID. If nothing matches, FirstOrDefault
            // returns null and .Caption throws, which is logged by the caller.
            Label uniqueIdentificationInfoGridCaptionLabel = new Label { Text = personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault(p => p.EnrollmentStepID == (int)EnrollmentPanels.Personal && p.EnrollmentPanelID == (int)EnrollmentPanels.UniqueIdentification).Caption, AutomationId = "UniqueIdentificationInfoGridCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
            // The caption sits in column 1, between the dividers in columns 0 and 2.
            Grid.SetColumn(uniqueIdentificationInfoGridCaptionLabel, 1);
            uniqueIdentificationExtraSpaceGrid.Children.Add(uniqueIdentificationInfoGridCaptionLabel);

            BoxView permanentAddressInfoCollapseImageBoxView = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
            Grid.SetColumn(permanentAddressInfoCollapseImageBoxView, 2);
            uniqueIdentificationExtraSpaceGrid.Children.Add(permanentAddressInfoCollapseImageBoxView);

            UniqueIdentificationInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // This drop-down opens the list bound to SelectedCountry. Picking a country there
            // starts a new length-rule request for CheckValidation.
            TelnotraDropDownEntry uniqueIdentificationInfoGridCitizenCountryReadOnlyEntry = new TelnotraDropDownEntry { Caption = CultureUtility.GetResxNameByValue("Country_of_National_ID"), TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.Country, IsClearedEnable = true, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "country", AutomationId = "UniqueIdentificationInfoGridCitizenCountryReadOnlyEntry" };
            uniqueIdentificationInfoGridCitizenCountryReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedCountry.CountryName");
            Grid.SetRow(uniqueIdentificationInfoGridCitizenCountryReadOnlyEntry, i);
            UniqueIdentificationInfoGrid.Children.Add(uniqueIdentificationInfoGridCitizenCountryReadOnlyEntry);
            i++;
            UniqueIdentificationInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label uniqueIdentificationInfoGridNationalIDLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], Text = CultureUtility.GetResxNameByValue("National_ID-Last_Digits"), AutomationId = "UniqueIdentificationInfoGridNationalIDLabel" };
            Grid.SetRow(uniqueIdentificationInfoGridNationalIDLabel, i);
            UniqueIdentificationInfoGrid.Children.Add(uniqueIdentificationInfoGridNationalIDLabel);
            i++;

            UniqueIdentificationInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TelnotraEntry uniqueIdentificationInfoGridNationalIDEntry = new TelnotraEntry { FrameStyle = "entryTextWrapper_isolated", EntryStyle = "entryText", IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "nationlid", AutomationId = "UniqueIdentificationInfoGridNationalIDEntry" };
            uniqueIdentificationInfoGridNationalIDEntry.SetBinding(TelnotraEntry.TextProperty, "NationalID");
            Grid.SetRow(uniqueIdentificationInfoGridNationalIDEntry, i);
            UniqueIdentificationInfoGrid.Children.Add(uniqueIdentificationInfoGridNationalIDEntry);
            i++;
            // Two rows are added here, one for the month/day label at i and one for the nested
            // month/day grid at i + 1.
            UniqueIdentificationInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            UniqueIdentificationInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Label uniqueIdentificationInfoGridMonthAndDayOfBirthLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], Text = CultureUtility.GetResxNameByValue("Month_Day_of_Birth"), AutomationId = "UniqueIdentificationInfoGrid_MonthAndDayOfBirth_Label" };
            Grid.SetRow(uniqueIdentificationInfoGridMonthAndDayOfBirthLabel, i);
            UniqueIdentificationInfoGrid.Children.Add(uniqueIdentificationInfoGridMonthAndDayOfBirthLabel);
            i++;
            // The nested grid splits its width into 0.6 and 0.4 stars, so the month takes 60
            // percent and the day takes 40 percent.
            Grid uniqueidentificationInfoMonthAndDateGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

            uniqueidentificationInfoMonthAndDateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });
            uniqueidentificationInfoMonthAndDateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });

            TelnotraDropDownEntry uniqueIdentificationInfoGridMonthReadOnlyEntry = new TelnotraDropDownEntry { HorizontalOptions = LayoutOptions.FillAndExpand, HideLabelCaption = true, TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)CommonCategory.DOBCommonCategory, IsClearedEnable = true, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "month", AutomationId = "UniqueIdentificationInfoGridMonthReadOnlyEntry" };
            uniqueIdentificationInfoGridMonthReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedMonth.Text");
            Grid.SetColumn(uniqueIdentificationInfoGridMonthReadOnlyEntry, 0);
            uniqueidentificationInfoMonthAndDateGrid.Children.Add(uniqueIdentificationInfoGridMonthReadOnlyEntry);

            // The day drop-down passes 66, which matches the day case in LoadCommonList.
            TelnotraDropDownEntry uniqueIdentificationInfoGridDateReadOnlyEntry = new TelnotraDropDownEntry { HideLabelCaption = true, TappedCommand = CommonSelectionCommand, TappedCommandParameter = 66, IsClearedEnable = true, IsEnabled = EnableEditMode, ClearCommand = ClearCommand, CommandParameter = "date", AutomationId = "UniqueIdentificationInfoGridMonthReadOnlyEntry" };
            uniqueIdentificationInfoGridDateReadOnlyEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedDay.Text");
            Grid.SetColumn(uniqueIdentificationInfoGridDateReadOnlyEntry, 1);
            uniqueidentificationInfoMonthAndDateGrid.Children.Add(uniqueIdentificationInfoGridDateReadOnlyEntry);
            Grid.SetRow(uniqueidentificationInfoMonthAndDateGrid, i);
            UniqueIdentificationInfoGrid.Children.Add(uniqueidentificationInfoMonthAndDateGrid);
            i++;
        }

        /// <summary>
        /// Saves only in edit mode, and only after CheckValidation passes. A read-only form reports
        /// success straight away. The callback is not invoked when validation fails or the service
        /// call throws.
        /// </summary>
        public void SavePersonalInfo(Action<bool> callback)
        {
            try
            {
                // CheckValidation fills error with the message for the first rule that fails.
                string error = string.Empty;
                if (EnableEditMode)
                {
                    if (CheckValidation(out error))
                    {
                        // The host shows busy while the save is in progress, and the response
                        // handler's finally clears it.
                        baseEnrollmentPageViewModel.IsBusy = true;
                        // Each selection that is null is sent as empty strings. For example, with
                        // no gender picked, Gender is sent with FieldValue "" and Caption "".
                        // Otherwise both the Value and the Text of the item are saved.
                        DiversityInfo diversityInfo = new DiversityInfo
                        {
                            Gender = new CustomizedField
                            {
                                FieldValue = SelectedGender != null ? SelectedGender.Value : string.Empty,
                                Caption = SelectedGender != null ? SelectedGender.Text : string.Empty
                            },
                            DisabilityID = new CustomizedField
                            {
                                FieldValue = SelectedDisabilityID != null ? SelectedDisabilityID.Value : string.Empty,
                                Caption = SelectedDisabilityID != null ? SelectedDisabilityID.Text : string.Empty
                            },
                            EthnicOriginID = new CustomizedField
                            {
                                FieldValue = SelectedEthnicOriginID != null ? SelectedEthnicOriginID.Value : string.Empty,
                                Caption = SelectedEthnicOriginID != null ? SelectedEthnicOriginID.Text : string.Empty
                            },
                            VeteranID = new CustomizedField
                            {
                                FieldValue = SelectedVeteren != null ? SelectedVeteren.Value : string.Empty,
                                Caption = SelectedVeteren != null ? SelectedVeteren.Text : string.Empty
                            },
                        };

                        if (SelectedEthnicOriginID != null)
                        {
                            if (SelectedEthnicOriginID.Value == ((int)DIEthnicOriginIDs.Other).ToString())
                            {
                                // The free-text ethnic origin is sent only when Other is selected,
                                // so a stale value is not saved.
                                diversityInfo.EthnicOriginOther = new CustomizedField
                                {
                                    FieldValue = SelectEthnicOriginOther,
                                    Caption = SelectedEthnicOriginID != null ? SelectedEthnicOriginID.Text : string.Empty
                                };
                            }
                        }

                        // The actual fields are encrypted, never the bound SSNNumber or
                        // SsnConfirmNumber, because the bound values may hold the masked text.
                        // CitizenCountry comes from SelectedCountry, which
                        // PerosnalInfoSelectedCountry also sets when the personal panel is shown.
                        PersonalInfo personalInfo = new PersonalInfo
                        {
                            SSN = new CustomizedField
                            {
                                FieldValue = CryptographyHelper.EncryptStringIncludeIV(actualSSNNumber)
                            },
                            ConfirmSSN = new CustomizedField
                            {
                                FieldValue = CryptographyHelper.EncryptStringIncludeIV(actualConfirmSSNNumber)
                            },
                            DateOfBirth = new CustomizedField
                            {
                                FieldValue = DateOfBirth
                            },
                            NationalID = NationalID,
                            CitizenCountry = SelectedCountry != null ? SelectedCountry.CountryCode : string.Empty,
                            BirthOfMonth = SelectedMonth != null ? SelectedMonth.Value : string.Empty,
                            DayOfMonth = SelectedDay != null ? SelectedDay.Value : string.Empty

                        };
                        // The request carries the session's logged-on user, enrollment ID and
                        // enrollment client ID together with the two built parts.
                        ServiceCaller.CallHostService<SavePersonalInfoRequest, SavePersonalInfoResponse>(new SavePersonalInfoRequest
                        {
                            DiversityInfo = diversityInfo,
                            PersonalInfo = personalInfo,
                            LoggedonUser = App.UserSession.LoggedonUser,
                            EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                            EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID
                        }, "SavePersonalInfoRequest", (SavePersonalInfoResponse response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    callback.Invoke(true);
                                }
                                else
                                {
                                    // On failure the server's message is shown first, then the
                                    // callback gets false, so the caller keeps the user on this
                                    // step.
                                    DialogService.ShowMessage(response);
                                    callback.Invoke(false);
                                }
                            }
                            catch (Exception exception)
                            {
                                LoggerService.LogException(exception);
                            }
                            finally
                            {
                                // The host's busy state is cleared even when the callback throws.
                                baseEnrollmentPageViewModel.IsBusy = false;
                            }
                        });
                    }
                    else if (!string.IsNullOrEmpty(error))
                    {
                        // When the failing rule leaves error empty, for example a length failure
                        // where PlaceHolderText is empty, no dialog appears and the callback is
                        // not run.
                        DialogService.InfoDailog(error);
                    }
                }
                else
                {
                    // A read-only form posts nothing. It clears its own busy flag and reports
                    // success so the caller can move on.
                    IsBusy = false;
                    callback.Invoke(true);
                }
            }
            catch (Exception exception)
            {
                IsBusy = false;
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Asks the server for the candidate's diversity status and passes it to the callback. A
        /// failed result shows the message and reports false.
        /// </summary>
        public void ValidateCanididateStatus(Action<bool> callback)
        {
            // The host shows busy until the status reply's finally runs. ReqSubId comes from the
            // response's DiversityInfo.
            baseEnrollmentPageViewModel.IsBusy = true;
            ServiceCaller.CallHostService<CheckDICandidateStatusRequest, CheckDICandidateStatusResponse>(new CheckDICandidateStatusRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ReqSubId = personalInfoResponse.DiversityInfo.ReqSubId
            }, "CheckDICandidateStatusRequest", (CheckDICandidateStatusResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // On success the callback receives the server's CandidateDIStatus flag,
                        // not just true.
                        callback.Invoke(response.CandidateDIStatus);
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                        callback.Invoke(false);
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
                finally
                {
                    baseEnrollmentPageViewModel.IsBusy = false;
                }
            });
        }


        /// <summary>
        /// Returns false with a message for the first rule that fails. The national-ID check
        /// applies only when the unique-ID panel is shown without the personal panel.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            bool isValid = true;
            error = string.Empty;
            // The ethnic-origin rule runs first. With Other selected and no free text, it fails
            // with the "Ethnic_Origin_Id" message before the national-ID rules are checked.
            if (SelectedEthnicOriginID != null)
            {
                if (SelectedEthnicOriginID.Value == ((int)DIEthnicOriginIDs.Other).ToString())
                {
                    if (string.IsNullOrEmpty(SelectEthnicOriginOther))
                    {
                        isValid = false;
                        error = CultureUtility.GetResxNameByValue("Ethnic_Origin_Id");
                        return isValid;
                    }
                    isValid = true;
                }
            }
            // For example, with the personal panel hidden and the unique-ID panel shown, the
            // checks run. With both panels shown, NationalID comes from the SSN, so they are
            // skipped.
            if (!isPersonalPanelVisible && isUniqueIdentificationPanelVisible)
            {
                if (personalInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.Any(p => p.EnrollmentPanelID == (int)EnrollmentPanels.UniqueIdentification))
                {
                    if (string.IsNullOrWhiteSpace(NationalID))
                    {
                        isValid = false;
                        error = CultureUtility.GetResxNameByValue("NATIONAL_Id");
                        return isValid;
                    }
                    // An ID shorter than the server minimum length fails. Before the server
                    // replies, the minimum is 0, so no non-empty ID fails here.
                    if (NationalID.Length < nationlIDLentgh)
                    {
                        if (nationalIDLengthByCountryCodeResponse != null)
                        {
                            error = nationalIDLengthByCountryCodeResponse.PlaceHolderText;
                        }
                        isValid = false;
                    }
                    else
                    {
                        isValid = true;
                    }
                }
            }
            return isValid;
        }


        #endregion
    }
}
