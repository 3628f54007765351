using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// View model for the contact-info enrollment step. It holds the editable name, phone and
    /// address values, builds the form grid in code, and opens a shared selection list for
    /// countries, states, phone types and calling codes.
    /// </summary>
    public class ContactInfoPageViewModel : BaseDetailViewModel
    {
        #region Defaults
        /// <summary>
        /// Selects which list the shared picker shows. The codes are 50 country, 51 state, 52 phone
        /// type, 53 alt phone type, 54 preferred country, 55 preferred state, 56 calling code and
        /// 57 alt calling code. 0 means no picker is open, and SelectedItemCommand resets it to 0
        /// after a pick.
        /// </summary>
        private int commonSelection = 0;

        /// <summary>
        /// Backing field for the list that the selection page shows. LoadCommonList replaces it
        /// with a new, fully configured ListView each time a picker opens, so it never holds the
        /// list from an earlier picker once a new one is opened.
        /// </summary>
        private ListView _commonListView;

        /// <summary>
        /// The getter creates an empty ListView on first read, so anything bound to this property
        /// gets a control even before any picker has been opened. Setting it raises a change
        /// notification through SetProperty, which is how the selection page sees the new list that
        /// LoadCommonList assigns.
        /// </summary>
        public ListView CommonListView
        {
            get { return _commonListView ??= new ListView(); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>
        /// Holds the typed search text. The filtering work happens in the setter below, not in the
        /// getter, so reading this property never changes the list.
        /// </summary>
        private string _searchText;

        /// <summary>
        /// Filters the calling-code list by a case-insensitive substring of Value. An empty or null
        /// search restores the full list.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The text is stored and change-notified before any filtering, so the search box
                // keeps what was typed even if the filter below throws.
                SetProperty(ref _searchText, value);
                try
                {
                    // Filtering needs a non-empty search and a non-empty source list. Otherwise
                    // the else branch shows every code again. Example: with item values such as
                    // "+1 Canada" and "+44 United Kingdom", a search of "KING" lowercases both
                    // sides and keeps only the second item.
                    if (CountriesCallingCodesList != null && !string.IsNullOrEmpty(value) && CountriesCallingCodesList.Any())
                    {
                        // Each keystroke assigns a new collection, which raises a change for
                        // CallingCodesList. The calling-code pickers bind their ItemsSource to
                        // that property, so they redraw with the filtered rows. An item whose
                        // Value is null makes ToLower throw, and the catch below handles that.
                        CallingCodesList = CountriesCallingCodesList.Where(x => x.Value.ToLower().Contains(value.ToLower())).ToObservableCollection();
                    }
                    else
                    {
                        // An empty or null search, or an empty source list, rebuilds the shown
                        // list from every calling code. Nothing resets SearchText when a code is
                        // picked, so the next calling-code picker opens with the same filter still
                        // applied.
                        CallingCodesList = CountriesCallingCodesList.ToObservableCollection();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so CallingCodesList keeps whatever it held before
                    // this keystroke while SearchText already holds the new text.
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Starts true, and the constructor turns it off for any enrollment status other than not
        /// started or in progress. SaveContactInfo checks it on every save. The grid reads it only
        /// once, when it sets the switch container's IsEnabled, so changing it later neither
        /// enables nor disables that switch.
        /// </summary>
        public bool EnableEditMode { get => _enableEditMode; set => SetProperty(ref _enableEditMode, value); }
        private bool _enableEditMode = true;

        #region Contact Info
        /// <summary>
        /// The name, phone and address properties below are bound two-way in LoadContactInfoGrid
        /// through their property names written as strings, and SaveContactInfo reads them back.
        /// Renaming one means updating its binding path, and its clear key in HandleClearCommand if
        /// it has one, or the entry silently stops updating it.
        /// </summary>
        private string _firstName;
        public string FirstName
        { get { return _firstName; } set { SetProperty(ref _firstName, value); } }
        /// <summary>
        /// Loaded from the stored preferred name and sent back unchanged on save, including null or
        /// an empty string.
        /// </summary>
        private string _preferredName;
        public string PreferredName
        { get { return _preferredName; } set { SetProperty(ref _preferredName, value); } }
        /// <summary>
        /// Middle name. It is shown without a required marker, and an empty value is sent as it is.
        /// </summary>
        private string _midName;
        public string MidName
        { get { return _midName; } set { SetProperty(ref _midName, value); } }
        /// <summary>
        /// Last name. It is marked required on screen with the red asterisk, but nothing in this
        /// class rejects an empty value.
        /// </summary>
        private string _lastName;
        public string LastName
        { get { return _lastName; } set { SetProperty(ref _lastName, value); } }
        /// <summary>
        /// Previous name. It is shown only when the response marks the field visible, but it is
        /// always loaded and sent.
        /// </summary>
        private string _previousName;
        public string PreviousName
        { get { return _previousName; } set { SetProperty(ref _previousName, value); } }

        /// <summary>
        /// Holds the number as plain text once DecryptPhoneInfo has run. CheckValidation strips
        /// formatting characters only for its length check, so SaveContactInfo encrypts and sends
        /// the value exactly as typed, formatting included.
        /// </summary>
        private string _phone;
        public string Phone
        { get { return _phone; } set { SetProperty(ref _phone, value); } }

        /// <summary>
        /// Same rules as Phone, but checked against the lengths allowed for SelectedAltCallingCode
        /// instead of SelectedCallingCode.
        /// </summary>
        private string _altPhone;
        public string AltPhone
        { get { return _altPhone; } set { SetProperty(ref _altPhone, value); } }

        /// <summary>
        /// Address values are sent as plain text. Address1, Address2, Zip and City are sent as they
        /// are, even when empty, while State, StateRecID and County turn an empty string into null
        /// in the save request.
        /// </summary>
        private string _address2;
        public string Address2
        { get { return _address2; } set { SetProperty(ref _address2, value); } }
        /// <summary>
        /// First address line, bound two-way and marked required on screen. When same-as-primary is
        /// on at load, PrefAddress1 is copied from the stored value of this field.
        /// </summary>
        private string _address1;
        public string Address1
        { get { return _address1; } set { SetProperty(ref _address1, value); } }
        /// <summary>
        /// Postal code, sent as typed. Nothing in this class checks its format.
        /// </summary>
        private string _zip;
        public string Zip
        { get { return _zip; } set { SetProperty(ref _zip, value); } }
        /// <summary>
        /// City. Its row appears whenever the field exists in the response, whatever that field's
        /// IsVisible says.
        /// </summary>
        private string _city;
        public string City
        { get { return _city; } set { SetProperty(ref _city, value); } }
        /// <summary>
        /// Record id of the chosen state, copied from SelectedState.StateID. SelectedState resets
        /// it to empty, and StateName resets it to null, when the state is cleared. The save sends
        /// null whenever it is empty.
        /// </summary>
        private string _stateRecId;
        public string StateRecId
        { get { return _stateRecId; } set { SetProperty(ref _stateRecId, value); } }
        /// <summary>
        /// Shown and edited only when AddressInfo.IsCountyVisible is true, but it is always loaded
        /// and always sent, as null when empty.
        /// </summary>
        private string _county;
        public string County
        { get { return _county; } set { SetProperty(ref _county, value); } }
        #endregion Contact Info

        /// <summary>
        /// The whole form. Within this class only the constructor builds it, through
        /// LoadContactInfoGrid, which assigns a new Grid once and then adds every row and child to
        /// it.
        /// </summary>
        private Grid _contactInfoGrid;
        public Grid ContactInfoGrid { get { return _contactInfoGrid; } set { SetProperty(ref _contactInfoGrid, value); } }

        /// <summary>
        /// Holds the response passed to the constructor, whose phone fields DecryptPhoneInfo
        /// overwrites with plain text. The getter replaces a null value with a new empty response
        /// on first read, so reading this property never returns null. Whether the nested parts
        /// exist depends on the response.
        /// </summary>
        private ContactInfoResponse _contactInfoDetails;
        public ContactInfoResponse ContactInfoDetails { get { return _contactInfoDetails ??= new ContactInfoResponse(); } set { SetProperty(ref _contactInfoDetails, value); } }

        /// <summary>
        /// Phone type choices. Each item's Name is the type id as text and its Value is the caption
        /// that is shown. SetContactInfoDetails first sets this to an empty list, so its
        /// FirstOrDefault lookups never run on null.
        /// </summary>
        private List<DropDownItem> _phoneTypeList;
        public List<DropDownItem> PhoneNumberList { get => _phoneTypeList; set { SetProperty(ref _phoneTypeList, value); } }

        /// <summary>
        /// Alternate phone type choices. They stay empty unless the response carries a phone type
        /// dropdown.
        /// </summary>
        private List<DropDownItem> _altPhoneTypeList;
        public List<DropDownItem> AltPhoneNumberList { get => _altPhoneTypeList; set { SetProperty(ref _altPhoneTypeList, value); } }

        /// <summary>
        /// Every calling code from the response, kept unfiltered as the source for the search. The
        /// getter creates an empty list on first read, so this property never returns null.
        /// </summary>
        private List<DropDownItem> _countriesCallingCodesList;
        public List<DropDownItem> CountriesCallingCodesList
        {
            get => _countriesCallingCodesList ??= new List<DropDownItem>();
            set { SetProperty(ref _countriesCallingCodesList, value); }
        }

        /// <summary>
        /// The calling codes currently offered, either all of them or the subset that matches
        /// SearchText. The getter also never returns null, so the calling-code list always has a
        /// source to bind to.
        /// </summary>
        private ObservableCollection<DropDownItem> _callingCodesList;
        public ObservableCollection<DropDownItem> CallingCodesList
        {
            get => _callingCodesList ??= new ObservableCollection<DropDownItem>();
            set { SetProperty(ref _callingCodesList, value); }
        }

        /// <summary>
        /// Backing field. Its setter also derives the type id and the caption from the chosen item.
        /// </summary>
        private DropDownItem _selectedPhoneType;
        public DropDownItem SelectedPhoneType
        {
            get => _selectedPhoneType;
            set
            {
                // The selection is stored first, and the id and caption are then derived from it.
                SetProperty(ref _selectedPhoneType, value);
                if (value != null)
                {
                    // Name holds the phone type id as text. Convert.ToInt32 throws on non-numeric
                    // text. A null selection leaves the id and caption unchanged.
                    PhoneNumberTypeID = Convert.ToInt32(value.Name);
                    // Assigning the caption runs its setter, which sets PhoneNumberTypeID back to
                    // 0 when the caption is empty or is the placeholder. Example: an item with
                    // Name "3" and an empty Value first sets the id to 3, and this line then
                    // resets it to 0.
                    PhoneNumberCaption = value.Value;
                }
            }
        }

        private DropDownItem _selectedAltPhoneType;
        public DropDownItem SelectedAltPhoneType
        {
            get => _selectedAltPhoneType;
            set
            {
                // Same order as the main phone type: the item is stored first, then the id and the
                // caption are derived from it.
                SetProperty(ref _selectedAltPhoneType, value);
                if (value != null)
                {
                    // Convert.ToInt32 returns 0 for a null Name and throws on non-numeric text.
                    // Nothing in this setter catches that exception.
                    AlternatePhoneNumberTypeID = Convert.ToInt32(value.Name);
                    // The caption setter may set the id back to 0 here, just as for the main phone
                    // type.
                    AlternatePhoneNumberCaption = value.Value;
                }
            }
        }

        /// <summary>
        /// Type id of the main phone, where 0 stands for no type. SaveContactInfo converts it to
        /// text and encrypts it, so a missing type is saved as an encrypted "0".
        /// </summary>
        private int _phoneNumberTypeID;
        public int PhoneNumberTypeID { get => _phoneNumberTypeID; set { SetProperty(ref _phoneNumberTypeID, value); } }

        /// <summary>
        /// Type id of the alternate phone. 0 has the same meaning, and it is handled the same way
        /// on save.
        /// </summary>
        private int _alternatePhoneNumberTypeID;
        public int AlternatePhoneNumberTypeID { get => _alternatePhoneNumberTypeID; set { SetProperty(ref _alternatePhoneNumberTypeID, value); } }

        /// <summary>
        /// Text shown in the alternate phone type entry, which binds to it two-way. Clearing that
        /// entry writes an empty string here, which resets the id through the check below.
        /// </summary>
        private string _alternatePhoneNumberCaption;
        public string AlternatePhoneNumberCaption { get => _alternatePhoneNumberCaption;
            set
            {
                SetProperty(ref _alternatePhoneNumberCaption, value);
                // An empty caption or the "Select..." placeholder means no type is chosen, so the
                // id becomes 0.
                if (string.IsNullOrEmpty(value) || (value == CultureUtility.GetResxNameByValue("SelectWithDots", false)))
                {
                    AlternatePhoneNumberTypeID = 0;
                }
            }
        }

        /// <summary>
        /// Text shown in the main phone type entry, bound two-way. Both the selection setter and
        /// the clear command write to it.
        /// </summary>
        private string _phoneNumberCaption;
        public string PhoneNumberCaption
        {
            get => _phoneNumberCaption;
            set
            {
                SetProperty(ref _phoneNumberCaption, value);
                if (string.IsNullOrEmpty(value) || (value == CultureUtility.GetResxNameByValue("SelectWithDots", false)))
                {
                    PhoneNumberTypeID = 0;
                }
            }
        }

        /// <summary>
        /// Backing field for the main-address country that is currently chosen.
        /// </summary>
        private Country _selectedCountry;

        public Country SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                // Stored before the comparison below, so CountryCode still holds the previous
                // country's code at that point. A null value only stores null, and CountryName and
                // CountryCode keep their earlier values.
                SetProperty(ref _selectedCountry, value);
                if (value != null)
                {
                    // Choosing another country also clears the state chosen for the previous one.
                    if (!string.IsNullOrEmpty(CountryCode) && CountryCode != value.CountryCode)
                    {
                        // Clearing the selection first empties StateCode and StateRecId, and the
                        // empty StateName then runs its own setter, which leaves StateRecId null.
                        // Example: if CountryCode is "US" and a country with code "CA" is picked,
                        // the state is cleared, while picking "US" again keeps it. During the
                        // first load CountryCode is still empty, so the stored state survives.
                        SelectedState = null;
                        StateName = string.Empty;
                    }
                    // The name is set before the code. With a normal name and code neither setter
                    // cascades, because both cascade only on an empty value, or for the name also
                    // on the placeholder.
                    CountryName = value.CountryName;
                    CountryCode = value.CountryCode;
                }
            }
        }

        /// <summary>
        /// Text shown in the country entry, bound two-way. Until the countries callback resolves a
        /// country, it holds the stored country code instead of a name.
        /// </summary>
        private string _countryName;

        public string CountryName
        {
            get { return _countryName; }
            set
            {
                SetProperty(ref _countryName, value);
                // Clearing the country or choosing the placeholder clears the code, the selection,
                // the state and the cached state list. The state must be reselected after a new
                // country is chosen.
                if (string.IsNullOrEmpty(value) || (value == CultureUtility.GetResxNameByValue("SelectWithDots", false)))
                {
                    // Setting the selection to null here only stores null, because the
                    // SelectedCountry setter does nothing more for a null value.
                    SelectedCountry = null;
                    // An empty code runs CountryCode's own cascade, so the selection, state and
                    // state-list clears are repeated there.
                    CountryCode = string.Empty;
                    // This empties StateCode and StateRecId, but StateName is not touched, so the
                    // state text stays on screen until it is cleared or replaced.
                    SelectedState = null;
                    // Clear empties the cached list object itself, so the next tap on the main
                    // state entry finds a count of 0 in SelectState and fetches a fresh list.
                    StateResponse?.States.Clear();
                }
            }
        }
        /// <summary>
        /// Code of the chosen main-address country. SaveContactInfo sends "-1" when it is null or
        /// empty.
        /// </summary>
        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set
            {
                SetProperty(ref _countryCode, value);
                // An empty code also drops the selected country and state, which keeps the code
                // and the selections consistent.
                if (string.IsNullOrEmpty(_countryCode))
                {
                    SelectedCountry = null;
                    SelectedState = null;
                    StateResponse?.States.Clear();
                }
            }
        }

        /// <summary>
        /// Backing field for the chosen main-address state. Either the state picker or the lookup
        /// in GetCountryState sets it.
        /// </summary>
        private State _selectedState;
        public State SelectedState
        {
            get { return _selectedState; }
            set
            {
                SetProperty(ref _selectedState, value);
                // The code and record id are reset before copying, so a null state leaves them
                // empty instead of keeping the previous values. StateName itself is not cleared
                // here.
                StateCode = string.Empty;
                StateRecId = string.Empty;
                if (value != null)
                {
                    // StateName is assigned before the code and the record id. If the name were
                    // empty, its setter would clear them, but the next two lines write them again,
                    // so they always end up holding the state's own values.
                    StateName = value.StateName;
                    StateCode = value.StateCode;
                    StateRecId = value.StateID;
                }
            }
        }

        /// <summary>
        /// Text shown in the state entry, bound two-way. It is loaded from the stored State value,
        /// replaced by the picked state's name, and sent as State on save.
        /// </summary>
        private string _stateName;
        /// <summary>
        /// An empty name or the placeholder clears StateCode and sets StateRecId to null.
        /// </summary>
        public string StateName { get { return _stateName; } set { SetProperty(ref _stateName, value); if (string.IsNullOrEmpty(value) || (value == CultureUtility.GetResxNameByValue("SelectWithDots", false))) { StateCode = string.Empty; StateRecId = null; } } }

        /// <summary>
        /// Code of the chosen main state. The save request does not include it: it sends StateName
        /// and StateRecId.
        /// </summary>
        private string _stateCode;
        public string StateCode { get { return _stateCode; } set { SetProperty(ref _stateCode, value); } }

        /// <summary>
        /// Country list shared by the main and preferred country pickers. GetCountryState fills it
        /// during construction, and GetCountry fetches it again only while it is still null or
        /// empty.
        /// </summary>
        private CountriesResponse _countriesResponse;

        public CountriesResponse CountriesResponse
        {
            get { return _countriesResponse; }
            set { SetProperty(ref _countriesResponse, value); }
        }

        /// <summary>
        /// States for the country held in _statesCountryCode. SelectState reuses this list for the
        /// main-address picker while that same country stays selected.
        /// </summary>
        private StatesResponse _stateResponse;

        public StatesResponse StateResponse
        {
            get { return _stateResponse; }
            set { SetProperty(ref _stateResponse, value); }
        }

        /// <summary>
        /// States for the preferred country. It is replaced on every tap on the preferred state
        /// entry, and LoadCommonList reads it for code 55.
        /// </summary>
        private StatesResponse _prefStateResponse;

        /// <summary>
        /// Country code that the cached StateResponse belongs to. Example: states fetched for "US"
        /// stay cached, but once SelectedCountry becomes "CA" the two codes differ and SelectState
        /// fetches again.
        /// </summary>
        private string _statesCountryCode;

        /// <summary>
        /// Chosen preferred-mailing country. Its setter has no cascade, so changing it leaves
        /// SelectedPrefState as it was. SaveContactInfo sends its CountryCode, or "-1" when it is
        /// null.
        /// </summary>
        private Country _selectedPrefCountry;
        public Country SelectedPrefCountry
        {
            get { return _selectedPrefCountry; }
            set { SetProperty(ref _selectedPrefCountry, value); }
        }

        /// <summary>
        /// Chosen preferred-mailing state. SaveContactInfo sends its StateCode as PreferredState,
        /// and it sends PrefStateRecId as PreferredStateRecID.
        /// </summary>
        private State _selectedPrefState;
        public State SelectedPrefState
        {
            get { return _selectedPrefState; }
            set
            {
                SetProperty(ref _selectedPrefState, value);
                // Reset first so that a null preferred state leaves the code and record id empty.
                PrefStateCode = string.Empty;
                PrefStateRecId = string.Empty;
                if (value != null)
                {
                    // The code and the record id are copied from the state. PrefStateName is not
                    // set here.
                    PrefStateCode = value.StateCode;
                    PrefStateRecId = value.StateID;
                }
            }
        }

        /// <summary>
        /// The backing field starts false and so does IsPrefMailAddVisible, so the preferred block
        /// stays hidden until this setter runs at least once, as it does in SetContactInfoDetails.
        /// If that method fails before this point, the block stays hidden.
        /// </summary>
        private bool _sameAsPrimaryAddressCheck;
        /// <summary>
        /// The preferred mailing fields are shown only while this is off.
        /// </summary>
        public bool SameAsPrimaryAddressCheck { get { return _sameAsPrimaryAddressCheck; } set { SetProperty(ref _sameAsPrimaryAddressCheck, value); IsPrefMailAddVisible = !value; } }

        /// <summary>
        /// Bound to IsVisible of the nested preferred-address grid. In this class only the
        /// SameAsPrimaryAddressCheck setter writes to it.
        /// </summary>
        private bool _isPrefMailAddVisible;
        public bool IsPrefMailAddVisible { get { return _isPrefMailAddVisible; } set { SetProperty(ref _isPrefMailAddVisible, value); } }

        /// <summary>
        /// Preferred mailing address fields. SetContactInfoDetails loads them, either from their
        /// own stored values or from the main address, and SaveContactInfo sends each one, with an
        /// empty value sent as null.
        /// </summary>
        private string _prefaddress2;
        public string PrefAddress2
        { get { return _prefaddress2; } set { SetProperty(ref _prefaddress2, value); } }
        private string _prefaddress1;
        public string PrefAddress1
        { get { return _prefaddress1; } set { SetProperty(ref _prefaddress1, value); } }
        private string _prefzip;
        public string PrefZip
        { get { return _prefzip; } set { SetProperty(ref _prefzip, value); } }
        private string _prefcity;
        public string PrefCity
        { get { return _prefcity; } set { SetProperty(ref _prefcity, value); } }
        private string _prefstateRecId;
        public string PrefStateRecId
        { get { return _prefstateRecId; } set { SetProperty(ref _prefstateRecId, value); } }
        private string _prefcounty;
        public string PrefCounty
        { get { return _prefcounty; } set { SetProperty(ref _prefcounty, value); } }
        /// <summary>
        /// Loaded from the stored preferred or main country code, but the save request takes the
        /// preferred country code from SelectedPrefCountry instead of from here.
        /// </summary>
        private string _prefcountryCode;
        public string PrefCountryCode
        { get { return _prefcountryCode; } set { SetProperty(ref _prefcountryCode, value); } }
        private string _prefcountryName;
        public string PrefCountryName
        {
            get
            { return _prefcountryName; }
            set
            {
                SetProperty(ref _prefcountryName, value);
                // Clearing the preferred country name also empties its code.
                if (string.IsNullOrEmpty(value))
                {
                    PrefCountryCode = string.Empty;
                }
            }
        }
        private string _prefstateCode;
        public string PrefStateCode
        { get { return _prefstateCode; } set { SetProperty(ref _prefstateCode, value); } }
        private string _prefstateName;
        public string PrefStateName
        {
            get
            { return _prefstateName; }
            set
            {
                SetProperty(ref _prefstateName, value);
                if (string.IsNullOrEmpty(value))
                {
                    PrefStateCode = string.Empty;
                    PrefStateRecId = null;
                }
            }
        }

        /// <summary>
        /// Calling code of the main phone. Its Name is the code used to look up the allowed digits
        /// and is saved encrypted. Its Value is the text shown in the entry and matched by the
        /// search filter.
        /// </summary>
        private DropDownItem _selectedCallingCode;

        public DropDownItem SelectedCallingCode
        {
            get { return _selectedCallingCode; }
            set { SetProperty(ref _selectedCallingCode, value); }
        }

        /// <summary>
        /// Calling code of the alternate phone, where Name and Value play the same roles.
        /// </summary>
        private DropDownItem _selectedAltCallingCode;

        public DropDownItem SelectedAltCallingCode
        {
            get { return _selectedAltCallingCode; }
            set { SetProperty(ref _selectedAltCallingCode, value); }
        }

        /// <summary>
        /// Parent enrollment model. Its IsBusy flag, not this model's, guards GetCountry and
        /// SaveContactInfo.
        /// </summary>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        #endregion

        #region Contructors
        /// <summary>
        /// The order matters. Phone fields must be decrypted before SetContactInfoDetails reads
        /// them, because the type ids go through Convert.ToInt32. The countries request only starts
        /// here, and its callback can finish after the form is built, so SelectedCountry and
        /// SelectedState may fill in later.
        /// </summary>
        public ContactInfoPageViewModel(ContactInfoResponse contactInfoResponse, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                // Stored first, so that GetCountry and SaveContactInfo can later use the parent's
                // busy flag.
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                // Stored through the property, whose getter turns null into an empty response.
                // EnrollmentTemplateInfo and ContactInfo are then read from whatever that object
                // holds.
                ContactInfoDetails = contactInfoResponse;
                // Runs once for each instance. SetContactInfoDetails reads the decrypted values
                // two steps later.
                DecryptPhoneInfo();
                // Only enrollment status 0 or 1 stays editable. Any other status makes the step
                // read-only, and saving then skips the request.
                if (ContactInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != (int)EnrollmentStatusName.NotStarted
                    && ContactInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != (int)EnrollmentStatusName.InProgress)
                {
                    // Read-only mode only affects the save and the switch container. The entries
                    // themselves are built the same way in both modes.
                    EnableEditMode = false;
                }
                // Starts the country and state requests and returns. Their callbacks later replace
                // CountryName with the resolved name and set the state selections.
                GetCountryState();
                // Fills the bindable properties, SameAsPrimaryAddressCheck among them, before the
                // grid is built from them.
                SetContactInfoDetails();
                // Built last, because the switch's IsToggled and its container's IsEnabled copy
                // SameAsPrimaryAddressCheck and EnableEditMode at build time instead of tracking
                // them.
                LoadContactInfoGrid();
            }
            catch (Exception ex)
            {
                // An exception ends construction at the step that threw. For example, a failure
                // while decrypting leaves the properties unloaded and ContactInfoGrid null.
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Decrypts the phone fields in place on the response passed to the constructor, so that
        /// object holds plaintext afterwards. Running this twice on the same object would decrypt
        /// twice.
        /// </summary>
        private void DecryptPhoneInfo()
        {
            // Each call passes the stored field object to Decrypt and stores the returned object
            // back, so later reads of FieldValue see the decrypted text. The two type ids come
            // first because SetContactInfoDetails converts them to int.
            ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID = WELNEVIKEncryptDecryptUtility.Decrypt(ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID);
            ContactInfoDetails.ContactInfo.PhoneInfo.Phone = WELNEVIKEncryptDecryptUtility.Decrypt(ContactInfoDetails.ContactInfo.PhoneInfo.Phone);

            ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID = WELNEVIKEncryptDecryptUtility.Decrypt(ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID);
            ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone = WELNEVIKEncryptDecryptUtility.Decrypt(ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone);

            // The calling codes are decrypted as well, because SetContactInfoDetails matches their
            // FieldValue against each calling code's Name.
            ContactInfoDetails.ContactInfo.PhoneInfo.ContactNumberCallingCountryCode = WELNEVIKEncryptDecryptUtility.Decrypt(ContactInfoDetails.ContactInfo.PhoneInfo.ContactNumberCallingCountryCode);
            ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneCallingCountryCode = WELNEVIKEncryptDecryptUtility.Decrypt(ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneCallingCountryCode);
        }

        /// <summary>
        /// Copies the response into the bindable properties. Missing parts of the response leave
        /// the matching property null, and the phone type lists stay empty.
        /// </summary>
        private void SetContactInfoDetails()
        {
            try
            {
                // Both lists start empty, so the FirstOrDefault lookups below work even when the
                // response has no phone type dropdown.
                PhoneNumberList = new List<DropDownItem>();
                AltPhoneNumberList = new List<DropDownItem>();
                // Each link of the chain is checked before the dropdown is read. If any link is
                // missing, the empty lists are kept.
                if (ContactInfoDetails != null && ContactInfoDetails?.ContactInfo != null && ContactInfoDetails?.ContactInfo?.PhoneInfo != null && ContactInfoDetails?.ContactInfo?.PhoneInfo?.PhoneTypeDropDown != null)
                {
                    // Both properties point to the same list instance, so the phone and alt phone
                    // pickers offer identical entries.
                    PhoneNumberList = AltPhoneNumberList = ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeDropDown.DropDownItemList;
                }

                if (ContactInfoDetails != null && ContactInfoDetails?.ContactInfo != null && ContactInfoDetails?.ContactInfo?.PhoneInfo != null && ContactInfoDetails?.ContactInfo?.PhoneInfo?.CountriesCallingCodesList != null)
                {
                    // Kept as the unfiltered source that the SearchText setter filters.
                    CountriesCallingCodesList = ContactInfoDetails.ContactInfo.PhoneInfo.CountriesCallingCodesList.DropDownItemList;
                    // The shown list starts with every code, just as it does after an empty
                    // search.
                    CallingCodesList = CountriesCallingCodesList.ToObservableCollection();
                    // Matches by Name against the stored calling code. If nothing matches, the
                    // selection is null and validation is skipped for that phone.
                    SelectedCallingCode = CountriesCallingCodesList.FirstOrDefault(x => x.Name == ContactInfoDetails?.ContactInfo?.PhoneInfo?.ContactNumberCallingCountryCode?.FieldValue);
                    // Example: if the stored alternate calling code is "44" and an item has Name
                    // "44", that item becomes SelectedAltCallingCode. If no Name matches the
                    // stored text, the selection stays null.
                    SelectedAltCallingCode = CountriesCallingCodesList.FirstOrDefault(x => x.Name == ContactInfoDetails?.ContactInfo?.PhoneInfo?.AltPhoneCallingCountryCode?.FieldValue);
                }

                // With no stored type, the first list entry is chosen. Setting SelectedPhoneType
                // also sets the caption and type id through its setter.
                SelectedPhoneType = !string.IsNullOrEmpty(ContactInfoDetails?.ContactInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) ? PhoneNumberList.FirstOrDefault(x => x.Name == ContactInfoDetails?.ContactInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) : PhoneNumberList.FirstOrDefault();
                // Example: a stored alternate type of "2" selects the item whose Name is "2", and
                // an empty stored type selects the first item. A stored "9" with no matching item
                // leaves the selection null, and the setter then changes neither the id nor the
                // caption.
                SelectedAltPhoneType = !string.IsNullOrEmpty(ContactInfoDetails?.ContactInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) ? AltPhoneNumberList.FirstOrDefault(x => x.Name == ContactInfoDetails?.ContactInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) : AltPhoneNumberList.FirstOrDefault();

                // The name fields are copied as stored, and a missing field leaves its property
                // null.
                FirstName = ContactInfoDetails?.ContactInfo?.FirstName?.FieldValue;
                PreferredName = ContactInfoDetails?.ContactInfo?.PreferredName?.FieldValue;
                MidName = ContactInfoDetails?.ContactInfo?.MidName?.FieldValue;
                LastName = ContactInfoDetails?.ContactInfo?.LastName?.FieldValue;
                PreviousName = ContactInfoDetails?.ContactInfo?.PreviousName?.FieldValue;
                // Sets the type id again from the stored value after the selection setter ran. A
                // non-numeric stored value throws and is caught below.
                PhoneNumberTypeID = !string.IsNullOrEmpty(ContactInfoDetails?.ContactInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) ? Convert.ToInt32(ContactInfoDetails?.ContactInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) : 0;
                // The same override for the alternate type. With a stored "9" and no matching
                // item, the id becomes 9 while the caption keeps its earlier value.
                AlternatePhoneNumberTypeID = !string.IsNullOrEmpty(ContactInfoDetails?.ContactInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) ? Convert.ToInt32(ContactInfoDetails?.ContactInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) : 0;
                // The phone numbers are plain text here because DecryptPhoneInfo ran in the
                // constructor.
                Phone = ContactInfoDetails?.ContactInfo?.PhoneInfo?.Phone?.FieldValue;
                AltPhone = ContactInfoDetails?.ContactInfo?.PhoneInfo?.AltPhone?.FieldValue;
                // The main address fields are copied exactly as stored.
                Address1 = ContactInfoDetails?.ContactInfo?.AddressInfo?.Address1?.FieldValue;
                Address2 = ContactInfoDetails?.ContactInfo?.AddressInfo?.Address2?.FieldValue;
                Zip = ContactInfoDetails?.ContactInfo?.AddressInfo?.Zip?.FieldValue;
                City = ContactInfoDetails?.ContactInfo?.AddressInfo?.City?.FieldValue;
                // This is loaded with the stored country code, not a name. SelectedCountry
                // replaces it with the real name once the countries response arrives. An empty
                // code here clears the state cascade.
                CountryName = ContactInfoDetails?.ContactInfo?.AddressInfo?.CountryCode?.FieldValue;
                // An empty stored state name clears StateCode and sets StateRecId to null, and the
                // next line then overwrites StateRecId with the stored record id.
                StateName = ContactInfoDetails?.ContactInfo?.AddressInfo?.State?.FieldValue;
                StateRecId = ContactInfoDetails?.ContactInfo?.AddressInfo?.StateRecID?.FieldValue;
                // The county is loaded whether or not IsCountyVisible is set, so it round-trips on
                // save even while it is hidden.
                County = ContactInfoDetails?.ContactInfo?.AddressInfo?.County?.FieldValue;

                // The cast throws if AddressInfo or the flag is null. The exception is caught
                // below, so none of the preferred fields get set.
                SameAsPrimaryAddressCheck = (bool)ContactInfoDetails?.ContactInfo?.AddressInfo?.SameAsPrimaryAddressCheck;
                // When same-as-primary is on, each preferred field is loaded from the matching
                // main address field instead of its own stored value.
                PrefAddress1 = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.Address1?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredAddress1?.FieldValue;
                PrefAddress2 = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.Address2?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredAddress2?.FieldValue;
                PrefZip = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.Zip?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredZip?.FieldValue;
                PrefCity = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.City?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredCity?.FieldValue;
                // With same-as-primary on, the preferred country code is the main address's
                // country code.
                PrefCountryCode = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.CountryCode?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredCountryCode?.FieldValue;
                // With same-as-primary on, PrefStateCode takes the main address's State value,
                // which is the same text the main state entry shows.
                PrefStateCode = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.State?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredState?.FieldValue;
                // With same-as-primary on, the preferred record id is the main address's
                // StateRecID.
                PrefStateRecId = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.StateRecID?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredStateRecID?.FieldValue;
                PrefCounty = SameAsPrimaryAddressCheck ? ContactInfoDetails?.ContactInfo?.AddressInfo?.County?.FieldValue : ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredCounty?.FieldValue;
            }
            catch (Exception ex)
            {
                // Properties assigned before a failure keep their values, and those after it keep
                // whatever they held before.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the country list and resolves the stored main and preferred country and state.
        /// IsBusy is set here and cleared in the state callbacks, or right away when no country
        /// matches.
        /// </summary>
        private void GetCountryState()
        {
            try
            {
                // Set on this model, not on the parent. While it is set, SelectState ignores taps
                // and SelectedItemCommand reports that it cannot execute, until the lookups
                // finish.
                IsBusy = true;
                // Requests the country list for the current user's client.
                CountriesRequest request = new CountriesRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // Everything inside this callback runs after the service replies. GetCountryState
                // itself returns right after starting the call.
                ServiceCaller.CallHostService<CountriesRequest, CountriesResponse>(request, "GetCountriesRequest", countriesResponseObject =>
                {
                    try
                    {
                        // Stored even when it is null, and a null response skips the country
                        // matching below.
                        CountriesResponse = countriesResponseObject;

                        if (CountriesResponse != null)
                        {
                            // Matches on the trimmed stored code. A null FieldValue throws inside
                            // the try and is logged.
                            SelectedCountry = CountriesResponse?.Countries?.FirstOrDefault(country => country.CountryCode == ContactInfoDetails?.ContactInfo?.AddressInfo?.CountryCode?.FieldValue.Trim());

                            // Pre-address
                            if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.FRS.ToString())
                            {
                                // Only the FRS employee class has a preferred mailing address, so
                                // the preferred country is looked up only for that class.
                                SelectedPrefCountry = CountriesResponse?.Countries?.FirstOrDefault(country => country.CountryCode == ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredCountryCode?.FieldValue.Trim());
                            }
                        }

                        // States are fetched only for a matched country. Without a match, the
                        // state picker loads states on demand in SelectState.
                        if (SelectedCountry != null)
                        {
                            // Requests the states of the matched main country.
                            StatesRequest statesRequest = new StatesRequest
                            {
                                CountryID = SelectedCountry.CountryCode,
                                LoggedonUser = App.UserSession.LoggedonUser
                            };

                            ServiceCaller.CallHostService<StatesRequest, StatesResponse>(statesRequest, "GetStatesRequest", stateResponseObject =>
                            {
                                try
                                {
                                    // The response and the country it belongs to are stored
                                    // together, so SelectState can tell whether the cache fits the
                                    // country that is currently selected.
                                    StateResponse = stateResponseObject;
                                    _statesCountryCode = statesRequest.CountryID;
                                    if (StateResponse != null)
                                    {
                                        // The stored state record id is trimmed before matching
                                        // StateID. No match leaves SelectedState null, which
                                        // clears StateCode and StateRecId.
                                        SelectedState = StateResponse?.States?.FirstOrDefault(state => state.StateID == ContactInfoDetails?.ContactInfo?.AddressInfo?.StateRecID?.FieldValue.Trim());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                                finally
                                {
                                    // IsBusy is a single flag, so the first state callback to
                                    // finish clears it even if the preferred lookup is still
                                    // running.
                                    IsBusy = false;
                                }
                            });
                        }

                        // Pref State
                        if (SelectedPrefCountry != null)
                        {
                            // Set again because the main state request may already have finished
                            // and cleared it.
                            IsBusy = true;
                            StatesRequest statesRequest = new StatesRequest
                            {
                                CountryID = SelectedPrefCountry.CountryCode,
                                LoggedonUser = App.UserSession.LoggedonUser
                            };

                            ServiceCaller.CallHostService<StatesRequest, StatesResponse>(statesRequest, "GetStatesRequest", stateResponseObject =>
                            {
                                try
                                {
                                    // Only the preferred cache is filled here, and StateResponse
                                    // is left untouched.
                                    _prefStateResponse = stateResponseObject;
                                    if (_prefStateResponse != null)
                                    {
                                        // The preferred state is matched by PreferredStateRecID,
                                        // not by the main address's record id.
                                        SelectedPrefState = _prefStateResponse?.States?.FirstOrDefault(state => state.StateID == ContactInfoDetails?.ContactInfo?.AddressInfo?.PreferredStateRecID?.FieldValue.Trim());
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

                        // No state request was started in this case, so no callback would clear
                        // IsBusy, and it is cleared here instead.
                        if (SelectedCountry == null && SelectedPrefCountry == null)
                        {
                            IsBusy = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                        // An exception in the country callback also clears IsBusy, so the pickers
                        // are not left blocked. A state request that had already started may still
                        // clear the flag again later.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Only failures while building the request or starting the call end up here.
                // Exceptions inside the callbacks are handled by their own catch blocks.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the form in code, one grid row per visible field, in a fixed order. Each block
        /// places itself at the running row index and then advances it, so the order of the blocks
        /// is the order on screen.
        /// </summary>
        private void LoadContactInfoGrid()
        {
            try
            {
                // A new grid with zero row spacing, so any gap between fields comes from each
                // block's own styles and margins.
                ContactInfoGrid = new Grid { RowSpacing = 0, Margin = new Thickness(0, 0, 0, 0) };
                // Next free row of the outer grid. Each block that adds a child places it here and
                // then moves the counter on by one.
                int row = 0;
                if (ContactInfoDetails != null)
                {
                    // These two rows hold the panel caption and the note label, which are always
                    // added.
                    ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // Each condition from here on mirrors the one that guards its block further
                    // down, so every block placed later has its own auto-height row. Change both
                    // places together. The FRS preferred-address sections add their own rows
                    // later, inside their blocks.
                    if (ContactInfoDetails.ContactInfo.FirstName != null && ContactInfoDetails.ContactInfo.FirstName.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.PreferredName != null && ContactInfoDetails.ContactInfo.PreferredName.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.MidName != null && ContactInfoDetails.ContactInfo.MidName.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.LastName != null && ContactInfoDetails.ContactInfo.LastName.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.PreviousName != null && ContactInfoDetails.ContactInfo.PreviousName.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    if (ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID != null && ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.PhoneInfo.Phone != null && ContactInfoDetails.ContactInfo.PhoneInfo.Phone.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    if (ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID != null && ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone != null && ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // Extra row for the Main Address divider that only the FRS class sees.
                    if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.FRS.ToString())
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    if (ContactInfoDetails.ContactInfo.AddressInfo.Address1 != null && ContactInfoDetails.ContactInfo.AddressInfo.Address1.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.AddressInfo.Address2 != null && ContactInfoDetails.ContactInfo.AddressInfo.Address2.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.AddressInfo.Zip != null && ContactInfoDetails.ContactInfo.AddressInfo.Zip.IsVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // City, country and state rows depend only on the field existing, which
                    // matches their blocks below.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.City != null)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.AddressInfo.CountryCode != null)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (ContactInfoDetails.ContactInfo.AddressInfo.State != null)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // Example: with every field present and visible and the FRS class, 2 caption
                    // rows, 5 name rows, 4 phone rows, 1 divider and 7 address rows make 19 rows
                    // here. The three FRS preferred sections add 3 more and the final spacer adds
                    // 1, for 23 in total.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.County != null && ContactInfoDetails.ContactInfo.AddressInfo.IsCountyVisible)
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // Reused by every block that pairs a label with an entry, and each such block
                    // assigns a new Grid to it before use.
                    Grid inputMainGrid;

                    #region Caption

                    // The caption comes from the enrollment panel list. If no panel has the
                    // Contact id, FirstOrDefault returns null, reading Caption throws, and the
                    // catch ends the build with row definitions but no children.
                    Label captionLabel = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_headerTitle"],
                        Text = ContactInfoDetails.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault(p => p.EnrollmentPanelID == (int)EnrollmentPanels.Contact).Caption,
                        AutomationId = "ContactInfoCaptionLabel",
                    };
                    Grid.SetRow(captionLabel, row);
                    ContactInfoGrid.Children.Add(captionLabel);
                    // The note goes in the next row, directly under the caption.
                    row = row + 1;

                    // The note text is looked up from its resource key through CultureUtility.
                    Label captionNote = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_bodyTextItalic"],
                        Text = CultureUtility.GetResxNameByValue("LBL_CONTACT_NOTEVALUE", false),
                        AutomationId = "ContactInfoCaptionNoteLabel",
                    };
                    Grid.SetRow(captionNote, row);
                    ContactInfoGrid.Children.Add(captionNote);
                    row = row + 1;

                    #endregion

                    #region FirstName

                    // Each field block has the same shape: a wrapper grid with the caption label
                    // in its row 0 and the entry in its row 1, added as one child in the outer
                    // grid's current row.
                    if (ContactInfoDetails.ContactInfo.FirstName != null && ContactInfoDetails.ContactInfo.FirstName.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        // The red " *" span is only text appended to the caption. It marks the
                        // field on screen and enforces nothing.
                        Label firstNameCaptionLabel = new Label
                        {
                            AutomationId = "ContactInfoFirstNameLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.FirstName.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(firstNameCaptionLabel, 0);
                        inputMainGrid.Children.Add(firstNameCaptionLabel);

                        // ClearCommand is one command shared by all entries, and CommandParameter
                        // is the key that HandleClearCommand switches on, so the two strings must
                        // match exactly.
                        TelnotraEntry firstNameReqularEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoFirstNameEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "firstname"
                        };

                        // The path is resolved against the entry's inherited BindingContext, so
                        // edits flow into FirstName and from there into the save request.
                        firstNameReqularEntry.SetBinding(TelnotraEntry.TextProperty, "FirstName", BindingMode.TwoWay);
                        Grid.SetRow(firstNameReqularEntry, 1);
                        inputMainGrid.Children.Add(firstNameReqularEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        // The counter only moves when the block was added, so hidden fields leave
                        // no empty rows.
                        row = row + 1;
                    }

                    #endregion FirstName

                    #region PreferredName

                    if (ContactInfoDetails.ContactInfo.PreferredName != null && ContactInfoDetails.ContactInfo.PreferredName.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label preferredNameCaptionLabel = new Label
                        {
                            AutomationId = "ContactInfoPreferredNameLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = ContactInfoDetails.ContactInfo.PreferredName.Caption
                        };
                        Grid.SetRow(preferredNameCaptionLabel, 0);
                        inputMainGrid.Children.Add(preferredNameCaptionLabel);

                        TelnotraEntry preferredNameEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoPreferredNameEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "preferredname"
                        };

                        // Bound two-way to PreferredName, the value sent back on save.
                        preferredNameEntry.SetBinding(TelnotraEntry.TextProperty, "PreferredName", BindingMode.TwoWay);
                        Grid.SetRow(preferredNameEntry, 1);
                        inputMainGrid.Children.Add(preferredNameEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }
                    #endregion

                    #region MidName

                    if (ContactInfoDetails.ContactInfo.MidName != null && ContactInfoDetails.ContactInfo.MidName.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label midNameCaptionLabel = new Label
                        {
                            AutomationId = "ContactInfoMidNameLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = ContactInfoDetails.ContactInfo.MidName.Caption
                        };
                        Grid.SetRow(midNameCaptionLabel, 0);
                        inputMainGrid.Children.Add(midNameCaptionLabel);

                        TelnotraEntry midNameReqularEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoMidNameEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "midname"
                        };

                        // Bound two-way to MidName.
                        midNameReqularEntry.SetBinding(TelnotraEntry.TextProperty, "MidName", BindingMode.TwoWay);
                        Grid.SetRow(midNameReqularEntry, 1);
                        inputMainGrid.Children.Add(midNameReqularEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    #endregion MidName

                    #region LastName

                    if (ContactInfoDetails.ContactInfo.LastName != null && ContactInfoDetails.ContactInfo.LastName.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label lastNameCaptionLabel = new Label
                        {
                            AutomationId = "ContactInfo_LastName_Label",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.LastName.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(lastNameCaptionLabel, 0);
                        inputMainGrid.Children.Add(lastNameCaptionLabel);

                        TelnotraEntry lastNameReqularEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoLastNameEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "lastname"
                        };

                        // Bound two-way to LastName, the value that carries the required marker.
                        lastNameReqularEntry.SetBinding(TelnotraEntry.TextProperty, "LastName", BindingMode.TwoWay);
                        Grid.SetRow(lastNameReqularEntry, 1);
                        inputMainGrid.Children.Add(lastNameReqularEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    #endregion LastName

                    #region PreviousName

                    if (ContactInfoDetails.ContactInfo.PreviousName != null && ContactInfoDetails.ContactInfo.PreviousName.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label previousNameCaptionLabel = new Label
                        {
                            AutomationId = "ContactInfoPreviousNameLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = ContactInfoDetails.ContactInfo.PreviousName.Caption
                        };
                        Grid.SetRow(previousNameCaptionLabel, 0);
                        inputMainGrid.Children.Add(previousNameCaptionLabel);

                        TelnotraEntry previousNameReqularEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoPreviousNameEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "previousname"
                        };

                        // Bound two-way to PreviousName.
                        previousNameReqularEntry.SetBinding(TelnotraEntry.TextProperty, "PreviousName", BindingMode.TwoWay);
                        Grid.SetRow(previousNameReqularEntry, 1);
                        inputMainGrid.Children.Add(previousNameReqularEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    #endregion PreviousName

                    #region Phone

                    // Tapping this entry sends 52 to CommonSelectionCommand, which opens the phone
                    // type list bound to SelectedPhoneType.
                    if (ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID != null && ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID.IsVisible)
                    {
                        TelnotraDropDownEntry contactPhoneTypeIDEntry = new TelnotraDropDownEntry
                        {
                            AutomationId = "ContactInfoPhoneTypeIDReadOnlyEntry",
                            Caption = ContactInfoDetails.ContactInfo.PhoneInfo.PhoneTypeID.Caption,
                            TappedCommand = CommonSelectionCommand,
                            TappedCommandParameter = 52,
                            ClearCommand = ClearCommand,
                            CommandParameter = "phonetypeid",
                            IsClearedEnable = true,
                            IsRequired = true
                        };

                        // Two-way binding to the caption. Clearing the entry sets the caption to
                        // empty, which resets PhoneNumberTypeID to 0.
                        contactPhoneTypeIDEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "PhoneNumberCaption", BindingMode.TwoWay);

                        // The dropdown entry goes straight into the outer grid, without a wrapper
                        // grid, because it draws its own caption.
                        Grid.SetRow(contactPhoneTypeIDEntry, row);
                        ContactInfoGrid.Children.Add(contactPhoneTypeIDEntry);
                        row = row + 1;
                    }

                    if (ContactInfoDetails.ContactInfo.PhoneInfo.Phone != null && ContactInfoDetails.ContactInfo.PhoneInfo.Phone.IsVisible)
                    {
                        // Three stacked rows hold the caption, then the calling-code picker, then
                        // the number entry.
                        var phoneGrid = new Grid
                        {
                            RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto },
                            },
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        // The caption row of the phone group, marked required on screen.
                        Label phoneLabel = new Label
                        {
                            AutomationId = "ContactInfoPhoneLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.PhoneInfo.Phone.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(phoneLabel, 0);
                        phoneGrid.Children.Add(phoneLabel);

                        // Tapping sends 56, which opens the searchable calling-code list for the
                        // main phone.
                        TelnotraDropDownEntry phoneCallingCodeEntry = new TelnotraDropDownEntry
                        {
                            IsClearedEnable = true,
                            HideLabelCaption = true,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            TappedCommand = CommonSelectionCommand,
                            TappedCommandParameter = 56,
                            AutomationId = "ContactInfoPhoneCodeReadOnlyEntry",
                            ClearCommand = ClearCommand,
                            CommandParameter = "phonecallingcode"
                        };

                        // Binds through SelectedCallingCode, so a null selection shows an empty
                        // field.
                        phoneCallingCodeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedCallingCode.Value", BindingMode.TwoWay);

                        // Row 1 of the inner three-row grid, between the caption and the number.
                        Grid.SetRow(phoneCallingCodeEntry, 1);
                        phoneGrid.Children.Add(phoneCallingCodeEntry);

                        TelnotraEntry phoneEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoPhoneEntry",
                            FrameStyle = "entryTextWrapper_isolated",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "phone"
                        };

                        // Bound two-way to Phone, the value that CheckValidation measures.
                        phoneEntry.SetBinding(TelnotraEntry.TextProperty, "Phone", BindingMode.TwoWay);
                        Grid.SetRow(phoneEntry, 2);
                        phoneGrid.Children.Add(phoneEntry);

                        Grid.SetRow(phoneGrid, row);
                        ContactInfoGrid.Children.Add(phoneGrid);
                        row = row + 1;
                    }

                    #endregion

                    #region AltPhone

                    // Sends 53, which opens the phone type list again, this time bound to
                    // SelectedAltPhoneType.
                    if (ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID != null && ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID.IsVisible)
                    {
                        TelnotraDropDownEntry contactAltPhoneTypeIDEntry = new TelnotraDropDownEntry
                        {
                            AutomationId = "ContactInfoPhoneTypeIDReadOnlyEntry",
                            Caption = ContactInfoDetails.ContactInfo.PhoneInfo.AltPhoneTypeID.Caption,
                            TappedCommand = CommonSelectionCommand,
                            TappedCommandParameter = 53,
                            ClearCommand = ClearCommand,
                            CommandParameter = "altphonetypeid",
                            IsClearedEnable = true,
                            IsRequired = true
                        };
                        // Two-way to the alternate caption, so clearing the entry resets
                        // AlternatePhoneNumberTypeID to 0 through the caption setter.
                        contactAltPhoneTypeIDEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "AlternatePhoneNumberCaption", BindingMode.TwoWay);

                        Grid.SetRow(contactAltPhoneTypeIDEntry, row);
                        ContactInfoGrid.Children.Add(contactAltPhoneTypeIDEntry);
                        row = row + 1;
                    }

                    if (ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone != null && ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone.IsVisible)
                    {
                        var phoneGrid = new Grid
                        {
                            RowDefinitions = new RowDefinitionCollection
                        {
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                        },
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        // The alternate phone caption has no required marker.
                        Label phoneLabel = new Label
                        {
                            AutomationId = "ContactInfoAltPhoneLabel",
                            FormattedText = ContactInfoDetails.ContactInfo.PhoneInfo.AltPhone.Caption,
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        };
                        Grid.SetRow(phoneLabel, 0);
                        phoneGrid.Children.Add(phoneLabel);

                        // Sends 57, which opens the calling-code list bound to
                        // SelectedAltCallingCode.
                        TelnotraDropDownEntry altPhoneCallingCodeEntry = new TelnotraDropDownEntry
                        {
                            AutomationId = "ContactInfoAltPhoneCodeReadOnlyEntry",
                            HideLabelCaption = true,
                            TappedCommand = CommonSelectionCommand,
                            TappedCommandParameter = 57,
                            ClearCommand = ClearCommand,
                            CommandParameter = "altphonecallingcode",
                            IsClearedEnable = true,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };

                        altPhoneCallingCodeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedAltCallingCode.Value", BindingMode.TwoWay);

                        Grid.SetRow(altPhoneCallingCodeEntry, 1);
                        phoneGrid.Children.Add(altPhoneCallingCodeEntry);

                        TelnotraEntry phoneEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoAltPhoneEntry",
                            FrameStyle = "entryTextWrapper_isolated",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "altphone"
                        };

                        // Bound two-way to AltPhone.
                        phoneEntry.SetBinding(TelnotraEntry.TextProperty, "AltPhone", BindingMode.TwoWay);
                        Grid.SetRow(phoneEntry, 2);
                        phoneGrid.Children.Add(phoneEntry);

                        Grid.SetRow(phoneGrid, row);
                        ContactInfoGrid.Children.Add(phoneGrid);
                        row = row + 1;
                    }

                    #endregion
                    #region MainAddress

                    // The Main Address divider appears only for the FRS class, matching the extra
                    // row added above.
                    if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.FRS.ToString())
                    {
                        // The divider is a three-column row of line, label and line, placed in
                        // columns 0, 1 and 2. The columns come from the wrapper's style.
                        var dividerHeaderGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
                        BoxView dividerHeader = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                        Grid.SetColumn(dividerHeader, 0);
                        dividerHeaderGrid.Children.Add(dividerHeader);

                        // Section title from the Main_Address resource key.
                        Label dividerLabel = new Label { FormattedText = CultureUtility.GetResxNameByValue("Main_Address", false), AutomationId = "ContactInfoMainAddressLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                        Grid.SetColumn(dividerLabel, 1);
                        dividerHeaderGrid.Children.Add(dividerLabel);

                        BoxView dividerFooter = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                        Grid.SetColumn(dividerFooter, 2);
                        dividerHeaderGrid.Children.Add(dividerFooter);

                        Grid.SetRow(dividerHeaderGrid, row);
                        ContactInfoGrid.Children.Add(dividerHeaderGrid);
                        row = row + 1;
                    }

                    #endregion
                    #region Address

                    // Address1 is marked required on screen.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.Address1 != null && ContactInfoDetails.ContactInfo.AddressInfo.Address1.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label addressLabel = new Label
                        {
                            AutomationId = "ContactInfoAddress1Label",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.Address1.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(addressLabel, 0);
                        inputMainGrid.Children.Add(addressLabel);

                        TelnotraEntry address1Entry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoAddress1Entry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "address1"
                        };

                        address1Entry.SetBinding(TelnotraEntry.TextProperty, "Address1", BindingMode.TwoWay);
                        Grid.SetRow(address1Entry, 1);
                        inputMainGrid.Children.Add(address1Entry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    // Address2 has no required marker.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.Address2 != null && ContactInfoDetails.ContactInfo.AddressInfo.Address2.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label address2Label = new Label
                        {
                            AutomationId = "ContactInfoAddress2Label",
                            FormattedText = ContactInfoDetails.ContactInfo.AddressInfo.Address2.Caption,
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"]
                        };
                        Grid.SetRow(address2Label, 0);
                        inputMainGrid.Children.Add(address2Label);

                        TelnotraEntry address2Entry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoAddress2Entry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "address2"
                        };

                        address2Entry.SetBinding(TelnotraEntry.TextProperty, "Address2", BindingMode.TwoWay);
                        Grid.SetRow(address2Entry, 1);
                        inputMainGrid.Children.Add(address2Entry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    // Zip is marked required on screen.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.Zip != null && ContactInfoDetails.ContactInfo.AddressInfo.Zip.IsVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label zipLabel = new Label
                        {
                            AutomationId = "ContactInfoZipLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.Zip.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(zipLabel, 0);
                        inputMainGrid.Children.Add(zipLabel);

                        TelnotraEntry zipEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoZipEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "zip"
                        };

                        zipEntry.SetBinding(TelnotraEntry.TextProperty, "Zip", BindingMode.TwoWay);
                        Grid.SetRow(zipEntry, 1);
                        inputMainGrid.Children.Add(zipEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    // City, country and state blocks appear whenever their field exists, without
                    // checking IsVisible.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.City != null)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label cityLabel = new Label
                        {
                            AutomationId = "ContactInfoCityLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.City.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(cityLabel, 0);
                        inputMainGrid.Children.Add(cityLabel);

                        TelnotraEntry cityEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoCityEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "city"
                        };

                        cityEntry.SetBinding(TelnotraEntry.TextProperty, "City", BindingMode.TwoWay);
                        Grid.SetRow(cityEntry, 1);
                        inputMainGrid.Children.Add(cityEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }

                    // Sends 50, which opens the country list bound to SelectedCountry. Clearing
                    // the entry sends "countryname", which starts the country cascade.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.CountryCode != null)
                    {
                        TelnotraDropDownEntry countryEntry = new TelnotraDropDownEntry
                        {
                            AutomationId = "ContactInfoCountryReadOnlyEntry",
                            Caption = ContactInfoDetails.ContactInfo.AddressInfo.CountryCode.Caption,
                            IsClearedEnable = true,
                            IsRequired = true,
                            TappedCommand = CommonSelectionCommand,
                            TappedCommandParameter = 50,
                            ClearCommand = ClearCommand,
                            CommandParameter = "countryname"
                        };
                        // Shows CountryName, which holds the stored code until the countries
                        // callback sets the resolved name.
                        countryEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "CountryName", BindingMode.TwoWay);

                        Grid.SetRow(countryEntry, row);
                        ContactInfoGrid.Children.Add(countryEntry);
                        row = row + 1;
                    }

                    // Sends 51. SelectState opens the list only after a main country has been
                    // chosen.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.State != null)
                    {
                        TelnotraDropDownEntry stateEntry = new TelnotraDropDownEntry
                        {
                            AutomationId = "ContactInfoStateReadOnlyEntry",
                            Caption = ContactInfoDetails.ContactInfo.AddressInfo.State.Caption,
                            IsClearedEnable = true,
                            IsRequired = true,
                            ClearCommand = ClearCommand,
                            CommandParameter = "statename",
                            TappedCommand = CommonSelectionCommand,
                            TappedCommandParameter = 51,
                        };
                        // Shows StateName. Clearing it empties StateCode and sets StateRecId to
                        // null through the setter, while SelectedState keeps its object.
                        stateEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "StateName", BindingMode.TwoWay);

                        Grid.SetRow(stateEntry, row);
                        ContactInfoGrid.Children.Add(stateEntry);
                        row = row + 1;
                    }

                    // County visibility comes from AddressInfo.IsCountyVisible here, not from the
                    // field's own IsVisible.
                    if (ContactInfoDetails.ContactInfo.AddressInfo.County != null && ContactInfoDetails.ContactInfo.AddressInfo.IsCountyVisible)
                    {
                        inputMainGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                        Label countyLabel = new Label
                        {
                            AutomationId = "ContactInfoCountyLabel",
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            FormattedText = new FormattedString
                            {
                                Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.County.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                            }
                        };
                        Grid.SetRow(countyLabel, 0);
                        inputMainGrid.Children.Add(countyLabel);

                        TelnotraEntry countyEntry = new TelnotraEntry
                        {
                            AutomationId = "ContactInfoCountyEntry",
                            FrameStyle = "entryTextWrapper",
                            EntryStyle = "entryText",
                            ClearCommand = ClearCommand,
                            CommandParameter = "county"
                        };

                        countyEntry.SetBinding(TelnotraEntry.TextProperty, "County", BindingMode.TwoWay);
                        Grid.SetRow(countyEntry, 1);
                        inputMainGrid.Children.Add(countyEntry);

                        Grid.SetRow(inputMainGrid, row);
                        ContactInfoGrid.Children.Add(inputMainGrid);
                        row = row + 1;
                    }
                    #endregion Address

                    #region PreferredAddress

                    // Unlike the earlier blocks, the FRS sections from here on add their own row
                    // definition as they are built.
                    if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.FRS.ToString())
                    {
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        var dividerHeaderGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
                        BoxView dividerHeader = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                        Grid.SetColumn(dividerHeader, 0);
                        dividerHeaderGrid.Children.Add(dividerHeader);

                        // Section title from the Preferred_Mailing_Address resource key.
                        Label dividerLabel = new Label { FormattedText = CultureUtility.GetResxNameByValue("Preferred_Mailing_Address", false), AutomationId = "ContactInfoPreferredMailingAddressLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                        Grid.SetColumn(dividerLabel, 1);
                        dividerHeaderGrid.Children.Add(dividerLabel);

                        BoxView dividerFooter = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                        Grid.SetColumn(dividerFooter, 2);
                        dividerHeaderGrid.Children.Add(dividerFooter);

                        Grid.SetRow(dividerHeaderGrid, row);
                        ContactInfoGrid.Children.Add(dividerHeaderGrid);
                        row = row + 1;
                    }

                    #endregion
                    #region Checkbox

                    if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.FRS.ToString())
                    {
                        // Row for the same-as-main switch.
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        // The switch is disabled in read-only mode by disabling its container.
                        var checkboxGrid = new Grid { Margin = new Thickness(0, 0, 0, 16), ColumnSpacing = 5, IsEnabled = EnableEditMode };
                        // An auto-width column for the switch and a star column for its label.
                        checkboxGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        checkboxGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                        // IsToggled is set from the current value before the two-way binding takes
                        // over.
                        Switch sameAsPrimaryAddressCheck = new Switch { IsToggled = SameAsPrimaryAddressCheck, Style = (Style)Application.Current.Resources["switchColor"], VerticalOptions = LayoutOptions.StartAndExpand };
                        // Two-way, so toggling the switch writes SameAsPrimaryAddressCheck, whose
                        // setter hides or shows the preferred block.
                        sameAsPrimaryAddressCheck.SetBinding(Switch.IsToggledProperty, "SameAsPrimaryAddressCheck", BindingMode.TwoWay);
                        Grid.SetColumn(sameAsPrimaryAddressCheck, 0);
                        checkboxGrid.Children.Add(sameAsPrimaryAddressCheck);

                        // Label text from the Same_As_Main_Address resource key.
                        Label sameAdressLabel = new Label { Text = CultureUtility.GetResxNameByValue("Same_As_Main_Address", false), Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], FontFamily = "FontItalic", AutomationId = "ContactInfoSwitchLabel", VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center };
                        Grid.SetColumn(sameAdressLabel, 1);
                        checkboxGrid.Children.Add(sameAdressLabel);

                        Grid.SetRow(checkboxGrid, row);
                        ContactInfoGrid.Children.Add(checkboxGrid);
                        row = row + 1;
                    }

                    #endregion

                    #region PreferredAddress

                    if (App.UserSession.CurrentUserInfo.EmpClassID == EmployeeClass.FRS.ToString())
                    {
                        // Row that holds the whole nested preferred-address grid.
                        ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        var prefAddressGrid = new Grid { RowSpacing = 0, Margin = new Thickness(0, 10, 0, 10) };
                        // The whole preferred block is shown or hidden through
                        // IsPrefMailAddVisible, which SameAsPrimaryAddressCheck sets to its
                        // inverse.
                        prefAddressGrid.SetBinding(VisualElement.IsVisibleProperty, "IsPrefMailAddVisible", BindingMode.Default);
                        // The preferred fields have their own row counter inside the nested grid,
                        // starting at 0.
                        int prefRow = 0;
                        // Preferred fields are shown whenever they exist, and their IsVisible
                        // flags are not checked.
                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredAddress1 != null)
                        {

                            var prefAddress1Grid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                            Label prefAddress1CaptionLabel = new Label
                            {
                                AutomationId = "ContactInfoPrefAddress1Label",
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                FormattedText = new FormattedString
                                {
                                    Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.PreferredAddress1.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                                }
                            };
                            Grid.SetRow(prefAddress1CaptionLabel, 0);
                            prefAddress1Grid.Children.Add(prefAddress1CaptionLabel);

                            TelnotraEntry prefAddress1EntryField = new TelnotraEntry
                            {
                                AutomationId = "ContactInfoPrefAddress1Entry",
                                FrameStyle = "entryTextWrapper",
                                EntryStyle = "entryText",
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefaddress1"
                            };

                            // The preferred entries bind with BindingMode.Default, so their
                            // direction follows the default mode of TelnotraEntry.TextProperty.
                            // The city entry below asks for two-way explicitly.
                            prefAddress1EntryField.SetBinding(TelnotraEntry.TextProperty, "PrefAddress1", BindingMode.Default);
                            Grid.SetRow(prefAddress1EntryField, 1);
                            prefAddress1Grid.Children.Add(prefAddress1EntryField);

                            Grid.SetRow(prefAddress1Grid, prefRow);
                            prefAddressGrid.Children.Add(prefAddress1Grid);

                            prefRow = prefRow + 1;
                        }

                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredAddress2 != null)
                        {
                            var prefAddress2Grid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                            // No required marker on the second preferred address line.
                            Label prefAddress2CaptionLabel = new Label { AutomationId = "ContactInfoPrefAddress2Label", FormattedText = ContactInfoDetails.ContactInfo.AddressInfo.PreferredAddress2.Caption, Style = (Style)Application.Current.Resources["formPage_inputGroup_label"] };
                            Grid.SetRow(prefAddress2CaptionLabel, 0);
                            prefAddress2Grid.Children.Add(prefAddress2CaptionLabel);

                            TelnotraEntry prefAddress2EntryField = new TelnotraEntry
                            {
                                AutomationId = "ContactInfoPrefAddress2Entry",
                                FrameStyle = "entryTextWrapper",
                                EntryStyle = "entryText",
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefaddress2"
                            };

                            prefAddress2EntryField.SetBinding(TelnotraEntry.TextProperty, "PrefAddress2", BindingMode.Default);
                            Grid.SetRow(prefAddress2EntryField, 1);
                            prefAddress2Grid.Children.Add(prefAddress2EntryField);

                            Grid.SetRow(prefAddress2Grid, prefRow);
                            prefAddressGrid.Children.Add(prefAddress2Grid);

                            prefRow = prefRow + 1;
                        }

                        // The preferred zip is marked required on screen.
                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredZip != null)
                        {
                            var prefZIPGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                            Label prefZIPCaptionLabel = new Label
                            {
                                AutomationId = "ContactPrefInfoZipLabel",
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                FormattedText = new FormattedString
                                {
                                    Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.PreferredZip.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                                }
                            };
                            Grid.SetRow(prefZIPCaptionLabel, 0);
                            prefZIPGrid.Children.Add(prefZIPCaptionLabel);

                            TelnotraEntry prefZIPEntryField = new TelnotraEntry
                            {
                                AutomationId = "ContactInfoPrefZipEntry",
                                FrameStyle = "entryTextWrapper",
                                EntryStyle = "entryText",
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefzip"
                            };

                            prefZIPEntryField.SetBinding(TelnotraEntry.TextProperty, "PrefZip", BindingMode.Default);
                            Grid.SetRow(prefZIPEntryField, 1);
                            prefZIPGrid.Children.Add(prefZIPEntryField);

                            Grid.SetRow(prefZIPGrid, prefRow);
                            prefAddressGrid.Children.Add(prefZIPGrid);
                            prefRow = prefRow + 1;
                        }

                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredCity != null)
                        {
                            var prefCityGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                            Label prefCityCaptionLabel = new Label
                            {
                                AutomationId = "ContactInfoPrefCityLabel",
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                FormattedText = new FormattedString
                                {
                                    Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.PreferredCity.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                                }
                            };
                            Grid.SetRow(prefCityCaptionLabel, 0);
                            prefCityGrid.Children.Add(prefCityCaptionLabel);

                            TelnotraEntry prefCityEntryField = new TelnotraEntry
                            {
                                AutomationId = "ContactInfoPrefCityEntry",
                                FrameStyle = "entryTextWrapper",
                                EntryStyle = "entryText",
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefcity"
                            };

                            // Bound two-way explicitly, unlike the other preferred entries.
                            prefCityEntryField.SetBinding(TelnotraEntry.TextProperty, "PrefCity", BindingMode.TwoWay);
                            Grid.SetRow(prefCityEntryField, 1);
                            prefCityGrid.Children.Add(prefCityEntryField);

                            Grid.SetRow(prefCityGrid, prefRow);
                            prefAddressGrid.Children.Add(prefCityGrid);

                            prefRow = prefRow + 1;
                        }

                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredCountryCode != null)
                        {
                            // Sends 54, which opens the shared country list bound to
                            // SelectedPrefCountry.
                            TelnotraDropDownEntry prefCountryCodeEntry = new TelnotraDropDownEntry
                            {
                                AutomationId = "ContactInfoPrefCountryReadOnlyEntry",
                                Caption = ContactInfoDetails.ContactInfo.AddressInfo.PreferredCountryCode.Caption,
                                IsClearedEnable = true,
                                IsRequired = true,
                                TappedCommand = CommonSelectionCommand,
                                TappedCommandParameter = 54,
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefcountry"
                            };

                            // Bound to the selected country object's name, so it shows blank until
                            // a preferred country is resolved or picked.
                            prefCountryCodeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedPrefCountry.CountryName", BindingMode.Default);

                            Grid.SetRow(prefCountryCodeEntry, prefRow);
                            prefAddressGrid.Children.Add(prefCountryCodeEntry);
                            prefRow = prefRow + 1;
                        }

                        // Sends 55. SelectState always fetches the preferred country's states
                        // before this list opens.
                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredState != null)
                        {
                            TelnotraDropDownEntry prefStateEntry = new TelnotraDropDownEntry
                            {
                                AutomationId = "ContactInfoPrefStateReadOnlyEntry",
                                Caption = ContactInfoDetails.ContactInfo.AddressInfo.PreferredState.Caption,
                                IsClearedEnable = true,
                                IsRequired = true,
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefstate",
                                TappedCommand = CommonSelectionCommand,
                                TappedCommandParameter = 55,
                            };

                            // Shows the selected preferred state's name, and stays blank while no
                            // state is chosen.
                            prefStateEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedPrefState.StateName", BindingMode.Default);

                            Grid.SetRow(prefStateEntry, prefRow);
                            prefAddressGrid.Children.Add(prefStateEntry);

                            prefRow = prefRow + 1;
                        }

                        // The preferred county uses the same IsCountyVisible flag as the main
                        // county.
                        if (ContactInfoDetails.ContactInfo.AddressInfo.PreferredCounty != null && ContactInfoDetails.ContactInfo.AddressInfo.IsCountyVisible)
                        {
                            var prefCountyGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
                            Label prefCountyCaptionLabel = new Label
                            {
                                AutomationId = "ContactInfoPrefCountyLabel",
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                FormattedText = new FormattedString
                                {
                                    Spans = {
                                new Span { Text = ContactInfoDetails.ContactInfo.AddressInfo.PreferredCounty.Caption },
                                new Span { Text = " *" ,TextColor = Color.Red}
                            }
                                }
                            };
                            Grid.SetRow(prefCountyCaptionLabel, 0);
                            prefCountyGrid.Children.Add(prefCountyCaptionLabel);

                            TelnotraEntry prefCountyEntryField = new TelnotraEntry
                            {
                                AutomationId = "ContactInfoPrefCountyEntry",
                                FrameStyle = "entryTextWrapper",
                                EntryStyle = "entryText",
                                ClearCommand = ClearCommand,
                                CommandParameter = "prefcounty"
                            };

                            prefCountyEntryField.SetBinding(TelnotraEntry.TextProperty, "PrefCounty", BindingMode.Default);
                            Grid.SetRow(prefCountyEntryField, 1);
                            prefCountyGrid.Children.Add(prefCountyEntryField);

                            Grid.SetRow(prefCountyGrid, prefRow);
                            prefAddressGrid.Children.Add(prefCountyGrid);

                            prefRow = prefRow + 1;
                        }

                        // The nested grid fills a single row of the outer grid, however many
                        // fields it holds.
                        Grid.SetRow(prefAddressGrid, row);
                        ContactInfoGrid.Children.Add(prefAddressGrid);
                        row++;
                    }

                    #endregion

                    // A fixed 15-unit row at the end adds bottom spacing.
                    ContactInfoGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });
                    row = row + 1;
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves ContactInfoGrid with whatever rows and children were added
                // before it.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the state list for the main address (51) or the preferred address (55). A cached
        /// state list is reused for the main address. The preferred address always fetches a fresh
        /// list. A tap while IsBusy is set is ignored.
        /// </summary>
        private void SelectState()
        {
            try
            {
                // Nothing opens for either code until the matching country has been chosen.
                if (commonSelection == 51 && SelectedCountry != null && SelectedCountry.CountryCode != null)
                {
                    // Example: states cached for "US" open at once while SelectedCountry is still
                    // "US". After a country change the codes differ, or the cascade has emptied
                    // the list, so the else branch fetches instead.
                    if (StateResponse?.States != null && StateResponse?.States.Count > 0 && _statesCountryCode == SelectedCountry.CountryCode)
                    {
                        LoadCommonList();
                    }
                    else if (SelectedCountry != null && SelectedCountry.CountryCode != null)
                    {
                        // Ignores the tap while GetCountryState or an earlier tap is still
                        // loading, so no second request starts.
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;

                        StatesRequest request = new StatesRequest()
                        {
                            CountryID = SelectedCountry.CountryCode,
                            LoggedonUser = App.UserSession.LoggedonUser
                        };

                        ServiceCaller.CallHostService<StatesRequest, StatesResponse>(request, "GetStatesRequest", stateResponseObject =>
                        {
                            try
                            {
                                StateResponse = stateResponseObject;
                                // Recorded together with the response, so the next tap for the
                                // same country reuses it.
                                _statesCountryCode = request.CountryID;
                                // Runs inside the callback and reads commonSelection at that
                                // moment, which is still 51 unless another picker was tapped in
                                // the meantime.
                                LoadCommonList();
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
                else if (commonSelection == 55 && SelectedPrefCountry != null && SelectedPrefCountry.CountryCode != null)
                {
                    // The same busy guard for the preferred state list.
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    StatesRequest request = new StatesRequest()
                    {
                        CountryID = SelectedPrefCountry.CountryCode,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<StatesRequest, StatesResponse>(request, "GetStatesRequest", stateResponseObject =>
                    {
                        try
                        {
                            // The preferred list is replaced on every tap, so an earlier preferred
                            // response is never reused.
                            _prefStateResponse = stateResponseObject;
                            LoadCommonList();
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the country list, fetching it first if it is missing or empty. This uses the
        /// parent page's busy flag, so taps while the parent is busy are ignored.
        /// </summary>
        private void GetCountry()
        {
            try
            {
                // Reuses the list that GetCountryState loaded. Both codes, 50 and 54, arrive here.
                if (CountriesResponse != null && CountriesResponse.Countries.Count > 0)
                {
                    LoadCommonList();
                }
                else
                {
                    // This guard uses the parent's flag, so it does not wait for the constructor's
                    // lookups, which set this model's IsBusy.
                    if (BaseEnrollmentPageViewModel.IsBusy)
                    {
                        return;
                    }
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    CountriesRequest request = new CountriesRequest
                    {
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<CountriesRequest, CountriesResponse>(request, "GetCountriesRequest", countriesResponseObject =>
                    {
                        try
                        {
                            CountriesResponse = countriesResponseObject;
                            // Opens whichever country list commonSelection names, 50 or 54.
                            LoadCommonList();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Checks the phone and alt phone against the digit counts allowed for their calling codes.
        /// It first strips "-", "+", "(", ")" and spaces, then requires digits only and a length
        /// that appears in the service's comma-separated list. Example: "(555) 123-4567" becomes
        /// "5551234567", 10 digits, which passes if the service returns "10" or "7,10". It stops at
        /// the first failure, so the alt phone is not checked when the main phone fails.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            // Starts as valid, and only a failing phone check turns it false. A phone with no text
            // is not checked at all.
            bool isValid = true;
            error = string.Empty;
            // The characters removed before counting are the hyphen, the plus sign, both
            // parentheses and the space. Other separators, such as dots, remain and then fail the
            // digits-only test.
            string removeNumberFormat = @"[-+() ]";
            // Digits only. The * also accepts an empty string, so a number made only of formatting
            // characters has length 0 and passes only if "0" is in the allowed list.
            string checkCharacterIsNumber = @"^[0-9]*$";
            // phone validation
            if (!string.IsNullOrEmpty(Phone) && SelectedCallingCode != null)
            {
                // Blocks the calling thread until the service replies, so validation finishes
                // before the save request is built.
                string result = Task.Run(() => GetAllowedDigitByCountryCode(SelectedCallingCode.Name)).Result;
                // Example: "7,10" splits into "7" and "10", and the stripped length must equal one
                // of them.
                string[] arr = result.Split(',');
                var contactPhone = System.Text.RegularExpressions.Regex.Replace(Phone, removeNumberFormat, "");

                // The length is compared as text against each listed value, so " 10" with a space
                // would not match "10".
                if (!arr.Contains(contactPhone.Length.ToString()) || !System.Text.RegularExpressions.Regex.IsMatch(contactPhone, checkCharacterIsNumber))
                {
                    isValid = false;
                    // The {XX} placeholder is replaced with the raw allowed-digit list, for
                    // example "7,10".
                    error = CultureUtility.GetResxNameByValue("INVALID_PHONE_NUMBER_ERROR", false).Replace("{XX}", result.ToString());
                    return isValid;
                }
            }

            // alt phone validation
            if (!string.IsNullOrEmpty(AltPhone) && SelectedAltCallingCode != null)
            {
                // The same lookup for the alternate calling code. It only runs when the main phone
                // passed or was skipped.
                string result = Task.Run(() => GetAllowedDigitByCountryCode(SelectedAltCallingCode.Name)).Result;
                string[] arr = result.Split(',');
                var contactAltPhone = System.Text.RegularExpressions.Regex.Replace(AltPhone, removeNumberFormat, "");

                if (!arr.Contains(contactAltPhone.Length.ToString()) || !System.Text.RegularExpressions.Regex.IsMatch(contactAltPhone, checkCharacterIsNumber))
                {
                    isValid = false;
                    error = CultureUtility.GetResxNameByValue("INVALID_PHONE_NUMBER_ERROR", false).Replace("{XX}", result.ToString());
                    return isValid;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Asks the service for the allowed phone lengths for one calling code, as a
        /// comma-separated string.
        /// </summary>
        private async Task<string> GetAllowedDigitByCountryCode(String countryCode)
        {
            // Returned unchanged if the callback never sets it. In that case any number with at
            // least one digit fails the length check.
            string allowedDigit = "0";

            // The calling code's Name is sent as CountryCode.
            AllowedDigitInPhoneByCountryCodeRequest request = new AllowedDigitInPhoneByCountryCodeRequest
            {
                CountryCode = countryCode,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // The method returns allowedDigit after the awaited call, holding whatever the
            // callback has stored by then.
            await ServiceCaller.CallHostService<AllowedDigitInPhoneByCountryCodeRequest, AllowedDigitInPhoneByCountryCodeResponse>(request, "AllowedDigitInPhoneByCountryCodeRequest", response =>
            {
                allowedDigit = response.AllowedDigit;
            });
            return allowedDigit;
        }

        /// <summary>
        /// Empties the field named by the entry's CommandParameter. The keys must match the
        /// CommandParameter strings given when the grid was built, and unknown keys do nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {

                // The keys are the lowercase CommandParameter strings set in LoadContactInfoGrid.
                switch (fieldName)
                {
                    case "firstname": FirstName = string.Empty; break;
                    case "lastname": LastName = string.Empty; break;
                    case "midname": MidName = string.Empty; break;
                    case "preferredname": PreferredName = string.Empty; break;
                    case "previousname": PreviousName = string.Empty; break;
                    // Both the id and the caption are reset. The caption setter would also zero
                    // the id on an empty value.
                    case "phonetypeid": PhoneNumberTypeID = 0; PhoneNumberCaption = string.Empty; break;
                    case "phone": Phone = string.Empty; break;
                    case "altphonetypeid": AlternatePhoneNumberTypeID = 0; AlternatePhoneNumberCaption = string.Empty; break;
                    case "altphone": AltPhone = string.Empty; break;
                    case "address1": Address1 = string.Empty; break;
                    case "address2": Address2 = string.Empty; break;
                    case "zip": Zip = string.Empty; break;
                    case "city": City = string.Empty; break;
                    case "county": County = string.Empty; break;
                    // Clearing the country name cascades through its setter and also clears the
                    // country code, selected country, state and cached states.
                    case "countryname": CountryName = string.Empty; break;
                    // An empty state name clears StateCode and sets StateRecId to null, but
                    // SelectedState keeps the previous state object.
                    case "statename": StateName = string.Empty; break;
                    case "prefaddress1": PrefAddress1 = string.Empty; break;
                    case "prefaddress2": PrefAddress2 = string.Empty; break;
                    case "prefzip": PrefZip = string.Empty; break;
                    case "prefcity": PrefCity = string.Empty; break;
                    case "prefcounty": PrefCounty = string.Empty; break;
                    // Clearing the preferred country leaves SelectedPrefState unchanged. With a
                    // null country, the save sends "-1" as the preferred country code.
                    case "prefcountry": SelectedPrefCountry = null; break;
                    case "prefstate": SelectedPrefState = null; break;
                    // The calling-code entry binds SelectedCallingCode.Value, so it goes blank.
                    // The save then sends an encrypted "-1", and CheckValidation skips the main
                    // phone.
                    case "phonecallingcode": SelectedCallingCode = null; break;
                    case "altphonecallingcode": SelectedAltCallingCode = null; break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Row template for the shared picker. Each code binds the item property that its list type
        /// exposes: CountryName for countries, StateName for states, and Value for dropdown items.
        /// </summary>
        private StackLayout GeTemplate()
        {
            // Each cell is a label above a divider line.
            StackLayout stackLayoutForm = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "ContactInfoTitileStackLayout",
            };

            Label menuLabel = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "ContactInfoTitileLabel" };
            // This switch runs each time a cell is created, because GeTemplate is called from the
            // DataTemplate factory, so commonSelection must hold the picker code while the rows
            // render. For 0 or an unknown code, the label gets no binding and shows nothing.
            switch (commonSelection)
            {
                case 50:
                case 54:
                    menuLabel.SetBinding(Label.TextProperty, "CountryName", BindingMode.Default);
                    break;
                case 51:
                case 55:
                    menuLabel.SetBinding(Label.TextProperty, "StateName", BindingMode.Default);
                    break;
                case 52:
                case 53:
                case 56:
                case 57:
                    menuLabel.SetBinding(Label.TextProperty, "Value", BindingMode.Default);
                    break;
            }
            stackLayoutForm.Children.Add(menuLabel);

            BoxView boxViewForm = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "ContactInfoTitileBoxView" };
            stackLayoutForm.Children.Add(boxViewForm);

            return stackLayoutForm;
        }

        /// <summary>
        /// Configures the shared ListView for the current commonSelection and then navigates to the
        /// selection page.
        /// </summary>
        private void LoadCommonList()
        {
            // Search is hidden by default and turned on only for the calling-code lists.
            IsVisibleSearch = false;
            // The factory calls GeTemplate for every cell it creates.
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                return new ViewCell() { View = GeTemplate() };
            });

            // A new ListView replaces the old one, so the bindings from an earlier picker do not
            // carry over.
            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = dataTemplate,
                AutomationId = "ContactInfoCommonList"
            };
            // Tapping an item runs SelectedItemCommand, which navigates back. The chosen value
            // reaches the view model through the SelectedItem binding, not through the command.
            CommonListView.Behaviors.Add(new EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });
            // Each case sets the page title, the items, and the property that receives the tapped
            // item.
            switch (commonSelection)
            {
                case 50:
                    TitleName = CultureUtility.GetResxNameByValue("Country", false);
                    // The countries are assigned directly. A null CountriesResponse throws here,
                    // and the caller's catch logs it without navigating.
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedCountry", BindingMode.Default);
                    break;
                case 51:
                    TitleName = CultureUtility.GetResxNameByValue("State", false);
                    // Reads the cached main-country states, or the ones just fetched.
                    CommonListView.ItemsSource = StateResponse.States;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedState", BindingMode.Default);
                    break;
                case 54:
                    TitleName = CultureUtility.GetResxNameByValue("Country", false);
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    // The same country list as code 50, but the pick goes to SelectedPrefCountry.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedPrefCountry", BindingMode.Default);
                    break;
                case 55:
                    TitleName = CultureUtility.GetResxNameByValue("State", false);
                    // The preferred states fetched by the most recent tap on the preferred state
                    // entry.
                    CommonListView.ItemsSource = _prefStateResponse.States;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedPrefState", BindingMode.Default);
                    break;
                case 52:
                    TitleName = CultureUtility.GetResxNameByValue("Phone", false);
                    CommonListView.ItemsSource = PhoneNumberList;
                    // The pick lands in SelectedPhoneType, whose setter derives PhoneNumberTypeID
                    // and PhoneNumberCaption.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedPhoneType", BindingMode.Default);
                    break;
                case 53:
                    TitleName = CultureUtility.GetResxNameByValue("Phone", false);
                    CommonListView.ItemsSource = AltPhoneNumberList;
                    // The pick lands in SelectedAltPhoneType, which derives the alternate id and
                    // caption.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedAltPhoneType", BindingMode.Default);
                    break;
                case 56:
                    TitleName = CultureUtility.GetResxNameByValue("Country_Code", false);
                    // The calling-code lists bind ItemsSource to CallingCodesList instead of
                    // assigning it once, so the SearchText filter updates the visible list.
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, "CallingCodesList", BindingMode.Default);
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedCallingCode", BindingMode.Default);
                    // Only codes 56 and 57 turn the search box on.
                    IsVisibleSearch = true;
                    break;
                case 57:
                    TitleName = CultureUtility.GetResxNameByValue("Country_Code", false);
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, "CallingCodesList", BindingMode.Default);
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedAltCallingCode", BindingMode.Default);
                    IsVisibleSearch = true;
                    break;
            }

            // Navigation is posted to the main thread because this method also runs from service
            // callbacks.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Opens a new DynamicSelectionPage with this view model passed along. Every picker
                // uses that page type and differs only in CommonListView and TitleName.
                AppNavigationService.NavigateTo<ContactInfoPageViewModel>(new DynamicSelectionPage(), this);
            });
        }

        /// <summary>
        /// Saves the step and reports the outcome through callback. In read-only mode nothing is
        /// sent and callback gets true. If validation fails, an error dialog is shown and callback
        /// is not called.
        /// </summary>
        public async void SaveContactInfo(Action<bool> callback)
        {
            try
            {

                // Filled by CheckValidation through its out parameter.
                string error = string.Empty;

                if (EnableEditMode)
                {
                    // CheckValidation runs on a thread-pool thread, so its blocking service calls
                    // do not block the caller. error is read after the await completes.
                    if (await Task.Run(() => CheckValidation(out error)))
                    {
                        // The parent's flag stays set until the save callback's finally clears it.
                        BaseEnrollmentPageViewModel.IsBusy = true;
                        // Names and address fields are sent as plain text. Phone numbers, phone
                        // type ids and calling codes are encrypted with
                        // CryptographyHelper.EncryptStringIncludeIV, and a missing calling code is
                        // sent as an encrypted "-1".
                        SaveContactInfoRequest request = new SaveContactInfoRequest
                        {
                            EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                            EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                            ContactInfo = new ContactInfo
                            {
                                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                                FirstName = new CustomizedField { FieldValue = FirstName },
                                PreferredName = new CustomizedField { FieldValue = PreferredName },
                                LastName = new CustomizedField { FieldValue = LastName },
                                MidName = new CustomizedField { FieldValue = MidName },
                                EnrollmentStatusID = ContactInfoDetails.ContactInfo.EnrollmentStatusID,
                                PreviousName = new CustomizedField { FieldValue = PreviousName },
                                PhoneInfo = new PhoneInfo
                                {
                                    AltPhone = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(AltPhone) },
                                    AltPhoneTypeID = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(Convert.ToString(AlternatePhoneNumberTypeID)) },
                                    Phone = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(Phone) },
                                    PhoneTypeID = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(Convert.ToString(PhoneNumberTypeID)) },
                                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                                    ContactNumberCallingCountryCode = new CustomizedField { FieldValue = SelectedCallingCode != null ? CryptographyHelper.EncryptStringIncludeIV(SelectedCallingCode.Name) : CryptographyHelper.EncryptStringIncludeIV("-1") },
                                    AltPhoneCallingCountryCode = new CustomizedField { FieldValue = SelectedAltCallingCode != null ? CryptographyHelper.EncryptStringIncludeIV(SelectedAltCallingCode.Name) : CryptographyHelper.EncryptStringIncludeIV("-1") }
                                },
                                AddressInfo = new AddressInfo
                                {
                                    Address1 = new CustomizedField { FieldValue = Address1 },
                                    Address2 = new CustomizedField { FieldValue = Address2 },
                                    Zip = new CustomizedField { FieldValue = Zip },
                                    City = new CustomizedField { FieldValue = City },
                                    CountryCode = new CustomizedField { FieldValue = !string.IsNullOrEmpty(CountryCode) ? CountryCode : "-1" },
                                    State = new CustomizedField { FieldValue = !string.IsNullOrEmpty(StateName) ? StateName : null },
                                    StateRecID = new CustomizedField { FieldValue = !string.IsNullOrEmpty(StateRecId) ? StateRecId : null },
                                    IsCountyVisible = (bool)ContactInfoDetails?.ContactInfo?.AddressInfo?.IsCountyVisible,
                                    County = new CustomizedField { FieldValue = !string.IsNullOrEmpty(County) ? County : null },
                                    SameAsPrimaryAddressCheck = SameAsPrimaryAddressCheck,
                                    PreferredAddress1 = new CustomizedField { FieldValue = !string.IsNullOrEmpty(PrefAddress1) ? PrefAddress1 : null },
                                    PreferredAddress2 = new CustomizedField { FieldValue = !string.IsNullOrEmpty(PrefAddress2) ? PrefAddress2 : null },
                                    PreferredZip = new CustomizedField { FieldValue = !string.IsNullOrEmpty(PrefZip) ? PrefZip : null },
                                    PreferredCity = new CustomizedField { FieldValue = !string.IsNullOrEmpty(PrefCity) ? PrefCity : null },
                                    PreferredCountryCode = new CustomizedField { FieldValue = SelectedPrefCountry != null ? SelectedPrefCountry.CountryCode : "-1" },
                                    PreferredState = new CustomizedField { FieldValue = SelectedPrefState != null ? SelectedPrefState.StateCode : null },
                                    PreferredStateRecID = new CustomizedField { FieldValue = !string.IsNullOrEmpty(PrefStateRecId) ? PrefStateRecId : null },
                                    PreferredCounty = new CustomizedField { FieldValue = !string.IsNullOrEmpty(PrefCounty) ? PrefCounty : null }
                                }
                            },
                            LoggedonUser = App.UserSession.LoggedonUser
                        };

                        // The response callback decides the outcome, and SaveContactInfo has
                        // already returned by the time it runs.
                        ServiceCaller.CallHostService<SaveContactInfoRequest, SaveContactInfoResponse>(request, "SaveContactInfoRequest", response =>
                        {
                            try
                            {
                                // On failure the service message is shown before callback(false),
                                // so the caller does not move on.
                                if (response.ResultSuccess)
                                {
                                    // Success hands true to the caller.
                                    callback.Invoke(true);
                                }
                                else
                                {
                                    // The service's message is shown to the user.
                                    DialogService.ShowMessage(response);
                                    callback.Invoke(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Runs in finally, so the parent's busy flag is cleared even when
                                // the callback throws.
                                BaseEnrollmentPageViewModel.IsBusy = false;
                            }
                        });
                    }
                    else if (!string.IsNullOrEmpty(error))
                    {
                        // The error text already lists the allowed lengths for the calling code
                        // that failed.
                        DialogService.InfoDailog(error);
                    }
                }
                else
                {
                    callback.Invoke(true);
                }
            }
            catch (Exception ex)
            {
                // An exception before the request is sent is only logged, and callback is not
                // called.
                LoggerService.LogException(ex);
            }
        }

        private ICommand _clearCommand;

        public ICommand ClearCommand
        {
            get
            {
                // Created lazily once, and every entry shares this command instance.
                return _clearCommand ??= new Command<string>(HandleClearCommand);
            }
            set
            {
                // Entries received the command when the grid was built, so replacing it here does
                // not reach entries that already exist.
                _clearCommand = value;
            }
        }

        private ICommand _commonSelectionCommand;

        public ICommand CommonSelectionCommand
        {
            get
            {
                // Stores the tapped picker's code before dispatching, because the list loaders
                // read commonSelection, including inside asynchronous callbacks.
                return _commonSelectionCommand ??= new Command<int>((int obj) =>
                {
                    try
                    {
                        commonSelection = obj;
                        switch (commonSelection)
                        {
                            // The country codes go through GetCountry, which may fetch the list
                            // first.
                            case 50:
                            case 54:
                                {
                                    GetCountry();
                                    break;
                                }
                            // The state codes go through SelectState, which needs the matching
                            // country to be chosen.
                            case 51:
                            case 55:
                                {
                                    SelectState();
                                    break;
                                }
                            // The phone type and calling-code lists are already loaded, so they
                            // open at once.
                            case 52:
                            case 53:
                            case 56:
                            case 57:
                                {
                                    LoadCommonList();
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            set
            {
                // Same as ClearCommand: the entries keep the instance they got at build time.
                _commonSelectionCommand = value;
            }
        }

        private ICommand _selectedItemCommand;

        public ICommand SelectedItemCommand
        {
            get
            {
                // Runs on ItemTapped from the shared list. Its can-execute check returns false
                // while this model's IsBusy is set.
                return _selectedItemCommand ??= new Command<object>((object obj) =>
                {
                    try
                    {
                        // Only navigation happens here. The tapped item has already reached its
                        // target property.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Always resets to 0 after a pick, including when navigating back fails.
                        commonSelection = 0;
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _selectedItemCommand = value;
            }
        }
        #endregion
    }
}
