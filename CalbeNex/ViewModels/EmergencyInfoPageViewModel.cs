/*
 * Backs the emergency-contact page of an enrollment flow. It copies a loaded EmergencyInfoResponse
 * into bindable fields, lets the user pick values from lists, checks phone numbers and sends the
 * edited contact to the host service. The constructor fills the fields through
 * SetEmergencyInfoDetails and starts GetCountryState, which fetches countries and then states to
 * restore the saved address choices. Every picker takes one path: CommonSelectionCommand stores a
 * field code in commonSelection, an optional fetch runs, LoadCommonList builds a ListView bound to
 * the matching property, and GeTemplate reads the same code to label each row.
 * BaseEnrollmentPageViewModel.IsBusy is the shared flag set around each service call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// Exposes one property per form field. It keeps the loaded response so captions, relation
    /// lists and flags such as IsCountyVisible can be read from it again when saving.
    /// </summary>
    class EmergencyInfoPageViewModel : BaseDetailViewModel
    {
        #region Properties
        /// <summary>
        /// Owner page view model, of which only the IsBusy flag is used here. GetCountry and
        /// SelectState return without doing anything while it is true, and each service callback
        /// sets it back to false in a finally block.
        /// </summary>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        EmergencyInfoResponse _emergencyInfoResponse;
        public EmergencyInfoResponse EmergencyInfoResponse
        {
            // Creates an empty response on first read when the field is null, so reads never
            // return null. Nested members such as EmergencyInfo may still be null.
            get => _emergencyInfoResponse ?? (_emergencyInfoResponse = new EmergencyInfoResponse());
            set => SetProperty(ref _emergencyInfoResponse, value);
        }

        /// <summary>
        /// Name holds the calling-code value. It is matched against the saved
        /// ContactNumberCallingCountryCode on load and sent back on save, with "-1" when nothing is
        /// selected.
        /// </summary>
        DropDownItem _selectedCallingCode;
        public DropDownItem SelectedCallingCode
        {
            get => _selectedCallingCode;
            set { SetProperty(ref _selectedCallingCode, value); }
        }

        /// <summary>
        /// Works like SelectedCallingCode but for the alternate phone, matched and saved through
        /// AltPhoneCallingCountryCode.
        /// </summary>
        DropDownItem _selectedAltCallingCode;
        public DropDownItem SelectedAltCallingCode
        {
            get => _selectedAltCallingCode;
            set { SetProperty(ref _selectedAltCallingCode, value); }
        }


        /// <summary>
        /// One list serves both calling-code pickers, codes 56 and 57 in LoadCommonList.
        /// </summary>
        List<DropDownItem> _countriesCallingCodesList;
        public List<DropDownItem> CountriesCallingCodesList
        {
            get => _countriesCallingCodesList ?? (_countriesCallingCodesList = new List<DropDownItem>());
            set => SetProperty(ref _countriesCallingCodesList, value);
        }

        EmergencyInfo _emergencyInfo;
        public EmergencyInfo EmergencyInfo
        {
            get => _emergencyInfo ?? (_emergencyInfo = new EmergencyInfo());
            set => SetProperty(ref _emergencyInfo, value);
        }

        /// <summary>
        /// Caption of the first enrollment panel, set once in the constructor.
        /// </summary>
        string _titlePage;
        public string TitlePage
        {
            get => _titlePage;
            set
            {
                SetProperty(ref _titlePage, value);
            }
        }

        /// <summary>
        /// Code of the field whose picker is open: 50 country, 51 state, 52 phone type, 53
        /// alternate phone type, 56 and 57 the two calling codes, 68 relation.
        /// CommonSelectionCommand writes it and LoadCommonList reads it. GeTemplate reads it again
        /// whenever a row is built, so it must stay set while the picker is shown.
        /// SelectedItemCommand resets it to 0 after a tap.
        /// </summary>
        int commonSelection;

        /// <summary>
        /// Replaced with a new ListView each time LoadCommonList runs. The getter creates an empty
        /// one only if the property is read before any picker was opened.
        /// </summary>
        ListView _commonListView;
        public ListView CommonListView
        {
            get => _commonListView ?? (_commonListView = new ListView());
            set => SetProperty(ref _commonListView, value);
        }

        string _firstName;
        public string FirstName
        {
            get => _firstName;
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        string _middleName;
        public string MiddleName
        {
            get => _middleName;
            set
            {
                SetProperty(ref _middleName, value);
            }
        }

        string _lastName;
        public string LastName
        {
            get => _lastName;
            set
            {
                SetProperty(ref _lastName, value);
            }
        }

        string _emailAddress;
        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        /// <summary>
        /// Matched by SelectListItem.Value against the saved EmerRelation value, and saved as that
        /// Value.
        /// </summary>
        SelectListItem _selectedRelation;
        public SelectListItem SelectedRelation
        {
            get => _selectedRelation;
            set => SetProperty(ref _selectedRelation, value);
        }

        /// <summary>
        /// Choosing a type also parses its Name into PhoneNumberTypeID, so a Name of "3" gives 3. A
        /// non-numeric Name makes Convert.ToInt32 throw.
        /// </summary>
        DropDownItem _selectedPhoneType;
        public DropDownItem SelectedPhoneType
        {
            get => _selectedPhoneType;
            set
            {
                SetProperty(ref _selectedPhoneType, value);
                // Null, as set by the "phonetype" clear, leaves PhoneNumberTypeID as it was.
                if(value != null)
                {
                    PhoneNumberTypeID = Convert.ToInt32(value.Name);
                }
            }
        }

        /// <summary>
        /// Saved as the phone type only when greater than 0; 0 is sent as null.
        /// </summary>
        int _phoneNumberTypeID;
        public int PhoneNumberTypeID
        {
            get => _phoneNumberTypeID;
            set => SetProperty(ref _phoneNumberTypeID, value);
        }

        string _phone;
        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
            }
        }

        string _altPhone;
        public string AltPhone
        {
            get => _altPhone;
            set
            {
                SetProperty(ref _altPhone, value);
            }
        }

        /// <summary>
        /// Mirrors SelectedPhoneType for the alternate phone and writes AlternatePhoneNumberTypeID.
        /// </summary>
        DropDownItem _selectedAltPhoneType;
        public DropDownItem SelectedAltPhoneType
        {
            get => _selectedAltPhoneType;
            set
            {
                SetProperty(ref _selectedAltPhoneType, value);
                if (value != null)
                {
                    AlternatePhoneNumberTypeID = Convert.ToInt32(value.Name);
                }
            }
        }

        int _alternatePhoneNumberTypeID;
        public int AlternatePhoneNumberTypeID
        {
            get => _alternatePhoneNumberTypeID;
            set => SetProperty(ref _alternatePhoneNumberTypeID, value);
        }

        string _address2;
        public string Address2
        {
            get => _address2;
            set
            {
                SetProperty(ref _address2, value);
            }
        }

        string _address1;
        public string Address1
        {
            get => _address1;
            set
            {
                SetProperty(ref _address1, value);
            }
        }

        string _zip;
        public string Zip
        {
            get => _zip;
            set
            {
                SetProperty(ref _zip, value);
            }
        }

        string _city;
        public string City
        {
            get => _city;
            set
            {
                SetProperty(ref _city, value);
            }
        }

        /// <summary>
        /// Saved as the address StateRecID. The SelectedState setter keeps it in step with the
        /// chosen state, and SetEmergencyInfoDetails also writes the saved value directly.
        /// </summary>
        string _stateRecId;
        public string StateRecId
        {
            get => _stateRecId;
            set => SetProperty(ref _stateRecId, value);
        }

        List<DropDownItem> _phoneTypeList;
        /// <summary>
        /// The backing field is _phoneTypeList. After SetEmergencyInfoDetails finds phone types,
        /// this property and AltPhoneNumberList point to the same list instance.
        /// </summary>
        public List<DropDownItem> PhoneNumberList
        {
            get => _phoneTypeList;
            set =>
                SetProperty(ref _phoneTypeList, value);
        }

        List<SelectListItem> _relationList;
        public List<SelectListItem> RelationList
        {
            get => _relationList;
            set =>
                SetProperty(ref _relationList, value);
        }

        List<DropDownItem> _altPhoneTypeList;
        public List<DropDownItem> AltPhoneNumberList
        {
            get => _altPhoneTypeList;
            set =>
                SetProperty(ref _altPhoneTypeList, value);
        }

        Country _selectedCountry;
        public Country SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                // Read before SetProperty overwrites the field, so the code comparison below sees
                // the old country. Going from no country to any country keeps the current state.
                Country previousCountry = _selectedCountry;
                SetProperty(ref _selectedCountry, value);

                // Clearing or changing the country also clears the state, since a state only has
                // meaning within its country.
                if(value == null || (previousCountry != null && previousCountry.CountryCode != value.CountryCode))
                {
                    SelectedState = null;
                }
            }
        }

        State _selectedState;
        public State SelectedState
        {
            get => _selectedState;
            set
            {
                SetProperty(ref _selectedState, value);
                // Reset to empty first so that clearing the state also clears the ID; a non-null
                // state then writes its StateID.
                StateRecId = string.Empty;
                if (value != null)
                {

                    StateRecId = value.StateID;
                }
            }
        }

        /// <summary>
        /// Serves as a cache for GetCountry: once it holds a non-empty Countries list, the country
        /// picker opens without another fetch.
        /// </summary>
        CountriesResponse _countriesResponse;
        public CountriesResponse CountriesResponse
        {
            get => _countriesResponse;
            set => SetProperty(ref _countriesResponse, value);
        }

        /// <summary>
        /// Replaced on every state fetch, from both GetCountryState and SelectState, so it holds
        /// the states of the last fetch whose callback ran.
        /// </summary>
        StatesResponse _stateResponse;
        public StatesResponse StateResponse
        {
            get => _stateResponse;
            set => SetProperty(ref _stateResponse, value);
        }

        ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // The command parameter is the field key passed to HandleClearCommand.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }

        ICommand _commonSelectionCommand;
        public ICommand CommonSelectionCommand
        {
            // Takes the field code as an int. Code 50 reuses or fetches countries, 51 fetches
            // states for the selected country every time, and the other listed codes open lists
            // already held in memory; 54 and 55 do nothing. The code is stored before the switch
            // because LoadCommonList and GeTemplate read commonSelection rather than a parameter.
            get => _commonSelectionCommand ??
                (_commonSelectionCommand = new Command<int>(
                (int obj) =>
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
                                {
                                    SelectState();
                                    break;
                                }
                            case 52:
                            case 53:
                            case 56:
                            case 57:
                            case 68:
                                LoadCommonList();
                                break;
                            case 54:
                                break;
                            case 55:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            set => _commonSelectionCommand = value;
        }

        ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            // Bound to ItemTapped by LoadCommonList. The tapped item reaches the form through the
            // SelectedItem binding, so this only leaves the picker. The finally block resets
            // commonSelection even when going back throws.
            get => _selectedItemCommand ??
                (_selectedItemCommand = new Command<object>(
                (object obj) =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        commonSelection = 0;
                    }
                }));
            set => _selectedItemCommand = value;
        }
        #endregion

        #region View Model Specific Methods
        /// <summary>
        /// The enrollment view model is assigned first because GetCountryState sets IsBusy on it.
        /// GetCountryState only starts the lookups, and SetEmergencyInfoDetails runs straight after
        /// without waiting. Any exception is logged and stops the remaining steps; for example, a
        /// null EmergencyInfo throws at RelationList and skips both calls.
        /// </summary>
        public EmergencyInfoPageViewModel(EmergencyInfoResponse emergencyInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                EmergencyInfoResponse = emergencyInfo;
                RelationList = EmergencyInfoResponse.EmergencyInfo.RelationshipList;
                // Caption of the first panel. It is empty when there is no template info and null
                // when the panel list is empty.
                TitlePage = EmergencyInfoResponse.EnrollmentTemplateInfo != null ? EmergencyInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault()?.Caption : string.Empty;
                GetCountryState();
                SetEmergencyInfoDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Copies the response into the form fields. Both phone-type lists start empty so the
        /// FirstOrDefault calls below still work when the response has no phone types. A missing
        /// value anywhere in a chain leaves that field null.
        /// </summary>
        void SetEmergencyInfoDetails()
        {
            try
            {
                PhoneNumberList = new List<DropDownItem>();
                AltPhoneNumberList = new List<DropDownItem>();
                if (EmergencyInfoResponse != null)
                {
                    if (EmergencyInfoResponse?.EmergencyInfo != null)
                    {
                        if (EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo != null)
                        {
                            if (EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.PhoneTypeDropDown != null)
                            {
                                // Both properties receive the same list instance.
                                PhoneNumberList = AltPhoneNumberList = EmergencyInfoResponse.EmergencyInfo.PhoneInfo.PhoneTypeDropDown.DropDownItemList;
                            }
                        }
                    }
                }

                if (EmergencyInfoResponse != null)
                {
                    if (EmergencyInfoResponse?.EmergencyInfo != null)
                    {
                        if (EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo != null)
                        {
                            if (EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.CountriesCallingCodesList != null)
                            {
                                // Each calling code is chosen by a Name equal to the saved value.
                                // With no match it stays null and is later saved as "-1".
                                CountriesCallingCodesList = EmergencyInfoResponse.EmergencyInfo.PhoneInfo.CountriesCallingCodesList.DropDownItemList;
                                SelectedCallingCode =
                            CountriesCallingCodesList.FirstOrDefault(x => x.Name == EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.ContactNumberCallingCountryCode?.FieldValue);
                                SelectedAltCallingCode =
                            CountriesCallingCodesList.FirstOrDefault(x => x.Name == EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.AltPhoneCallingCountryCode?.FieldValue);
                            }
                        }
                    }
                }

                // A saved type ID picks the entry with that Name, or null if none matches. Without
                // a saved ID, the first entry is preselected, or null when the list is empty. Each
                // setter also writes its type-ID property.
                SelectedPhoneType =
                    !string.IsNullOrEmpty(EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) ?
                    PhoneNumberList.FirstOrDefault(x => x.Name == EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) :
                    PhoneNumberList.FirstOrDefault();
                SelectedAltPhoneType =
                    !string.IsNullOrEmpty(EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) ?
                     AltPhoneNumberList.FirstOrDefault(x => x.Name == EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) :
                     AltPhoneNumberList.FirstOrDefault();
                // Compares each item's Value with the saved relation after trimming surrounding
                // spaces.
                SelectedRelation = EmergencyInfoResponse?.EmergencyInfo?.RelationshipList
                    ?.FirstOrDefault(x => x.Value == EmergencyInfoResponse?.EmergencyInfo?.EmerRelation?.FieldValue?.Trim());
                FirstName = EmergencyInfoResponse?.EmergencyInfo?.EmerFirstName?.FieldValue;
                MiddleName = EmergencyInfoResponse?.EmergencyInfo?.EmerMidName?.FieldValue;
                LastName = EmergencyInfoResponse?.EmergencyInfo?.EmerLastName?.FieldValue;
                // This runs after the type selections above and replaces the ID their setters
                // wrote. Without a saved type, the ID of the preselected first entry is kept.
                PhoneNumberTypeID = !string.IsNullOrEmpty(EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) ?
                    Convert.ToInt32(EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.PhoneTypeID?.FieldValue) : PhoneNumberTypeID;
                AlternatePhoneNumberTypeID = !string.IsNullOrEmpty(EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) ?
                    Convert.ToInt32(EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.AltPhoneTypeID?.FieldValue) : AlternatePhoneNumberTypeID;
                // Phone, address and email values are copied as they are, nulls included.
                Phone = EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.Phone?.FieldValue;
                AltPhone = EmergencyInfoResponse?.EmergencyInfo?.PhoneInfo?.AltPhone?.FieldValue;
                Address1 = EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address1?.FieldValue;
                Address2 = EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2?.FieldValue;
                Zip = EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Zip?.FieldValue;
                City = EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.City?.FieldValue;
                // Takes the saved ID directly. If the callbacks in GetCountryState assign
                // SelectedState or set the country to null, those setters rewrite StateRecId, to
                // empty when no state matches.
                StateRecId = EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.StateRecID?.FieldValue;
                EmailAddress = EmergencyInfoResponse?.EmergencyInfo?.EmergencyEmailaddress?.FieldValue;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Restores the saved country and state. Countries are fetched first, and the country whose
        /// CountryCode equals the trimmed saved code is selected. Only when one matches are that
        /// country's states fetched and the saved StateRecID matched. Unlike GetCountry and
        /// SelectState, it does not check IsBusy first.
        /// </summary>
        void GetCountryState()
        {
            // Set before the request; the finally block in the callback clears it.
            BaseEnrollmentPageViewModel.IsBusy = true;

            CountriesRequest countriesRequest = new CountriesRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<CountriesRequest, CountriesResponse>(
               countriesRequest, "GetCountriesRequest",
               countriesResponseObject =>
               {
                   try
                   {
                       CountriesResponse = countriesResponseObject;
                       if (CountriesResponse != null)
                       {
                           // No match gives null, and the SelectedCountry setter then also clears
                           // the state.
                           SelectedCountry = CountriesResponse?.Countries?.FirstOrDefault(country => country.CountryCode == EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.CountryCode?.FieldValue?.Trim());
                       }

                       if (SelectedCountry != null)
                       {
                           // Set again for the nested states call; the inner finally block clears
                           // it once the states callback ends.
                           BaseEnrollmentPageViewModel.IsBusy = true;
                           StatesRequest statesRequest = new StatesRequest
                           {
                               CountryID = SelectedCountry.CountryCode,
                               LoggedonUser = App.UserSession.LoggedonUser
                           };

                           ServiceCaller.CallHostService<StatesRequest, StatesResponse>(
                              statesRequest, "GetStatesRequest",
                              stateResponseObject =>
                              {
                                  try
                                  {
                                      StateResponse = stateResponseObject;
                                      if (StateResponse != null)
                                      {
                                          if (StateResponse.States != null && StateResponse.States.Any())
                                          {
                                              // The state is chosen by a StateID equal to the
                                              // trimmed saved StateRecID. SelectedState is not
                                              // assigned when the list is null or empty.
                                              SelectedState = StateResponse.States.FirstOrDefault(state => state.StateID == EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.StateRecID?.FieldValue.Trim());
                                          }
                                      }
                                  }
                                  catch (Exception ex)
                                  {
                                      LoggerService.LogException(ex, true);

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
                       LoggerService.LogException(ex, true);

                   }
                   finally
                   {
                       BaseEnrollmentPageViewModel.IsBusy = false;
                   }
               });
        }

        /// <summary>
        /// Fetches the selected country's states each time the state picker is requested, then
        /// opens the picker with them. Nothing happens without a selected country code or while
        /// another call holds IsBusy.
        /// </summary>
        void SelectState()
        {
            try
            {
                if (SelectedCountry != null
                    && SelectedCountry.CountryCode != null)
                {
                    // Returns silently while a call is running, so a repeated tap sends no second
                    // request.
                    if (BaseEnrollmentPageViewModel.IsBusy)
                    {
                        return;
                    }

                    BaseEnrollmentPageViewModel.IsBusy = true;
                    StatesRequest statesRequest = new StatesRequest
                    {
                        CountryID = SelectedCountry.CountryCode,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<StatesRequest, StatesResponse>(
                       statesRequest, "GetStatesRequest",
                       stateResponseObject =>
                       {
                           try
                           {
                               StateResponse = stateResponseObject;
                               // commonSelection is still 51 here, so LoadCommonList shows the
                               // states.
                               LoadCommonList();
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex, true);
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
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Opens the country picker. It reuses CountriesResponse when that already has countries
        /// and fetches them only otherwise; the fetch is skipped while IsBusy is true.
        /// </summary>
        void GetCountry()
        {
            if (CountriesResponse != null && CountriesResponse.Countries.Count > 0)
            {
                LoadCommonList();
                return;
            }

            if (BaseEnrollmentPageViewModel.IsBusy)
            {
                return;
            }

            BaseEnrollmentPageViewModel.IsBusy = true;
            CountriesRequest countriesRequest = new CountriesRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<CountriesRequest, CountriesResponse>(
               countriesRequest, "GetCountriesRequest",
               countriesResponseObject =>
               {
                   try
                   {
                       CountriesResponse = countriesResponseObject;
                       LoadCommonList();
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex, true);
                   }
                   finally
                   {
                       BaseEnrollmentPageViewModel.IsBusy = false;
                   }
               });
        }

        /// <summary>
        /// Keys are the exact lowercase strings below, and any other key does nothing. Selections
        /// are set to null and text fields to empty. Clearing "country" also clears the state
        /// through the SelectedCountry setter, and clearing "state" empties StateRecId.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "firstname":
                        FirstName = string.Empty;
                        break;
                    case "lastname":
                        LastName = string.Empty;
                        break;
                    case "midname":
                        MiddleName = string.Empty;
                        break;
                    case "phonetype":
                        SelectedPhoneType = null;
                        break;
                    case "phone":
                        Phone = string.Empty;
                        break;
                    case "altphonetype":
                        SelectedAltPhoneType = null;
                        break;
                    case "altphone":
                        AltPhone = string.Empty;
                        break;
                    case "address1":
                        Address1 = string.Empty;
                        break;
                    case "address2":
                        Address2 = string.Empty;
                        break;
                    case "zip":
                        Zip = string.Empty;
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
                    case "relation":
                        SelectedRelation = null;
                        break;
                    case "phonecallingcode":
                        SelectedCallingCode = null;
                        break;
                    case "altphonecallingcode":
                        SelectedAltCallingCode = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the view for one row of the shared picker. The label's binding path follows
        /// commonSelection at the time the row is built: the country name, the state name, a
        /// DropDownItem's Value or a SelectListItem's Text. With any other code the label is left
        /// unbound. Styles come from application resources by key, and "as Style" yields null for a
        /// resource of another type.
        /// </summary>
        StackLayout GeTemplate()
        {
            StackLayout stackLayout = new StackLayout
            {
                Style = Application.Current.Resources["selectListMenuBackground"] as Style,
                AutomationId = "EmergencyInfoTitileStackLayout"
            };
            Label label = new Label
            {
                Style = Application.Current.Resources["selectListMenuLabel"] as Style,
                AutomationId = "EmergencyInfoTitileLabel"
            };
            switch (commonSelection)
            {
                case 50:
                case 54:
                    label.SetBinding(Label.TextProperty, nameof(Country.CountryName));
                    break;
                case 51:
                case 55:
                    label.SetBinding(Label.TextProperty, nameof(State.StateName));
                    break;
                case 52:
                case 53:
                case 56:
                case 57:
                    label.SetBinding(Label.TextProperty, nameof(DropDownItem.Value));
                    break;
                case 68:
                    label.SetBinding(Label.TextProperty, nameof(SelectListItem.Text));
                    break;
            }

            stackLayout.Children.Add(label);

            BoxView boxView = new BoxView
            {
                Style = Application.Current.Resources["selectListMenuDivider"] as Style,
                AutomationId = "EmergencyInfoTitileBoxView"
            };

            stackLayout.Children.Add(boxView);

            return stackLayout;
        }

        void LoadCommonList()
        {
            // The template calls GeTemplate for each row, so commonSelection is read when rows are
            // created, not when the template is made.
            var _selectionDataTemplate = new DataTemplate(() =>
            {
                var viewCell = new ViewCell
                {
                    View = GeTemplate()
                };

                return viewCell;
            });

            // A new ListView on each call means the ItemTapped behavior is added to a fresh list
            // instead of being stacked on an earlier one.
            var listViewContainer = new ListView
            {
                Style = Application.Current.Resources["selectListMenuWrapper"] as Style,
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = _selectionDataTemplate,
                AutomationId="EmergencyInfoCommonList"                
            };

            CommonListView = listViewContainer;

            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = nameof(CommonListView.ItemTapped)
            });

            // Each code sets the title, the item source and a SelectedItem binding to the property
            // that receives the choice. Codes 56 and 57 share CountriesCallingCodesList but write
            // different properties. For 51, the list comes from the last state fetch.
            switch (commonSelection)
            {
                case 50:
                    TitleName = CultureUtility.GetResxNameByValue("Country");
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedCountry));
                    break;
                case 51:
                    TitleName = CultureUtility.GetResxNameByValue("State");
                    CommonListView.ItemsSource = StateResponse.States;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedState));
                    break;
                case 52:
                    TitleName = CultureUtility.GetResxNameByValue("Phone");
                    CommonListView.ItemsSource = PhoneNumberList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedPhoneType));
                    break;
                case 53:
                    TitleName = CultureUtility.GetResxNameByValue("Phone");
                    CommonListView.ItemsSource = AltPhoneNumberList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedAltPhoneType));
                    break;
                case 68:
                    // The title is the relation field's caption from the loaded response, not a
                    // resource string.
                    TitleName = EmergencyInfoResponse.EmergencyInfo.EmerRelation.Caption;
                    CommonListView.ItemsSource = RelationList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedRelation));
                    break;
                case 56:
                    TitleName = CultureUtility.GetResxNameByValue("Country_Code");
                    CommonListView.ItemsSource = CountriesCallingCodesList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedCallingCode));
                    break;
                case 57:
                    TitleName = CultureUtility.GetResxNameByValue("Country_Code");
                    CommonListView.ItemsSource = CountriesCallingCodesList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedAltCallingCode));
                    break;
            }
            // Navigation is posted to the main thread because LoadCommonList is also reached from
            // service-call callbacks. The picker page is given this view model.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo(new DynamicSelectionPage(false), this);
            });
        }

        /// <summary>
        /// Checks the primary phone and then the alternate phone against the lengths allowed for
        /// each one's calling code, returning at the first failure with a localized message in
        /// error. A number is checked only when it is non-empty and has a calling code selected.
        /// The characters -, +, (, ) and spaces are removed, and what remains must be digits whose
        /// count appears in the service's comma-separated list. Example: "+1 (555) 123-4567"
        /// becomes "15551234567", 11 digits, which passes with "10,11" and fails with "10".
        /// </summary>
        bool CheckValidation(out string error)
        {                        
            bool valid = true;
            error = string.Empty; ;
            string regExpForReplacable = @"[-+() ]";
            string regExpForMatch = @"^[0-9]*$";
            if (!string.IsNullOrEmpty( Phone))
            {
                if(SelectedCallingCode != null)
                {
                    // Blocks until the lookup ends. SaveEmergencyInfo calls this method inside
                    // Task.Run, so the wait happens on a pool thread.
                    string digits = Task.Run<string>(() => GetAllowedDigitByCountryCode(SelectedCallingCode.Name)).Result;
                    string[] allowedDigits = digits.Split(',');
                    string replaced = System.Text.RegularExpressions.Regex.Replace(Phone, regExpForReplacable, "");
                    if (!allowedDigits.Contains(replaced.Length.ToString()) || !System.Text.RegularExpressions.Regex.IsMatch(replaced, regExpForMatch))
                    {
                        valid = false;
                        // {XX} is replaced by the raw allowed-lengths text, such as "10,11".
                        error = CultureUtility.GetResxNameByValue("INVALID_PHONE_NUMBER_ERROR").Replace("{XX}", digits.ToString());
                        return valid;
                    }

                }
            }
            if (!string.IsNullOrEmpty(AltPhone))
            {
                if (SelectedAltCallingCode != null)
                {
                    // Repeats the primary check for the alternate phone and its own calling code.
                    string digits = Task.Run<string>(() => GetAllowedDigitByCountryCode(SelectedAltCallingCode.Name)).Result;
                    string[] allowedDigits = digits.Split(',');
                    string replaced = System.Text.RegularExpressions.Regex.Replace(AltPhone, regExpForReplacable, "");
                    if (!allowedDigits.Contains(replaced.Length.ToString()) || !System.Text.RegularExpressions.Regex.IsMatch(replaced, regExpForMatch))
                    {
                        valid = false;
                        error = CultureUtility.GetResxNameByValue("INVALID_PHONE_NUMBER_ERROR").Replace("{XX}", digits.ToString());
                        return valid;
                    }

                }                
            }
                       

            return valid;
        }

        /// <summary>
        /// Asks the host service for the allowed digit counts of a calling code. The result is
        /// whatever the callback assigned; if the callback never runs, the default "0" is returned.
        /// </summary>
        async Task<string> GetAllowedDigitByCountryCode(string countryCode)
        {
            string allowedDigit = "0";
            AllowedDigitInPhoneByCountryCodeRequest request = new AllowedDigitInPhoneByCountryCodeRequest()
            {
                CountryCode = countryCode,
                LoggedonUser = App.UserSession.LoggedonUser
            };


            await ServiceCaller.CallHostService<AllowedDigitInPhoneByCountryCodeRequest, AllowedDigitInPhoneByCountryCodeResponse>(
           request, "AllowedDigitInPhoneByCountryCodeRequest",
           (response) =>
           {
               allowedDigit = response.AllowedDigit;
           });

            return allowedDigit;
        }

        /// <summary>
        /// Validates the form, builds the save request and reports the outcome through callback:
        /// true on success, or false after the service's message is shown on failure. When
        /// validation fails, the error is shown and callback is not invoked. Because the method is
        /// async void, exceptions are caught here instead of reaching the caller.
        /// </summary>
        public async void SaveEmergencyInfo(Action<bool> callback)
        {

            try
            {
                var error = string.Empty;
                // error is captured by the lambda, so the value CheckValidation writes is read
                // after the await.
                if (await Task.Run(() => CheckValidation(out error)))
                {
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    // Unset choices are sent as "-1" for the country and both calling codes, and
                    // as empty text for the relation and state name. Type IDs of 0 or less are
                    // sent as null. IsCountyVisible is copied from the loaded response, or false
                    // when it is missing.
                    SaveEmergencyInfoRequest request = new SaveEmergencyInfoRequest
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        EmergencyInfo = new EmergencyInfo
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            EmerFirstName = new CustomizedField { FieldValue = FirstName },
                            EmerLastName = new CustomizedField { FieldValue = LastName },
                            EmerMidName = new CustomizedField { FieldValue = MiddleName },
                            EmerRelation = new CustomizedField { FieldValue = SelectedRelation != null ? SelectedRelation.Value : string.Empty },
                            EmergencyEmailaddress = new CustomizedField { FieldValue = EmailAddress },
                            PhoneInfo = new PhoneInfo
                            {
                                AltPhone = new CustomizedField { FieldValue = AltPhone },
                                AltPhoneTypeID = new CustomizedField { FieldValue = AlternatePhoneNumberTypeID > 0 ? Convert.ToString(AlternatePhoneNumberTypeID) : null },
                                Phone = new CustomizedField { FieldValue = Phone },
                                PhoneTypeID = new CustomizedField { FieldValue = PhoneNumberTypeID > 0 ? Convert.ToString(PhoneNumberTypeID) : null },
                                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                                ContactNumberCallingCountryCode = new CustomizedField { FieldValue = SelectedCallingCode != null ? SelectedCallingCode.Name : "-1" },
                                AltPhoneCallingCountryCode = new CustomizedField { FieldValue = SelectedAltCallingCode != null ? SelectedAltCallingCode.Name : "-1" },

                            },
                            AddressInfo = new AddressInfo
                            {
                                Address1 = new CustomizedField { FieldValue = Address1 },
                                Address2 = new CustomizedField { FieldValue = Address2 },
                                Zip = new CustomizedField { FieldValue = Zip },
                                City = new CustomizedField { FieldValue = City },
                                CountryCode = new CustomizedField { FieldValue = SelectedCountry != null ? SelectedCountry.CountryCode : "-1" },
                                State = new CustomizedField { FieldValue = SelectedState != null ? SelectedState.StateName : string.Empty },
                                StateRecID = new CustomizedField { FieldValue = StateRecId },
                                IsCountyVisible = EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.IsCountyVisible ?? false
                            },
                        },
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<SaveEmergencyInfoRequest, SaveEmergencyInfoResponse>(
                    request, "SaveEmergencyInfoRequest",
                    (response) =>
                    {
                        try
                        {
                            // The callback receives true only here. If this block throws, callback
                            // is not invoked at all, but IsBusy is still cleared.
                            if (response.ResultSuccess)
                            {
                                callback.Invoke(true);
                            }
                            else
                            {
                                DialogService.ShowMessage(response, "");
                                callback.Invoke(false);
                            }

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
                }
                else if(!string.IsNullOrEmpty(error))
                {
                    // Shown only when validation failed with a message; no save request is sent.
                    DialogService.InfoDailog(error, string.Empty);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
