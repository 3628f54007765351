/*
 * Backs the add/edit page for one employment-history record inside the background-info flow,
 * holding its form fields, the country and state pickers and the footer buttons. The constructor
 * copies field metadata from the parent page's template record, fills in values from the record
 * being edited if one was passed, starts a state lookup and then builds the footer, whose buttons
 * depend on whether a record was given. Save and delete send an EmploymentHistoryActionRequest
 * through the host service. On success they push the returned history back into the parent view
 * model, navigate back and ask the parent to reload. Country and state choices open a shared
 * selection page whose list and item template follow the commonSelection field, and IsBusy makes
 * each service call return early while another one is running.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    public class AddEditEmploymentHistoryPageViewModel : BaseDetailViewModel
    {
        #region Fields

        /// <summary>
        /// Overwritten in the constructor with the parent's value; the initial true remains only if
        /// the constructor fails before that point.
        /// </summary>
        private bool _enableEditMode = true;

        /// <summary>
        /// Which picker is open, as an int from MultiSelectTypes. CommonSelectionCommand sets it,
        /// GeTemplate and LoadCommonList read it to choose bindings, and SelectedItemCommand resets
        /// it to 0 so neither switch case matches.
        /// </summary>
        private int commonSelection;

        /// <summary>
        /// Parent page's view model. Its response supplies the template record and the country
        /// list, and save and delete write their results back into it.
        /// </summary>
        private BackgroundInfoPageViewModel backgroundInfoViewModel;

        /// <summary>
        /// Ends up as the same object as the parent's BackgroundInfoResponse, so anything the
        /// parent changes in it is seen here too.
        /// </summary>
        private BackgroundInfoResponse backgroundInfoResponse;

        /// <summary>
        /// Sent as PkID and MemberJobId; stays 0 when adding because it is only set from an
        /// existing record.
        /// </summary>
        private int MemberJobId;

        private bool _allowEdit;

        private bool _allowAdd;

        /// <summary>
        /// Starts true, so end date and leave reason count as in use until the current-employer
        /// switch is turned on; SaveInfo and the validator both read it.
        /// </summary>
        private bool _currentEmployDisbaled = true;

        /// <summary>
        /// Record being edited; null means add mode.
        /// </summary>
        private MemberJob _memberJobObj;

        /// <summary>
        /// Each form field holds a CustomizedField built in SetEmployementData with caption,
        /// visibility, required and modify flags plus the entered value. The fields stay null if
        /// the template record is missing.
        /// </summary>
        private CustomizedField _employer;

        private CustomizedField _supervisor;

        private CustomizedField _title;

        private CustomizedField _leaveReason;

        private CustomizedField _startDate;

        private CustomizedField _endDate;

        private CustomizedField _address;

        private CustomizedField _city;

        private CustomizedField _zipCode;

        private CustomizedField _phone;

        private CustomizedField _currentEmployer;

        private CustomizedField _contactAllowed;

        private CustomizedField _state;

        private CustomizedField _country;

        private CustomizedField _emailAddress;

        /// <summary>
        /// Source for the country picker, filled from backgroundInfoResponse in GetCountry rather
        /// than from a service.
        /// </summary>
        private CountriesResponse _countriesResponse;

        /// <summary>
        /// Replaced by each states lookup and reset to empty whenever the selected country changes.
        /// </summary>
        private StatesResponse _stateResponse;

        private Country _selectedCountry;

        private State _selectedState;

        /// <summary>
        /// Mirrors ContactAllowed as a bool; it is saved as the text "True" or "False".
        /// </summary>
        private bool _contactAllowedSwitch;

        private bool _currentEmployeSwitch;

        /// <summary>
        /// End date and leave reason are edited through these strings rather than through the
        /// EndDate and LeaveReason field objects, and SaveInfo reads them from here.
        /// </summary>
        private string _enddateValue;

        private string _leaveReasonValue;

        /// <summary>
        /// Rebuilt every time a picker opens.
        /// </summary>
        private ListView _commonListView;

        /// <summary>
        /// Rebuilt by LoadFooterButton.
        /// </summary>
        private Grid _footerButtonsContent;

        private ContentView _confirmPopUpContentView;

        private ICommand _saveCommand;

        private ICommand _deleteCommand;

        private ICommand _cancelCommand;

        private ICommand _commonSelectionCommand;

        private ICommand _selectedItemCommand;

        private ICommand _clearCommand;

        private ICommand _showEmploymentHistoryToolTipCommand;

        #endregion
        /// <summary>
        /// Order matters here: MemberJobObj must be set before SetEmployementData reads it,
        /// SetEmployementData sets SelectedCountry before GetStatesAsync needs it, and AllowEdit
        /// must be decided before LoadFooterButton picks a button layout.
        /// </summary>
        public AddEditEmploymentHistoryPageViewModel(BackgroundInfoPageViewModel backgroundInfoPageViewModel, MemberJob memberJob = null)
        {
            try
            {
                // A null record means add mode, so the header comes from the add resource key;
                // otherwise it comes from the edit key.
                DetailPageHeader = memberJob == null ? CultureUtility.GetResxNameByValue("Add_Employment") : CultureUtility.GetResxNameByValue("Edit_Employment");

                backgroundInfoViewModel = backgroundInfoPageViewModel;
                // If the parent has no response, backgroundInfoResponse stays null and
                // SetEmployementData throws on its first read. Its own catch logs that, leaving
                // every form field null.
                if (backgroundInfoViewModel.BackgroundInfoResponse != null)
                {
                    backgroundInfoResponse = new BackgroundInfoResponse();
                    backgroundInfoResponse = backgroundInfoViewModel.BackgroundInfoResponse;
                }
                EnableEditMode = backgroundInfoViewModel.EnableEditMode;
                MemberJobObj = memberJob;
                SetEmployementData();
                // Not awaited, so the states lookup runs in the background while the constructor
                // goes on to build the footer.
                GetStatesAsync();
                LoadFooterButton();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region Public Properties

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

        /// <summary>
        /// Setting AllowEdit also sets AllowAdd to the opposite value, so after SetEmployementData
        /// runs exactly one of them is true.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                SetProperty(ref _allowEdit, value);
                AllowAdd = !value;
            }
        }

        /// <summary>
        /// Only written through AllowEdit here. Unlike the other properties, its setter assigns the
        /// field directly instead of going through SetProperty.
        /// </summary>
        public bool AllowAdd
        {
            get
            {
                return _allowAdd;
            }
            set
            {
                _allowAdd = value;
            }
        }

        public MemberJob MemberJobObj
        {
            get
            {
                return _memberJobObj;
            }
            set
            {
                SetProperty(ref _memberJobObj, value);
            }
        }

        public CustomizedField Employer
        {
            get
            {
                return _employer;
            }
            set
            {
                SetProperty(ref _employer, value);
            }
        }

        public CustomizedField Supervisor
        {
            get
            {
                return _supervisor;
            }
            set
            {
                SetProperty(ref _supervisor, value);
            }
        }

        public CustomizedField EmpTitle
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        public CustomizedField LeaveReason
        {
            get
            {
                return _leaveReason;
            }
            set
            {
                SetProperty(ref _leaveReason, value);
            }
        }

        public CustomizedField StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                SetProperty(ref _startDate, value);
            }
        }

        public CustomizedField EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                SetProperty(ref _endDate, value);
            }
        }

        public CustomizedField Address
        {
            get
            {
                return _address;
            }
            set
            {
                SetProperty(ref _address, value);
            }
        }

        public CustomizedField City
        {
            get
            {
                return _city;
            }
            set
            {
                SetProperty(ref _city, value);
            }
        }

        public CustomizedField ZipCode
        {
            get
            {
                return _zipCode;
            }
            set
            {
                SetProperty(ref _zipCode, value);
            }
        }

        public CustomizedField Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                SetProperty(ref _phone, value);
            }
        }

        public CustomizedField CurrentEmployer
        {
            get
            {
                return _currentEmployer;
            }
            set
            {
                SetProperty(ref _currentEmployer, value);
            }
        }

        public CustomizedField ContactAllowed
        {
            get
            {
                return _contactAllowed;
            }
            set
            {
                SetProperty(ref _contactAllowed, value);
            }
        }

        public CustomizedField State
        {
            get
            {
                return _state;
            }
            set
            {
                SetProperty(ref _state, value);
            }
        }

        public CustomizedField Country
        {
            get
            {
                return _country;
            }
            set
            {
                SetProperty(ref _country, value);
            }
        }

        public CustomizedField EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                SetProperty(ref _emailAddress, value);
            }
        }

        public CountriesResponse CountriesResponse
        {
            // Created empty on first read so GetCountry and LoadCommonList can assign to it or
            // read it without a null check.
            get => _countriesResponse ??= new CountriesResponse();
            set => SetProperty(ref _countriesResponse, value);
        }

        public StatesResponse StateResponse
        {
            // Returns an empty StatesResponse until a lookup completes.
            get => _stateResponse ??= new StatesResponse();
            set => SetProperty(ref _stateResponse, value);
        }

        /// <summary>
        /// Clearing or changing the country also drops the loaded states and the chosen state, so a state from
        /// another country cannot be kept.
        /// </summary>
        public Country SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                var previousCountry = _selectedCountry;
                SetProperty(ref _selectedCountry, value);
                // The previous value is captured before SetProperty. Changing from a country coded
                // "US" to one coded "CA" clears the states, picking the same country again keeps
                // them, and setting null always clears them.
                if (value == null || previousCountry?.CountryCode != value.CountryCode)
                {
                    StateResponse = new StatesResponse();
                    SelectedState = null;
                }
            }
        }

        public State SelectedState
        {
            get
            {
                return _selectedState;
            }
            set
            {
                SetProperty(ref _selectedState, value);
            }
        }

        public bool ContactAllowedSwitch
        {
            get
            {
                return _contactAllowedSwitch;
            }
            set
            {
                SetProperty(ref _contactAllowedSwitch, value);
            }
        }

        public bool CurrentEmployeSwitch
        {
            get
            {
                return _currentEmployeSwitch;
            }
            set
            {
                // Turning the switch on clears the end date and leave reason text and disables
                // those inputs. Turning it off only enables them again; the cleared text does not
                // come back.
                SetProperty(ref _currentEmployeSwitch, value);
                CurrentEmployDisbaled = !value;
                if (_currentEmployeSwitch)
                {
                    EndDateValue = string.Empty;
                    LeaveReasonValue = string.Empty;
                }
            }
        }
        public bool CurrentEmployDisbaled
        {
            get
            {
                return _currentEmployDisbaled;
            }
            set
            {
                SetProperty(ref _currentEmployDisbaled, value);
            }
        }

        public string EndDateValue
        {
            get
            {
                return _enddateValue;
            }
            set
            {
                SetProperty(ref _enddateValue, value);
            }
        }

        public string LeaveReasonValue
        {
            get
            {
                return _leaveReasonValue;
            }
            set
            {
                SetProperty(ref _leaveReasonValue, value);
            }
        }

        public ListView CommonListView
        {
            // Never null for the page binding; LoadCommonList replaces it with a configured list.
            get => _commonListView ??= new ListView();
            set => SetProperty(ref _commonListView, value);
        }

        public Grid FooterButtonsContent
        {
            get => _footerButtonsContent ??= new Grid();
            set => SetProperty(ref _footerButtonsContent, value);
        }

        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set
            {
                try
                {
                    SetProperty(ref _confirmPopUpContentView, value);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Each command is created on first read and cached, so the footer buttons and any
                // page binding share one instance. Errors are logged instead of reaching the UI.
                return _saveCommand ??= new Command(() =>
                {
                    try
                    {
                        SaveInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            set
            {
                _saveCommand = value;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ??= new Command(() =>
                {
                    try
                    {
                        DeleteInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                });
            }
            set
            {
                _deleteCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Only navigates back; nothing typed on the page is kept.
                return _cancelCommand ??= new Command(() =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            set
            {
                _cancelCommand = value;
            }
        }

        public ICommand CommonSelectionCommand
        {
            get
            {
                // The parameter is a MultiSelectTypes value as an int. It is stored before
                // branching because GeTemplate and LoadCommonList read it later. Country shows the
                // cached list right away, while state first awaits a fresh lookup for the selected
                // country.
                return _commonSelectionCommand ??= new Command<int>(async obj =>
               {
                   try
                   {
                       commonSelection = obj;

                       switch (commonSelection)
                       {
                           case (int)MultiSelectTypes.Country:
                               GetCountry();
                               break;
                           case (int)MultiSelectTypes.State:
                               await SelectStateAsync();
                               break;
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
                _commonSelectionCommand = value;
            }
        }

        public ICommand SelectedItemCommand
        {
            get
            {
                // The tapped item has already been written to SelectedCountry or SelectedState
                // through the list's SelectedItem binding, so this only closes the picker page.
                // CanExecute refuses while IsBusy is set, and the finally resets commonSelection
                // to 0 even if navigation throws.
                return _selectedItemCommand ??= new Command<object>((obj) =>
             {
                 try
                 {
                     AppNavigationService.GoBack();
                 }
                 catch (Exception ex)
                 {
                     LoggerService.LogException(ex);
                 }
                 finally
                 {
                     commonSelection = 0;
                 }
             },
             _ => !IsBusy);
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                // The parameter is a lowercase field key handled by HandleClearCommand.
                return _clearCommand ??= new Command<string>(HandleClearCommand);
            }
            set
            {
                _clearCommand = value;
            }
        }
        public ICommand ShowEmploymentHistoryToolTipCommand
        {
            get
            {
                // Shows an info popup for the employer name field. It marks the confirm popup
                // visible, then gives it a fresh ContentView whose dialog title joins two resource
                // strings with a space and whose close button uses the base class's
                // CloseConfirmPopupCommand.
                return _showEmploymentHistoryToolTipCommand ??= new Command(() =>
                {
                    try
                    {
                        try
                        {
                            IsConfirmPopupVisible = true;
                            ConfirmPopUpContentView = new ContentView();
                            ConfirmPopUpContentView.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Resource") + " " + CultureUtility.GetResxNameByValue("LBL_EMPLOYER_NAME"),
                                CultureUtility.GetResxNameByValue("TOOLTIP_RESOURCE_EMP_NAME"), string.Empty, string.Empty, false, App.IsUSerLoggedIn)
                            { CloseButtonCommand = CloseConfirmPopupCommand };
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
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
                _showEmploymentHistoryToolTipCommand = value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds every field in two stages. First, each field is made as a new CustomizedField
        /// from the template record, copying caption, visibility, required, modify and default
        /// value, so typing into a field never changes the shared template. Second, in edit mode,
        /// only FieldValue is copied from the record being edited. If the template record is null
        /// the fields stay null, and the edit branch then throws on its first field access, which
        /// the catch logs.
        /// </summary>
        private void SetEmployementData()
        {
            try
            {
                var defaultMemberJob = backgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberJob;

                if (defaultMemberJob != null)
                {
                    Employer = new CustomizedField
                    {
                        Caption = defaultMemberJob.Employer.Caption,
                        IsVisible = defaultMemberJob.Employer.IsVisible,
                        IsRequired = defaultMemberJob.Employer.IsRequired,
                        IsModify = defaultMemberJob.Employer.IsModify,
                        DefaultValue = defaultMemberJob.Employer.DefaultValue
                    };

                    EmailAddress = new CustomizedField
                    {
                        Caption = defaultMemberJob.EmailAddress.Caption,
                        IsVisible = defaultMemberJob.EmailAddress.IsVisible,
                        IsRequired = defaultMemberJob.EmailAddress.IsRequired,
                        IsModify = defaultMemberJob.EmailAddress.IsModify,
                        DefaultValue = defaultMemberJob.EmailAddress.DefaultValue
                    };

                    CurrentEmployer = new CustomizedField
                    {
                        Caption = defaultMemberJob.CurrentEmployer.Caption,
                        IsVisible = defaultMemberJob.CurrentEmployer.IsVisible,
                        IsRequired = defaultMemberJob.CurrentEmployer.IsRequired,
                        IsModify = defaultMemberJob.CurrentEmployer.IsModify,
                        DefaultValue = defaultMemberJob.CurrentEmployer.DefaultValue
                    };

                    Phone = new CustomizedField
                    {
                        Caption = defaultMemberJob.Phone.Caption,
                        IsVisible = defaultMemberJob.Phone.IsVisible,
                        IsRequired = defaultMemberJob.Phone.IsRequired,
                        IsModify = defaultMemberJob.Phone.IsModify,
                        DefaultValue = defaultMemberJob.Phone.DefaultValue
                    };

                    Address = new CustomizedField
                    {
                        Caption = defaultMemberJob.Address.Caption,
                        IsVisible = defaultMemberJob.Address.IsVisible,
                        IsRequired = defaultMemberJob.Address.IsRequired,
                        IsModify = defaultMemberJob.Address.IsModify,
                        DefaultValue = defaultMemberJob.Address.DefaultValue
                    };

                    City = new CustomizedField
                    {
                        Caption = defaultMemberJob.City.Caption,
                        IsVisible = defaultMemberJob.City.IsVisible,
                        IsRequired = defaultMemberJob.City.IsRequired,
                        IsModify = defaultMemberJob.City.IsModify,
                        DefaultValue = defaultMemberJob.City.DefaultValue
                    };

                    ContactAllowed = new CustomizedField
                    {
                        Caption = defaultMemberJob.ContactAllowed.Caption,
                        IsVisible = defaultMemberJob.ContactAllowed.IsVisible,
                        IsRequired = defaultMemberJob.ContactAllowed.IsRequired,
                        IsModify = defaultMemberJob.ContactAllowed.IsModify,
                        DefaultValue = defaultMemberJob.ContactAllowed.DefaultValue
                    };

                    Country = new CustomizedField
                    {
                        Caption = defaultMemberJob.Country.Caption,
                        IsVisible = defaultMemberJob.Country.IsVisible,
                        IsRequired = defaultMemberJob.Country.IsRequired,
                        IsModify = defaultMemberJob.Country.IsModify,
                        DefaultValue = defaultMemberJob.Country.DefaultValue
                    };

                    State = new CustomizedField
                    {
                        Caption = defaultMemberJob.State.Caption,
                        IsVisible = defaultMemberJob.State.IsVisible,
                        IsRequired = defaultMemberJob.State.IsRequired,
                        IsModify = defaultMemberJob.State.IsModify,
                        DefaultValue = defaultMemberJob.State.DefaultValue
                    };

                    EmpTitle = new CustomizedField
                    {
                        Caption = defaultMemberJob.Title.Caption,
                        IsVisible = defaultMemberJob.Title.IsVisible,
                        IsRequired = defaultMemberJob.Title.IsRequired,
                        IsModify = defaultMemberJob.Title.IsModify,
                        DefaultValue = defaultMemberJob.Title.DefaultValue
                    };

                    LeaveReason = new CustomizedField
                    {
                        Caption = defaultMemberJob.LeaveReason.Caption,
                        IsVisible = defaultMemberJob.LeaveReason.IsVisible,
                        IsRequired = defaultMemberJob.LeaveReason.IsRequired,
                        IsModify = defaultMemberJob.LeaveReason.IsModify,
                        DefaultValue = defaultMemberJob.LeaveReason.DefaultValue
                    };

                    EndDate = new CustomizedField
                    {
                        Caption = defaultMemberJob.EndDate.Caption,
                        IsVisible = defaultMemberJob.EndDate.IsVisible,
                        IsRequired = defaultMemberJob.EndDate.IsRequired,
                        IsModify = defaultMemberJob.EndDate.IsModify,
                        DefaultValue = defaultMemberJob.EndDate.DefaultValue
                    };

                    StartDate = new CustomizedField
                    {
                        Caption = defaultMemberJob.StartDate.Caption,
                        IsVisible = defaultMemberJob.StartDate.IsVisible,
                        IsRequired = defaultMemberJob.StartDate.IsRequired,
                        IsModify = defaultMemberJob.StartDate.IsModify,
                        DefaultValue = defaultMemberJob.StartDate.DefaultValue
                    };

                    ZipCode = new CustomizedField
                    {
                        Caption = defaultMemberJob.ZipCode.Caption,
                        IsVisible = defaultMemberJob.ZipCode.IsVisible,
                        IsRequired = defaultMemberJob.ZipCode.IsRequired,
                        IsModify = defaultMemberJob.ZipCode.IsModify,
                        DefaultValue = defaultMemberJob.ZipCode.DefaultValue
                    };

                    CurrentEmployer = new CustomizedField
                    {
                        Caption = defaultMemberJob.CurrentEmployer.Caption,
                        IsVisible = defaultMemberJob.CurrentEmployer.IsVisible,
                        IsRequired = defaultMemberJob.CurrentEmployer.IsRequired,
                        IsModify = defaultMemberJob.CurrentEmployer.IsModify,
                        DefaultValue = defaultMemberJob.CurrentEmployer.DefaultValue
                    };

                    Supervisor = new CustomizedField
                    {
                        Caption = defaultMemberJob.Supervisor.Caption,
                        IsVisible = defaultMemberJob.Supervisor.IsVisible,
                        IsRequired = defaultMemberJob.Supervisor.IsRequired,
                        IsModify = defaultMemberJob.Supervisor.IsModify,
                        DefaultValue = defaultMemberJob.Supervisor.DefaultValue
                    };
                }

                // Edit mode: setting AllowEdit first also clears AllowAdd, so the footer gets the
                // edit layout even if a later assignment throws.
                if (MemberJobObj != null)
                {
                    AllowEdit = true;
                    MemberJobId = MemberJobObj.MemberJobId;
                    Employer.FieldValue = MemberJobObj.Employer.FieldValue;
                    EmailAddress.FieldValue = MemberJobObj.EmailAddress.FieldValue;
                    CurrentEmployer.FieldValue = MemberJobObj.CurrentEmployer.FieldValue;
                    Phone.FieldValue = MemberJobObj.Phone.FieldValue;
                    Address.FieldValue = MemberJobObj.Address.FieldValue;
                    City.FieldValue = MemberJobObj.City.FieldValue;
                    ContactAllowed.FieldValue = MemberJobObj.ContactAllowed.FieldValue;
                    Country.FieldValue = MemberJobObj.Country.FieldValue;
                    State.FieldValue = MemberJobObj.State.FieldValue;
                    EmpTitle.FieldValue = MemberJobObj.Title.FieldValue;
                    LeaveReason.FieldValue = MemberJobObj.LeaveReason.FieldValue;
                    EndDate.FieldValue = MemberJobObj.EndDate.FieldValue;
                    StartDate.FieldValue = MemberJobObj.StartDate.FieldValue;
                    ZipCode.FieldValue = MemberJobObj.ZipCode.FieldValue;
                    CurrentEmployer.FieldValue = MemberJobObj.CurrentEmployer.FieldValue;
                    Supervisor.FieldValue = MemberJobObj.Supervisor.FieldValue;
                    // Switch text is compared case-insensitively with "TRUE", so "True" and "true"
                    // both give true and any other text gives false. A null FieldValue throws
                    // here, and the catch skips the rest of the assignments.
                    ContactAllowedSwitch = (ContactAllowed.FieldValue.ToUpper() == "TRUE") ? true : false;
                    CurrentEmployeSwitch = (CurrentEmployer.FieldValue.ToUpper() == "TRUE") ? true : false;
                    // These run after CurrentEmployeSwitch, so a record saved as current still
                    // loads its stored end date and leave reason. SaveInfo drops them again while
                    // the switch is on because it checks CurrentEmployDisbaled.
                    LeaveReasonValue = MemberJobObj?.LeaveReason?.FieldValue ?? "";
                    EndDateValue = MemberJobObj.EndDate.FieldValue;
                    // The saved code is trimmed before matching CountryCode, so " US " finds "US".
                    // With no match SelectedCountry stays null and GetStatesAsync has nothing to
                    // look up.
                    SelectedCountry = backgroundInfoResponse.CountriesList.FirstOrDefault(country => country.CountryCode == MemberJobObj?.Country?.FieldValue?.Trim());
                }
                else
                {
                    // Add mode; AllowAdd becomes true, so the footer shows cancel and save.
                    AllowEdit = false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a request from the current form, validates it and sends it; nothing happens when
        /// the template record is missing. The same "ADD" action is used for new and existing
        /// records, with PkID carrying MemberJobId, which is 0 for a new record.
        /// </summary>
        private void SaveInfo()
        {
            try
            {
                string errorMessage = string.Empty;
                var defaultMemberJob = backgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberJob;

                if (defaultMemberJob != null)
                {
                    // Text fields are sent as the bound CustomizedField objects themselves, while
                    // switches, dates, country and state are rebuilt with only a FieldValue. Dates
                    // are reparsed with Convert.ToDateTime and written back with ToString, so the
                    // text follows the device culture: under en-US, "2020-03-01" becomes "3/1/2020
                    // 12:00:00 AM". End date and leave reason go out empty while the
                    // current-employer switch is on. Created keeps the edited record's value, or
                    // the current time when adding.
                    var request = new EmploymentHistoryActionRequest
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        ActionName = "ADD",
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.ClientID,
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PkID = MemberJobId,
                        EmploymentHistoryInfo = new EmploymentHistoryInfo
                        {
                            MemberJob = new MemberJob
                            {
                                ResourceID = defaultMemberJob.ResourceID,
                                ResourceCode = defaultMemberJob.ResourceCode,
                                MemberJobId = MemberJobId,
                                Employer = Employer,
                                Supervisor = Supervisor,
                                Title = EmpTitle,
                                LeaveReason = CurrentEmployDisbaled ? new CustomizedField { FieldValue = LeaveReasonValue } : new CustomizedField { FieldValue = string.Empty },
                                StartDate = new CustomizedField { FieldValue = !string.IsNullOrEmpty(StartDate.FieldValue) ? Convert.ToDateTime(StartDate.FieldValue).ToString() : string.Empty },
                                EndDate = new CustomizedField { FieldValue = CurrentEmployDisbaled && !string.IsNullOrEmpty(EndDateValue) ? Convert.ToDateTime(EndDateValue).ToString() : string.Empty },
                                Address = Address,
                                City = City,
                                ZipCode = ZipCode,
                                Phone = Phone,
                                CurrentEmployer = new CustomizedField { FieldValue = CurrentEmployeSwitch.ToString() },
                                ContactAllowed = new CustomizedField { FieldValue = ContactAllowedSwitch.ToString() },
                                EmailAddress = EmailAddress,
                                State = new CustomizedField { FieldValue = SelectedState != null ? SelectedState.StateCode : string.Empty },
                                Country = new CustomizedField { FieldValue = SelectedCountry != null ? SelectedCountry.CountryCode : string.Empty },
                                Created = MemberJobObj != null ? Convert.ToDateTime(MemberJobObj.Created) : DateTime.Now
                            },
                        }
                    };

                    // Validation runs before the busy check, so an invalid form shows its messages
                    // even while another call is running.
                    if (ValidateEducationHistory(request.EmploymentHistoryInfo.MemberJob, ref errorMessage))
                    {
                        // Stops a second save while the first request is still outstanding.
                        if (IsBusy)
                            return;

                        IsBusy = true;
                        // On success the parent's history is replaced with the server's copy, this
                        // page closes, the parent list reloads and its section-complete flag is
                        // updated. IsBusy is cleared in finally whatever the outcome.
                        ServiceCaller.CallHostService<EmploymentHistoryActionRequest, EmploymentHistoryActionResponse>(request, "EmploymentHistoryActionRequest", (response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    DialogService.ShowMessage(response, "Alert");

                                    backgroundInfoViewModel.EmploymentHistoryInfo = response.EmploymentHistoryInfo;
                                    AppNavigationService.GoBack();
                                    backgroundInfoViewModel.LoadEmploymentHisotry();
                                    backgroundInfoViewModel.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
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
                        // errorMessage holds one line for each missing value the validator found.
                        DialogService.InfoDailog(errorMessage, "Alert");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// Builds the request before asking for confirmation and reads MemberJobObj, which is only
        /// set in edit mode; only that mode shows the delete button. Nothing is sent unless the
        /// user confirms.
        /// </summary>
        private void DeleteInfo()
        {
            try
            {
                var request = new EmploymentHistoryActionRequest
                {
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    PkID = MemberJobObj.MemberJobId,
                    ActionName = "DELETE",
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("DELETE_RECORD_CONFIRMATION"), CultureUtility.GetResxNameByValue("Alert"),
                            CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_OK"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_CANCEL"), (re) =>
                            {
                                if (re)
                                {
                                    // Same busy guard as saving, checked only after the user
                                    // confirms.
                                    if (IsBusy)
                                        return;

                                    IsBusy = true;
                                    ServiceCaller.CallHostService<EmploymentHistoryActionRequest, EmploymentHistoryActionResponse>(request, "EmploymentHistoryActionRequest", (response) =>
                                    {
                                        try
                                        {
                                            if (response.ResultSuccess)
                                            {
                                                // Reads the first result message. If the list is
                                                // empty this throws; the exception is logged, the
                                                // remaining success steps are skipped and the
                                                // finally still clears IsBusy.
                                                DialogService.InfoDailog(response.ResultMessages[0].Message, "Alert");

                                                // Same follow-up as a successful save, so the parent
                                                // list no longer shows the deleted record.
                                                backgroundInfoViewModel.EmploymentHistoryInfo = response.EmploymentHistoryInfo;
                                                AppNavigationService.GoBack();
                                                backgroundInfoViewModel.LoadEmploymentHisotry();
                                                backgroundInfoViewModel.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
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
                            });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Checks the built MemberJob and collects a message for each missing value instead of
        /// stopping at the first, so the user sees them all at once. Each check is skipped when the
        /// field object itself is null. Captions come from this view model's fields because the
        /// rebuilt request fields have none. The set of checks is fixed in code, and the template's
        /// IsRequired flags are not consulted.
        /// </summary>
        private bool ValidateEducationHistory(MemberJob memEmployment, ref string errorMessage)
        {
            bool isSuccess = true;

            var sb = new StringBuilder();

            if (memEmployment.Employer != null && string.IsNullOrEmpty(memEmployment.Employer.FieldValue))
            {
                // Each message is the FIELD_REQ resource text with "##" replaced by the caption.
                // AppendLine plus the extra NewLine leaves a blank line between entries.
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", Employer.Caption) + Environment.NewLine);
                isSuccess = false;
            }

            if (memEmployment.Supervisor != null && string.IsNullOrEmpty(memEmployment.Supervisor.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", Supervisor.Caption) + Environment.NewLine);
                isSuccess = false;
            }
            // Phone and email are only required when contact is allowed.
            if (ContactAllowedSwitch)
            {
                if (memEmployment.Phone != null && string.IsNullOrEmpty(memEmployment.Phone.FieldValue))
                {
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", Phone.Caption) + Environment.NewLine);
                    isSuccess = false;
                }
                if (memEmployment.EmailAddress != null && string.IsNullOrEmpty(memEmployment.EmailAddress.FieldValue))
                {
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EmailAddress.Caption) + Environment.NewLine);
                    isSuccess = false;
                }
            }

            if (memEmployment.City != null && string.IsNullOrEmpty(memEmployment.City.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", City.Caption) + Environment.NewLine);
                isSuccess = false;
            }

            // Country holds SelectedCountry's code, so this fails when no country has been picked.
            if (memEmployment.Country != null && string.IsNullOrEmpty(memEmployment.Country.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", Country.Caption) + Environment.NewLine);
                isSuccess = false;
            }

            if (memEmployment.Title != null && string.IsNullOrEmpty(memEmployment.Title.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EmpTitle.Caption) + Environment.NewLine);
                isSuccess = false;
            }

            if (memEmployment.StartDate != null && string.IsNullOrEmpty(memEmployment.StartDate.FieldValue))
            {
                sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", StartDate.Caption) + Environment.NewLine);
                isSuccess = false;
            }

            // End date and leave reason are only required for a past employer. With the switch on
            // they are sent empty, so checking them would always fail.
            if (CurrentEmployDisbaled)
            {
                if (memEmployment.EndDate != null && string.IsNullOrEmpty(memEmployment.EndDate.FieldValue))
                {
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", EndDate.Caption) + Environment.NewLine);
                    isSuccess = false;
                }
                if (memEmployment.LeaveReason != null && string.IsNullOrEmpty(memEmployment.LeaveReason.FieldValue))
                {
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", LeaveReason.Caption) + Environment.NewLine);
                    isSuccess = false;
                }
            }
            // When every check passes, errorMessage keeps whatever the caller passed in.
            if (sb.Length > 0)
                errorMessage = sb.ToString();

            return isSuccess;
        }

        /// <summary>
        /// Uses the countries already in the parent's response, with no service call, then opens
        /// the picker.
        /// </summary>
        private void GetCountry()
        {
            try
            {
                CountriesResponse.Countries = backgroundInfoResponse.CountriesList;
                LoadCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the states for SelectedCountry's code and replaces StateResponse with the
        /// result. It does nothing when there is no country code or while another call is busy.
        /// When the record being edited has a saved state code, every completed lookup selects that
        /// state again (matched after trimming), replacing any state picked earlier on this page.
        /// </summary>
        private async Task GetStatesAsync()
        {
            try
            {
                if (SelectedCountry != null && SelectedCountry.CountryCode != null)
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var request = new StatesRequest
                    {
                        CountryID = SelectedCountry.CountryCode,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    await ServiceCaller.CallHostService<StatesRequest, StatesResponse>(request, "GetStatesRequest", (stateResponseObject) =>
                    {
                        try
                        {
                            StateResponse = stateResponseObject;

                            if (StateResponse != null)
                            {
                                if (!string.IsNullOrEmpty(MemberJobObj?.State?.FieldValue))
                                {
                                    SelectedState = StateResponse.States.FirstOrDefault(state => state.StateCode == MemberJobObj?.State?.FieldValue.Trim());
                                }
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Awaits the lookup before building the list so the picker shows the chosen country's
        /// states. When the lookup is skipped because IsBusy is set, the list shows whatever
        /// StateResponse already holds.
        /// </summary>
        private async Task SelectStateAsync()
        {
            try
            {
                await GetStatesAsync();
                LoadCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the view for one row and is called for each cell. The label binding follows
        /// commonSelection: the country picker shows CountryName and the state picker shows
        /// StateName. With any other value the label has no binding and rows appear empty.
        /// </summary>
        private StackLayout GeTemplate()
        {
            var itemTemplate = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "BackgroundInfoEducationTitileStackLayout"
            };

            var itemAdded = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "BackgroundInfoEducationTitileLabel"
            };
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.Country:
                    itemAdded.SetBinding(Label.TextProperty, "CountryName");
                    break;
                case (int)MultiSelectTypes.State:
                    itemAdded.SetBinding(Label.TextProperty, "StateName");
                    break;
                default:
                    break;
            }

            itemTemplate.Children.Add(itemAdded);

            var divider = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "BackgroundInfoEducationTitileBoxView"
            };

            itemTemplate.Children.Add(divider);
            return itemTemplate;
        }

        /// <summary>
        /// Creates a new single-selection ListView each time a picker opens, wires ItemTapped to
        /// SelectedItemCommand, and binds SelectedItem to the matching property so a tap stores the
        /// choice. The title, items and binding all depend on commonSelection; for any other value
        /// the list has no items.
        /// </summary>
        private void LoadCommonList()
        {
            var itemTemplate = new DataTemplate(() =>
            {
                return new ViewCell
                {
                    View = GeTemplate(),
                };
            });

            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = itemTemplate,
                AutomationId = "BackgroundInfoEducationCommonList"
            };


            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });


            switch (commonSelection)
            {
                case (int)MultiSelectTypes.Country:
                    TitleName = CultureUtility.GetResxNameByValue("Country");
                    CommonListView.ItemsSource = CountriesResponse.Countries;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedCountry");
                    break;
                case (int)MultiSelectTypes.State:
                    TitleName = CultureUtility.GetResxNameByValue("State");
                    CommonListView.ItemsSource = StateResponse.States;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedState");
                    break;
                default:
                    break;
            }



            // The state path arrives here after an awaited service call, and posting to the main
            // thread keeps the page push on the UI thread in either case. This view model is
            // passed along so the selection page can use it.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo<AddEditEmploymentHistoryPageViewModel>(new CalbeNex.Controls.DynamicSelectionPage(), this);
            });
        }

        /// <summary>
        /// Clears one field by its lowercase key; unknown keys, including mixed-case spellings, do
        /// nothing. Clearing country goes through SelectedCountry, whose setter also drops the
        /// state list and the chosen state.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "employer":
                        Employer.FieldValue = string.Empty;
                        break;
                    case "supervisor":
                        Supervisor.FieldValue = string.Empty;
                        break;
                    case "country":
                        SelectedCountry = null;
                        break;
                    case "state":
                        SelectedState = null;
                        break;
                    case "phone":
                        Phone.FieldValue = string.Empty;
                        break;
                    case "emailaddress":
                        EmailAddress.FieldValue = string.Empty;
                        break;
                    case "address":
                        Address.FieldValue = string.Empty;
                        break;
                    case "zipcode":
                        ZipCode.FieldValue = string.Empty;
                        break;
                    case "city":
                        City.FieldValue = string.Empty;
                        break;
                    case "title":
                        EmpTitle.FieldValue = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a one-row footer whose columns depend on the mode. In edit mode cancel and delete
        /// each take a quarter of the width (0.25 star) and save takes half (0.5 star). In add mode
        /// cancel and save share the width equally. Neither flag is true only when
        /// SetEmployementData threw before setting AllowEdit, and then the footer shows cancel
        /// alone across the full width.
        /// </summary>
        private void LoadFooterButton()
        {
            IsFooterButtonsVisible = true;
            // A new grid replaces any earlier one, so no buttons from an earlier build remain.
            FooterButtonsContent = new Grid
            {
                ColumnSpacing = 16,
                BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"]
            };

            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;

            if (AllowEdit)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                SetCancelButton(0); SetDeleteButton(1); SetSaveButton(2);
            }
            else if (AllowAdd)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                SetCancelButton(0); SetSaveButton(1);
            }
            else
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                SetCancelButton(0);
            }
        }

        /// <summary>
        /// Gets its own command that only navigates back, with the same effect as CancelCommand.
        /// </summary>
        private void SetCancelButton(int col)
        {
            var btnCancel = new Button
            {
                Command = new Command(() =>
                {
                    AppNavigationService.GoBack();
                }),
                Style = (Style)Application.Current.Resources["formPage_button"],
                AutomationId = "EducationHistoryDetailCancelButton"
            };
            btnCancel.Text = CultureUtility.GetResxNameByValue("Cancel");
            Grid.SetColumn(btnCancel, col);
            FooterButtonsContent.Children.Add(btnCancel);
        }

        /// <summary>
        /// Uses the cached DeleteCommand, so a tap runs DeleteInfo and its confirmation dialog.
        /// </summary>
        private void SetDeleteButton(int col)
        {
            var btnDelete = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonGray"],
                Text = CultureUtility.GetResxNameByValue("Btn_delete"),
                Command = DeleteCommand,
                AutomationId = "EducationHistoryDetailDeleteButton"
            };

            Grid.SetColumn(btnDelete, col);
            FooterButtonsContent.Children.Add(btnDelete);
        }

        /// <summary>
        /// Uses the cached SaveCommand, which validates the form and sends it.
        /// </summary>
        private void SetSaveButton(int col)
        {
            var btnSave = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Command = SaveCommand,
                AutomationId = "EducationHistoryDetailSaveButton"
            };

            Grid.SetColumn(btnSave, col);
            FooterButtonsContent.Children.Add(btnSave);
        }

        #endregion
    }
}
