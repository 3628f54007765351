/*
 * Backs a tax enrollment step by exposing the W-4 detail (ResourceTaxInfoDetail) inside a
 * TaxInfoResponse as bindable dropdown selections and text fields, and by sending the edited data
 * back through SaveTaxInfo. Tapping a dropdown runs CommonSelectionCommand, which stores the list
 * code in commonSelection. LoadCommonList then builds a fresh CommonListView bound to the matching
 * Selected property and opens the selection page with this view model. Tapping an item sets that
 * property through the binding, and its setter writes the chosen ID into TaxDetail;
 * SelectedItemCommand then goes back and resets commonSelection. Text entries parse their input
 * straight into TaxDetail, and ClearCommand resets fields by name, so TaxDetail is the single
 * state that SaveTaxInfo finally copies into the request.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// View model for the tax enrollment step (TaxInfoPage); saves the loaded tax and work
    /// location details back to the server.
    /// </summary>
    public class TaxInfoPageViewModel : BaseDetailViewModel
    {
        #region Fields

        private string _pageTitle;
        /// <summary>
        /// Starts editable; the constructor turns it off for locked enrollment statuses, and
        /// SaveTaxInfo then skips the server call.
        /// </summary>
        private bool _enableEditMode = true;
        /// <summary>
        /// The list open on the selection page (MultiSelectTypes 109 to 116); LoadCommonList
        /// switches on it.
        /// </summary>
        private int commonSelection;
        /// <summary>
        /// Replaced by a new ListView on every LoadCommonList call; only the latest list is bound
        /// to a selection property.
        /// </summary>
        private ListView _commonListView;
        /// <summary>
        /// Built once in the constructor when the work location fields are visible; otherwise it
        /// stays null.
        /// </summary>
        private Grid _workLocationGrid;
        /// <summary>
        /// Cached selections for the dropdowns. A null cache means the getter looks the item up
        /// again from the ID in TaxDetail, so a cleared dropdown is resolved anew on its next read.
        /// </summary>
        private SelectListItem _selectedMaritalStatus;
        private SelectListItem _selectedFederalFillingStatus;
        private SelectListItem _selectedSpecialWithHoldingTaxStatusFedral;
        private SelectListItem _selectedStateOfResistance;
        private SelectListItem _selectedStateFillingStatus;
        private SelectListItem _specialWithHoldingTaxStatusState;
        private SelectListItem _selectedWorkLocationFillingStatus;
        private SelectListItem _selectedWorkLocationSpecialWithHoldingTaxStatus;
        private ICommand _commonSelectionCommand;
        private ICommand _selectedItemCommand;
        private ICommand _clearCommand;
        private ICommand _hadleHyperLinksClickCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Needs taxInfo with a non-null EnrollmentTemplateInfo. Any exception is logged, leaving
        /// the properties set before the failure in place.
        /// </summary>
        public TaxInfoPageViewModel(TaxInfoResponse taxInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                TaxInfoDetails = taxInfo;
                // Same rule as the other enrollment steps: only status IDs 0 and 1 stay editable.
                if (TaxInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 0
                    && TaxInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 1)
                {
                    // Any status other than 0 or 1 (for example 3) locks the page. SaveTaxInfo
                    // then reports success without calling the server.
                    EnableEditMode = false;
                }
                // Takes the caption of the first enrollment panel; the title is null when the
                // panel list is empty.
                PageTitle = TaxInfoDetails.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault()?.Caption;
                // A missing W-4 section counts as false through the ?? operator, so no work
                // location grid is built.
                if (TaxInfoDetails.TaxInformationForNonCandianEORResource?.IsWorkLocationTaxFieldsVisible ?? false)
                {
                    LoadWorkLocationGrid();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The owning enrollment view model; SaveTaxInfo raises and lowers its IsBusy flag around
        /// the server call.
        /// </summary>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        public TaxInfoResponse TaxInfoDetails { get; set; }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public bool EnableEditMode
        {
            get { return _enableEditMode; }
            set { SetProperty(ref _enableEditMode, value); }
        }

        /// <summary>
        /// The W-4 details the page edits; null when the server sends no W-4 section.
        /// </summary>
        private ResourceTaxInfo TaxDetail => TaxInfoDetails.TaxInformationForNonCandianEORResource?.ResourceTaxInfoDetail;

        /// <summary>
        /// True whenever the server sent a W-4 detail. Every setter below checks TaxDetail for
        /// null, so without it edits are silently dropped.
        /// </summary>
        public bool EnrollmentInProgress => TaxDetail != null;

        public bool EnrollmentNotInProgress => !EnrollmentInProgress;

        /// <summary>
        /// HasStateTax from the W-4 detail; false when the detail is missing.
        /// </summary>
        public bool ShowStateRelatedFields => TaxDetail?.HasStateTax ?? false;

        /// <summary>
        /// Compares the payroll type ID with PayrollProvider.Ceredian. When
        /// LegalEntityPayrollTypeDetail is null, the lifted comparison with an int is false.
        /// </summary>
        public bool PayrollProviderIsCeredianCeradian => TaxInfoDetails.LegalEntityPayrollTypeDetail?.PayrollTypeID == (int)PayrollProvider.Ceredian;

        public bool PayrollProviderIsNotCeredianCeradian => !PayrollProviderIsCeredianCeradian;

        /// <summary>
        /// Read from the application's resource dictionary under the key Color_293F96 on each
        /// access.
        /// </summary>
        public Color HyperLinkLableTextColor => (Color)Application.Current.Resources["Color_293F96"];

        public ListView CommonListView
        {
            // Created lazily as an empty ListView, so a binding to it gets a usable list before
            // any dropdown is opened.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>The work location's state tax fields (the page's last row); null unless IsWorkLocationTaxFieldsVisible.</summary>
        public Grid WorkLocationGrid
        {
            get { return _workLocationGrid; }
            set { SetProperty(ref _workLocationGrid, value); }
        }

        // Each selection is read from the loaded ID on first use; a choice writes its ID back into
        // ResourceTaxInfoDetail, which SaveTaxInfo sends. Clearing writes 0, null or "".
        public SelectListItem SelectedMaritalStatus
        {
            // Matches on the item's string Value; a MaritalStatusID of 2 selects the item whose
            // Value is "2". The setter writes the ID before SetProperty. Convert.ToInt32 on a null
            // string gives 0, so clearing stores 0.
            get { return _selectedMaritalStatus ?? (_selectedMaritalStatus = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.MaritalStatusList, TaxDetail?.MaritalStatusID)); }
            set { if (TaxDetail != null) TaxDetail.MaritalStatusID = Convert.ToInt32(value?.Value); SetProperty(ref _selectedMaritalStatus, value); }
        }

        public SelectListItem SelectedFederalFillingStatus
        {
            // Same pattern as marital status: FedFilingStatusID is a plain int, so clearing stores
            // 0 and the next read looks for an item with Value "0".
            get { return _selectedFederalFillingStatus ?? (_selectedFederalFillingStatus = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.FederalFilingStatusList, TaxDetail?.FedFilingStatusID)); }
            set { if (TaxDetail != null) TaxDetail.FedFilingStatusID = Convert.ToInt32(value?.Value); SetProperty(ref _selectedFederalFillingStatus, value); }
        }

        public SelectListItem SelectedSpecialWithHoldingTaxStatusFedral
        {
            // Federal special withholding status follows the same int pattern; a cleared selection
            // stores 0.
            get { return _selectedSpecialWithHoldingTaxStatusFedral ?? (_selectedSpecialWithHoldingTaxStatusFedral = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.SpecialWithholdingsTaxStatusFederal, TaxDetail?.FedSpecialWithholdingTaxStatusID)); }
            set { if (TaxDetail != null) TaxDetail.FedSpecialWithholdingTaxStatusID = Convert.ToInt32(value?.Value); SetProperty(ref _selectedSpecialWithHoldingTaxStatusFedral, value); }
        }

        public SelectListItem SelectedStateOfResistance
        {
            // Unlike the ID-based dropdowns, the state of residence is stored as the item's Value
            // string itself and compared directly. Clearing stores an empty string.
            get { return _selectedStateOfResistance ?? (_selectedStateOfResistance = TaxInfoDetails.TaxInformationForNonCandianEORResource?.StateOfResidenceList?.FirstOrDefault(s => s.Value == TaxDetail?.StateofResidence)); }
            set { if (TaxDetail != null) TaxDetail.StateofResidence = value?.Value ?? string.Empty; SetProperty(ref _selectedStateOfResistance, value); }
        }

        public SelectListItem SelectedStateFillingStatus
        {
            get { return _selectedStateFillingStatus ?? (_selectedStateFillingStatus = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.StateFilingStatus, TaxDetail?.StateFilingStatusID)); }
            // StateFilingStatusID is nullable. Clearing stores null instead of 0, and Selected
            // then finds no item unless one has a null Value.
            set { if (TaxDetail != null) TaxDetail.StateFilingStatusID = value != null ? Convert.ToInt32(value.Value) : (int?)null; SetProperty(ref _selectedStateFillingStatus, value); }
        }

        public SelectListItem SpecialWithHoldingTaxStatusState
        {
            get { return _specialWithHoldingTaxStatusState ?? (_specialWithHoldingTaxStatusState = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.SpecialWithholdingTaxStatusState, TaxDetail?.StateSpecialWithholdingTaxStatusID)); }
            set { if (TaxDetail != null) TaxDetail.StateSpecialWithholdingTaxStatusID = value != null ? Convert.ToInt32(value.Value) : (int?)null; SetProperty(ref _specialWithHoldingTaxStatusState, value); }
        }

        public SelectListItem SelectedWorkLocationFillingStatus
        {
            // Uses the same StateFilingStatus list as the state of residence but keeps its choice
            // in a separate WorkLocationFilingStatusID.
            get { return _selectedWorkLocationFillingStatus ?? (_selectedWorkLocationFillingStatus = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.StateFilingStatus, TaxDetail?.WorkLocationFilingStatusID)); }
            set { if (TaxDetail != null) TaxDetail.WorkLocationFilingStatusID = value != null ? Convert.ToInt32(value.Value) : (int?)null; SetProperty(ref _selectedWorkLocationFillingStatus, value); }
        }

        public SelectListItem SelectedWorkLocationSpecialWithHoldingTaxStatus
        {
            // Reuses the state special withholding list and stores the choice in
            // WorkLocationSpecialWithholdingTaxStatusID, clearing to null.
            get { return _selectedWorkLocationSpecialWithHoldingTaxStatus ?? (_selectedWorkLocationSpecialWithHoldingTaxStatus = Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.SpecialWithholdingTaxStatusState, TaxDetail?.WorkLocationSpecialWithholdingTaxStatusID)); }
            set { if (TaxDetail != null) TaxDetail.WorkLocationSpecialWithholdingTaxStatusID = value != null ? Convert.ToInt32(value.Value) : (int?)null; SetProperty(ref _selectedWorkLocationSpecialWithHoldingTaxStatus, value); }
        }

        /// <summary>
        /// Reads and writes FedMultipleJobs directly. No change notification is raised here, and
        /// writes are dropped when there is no W-4 detail.
        /// </summary>
        public bool IsMultipleJobs
        {
            get { return TaxDetail?.FedMultipleJobs ?? false; }
            set { if (TaxDetail != null) TaxDetail.FedMultipleJobs = value; }
        }

        /// <summary>
        /// The text properties below show the stored number via ToString. Their setters store a
        /// value only when the text parses, so text such as "abc" or an empty box keeps the
        /// previous number.
        /// </summary>
        public string FederalNumberDependents
        {
            get { return TaxDetail?.FedNumberofDependents.ToString(); }
            // int.TryParse rejects fractions, so "2.5" leaves FedNumberofDependents unchanged.
            set { if (TaxDetail != null && int.TryParse(value, out int number)) TaxDetail.FedNumberofDependents = number; }
        }

        public string FederalNumberOtherDependents
        {
            get { return TaxDetail?.FedNumberofOtherDependents.ToString(); }
            set { if (TaxDetail != null && int.TryParse(value, out int number)) TaxDetail.FedNumberofOtherDependents = number; }
        }

        public string FederalOtherIncome
        {
            get { return TaxDetail?.FedOtherIncome.ToString(); }
            // double.TryParse uses the current culture, so the accepted decimal separator follows
            // the device settings.
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.FedOtherIncome = amount; }
        }

        public string Deductions
        {
            get { return TaxDetail?.FedDeductions.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.FedDeductions = amount; }
        }

        public string ExtraWithOlding
        {
            get { return TaxDetail?.FedExtraWithholding.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.FedExtraWithholding = amount; }
        }

        public string WithHoldingAllowance
        {
            // StateWithholdingAllowances is nullable, and a null value shows as null text. Unlike
            // the work location allowance, it is parsed as a double.
            get { return TaxDetail?.StateWithholdingAllowances?.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.StateWithholdingAllowances = amount; }
        }

        public string AdditionalWithhoutholdingAmount
        {
            get { return TaxDetail?.StateAdditionalWitholdingAmount?.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.StateAdditionalWitholdingAmount = amount; }
        }

        public string WorkLocationWithHoldingAllowance
        {
            get { return TaxDetail?.WorkLocationWithholdingAllowances?.ToString(); }
            // Parsed as an int, so "1.5" is ignored here while the state allowance field above
            // would accept it.
            set { if (TaxDetail != null && int.TryParse(value, out int number)) TaxDetail.WorkLocationWithholdingAllowances = number; }
        }

        public string WorkLocationAdditionalWithhoutholdingAmount
        {
            get { return TaxDetail?.WorkLocationAdditionalWitholdingAmount?.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.WorkLocationAdditionalWitholdingAmount = amount; }
        }

        #endregion

        #region Commands

        /// <summary>Opens the list of the tapped dropdown (its MultiSelectTypes code) on the selection page.</summary>
        public ICommand CommonSelectionCommand
        {
            get
            {
                // The parameter is a MultiSelectTypes code, such as the TappedCommandParameter
                // given to the dropdowns in LoadWorkLocationGrid.
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>((obj) =>
                {
                    try
                    {
                        // Must be stored before LoadCommonList, because that method switches on
                        // the field rather than taking a parameter.
                        commonSelection = obj;
                        LoadCommonList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _commonSelectionCommand = value; }
        }

        /// <summary>
        /// A tapped item reaches its property through the SelectedItem binding made in
        /// LoadCommonList; this only closes the selection page.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                // Cannot execute while IsBusy is true. The selected value itself has already
                // reached its property through the SelectedItem binding.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>((obj) =>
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
                        // Reset in finally, so the code is cleared even if going back throws.
                        commonSelection = 0;
                    }
                }, (_) => !IsBusy));
            }
            set { _selectedItemCommand = value; }
        }

        public ICommand ClearCommand
        {
            // The parameter is a field name from an entry's CommandParameter; HandleClearCommand
            // maps it to the field to empty.
            get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); }
            set { _clearCommand = value; }
        }

        /// <summary>
        /// "preview_official_form" opens the official form's file, "payroll_system_login" the
        /// payroll system's sign-in page.
        /// </summary>
        public ICommand HadleHyperLinksClickCommand
        {
            get
            {
                return _hadleHyperLinksClickCommand ?? (_hadleHyperLinksClickCommand = new Command<string>((linkName) =>
                {
                    try
                    {
                        // Link names other than the two cases do nothing.
                        switch (linkName)
                        {
                            case "preview_official_form":
                                // new Uri throws on a null or relative path, and that exception is
                                // caught and logged below. The launch task itself is not awaited.
                                Launcher.OpenAsync(new Uri(TaxInfoDetails.TaxInformationForNonCandianEORResource.EmployeeDocumentFilePath));
                                break;
                            case "payroll_system_login":
                                // The payroll sign-in address comes from
                                // TaxInfo.CeridianDayforceUrl, not from the W-4 section.
                                Launcher.OpenAsync(new Uri(TaxInfoDetails.TaxInfo.CeridianDayforceUrl));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _hadleHyperLinksClickCommand = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compares each item's Value with the ID's text; id 3 matches Value "3". A null list gives
        /// null, and a null id matches only an item whose Value is null.
        /// </summary>
        private static SelectListItem Selected(System.Collections.Generic.IEnumerable<SelectListItem> list, int? id) =>
            list?.FirstOrDefault(s => s.Value == id?.ToString());

        /// <summary>
        /// Empties the field named by the dropdown's or entry's CommandParameter.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // The cases must spell the same strings as the entries' CommandParameter values,
                // such as "worklocationfilingstatus" in LoadWorkLocationGrid. An unknown name does
                // nothing.
                switch (fieldName)
                {
                    case "maritalstatus":
                        // The dropdown cases go through the property setters, so the stored ID is
                        // reset as well (0 for plain ints, null for nullable IDs, "" for the state
                        // of residence).
                        SelectedMaritalStatus = null;
                        break;
                    case "federalfillingstatus":
                        SelectedFederalFillingStatus = null;
                        break;
                    case "specialwithholdingtaxstatusfedral":
                        SelectedSpecialWithHoldingTaxStatusFedral = null;
                        break;
                    case "stateofresistance":
                        SelectedStateOfResistance = null;
                        break;
                    case "statefilingstatus":
                        SelectedStateFillingStatus = null;
                        break;
                    case "specialwithholdingtaxstatusstate":
                        SpecialWithHoldingTaxStatusState = null;
                        break;
                    case "worklocationfilingstatus":
                        SelectedWorkLocationFillingStatus = null;
                        break;
                    case "worklocationspecialwithholdingtaxstatus":
                        SelectedWorkLocationSpecialWithHoldingTaxStatus = null;
                        break;
                    case "federalnumberdependents":
                        // The text field cases write TaxDetail directly. Federal amounts are plain
                        // numbers and reset to 0. When TaxDetail is null, the resulting exception
                        // is caught and logged.
                        TaxDetail.FedNumberofDependents = 0;
                        break;
                    case "federalnumberotherdependents":
                        TaxDetail.FedNumberofOtherDependents = 0;
                        break;
                    case "federalotherincome":
                        TaxDetail.FedOtherIncome = 0;
                        break;
                    case "deductions":
                        TaxDetail.FedDeductions = 0;
                        break;
                    case "extrawithholding":
                        TaxDetail.FedExtraWithholding = 0;
                        break;
                    case "withholdingallowance":
                        // The state and work location amounts are nullable and reset to null,
                        // which their properties show as null text.
                        TaxDetail.StateWithholdingAllowances = null;
                        break;
                    case "aditionalwithholdingamount":
                        TaxDetail.StateAdditionalWitholdingAmount = null;
                        break;
                    case "worklocationwithholdingallowance":
                        TaxDetail.WorkLocationWithholdingAllowances = null;
                        break;
                    case "worklocationadditionalwithholdingamount":
                        TaxDetail.WorkLocationAdditionalWitholdingAmount = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds one row of the selection list: a label bound to the item's Text, followed by a
        /// divider.
        /// </summary>
        private StackLayout GeTemplate()
        {
            StackLayout stackLayout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"], AutomationId = "TaxInfoTitileStackLayout" };
            Label label = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "TaxInfoTitileLabel" };
            // The path resolves against each SelectListItem row as its binding context.
            label.SetBinding(Label.TextProperty, "Text");
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "TaxInfoTitileBoxView" });
            return stackLayout;
        }

        /// <summary>
        /// Builds the list for commonSelection from TaxInformationForNonCandianEORResource, binds its
        /// SelectedItem to the matching property, and opens the selection page with this view model.
        /// </summary>
        private void LoadCommonList()
        {
            var taxLists = TaxInfoDetails.TaxInformationForNonCandianEORResource;
            // The -20 left margin, single selection mode and row template are applied to each
            // newly built list.
            CommonListView = new ListView { Style = (Style)Application.Current.Resources["selectListMenuWrapper"], Margin = new Thickness(-20, 0, 0, 0), SeparatorVisibility = SeparatorVisibility.None, HasUnevenRows = true, SelectionMode = ListViewSelectionMode.Single, ItemTemplate = new DataTemplate(() => new ViewCell { View = GeTemplate() }), AutomationId = "TaxInfoCommonList" };
            // Tapping an item runs SelectedItemCommand, which returns from the selection page.
            CommonListView.Behaviors.Add(new Utilities.Behaviors.EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });
            // A code that matches no case leaves the list empty and the title unchanged, but the
            // selection page still opens.
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.Marital_Status:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_MARITAL_STATUS");
                    CommonListView.ItemsSource = taxLists.MaritalStatusList;
                    // The binding path names the view model property, so choosing an item runs
                    // that property's setter and writes the ID into TaxDetail.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedMaritalStatus));
                    break;
                case (int)MultiSelectTypes.Federal_Filling_Status:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_FEDERAL_FILLING_STATUS");
                    CommonListView.ItemsSource = taxLists.FederalFilingStatusList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedFederalFillingStatus));
                    break;
                case (int)MultiSelectTypes.Special_WithHolding_Status:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_FEDERAL_SPECIAL_WITHHOLDING_TAX_STATUS");
                    CommonListView.ItemsSource = taxLists.SpecialWithholdingsTaxStatusFederal;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedSpecialWithHoldingTaxStatusFedral));
                    break;
                // The state of residence list pairs with the string-valued
                // SelectedStateOfResistance, so the choice is stored as its Value text.
                case (int)MultiSelectTypes.State_Of_Resistance:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_STATE_OF_RESIDENCE");
                    CommonListView.ItemsSource = taxLists.StateOfResidenceList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedStateOfResistance));
                    break;
                case (int)MultiSelectTypes.State_Filling_Status:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_STATE_FILING_STATUS");
                    CommonListView.ItemsSource = taxLists.StateFilingStatus;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedStateFillingStatus));
                    break;
                case (int)MultiSelectTypes.Special_WithHolding_TaxStatus_State:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_SPECIAL_WITHHOLDING_TAX_STATUS_STATE");
                    CommonListView.ItemsSource = taxLists.SpecialWithholdingTaxStatusState;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SpecialWithHoldingTaxStatusState));
                    break;
                // Reuses the state filing status list and title, but binds to the work location
                // property, so the state and work location choices stay separate.
                case (int)MultiSelectTypes.WorkLocation_State_Filling_Status:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_STATE_FILING_STATUS");
                    CommonListView.ItemsSource = taxLists.StateFilingStatus;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedWorkLocationFillingStatus));
                    break;
                case (int)MultiSelectTypes.WorkLocation_Special_WithHolding_TaxStatus_State:
                    TitleName = CultureUtility.GetResxNameByValue("LBL_SPECIAL_WITHHOLDING_TAX_STATUS_STATE");
                    CommonListView.ItemsSource = taxLists.SpecialWithholdingTaxStatusState;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedWorkLocationSpecialWithHoldingTaxStatus));
                    break;
            }
            // Navigation is posted to the main thread and passes this view model to the selection
            // page.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo<TaxInfoPageViewModel>(new DynamicSelectionPage(false), this);
            });
        }

        /// <summary>
        /// The work location's state (shown only), filing status, withholding allowance, additional
        /// withholding amount and special withholding tax status, as the state of residence's rows show them.
        /// </summary>
        private void LoadWorkLocationGrid()
        {
            // Holds five rows stacked in order. Each block below adds a RowDefinition and places
            // its view at row i before incrementing it.
            WorkLocationGrid = new Grid { RowSpacing = 0, Margin = new Thickness(0, 0, 0, 10) };
            int i = 0;

            WorkLocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Shows the Text of the state of residence item whose Value equals WorkLocationState,
            // or the raw WorkLocationState when nothing matches. It has no tap command, so it
            // cannot be changed.
            TelnotraDropDownEntry workLocationStateEntry = new TelnotraDropDownEntry { Caption = CultureUtility.GetResxNameByValue("Work_Location"), Text = TaxInfoDetails.TaxInformationForNonCandianEORResource.StateOfResidenceList?.FirstOrDefault(s => s.Value == TaxDetail?.WorkLocationState)?.Text ?? TaxDetail?.WorkLocationState, IsEditable = false, AutomationId = "Enrollment_TaxInforPage_WorkLocationState_DropDownEntry" };
            Grid.SetRow(workLocationStateEntry, i++);
            WorkLocationGrid.Children.Add(workLocationStateEntry);

            WorkLocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TelnotraDropDownEntry workLocationFilingStatusEntry = new TelnotraDropDownEntry { Caption = CultureUtility.GetResxNameByValue("LBL_STATE_FILING_STATUS"), TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.WorkLocation_State_Filling_Status, IsClearedEnable = true, ClearCommand = ClearCommand, CommandParameter = "worklocationfilingstatus", AutomationId = "Enrollment_TaxInforPage_WorkLocationFilingStatus_DropDownEntry" };
            // A one-way binding that shows the chosen item's Text. The path string has to match
            // the property name.
            workLocationFilingStatusEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedWorkLocationFillingStatus.Text", BindingMode.OneWay);
            Grid.SetRow(workLocationFilingStatusEntry, i++);
            WorkLocationGrid.Children.Add(workLocationFilingStatusEntry);

            WorkLocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Inner label-and-entry group: the label stays in the grid's default row 0, and the
            // entry is set to row 1.
            Grid workLocationAllowanceGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
            workLocationAllowanceGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], Text = CultureUtility.GetResxNameByValue("LBL_WITHOUTHOLDING_ALLOWANCE"), AutomationId = "Enrollment_TaxInforPage_WorkLocationWithhoutholdingAllowance_Label" });
            TelnotraEntry workLocationAllowanceEntry = new TelnotraEntry { FrameStyle = "entryTextWrapper", EntryStyle = "entryText", ClearCommand = ClearCommand, CommandParameter = "worklocationwithholdingallowance", AutomationId = "Enrollment_TaxInforPage_WorkLocationWithhoutholding_Entry" };
            // Bound to the string property, whose setter parses the typed text as an int before
            // storing it.
            workLocationAllowanceEntry.SetBinding(TelnotraEntry.TextProperty, "WorkLocationWithHoldingAllowance");
            Grid.SetRow(workLocationAllowanceEntry, 1);
            workLocationAllowanceGrid.Children.Add(workLocationAllowanceEntry);
            Grid.SetRow(workLocationAllowanceGrid, i++);
            WorkLocationGrid.Children.Add(workLocationAllowanceGrid);

            WorkLocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid workLocationAmountGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"] };
            workLocationAmountGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], Text = CultureUtility.GetResxNameByValue("LBL_ADDITIONAL_WITHHOLDING_AMOUNT"), AutomationId = "Enrollment_TaxInforPage_WorkLocationAdditionalWithhoutholdingAmount_Label" });
            TelnotraEntry workLocationAmountEntry = new TelnotraEntry { FrameStyle = "entryTextWrapper", EntryStyle = "entryText", ClearCommand = ClearCommand, CommandParameter = "worklocationadditionalwithholdingamount", AutomationId = "Enrollment_TaxInforPage_WorkLocationAdditionalWithhoutholdingAmount_Entry" };
            // Bound to the string property, whose setter stores the typed text only when it parses
            // as a double.
            workLocationAmountEntry.SetBinding(TelnotraEntry.TextProperty, "WorkLocationAdditionalWithhoutholdingAmount");
            Grid.SetRow(workLocationAmountEntry, 1);
            workLocationAmountGrid.Children.Add(workLocationAmountEntry);
            Grid.SetRow(workLocationAmountGrid, i++);
            WorkLocationGrid.Children.Add(workLocationAmountGrid);

            WorkLocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TelnotraDropDownEntry workLocationSpecialStatusEntry = new TelnotraDropDownEntry { Caption = CultureUtility.GetResxNameByValue("LBL_SPECIAL_WITHHOLDING_TAX_STATUS_STATE"), TappedCommand = CommonSelectionCommand, TappedCommandParameter = (int)MultiSelectTypes.WorkLocation_Special_WithHolding_TaxStatus_State, IsClearedEnable = true, ClearCommand = ClearCommand, CommandParameter = "worklocationspecialwithholdingtaxstatus", AutomationId = "Enrollment_TaxInforPage_WorkLocationSpecialWithHoldingTaxStatus_DropDownEntry" };
            workLocationSpecialStatusEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedWorkLocationSpecialWithHoldingTaxStatus.Text", BindingMode.OneWay);
            // The last row uses i without incrementing it, so the rows run 0 through 4.
            Grid.SetRow(workLocationSpecialStatusEntry, i);
            WorkLocationGrid.Children.Add(workLocationSpecialStatusEntry);
        }

        /// <summary>
        /// The callback gets true on success or when the page is read-only, and false after a
        /// server failure message.
        /// </summary>
        public void SaveTaxInfo(Action<bool> callback)
        {
            try
            {
                // Read-only pages skip the server and report true straight away.
                if (EnableEditMode)
                {
                    // Set on the owner so its busy indicator covers the call; it is lowered in the
                    // response handler's finally block.
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    // The W-4 edits travel inside TaxInfo; the response carries them beside it.
                    TaxInfoDetails.TaxInfo.TaxInformationForNonCandianEORResource = TaxInfoDetails.TaxInformationForNonCandianEORResource ?? TaxInfoDetails.TaxInfo.TaxInformationForNonCandianEORResource;
                    // The enrollment IDs and the logged-on user come from App.UserSession, and the
                    // work location verification data is sent as loaded.
                    SaveTaxInfoRequest request = new SaveTaxInfoRequest()
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        TaxInfo = TaxInfoDetails.TaxInfo,
                        WorkLocationVerificationInfo = TaxInfoDetails.WorkLocationVerificationInfo,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    // The string names the host service operation. The lambda runs when the
                    // response arrives, after SaveTaxInfo has returned.
                    ServiceCaller.CallHostService<SaveTaxInfoRequest, ResponseBase>(
                        request, "SaveTaxInfoRequest", (response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    callback.Invoke(true);
                                }
                                else
                                {
                                    // The failure response is shown to the user before the
                                    // callback receives false.
                                    DialogService.ShowMessage(response);
                                    callback.Invoke(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception thrown by the callback itself lands here too. It is
                                // logged, and IsBusy is still reset in the finally block.
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                BaseEnrollmentPageViewModel.IsBusy = false;
                            }
                        });
                }
                else
                {
                    callback.Invoke(true);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
