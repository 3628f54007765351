/*
 * Backs a form for adding or editing one contact reference in the background-information flow,
 * sends the result to the host service and refreshes the parent page. The constructor takes the
 * parent's cached response and chooses add or edit mode from whether a reference was passed.
 * SetReferencesData then builds the field customizations and loads any stored values, and
 * LoadFooterButton lays out the buttons. The years-known, country, state and reference-type
 * pickers share one path. CommonSelectionCommand stores a selector code, LoadCommonList builds a
 * ListView bound back to a property here and opens a selection page, and SelectedItemCommand
 * returns and resets the code. Save validates and then posts the form, delete confirms and then
 * posts only the record id, and each service call sets IsBusy and clears it in its callback's
 * finally block.
 */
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
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// Add/edit screen for one contact reference. The field layout (caption, visibility, required)
    /// comes from the background response's template reference. The values come from the reference
    /// being edited.
    /// </summary>
    public class AddEditReferencePageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Selector codes passed as the CommonSelectionCommand parameter. They pick which list the
        /// shared selection page shows and which label property GeTemplate binds to.
        /// </summary>
        private const int CountrySelection = 50;
        private const int StateSelection = 51;
        private const int YearsKnownSelection = 67;
        private const int ReferenceTypeSelection = 101;

        /// <summary>
        /// Holds the active selector code while the selection page is open, and is reset to 0 after
        /// an item is tapped.
        /// </summary>
        private int commonSelection;
        /// <summary>
        /// The parent page's view model. The constructor reads its response and edit flag from it.
        /// After a successful save or delete, its ReferencesInfo, reference list and completion
        /// flag are updated from the server response.
        /// </summary>
        private BackgroundInfoPageViewModel backgroundInfoPageViewModel;
        /// <summary>
        /// Copied from the parent once in the constructor and never reassigned. It stays null when
        /// the parent has no response, and then SetReferencesData builds no fields and the
        /// reference-type picker never opens.
        /// </summary>
        private BackgroundInfoResponse backgroundInfoResponse;
        private ResourceContactReference _referencesHistory;
        private bool _allowEdit;
        /// <summary>
        /// The Relationship field treated as a yes/no flag. Edit mode reads it from the stored
        /// text, and save sends it back as "true" or "false".
        /// </summary>
        private bool _isRelative;
        private bool _allowAdd;
        /// <summary>
        /// The CustomizedField fields below carry the template's layout flags and the typed value
        /// in FieldValue. Several of these objects are sent as they are in the save request.
        /// </summary>
        private CustomizedField _referenceName;
        private CustomizedField _relationship;
        private CustomizedField _yearsKnown;
        private CustomizedField _phoneNumber;
        private CustomizedField _emailAddress;
        private CustomizedField _companyName;
        private CustomizedField _zipCode;
        private CustomizedField _country;
        /// <summary>
        /// The country and state pickers store whole objects here, and only their codes are sent on
        /// save.
        /// </summary>
        private Country _selectedCountry;
        private State _selectedState;
        private CustomizedField _state;
        /// <summary>
        /// The latest states response from GetStates. LoadCommonList reads its States list for the
        /// state picker.
        /// </summary>
        private StatesResponse _stateResponse;
        private CustomizedField _comments;
        private CustomizedField _city;
        /// <summary>
        /// The picked years-known item. Save sends its Text, not its Value.
        /// </summary>
        private SelectListItem _selectedYearsKnown;
        /// <summary>
        /// Replaced by LoadCommonList each time a picker opens.
        /// </summary>
        private ListView _commonListView;
        private Grid _footerButtonsContent;
        /// <summary>
        /// The reference types offered by the picker, refreshed from the response each time it
        /// opens.
        /// </summary>
        private List<SelectListItem> _referenceTypesList;
        private SelectListItem _selectedReferenceType;
        private string _referenceTypeName;

        /// <summary>
        /// Content of the shared confirm popup. The tooltip command sets it.
        /// </summary>
        private ContentView _confirmPopUpContentView;

        /// <summary>
        /// Starts as true, and the constructor overwrites it with the parent's EnableEditMode.
        /// </summary>
        private bool _enableEditMode = true;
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
        /// Passing a reference selects edit mode. Omitting it selects add mode, where the
        /// response's template reference stands in as ReferencesHistory. Setup runs in a fixed
        /// order: cache the response, set the mode flags, build the header, fill the fields, then
        /// lay out the footer.
        /// </summary>
        public AddEditReferencePageViewModel(BackgroundInfoPageViewModel backgroundInfo, ResourceContactReference referenceMember = null)
        {
            try
            {
                backgroundInfoPageViewModel = backgroundInfo;

                // When the parent has no response, backgroundInfoResponse stays null, and
                // SetReferencesData later finds no template and builds nothing.
                if (backgroundInfoPageViewModel.BackgroundInfoResponse != null)
                {
                    backgroundInfoResponse = backgroundInfoPageViewModel.BackgroundInfoResponse;
                }
                // Copies the parent's edit flag so this page follows the same read-only or
                // editable state.
                EnableEditMode = backgroundInfoPageViewModel.EnableEditMode;
                // AllowEdit must be set before SetReferencesData and LoadFooterButton, because
                // both branch on it. Setting it also sets AllowAdd to the opposite value.
                if (referenceMember != null)
                {
                    ReferencesHistory = referenceMember;
                    AllowEdit = true;
                }
                else
                {
                    AllowEdit = false;
                    // With no reference passed in, the response's template reference becomes
                    // ReferencesHistory. Its ids then go out with the save request.
                    if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.ReferencesInfo != null
                        && backgroundInfoResponse.BackgroundInfo.ReferencesInfo.ResourceContactReference != null)
                    {
                        ReferencesHistory = backgroundInfoResponse.BackgroundInfo.ReferencesInfo.ResourceContactReference;
                    }
                }
                // The header reads "Edit Reference" or "Add Reference" using resource strings. It
                // has to be built after AllowEdit is known.
                DetailPageHeader = (AllowEdit ? CultureUtility.GetResxNameByValue("Edit", false) : CultureUtility.GetResxNameByValue("Add", false)) + " " + CultureUtility.GetResxNameByValue("Reference", false);

                SetReferencesData();
                LoadFooterButton();
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged and the page still opens, possibly with empty
                // fields.
                LoggerService.LogException(ex);
            }
        }

        public ResourceContactReference ReferencesHistory
        {
            get
            {
                // Never returns null, so SetReferencesData and the save request can read it
                // without checks. In add mode it holds the template reference from the background
                // response.
                return _referencesHistory ?? (_referencesHistory = new ResourceContactReference());
            }
            // Assigning a new record after construction does not refresh the form, because only
            // SetReferencesData copies values out of it and it runs once from the constructor.
            set
            {
                SetProperty(ref _referencesHistory, value);
            }
        }

        public bool AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                SetProperty(ref _allowEdit, value);
                // Add and edit are mutually exclusive. The footer uses them to choose between
                // three buttons, two buttons, or just Cancel.
                AllowAdd = !value;
            }
        }

        public bool IsRelative
        {
            get
            {
                return _isRelative;
            }
            set
            {
                SetProperty(ref _isRelative, value);
            }
        }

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
        /// The form fields below are created only by SetReferencesData. Each stays null when the
        /// response has no template reference.
        /// </summary>
        public CustomizedField ReferenceName
        {
            get
            {
                return _referenceName;
            }
            set
            {
                try
                {
                    SetProperty(ref _referenceName, value);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        public CustomizedField Relationship
        {
            get
            {
                return _relationship;
            }
            set
            {
                SetProperty(ref _relationship, value);
            }
        }

        public CustomizedField YearsKnown
        {
            get
            {
                return _yearsKnown;
            }
            set
            {
                SetProperty(ref _yearsKnown, value);
            }
        }

        public CustomizedField PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                SetProperty(ref _phoneNumber, value);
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

        public CustomizedField CompanyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                SetProperty(ref _companyName, value);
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

        /// <summary>
        /// Bound two-way in spirit: the country picker's SelectedItem writes here, and save and
        /// validation read it back.
        /// </summary>
        public Country SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                // The old value is kept before SetProperty so its code can still be compared after
                // the field is replaced.
                var previousCountry = _selectedCountry;
                SetProperty(ref _selectedCountry, value);

                // Clearing or changing the country clears the state, because a state only makes
                // sense inside a country.
                if (value == null || previousCountry?.CountryCode != value.CountryCode)
                {
                    // Trace: from no country to "US", null is compared with "US", so the state is
                    // cleared. From "US" to "US" the state is kept. From "US" to "CA" it is
                    // cleared.
                    SelectedState = null;
                }
            }
        }

        /// <summary>
        /// Only its StateCode is sent on save. Validation checks that it is set when State is
        /// required.
        /// </summary>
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

        /// <summary>
        /// Every GetStates callback replaces it, even with a null response, so a failed request
        /// discards the earlier list.
        /// </summary>
        public StatesResponse StateResponse
        {
            get
            {
                return _stateResponse;
            }
            set
            {
                SetProperty(ref _stateResponse, value);
            }
        }

        public CustomizedField Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                SetProperty(ref _comments, value);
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

        /// <summary>
        /// Written by the years-known picker or by SetReferencesData. Validation tests it for null,
        /// not YearsKnown.FieldValue.
        /// </summary>
        public SelectListItem SelectedYearsKnown
        {
            get
            {
                return _selectedYearsKnown;
            }
            set
            {
                SetProperty(ref _selectedYearsKnown, value);
            }
        }

        /// <summary>
        /// The getter creates an empty list on first read, so a binding that reads it before any
        /// picker opens gets an object rather than null.
        /// </summary>
        public ListView CommonListView
        {
            get
            {
                return _commonListView ?? (_commonListView = new ListView());
            }
            set
            {
                SetProperty(ref _commonListView, value);
            }
        }

        /// <summary>
        /// The getter creates an empty grid on first read. LoadFooterButton replaces it with the
        /// real footer during construction.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get
            {
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }

        /// <summary>
        /// The getter creates an empty list on first read. GetReferenceTypes overwrites it with the
        /// response's list just before the picker opens.
        /// </summary>
        public List<SelectListItem> ReferenceTypesList
        {
            get
            {
                return _referenceTypesList ?? (_referenceTypesList = new List<SelectListItem>());
            }
            set
            {
                SetProperty(ref _referenceTypesList, value);
            }
        }

        /// <summary>
        /// The picker writes the chosen type here. ReferenceTypeName mirrors its Text.
        /// </summary>
        public SelectListItem SelectedReferenceType
        {
            get
            {
                // When nothing is set, this returns a new empty item without going through the
                // setter, so ReferenceTypeName does not change. Because the getter never returns
                // null, SetReferencesData and the save request read _selectedReferenceType
                // directly to detect that no type was chosen.
                return _selectedReferenceType ?? (_selectedReferenceType = new SelectListItem());
            }
            set
            {
                SetProperty(ref _selectedReferenceType, value);

                // Keeps ReferenceTypeName in step with the selection, because validation and the
                // displayed label read the name rather than the item.
                if (value != null)
                {
                    ReferenceTypeName = value.Text;
                }
                else
                {
                    ReferenceTypeName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Set directly from the record in edit mode and afterwards by the SelectedReferenceType
        /// setter. Whether it is empty decides the always-required type check.
        /// </summary>
        public string ReferenceTypeName
        {
            get
            {
                return _referenceTypeName;
            }
            set
            {
                try
                {
                    SetProperty(ref _referenceTypeName, value);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Holds whatever popup content the tooltip command last built, and the view shows it while
        /// IsConfirmPopupVisible is true.
        /// </summary>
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

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                // The ListView's SelectedItem binding has already stored the choice. The tap only
                // needs to return to the form.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
                {
                    // The tapped item in obj is not read. The command's can-execute predicate
                    // refuses taps while IsBusy is true, for example while a states request is
                    // pending.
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
                        // Reset in finally so the next opening starts from a clean selector code
                        // even if navigation throws.
                        commonSelection = 0;
                    }
                },
                _ => !IsBusy));
            }
            // A replacement command does not reach list views that LoadCommonList has already
            // built, because their behaviour keeps the command it was given.
            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new Command(() =>
                {
                    // Exceptions from validation, request building or the service call are logged,
                    // not shown to the user.
                    try
                    {
                        SaveReferenceInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _saveCommand = value;
            }
        }

        private Command<string> _clearCommand;
        public Command<string> ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command<string>(parameter =>
                {
                    // The string parameter is the field key that HandleClearCommand switches on.
                    try
                    {
                        HandleClearCommand(parameter);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _clearCommand = value;
            }
        }

        private ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new Command(() =>
                {
                    try
                    {
                        // This only opens the confirmation dialog. The delete request is sent
                        // later from the dialog's callback.
                        DeleteReferenceInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _deleteCommand = value;
            }
        }

        private ICommand _commonSelectionCommand;
        public ICommand CommonSelectionCommand
        {
            get
            {
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>(obj =>
                {
                    // Command<int>, so the bound parameter must be one of the selector codes as an
                    // int.
                    try
                    {
                        // The code is stored before any list is built, because LoadCommonList and
                        // GeTemplate both switch on commonSelection.
                        commonSelection = obj;
                        // Codes that match none of the cases are ignored.
                        switch (commonSelection)
                        {
                            // The years-known and country lists come straight from the cached
                            // response, so these pickers open at once without a service call.
                            case YearsKnownSelection:
                            case CountrySelection:
                                LoadCommonList();
                                break;
                            case StateSelection:
                                // Opening the state picker always requests the states again for
                                // the current country first.
                                GetStates(true);
                                break;
                            // The reference-type list is refreshed from the response first, and
                            // the picker does not open if the response lacks the list.
                            case ReferenceTypeSelection:
                                GetReferenceTypes();
                                break;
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
                _commonSelectionCommand = value;
            }
        }
        private ICommand _showReferenceTypeToolTipCommand;
        public ICommand ShowReferenceTypeToolTipCommand
        {
            get
            {
                return _showReferenceTypeToolTipCommand ?? (_showReferenceTypeToolTipCommand = new Command(() =>
                {
                    try
                    {
                        try
                        {
                            // Shows the reference-type help in the shared confirm popup. The close
                            // button is wired to CloseConfirmPopupCommand.
                            IsConfirmPopupVisible = true;
                            // A new ContentView and popup are built on every tap, replacing
                            // whatever content the popup held before.
                            ConfirmPopUpContentView = new ContentView();
                            ConfirmPopUpContentView.Content = new Controls.TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_REFERENCE_TYPE", false),
                            CultureUtility.GetResxNameByValue("TOOLTIP_RESOURCE_REF_TYPE", false), string.Empty, string.Empty, false, App.IsUSerLoggedIn)
                            {
                                CloseButtonCommand = CloseConfirmPopupCommand
                            };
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
                }));
            }
            set
            {
                _showReferenceTypeToolTipCommand = value;
            }
        }

        /// <summary>
        /// Only CommonSelectionCommand calls this, with ReferenceTypeSelection, so commonSelection
        /// already holds that code when LoadCommonList runs.
        /// </summary>
        private void GetReferenceTypes()
        {
            try
            {
                if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null
                && backgroundInfoResponse.BackgroundInfo.ReferencesInfo != null
                && backgroundInfoResponse.BackgroundInfo.ReferencesInfo.ReferenceTypeList != null)
                {
                    // The reference types are copied into ReferenceTypesList, which is the list
                    // the picker binds to. If the response has no type list, the picker does not
                    // open.
                    ReferenceTypesList = backgroundInfoResponse.BackgroundInfo.ReferencesInfo.ReferenceTypeList;
                    LoadCommonList();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Runs once from the constructor. It builds one CustomizedField per form field from the
        /// template reference. In edit mode it then copies the record's values and matches the
        /// picker selections. In add mode it clears the pickers and preselects a default
        /// years-known item.
        /// </summary>
        private void SetReferencesData()
        {
            ResourceContactReference referenceInfo = null;
            if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null
                && backgroundInfoResponse.BackgroundInfo.ReferencesInfo != null
                && backgroundInfoResponse.BackgroundInfo.ReferencesInfo.ResourceContactReference != null)
            {
                // referenceInfo is always the template, even in edit mode. ReferencesHistory
                // supplies only values and ids.
                referenceInfo = backgroundInfoResponse.BackgroundInfo.ReferencesInfo.ResourceContactReference;
            }
            // Field customizations are only built when the response carries a template reference.
            // Otherwise every CustomizedField property stays null, and validation skips the null
            // fields.
            if (ReferencesHistory != null && referenceInfo != null)
            {
                #region Customization
                // Each block copies caption, visibility, required, modify and default flags, but
                // not FieldValue, so template values never prefill what the user types. The
                // template's eleven sub-fields are read without null checks. A missing one throws,
                // and the constructor's catch logs it, leaving the later fields and the footer
                // unbuilt.
                ReferenceName = new CustomizedField()
                {
                    Caption = referenceInfo.ReferenceName.Caption,
                    IsVisible = referenceInfo.ReferenceName.IsVisible,
                    IsRequired = referenceInfo.ReferenceName.IsRequired,
                    IsModify = referenceInfo.ReferenceName.IsModify,
                    DefaultValue = referenceInfo.ReferenceName.DefaultValue,
                };

                Relationship = new CustomizedField()
                {
                    Caption = referenceInfo.Relationship.Caption,
                    IsVisible = referenceInfo.Relationship.IsVisible,
                    IsRequired = referenceInfo.Relationship.IsRequired,
                    IsModify = referenceInfo.Relationship.IsModify,
                    DefaultValue = referenceInfo.Relationship.DefaultValue,
                };

                // The form's YearsKnown field takes its layout from the template's TimeKnown
                // entry.
                YearsKnown = new CustomizedField()
                {
                    Caption = referenceInfo.TimeKnown.Caption,
                    IsVisible = referenceInfo.TimeKnown.IsVisible,
                    IsRequired = referenceInfo.TimeKnown.IsRequired,
                    IsModify = referenceInfo.TimeKnown.IsModify,
                    DefaultValue = referenceInfo.TimeKnown.DefaultValue,
                };

                PhoneNumber = new CustomizedField()
                {
                    Caption = referenceInfo.PhoneNumber.Caption,
                    IsVisible = referenceInfo.PhoneNumber.IsVisible,
                    IsRequired = referenceInfo.PhoneNumber.IsRequired,
                    IsModify = referenceInfo.PhoneNumber.IsModify,
                    DefaultValue = referenceInfo.PhoneNumber.DefaultValue,
                };

                EmailAddress = new CustomizedField()
                {
                    Caption = referenceInfo.EmailAddress.Caption,
                    IsVisible = referenceInfo.EmailAddress.IsVisible,
                    IsRequired = referenceInfo.EmailAddress.IsRequired,
                    IsModify = referenceInfo.EmailAddress.IsModify,
                    DefaultValue = referenceInfo.EmailAddress.DefaultValue,
                };

                City = new CustomizedField()
                {
                    Caption = referenceInfo.City.Caption,
                    IsVisible = referenceInfo.City.IsVisible,
                    IsRequired = referenceInfo.City.IsRequired,
                    IsModify = referenceInfo.City.IsModify,
                    DefaultValue = referenceInfo.City.DefaultValue,
                };

                CompanyName = new CustomizedField()
                {
                    Caption = referenceInfo.CompanyName.Caption,
                    IsVisible = referenceInfo.CompanyName.IsVisible,
                    IsRequired = referenceInfo.CompanyName.IsRequired,
                    IsModify = referenceInfo.CompanyName.IsModify,
                    DefaultValue = referenceInfo.CompanyName.DefaultValue,
                };

                ZipCode = new CustomizedField()
                {
                    Caption = referenceInfo.ZipCode.Caption,
                    IsVisible = referenceInfo.ZipCode.IsVisible,
                    IsRequired = referenceInfo.ZipCode.IsRequired,
                    IsModify = referenceInfo.ZipCode.IsModify,
                    DefaultValue = referenceInfo.ZipCode.DefaultValue,
                };

                Country = new CustomizedField()
                {
                    Caption = referenceInfo.Country.Caption,
                    IsVisible = referenceInfo.Country.IsVisible,
                    IsRequired = referenceInfo.Country.IsRequired,
                    IsModify = referenceInfo.Country.IsModify,
                    DefaultValue = referenceInfo.Country.DefaultValue,
                };

                State = new CustomizedField()
                {
                    Caption = referenceInfo.State.Caption,
                    IsVisible = referenceInfo.State.IsVisible,
                    IsRequired = referenceInfo.State.IsRequired,
                    IsModify = referenceInfo.State.IsModify,
                    DefaultValue = referenceInfo.State.DefaultValue,
                };

                Comments = new CustomizedField()
                {
                    Caption = referenceInfo.Comments.Caption,
                    IsVisible = referenceInfo.Comments.IsVisible,
                    IsRequired = referenceInfo.Comments.IsRequired,
                    IsModify = referenceInfo.Comments.IsModify,
                    DefaultValue = referenceInfo.Comments.DefaultValue,
                };

                #endregion Customization

                // Edit mode only. AllowEdit was set to true in the constructor because a reference
                // was passed.
                if (AllowEdit)
                {
                    // This value is provisional. The SelectedReferenceType assignment below
                    // overwrites it with the matched item's Text, or with an empty string when no
                    // item matches, and validation then asks for a type.
                    ReferenceTypeName = ReferencesHistory.ReferenceTypeName;
                    // Values are copied into the freshly built customizations, so edits on the
                    // form change these objects and not the sub-fields of ReferencesHistory.
                    ReferenceName.FieldValue = ReferencesHistory.ReferenceName.FieldValue;
                    Relationship.FieldValue = ReferencesHistory.Relationship.FieldValue;
                    // The check is case-insensitive through ToUpper, so "yes" and "Yes" both mark
                    // the reference as a relative.
                    IsRelative = Relationship.FieldValue != null && (Relationship.FieldValue.ToUpper() == "YES" || Relationship.FieldValue.ToUpper() == "TRUE");
                    // FieldValue is filled for display, but save and validation use
                    // SelectedYearsKnown, which is matched next.
                    YearsKnown.FieldValue = ReferencesHistory.TimeKnown.FieldValue;
                    PhoneNumber.FieldValue = ReferencesHistory.PhoneNumber.FieldValue;
                    EmailAddress.FieldValue = ReferencesHistory.EmailAddress.FieldValue;
                    City.FieldValue = ReferencesHistory.City.FieldValue;
                    CompanyName.FieldValue = ReferencesHistory.CompanyName.FieldValue;
                    ZipCode.FieldValue = ReferencesHistory.ZipCode.FieldValue;
                    Country.FieldValue = ReferencesHistory.Country.FieldValue;
                    State.FieldValue = ReferencesHistory.State.FieldValue;
                    Comments.FieldValue = ReferencesHistory.Comments.FieldValue;
                    // The years-known item is matched on its Text or Value against the stored text,
                    // trimmed because the stored value can carry padding. No match leaves
                    // SelectedYearsKnown null, and validation then reports the field if it is
                    // required.
                    SelectedYearsKnown = backgroundInfoResponse?.BackgroundInfo?.ReferencesInfo?.TimeKnownList?.Where(year => year.Text == ReferencesHistory?.TimeKnown?.FieldValue?.Trim() || year.Value == ReferencesHistory?.TimeKnown?.FieldValue?.Trim()).FirstOrDefault();

                    // backgroundInfoResponse cannot be null here because referenceInfo came from
                    // it. The country has to be set before GetStates, which needs its code, and
                    // before any state is matched, because setting a country clears the state.
                    if (backgroundInfoResponse.CountriesList != null && SelectedCountry == null)
                    {
                        // The match is exact on the trimmed code. A stored "US " finds CountryCode
                        // "US". With no match the country stays null, GetStates sends nothing, and
                        // no state is preselected.
                        SelectedCountry = backgroundInfoResponse.CountriesList.Where(country => country.CountryCode == ReferencesHistory?.Country?.FieldValue?.Trim()).FirstOrDefault();
                    }

                    var referenceTypes = backgroundInfoResponse?.BackgroundInfo?.ReferencesInfo?.ReferenceTypeList;
                    if (referenceTypes != null && _selectedReferenceType == null)
                    {
                        // The record's numeric ReferenceTypeID is compared as a string with the
                        // item Value, so the list Values must be the plain decimal form of the id.
                        SelectedReferenceType = referenceTypes.Where(refType => refType.Value == ReferencesHistory?.ReferenceTypeID.ToString()).FirstOrDefault();
                    }

                    // Loads the states for the preselected country without opening the picker, so
                    // the reference's saved state can be matched once the response arrives.
                    GetStates();
                }
                else
                {
                    // Clearing the type also empties ReferenceTypeName through its setter.
                    // Clearing the country clears the state again through its setter.
                    SelectedReferenceType = null;
                    SelectedState = null;
                    SelectedCountry = null;
                    // New references start on the years-known item whose Value is "0". If the list
                    // has no such item, nothing is preselected.
                    SelectedYearsKnown = backgroundInfoResponse?.BackgroundInfo?.ReferencesInfo?.TimeKnownList?.Where(year => year.Value == "0").FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Requests the states of SelectedCountry and stores them in StateResponse. With
        /// isNavigateToCommon true, the state picker opens once the response arrives. Without it,
        /// the response only serves to preselect the record's saved state.
        /// </summary>
        private void GetStates(bool isNavigateToCommon = false)
        {
            // Without a selected country no request is sent, so tapping State before choosing a
            // country does nothing.
            if (SelectedCountry != null && SelectedCountry.CountryCode != null)
            {
                // One service call at a time. IsBusy is cleared in the callback's finally, so a
                // failed response still releases it.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                // CallHostService returns before the response arrives, and the callback below runs
                // later, after GetStates has returned.
                ServiceCaller.CallHostService<StatesRequest, StatesResponse>(
                new StatesRequest
                {
                    CountryID = SelectedCountry.CountryCode,
                    LoggedonUser = App.UserSession.LoggedonUser
                },
                "GetStatesRequest",
                 (StatesResponse stateResponseObject) =>
                 {
                     try
                     {
                         // Stored even when null, so the state picker can only open with the list
                         // from this response.
                         StateResponse = stateResponseObject;

                         if (StateResponse != null)
                         {
                             // A state is only preselected when the reference already has a state
                             // code. Otherwise any earlier SelectedState is left as it is.
                             if (!string.IsNullOrEmpty(ReferencesHistory?.State?.FieldValue))
                             {
                                 // Trace: a saved value "CA " is trimmed to "CA" and compared with
                                 // each StateCode. When nothing matches, SelectedState becomes
                                 // null.
                                 SelectedState = StateResponse.States.Where(state => state.StateCode == ReferencesHistory?.State?.FieldValue.Trim()).FirstOrDefault();
                             }
                         }
                         // When the user asked for the state picker, it can only open after the
                         // states arrive. So it opens here in the callback rather than in the
                         // command.
                         if (isNavigateToCommon)
                         {
                             LoadCommonList();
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

        /// <summary>
        /// Builds one request from the form. Text fields go out as their CustomizedField objects.
        /// Years known, country, state and the relative flag are rebuilt as new fields that hold
        /// only a value.
        /// </summary>
        private void SaveReferenceInfo()
        {
            string errorMessage = string.Empty;
            // Validation runs before the busy check, so a double tap on invalid input shows the
            // errors again instead of being ignored.
            if (ValidateReferenceHistory(ref errorMessage))
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                // Enrollment and client ids come from the current session, and PkID plus
                // ResourceContactReferenceID come from ReferencesHistory. Relationship is sent as
                // "true" or "false", which SetReferencesData reads back because it accepts "TRUE".
                // TimeKnown carries the item's Text, which SetReferencesData can match again on
                // Text. An unset picker sends an empty string. ReferenceTypeID parses the chosen
                // item's Value, for example "4" becomes 4. With no choice, or an empty Value, it
                // keeps the record's existing id.
                ServiceCaller.CallHostService<ResourceReferencesActionRequest, ResourceReferencesActionResponse>(new ResourceReferencesActionRequest()
                {
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    ActionName = "ADD",
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    PkID = ReferencesHistory.ResourceContactReferenceID,
                    ReferencesInfo = new ReferencesInfo()
                    {
                        ResourceContactReference = new ResourceContactReference()
                        {
                            ResourceContactReferenceID = ReferencesHistory.ResourceContactReferenceID,
                            ResourceID = ReferencesHistory.ResourceID,
                            ReferenceName = ReferenceName,
                            Relationship = new CustomizedField() { FieldValue = IsRelative ? "true" : "false" },
                            CompanyName = CompanyName,
                            TimeKnown = new CustomizedField() { FieldValue = SelectedYearsKnown != null ? SelectedYearsKnown.Text : string.Empty },
                            PhoneNumber = PhoneNumber,
                            EmailAddress = EmailAddress,
                            City = City,
                            ZipCode = ZipCode,
                            Country = new CustomizedField() { FieldValue = SelectedCountry != null ? SelectedCountry.CountryCode : string.Empty },
                            State = new CustomizedField() { FieldValue = SelectedState != null ? SelectedState.StateCode : string.Empty },
                            Comments = Comments,
                            ReferenceTypeID = _selectedReferenceType != null && !string.IsNullOrEmpty(_selectedReferenceType.Value) ? Convert.ToInt32(_selectedReferenceType.Value) : ReferencesHistory.ReferenceTypeID
                        }
                    }
                },
                "ResourceReferencesActionRequest",
                (ResourceReferencesActionResponse response) =>
                {
                    try
                    {
                        // When the server rejects the save, the page stays open with the user's
                        // input so it can be corrected and saved again.
                        if (response.ResultSuccess)
                        {
                            DialogService.ShowMessage(response, "Alert");
                            // The parent page is refreshed from the response before going back, so
                            // the list it shows already contains the saved reference.
                            backgroundInfoPageViewModel.ReferencesInfo = response.ReferencesInfo;
                            backgroundInfoPageViewModel.LoadReferences();
                            backgroundInfoPageViewModel.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
                            AppNavigationService.GoBack();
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
            else
            {
                // All failed rules appear together in one dialog, separated by blank lines.
                DialogService.InfoDailog(errorMessage , "Alert");
            }
        }

        /// <summary>
        /// Collects every failed rule into errorMessage and returns false if any failed.
        /// errorMessage is left untouched when everything passes.
        /// </summary>
        private bool ValidateReferenceHistory(ref string errorMessage)
        {
            #region Validation
            // valid and the builder change together. Each failed rule appends a message and clears
            // valid.
            bool valid = true;
            System.Text.StringBuilder sbErrorMessage = new System.Text.StringBuilder();

            // The reference type is always required, whatever the customization flags say. It is
            // checked through ReferenceTypeName, which the SelectedReferenceType setter keeps in
            // step.
            if (string.IsNullOrEmpty(ReferenceTypeName))
            {
                // AppendLine plus the extra NewLine leaves a blank line between messages. Every
                // check runs, so the user sees all missing fields at once.
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", CultureUtility.GetResxNameByValue("LBL_REFERENCE_TYPE", false)) + Environment.NewLine);
                valid = false;
            }
            // Trace: with no type chosen, a required phone of "12345" and an optional empty email,
            // two messages are collected (missing type, short phone) and valid is false. The empty
            // optional email adds nothing.
            if (ReferenceName != null && ReferenceName.IsRequired && string.IsNullOrEmpty(ReferenceName.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", ReferenceName.Caption) + Environment.NewLine);
                valid = false;
            }
            // Years known is checked through the picked item, because save sends only that item's
            // Text.
            if (YearsKnown != null && YearsKnown.IsRequired && SelectedYearsKnown == null)
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", YearsKnown.Caption) + Environment.NewLine);
                valid = false;
            }
            if (PhoneNumber != null && PhoneNumber.IsRequired && string.IsNullOrEmpty(PhoneNumber.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", PhoneNumber.Caption) + Environment.NewLine);
                valid = false;
            }
            // Phone numbers of 9 characters or fewer are rejected, so at least 10 characters are
            // needed. For example, "555123456" fails and "5551234567" passes. This only applies
            // when the phone field is required.
            if (PhoneNumber != null && PhoneNumber.IsRequired && !string.IsNullOrEmpty(PhoneNumber.FieldValue) && PhoneNumber.FieldValue.Length <= 9)
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("INVALID_ENROLL_PHONE", false) + Environment.NewLine);
                valid = false;
            }
            if (EmailAddress != null && EmailAddress.IsRequired && string.IsNullOrEmpty(EmailAddress.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", EmailAddress.Caption) + Environment.NewLine);
                valid = false;
            }
            // The email format is checked whenever a value is present, even if the field is
            // optional.
            if (EmailAddress != null && !string.IsNullOrEmpty(EmailAddress.FieldValue) && !EmailValidator.GetValidEmail(EmailAddress.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("Msg_NonASCII_Email", false) + Environment.NewLine);
                valid = false;
            }
            if (CompanyName != null && CompanyName.IsRequired && string.IsNullOrEmpty(CompanyName.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", CompanyName.Caption) + Environment.NewLine);
                valid = false;
            }
            if (ZipCode != null && ZipCode.IsRequired && string.IsNullOrEmpty(ZipCode.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", ZipCode.Caption) + Environment.NewLine);
                valid = false;
            }
            if (City != null && City.IsRequired && string.IsNullOrEmpty(City.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", City.Caption) + Environment.NewLine);
                valid = false;
            }
            // Country and state are checked through the selected objects, not through the
            // FieldValue copied from the record.
            if (Country != null && Country.IsRequired && SelectedCountry == null)
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", Country.Caption) + Environment.NewLine);
                valid = false;
            }
            // Changing the country clears the state, so a required state must be picked again
            // after each country change.
            if (State != null && State.IsRequired && SelectedState == null)
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", State.Caption) + Environment.NewLine);
                valid = false;
            }
            if (Comments != null && Comments.IsRequired && string.IsNullOrEmpty(Comments.FieldValue))
            {
                sbErrorMessage.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ", false).Replace("##", Comments.Caption) + Environment.NewLine);
                valid = false;
            }

            // Because every failure appends text, errorMessage is assigned exactly when valid is
            // false.
            if (sbErrorMessage.Length > 0)
            {
                errorMessage = sbErrorMessage.ToString();
            }
            #endregion Validation
            return valid;
        }

        /// <summary>
        /// Asks for confirmation first and sends DELETE with only the record id. The field values
        /// are not sent.
        /// </summary>
        private void DeleteReferenceInfo()
        {
            // The callback gets true when the user confirms. Any other answer sends nothing.
            DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("DELETE_RECORD_CONFIRMATION"), CultureUtility.GetResxNameByValue("Alert"),
                CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_OK"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_CANCEL"),
                (re) =>
                {
                    if (re)
                    {
                        // The busy check sits inside the confirmation callback, so cancelling the
                        // dialog never touches IsBusy.
                        if (IsBusy)
                        {
                            return;
                        }

                        IsBusy = true;
                        // Only edit mode has a Delete button, so ReferencesHistory here is the
                        // record passed to the constructor. The request carries only its id in
                        // PkID, with no ReferencesInfo and no client id.
                        ServiceCaller.CallHostService<ResourceReferencesActionRequest, ResourceReferencesActionResponse>(new ResourceReferencesActionRequest()
                        {
                            EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                            ActionName = "DELETE",
                            PkID = ReferencesHistory.ResourceContactReferenceID,
                            LoggedonUser = App.UserSession.LoggedonUser
                        },
                        "ResourceReferencesActionRequest",
                        (ResourceReferencesActionResponse response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    DialogService.ShowMessage(response, "Alert");
                                    // The parent's ReferencesInfo is replaced from the response
                                    // before LoadReferences reads it.
                                    backgroundInfoPageViewModel.ReferencesInfo = response.ReferencesInfo;
                                    // Here the page navigates back before the parent reloads its
                                    // references, the reverse of the save path.
                                    AppNavigationService.GoBack();
                                    backgroundInfoPageViewModel.LoadReferences();
                                    backgroundInfoPageViewModel.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;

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
                });
        }

        /// <summary>
        /// Text fields are cleared to an empty string, which validation treats as missing just like
        /// null. Pickers are cleared by setting their selection to null. Relationship, the relative
        /// flag and Comments have no key here. If a field's customization was never built, the null
        /// dereference is caught and logged.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // The keys must match the CommandParameter strings set in the view, including the
                // "referencenname" spelling. Unknown keys are ignored.
                switch (fieldName)
                {
                    case "referencenname":
                        ReferenceName.FieldValue = string.Empty;
                        break;
                    case "phonenumber":
                        PhoneNumber.FieldValue = string.Empty;
                        break;
                    case "emailaddress":
                        EmailAddress.FieldValue = string.Empty;
                        break;
                    case "companyname":
                        CompanyName.FieldValue = string.Empty;
                        break;
                    case "zipcode":
                        ZipCode.FieldValue = string.Empty;
                        break;
                    case "selectedyearsknown":
                        // With the item gone, validation fails if years known is required, and
                        // save would send an empty TimeKnown.
                        SelectedYearsKnown = null;
                        break;
                    case "city":
                        City.FieldValue = string.Empty;
                        break;
                    case "country":
                        // Setting the country to null also clears the state through the
                        // SelectedCountry setter.
                        SelectedCountry = null;
                        break;
                    case "state":
                        SelectedState = null;
                        break;
                    case "referencetype":
                        // This also empties ReferenceTypeName through the setter, so the
                        // always-required type check fails until a new type is chosen.
                        SelectedReferenceType = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a fresh single-selection list for the current commonSelection, binds its
        /// SelectedItem to the matching property of this view model and opens a selection page
        /// showing it. Callers must set commonSelection first. With an unknown code, the page opens
        /// with no items and no binding.
        /// </summary>
        private void LoadCommonList()
        {
            // The template runs when cells are created, after this method returns. So GeTemplate
            // reads commonSelection at that moment, and it must still hold the same code.
            DataTemplate commonSelectionTemplate = new DataTemplate(() =>
            {
                return new ViewCell
                {
                    View = GeTemplate()
                };
            });

            // A new ListView is built on every opening so that the items source, the binding and
            // the title match the current selector.
            CommonListView = new ListView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = commonSelectionTemplate,
                AutomationId = "BackgroundInfoEducationCommonList"
            };
            // ItemTapped, not a selection change, returns to the form, so tapping the item that is
            // already selected still goes back.
            CommonListView.Behaviors.Add(new Utilities.Behaviors.EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });
            switch (commonSelection)
            {
                case YearsKnownSelection:
                    TitleName = YearsKnown.Caption;
                    // The list is copied with ToList. A missing or empty list gives a null source
                    // and an empty page.
                    CommonListView.ItemsSource = backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null
                    && backgroundInfoResponse.BackgroundInfo.ReferencesInfo != null && backgroundInfoResponse.BackgroundInfo.ReferencesInfo.TimeKnownList != null
                    && backgroundInfoResponse.BackgroundInfo.ReferencesInfo.TimeKnownList.Count() > 0 ?
                    backgroundInfoResponse.BackgroundInfo.ReferencesInfo.TimeKnownList.ToList() : null;
                    // The binding path is a property name on this view model, which is passed as
                    // the page's binding context below. Renaming the property breaks the selection
                    // silently.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedYearsKnown");
                    break;

                case CountrySelection:
                    TitleName = CultureUtility.GetResxNameByValue("Country", false);
                    // Used as it is from the cached response, with no null check on the response.
                    CommonListView.ItemsSource = backgroundInfoResponse.CountriesList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedCountry");
                    break;

                case StateSelection:
                    TitleName = CultureUtility.GetResxNameByValue("State", false);
                    // Reached from the GetStates callback after StateResponse has been set from
                    // the new response.
                    CommonListView.ItemsSource = StateResponse.States;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedState");
                    break;
                case ReferenceTypeSelection:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_REFERENCE_TYPE", false);
                    // GetReferenceTypes refreshed this list just before calling here.
                    CommonListView.ItemsSource = ReferenceTypesList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedReferenceType");
                    break;
            }

            // Navigation is marshalled to the UI thread because this can run from a service
            // callback in GetStates.
            Device.BeginInvokeOnMainThread(() =>
            {
                // This view model instance is passed along, so the selection page's bindings write
                // straight into this form's properties.
                AppNavigationService.NavigateTo<AddEditReferencePageViewModel>(new DynamicSelectionPage(false), this, false);
            });
        }

        /// <summary>
        /// Builds the view for one cell: a styled label above a divider. The cell's binding context
        /// is the list item, so the binding paths name properties of the item type.
        /// </summary>
        private StackLayout GeTemplate()
        {
            StackLayout template = new StackLayout()
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "BackgroundInfoEducationTitileStackLayout"
            };

            Label boundLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "BackgroundInfoEducationTitileLabel"
            };

            // Each list holds a different item type, so the label binds to the property that type
            // displays.
            switch (commonSelection)
            {
                case YearsKnownSelection:
                case ReferenceTypeSelection:
                    boundLabel.SetBinding(Label.TextProperty, "Text");
                    break;
                case CountrySelection:
                    boundLabel.SetBinding(Label.TextProperty, "CountryName");
                    break;
                case StateSelection:
                    boundLabel.SetBinding(Label.TextProperty, "StateName");
                    break;
            }

            template.Children.Add(boundLabel);

            BoxView dividerBoxView = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "BackgroundInfoEducationTitileBoxView"
            };
            template.Children.Add(dividerBoxView);

            return template;
        }

        /// <summary>
        /// Replaces FooterButtonsContent with a one-row grid whose columns depend on the mode
        /// flags, and fills it through the Set...Button helpers, so the grid must exist before they
        /// run.
        /// </summary>
        private void LoadFooterButton()
        {
            IsFooterButtonsVisible = true;
            FooterButtonsContent = new Grid()
            {
                BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"],
                ColumnSpacing = 16
            };

            FooterButtonsContent.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto,
            });

            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Edit mode uses a 25/25/50 split for Cancel, Delete and Save. Add mode splits Cancel
            // and Save evenly.
            if (AllowEdit)
            {
                // Star widths are relative. 0.25, 0.25 and 0.5 share what is left after two
                // 16-unit gaps, so a 432-unit footer leaves 400, split as 100, 100 and 200.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.25, GridUnitType.Star),
                });

                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.25, GridUnitType.Star),
                });

                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.5, GridUnitType.Star),
                });

                SetCancelButton(0);
                SetDeleteButton(1);
                SetSaveButton(2);
            }
            else if (AllowAdd)
            {
                // Two equal 0.5 stars. A 416-unit footer leaves 400 after one 16-unit gap, so each
                // button gets 200.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.5, GridUnitType.Star),
                });

                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.5, GridUnitType.Star),
                });

                SetCancelButton(0);
                SetSaveButton(1);
            }
            else
            {
                // Used when AllowEdit and AllowAdd are both false. One column takes the whole
                // width.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star),
                });

                SetCancelButton(0);
            }
        }

        /// <summary>
        /// Each Set...Button helper creates one styled button, places it in the given column of row
        /// zero and adds it to FooterButtonsContent.
        /// </summary>
        private void SetCancelButton(int col)
        {
            var footerButton = new Button()
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Cancel", false),
                Command = new Command(() =>
                {
                    // Leaves without saving. Values typed so far exist only on this view model.
                    AppNavigationService.GoBack();
                }),
                AutomationId = "EducationHistoryDetailCancelButton"
            };
            Grid.SetColumn(footerButton, col);

            FooterButtonsContent.Children.Add(footerButton);
        }

        private void SetDeleteButton(int col)
        {
            // Bound to DeleteCommand, so a tap goes through the confirmation dialog before any
            // request is sent.
            var footerButton = new Button()
            {
                Style = (Style)Application.Current.Resources["formPage_buttonGray"],
                Text = CultureUtility.GetResxNameByValue("Btn_delete", false),
                Command = DeleteCommand,
                AutomationId = "EducationHistoryDetailDeleteButton"
            };
            Grid.SetColumn(footerButton, col);

            FooterButtonsContent.Children.Add(footerButton);
        }

        private void SetSaveButton(int col)
        {
            // Bound to SaveCommand, which has no can-execute check. The button stays enabled while
            // a request runs, and after validation passes SaveReferenceInfo's IsBusy check drops
            // any repeated tap.
            var footerButton = new Button()
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Btn_Save", false),
                Command = SaveCommand,
                AutomationId = "EducationHistoryDetailSaveButton"
            };
            Grid.SetColumn(footerButton, col);

            FooterButtonsContent.Children.Add(footerButton);
        }
    }
}
