/*
 * Drives an add or edit page for one education-history entry that belongs to a parent
 * background-info view model. The constructor chooses edit mode when a record is passed, or add
 * mode, where EducationHistory points to the template record in the parent's response.
 * SetEducationData copies the template's field objects into the WELNEVIK properties and, in edit
 * mode, fills the bound inputs. LoadFooterButton then builds the button grid for the mode.
 * CommonSelectionCommand takes a code (50 countries, 51 states, 100 highest education), fills
 * CommonListView and opens a selection page; the list's SelectedItem binding writes the choice
 * back, and a tap goes back. Save, delete and state loading share the IsBusy flag, so only one
 * service call runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// Add Edit Education History Page View Model.
    /// </summary>
    public class AddEditEducationHistoryPageViewModel : BaseDetailViewModel
    {

        #region Fields

        /// <summary>
        /// common list selection
        /// </summary>
        int commonSelection;

        /// <summary>
        /// background Info Page VM
        /// </summary>
        private BackgroundInfoPageViewModel backgroundInfoPageVM;

        /// <summary>
        /// background Info
        /// </summary>
        private BackgroundInfoResponse backgroundInfoResponse;

        /// <summary>
        /// education history model
        /// </summary>
        private MemberEducation _educationHistory;

        /// <summary>
        /// Enable/Disable edit mode
        /// </summary>
        private bool _enableEditMode = true;

        /// <summary>
        /// Allow edit education info
        /// </summary>
        private bool _allowEdit;

        /// <summary>
        /// Allow add education info
        /// </summary>
        private bool _allowAdd;

        /// <summary>
        /// The school field customization model
        /// </summary>
        private CustomizedField _schoolWELNEVIK;

        /// <summary>
        /// The city field customization model
        /// </summary>
        private CustomizedField _cityWELNEVIK;

        /// <summary>
        /// The country field customization model
        /// </summary>
        private CustomizedField _countryWELNEVIK;

        /// <summary>
        /// The state field customization model
        /// </summary>
        private CustomizedField _stateWELNEVIK;

        /// <summary>
        /// The graduation date field customization model
        /// </summary>
        private CustomizedField _graduationDateWELNEVIK;

        /// <summary>
        /// The degrees field customization model
        /// </summary>
        private CustomizedField _degreesWELNEVIK;

        /// <summary>
        /// The major field customization model
        /// </summary>
        private CustomizedField _majorWELNEVIK;

        /// <summary>
        /// The school name
        /// </summary>
        private string _schoolName;

        /// <summary>
        /// The degree enabled
        /// </summary>
        private bool _degreeEnabled;

        /// <summary>
        /// The city name
        /// </summary>
        private string _city;

        /// <summary>
        /// The selected country
        /// </summary>
        private Country _selectedCountry;

        /// <summary>
        /// The selected state
        /// </summary>
        private State _selectedState;

        /// <summary>
        /// The countries response
        /// </summary>
        private CountriesResponse _countriesResponse;

        /// <summary>
        /// The state response
        /// </summary>
        private StatesResponse _stateResponse;

        /// <summary>
        /// The graduation date
        /// </summary>
        private string _graduationDate;

        /// <summary>
        /// The major
        /// </summary>
        private string _major;

        /// <summary>
        /// The common list view
        /// </summary>
        private ListView _commonListView;

        /// <summary>
        /// The footer buttons content
        /// </summary>
        private Grid _footerButtonsContent;

        /// <summary>
        /// Backing field for the chosen highest-education item. Its Text is mirrored into
        /// _highestEducation by the property setter.
        /// </summary>
        private SelectListItem _selectedHighestEducation;

        /// <summary>
        /// Display text of the chosen highest education. It is kept in step with
        /// _selectedHighestEducation and is empty when nothing is chosen.
        /// </summary>
        private string _highestEducation;

        /// <summary>
        /// Items offered by the highest-education picker. GetHighestEducation fills this from the
        /// response's EducationNameList just before the picker opens.
        /// </summary>
        private List<SelectListItem> heighestEducationList;

        /// <summary>
        /// The clear command
        /// </summary>
        private ICommand _clearCommand;

        /// <summary>
        /// The cancel command
        /// </summary>
        private ICommand _cancelCommand;

        /// <summary>
        /// The save command
        /// </summary>
        private ICommand _saveCommand;

        /// <summary>
        /// The delete command
        /// </summary>
        private ICommand _deleteCommand;

        /// <summary>
        /// The common selection command
        /// </summary>
        private ICommand _commonSelectionCommand;

        /// <summary>
        /// The selected item command
        /// </summary>
        private ICommand _selectedItemCommand;

        #endregion Fields

        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="AddEditEducationHistoryPageViewModel" /> class.
        /// </summary>
        /// <param name="memberEducation">The member education.</param>
        public AddEditEducationHistoryPageViewModel(BackgroundInfoPageViewModel backgroundInfo, MemberEducation memberEducation = null)
        {
            // Any failure while reading the parent's data is logged and swallowed, so the view
            // model is still created. If the failure comes before LoadFooterButton, the footer
            // grid stays empty.
            try
            {
                // A null record means add mode, and a different resource key is used for the
                // header text.
                DetailPageHeader = memberEducation == null ? CultureUtility.GetResxNameByValue("Add_Education") : CultureUtility.GetResxNameByValue("Edit_Education");
                backgroundInfoPageVM = backgroundInfo;
                // When the parent has no response, backgroundInfoResponse stays null and
                // SetEducationData fills nothing.
                if (backgroundInfoPageVM.BackgroundInfoResponse != null)
                {
                    backgroundInfoResponse = backgroundInfoPageVM.BackgroundInfoResponse;
                }
                // The parent's edit-mode flag is copied once here. Later changes on the parent are
                // not followed.
                EnableEditMode = backgroundInfoPageVM.EnableEditMode;
                // Passing a record selects edit mode. The AllowEdit setter also sets AllowAdd to
                // the opposite value.
                if (memberEducation != null)
                {
                    EducationHistory = memberEducation;
                    AllowEdit = true;
                }
                else
                {
                    // In add mode EducationHistory is the template record itself. Its captions
                    // feed the validation messages, and its id becomes PkID on save.
                    AllowEdit = false;
                    if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo != null &&
                        backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.MemberEducation != null)
                        EducationHistory = backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.MemberEducation;
                }
                // SetEducationData branches on AllowEdit, and LoadFooterButton reads AllowEdit and
                // AllowAdd, so both calls must come after the mode flags are set.
                SetEducationData();
                LoadFooterButton();
            }
            catch (Exception exception)
            {
                // The exception is only logged; the caller still gets a partly set up instance.
                LoggerService.LogException(exception);
            }
        }

        #endregion Constructors

        #region Properties

        #region General

        /// <summary>
        /// Enable/Disable edit mode
        /// </summary>
        public bool EnableEditMode
        {
            get
            {
                return _enableEditMode;
            }

            set
            {
                SetProperty(ref _enableEditMode, value);
            }
        }

        #endregion General

        #region Education

        /// <summary>
        /// Gets or sets the member education history.
        /// </summary>
        /// <value>
        /// The member education history.
        /// </value>
        public MemberEducation EducationHistory
        {
            get
            {
                // The getter never returns null. When no record has been set, it creates and keeps
                // an empty MemberEducation.
                return _educationHistory ?? (_educationHistory = new MemberEducation());
            }
            set
            {
                SetProperty(ref _educationHistory, value);
            }
        }

        /// <summary>
        /// Allow edit education
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                // Each assignment to AllowEdit forces AllowAdd to the inverse, so the two flags
                // are opposite after the constructor. AllowAdd can still be assigned on its own.
                SetProperty(ref _allowEdit, value);
                AllowAdd = !value;
            }
        }

        /// <summary>
        /// Allow add education
        /// </summary>
        public bool AllowAdd
        {
            get
            {
                return _allowAdd;
            }
            set
            {
                SetProperty(ref _allowAdd, value);
            }
        }

        /// <summary>
        /// Gets or sets the school field customization model.
        /// </summary>
        /// <value>
        /// The school field customization model.
        /// </value>
        public CustomizedField SchoolWELNEVIK
        {
            // Each WELNEVIK property holds the template's field object from the response, not a
            // copy. SetEducationData overwrites that object's FieldValue with the record's value,
            // so in edit mode the parent's template object changes too.
            get
            {
                return _schoolWELNEVIK;
            }
            set
            {
                SetProperty(ref _schoolWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the city field customization model.
        /// </summary>
        /// <value>
        /// The city field customization model.
        /// </value>
        public CustomizedField CityWELNEVIK
        {
            get
            {
                return _cityWELNEVIK;
            }
            set
            {
                SetProperty(ref _cityWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the country field customization model.
        /// </summary>
        /// <value>
        /// The country field customization model.
        /// </value>
        public CustomizedField CountryWELNEVIK
        {
            get
            {
                return _countryWELNEVIK;
            }
            set
            {
                SetProperty(ref _countryWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the state field customization model.
        /// </summary>
        /// <value>
        /// The state field customization model.
        /// </value>
        public CustomizedField StateWELNEVIK
        {
            get
            {
                return _stateWELNEVIK;
            }
            set
            {
                SetProperty(ref _stateWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the graduation date field customization model.
        /// </summary>
        /// <value>
        /// The graduation date field customization model.
        /// </value>
        public CustomizedField GraduationDateWELNEVIK
        {
            get
            {
                return _graduationDateWELNEVIK;
            }
            set
            {
                SetProperty(ref _graduationDateWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the degrees field customization model.
        /// </summary>
        /// <value>
        /// The degrees field customization model.
        /// </value>
        public CustomizedField DegreesWELNEVIK
        {
            get
            {
                return _degreesWELNEVIK;
            }
            set
            {
                SetProperty(ref _degreesWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the major field customization model.
        /// </summary>
        /// <value>
        /// The major field customization model.
        /// </value>
        public CustomizedField MajorWELNEVIK
        {
            get
            {
                return _majorWELNEVIK;
            }
            set
            {
                SetProperty(ref _majorWELNEVIK, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the school.
        /// </summary>
        /// <value>
        /// The name of the school.
        /// </value>
        public string SchoolName
        {
            get
            {
                return _schoolName;
            }
            set
            {
                // Bound entry text. SaveEducationInfo sends it as the school FieldValue, and the
                // "schoolname" clear parameter empties it.
                SetProperty(ref _schoolName, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [degree enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [degree enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool DegreeEnabled
        {
            get
            {
                return _degreeEnabled;
            }
            set
            {
                // Drives the degree switch. It is saved as the text of the bool, "True" or
                // "False", which SetEducationData reads back as on or off.
                SetProperty(ref _degreeEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the city.
        /// </summary>
        /// <value>
        /// The name of the city.
        /// </value>
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                // Bound entry text. It is sent as the city FieldValue and cleared by the "city"
                // parameter.
                SetProperty(ref _city, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected country.
        /// </summary>
        /// <value>
        /// The selected country.
        /// </value>
        public Country SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                // The comparison must happen before SetProperty; afterwards the field already
                // holds value and the two would always be equal. Example: picking the same country
                // again gives countryChanged false, so a non-null value keeps the loaded states.
                bool countryChanged = !Equals(_selectedCountry, value);
                SetProperty(ref _selectedCountry, value);
                // Clearing or changing the country also empties the state list and the state, so a
                // state from a different country is never left selected. Picking a non-null country
                // does not reload the states by itself.
                if (value == null || countryChanged)
                {
                    StateResponse = new StatesResponse();
                    SelectedState = null;
                }
            }
        }


        /// <summary>
        /// Gets or sets the selected state.
        /// </summary>
        /// <value>
        /// The selected state.
        /// </value>
        public State SelectedState
        {
            get
            {
                return _selectedState;
            }
            set
            {
                // The picker's SelectedItem is bound to this path when code 51 is shown. A tap
                // there sets the state directly.
                SetProperty(ref _selectedState, value);
            }
        }

        /// <summary>
        /// Gets or sets the countries response.
        /// </summary>
        /// <value>
        /// The countries response.
        /// </value>
        public CountriesResponse CountriesResponse
        {
            get
            {
                // Never null: an empty response is created on first read, and GetCountry then
                // writes the country list into it.
                return _countriesResponse ?? (_countriesResponse = new CountriesResponse());
            }
            set
            {
                SetProperty(ref _countriesResponse, value);
            }
        }

        /// <summary>
        /// Gets or sets the state response.
        /// </summary>
        /// <value>
        /// The state response.
        /// </value>
        public StatesResponse StateResponse
        {
            get
            {
                // Unlike CountriesResponse, there is no lazy default. It stays null until the
                // SelectedCountry setter or GetStatesAsync assigns one, and LoadCommonList reads
                // States from it for code 51.
                return _stateResponse;
            }
            set
            {
                SetProperty(ref _stateResponse, value);
            }
        }

        /// <summary>
        /// Gets or sets the graduation date.
        /// </summary>
        /// <value>
        /// The graduation date.
        /// </value>
        public string GraduationDate
        {
            get
            {
                return _graduationDate;
            }
            set
            {
                // Kept as text. SaveEducationInfo sends it unchanged, or an empty string when it
                // is null, and validation rejects the empty case.
                SetProperty(ref _graduationDate, value);
            }
        }

        /// <summary>
        /// Gets or sets the major.
        /// </summary>
        /// <value>
        /// The major.
        /// </value>
        public string Major
        {
            get
            {
                return _major;
            }
            set
            {
                // Bound entry text. It is sent as the major FieldValue and cleared by the "major"
                // parameter.
                SetProperty(ref _major, value);
            }
        }

        /// <summary>
        /// Gets or sets the common list view.
        /// </summary>
        /// <value>
        /// The common list view.
        /// </value>
        public ListView CommonListView
        {
            get
            {
                // A lazy empty list avoids null reads before any picker is opened. LoadCommonList
                // replaces the list with a new one through this setter each time a picker opens.
                return _commonListView ?? (_commonListView = new ListView());
            }
            set
            {
                SetProperty(ref _commonListView, value);
            }
        }

        /// <summary>
        /// Gets or sets the footer buttons content.
        /// </summary>
        /// <value>
        /// The footer buttons content.
        /// </value>
        public Grid FooterButtonsContent
        {
            get
            {
                // LoadFooterButton assigns a new grid, so the footer is rebuilt rather than added
                // to.
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }


        public SelectListItem SelectedHighestEducation
        {
            get
            {
                // The getter never returns null. After a clear, the next read creates a blank item
                // with no Text, so the empty-Text check in ValidateEducationHistory is what
                // catches a missing choice.
                return _selectedHighestEducation ?? (_selectedHighestEducation = new SelectListItem());
            }
            set
            {
                SetProperty(ref _selectedHighestEducation, value);

                // Keeps HighestEducation in step with the choice. For example, an item with Text
                // "Bachelor" sets HighestEducation to "Bachelor", and null sets it to an empty
                // string.
                if (value != null)
                    HighestEducation = value.Text;
                else
                    HighestEducation = string.Empty;
            }
        }


        public string HighestEducation
        {
            get
            {
                return _highestEducation;
            }
            set
            {
                // Set only through SelectedHighestEducation in this view model.
                SetProperty(ref _highestEducation, value);
            }
        }


        public List<SelectListItem> HeighestEducationList
        {
            get
            {
                // A lazy empty list means the picker never receives a null source for code 100.
                return heighestEducationList ?? (heighestEducationList = new List<SelectListItem>());
            }
            set
            {
                SetProperty(ref heighestEducationList, value);
            }
        }


        #endregion Education

        #endregion Properties


        #region Methods

        #region General Methods

        /// <summary>
        /// Sets the education data.
        /// </summary>
        private void SetEducationData()
        {
            // If any step throws, for example on a null field object in the record, the rest of
            // the method is skipped and the exception is only logged. Properties after that point
            // stay unset.
            try
            {
                // The template record from the response supplies captions and customization.
                // Without it, nothing is filled, even in edit mode.
                MemberEducation masterMemberEducation = null;
                if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo != null &&
                   backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.MemberEducation != null)
                    masterMemberEducation = backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.MemberEducation;

                // EducationHistory never returns null, so in practice only the template is tested
                // here.
                if (EducationHistory != null && masterMemberEducation != null)
                {
                    // The template's field object is taken first and its FieldValue is then
                    // replaced. In add mode the record and the template are the same object, so
                    // the value is written back onto itself unchanged.
                    SchoolWELNEVIK = masterMemberEducation.SchoolName;
                    SchoolWELNEVIK.FieldValue = EducationHistory.SchoolName.FieldValue;
                    SchoolName = EducationHistory.SchoolName.FieldValue;
                    CityWELNEVIK = masterMemberEducation.City;
                    CityWELNEVIK.FieldValue = EducationHistory.City.FieldValue;
                    City = EducationHistory.City.FieldValue;
                    // Country and state only reach the WELNEVIK properties here. The bound
                    // SelectedCountry and SelectedState are looked up by code further down, in
                    // edit mode only.
                    CountryWELNEVIK = masterMemberEducation.Country;
                    CountryWELNEVIK.FieldValue = EducationHistory.Country.FieldValue;
                    StateWELNEVIK = masterMemberEducation.State;
                    StateWELNEVIK.FieldValue = EducationHistory.State.FieldValue;
                    GraduationDateWELNEVIK = masterMemberEducation.GraduationDate;
                    GraduationDateWELNEVIK.FieldValue = EducationHistory.GraduationDate.FieldValue;
                    // The stored date text is used as is; no date parsing happens.
                    GraduationDate = EducationHistory.GraduationDate != null && EducationHistory.GraduationDate.FieldValue != null
                        ? EducationHistory.GraduationDate.FieldValue
                        : null;
                    DegreesWELNEVIK = masterMemberEducation.Degrees;
                    DegreesWELNEVIK.FieldValue = EducationHistory.Degrees.FieldValue;
                    // Degrees is treated as a yes/no text value. "YES" or the "True" that this page
                    // saves, in any letter case, turns the switch on; null, empty or any other
                    // text leaves it off.
                    DegreeEnabled = !string.IsNullOrEmpty(EducationHistory.Degrees.FieldValue) && (EducationHistory.Degrees.FieldValue.ToUpper() == "YES" || EducationHistory.Degrees.FieldValue.ToUpper() == "TRUE") ? true : false;
                    MajorWELNEVIK = masterMemberEducation.Major;
                    MajorWELNEVIK.FieldValue = EducationHistory.Major.FieldValue;
                    Major = EducationHistory.Major.FieldValue;

                    // In add mode the inputs are blanked so the form starts empty. Setting
                    // SelectedCountry to null also resets the state list and state through its
                    // setter.
                    if (!AllowEdit)
                    {
                        SchoolName = string.Empty;
                        City = string.Empty;
                        SelectedState = null;
                        SelectedCountry = null;
                        GraduationDate = string.Empty;
                        Major = string.Empty;
                        DegreeEnabled = false;
                        SelectedHighestEducation = null;
                    }
                    else
                    {
                        // The country is found by the record's trimmed code. For example, a stored
                        // value "XX " matches a country whose CountryCode is "XX". With no match,
                        // the null country clears the states; a different country replaces
                        // StateResponse with an empty one before states load.
                        SelectedCountry = backgroundInfoResponse.CountriesList.FirstOrDefault(country => country.CountryCode == EducationHistory?.Country?.FieldValue?.Trim());
                        // This call is not awaited. It runs up to its first await and then
                        // returns, and the state list and the record's state are set later in the
                        // service callback. If IsBusy is already true, it loads nothing.
                        GetStatesAsync();
                        if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo != null && backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.EducationNameList != null)
                        {
                            // The education item is matched on the text of EducationID. For
                            // example, EducationID 3 becomes "3" and matches the item whose Value
                            // is "3". With no match the choice is null and HighestEducation
                            // becomes empty.
                            SelectedHighestEducation = backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.EducationNameList.FirstOrDefault(education => education.Value == EducationHistory?.EducationID.ToString());

                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Saves the education information.
        /// </summary>
        private void SaveEducationInfo()
        {
            // Stays empty unless ValidateEducationHistory finds a missing field.
            string errorMessage = string.Empty;
            // The request is built from the bound properties, not from EducationHistory. The
            // action name is "ADD" in both modes, and PkID and MemEducationID carry
            // EducationHistory.MemEducationID. Country and state go as codes and degree as "True"
            // or "False". EducationID converts the item's Value with Convert.ToInt32, which throws
            // on non-numeric text; SaveCommand logs that.
            EducationHistoryActionsRequest educationActionRequest = new EducationHistoryActionsRequest
            {
                EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                ActionName = "ADD",
                EnrollmentClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser,
                PkID = EducationHistory.MemEducationID,
                EducationHistoryInfo = new EducationHistoryInfo
                {
                    MemberEducation = new MemberEducation
                    {
                        SchoolName = new CustomizedField { FieldValue = SchoolName },
                        City = new CustomizedField { FieldValue = City },
                        Major = new CustomizedField { FieldValue = Major },
                        GraduationDate = new CustomizedField { FieldValue = GraduationDate != null ? GraduationDate.ToString() : string.Empty },
                        State = new CustomizedField { FieldValue = SelectedState != null ? SelectedState.StateCode : string.Empty },
                        Country = new CustomizedField { FieldValue = SelectedCountry != null ? SelectedCountry.CountryCode : string.Empty },
                        Degrees = new CustomizedField { FieldValue = DegreeEnabled.ToString() },
                        MemEducationID = EducationHistory.MemEducationID,
                        EducationName = SelectedHighestEducation != null ? SelectedHighestEducation.Text : string.Empty,
                        EducationID = SelectedHighestEducation != null ? Convert.ToInt32(SelectedHighestEducation.Value) : 0
                    }
                }
            };
            // Validation comes before the busy check, so missing-field messages appear even while
            // another call is running.
            if (ValidateEducationHistory(educationActionRequest.EducationHistoryInfo.MemberEducation, ref errorMessage))
            {
                // While another service call holds IsBusy, the save is dropped without any
                // message.
                if (IsBusy)
                    return;

                this.IsBusy = true;

                // The service name is the request type's name, "EducationHistoryActionsRequest".
                // The callback below handles the response.
                ServiceCaller.CallHostService<EducationHistoryActionsRequest, EducationHistoryActionsResponse>(educationActionRequest, nameof(EducationHistoryActionsRequest), (response) =>
                {
                    try
                    {
                        // On success the order is: show the message, give the parent the new
                        // history, leave this page, then have the parent rebuild its education
                        // section and store the completion flag. If the last step throws, it is
                        // logged after navigation has already happened.
                        if (response.ResultSuccess)
                        {
                            DialogService.ShowMessage(response, "Alert");
                            backgroundInfoPageVM.EducationHistoryInfo = response.EducationHistoryDetails;
                            AppNavigationService.GoBack();
                            backgroundInfoPageVM.LoadEducationContent();
                            backgroundInfoPageVM.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
                        }
                        else
                        {
                            // On failure the response's message is shown and the page stays open
                            // with the entered values.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // IsBusy is cleared even when handling the response throws, so later
                        // saves, deletes and state loads are not blocked.
                        this.IsBusy = false;
                    }
                });
            }
            else
            {
                // Shows every missing-field message together in one dialog.
                DialogService.InfoDailog(errorMessage, "Alert");
            }
        }

        /// <summary>
        /// Deletes the education information.
        /// </summary>
        private void DeleteEducationInfo()
        {
            // Unlike save, the delete request carries only the enrollment id, action, record id
            // and user. There is no client id and no record body.
            EducationHistoryActionsRequest records = new EducationHistoryActionsRequest
            {
                EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                ActionName = "DELETE",
                PkID = EducationHistory.MemEducationID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // The request is built before the question is asked, but it is sent only when the
            // dialog callback gets true. Cancelling does nothing.
            DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("DELETE_RECORD_CONFIRMATION"), CultureUtility.GetResxNameByValue("Alert"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_OK"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_CANCEL"), (re) =>
           {
               if (re)
               {

                   // The busy check comes after confirmation. A delete confirmed during another
                   // call is dropped silently.
                   if (IsBusy)
                       return;

                   this.IsBusy = true;

                   ServiceCaller.CallHostService<EducationHistoryActionsRequest, EducationHistoryActionsResponse>(records, nameof(EducationHistoryActionsRequest), (response) =>
                   {
                       try
                       {
                           // Success handling matches SaveEducationInfo: message, parent update,
                           // back navigation, parent reload, then the completion flag.
                           if (response.ResultSuccess)
                           {
                               DialogService.ShowMessage(response, "Alert");
                               backgroundInfoPageVM.EducationHistoryInfo = response.EducationHistoryDetails;
                               AppNavigationService.GoBack();
                               backgroundInfoPageVM.LoadEducationContent();
                               backgroundInfoPageVM.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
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
                           this.IsBusy = false;
                       }
                   });
               }

           });
        }

        /// <summary>
        /// Handles the clear command.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // The parameter must match a case label exactly, including case. Unknown names
                // change nothing, and there are no cases for graduation date or degree. "country"
                // also empties the state list and state through the SelectedCountry setter. The
                // education choice is cleared only by the spelling "higesteducation".
                switch (fieldName)
                {
                    case "schoolname":
                        SchoolName = string.Empty;
                        break;
                    case "city":
                        City = string.Empty;
                        break;
                    case "country":
                        SelectedCountry = null;
                        break;
                    case "state":
                        SelectedState = null;
                        break;
                    case "major":
                        Major = string.Empty;
                        break;
                    case "higesteducation":
                        SelectedHighestEducation = null;
                        break;
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Validates the education history.
        /// </summary>
        /// <param name="memEducation">The mem education.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private bool ValidateEducationHistory(MemberEducation memEducation, ref string errorMessage)
        {
            // Every rule is checked so that all missing fields are reported together; result only
            // ever goes from true to false.
            bool result = true;
            StringBuilder sb = new StringBuilder();

            // The null test never matches through the getter, which always returns an item, so an
            // unset choice is caught by its empty Text.
            if (SelectedHighestEducation == null || (SelectedHighestEducation != null && string.IsNullOrEmpty(SelectedHighestEducation.Text)))
            {
                // "##" in the FIELD_REQ text is replaced by the caption. AppendLine plus the extra
                // NewLine leaves a blank line after each message, so two missing fields produce
                // two messages separated by an empty line.
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", CultureUtility.GetResxNameByValue("Highest_Level_Education_Caption")) + System.Environment.NewLine);
                result = false;
            }

            // Each field check applies only when the field object exists. SaveEducationInfo always
            // creates them, so an empty value always fails. Captions come from EducationHistory,
            // because the request's field objects carry only FieldValue.
            if (memEducation.SchoolName != null && string.IsNullOrEmpty(memEducation.SchoolName.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EducationHistory.SchoolName.Caption) + System.Environment.NewLine);
                result = false;
            }

            if (memEducation.City != null && string.IsNullOrEmpty(memEducation.City.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EducationHistory.City.Caption) + System.Environment.NewLine);
                result = false;
            }

            // Country holds the selected code, which is empty when no country is picked.
            if (memEducation.Country != null && string.IsNullOrEmpty(memEducation.Country.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EducationHistory.Country.Caption) + System.Environment.NewLine);
                result = false;
            }

            // State is required whenever its field object exists, so a country with no states
            // can't pass validation.
            if (memEducation.State != null && string.IsNullOrEmpty(memEducation.State.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EducationHistory.State.Caption) + System.Environment.NewLine);
                result = false;
            }

            if (memEducation.Major != null && string.IsNullOrEmpty(memEducation.Major.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EducationHistory.Major.Caption) + System.Environment.NewLine);
                result = false;
            }

            // A null GraduationDate was sent as an empty string and fails here.
            if (memEducation.GraduationDate != null && string.IsNullOrEmpty(memEducation.GraduationDate.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EducationHistory.GraduationDate.Caption) + System.Environment.NewLine);
                result = false;
            }

            // When everything passes, errorMessage keeps the value the caller passed in.
            if (sb.Length > 0)
            {
                errorMessage = sb.ToString();
            }

            return result;
        }

        /// <summary>
        /// Gets the country.
        /// </summary>
        private void GetCountry()
        {
            try
            {
                // Countries come from the already loaded background response; no service call is
                // made. The list is written into the lazily created CountriesResponse.
                CountriesResponse.Countries = backgroundInfoResponse.CountriesList;
                // Opens the picker using commonSelection, which CommonSelectionCommand set to 50
                // beforehand.
                LoadCommonList();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        private async Task GetStatesAsync()
        {
            try
            {
                // With no country or no country code, nothing is loaded and StateResponse keeps
                // its current value.
                if (SelectedCountry != null && SelectedCountry.CountryCode != null)
                {
                    // If another call holds IsBusy, it returns without loading. SelectStateAsync
                    // then opens the picker with whatever state list is current.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    StatesRequest stateRequestObject = new StatesRequest()
                    {
                        CountryID = SelectedCountry.CountryCode,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    // The state service is named by the literal "GetStatesRequest", and the
                    // country code is sent as CountryID.
                    await ServiceCaller.CallHostService<StatesRequest, StatesResponse>(stateRequestObject, "GetStatesRequest", (StatesResponse stateResponseObject) =>
                    {
                        try
                        {
                            // The response replaces the whole state list; an earlier list is not
                            // merged.
                            StateResponse = stateResponseObject;
                            if (StateResponse != null)
                            {
                                // A state is preselected only when the record stores a code,
                                // matched after trimming; no match sets SelectedState to null.
                                // This runs on every load, so opening the state picker resets the
                                // state to the stored one when a code is stored.
                                if (!string.IsNullOrEmpty(EducationHistory?.State?.FieldValue))
                                {
                                    this.SelectedState = this.StateResponse.States.FirstOrDefault(state => state.StateCode == EducationHistory?.State?.FieldValue.Trim());
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception);
                        }
                        finally
                        {
                            // IsBusy is always released here, including when the response handling
                            // throws.
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Selects the state asynchronous.
        /// </summary>
        private async Task SelectStateAsync()
        {
            try
            {
                // States are fetched again from the service each time the state picker opens,
                // before the list is built from StateResponse.States.
                await GetStatesAsync();
                LoadCommonList();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <returns></returns>
        private StackLayout GeTemplate()
        {
            // Builds one picker row: a styled label followed by a divider. The DataTemplate in
            // LoadCommonList calls this for each cell, so commonSelection is read when cells are
            // created, not when the template is defined.
            StackLayout mainStackLayout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"], AutomationId = "BackgroundInfoEducationTitileStackLayout" };

            var nameLabel = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "BackgroundInfoEducationTitileLabel" };

            // The binding path follows the list shown: 50 binds CountryName, 51 binds StateName
            // and 100 binds Text. Any other code leaves the label unbound.
            switch (commonSelection)
            {
                case 50:
                    nameLabel.SetBinding(Label.TextProperty, "CountryName");
                    break;
                case 51:
                    nameLabel.SetBinding(Label.TextProperty, "StateName");
                    break;
                case 100:
                    nameLabel.SetBinding(Label.TextProperty, "Text");
                    break;
                default:
                    break;
            }
            mainStackLayout.Children.Add(nameLabel);

            BoxView box = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "BackgroundInfoEducationTitileBoxView" };
            mainStackLayout.Children.Add(box);

            return mainStackLayout;
        }

        /// <summary>
        /// Loads the common list.
        /// </summary>
        private void LoadCommonList()
        {
            // Each call builds a fresh template and list, so list state from an earlier picker is
            // not reused.
            DataTemplate templateEducation = new DataTemplate(() => new ViewCell { View = GeTemplate() });

            // A new ListView replaces the old one through the CommonListView setter. Single
            // selection plus the SelectedItem binding below is what writes the user's choice back.
            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = templateEducation,
                AutomationId = "BackgroundInfoEducationCommonList",
            };

            // ItemTapped is routed to SelectedItemCommand, which only navigates back. The value
            // itself arrives through the SelectedItem binding.
            CommonListView.Behaviors.Add(new EventToCommandBehavior()
            {
                Command = SelectedItemCommand,
                EventName = nameof(ListView.ItemTapped)
            });

            // Each code sets the page title, the item source and the property path the selection
            // binds to. For any other code the list has no source or binding, yet navigation still
            // happens.
            switch (commonSelection)
            {
                case 50:
                    TitleName = CultureUtility.GetResxNameByValue("Country");
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedCountry");
                    break;
                case 51:
                    TitleName = CultureUtility.GetResxNameByValue("State");
                    CommonListView.ItemsSource = StateResponse.States;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedState");
                    break;
                case 100:
                    TitleName = CultureUtility.GetResxNameByValue("Highest_Level_Education_Caption");
                    CommonListView.ItemsSource = HeighestEducationList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedHighestEducation");
                    break;
                default:
                    break;
            }

            // Navigation is posted to the main thread, since this can be reached after an awaited
            // service call in SelectStateAsync. This view model is passed to the navigation call
            // together with the selection page.
            Device.BeginInvokeOnMainThread(() => AppNavigationService.NavigateTo<AddEditEducationHistoryPageViewModel>(new DynamicSelectionPage(), this, false));
        }

        /// <summary>
        /// Loads the footer button.
        /// </summary>
        private void LoadFooterButton()
        {
            // Any earlier footer is dropped, because a new grid is assigned rather than reused.
            IsFooterButtonsVisible = true;
            FooterButtonsContent = new Grid
            {
                ColumnSpacing = 16,
                BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"]
            };

            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Edit mode puts Cancel, Delete and Save at 0.25, 0.25 and 0.5 star. For example, a
            // 400-unit row minus two 16-unit gaps leaves 368, split 92, 92 and 184.
            if (AllowEdit)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                SetCancelButton(0);
                SetDeleteButton(1);
                SetSaveButton(2);

            }
            else if (AllowAdd)
            {
                // Add mode splits the row equally between Cancel and Save.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                SetCancelButton(0);
                SetSaveButton(1);
            }
            else
            {
                // Reached only when neither mode flag is true; a single full-width Cancel is
                // shown.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                SetCancelButton(0);
            }
        }

        /// <summary>
        /// Sets the cancel button.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetCancelButton(int col)
        {
            Button cancelButton = new Button { Style = (Style)Application.Current.Resources["formPage_button"], AutomationId = "EducationHistoryDetailCancelButton" };
            // This button gets its own command that only navigates back; it does not use
            // CancelCommand.
            cancelButton.Command = new Command(() =>
            {
                AppNavigationService.GoBack();
            });
            cancelButton.Text = CultureUtility.GetResxNameByValue("Cancel");
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        /// <summary>
        /// Sets the delete button.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetDeleteButton(int col)
        {
            Button deleteButton = new Button { Style = (Style)Application.Current.Resources["formPage_buttonGray"] };
            deleteButton.Text = CultureUtility.GetResxNameByValue("Btn_delete");
            // Uses DeleteCommand, so a tap goes through the confirmation dialog before any request
            // is sent.
            deleteButton.Command = this.DeleteCommand;
            deleteButton.AutomationId = "EducationHistoryDetailDeleteButton";
            Grid.SetColumn(deleteButton, col);
            FooterButtonsContent.Children.Add(deleteButton);
        }

        /// <summary>
        /// Sets the save button.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetSaveButton(int col)
        {
            Button saveButton = new Button { Style = (Style)Application.Current.Resources["formPage_buttonPrimary"] };
            saveButton.Text = CultureUtility.GetResxNameByValue("Btn_Save");
            // Uses SaveCommand, which validates and then calls the service.
            saveButton.Command = this.SaveCommand;
            saveButton.AutomationId = "EducationHistoryDetailSaveButton";
            Grid.SetColumn(saveButton, col);
            FooterButtonsContent.Children.Add(saveButton);
        }

        /// <summary>
        /// Gets the highest education.
        /// </summary>
        private void GetHighestEducation()
        {
            try
            {
                // Without an education list in the response, the picker is not opened at all.
                if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo != null && backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.EducationNameList != null)
                {
                    HeighestEducationList = backgroundInfoResponse.BackgroundInfo.EducationHistoryInfo.EducationNameList;
                    LoadCommonList();
                }

            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }
        #endregion General Methods

        #endregion Methods


        #region ICommand

        /// <summary>
        /// The Clear Command
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                // Command<string> hands the command parameter to HandleClearCommand as the field
                // name.
                return this._clearCommand ?? (this._clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }
        /// <summary>
        /// The Cancel Command
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Unlike the footer's Cancel button, this command logs any navigation exception.
                return this._cancelCommand ?? (this._cancelCommand = new Command(() =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                }));
            }
            set
            {
                _cancelCommand = value;
            }
        }

        /// <summary>
        /// The Save Command
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // Catches exceptions thrown before the service call, such as building the request
                // or validating it. Exceptions inside the response callback are caught there.
                return this._saveCommand ?? (this._saveCommand = new Command(() =>
                {
                    try
                    {
                        SaveEducationInfo();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                }));
            }
            set
            {
                _saveCommand = value;
            }
        }

        /// <summary>
        /// The Delete Command
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                // Any exception while building the request or showing the confirmation dialog is
                // logged here.
                return this._deleteCommand ?? (this._deleteCommand = new Command(() =>
                {
                    try
                    {
                        DeleteEducationInfo();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                }));
            }
            set
            {
                _deleteCommand = value;
            }
        }


        /// <summary>
        /// The Element Selection Command
        /// </summary>
        public ICommand CommonSelectionCommand
        {
            get
            {
                // The parameter must convert to int. The code is stored in commonSelection before
                // dispatch because GeTemplate and LoadCommonList read it later. The async lambda
                // catches exceptions from the awaited state load itself.
                return this._commonSelectionCommand ?? (this._commonSelectionCommand = new Command<int>(async (obj) =>
                {
                    try
                    {
                        commonSelection = obj;
                        switch (commonSelection)
                        {
                            case 50:
                                GetCountry();
                                break;
                            case 51:
                                await SelectStateAsync();
                                break;
                            case 100:
                                GetHighestEducation();
                                break;
                            default:
                                break;
                        }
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

        /// <summary>
        /// The Selected Item Command
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                // A tap only navigates back, because the choice is already written through the
                // SelectedItem binding. commonSelection is reset to 0 in finally, even if
                // navigation throws. The can-execute test returns false while IsBusy is true.
                return this._selectedItemCommand ?? (this._selectedItemCommand = new Command<object>((obj) =>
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
                        commonSelection = 0;
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        #endregion ICommand

    }
}
