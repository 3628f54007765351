/*
 * Drives the page that requests a change to an existing engagement, from loading its current
 * values through validation and saving. The constructor keeps the IDs and the approved budget,
 * then asks the server for the engagement's modify details. The response callback copies them into
 * bindable fields, builds the more-info tabs, shows the summary view and creates the footer
 * buttons. Each picker fills the shared SelectionList, SelectionType and TitleName and opens a
 * selection page, and HandleItemSelectedCommand maps the tapped item back by the SelectionType
 * key. Save validates, builds one change request and sends it; when the server asks for
 * confirmation, the same request is resent after OK. IsBusy is set and cleared around every
 * service call here, and most of them return at once while it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Holds the page's state and commands. Members it uses but does not declare, such as IsBusy,
    /// SelectedItem, SelectionList, SelectionType, TitleName and DetailContentView, come from
    /// BaseDetailViewModel or its bases.
    /// </summary>
    public class ModifyEngagementPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// State ID sent as StateReqID on save. The load sets it from StateCode, a picked or
        /// rebuilt SelectedState sets it by parsing StateID, and clearing the state sets it to 0.
        /// </summary>
        int stateReqID;

        /// <summary>
        /// Client ID from the constructor. The service-classification and approver requests use it,
        /// and the save sends it as ClientID. The business-unit request reads the session's
        /// ClientID instead.
        /// </summary>
        private int clientID { get; set; }

        /// <summary>
        /// Engagement ID from the constructor. Every request and the save use this value, not the
        /// public EngagementID, which is copied from the loaded details.
        /// </summary>
        private int engagementID { get; set; }

        public CustomizedField EngagementName { get; set; }

        /// <summary>
        /// Tab last picked from the more-info popup, or the fallback the secondary button takes. It
        /// stays null until one of those happens, and LoadMoreInfoData keeps it as the secondary
        /// tab once it is set.
        /// </summary>
        MoreInfoTab currentTab;

        /// <summary>
        /// Fallback for the secondary button. LoadMoreInfoData sets it to currentTab, or to the
        /// first more-info option when no tab has been chosen yet.
        /// </summary>
        MoreInfoTab secondaryTab;

        int selectedTab;

        /// <summary>
        /// Numeric first token of the approved budget passed to the constructor. Validation adds
        /// the requested extra funds to it to get the limit for the expense cap.
        /// </summary>
        string _approvedBudget;

        /// <summary>
        /// Numeric first token of the loaded expense cap. It is sent unchanged as ExpenseCap, while
        /// the user's change to it travels separately as AdditionalExpenseCap.
        /// </summary>
        string _originalExpenseCap;

        /// <summary>
        /// Tokens of the loaded cap text split on spaces. Only index 0 is read.
        /// </summary>
        string[] _originalExpenseCapSplitArray;

        /// <summary>
        /// Tokens of the approved budget split on spaces. Only index 0 is read.
        /// </summary>
        string[] _approvedBudgetSplitArray;

        SOWEngagementModifyResponse _engagementModifyRequestDetails;

        /// <summary>
        /// The loaded details. Besides the starting values, they carry the IsVisible and IsRequired
        /// flags and captions that validation checks, the country, price and approver lists, and
        /// the attachment and negotiation settings copied into the save.
        /// </summary>
        public SOWEngagementModifyResponse EngagementModifyRequestDetails
        {
            get => _engagementModifyRequestDetails ?? (_engagementModifyRequestDetails = new SOWEngagementModifyResponse());
            set => SetProperty(ref _engagementModifyRequestDetails, value);
        }

        CustomizedField _startDateWelnevik;
        /// <summary>
        /// On save its FieldValue goes through Convert.ToDateTime, and an empty value sends
        /// DateTime.MinValue. Validation also compares it with the end date when both are filled.
        /// </summary>
        public CustomizedField StartDateWelnevik
        {
            get => _startDateWelnevik;
            set => SetProperty(ref _startDateWelnevik, value);
        }

        bool _startDateIsVisible;
        public bool StartDateIsVisible
        {
            get => _startDateIsVisible;
            set => SetProperty(ref _startDateIsVisible, value);
        }

        bool _isToggleNegotiationWorkflow;
        /// <summary>
        /// Bound to the negotiation toggle. Its value is sent as both UseChangeRequestNegotiation
        /// and IsChangeRequestFiledsUpdated. It also picks the save button caption when the footer
        /// is built, and it decides whether a successful first save switches the detail page to its
        /// change-request option.
        /// </summary>
        public bool IsToggleNegotiationWorkflow
        {
            get
            {
                return _isToggleNegotiationWorkflow;
            }
            set
            {
                // Turning negotiation on or off also shows or hides the negotiation message.
                SetProperty(ref _isToggleNegotiationWorkflow, value);
                IsNegotiationMsgDisplay = value;
            }

        }

        bool _isNegotiationEnabled;
        /// <summary>
        /// Starts as the inverse of the server's UseChangeRequestNegotiation, and nothing in this
        /// class changes it afterwards.
        /// </summary>
        public bool IsNegotiationEnabled
        {
            get => _isNegotiationEnabled;
            set => SetProperty(ref _isNegotiationEnabled, value);
        }
        bool _isNegotiationMsgDisplay;
        public bool IsNegotiationMsgDisplay
        {
            get => _isNegotiationMsgDisplay;
            set => SetProperty(ref _isNegotiationMsgDisplay, value);
        }

        string _endDate;
        public string EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        CustomizedField _endDateWelnevik;

        /// <summary>
        /// Like the start date, its FieldValue is parsed on save, and an empty value sends
        /// DateTime.MinValue.
        /// </summary>
        public CustomizedField EndDateWelnevik
        {
            get => _endDateWelnevik;
            set => SetProperty(ref _endDateWelnevik, value);
        }

        string _businessUnit;
        /// <summary>
        /// Display name of the business unit. Validation reads this string, not
        /// SelectedBusinessUnit, when the business unit field is visible and required.
        /// </summary>
        public string BusinessUnit
        {
            get => _businessUnit;
            set => SetProperty(ref _businessUnit, value);
        }

        int _orgLevelID;
        /// <summary>
        /// Org level sent with the save and with the additional-approver search. It comes from the
        /// loaded details or from the picked business unit.
        /// </summary>
        public int OrgLevelID
        {
            get => _orgLevelID;
            set => SetProperty(ref _orgLevelID, value);
        }

        int _engagementID;

        /// <summary>
        /// Copied from the loaded details only. Requests use the private engagementID.
        /// </summary>
        public int EngagementID
        {
            get => _engagementID;
            set => SetProperty(ref _engagementID, value);
        }

        BusinessUnit _selectedBusinessUnit;

        /// <summary>
        /// The getter never returns null. After a clear sets the field to null, the next read
        /// creates an empty BusinessUnit.
        /// </summary>
        public BusinessUnit SelectedBusinessUnit
        {
            get => _selectedBusinessUnit ?? (_selectedBusinessUnit = new BusinessUnit());
            // Clearing the unit sets the name to empty and OrgLevelID to 0. The
            // additional-approver search sends that ID.
            set
            {
                SetProperty(ref _selectedBusinessUnit, value);
                BusinessUnit = value?.OrgLevelName ?? string.Empty;
                OrgLevelID = value?.OrgLevelChildID ?? 0;
            }
        }



        string _serviceClassification;
        /// <summary>
        /// Name of the classification. Validation requires it without checking any visible or
        /// required flag.
        /// </summary>
        public string ServiceClassification
        {
            get => _serviceClassification;
            set => SetProperty(ref _serviceClassification, value);
        }

        int _serviceClassificationID;
        /// <summary>
        /// Sent as JobClassId on save. It is loaded from the details' JobClassId or taken from a
        /// picked classification.
        /// </summary>
        public int ServiceClassificationID
        {
            get => _serviceClassificationID;
            set => SetProperty(ref _serviceClassificationID, value);
        }

        ServiceClassification _selectedServiceClassification;

        public ServiceClassification SelectedServiceClassification
        {
            get => _selectedServiceClassification ?? (_selectedServiceClassification = new ServiceClassification());
            set
            {
                SetProperty(ref _selectedServiceClassification, value);
                // A null selection clears the name and resets the ID to 0, so validation, which
                // checks only the name, asks for a classification.
                ServiceClassification = value != null ? value.Name ?? ServiceClassification : string.Empty;
                ServiceClassificationID = value?.Id ?? 0;
            }
        }

        List<ServiceClassification> _listServiceClassification;

        /// <summary>
        /// Raw list from the last classification request. The picker entries are built from it.
        /// </summary>
        public List<ServiceClassification> ListServiceClassification
        {
            get => _listServiceClassification;
            set => SetProperty(ref _listServiceClassification, value);
        }

        CustomizedField _address1;

        /// <summary>
        /// The address fields hold the CustomizedField objects assigned from the loaded details.
        /// Edits and clears change FieldValue in place, and the save sends each FieldValue.
        /// </summary>
        public CustomizedField Address1
        {
            get => _address1;
            set => SetProperty(ref _address1, value);
        }

        CustomizedField _city;

        public CustomizedField City
        {
            get => _city;
            set => SetProperty(ref _city, value);
        }

        CustomizedField _postalCode;

        public CustomizedField PostalCode
        {
            get => _postalCode;
            set => SetProperty(ref _postalCode, value);
        }


        CustomizedField _address2;

        public CustomizedField Address2
        {
            get => _address2;
            set => SetProperty(ref _address2, value);
        }

        CustomizedField _countryName;

        public CustomizedField CountryName
        {
            get => _countryName;
            set => SetProperty(ref _countryName, value);
        }

        string _countryID;

        /// <summary>
        /// Country code sent as CountryCode on save, and used as the country for the state request.
        /// It comes from the details' CountyCode or from a picked country.
        /// </summary>
        public string CountryID
        {
            get => _countryID;
            set => SetProperty(ref _countryID, value);
        }

        DropDownItem _selectedCountry;

        public DropDownItem SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                SetProperty(ref _selectedCountry, value);
                // CountryName must be loaded before this setter runs, because it writes into
                // CountryName.FieldValue.
                CountryName.FieldValue = value?.Name ?? string.Empty;
                CountryID = value?.Value ?? string.Empty;
            }
        }

        CountriesResponse countriesResponse { get; set; }

        CustomizedField _stateName;

        public CustomizedField StateName
        {
            get => _stateName;
            set => SetProperty(ref _stateName, value);
        }

        CustomizedField _expenseCap;

        /// <summary>
        /// Holds the loaded cap field. Its FieldValue is split once at load, and later changes go
        /// into ExpenseCapValue instead.
        /// </summary>
        public CustomizedField ExpenseCap
        {
            get => _expenseCap;
            set => SetProperty(ref _expenseCap, value);
        }

        string _expenseCapValue;

        /// <summary>
        /// The change the user enters for the cap. It starts at "0" when a cap was loaded, is sent
        /// as AdditionalExpenseCap, and is added to the original cap in validation.
        /// </summary>
        public string ExpenseCapValue
        {
            get => _expenseCapValue;
            // Only numeric input is kept.
            set => SetProperty(ref _expenseCapValue, EntryTextValidation.AllowNumeric(value));
        }

        int _priceID;
        /// <summary>
        /// Parsed from the selected price option's Value, and 0 when no option is selected.
        /// </summary>
        public int PriceID
        {
            get => _priceID;
            set => SetProperty(ref _priceID, value);
        }

        string _price;
        public string Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        State _selectedState;

        public State SelectedState
        {
            get => _selectedState;
            set
            {
                SetProperty(ref _selectedState, value);

                // A null state resets stateReqID to 0, so a cleared state or a new country does
                // not send the last state ID. StateName is left unchanged.
                if (value != null)
                {
                    StateName.FieldValue = value.StateName;
                    // StateID is text and is parsed here. For example, "12" gives 12, and a value
                    // that is not a number throws.
                    stateReqID = Convert.ToInt32(value.StateID);
                }
                else
                {
                    stateReqID = 0;
                }
            }
        }

        StatesResponse _stateResponse;

        /// <summary>
        /// Set only by GetStateList. HandleItemSelectedCommand looks up the picked state in its
        /// States.
        /// </summary>
        public StatesResponse StateResponse
        {
            get => _stateResponse;
            set => SetProperty(ref _stateResponse, value);
        }

        /// <summary>
        /// 1000 is the remaining count for empty text, matching the cut applied in
        /// JustificationForChange.
        /// </summary>
        int _justificationForChangeLength = 1000;

        public int JustificationForChangeLength
        {
            get => _justificationForChangeLength;
            set => SetProperty(ref _justificationForChangeLength, value);
        }

        string _justificationForChange;

        public string JustificationForChange
        {
            get => _justificationForChange;
            set
            {
                // Input is cut to 1000 characters, and the counter shows how many remain. For
                // example, 250 characters leaves 750.
                if (!string.IsNullOrEmpty(value) &&  value.Length > 1000)
                {
                    value = value.Substring(0, 1000);
                }

                SetProperty(ref _justificationForChange, value);

                JustificationForChangeLength = 1000 - (value?.Length ?? 0);
                
            }

        }

        string _additionalFundRequested;

        /// <summary>
        /// Requested extra funds, filtered to numeric input. Save converts the value with
        /// Convert.ToDecimal and sends 0 for empty text. Validation adds it to the approved budget
        /// and also counts empty text as 0.
        /// </summary>
        public string AdditionalFundRequested
        {
            get => _additionalFundRequested;
            set => SetNumericProperty(ref _additionalFundRequested, EntryTextValidation.AllowNumeric(value));
        }

        string _additionalApproverName;

        /// <summary>
        /// Shown approver name. The load and the SelectedApprovalManager setter write it. Save and
        /// validation treat empty text or the SelectWithDots resource text as no approver chosen.
        /// </summary>
        public string AdditionalApproverName
        {
            get => _additionalApproverName;
            set => SetProperty(ref _additionalApproverName, value);
        }

        SaveNotesDataRequest _noteData;

        public SaveNotesDataRequest NoteData
        {
            get => _noteData;
            set => SetProperty(ref _noteData, value);
        }


        /// <summary>
        /// A selected contact is copied into SelectedApprovalManager with ContactID stored as
        /// ClientID and as the Value the submit sends. That also sets the displayed approver name.
        /// </summary>
        ContactLightResponse _selectedAdditionalApprovalManager;
        public ContactLightResponse SelectedAdditionalApprovalManager
        {
            get => _selectedAdditionalApprovalManager ?? (_selectedAdditionalApprovalManager = new ContactLightResponse());
            set
            {
                try
                {
                    if (value != null)
                    {
                        SelectedApprovalManager = new DropDownItem
                        {
                            ClientID = value.ContactID,
                            Value = Convert.ToString(value.ContactID),
                            Name = value.ContactName,
                        };
                    }
                    // The field is stored after the copy is made. A null value leaves
                    // SelectedApprovalManager as it was.
                    SetProperty(ref _selectedAdditionalApprovalManager, value);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        DropDownItem _selectedApprovalManager;

        /// <summary>
        /// The approver the save uses. Its Value is parsed with int.Parse for AdditionalApproverId,
        /// and its ClientID is sent as ExistingContactIDs in the approver search.
        /// </summary>
        public DropDownItem SelectedApprovalManager
        {
            get => _selectedApprovalManager;
            set
            {
                SetProperty(ref _selectedApprovalManager, value);
                AdditionalApproverName = value?.Name ?? string.Empty;
            }
        }

        DropDownOptionItem _selectedPrice;

        public DropDownOptionItem SelectedPrice
        {
            get => _selectedPrice;
            set
            {
                SetProperty(ref _selectedPrice, value);
                // The price ID is parsed from the option's Value, and no selection gives 0.
                PriceID = value != null ? Convert.ToInt32(value.Value) : 0;
                Price = value?.Text ?? string.Empty;
            }
        }

        /// <summary>
        /// Approvers sent with the details. The constructor sets an empty list, so until the
        /// details arrive ShowAdditionalApprovers finds no entries rather than null.
        /// </summary>
        List<DropDownItem> approvalManagerList { get; set; }

        /// <summary>
        /// Price options from the details. It stays null when the server sends none, which keeps
        /// the price picker closed.
        /// </summary>
        IEnumerable<DropDownOptionItem> PriceList { get; set; }

        CustomizedField _additionalApproverNameWELNEVIK;

        public CustomizedField AdditionalApproverNameWELNEVIK
        {
            get => _additionalApproverNameWELNEVIK;
            // The "not required" flag follows the server's IsRequired setting, but only when the
            // field is present.
            set
            {
                SetProperty(ref _additionalApproverNameWELNEVIK, value);
                if (value != null)
                {
                    AdditionalApproverNameNotRequired = !value.IsRequired;
                }
            }
        }

        Grid _footerButtonsContent;
        public Grid FooterButtonsContent
        {
            // Until LoadFooterButton runs, the getter hands out an empty Grid.
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set => SetProperty(ref _footerButtonsContent, value);
        }

        bool _additionalApproverNameNotRequired;
        public bool AdditionalApproverNameNotRequired
        {
            get => _additionalApproverNameNotRequired;
            set => SetProperty(ref _additionalApproverNameNotRequired, value);
        }

        bool _isPriceVisible;
        public bool IsPriceVisible
        {
            get => _isPriceVisible;
            set => SetProperty(ref _isPriceVisible, value);
        }

        ContentView _confirmPopUpContentView;
        /// <summary>
        /// One content slot shared by the approver tooltip popup and the save confirmation popup.
        /// Whichever popup is built last is the one shown.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set => SetProperty(ref _confirmPopUpContentView, value);
        }

        /// <summary>
        /// Created only when the attachment tab is opened. Save sends its attachmentLiteData, and
        /// validation requires that data when the server requires an attachment and negotiation was
        /// off at load.
        /// </summary>
        AttachmentsPageViewModel _attachmentsVM;

        /// <summary>
        /// Stays null until the Add Note tab is opened. Save adds a note only when it is set.
        /// </summary>
        AddNotePageViewModel _addnoteVM;

        public AttachmentsPageViewModel AttachmentsVM
        {
            get => _attachmentsVM;
            set => SetProperty(ref _attachmentsVM, value);
        }

        public AddNotePageViewModel AddnoteVM
        {
            get => _addnoteVM;
            set => SetProperty(ref _addnoteVM, value);
        }

        ReturnType _searchReturnType = ReturnType.Search;

        string _searchText;
        /// <summary>
        /// Filters the last server result locally by case-insensitive name. Empty text restores the
        /// full cached list.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                SetProperty(ref _searchText, value);
                try
                {
                    // For example, the text "AN" keeps the cached contacts whose names contain
                    // "an" in any case.
                    if (!string.IsNullOrEmpty(value) && additionalApproverManageList != null)
                    {
                        // A contact with a null ContactName makes ToLower throw. That exception is
                        // caught below and logged.
                        AdditionalApproverManageList = additionalApproverManageList.Where(x => x.ContactName.ToLower().Contains(value.ToLower())).ToList();
                    }
                    else
                    {
                        // Before any search the cache is null, so this assigns null and the getter
                        // then returns a new empty list.
                        AdditionalApproverManageList = additionalApproverManageList;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }

        }

        public ReturnType SearchReturnType
        {
            get => _searchReturnType;
            set => SetProperty(ref _searchReturnType, value);
        }

        ListView _commonListView;
        public ListView CommonListView
        {
            // The getter hands out an empty ListView until LoadCommonList replaces it with the
            // approver list.
            get => _commonListView ?? (_commonListView = new ListView());
            set => SetProperty(ref _commonListView, value);
        }

        /// <summary>
        /// This field holds the unfiltered server result. The property below holds what the list
        /// shows after filtering.
        /// </summary>
        List<ContactLightResponse> additionalApproverManageList;

        List<ContactLightResponse> _additionalApproverManageList;
        public List<ContactLightResponse> AdditionalApproverManageList
        {
            // Before any search, the getter returns an empty list.
            get => _additionalApproverManageList ?? (_additionalApproverManageList = new List<ContactLightResponse>());
            set => SetProperty(ref _additionalApproverManageList, value);
        }

        #region commands
        ICommand _navigateToMoreInfoPageCommand;

        public ICommand NavigateToMoreInfoPageCommand
        {
            // Reloads only when a different tab is chosen or the overview is shown. Picking the
            // current tab while it is shown just closes the popup.
            get => _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>((selectedTab) =>
            {
                try
                {
                    // For example, when Attachments is the current tab and is shown, choosing
                    // Attachments again skips the reload and only closes the popup. Choosing Add
                    // Note, or any tab while the summary is shown, reloads.
                    if (currentTab == null || selectedTab.TabID != currentTab.TabID || !SecondaryClicked)
                    {
                        LoadNMIOptionsData(selectedTab.TabID);
                        currentTab = selectedTab;
                        SecondaryCaption = selectedTab.TabCaption;
                        SecondaryClicked = true;
                    }
                    // Runs on every path, so the popup closes even when no reload happens.
                    IsMoreInfoPopupVisible = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (arg) => !IsBusy));
            set => _navigateToMoreInfoPageCommand = value;
        }

        ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            // Shows the summary again through option 0, which also resets SecondaryClicked and the
            // footer flags.
            get => _primaryTabCommand ?? (_primaryTabCommand = new Command((obj) =>
            {
                try
                {
                    LoadNMIOptionsData(0);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (arg) => !IsBusy));
            set => _primaryTabCommand = value;
        }

        ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get => _secondaryTabCommand ?? (_secondaryTabCommand = new Command((obj) =>
            {
                try
                {
                    // Before any tab has been chosen, the secondary button falls back to the
                    // default tab from LoadMoreInfoData. ID 0 would be the summary, so it is
                    // skipped.
                    if (currentTab == null)
                    {
                        currentTab = secondaryTab;
                    }

                    if (currentTab != null && currentTab.TabID > 0)
                    {
                        LoadNMIOptionsData(currentTab.TabID);
                        SecondaryClicked = true;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (arg) => !IsBusy));
            set => _secondaryTabCommand = value;
        }

        ICommand _moreTabsCloseCommand;

        public ICommand MoreTabsCloseCommand
        {
            get => _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command((obj) =>
            {
                IsMoreInfoPopupVisible = false;
            }, (arg) => !IsBusy));
            set => _moreTabsCloseCommand = value;
        }

        ICommand _moreTabsOpenCommand;

        public ICommand MoreTabsOpenCommand
        {
            // Like the other tab commands, it cannot run while IsBusy is set.
            get => _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command((obj) =>
            {
                IsMoreInfoPopupVisible = true;
            }, (arg) => !IsBusy));
            set => _moreTabsOpenCommand = value;
        }

        ICommand _matchingCandidateCommand;

        ICommand _getBinessUnitCommand;

        public ICommand GetBinessUnitCommand
        {
            // Has no can-execute check. GetBusinessUnit itself returns while IsBusy is set.
            get => _getBinessUnitCommand ?? (_getBinessUnitCommand = new Command(() =>
            {
                try
                {
                    GetBusinessUnit();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _getBinessUnitCommand = value;
        }

        ICommand _getServiceClassificationCommand;

        public ICommand GetServiceClassificationCommand
        {
            get => _getServiceClassificationCommand ?? (_getServiceClassificationCommand = new Command(() =>
            {
                try
                {
                    GetServiceClassification();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _getServiceClassificationCommand = value;
        }

        ICommand _getSelectedServiceClassificationCommand;

        public ICommand GetSelectedServiceClassificationCommand
        {
            // Only navigates back. It neither reads nor sets a selection.
            get => _getSelectedServiceClassificationCommand ?? (_getSelectedServiceClassificationCommand = new Command(() =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _getSelectedServiceClassificationCommand = value;
        }

        ICommand _approvalManagerSelectCommand;

        public ICommand ApprovalManagerSelectCommand
        {
            // Only navigates back, like the country and state commands.
            get => _approvalManagerSelectCommand ?? (_approvalManagerSelectCommand = new Command(() =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _approvalManagerSelectCommand = value;
        }

        ICommand _selectAdditionalApprovalManagerCommand;

        public ICommand SelectAdditionalApprovalManagerCommand
        {
            get => _selectAdditionalApprovalManagerCommand ?? (_selectAdditionalApprovalManagerCommand = new Command(() =>
            {
                try
                {
                    this.ShowAdditionalApprovers();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _selectAdditionalApprovalManagerCommand = value;
        }

        ICommand _countrySelectedCommand;

        public ICommand CountrySelectedCommand
        {
            get => _countrySelectedCommand ?? (_countrySelectedCommand = new Command(() =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _countrySelectedCommand = value;
        }

        ICommand _selectCountryCommand;

        public ICommand SelectCountryCommand
        {
            // Opens the country picker from the already loaded country list, with no server call.
            get => _selectCountryCommand ?? (_selectCountryCommand = new Command(() =>
            {
                try
                {
                    GetCountryList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _selectCountryCommand = value;
        }

        ICommand _stateSelectedCommand;

        public ICommand StateSelectedCommand
        {
            get => _stateSelectedCommand ?? (_stateSelectedCommand = new Command(() =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _stateSelectedCommand = value;
        }

        ICommand _selectStateCommand;

        public ICommand SelectStateCommand
        {
            // Opens the state picker after fetching the states for the current country.
            get => _selectStateCommand ?? (_selectStateCommand = new Command(() =>
            {
                try
                {
                    GetStateList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _selectStateCommand = value;
        }

        ICommand _saveCommand;

        public ICommand SaveCommand
        {
            // IsBusy is cleared on an exception, so a failed save never leaves the screen locked.
            get => _saveCommand ?? (_saveCommand = new Command(() =>
            {
                try
                {
                    this.ModifyEngagement();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                    IsBusy = false;
                }
            }));
            set => _saveCommand = value;
        }

        ICommand _cancelCommand;

        public ICommand CancelCommand
        {
            // Leaves without saving. The footer's Cancel button does the same through its own
            // command.
            get => _cancelCommand ?? (_cancelCommand = new Command(() =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _cancelCommand = value;
        }

        ICommand _showAdditionalApproversPopupCommand;

        public ICommand ShowAdditionalApproversPopupCommand
        {
            // Shows the tooltip popup for the additional-approver field.
            get => _showAdditionalApproversPopupCommand ?? (_showAdditionalApproversPopupCommand = new Command(() =>
            {
                try
                {
                    this.ShowAdditionalApproversPopup();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _showAdditionalApproversPopupCommand = value;
        }

        ICommand _showPriceListPopupCommand;

        public ICommand ShowPriceListPopupCommand
        {
            // Opens the price picker, but only when a price list was loaded.
            get => _showPriceListPopupCommand ?? (_showPriceListPopupCommand = new Command(() =>
            {
                try
                {
                    ShowPriceList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _showPriceListPopupCommand = value;
        }

        ICommand _itemSelectedCommand;

        public ICommand ItemSelectedCommand
        {
            // The CommandParameter string is the field key passed to HandleItemSelectedCommand,
            // which reads the base SelectedItem.
            get => _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            set => _itemSelectedCommand = value;
        }

        ICommand _clearCommand;

        public ICommand ClearCommand
        {
            // The CommandParameter string names the field to clear, such as "country" or "state".
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }

        ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            // LoadCommonList attaches this to the approver list's ItemTapped. The tapped contact
            // is written through the list's SelectedItem binding, so this command only leaves the
            // page.
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
            {
                try
                {
                    AppNavigationService.NavigateBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (arg) => !IsBusy));
            set => _selectedItemCommand = value;
        }

        ICommand _searchReturnCommand;
        public ICommand SearchReturnCommand
        {
            get => _searchReturnCommand ?? (_searchReturnCommand = new Command(() =>
            {
                try
                {
                    // A server search runs only when the text has at least 3 characters.
                    if (!string.IsNullOrEmpty(SearchText) && SearchText.Length > 2)
                    {
                        // For example, "ab" does nothing, while "abc" sends a search with that
                        // text.
                        GetApprovalManager();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _searchReturnCommand = value;
        }

        #endregion

        /// <summary>
        /// Loads the modify details as soon as it is constructed. An exception is logged rather
        /// than thrown, so the page is still created.
        /// </summary>
        public ModifyEngagementPageViewModel(int engID, int clientID, CustomizedField engName,string approvedBudget)
        {
            try
            {
                // The private IDs are stored first, because the details request built at the end
                // reads engagementID.
                this.clientID = clientID;
                this.engagementID = engID;
                EngagementName = engName;

                if (!string.IsNullOrEmpty(approvedBudget))
                {
                    // The approved budget arrives as a number followed by a space and a suffix,
                    // and only the first token is kept. For example, "5000.00 XYZ" keeps
                    // "5000.00". An empty budget leaves _approvedBudget null.
                    _approvedBudgetSplitArray = approvedBudget.Split(' ');
                    _approvedBudget = _approvedBudgetSplitArray[0];
                }

                // The footer is visible from the start, and LoadFooterButton fills it once the
                // details arrive.
                IsFooterButtonsVisible = true;
                approvalManagerList = new List<DropDownItem>();
                // The header text is looked up by the Modify_Engagement resource key.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Modify_Engagement",false);
                // Runs last, after the IDs, the budget and the approver list are in place.
                GetEngagementModifyRequestDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Clearing a picker goes through its setter so the linked name and ID are reset as well.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Keys are lower case and must match the CommandParameter each clear button sends.
                // An unknown key does nothing.
                switch (fieldName)
                {
                    case "additionalfund":
                        // Goes through the setter's numeric filter, as typed input does.
                        AdditionalFundRequested = string.Empty;
                        break;
                    case "businessunit":
                        SelectedBusinessUnit = null;
                        break;
                    case "serviceclassification":
                        SelectedServiceClassification = null;
                        break;
                    case "address1":
                        // If the details never supplied Address1, this throws and the exception is
                        // logged.
                        Address1.FieldValue = string.Empty;
                        break;
                    case "address2":
                        Address2.FieldValue = string.Empty;
                        break;
                    case "country":
                        // The country setter also empties CountryName.FieldValue and CountryID. It
                        // does not clear the state.
                        SelectedCountry = null;
                        break;
                    case "state":
                        SelectedState = null;
                        break;
                    case "approvalmanager":
                        // Both approver fields are cleared, because the additional-approver setter
                        // only copies non-null values across.
                        SelectedApprovalManager = null;
                        SelectedAdditionalApprovalManager = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The switch keys must match the SelectionType strings set when each list opens. An
        /// unknown key does nothing.
        /// </summary>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // Only a DropDownItem in the base SelectedItem is handled. Anything else is
                // ignored.
                if (SelectedItem is DropDownItem selectedItem)
                {
                    switch (fieldName)
                    {
                        case "businessunit":
                            // Value holds the OrgLevelChildID text written by GetBusinessUnit and
                            // is parsed back here. A value that is not a number throws and is
                            // logged, and the old unit stays.
                            SelectedBusinessUnit = new BusinessUnit
                            {
                                OrgLevelName = selectedItem.Name,
                                OrgLevelChildID = Convert.ToInt32(selectedItem.Value)
                            };
                            break;
                        case "serviceclassification":
                            SelectedServiceClassification = new ServiceClassification
                            {
                                Name = selectedItem.Name,
                                Id = Convert.ToInt32(selectedItem.Value),
                            };
                            break;
                        case "additionalapprovermanager":
                            // ClientID is not set on this copy, unlike the one built from a
                            // contact, so the next approver search sends its default.
                            SelectedApprovalManager = new DropDownItem
                            {
                                Name = selectedItem.Name,
                                Value = selectedItem.Value,
                            };
                            break;
                        case "country":
                            // Country and state are looked up again in their source lists by
                            // Value. If nothing matches, the selection is cleared.
                            SelectedCountry = EngagementModifyRequestDetails.CountrySelectList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value);
                            break;
                        case "state":
                            // StateResponse is set only by GetStateList, so a state pick needs
                            // that call to have run first.
                            SelectedState = StateResponse.States.FirstOrDefault(x => Convert.ToString(x.StateID) == selectedItem.Value);
                            break;
                        case "selectedpricelist":
                            // The price setter parses Value into PriceID, so a Value that is not a
                            // number throws and is logged.
                            SelectedPrice = new DropDownOptionItem() { Text = selectedItem.Name, Value = selectedItem.Value };
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Option 0 is the summary view. The footer buttons are hidden first and shown again only
        /// for the summary. Any other ID also hides the footer content.
        /// </summary>
        void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                IsFooterContentButtonsVisible = false;
                IsFooterButtonsVisible = false;
                switch (nmiOption)
                {
                    case 0:
                        SecondaryClicked = false;
                        IsFooterContentButtonsVisible = true;
                        IsFooterButtonsVisible = true;
                        // Service providers get the change-request summary view, and all other
                        // user types get the supplier summary view.
                        if (App.UserSession.LoggedonUser.UserType == (int)UserType.ServiceProvider)
                        {
                            DetailContentView.Content = AppNavigationService.GetContentView(this, new EngagementChangeRequestDetailSummaryPageViewModel());
                        }
                        else
                        {
                            DetailContentView.Content = AppNavigationService.GetContentView(this, new EngSupplierChangeRequestDetailSummaryPageViewModel());
                        }
                        break;
                    // Opening this tab again builds a fresh AttachmentsVM, and save reads only the
                    // latest one.
                    case (int)DetailNeedMoreInfoType.Attachments:
                        // The attachment view may add new items as a buyer but not delete them. It
                        // reuses the attachment metadata from the loaded details.
                        AttachmentsVM = new AttachmentsPageViewModel(engagementID, (int)ObjectType.EngagementChangeRequest, Isbuyerdelete: false, Issupplierdelete: false, Isbuyeraddnew: true, Issupplieraddnew: false, Addpermission: true, 0, 0)
                        {
                            EngagementAttachmentMetaData = EngagementModifyRequestDetails.EngagementAttachmentMetaData
                        };
                        DetailContentView.Content = AppNavigationService.GetContentView(AttachmentsVM);
                        break;
                    case (int)DetailNeedMoreInfoType.AddNotes:
                        // The note context is passed through App.ApplicationDataViewModel and
                        // built before AddNotePageViewModel, which reads it.
                        App.ApplicationDataViewModel = new Note()
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            PKID = engagementID,
                            ObjectID = (int)ObjectType.SOWEngagement,
                            RequisitionTypeID = EngagementModifyRequestDetails.RequisitionTypeID,
                            IsPIReq = false,
                            ObjectStatusID = EngagementModifyRequestDetails.EngagementStatusID,
                            NotesTitle = CultureUtility.GetResxNameByValue("Engagement",false) + " " + CultureUtility.GetResxNameByValue("Note",false),
                        };
                        // A fresh note view model is made on each visit and marked as requiring a
                        // note. Save reads its Note, EmailWithList and ShareWithList.
                        AddnoteVM = new AddNotePageViewModel()
                        {
                            IsRequiredNote = true
                        };
                        DetailContentView.Content = AppNavigationService.GetContentView(AddnoteVM, new EngagementChangeRequestNotesPageViewModel());
                        break;
                    default:
                        // For any other option both footer flags stay false from the top of the
                        // method, and DetailContentView keeps its previous content.
                        IsFooterContentButtonsVisible = false;
                        break;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the current engagement values the form starts from. The tabs and footer are
        /// built in the callback whether the call succeeded or not.
        /// </summary>
        void GetEngagementModifyRequestDetails()
        {
            try
            {
                // While another call runs, this returns without requesting anything.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                // The request carries the engagement, the logged-on user and the session's
                // selected requisition type as a number.
                var request = new SOWEngagementModifyRequest
                {

                    EngagementID = engagementID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    RequisitionTypeID = Convert.ToInt32(App.UserSession.SelectedRequisionType.Value)
                };

                ServiceCaller.CallHostService<SOWEngagementModifyRequest, SOWEngagementModifyResponse>(request, "SOWEngagementModifyRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {

                            // Stored first, because the steps below, validation, the tabs and the
                            // save all read from it.
                            EngagementModifyRequestDetails = response;

                            // The negotiation toggle starts from the server setting.
                            // IsNegotiationEnabled is its inverse, so it is true only when
                            // negotiation is not already in use.
                            IsToggleNegotiationWorkflow = EngagementModifyRequestDetails.UseChangeRequestNegotiation;

                            IsNegotiationEnabled = !EngagementModifyRequestDetails.UseChangeRequestNegotiation;

                            StartDateWelnevik = EngagementModifyRequestDetails.StartDate;

                            EndDateWelnevik = EngagementModifyRequestDetails.EndDate;

                            // Without a business unit field the name starts empty. Validation then
                            // skips the business unit rule, because that rule first checks that
                            // the field exists.
                            BusinessUnit = EngagementModifyRequestDetails?.BusinessUnit != null ? EngagementModifyRequestDetails.BusinessUnit.FieldValue : string.Empty;

                            // Taken straight from the details, not from SelectedBusinessUnit,
                            // which keeps its empty default until a pick.
                            OrgLevelID = EngagementModifyRequestDetails.OrgLevelID;

                            ServiceClassification = EngagementModifyRequestDetails.ServiceClassification;

                            // The classification's name and ID are loaded separately, and
                            // SelectedServiceClassification is not set here.
                            ServiceClassificationID = EngagementModifyRequestDetails.JobClassId;

                            // The address and location fields are taken as whole CustomizedField
                            // objects, and the form edits their FieldValue.
                            Address1 = EngagementModifyRequestDetails.Address1;

                            Address2 = EngagementModifyRequestDetails.Address2;

                            City = EngagementModifyRequestDetails.City;

                            PostalCode = EngagementModifyRequestDetails.PostalCode;

                            // Assigned before the SelectedCountry rebuild below, whose setter
                            // writes into it.
                            CountryName = EngagementModifyRequestDetails.CountryName;

                            // Taken from CountyCode in the details, the same code that is later
                            // sent as CountryCode.
                            CountryID = EngagementModifyRequestDetails.CountyCode;

                            StateName = EngagementModifyRequestDetails.StateName;

                            // stateReqID is set directly here. The SelectedState assignment below
                            // sets it again from the same StateCode.
                            stateReqID = EngagementModifyRequestDetails.StateCode;

                            // After this, the loaded cap text is kept only in split form.
                            // ExpenseCap.FieldValue itself is not changed here.
                            ExpenseCap = EngagementModifyRequestDetails.ExpenseCap;

                            if (!string.IsNullOrEmpty(ExpenseCap.FieldValue))
                            {
                                // The expense cap is split the same way. The numeric part is kept
                                // as the original cap, and the editable change to it starts at 0.
                                _originalExpenseCapSplitArray = ExpenseCap.FieldValue.Split(' ');
                                _originalExpenseCap = _originalExpenseCapSplitArray[0];
                                ExpenseCapValue = "0";
                            }

                            // Builds a selected country and state from the loaded names. Without
                            // them, validation would treat a pre-filled country or state as
                            // missing.
                            if (EngagementModifyRequestDetails.CountryName != null)
                            {
                                // The setter writes the same name back into CountryName.FieldValue
                                // and the same code into CountryID, so both match what was loaded.
                                SelectedCountry = new DropDownItem
                                {
                                    Name = EngagementModifyRequestDetails.CountryName.FieldValue,
                                    Value = EngagementModifyRequestDetails.CountyCode
                                };
                            }

                            if (EngagementModifyRequestDetails.StateName != null)
                            {
                                // The setter writes the name back into StateName.FieldValue and
                                // parses StateID back into stateReqID, which gives the same
                                // StateCode.
                                SelectedState = new State
                                {
                                    StateName = EngagementModifyRequestDetails.StateName.FieldValue,
                                    StateID = Convert.ToString(EngagementModifyRequestDetails.StateCode),
                                };
                            }

                            // Goes through the setter, so text over 1000 characters is cut and the
                            // remaining count is updated.
                            JustificationForChange = EngagementModifyRequestDetails.JustificationForChange;

                            // Passes through the numeric filter, as typed input does.
                            AdditionalFundRequested = EngagementModifyRequestDetails.AdditionalFundRequested;

                            // This name can be replaced below when an approver list arrives and
                            // SelectedApprovalManager is set.
                            AdditionalApproverName = EngagementModifyRequestDetails?.AdditionalApproverName != null ? EngagementModifyRequestDetails.AdditionalApproverName.FieldValue : string.Empty;

                            // The setter also sets AdditionalApproverNameNotRequired from
                            // IsRequired.
                            AdditionalApproverNameWELNEVIK = EngagementModifyRequestDetails.AdditionalApproverName;

                            EngagementID = EngagementModifyRequestDetails.EngagementID;

                            // A price list is exposed only when the server sends entries. Even
                            // then it is shown only if SOWUseRateCards is set.
                            if (EngagementModifyRequestDetails.PriceDropdownList != null && EngagementModifyRequestDetails.PriceDropdownList.Any())
                            {
                                PriceList = EngagementModifyRequestDetails.PriceDropdownList;
                                // The current price is matched to an entry by comparing
                                // PriceListID as a string. If nothing matches, SelectedPrice
                                // becomes null and PriceID becomes 0.
                                SelectedPrice = PriceList.Where(m => m.Value == EngagementModifyRequestDetails.PriceListID.ToString()).FirstOrDefault();
                                IsPriceVisible = EngagementModifyRequestDetails.SOWUseRateCards;
                            }

                            if (EngagementModifyRequestDetails.AdditionalApproverList != null && EngagementModifyRequestDetails.AdditionalApproverList.Any())
                            {
                                // The list is kept for ShowAdditionalApprovers, which opens the
                                // picker only when the list has entries.
                                approvalManagerList = EngagementModifyRequestDetails.AdditionalApproverList;
                                // When the loaded AdditionalApproverId matches no entry's Value,
                                // this gives null, and the setter empties AdditionalApproverName
                                // and replaces the name set above. For example, an ID of 7 with
                                // entries valued "3" and "5" leaves the name empty.
                                SelectedApprovalManager = approvalManagerList.Where(m => m.Value == EngagementModifyRequestDetails.AdditionalApproverId.ToString()).FirstOrDefault();
                            }
                        }
                        else
                        {
                            // On failure the server response is shown, and the form keeps the
                            // empty details from the getter.
                            DialogService.ShowMessage(response);
                        }
                        // These steps run after both success and failure, so the tabs and footer
                        // always exist. They read EngagementModifyRequestDetails, which is never
                        // null because its getter creates one.
                        LoadMoreInfoData();
                        // The summary view loads after the tabs are built, and the footer is built
                        // last.
                        LoadNMIOptionsData(0);
                        // The save caption reads IsToggleNegotiationWorkflow, which was set above
                        // only on success.
                        LoadFooterButton();
                    }
                    catch(Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally 
                    {
                        // Cleared in finally, so a callback that throws does not leave the page
                        // busy.
                        IsBusy = false;
                    }
                });
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The Attachment tab is created only when negotiation is off. The Add Note tab is always
        /// appended.
        /// </summary>
        void LoadMoreInfoData()
        {
            if (EngagementModifyRequestDetails != null && !EngagementModifyRequestDetails.UseChangeRequestNegotiation)
            {
                MoreInfoOptions = new System.Collections.ObjectModel.ObservableCollection<MoreInfoTab>
                {
                    new MoreInfoTab
                    { IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("Add_Attachment",false),
                        TabID = (int)DetailNeedMoreInfoType.Attachments,
                    },
                };
            }

            // When negotiation is on, MoreInfoOptions is not replaced, so the note tab is added to
            // whatever collection it already holds.
            MoreInfoOptions.Add(new MoreInfoTab
            {
                IsSelectedTab = false,
                TabCaption = CultureUtility.GetResxNameByValue("Add_Note",false),
                TabID = (int)DetailNeedMoreInfoType.AddNotes,
            });

            // The secondary tab keeps the user's last choice. Otherwise it falls back to the first
            // option, or an empty caption if there are none.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                // With no options this is null, and SecondaryTabCommand then does nothing.
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }

        }

        void GetBusinessUnit()
        {
            try
            {
                // While another call runs, this returns, and the command completes without opening
                // anything.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                // Uses the session's ClientID rather than the constructor's clientID.
                var requestObj = new BusinessUnitRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(requestObj, "BusinessUnitRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The selection list and navigation run on the main thread, since they
                            // change the UI.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Each unit becomes a DropDownItem whose Value is the ID as text,
                                // which HandleItemSelectedCommand parses back.
                                SelectionList = response.BusinessUnits.Select(x => new DropDownItem
                                {
                                    Name = x.OrgLevelName,
                                    Value = Convert.ToString(x.OrgLevelChildID),
                                }).ToObservableCollection();
                                // The key must match the "businessunit" case in
                                // HandleItemSelectedCommand. ToLower leaves it unchanged.
                                SelectionType = "businessunit".ToLower();
                                TitleName = CultureUtility.GetResxNameByValue("Business_Unit",false);
                                // An empty list still opens the page, with the no-records flag
                                // set.
                                this.IsVisibleNoRecords = SelectionList.Count <= 0;
                                // Navigation is the last step, after the list, key and title are
                                // set.
                                this.AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel(), false);
                            });
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch(Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally 
                    {
                        IsBusy = false;
                    }
                });
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void GetServiceClassification()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                // The request carries the constructor's client and engagement IDs.
                var requestObj = new ServiceClassificationRequest
                {
                    ClientID = clientID,
                    EngagementID = engagementID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<ServiceClassificationRequest, ServiceClassificationResponse>(requestObj, "GetServiceClassificationRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Stored even when empty. Only the opening of the picker depends on
                            // there being entries.
                            ListServiceClassification = response.ServiceClassification;

                            // With an empty result the picker does not open, and nothing is shown.
                            if (ListServiceClassification != null && ListServiceClassification.Any())
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    SelectionList = ListServiceClassification.Select(x => new DropDownItem
                                    {
                                        Name = x.Name,
                                        Value = Convert.ToString(x.Id),
                                    }).ToObservableCollection();
                                    // The key matches the "serviceclassification" case in
                                    // HandleItemSelectedCommand.
                                    SelectionType = "serviceclassification".ToLower();
                                    TitleName = CultureUtility.GetResxNameByValue("Service_Classification",false);
                                    IsVisibleNoRecords = SelectionList.Count <= 0;
                                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel(), false);
                                });
                            }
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void GetCountryList()
        {
            try
            {
                // Choosing a country clears the state first, because states are loaded per
                // country.
                SelectedState = null;
                // The list is built from the country list in the loaded details, with no server
                // call and no IsBusy check.
                SelectionList = EngagementModifyRequestDetails.CountrySelectList.Select(x => new DropDownItem
                {
                    Name = x.Name,
                    Value = Convert.ToString(x.Value),
                }).ToObservableCollection();
                SelectionType = "country".ToLower();
                TitleName = CultureUtility.GetResxNameByValue("Country",false);
                this.IsVisibleNoRecords = SelectionList.Count <= 0;
                this.AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel(), false);
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void GetStateList()
        {
            try
            {
                // Same busy guard as the other requests.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                var request = new StatesRequest
                {
                    CountryID = CountryID != null ? CountryID : SelectedCountry.Value,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<StatesRequest, StatesResponse>(request, "GetStatesRequest", (stateResponseObject) =>
                {
                    try
                    {
                        if (stateResponseObject.ResultSuccess)
                        {
                            // Stored before the UI work, so a later state pick can be looked up in
                            // it.
                            this.StateResponse = stateResponseObject;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Each state's StateID becomes the item Value that the "state"
                                // case matches against.
                                this.SelectionList = this.StateResponse.States.Select(x => new DropDownItem
                                {
                                    Name = x.StateName,
                                    Value = Convert.ToString(x.StateID),
                                }).ToObservableCollection();
                                this.SelectionType = "state".ToLower();
                                this.TitleName = CultureUtility.GetResxNameByValue("State",false);
                                this.IsVisibleNoRecords = this.SelectionList.Count <= 0;
                                this.AppNavigationService.NavigateTo(this, new CalbeNex.ViewModels.TelnotraSelectionPageViewModel(), false);
                            });
                        }
                        else
                        {
                            this.DialogService.ShowMessage(stateResponseObject);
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
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void ShowAdditionalApprovers()
        {
            try
            {
                // The approver picker opens only when the server sent approvers with the details.
                if (approvalManagerList != null && approvalManagerList.Any())
                {
                    LoadCommonList();
                }
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void ShowPriceList()
        {
            try
            {
                // The price picker opens only when a price list was loaded.
                if (PriceList != null && PriceList.Any())
                {
                    // Built on the main thread like the other pickers, since it changes the list
                    // and navigates.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SelectionList = PriceList.Select(x => new DropDownItem
                        {
                            Name = x.Text,
                            Value = Convert.ToString(x.Value),
                        }).ToObservableCollection();
                        // The key matches the "selectedpricelist" case in
                        // HandleItemSelectedCommand.
                        SelectionType = "selectedpricelist".ToLower();
                        TitleName = CultureUtility.GetResxNameByValue("Price",false);
                        this.IsVisibleNoRecords = SelectionList.Count <= 0;
                        this.AppNavigationService.NavigateTo(this, new CalbeNex.ViewModels.TelnotraSelectionPageViewModel(), false);
                    });
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void ShowAdditionalApproversPopup()
        {
            try
            {
                // The title is the approver field's caption, so a missing field throws here and
                // the popup is not shown.
                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(AdditionalApproverNameWELNEVIK.Caption, CultureUtility.GetResxNameByValue("ADDITIONAL_APPROVER_TOOLTIP_MSG_CR",false),
                                CultureUtility.GetResxNameByValue("Btn_OK",false), CultureUtility.GetResxNameByValue("Cancel",false), false, App.IsUSerLoggedIn, false)
                {
                    CloseButtonCommand = this.CloseConfirmPopupCommand,
                    AutomationId = "ModifyEngementAdditionalApproverPopup"
                };

                ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Setting this flag is what shows the popup built above.
                IsConfirmPopupVisible = true;

            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void ModifyEngagement()
        {
            // A second tap while a request is still running is ignored.
            if (IsBusy)
            {
                return;
            }

            try
            {

                // Validation runs before IsBusy is set, so a failed check leaves the screen
                // usable. The else branch still clears IsBusy.
                ValidateModifyEngagementReqeust(out string errorMessage);

                // Any message at all means nothing is sent.
                if (string.IsNullOrEmpty(errorMessage))
                {
                    // IsBusy is set only after validation passes, and the save callback clears it
                    // in its finally block.
                    IsBusy = true;

                    // Builds the change payload from the current bindable fields. A field the user
                    // never touched carries the value loaded from the server.
                    var engagementModifyRequest = new EngagementChangeRequestData
                    {
                        OrgLevelID = OrgLevelID,
                        ClientID = clientID,
                        ClientManagerID = App.UserSession.CurrentUserInfo.ContactID,
                        JobClassId = ServiceClassificationID,
                        CountryCode = CountryID,
                        StateReqID = stateReqID,
                        EngagementID = engagementID,
                        EngagementStartDate = !string.IsNullOrEmpty(StartDateWelnevik.FieldValue) ? Convert.ToDateTime(StartDateWelnevik.FieldValue) : DateTime.MinValue,
                        EngagementEndDate = !string.IsNullOrEmpty(EndDateWelnevik.FieldValue) ? Convert.ToDateTime(EndDateWelnevik.FieldValue) : DateTime.MinValue,
                        AutoApprovalConfirmed = false,
                        Address1 = Address1.FieldValue,
                        Address2 = Address2.FieldValue,
                        AdditionalFundRequested = (!string.IsNullOrEmpty(AdditionalFundRequested)) ? Convert.ToDecimal(AdditionalFundRequested) : 0,
                        ExpenseCap = (!string.IsNullOrEmpty(_originalExpenseCap)) ? Convert.ToDecimal(_originalExpenseCap) : 0,
                        AdditionalExpenseCap = (!string.IsNullOrEmpty(ExpenseCapValue)) ? Convert.ToDecimal(ExpenseCapValue) : 0,
                        JustificationForChange = JustificationForChange,
                        AdditionalApproverId = (!string.IsNullOrEmpty(AdditionalApproverName) && !string.Equals(AdditionalApproverName, CultureUtility.GetResxNameByValue("SelectWithDots", false))) ? (SelectedApprovalManager != null && !string.IsNullOrEmpty(SelectedApprovalManager.Value)) ? int.Parse(SelectedApprovalManager.Value) : EngagementModifyRequestDetails.AdditionalApproverId : null,
                        RequisitionTypeID = EngagementModifyRequestDetails.RequisitionTypeID,

                        RequireChangeRequestAttachmentSignature = EngagementModifyRequestDetails.RequireChangeRequestAttachmentSignature,
                        RequireChangeRequestAttachment = EngagementModifyRequestDetails.RequireChangeRequestAttachment,
                        RequireChangeRequestAttachmentMSPSingature = EngagementModifyRequestDetails.RequireChangeRequestAttachmentMSPSingature,

                        UseChangeRequestNegotiation = IsToggleNegotiationWorkflow,
                        IsChangeRequestFiledsUpdated = IsToggleNegotiationWorkflow,
                        City = City.FieldValue,
                        PostalCode = PostalCode.FieldValue
                    };

                    // In the payload above, AdditionalApproverId is null when the name is empty or
                    // the SelectWithDots text. Otherwise it is the parsed Value of
                    // SelectedApprovalManager, or the loaded AdditionalApproverId when there is no
                    // Value. Empty dates go as DateTime.MinValue and empty amounts as 0. For
                    // example, a loaded cap of "100.00 XYZ" with a change of 25 sends ExpenseCap
                    // 100.00 and AdditionalExpenseCap 25. The fund amount is also sent here as
                    // text formatted from the decimal.
                    var request = new SaveModifyEngagementRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        AdditionalFundRequested = engagementModifyRequest.AdditionalFundRequested.ToString(),
                        EngagementDetailRequest = engagementModifyRequest,
                        AttachmentData = AttachmentsVM?.attachmentLiteData,
                    };

                    // A note is added only if the Add Note tab was opened. EmailList and ShareWith
                    // are comma-joined from the checked entries.
                    if (AddnoteVM != null)
                    {
                        // Only entries with IsShareWith set are joined, so none checked gives
                        // empty strings. For example, two checked values A and B give "A,B".
                        request.Note = new SaveNotesDataRequest()
                        {
                            EmailList = string.Join(",", AddnoteVM.EmailWithList.Where(p => p.IsShareWith)
                                    .Select(p => p.Value).ToList()),

                            Notes = AddnoteVM.Note,

                            ShareWith = string.Join(",", AddnoteVM.ShareWithList.Where(p => p.IsShareWith)
                                .Select(p => p.ShareWithID).ToList()),
                        };
                    }

                    ServiceCaller.CallHostService<SaveModifyEngagementRequest, SaveModifiedEngagementResponse>(request, "SaveModifyEngagementRequest", (response) =>
                    {
                        try
                        {
                            // ResultSuccess covers the call itself, while
                            // ModifyEngagementData.Succeeded covers the change, and the branches
                            // below split on the latter.
                            if (response.ResultSuccess)
                            {
                                // A failed result that names an OkButtonMethod asks the user to
                                // confirm, and the same request is resent on OK. A failed result
                                // without one only shows the message.
                                if (!response.ModifyEngagementData.Succeeded && !string.IsNullOrEmpty(response.ModifyEngagementData.OkButtonMethod))
                                {
                                    ConfirmModifyResult(request, response);
                                }
                                else if (!response.ModifyEngagementData.Succeeded)
                                {
                                    // An error with no confirmation option. The form stays open so
                                    // the user can edit and try again.
                                    DialogService.ShowError(response.ModifyEngagementData.DisplayMessage);
                                }
                                else if (response.ModifyEngagementData.Succeeded && IsToggleNegotiationWorkflow)
                                {
                                    // When negotiation is on, the detail page is switched to its
                                    // Negotiation tab before going back, so the user lands on that
                                    // tab.
                                    Page engagementDetailPage = AppNavigationService.GetCurrentPage("engagementserviceprovidercontacts");
                                    // The detail page is looked up by the key
                                    // "engagementserviceprovidercontacts". When the lookup returns
                                    // null, nothing is switched.
                                    if (engagementDetailPage != null)
                                    {
                                        (engagementDetailPage.BindingContext as EngagementDetailsPageViewModel).LoadNMIOptionsData((int)DetailNeedMoreInfoType.ChangeRequest);
                                    }
                                    // On this path the page goes back before the success message.
                                    // The plain success branch below shows the message first.
                                    AppNavigationService.GoBack();
                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Data_Saved_Successfully",false), string.Empty);
                                    ReloadEngagementDetails();
                                }
                                else
                                {
                                    // Success without negotiation shows the message, goes back,
                                    // then reloads the detail and list pages.
                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Data_Saved_Successfully",false), string.Empty);
                                    AppNavigationService.GoBack();
                                    ReloadEngagementDetails();
                                }
                            }
                            else
                            {
                                // A failed call shows the server response, and the form stays as
                                // it was.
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
                    // The first failing rule's message is shown under the "Alert" title.
                    DialogService.ShowError(errorMessage, "Alert");
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Shows the server's message with OK and Cancel buttons. Cancel and Close only hide the
        /// popup and send nothing.
        /// </summary>
        void ConfirmModifyResult(SaveModifyEngagementRequest request, SaveModifiedEngagementResponse response)
        {
            try
            {
                // The popup has an empty title, with the server's DisplayMessage as its body.
                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup("", response.ModifyEngagementData.DisplayMessage,
                               CultureUtility.GetResxNameByValue("Btn_OK",false), CultureUtility.GetResxNameByValue("Cancel",false), true, App.IsUSerLoggedIn, true)
                {
                    CloseButtonCommand = this.CloseConfirmPopupCommand,
                    CancelButtonCommand = this.CloseConfirmPopupCommand,
                    AutomationId = "ModifyEngementConfirmModifyPopup",
                    OkButtonCommand = new Command(() =>
                    {
                        try
                        {
                            // IsBusy is set again here because the first call cleared it in its
                            // finally block before this popup could be answered.
                            IsBusy = true;
                            // The request is resent as it was, marked as a confirmation, and
                            // echoes back the server's OkButtonMethod.
                            request.IsFromConfirm = true;
                            request.ConfirmForMessage = response.ModifyEngagementData.OkButtonMethod;
                            // Only the "insertChangeRequest" confirmation sets
                            // AutoApprovalConfirmed. Every other confirmation leaves it false, as
                            // built in ModifyEngagement.
                            if (response.ModifyEngagementData.OkButtonMethod == "insertChangeRequest")
                            {
                                request.EngagementDetailRequest.AutoApprovalConfirmed = true;
                            }

                            // Sent to the same endpoint as the first save.
                            ServiceCaller.CallHostService<SaveModifyEngagementRequest, SaveModifiedEngagementResponse>(request, "SaveModifyEngagementRequest", (r) =>
                            {
                                try
                                {
                                    // A second refusal only shows its message. There is no further
                                    // confirmation round.
                                    if (r.ResultSuccess && !r.ModifyEngagementData.Succeeded)
                                    {
                                        DialogService.ShowError(r.ModifyEngagementData.DisplayMessage);
                                    }
                                    else if (r.ResultSuccess)
                                    {
                                        // On success the reload runs before going back, the
                                        // reverse of the first save's order, and no negotiation
                                        // tab switch is made.
                                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Data_Saved_Successfully",false), string.Empty);
                                        ReloadEngagementDetails();
                                        AppNavigationService.GoBack();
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
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    })
                };

                ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                IsConfirmPopupVisible = true;

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns an empty errorMessage when every rule passes. ModifyEngagement sends the request
        /// only in that case.
        /// </summary>
        void ValidateModifyEngagementReqeust(out string errorMessage)
        {
            // Starts empty, so a pass leaves it empty.
            errorMessage = string.Empty;

            try
            {
                // Rules are checked in a fixed order, and only the first rule that fails produces
                // a message. Most field rules apply only when the server marks the field both
                // visible and required.
                if (EngagementModifyRequestDetails.BusinessUnit != null && EngagementModifyRequestDetails.BusinessUnit.IsVisible && EngagementModifyRequestDetails.BusinessUnit.IsRequired && string.IsNullOrEmpty(BusinessUnit))
                {
                    // The message is the server's caption for the field, a space and the
                    // is_required resource text. Every field rule below uses the same form.
                    errorMessage = EngagementModifyRequestDetails.BusinessUnit.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.StartDate != null && EngagementModifyRequestDetails.StartDate.IsVisible && EngagementModifyRequestDetails.StartDate.IsRequired && string.IsNullOrEmpty(StartDateWelnevik.FieldValue))
                {
                    // The flags come from the details, while the value checked is
                    // StartDateWelnevik.FieldValue, the form's field.
                    errorMessage = EngagementModifyRequestDetails.StartDate.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.EndDate != null && EngagementModifyRequestDetails.EndDate.IsVisible && EngagementModifyRequestDetails.EndDate.IsRequired && string.IsNullOrEmpty(EndDateWelnevik.FieldValue))
                {
                    errorMessage = EngagementModifyRequestDetails.EndDate.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }

                else if (EngagementModifyRequestDetails.StartDate != null && !string.IsNullOrEmpty(StartDateWelnevik.FieldValue) && EngagementModifyRequestDetails.EndDate != null &&
                !string.IsNullOrEmpty(EndDateWelnevik.FieldValue) && !EntryTextValidation.ValidateMaxMin(StartDateWelnevik.FieldValue, EndDateWelnevik.FieldValue, true, out errorMessage))
                {
                    // Reached only when both dates are filled and ValidateMaxMin returns false.
                    // The message it writes out is then replaced with the
                    // MaxValue_greaterORequal_MinValue text.
                    errorMessage = CultureUtility.GetResxNameByValue("MaxValue_greaterORequal_MinValue",false);
                }
                else if (string.IsNullOrEmpty(ServiceClassification))
                {
                    // Required with no flag check, so an empty classification always blocks the
                    // save.
                    errorMessage = CultureUtility.GetResxNameByValue("job_classification",false);
                }
                else if (EngagementModifyRequestDetails.Address1 != null && EngagementModifyRequestDetails.Address1.IsVisible && EngagementModifyRequestDetails.Address1.IsRequired && string.IsNullOrEmpty(Address1.FieldValue))
                {
                    errorMessage = EngagementModifyRequestDetails.Address1.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.Address2 != null && EngagementModifyRequestDetails.Address2.IsVisible && EngagementModifyRequestDetails.Address2.IsRequired && string.IsNullOrEmpty(Address2.FieldValue))
                {
                    errorMessage = EngagementModifyRequestDetails.Address2.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.CountryName != null && string.IsNullOrEmpty(CountryID) && EngagementModifyRequestDetails.CountryName.IsVisible && EngagementModifyRequestDetails.CountryName.IsRequired &&
                (SelectedCountry == null || string.IsNullOrEmpty(SelectedCountry.Name)))
                {
                    // The country rule passes whenever CountryID has text, even with no
                    // SelectedCountry. It fails only when there is no code and no named selection.
                    errorMessage = EngagementModifyRequestDetails.CountryName.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.PostalCode != null && EngagementModifyRequestDetails.PostalCode.IsVisible && EngagementModifyRequestDetails.PostalCode.IsRequired && (PostalCode == null || string.IsNullOrEmpty(PostalCode.FieldValue)))
                {
                    // PostalCode itself is also null-checked here, which the address rules above
                    // do not do.
                    errorMessage = EngagementModifyRequestDetails.PostalCode.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.StateName != null && EngagementModifyRequestDetails.StateName.IsVisible && EngagementModifyRequestDetails.StateName.IsRequired && (SelectedState == null || string.IsNullOrEmpty(SelectedState.StateName)))
                {
                    // The state rule checks SelectedState's name, not stateReqID.
                    errorMessage = EngagementModifyRequestDetails.StateName.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (string.IsNullOrEmpty(JustificationForChange))
                {
                    // Justification is always required, and the setter's 1000-character cut bounds
                    // its length.
                    errorMessage = CultureUtility.GetResxNameByValue("Justification_required",false);
                }
                else if (EngagementModifyRequestDetails.AdditionalApproverName != null && EngagementModifyRequestDetails.AdditionalApproverName.IsVisible && EngagementModifyRequestDetails.AdditionalApproverName.IsRequired &&
                    (string.IsNullOrEmpty(AdditionalApproverName) || string.Equals(AdditionalApproverName, CultureUtility.GetResxNameByValue("SelectWithDots",false))))
                {
                    // The SelectWithDots text counts as empty, the same test the save uses to
                    // decide whether to send AdditionalApproverId.
                    errorMessage = EngagementModifyRequestDetails.AdditionalApproverName.Caption + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }

                else if (EngagementModifyRequestDetails.RequireChangeRequestAttachment && !EngagementModifyRequestDetails.UseChangeRequestNegotiation && !(AttachmentsVM?.attachmentLiteData != null))
                {
                    // This reads the negotiation flag from the loaded details, not from the
                    // toggle, and checks only that the attachment view model has
                    // attachmentLiteData.
                    errorMessage = CultureUtility.GetResxNameByValue("Attachment",false) + " " + CultureUtility.GetResxNameByValue("is_required",false);
                }
                else if (EngagementModifyRequestDetails.ExpenseCap != null)
                {
                    // Every operand here is a string, and float.Parse throws on an empty one, so
                    // empty additional funds count as 0, as the save sends them. Any exception
                    // thrown inside this method is caught below and logged.
                    var budgetLimit = _approvedBudget;
                    var addFundRequest = string.IsNullOrEmpty(AdditionalFundRequested) ? "0" : AdditionalFundRequested;
                    var originalExpenseCap = _originalExpenseCap;
                    var expenseCapValue = ExpenseCapValue;

                    // The sum of the current cap and the entered change must not exceed the
                    // approved budget plus the requested extra funds. Each sum is rounded to two
                    // decimals with "F" before comparing. For example, a cap of 100 and a change
                    // of 25.5 gives 125.50; a budget of 100 plus 50 extra gives 150.00, so this
                    // passes.
                    if (float.Parse((float.Parse(originalExpenseCap) + float.Parse(expenseCapValue)).ToString("F")) > float.Parse((float.Parse(budgetLimit) + float.Parse(addFundRequest)).ToString("F")))
                    {
                        // For example, a cap of 100 with a change of 80 gives 180.00, while a
                        // budget of 100 plus 50 extra gives 150.00, so this message is set.
                        errorMessage = CultureUtility.GetResxNameByValue("ADDITIONAL_EXPENSEFUNDS_EXEED_TO_BUDGET",false);
                    }
                    else if (float.Parse((float.Parse(originalExpenseCap) + float.Parse(expenseCapValue)).ToString("F")) < 0)
                    {
                        // For example, a cap of 100 with a change of -150 gives -50.00, which is
                        // below zero.
                        errorMessage = CultureUtility.GetResxNameByValue("ADDITIONAL_EXPENSEFUNDS_REDUCE_LESSTHAN_ZERO",false);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Refreshes the detail page and the engagement list, if either is on the navigation stack.
        /// This keeps them from showing the state from before the change.
        /// </summary>
        void ReloadEngagementDetails()
        {
            try
            {
                Page engagementDetailPage = AppNavigationService.GetCurrentPage("engagementserviceprovidercontacts");
                // When the page is found, its BindingContext is cast to
                // EngagementDetailsPageViewModel and its details are reloaded.
                if (engagementDetailPage != null)
                {
                    (engagementDetailPage.BindingContext as EngagementDetailsPageViewModel).LoadEngagementDetails(true, false);
                }
                // The engagement list page is looked up the same way, under the key
                // "ManageEngagementList".
                Page engagementListPage = AppNavigationService.GetCurrentPage("ManageEngagementList");
                if (engagementListPage != null)
                {
                    var vm = engagementListPage.BindingContext as ManageEngagementListPageViewModel;
                    if (vm.SOWManagerEngagements != null)
                    {
                        // The list is cleared before reloading so old rows are not kept alongside
                        // the new ones.
                        vm.SOWManagerEngagements.Clear();
                    }
                    // The reload runs whether or not the list was null before.
                    vm.LoadEngagementListData(false);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Cancel goes in column 0 and Save in column 1, with a single auto-height row.
        /// </summary>
        private void LoadFooterButton()
        {
            // Each call makes a new Grid, which replaces the previous footer instead of adding to
            // it.
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnSpacing = 16;
            SetCancelButton(0);
            SetSaveButton(1);
        }

        private void SetCancelButton(int col, bool isColSpan = false)
        {
            // Its command navigates back directly, and having no can-execute check, it stays
            // enabled while busy.
            var cancelButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Cancel",false),
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = new Command(() =>
                {
                    AppNavigationService.GoBack();
                }),
                AutomationId = "ModifyEngagementCancelButton"
            };

            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        /// <summary>
        /// The button text is taken from the toggle when the footer is built, so it stays fixed
        /// afterwards.
        /// </summary>
        private void SetSaveButton(int col, bool isColSpan = false)
        {
            // Shares SaveCommand, so each tap goes through ModifyEngagement and its busy guard.
            var saveButton = new Button
            {
                Text = IsToggleNegotiationWorkflow ? CultureUtility.GetResxNameByValue("START_NEGOTIATION",false) : CultureUtility.GetResxNameByValue("Btn_Submit",false),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = SaveCommand,
                AutomationId = "ModifyEngagementSaveButton"
            };

            Grid.SetColumn(saveButton, col);
            FooterButtonsContent.Children.Add(saveButton);
        }

        /// <summary>
        /// Builds one approver row from app resource styles: a label and a divider below it.
        /// </summary>
        private StackLayout GetOptionsTemplate()
        {
            var container = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };

            var entryContainer = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };

            // Binds to the ContactName of each ContactLightResponse in the list.
            entryContainer.SetBinding(Label.TextProperty, "ContactName");

            container.Children.Add(entryContainer);

            var dividerSegmant = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
            };

            container.Children.Add(dividerSegmant);

            return container;
        }

        /// <summary>
        /// The list binds by name to this view model's properties. A tap selects the contact
        /// through SelectedAdditionalApprovalManager, then navigates back.
        /// </summary>
        void LoadCommonList()
        {
            // IsBusy is cleared here so the navigation commands, which are disabled while busy,
            // still work on the selection page.
            IsBusy = false;
            // The template builds a new cell with a new row layout for each item.
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                var viewCell = new ViewCell
                {
                    View = GetOptionsTemplate()
                };
                return viewCell;
            });
            // Single selection, so one tap selects exactly one contact.
            CommonListView = new ListView
            {
                ItemTemplate = dataTemplate,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single
            };

            // A tap runs SelectedItemCommand, which navigates back.
            this.CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = this.SelectedItemCommand,
                EventName = "ItemTapped"
            });

            // Turns on the search box for the approver page.
            IsVisibleSearch = true;
            // The title is the approver field's caption, or the ADDITIONAL_APPROVER resource text
            // when the field is missing.
            TitleName = (AdditionalApproverNameWELNEVIK != null) ? AdditionalApproverNameWELNEVIK.Caption : CultureUtility.GetResxNameByValue("ADDITIONAL_APPROVER",false);
            // Binding by property name means the list follows AdditionalApproverManageList
            // whenever a search or a filter replaces it.
            CommonListView.SetBinding(ListView.ItemsSourceProperty, nameof(AdditionalApproverManageList));
            CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedAdditionalApprovalManager));
            AppNavigationService.NavigateTo<ModifyEngagementPageViewModel>(new DynamicSelectionPage(false), this, false);
        }

        /// <summary>
        /// ExistingContactIDs sends the ClientID of the selected approver, which holds ContactID
        /// when the pick came from the approver list.
        /// </summary>
        void GetApprovalManager()
        {
            // While another call runs, the search is dropped.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // The search sends the client, the org level from the business unit, the current
            // approver and the typed text.
            ServiceCaller.CallHostService<AvailableClientManagersRequest, AvailableClientManagersResponse>(
                             new AvailableClientManagersRequest
                             {
                                 LoggedonUser = App.UserSession.LoggedonUser,
                                 ClientID = clientID,
                                 IsForInformation = false,
                                 OrgLevelID = OrgLevelID,
                                 ExistingContactIDs = SelectedApprovalManager?.ClientID.ToString(),
                                 SearchText = SearchText,
                             },
                             "AvailableClientManagersRequest", (response) =>
                             {
                                 try
                                 {
                                     if (response.ResultSuccess)
                                     {
                                         // The result is stored as the unfiltered cache, as the
                                         // shown list, and in the session.
                                         additionalApproverManageList = response.AdditionalApprovers;
                                         AdditionalApproverManageList = response.AdditionalApprovers;
                                         // Also kept in the session alongside the two lists.
                                         App.UserSession.AdditionalApprovers = response.AdditionalApprovers;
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
