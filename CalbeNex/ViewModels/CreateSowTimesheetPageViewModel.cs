/*
 * Builds and runs a Xamarin.Forms page for adding or editing an SOW timesheet, creating most of
 * its views in code. In add mode, host service requests fill the resource, engagement and
 * period-ending lists. A list with one item is selected automatically and the chain moves on; a
 * longer list opens a shared selection page. Choosing a period loads the entry data.
 * PrepareAddEditTimesheetData then builds either a per-day grid with one entry per pay code or,
 * when track codes are required, removable line-item panels, and Save posts the entries. IsBusy
 * gates every request, and the detail model, panel count and grid row counter are shared across
 * these steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// View model behind the add and edit timesheet page. It builds its entry views in code and
    /// places them in bindable ContentView and Grid properties, and it bases the selection page on
    /// this same instance so that the selection list bindings resolve against its properties.
    /// </summary>
    public class CreateSowTimesheetPageViewModel : BaseViewModel
    {
        #region Private Variable

        /// <summary>
        /// Engagement id passed by the caller. It is sent as EngagementID in the resource list
        /// request, and the clear handlers and save navigation compare it with zero.
        /// </summary>
        private int engementID;
        /// <summary>
        /// Option number of the selection list that is currently open (1, 2, 3, 9 or 10). Any other
        /// value makes list rows fall back to showing SelectListItem.Text.
        /// </summary>
        private int tabSelected;
        /// <summary>
        /// Saved timesheet passed in for editing. It stays null in add mode, and its detail rows
        /// seed the units, the day totals and the pay-code totals when the edit views are built.
        /// </summary>
        SOWTimesheetDetailsResponse sOWTimesheetDetailsResponse;
        /// <summary>
        /// Header model of the timesheet on screen, set by the constructor in edit mode or by the
        /// entry response in add mode. Its DayList drives every day column, and its ids and dates
        /// fill both save requests.
        /// </summary>
        SOWTimesheetDetailModel sOWTimesheetDetailModel;
        /// <summary>
        /// List page to reload after a successful save. It may be null, in which case the reload is
        /// skipped and only navigation happens.
        /// </summary>
        SowTimesheetListPageViewModel sOWTimesheetListPageVM;
        /// <summary>
        /// Next free row of AddLineItemDetailGrid. LoadAddLineItemUI sets it to 0 before it places
        /// the header, and every code path that places a header or a panel increments it
        /// afterwards.
        /// </summary>
        int rowCount;
        /// <summary>
        /// Number of line-item panels. A new panel's day entries take it as their PanelId before it
        /// is incremented, so after each add, numberOfSowPanel - 1 indexes the newest panel.
        /// </summary>
        int numberOfSowPanel;
        private int _timesheetID;
        private string _resourceName;
        private string _engagementName;
        private string _periodEndingDate;
        private bool _isResourceEnabled = true;
        private bool _isEngagementEnabled = true;
        private bool _isAddTimesheet;
        private bool _isEditTimesheet;
        private bool _isEditTimesheetFromList;
        private ObservableCollection<SelectListItem> _resourceList;
        private SelectListItem _selectedResource;
        private ObservableCollection<SelectListItem> _engagementList;
        private SelectListItem _selectedEngagement;
        private ObservableCollection<SelectListItem> _periodEndDateList;
        private SelectListItem _selectedPeriodEndDate;
        /// <summary>
        /// Selection list shown on the shared selection page. LoadCommonList replaces it with a new
        /// ListView each time the page opens.
        /// </summary>
        private ListView _commonListView;
        /// <summary>
        /// Per-day groups for the pay-code grid. Each group holds one display entry per pay code,
        /// and its first entry carries the day total.
        /// </summary>
        private List<SowTimesheetEntryGroup> _sowTimesheetEntryGroup;
        /// <summary>
        /// Line-item panels in track-code mode. Each panel holds one entry per day followed by one
        /// trailing "Total" entry.
        /// </summary>
        private ObservableCollection<SOWAddLineItemEntryGroup> _sOWAddLineItemEntryGroupList;
        /// <summary>
        /// Footer entries for track-code mode: one entry per day of DayList plus a trailing "Total"
        /// entry. CalculateSowAddLineTotalHour sums the panels into their Units.
        /// </summary>
        private ObservableCollection<SowTimesheetEntryDetailDisplay> _sOWAddLineItemTotalHourList;        
        /// <summary>
        /// Container the page shows for the entry area. The code replaces it, or its content, to
        /// switch between an empty area, the pay-code grid and the line-item layout.
        /// </summary>
        private ContentView _timesheetEntryGrid;
        private Grid _sowAddLineItemMainGrid;
        private Grid _addLineItemDetailGrid;
        private ObservableCollection<EngagementPayCode> _engagementPayCodeList;
        /// <summary>
        /// Grand total of all pay codes in the per-day grid mode, shown by the footer label that
        /// LoadEntry binds to it by name.
        /// </summary>
        private decimal _totalHoursDispaly;
        /// <summary>
        /// Default unit label text. It starts as "Hourly".
        /// </summary>
        private string _unitDispaly = "Hourly";
        private bool _isFromEngagementTimesheetList;
        private Grid _footerButtonsContent;
        private bool _isSaveEnabled;
        private bool _isVisibleInfoMessage;
        private string _infoMessage;
        private bool _isAddLineItemUIVisible;
        /// <summary>
        /// Starts true so the per-day grid is visible until an entry response chooses the layout.
        /// </summary>
        private bool _isTimesheetGridVisible = true;
        /// <summary>
        /// Panel whose pay code picker is open. SelectedPayCodes writes the chosen pay code into
        /// it.
        /// </summary>
        private SOWAddLineItemEntryGroup _detailPayCodeSelected;
        private EngagementPayCode _selectedPayCodes;
        /// <summary>
        /// Panel whose track code picker is open. SelectedTrackCodes writes the chosen track code
        /// into it.
        /// </summary>
        private SOWAddLineItemEntryGroup _detailTrackCodeSelected;
        private EngagementTrackCode _selectedTrackCodes;
        private List<EngagementPayCode> _payCodesList;
        private List<EngagementTrackCode> _trackCodesList;
        private ContentView _confirmPopUpContentView;
        #endregion
        #region Constructos

        /// <summary>
        /// All three arguments are optional. A non-null details response selects edit mode, and the
        /// list page view model, when given, is reloaded after a successful save.
        /// </summary>
        public CreateSowTimesheetPageViewModel(int engagementId = 0, SOWTimesheetDetailsResponse sowTimesheetDetailsResponse = null, SowTimesheetListPageViewModel sowTimesheetListPageVM = null)
        {
            try
            {
                // An engagementId of zero means no engagement was fixed by the caller. Several
                // clear and save branches check for this value.
                engementID = engagementId;
                if (sowTimesheetListPageVM != null)
                {
                    this.sOWTimesheetListPageVM = sowTimesheetListPageVM;
                }
                if (sowTimesheetDetailsResponse != null)
                {
                    // IsEditTimesheet must be set before PrepareAddEditTimesheetData runs, because
                    // that method uses it to seed units and totals from the saved rows and to skip
                    // creating the default empty panel.
                    IsEditTimesheet = true;
                    // Both the response and its header model are kept in fields.
                    // PrepareAddEditTimesheetData and AddNewLineItemInlist read the fields, not
                    // the arguments passed to them.
                    sOWTimesheetDetailsResponse = sowTimesheetDetailsResponse;
                    sOWTimesheetDetailModel = sowTimesheetDetailsResponse.SOWTimesheetDetailModel;
                    // The header is two localized resource values joined with a single space.
                    DetailPageHeader = CultureUtility.GetResxNameByValue("Edit") + " " + CultureUtility.GetResxNameByValue("Timesheet");
                    TimesheetID = sOWTimesheetDetailModel.TimesheetID;
                    ResourceName = sOWTimesheetDetailModel.ResourceName;
                    EngagementName = sOWTimesheetDetailModel.EngagementName;
                    // The ending date is shown with the "dd-MMM-yyyy" pattern, formatted through
                    // CultureUtility.
                    PeriodEndingDate = CultureUtility.GetCultureDateWithformat(sOWTimesheetDetailModel.TimesheetEndingDate, "dd-MMM-yyyy");                    
                    // In edit mode the layout choice comes from the saved model, not from a new
                    // entry request.
                    IsAddLineItemUIVisible = sowTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTrackCodeRequired;
                    // In track-code mode this call builds the footer day list and fills
                    // PayCodesList and TrackCodesListUI, but it adds no panel in edit mode. In
                    // grid mode it builds the whole per-day grid through LoadEntry.
                    PrepareAddEditTimesheetData(sOWTimesheetDetailModel);
                    // The panel list and counter are reset here so that the panels rebuilt from
                    // saved rows get PanelId values starting at 0.
                    SOWAddLineItemEntryGroupList = new ObservableCollection<SOWAddLineItemEntryGroup>();
                    numberOfSowPanel = 0;
                    // In track-code mode saved rows are grouped by the pair of track code and pay
                    // code, and each distinct pair becomes one line-item panel; otherwise the
                    // per-day grid built above stays.
                    var groupByDashboardTypeData =
                        from detailList in sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel ?? new List<SOWTimesheetDetailsResponseDetailModel>()
                        group detailList by new { detailList.TrackCodeID,detailList.EngagementPaycodeID } into groupList
                        select groupList;
                    // When the saved timesheet has no detail rows, the grouping is empty, no panel
                    // is created, and the UI-building block below is skipped, so the entry area
                    // stays empty.
                    if (IsAddLineItemUIVisible && groupByDashboardTypeData != null)
                    {
                        foreach (var item in groupByDashboardTypeData.ToList())
                        {
                            // AddNewLineItemInlist increments numberOfSowPanel after appending, so
                            // numberOfSowPanel - 1 is the index of the panel just added.
                            AddNewLineItemInlist();
                            var sowAddline = SOWAddLineItemEntryGroupList[numberOfSowPanel - 1];
                            // Every row of one group shares the same track code and pay code, so
                            // the two lookups below give the same result for each row. Only the
                            // matched day entry differs.
                            foreach (var subitem in item)
                            {
                                // PayCodesList and TrackCodesListUI are filled by
                                // PrepareAddEditTimesheetData above in track-code mode.
                                sowAddline.PayCodes = PayCodesList.FirstOrDefault(x => x.EngagementPaycodeID == subitem.EngagementPaycodeID);
                                if (sowAddline.PayCodes != null)
                                {
                                    sowAddline.PayCodeCodeName = sowAddline.PayCodes.EngagementPayCodeTypeName;
                                }
                                // When the saved track code is not found, TrackCodeName stays
                                // empty and validation later reports the track code as required.
                                sowAddline.TrackCodes = TrackCodesListUI.FirstOrDefault(x => x.TrackCodeID== subitem.TrackCodeID);
                                if (sowAddline.TrackCodes != null)
                                {
                                    sowAddline.TrackCodeName = sowAddline.TrackCodes.TrackCodeName;
                                    sowAddline.TrackCodeID = sowAddline.TrackCodes.TrackCodeID;
                                }
                                // Each saved row is copied onto the panel's day entry with the
                                // same date. Rows whose date is not in DayList are dropped.
                                var entrybill = sowAddline.SOWTimesheetDetailsResponseDetailModel.FirstOrDefault(x => x.TimesheetDate == subitem.TimesheetDate);
                                if (entrybill != null)
                                {
                                    entrybill.Units = subitem.Units;
                                    entrybill.BillableUnits = subitem.BillableUnits;
                                    entrybill.EngagementPaycodeID = subitem.EngagementPaycodeID;
                                    entrybill.EngagementPayCodeTypeID = subitem.PaycodeRateTypeID;
                                    entrybill.TrackCodeID = subitem.TrackCodeID;
                                    entrybill.TrackCodeName = subitem.TrackCodeName;
                                    entrybill.TotalHours = subitem.TotalHours;
                                    entrybill.TimesheetID = subitem.TimesheetID;
                                    entrybill.TimesheetDetailID = subitem.TimesheetDetailID;
                                    // PanelId is the index of the panel just added, the same as
                                    // for the blank rows.
                                    entrybill.PanelId = numberOfSowPanel - 1;
                                }
                            }
                        }
                        // This block runs only when at least one group produced a panel.
                        if (SOWAddLineItemEntryGroupList != null && SOWAddLineItemEntryGroupList.Any())
                        {
                            // paneId counts in step with the foreach, so
                            // SOWAddLineItemEntryGroupList[paneId] is the same panel as item.
                            int paneId = 0;
                            // LoadAddLineItemUI resets rowCount to 0 and then uses row 0 for the
                            // header, so panels start at row 1.
                            LoadAddLineItemUI();
                            foreach (var item in SOWAddLineItemEntryGroupList)
                            {
                                // IsBusy is set and cleared once per panel while its UI is built.
                                IsBusy = true;
                                // Each panel gets its own auto-height row, and it is placed at
                                // rowCount, which starts at 1 after the header.
                                AddLineItemDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                var frame = LoadAddLineItemPanel(SOWAddLineItemEntryGroupList[paneId]);
                                Grid.SetRow(frame, rowCount);
                                AddLineItemDetailGrid.Children.Add(frame);
                                if (item.SOWTimesheetDetailsResponseDetailModel.Any())
                                {
                                    foreach (var entry in item.SOWTimesheetDetailsResponseDetailModel)
                                    {
                                        // Recalculation runs per entry after the panel is
                                        // attached, so each panel's "Total" entry is filled from
                                        // the loaded units.
                                        EntryCalculateTotalHours(entry);
                                    }
                                }
                                rowCount++;
                                IsBusy = false;
                                paneId++;
                            }
                            // The footer day totals and the per-pay-code totals are computed once,
                            // after all panels exist.
                            CalculateSowAddLineTotalHour();
                        }
                    }
                }
                else
                {
                    // Add mode leaves sOWTimesheetDetailModel null until the entry response
                    // arrives, so no panel or grid can be built before a period is chosen.
                    IsAddTimesheet = true;
                    DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_ADDTIMESHEET");
                    // LoadData either fixes the resource to the signed-in user or requests the
                    // resource list, and the rest of the chain follows from the service callbacks.
                    LoadData();
                }
                // Footer buttons are built in both modes, including after a failure that was
                // caught and logged.
                LoadFooterButton();
            }
            catch (Exception ex)
            {
                // An exception at any step is logged and the view model keeps whatever state was
                // reached. The footer buttons are not built in that case.
                LoggerService.LogException(ex);
            }
        }
        #endregion
        #region Property Declaration

        /// <summary>
        /// Id of the timesheet being edited, shown on the edit page. It stays 0 in add mode.
        /// </summary>
        public int TimesheetID
        {
            get { return _timesheetID; }
            set
            {
                SetProperty(ref _timesheetID, value);
            }
        }

        public string ResourceName
        {
            get { return _resourceName; }
            set
            {
                SetProperty(ref _resourceName, value);
            }
        }

        public string EngagementName
        {
            get { return _engagementName; }
            set
            {
                SetProperty(ref _engagementName, value);
            }
        }

        /// <summary>
        /// Ending date already formatted as text for display. Only edit mode sets it.
        /// </summary>
        public string PeriodEndingDate
        {
            get { return _periodEndingDate; }
            set { SetProperty(ref _periodEndingDate, value); }
        }

        /// <summary>
        /// False when the resource is fixed to the signed-in user, which locks the resource picker.
        /// </summary>
        public bool IsResourceEnabled
        {
            get { return _isResourceEnabled; }
            set
            { SetProperty(ref _isResourceEnabled, value); }
        }
        public bool IsEngagementEnabled
        {
            get { return _isEngagementEnabled; }
            set
            { SetProperty(ref _isEngagementEnabled, value); }
        }

        public bool IsAddTimesheet
        {
            get { return _isAddTimesheet; }
            set
            { SetProperty(ref _isAddTimesheet, value); }
        }

        public bool IsEditTimesheet
        {
            get { return _isEditTimesheet; }
            set
            { SetProperty(ref _isEditTimesheet, value); }
        }

        /// <summary>
        /// No code here sets this flag, so it stays false unless set from outside. Both save
        /// methods read it to choose which pages to refresh after saving.
        /// </summary>
        public bool IsEditTimesheetFromList
        {
            get { return _isEditTimesheetFromList; }
            set
            { SetProperty(ref _isEditTimesheetFromList, value); }
        }

        public ObservableCollection<SelectListItem> ResourceList
        {
            // The list is created on first read and the setter ignores null, so bindings never see
            // a null collection. The same pattern is used by the other list properties below.
            get { return _resourceList ?? (_resourceList = new ObservableCollection<SelectListItem>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _resourceList, value);
                }
            }
        }
        public SelectListItem SelectedResource
        {
            get { return _selectedResource; }
            set
            {
                try
                {
                    SetProperty(ref _selectedResource, value);
                    // Changing the resource always discards the period and the entry grid. The
                    // engagement is discarded only when none was fixed (engementID == 0) and the
                    // resource was cleared.
                    if (engementID == 0 && value == null)
                    {
                        SelectedEngagement = null;
                        SelectedPeriodEndDate = null;
                        TimesheetEntryGrid = new ContentView();
                        IsSaveEnabled = false;
                    }
                    else
                    {
                        SelectedPeriodEndDate = null;
                        TimesheetEntryGrid = new ContentView();
                        IsSaveEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        public ObservableCollection<SelectListItem> EngagementList
        {
            get { return _engagementList ?? (_engagementList = new ObservableCollection<SelectListItem>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _engagementList, value);
                }
            }
        }
        /// <summary>
        /// Only stores the value. Unlike SelectedResource and SelectedPeriodEndDate, it starts no
        /// request and clears nothing.
        /// </summary>
        public SelectListItem SelectedEngagement
        {
            get { return _selectedEngagement; }
            set
            {
                SetProperty(ref _selectedEngagement, value);
            }
        }

        public ObservableCollection<SelectListItem> PeriodEndDateList
        {
            get { return _periodEndDateList ?? (_periodEndDateList = new ObservableCollection<SelectListItem>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _periodEndDateList, value);
                }
            }
        }
        public SelectListItem SelectedPeriodEndDate
        {
            get { return _selectedPeriodEndDate; }
            set
            {
                SetProperty(ref _selectedPeriodEndDate, value);
                // Choosing a period immediately requests the timesheet entry data. Clearing it to
                // null does not.
                if (value != null)
                {
                    // GetTimesheetEntryDate converts SelectedResource and SelectedEngagement
                    // values, so both must be set before a period is chosen.
                    GetTimesheetEntryDate();
                }
            }
        }
        public ListView CommonListView
        {
            // Created on first read so that the selection page always has a list to bind to.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set
            {
                SetProperty(ref _commonListView, value);
            }
        }

        /// <summary>
        /// The entry views bind to the display objects inside these groups, so replacing the list
        /// does not rebind the views already on screen. They are rebuilt together in
        /// PrepareAddEditTimesheetData.
        /// </summary>
        public List<SowTimesheetEntryGroup> SowTimesheetEntryGroupList
        {
            get { return _sowTimesheetEntryGroup ?? (_sowTimesheetEntryGroup = new List<SowTimesheetEntryGroup>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _sowTimesheetEntryGroup, value);
                }
            }
        }

        public ObservableCollection<SOWAddLineItemEntryGroup> SOWAddLineItemEntryGroupList
        {
            get { return _sOWAddLineItemEntryGroupList ?? (_sOWAddLineItemEntryGroupList = new ObservableCollection<SOWAddLineItemEntryGroup>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _sOWAddLineItemEntryGroupList, value);
                }
            }
        }

        public ObservableCollection<SowTimesheetEntryDetailDisplay> SOWAddLineItemTotalHourList
        {
            get { return _sOWAddLineItemTotalHourList ?? (_sOWAddLineItemTotalHourList = new ObservableCollection<SowTimesheetEntryDetailDisplay>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _sOWAddLineItemTotalHourList, value);
                }
            }
        }
        public ContentView TimesheetEntryGrid
        {
            // Lazily created. Callers clear the entry area by assigning a new empty ContentView.
            get { return _timesheetEntryGrid ?? (_timesheetEntryGrid = new ContentView()); }
            set
            {
                SetProperty(ref _timesheetEntryGrid, value);
            }
        }
        public Grid SowAddLineItemMainGrid
        {
            // Outer grid of the line-item layout: row 0 holds the panels and row 1 the footer
            // totals. LoadAddLineItemUI replaces it on every rebuild.
            get { return _sowAddLineItemMainGrid ?? (_sowAddLineItemMainGrid = new Grid()); }
            set
            {
                SetProperty(ref _sowAddLineItemMainGrid, value);
            }
        }
        public Grid AddLineItemDetailGrid
        {
            // Grid holding the line-item header and the panels, one auto-height row each. Commands
            // add rows and children to it directly.
            get { return _addLineItemDetailGrid ?? (_addLineItemDetailGrid = new Grid()); }
            set
            {
                SetProperty(ref _addLineItemDetailGrid, value);
            }
        }

        /// <summary>
        /// Pay codes of the current timesheet. Their TotalHours values are recalculated on every
        /// unit edit and shown by the footer labels in both layouts.
        /// </summary>
        public ObservableCollection<EngagementPayCode> EngagementPayCodeList
        {
            get { return _engagementPayCodeList ?? (_engagementPayCodeList = new ObservableCollection<EngagementPayCode>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _engagementPayCodeList, value);
                }
            }
        }
        /// <summary>
        /// Set in edit mode from the seeded pay-code totals in LoadEntry, and recalculated from
        /// zero in grid mode whenever a unit entry is recalculated.
        /// </summary>
        public decimal TotalHoursDispaly
        {
            get { return _totalHoursDispaly; }
            set
            {
                SetProperty(ref _totalHoursDispaly, value);
            }
        }

        public bool IsFromEngagementTimesheetList
        {
            get { return _isFromEngagementTimesheetList; }
            set
            {
                SetProperty(ref _isFromEngagementTimesheetList, value);
            }
        }

        public Grid FooterButtonsContent
        {
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty(ref _footerButtonsContent, value); }
        }

        /// <summary>
        /// Bound by name to the Save button's IsEnabled. It is true only once at least one day
        /// group exists, and it is cleared whenever a picker change discards the grid.
        /// </summary>
        public bool IsSaveEnabled
        {
            get { return _isSaveEnabled; }
            set
            {
                SetProperty(ref _isSaveEnabled, value);
            }
        }

        public bool IsVisibleInfoMessage
        {
            get { return _isVisibleInfoMessage; }
            set
            {
                SetProperty(ref _isVisibleInfoMessage, value);
            }
        }

        public string InfoMessage
        {
            get { return _infoMessage; }
            set
            {
                SetProperty(ref _infoMessage, value);
                // The info banner's visibility follows the message: null or empty hides it.
                IsVisibleInfoMessage = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// True when the current timesheet requires track codes. It switches entry building,
        /// recalculation, validation and saving to the line-item panels.
        /// </summary>
        public bool IsAddLineItemUIVisible
        {
            get { return _isAddLineItemUIVisible; }
            set
            {
                SetProperty(ref _isAddLineItemUIVisible, value);
            }
        }
        public bool IsTimesheetGridVisible
        {
            get { return _isTimesheetGridVisible; }
            set
            {
                SetProperty(ref _isTimesheetGridVisible, value);
            }
        }

        public SOWAddLineItemEntryGroup DetailPayCodeSelected
        {
            get { return _detailPayCodeSelected; }
            set
            {
                SetProperty(ref _detailPayCodeSelected, value);
            }
        }
        public EngagementPayCode SelectedPayCodes
        {
            get { return _selectedPayCodes; }
            set
            {
                SetProperty(ref _selectedPayCodes, value);
                // The choice is written through to the panel whose pay code picker was opened.
                // DetailPayCodeSelected must be set first, which PayCodeSelectionCommand does
                // before opening the list.
                if (value != null)
                {
                    // The panel's display name and its pay code object are both set: the name is
                    // bound to the panel's dropdown text and checked by validation, and the object
                    // supplies the ids sent on save.
                    DetailPayCodeSelected.PayCodeCodeName = value.EngagementPayCodeTypeName;
                    DetailPayCodeSelected.PayCodes = value;
                }
            }
        }

        public SOWAddLineItemEntryGroup DetailTrackCodeSelected
        {
            get { return _detailTrackCodeSelected; }
            set
            {
                SetProperty(ref _detailTrackCodeSelected, value);
            }
        }
        public EngagementTrackCode SelectedTrackCodes
        {
            get { return _selectedTrackCodes; }
            set
            {
                SetProperty(ref _selectedTrackCodes, value);
                // The choice is written through to the panel whose track code picker was opened,
                // so DetailTrackCodeSelected must be set before the list opens.
                if (value != null)
                {
                    // TrackCodeID, TrackCodeName and the track code object are all copied.
                    // TrackCodeName drives the dropdown text, the validation check and the popup
                    // text.
                    DetailTrackCodeSelected.TrackCodeID = value.TrackCodeID;
                    DetailTrackCodeSelected.TrackCodeName = value.TrackCodeName;
                    DetailTrackCodeSelected.TrackCodes = value;
                }
            }
        }
        /// <summary>
        /// Source list of the pay code picker and of the pay code lookup when saved panels are
        /// rebuilt in edit mode.
        /// </summary>
        public List<EngagementPayCode> PayCodesList
        {
            get { return _payCodesList ?? (_payCodesList = new List<EngagementPayCode>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _payCodesList, value);
                }
            }
        }

        /// <summary>
        /// Source list of the track code picker and of the track code lookup when saved panels are
        /// rebuilt in edit mode.
        /// </summary>
        public List<EngagementTrackCode> TrackCodesListUI
        {
            get { return _trackCodesList ?? (_trackCodesList = new List<EngagementTrackCode>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _trackCodesList, value);
                }
            }
        }
        public string UnitDispaly
        {
            get { return _unitDispaly; }
            set
            {
                SetProperty(ref _unitDispaly, value);
            }
        }

        /// <summary>
        /// Content of the track code popup. It has no lazy default, so it stays null until a track
        /// icon is tapped.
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
        #endregion

        #region Commands   
        ICommand _selectedItemCommand;
        ICommand _resourceCommand;
        ICommand _engagementCommand;
        ICommand _periodEndingCommand;
        ICommand _clearEntryCommand;
        ICommand _clearCommand;
        ICommand _saveCommand;
        ICommand _payCodeSelectionCommand;
        ICommand _trackCodeSelectionCommand;
        ICommand _addNewLineItemCommand;
        ICommand _removePanelCommand;
        ICommand _trackIconTappedCommand;
        /// <summary>
        /// Bound through an EventToCommandBehavior to each selection list's ItemTapped event.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                // Tapping any row of the shared selection list only navigates back. The choice
                // itself reaches the view model through the SelectedItem binding set in
                // LoadCommonList.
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
                }));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }
        public ICommand ResourceCommand
        {
            get
            {
                // This command has no CanExecute; GetResourceList itself returns early while a
                // request is running.
                return _resourceCommand ?? (_resourceCommand = new Command((obj) =>
                {
                    try
                    {
                        // openView is true, so several resources open the selection page, while
                        // one resource is selected automatically and the engagement request
                        // follows.
                        GetResourceList(true);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _resourceCommand = value;
            }
        }
        public ICommand EngagementCommand
        {
            get
            {
                return _engagementCommand ?? (_engagementCommand = new Command((obj) =>
                {
                    try
                    {
                        // Without a selected resource the tap does nothing, because the engagement
                        // request needs the resource id.
                        if (SelectedResource != null)
                        {
                            GetEngagemntList(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _engagementCommand = value;
            }
        }
        public ICommand PeriodEndingCommand
        {
            get
            {
                return _periodEndingCommand ?? (_periodEndingCommand = new Command((obj) =>
                {
                    try
                    {
                        // The period request needs both ids, so it is skipped until a resource and
                        // an engagement are selected.
                        if (SelectedResource != null && SelectedEngagement != null)
                        {
                            GetPeriodEndingListRequest(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _periodEndingCommand = value;
            }
        }

        public ICommand ClearEntryCommand
        {
            get
            {
                // The command parameter is the display entry set as CommandParameter when the
                // entry was built in LoadEntry or EntryUnitUI.
                return _clearEntryCommand ?? (_clearEntryCommand = new Command<SowTimesheetEntryDetailDisplay>((obj) =>
                {
                    try
                    {
                        // Clearing sets units to zero and recalculates, including the panel's
                        // "Total" entry in line-item mode.
                        obj.Units = decimal.Zero;
                        EntryCalculateTotalHours(obj);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _clearEntryCommand = value;
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                // Dropdown clear buttons pass a field name such as "resource", "engagement" or
                // "periodending" to HandleClearCommand.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new Command((obj) =>
                {
                    try
                    {
                        // The validators fill errormsg only on failure, and it is shown in the
                        // alert dialog.
                        string errormsg = string.Empty;
                        // Track-code mode validates and saves the line-item panels. Otherwise the
                        // per-day grid is saved, but only when it has groups; with no groups, Save
                        // does nothing.
                        if (IsAddLineItemUIVisible)
                        {
                            if (ValidateAddSowSaveTimesheet(ref errormsg))
                            {
                                SaveAddLineItemTimeSheetMethod();
                            }
                            else
                            {
                                // The alert lists one line for each missing kind of code.
                                DialogService.InfoDailog(errormsg, "Alert");
                            }
                        }
                        else if (SowTimesheetEntryGroupList != null && SowTimesheetEntryGroupList.Any())
                        {
                            if (ValidateSaveTimesheet(ref errormsg))
                            {
                                SaveTimeSheetMethod();
                            }
                            else
                            {
                                // The alert repeats the over-24-hours message once for each day
                                // that exceeds it.
                                DialogService.InfoDailog(errormsg, "Alert");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // IsBusy is reset here because an exception before the service call would
                        // otherwise leave it set and block later calls.
                        IsBusy = false;
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _saveCommand = value;
            }
        }
        public ICommand PayCodeSelectionCommand
        {
            get
            {
                // The parameter is the panel whose pay code dropdown was tapped.
                return _payCodeSelectionCommand ?? (_payCodeSelectionCommand = new Command<SOWAddLineItemEntryGroup>((obj) =>
                {
                    try
                    {
                        DetailPayCodeSelected = obj;
                        // Option 2 binds the list to PayCodesList and its selection to
                        // SelectedPayCodes.
                        LoadCommonList(2);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _payCodeSelectionCommand = value;
            }
        }
        public ICommand TrackCodeSelectionCommand
        {
            get
            {
                return _trackCodeSelectionCommand ?? (_trackCodeSelectionCommand = new Command<SOWAddLineItemEntryGroup>((obj) =>
                {
                    try
                    {
                        DetailTrackCodeSelected = obj;
                        // Option 3 binds the list to TrackCodesListUI and its selection to
                        // SelectedTrackCodes.
                        LoadCommonList(3);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _trackCodeSelectionCommand = value;
            }
        }
        public ICommand AddNewLineItemCommand
        {
            get
            {
                return _addNewLineItemCommand ?? (_addNewLineItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // IsBusy is held during the build so that the other commands' !IsBusy
                        // checks block taps while the grid changes.
                        IsBusy = true;
                        // The list entry is added before its UI so numberOfSowPanel - 1 refers to
                        // the new panel.
                        AddNewLineItemInlist();
                        AddLineItemDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        var frame = LoadAddLineItemPanel(SOWAddLineItemEntryGroupList[numberOfSowPanel - 1]);
                        // The new panel goes below the existing ones, because rowCount already
                        // points one past the last panel placed.
                        Grid.SetRow(frame, rowCount);
                        AddLineItemDetailGrid.Children.Add(frame);
                        // No totals are recalculated here, because a new panel's entries all start
                        // at zero and leave the footer sums unchanged.
                        rowCount++;
                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _addNewLineItemCommand = value;
            }
        }
        public ICommand RemovePanelCommand
        {
            get
            {
                return _removePanelCommand ?? (_removePanelCommand = new Command<SOWAddLineItemEntryGroup>((obj) =>
                {
                    try
                    {
                        // The last remaining panel cannot be removed, so at least one line item
                        // always exists.
                        if (obj != null && SOWAddLineItemEntryGroupList != null && SOWAddLineItemEntryGroupList.Count > 1)
                        {
                            // The panel is removed by reference. Its day entries go with it, and
                            // their hours drop out of the totals recalculated below.
                            SOWAddLineItemEntryGroupList.Remove(obj);
                            // The counter is kept equal to the list count, so the next added panel
                            // indexes correctly as numberOfSowPanel - 1.
                            numberOfSowPanel--;
                            if (SOWAddLineItemEntryGroupList != null && SOWAddLineItemEntryGroupList.Any())
                            {
                                // The whole line-item UI is rebuilt, which resets rowCount and
                                // replaces the grid.
                                LoadAddLineItemUI();
                                foreach (var item in SOWAddLineItemEntryGroupList)
                                {
                                    IsBusy = true;
                                    AddLineItemDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                    var frame = LoadAddLineItemPanel(item);
                                    Grid.SetRow(frame, rowCount);
                                    AddLineItemDetailGrid.Children.Add(frame);
                                    rowCount++;
                                    IsBusy = false;
                                }
                                // Recalculation runs once after the rebuild so that the footer no
                                // longer counts the removed panel.
                                CalculateSowAddLineTotalHour();
                            }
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
                _removePanelCommand = value;
            }
        }
        public ICommand TrackIconTappedCommand
        {
            get
            {
                return _trackIconTappedCommand ?? (_trackIconTappedCommand = new Command<SOWAddLineItemEntryGroup>((obj) =>
                {
                    try
                    {
                        // A panel with no track code chosen shows no popup.
                        if (obj != null && !string.IsNullOrWhiteSpace(obj.TrackCodeName))
                        {
                            // The confirmation popup only shows the track code name. Both of its
                            // buttons only hide it.
                            IsPNHandlingConfirmPopUpVisible = true;
                            ConfirmPopUpContentView = new ContentView();
                            ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Track_Code"), obj.TrackCodeName, string.Empty, string.Empty, false, App.IsUSerLoggedIn)
                            {
                                CancelButtonCommand = new Command(() =>
                                {
                                    IsPNHandlingConfirmPopUpVisible = false;
                                }),
                                CloseButtonCommand = new Command(() =>
                                {
                                    IsPNHandlingConfirmPopUpVisible = false;
                                })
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
                _trackIconTappedCommand = value;
            }
        }
        #endregion

        #region Private Methods
        private void LoadData()
        {
            // The engagement picker is locked when the caller supplied an engagement.
            IsEngagementEnabled = engementID == 0 ? true : false;
            // Employees can only enter their own time, so the resource is fixed to the signed-in
            // user and the list request is skipped.
            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Resource)
            {
                // Assigning SelectedResource runs its setter, which clears the period and the
                // entry grid before the engagement request is made.
                SelectedResource = new SelectListItem
                {
                    IsSelected = true,
                    Value = App.UserSession.CurrentUserInfo.ResourceID.ToString(),
                    Text = App.UserSession.CurrentUserInfo.FullName
                };
                IsResourceEnabled = false;
                // openView is false, so a single engagement is selected automatically and the
                // chain continues. With several engagements the chain stops until the user opens
                // the engagement picker.
                GetEngagemntList(false);
            }
            else
            {
                IsResourceEnabled = true;
                // Called without openView, so only a single-resource result continues the chain.
                // Otherwise the user opens the resource picker.
                GetResourceList();
            }
        }

        /// <summary>
        /// The three list requests and the entry request share one pattern: return when busy, set
        /// IsBusy, call the host service by request name, and handle the response in a callback
        /// whose finally clears IsBusy.
        /// </summary>
        private void GetResourceList(bool openView = false)
        {
            // Each request returns early when IsBusy is set, so a tap during another request is
            // ignored rather than queued.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var sOWTimesheetResourceListRequest = new SOWTimesheetResourceListRequest
            {
                EngagementID = engementID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SOWTimesheetResourceListRequest, SOWTimesheetResourceListResponse>(sOWTimesheetResourceListRequest,
                "SOWTimesheetResourceListRequest", new Action<SOWTimesheetResourceListResponse>((response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // A new collection replaces the list, so the picker shows only the
                            // latest result.
                            ResourceList = response.ResourceList.ToObservableCollection();
                            // A single result is selected automatically and the next list is
                            // chained. IsBusy is cleared first because the chained request returns
                            // early while it is set.
                            if (ResourceList.Any() && ResourceList.Count == 1)
                            {
                                // Setting SelectedResource runs its setter, which clears the
                                // period and the grid before the next request.
                                SelectedResource = ResourceList.FirstOrDefault();
                                IsBusy = false;
                                GetEngagemntList();
                            }
                            else if (openView)
                            {
                                // Option 10 binds the list to ResourceList and SelectedResource.
                                // With zero resources nothing opens and no message is shown.
                                LoadCommonList(10);
                            }
                        }
                        else
                        {
                            // A failed result is passed to DialogService.ShowMessage, and the
                            // lists keep their previous contents.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Runs after success, failure or an exception in the callback, so IsBusy
                        // never stays set after this callback.
                        IsBusy = false;
                    }
                }));
        }
        private void GetEngagemntList(bool openView = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var sOWTimesheetEngagementListRequest = new SOWTimesheetEngagementListRequest
            {
                ResourceID = Convert.ToInt32(SelectedResource.Value),
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SOWTimesheetEngagementListRequest, SOWTimesheetEngagementListResponse>(sOWTimesheetEngagementListRequest,
                "SOWTimesheetEngagementListRequest", new Action<SOWTimesheetEngagementListResponse>((response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            EngagementList = response.EngagementList.ToObservableCollection();
                            if (EngagementList.Any() && EngagementList.Count == 1)
                            {
                                SelectedEngagement = EngagementList.FirstOrDefault();
                                IsBusy = false;
                                GetPeriodEndingListRequest();
                            }
                            else if (openView)
                            {
                                // Option 9 binds the list to EngagementList and
                                // SelectedEngagement.
                                LoadCommonList(9);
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
                }));
        }
        private void GetPeriodEndingListRequest(bool openView = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var sOWTimesheetPeriodEndingListRequest = new SOWTimesheetPeriodEndingListRequest
            {
                ResourceID = Convert.ToInt32(SelectedResource.Value),
                EngagementID = Convert.ToInt32(SelectedEngagement.Value),
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SOWTimesheetPeriodEndingListRequest, SOWTimesheetPeriodEndingListResponse>(sOWTimesheetPeriodEndingListRequest,
                "SOWTimesheetPeriodEndingListRequest", new Action<SOWTimesheetPeriodEndingListResponse>((response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            PeriodEndDateList = response.PeriodEndingList.ToObservableCollection();
                            if (PeriodEndDateList.Any() && PeriodEndDateList.Count == 1)
                            {
                                // IsBusy is cleared before the selection because setting
                                // SelectedPeriodEndDate starts GetTimesheetEntryDate, which
                                // returns early while busy.
                                IsBusy = false;
                                SelectedPeriodEndDate = PeriodEndDateList.FirstOrDefault();
                            }
                            else if ((PeriodEndDateList != null && PeriodEndDateList.Any()))
                            {
                                if (openView)
                                {
                                    // Service callbacks may run off the UI thread, and the
                                    // selection page is built and navigated to on the main thread.
                                    if (MainThread.IsMainThread)
                                    {
                                        LoadCommonList(1);
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            LoadCommonList(1);
                                        });
                                    }
                                }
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
                }));
        }
        private void GetTimesheetEntryDate()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var sOWTimesheetEntryRequest = new SOWTimesheetEntryRequest
            {
                ResourceID = Convert.ToInt32(SelectedResource.Value),
                EngagementID = Convert.ToInt32(SelectedEngagement.Value),
                TimesheetEndingDate = Convert.ToDateTime(SelectedPeriodEndDate.Value),
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SOWTimesheetEntryRequest, SOWTimesheetEntryResponse>(sOWTimesheetEntryRequest,
                "SOWTimesheetEntryRequest", new Action<SOWTimesheetEntryResponse>((response) =>
                {
                    try
                    {

                        if (response.ResultSuccess)
                        {
                            sOWTimesheetDetailModel = response.SOWTimesheetDetailModel;
                            // Assigning InfoMessage also shows or hides the info banner through
                            // its setter.
                            InfoMessage = sOWTimesheetDetailModel.InfoMessages;
                            // The layout mode is decided per timesheet: line-item panels when
                            // track codes are required, otherwise the per-day pay-code grid.
                            IsAddLineItemUIVisible = sOWTimesheetDetailModel.IsTrackCodeRequired;
                            IsTimesheetGridVisible = !IsAddLineItemUIVisible;
                            // This check comes after the model's properties have already been read
                            // above, so a null model has already thrown and been logged by then.
                            if (sOWTimesheetDetailModel != null)
                            {
                                PrepareAddEditTimesheetData(sOWTimesheetDetailModel);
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
                }));
        }

        /// <summary>
        /// Builds everything the entry area needs from the detail model: the per-day groups, the
        /// pay code list and, in track-code mode, the footer day list and pickers. It then shows
        /// either the per-day grid or the first empty panel.
        /// </summary>
        private void PrepareAddEditTimesheetData(SOWTimesheetDetailModel sOWTimesheetDetailModelData)
        {
            try
            {
                // Header day display grid
                SowTimesheetEntryGroupList = new List<SowTimesheetEntryGroup>();
                decimal payCodeTotalHours;
                decimal payCodeTotalHoursDetail;
                if (IsEditTimesheet)
                {
                    payCodeTotalHours = decimal.Zero;
                    payCodeTotalHoursDetail = decimal.Zero;
                    foreach (var payCode in sOWTimesheetDetailModelData.PayCodes)
                    {
                        // The edit path uses the saved detail rows to seed each pay code's weekly
                        // total. When a pay code has no saved rows, its total is zero.
                        var items = (sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel ?? new List<SOWTimesheetDetailsResponseDetailModel>()).Where(x => x.EngagementPaycodeID == payCode.EngagementPaycodeID);
                        // Worked example: a pay code whose saved rows hold 8 and 4 units gets
                        // TotalHours 12, and a pay code with no saved rows keeps weekHours at zero
                        // and gets TotalHours 0.
                        decimal weekHours = payCodeTotalHoursDetail;
                        if (items.Any())
                        {
                            weekHours = items.Sum(x => x.Units);
                            payCodeTotalHours += weekHours;
                        }
                        // The accumulator is reset after each pay code, so each TotalHours value
                        // holds only that pay code's own sum, not a running total.
                        payCode.TotalHours = payCodeTotalHours;
                        payCodeTotalHours = default(decimal);
                    }
                }                
                // The footer and the recalculation both iterate this list, so it must be set
                // before LoadEntry or CalculateSowAddLineTotalHour runs.
                EngagementPayCodeList = sOWTimesheetDetailModelData.PayCodes.ToObservableCollection();
                // Days come from the class field sOWTimesheetDetailModel, not from the parameter,
                // so the field must be set before this method is called. Both callers set it
                // first.
                if (sOWTimesheetDetailModel != null && sOWTimesheetDetailModel.DayList != null && sOWTimesheetDetailModel.DayList.Any())
                {
                    decimal totalHours;
                    // Timesheet detail section
                    foreach (var dayName in sOWTimesheetDetailModel.DayList)
                    {
                        // The day total restarts for each day, so saved hours never carry over
                        // from one day to the next.
                        totalHours = default(decimal);
                        SowTotalHourDispaly sowTotatHour = new SowTotalHourDispaly();
                        sowTotatHour.DateDisplay = dayName.DayName;
                        // Individual detail display
                        List<SowTimesheetEntryDetailDisplay> sowTimesheetEntryDetailDisplay = new List<SowTimesheetEntryDetailDisplay>();
                        // Each day gets one entry per pay code in the same order, which keeps the
                        // columns of every day panel aligned in LoadEntry.
                        foreach (var payCode in sOWTimesheetDetailModel.PayCodes)
                        {
                            SowTimesheetEntryDetailDisplay sowTimesheetEntryDetail = new SowTimesheetEntryDetailDisplay
                            {
                                DayName = dayName.DayName,
                                EngagementPaycodeID = payCode.EngagementPaycodeID,
                                EngagementPayCodeTypeName = payCode?.EngagementPayCodeTypeName,
                                IsDisabled= !dayName.IsDisabled,
                            };
                            if (IsEditTimesheet && sOWTimesheetDetailsResponse != null && sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel?.Any() == true)
                            {
                                // Saved rows are matched on both pay code and exact date. Only the
                                // first match is used, so duplicates for the same pay code and day
                                // do not add up here.
                                var items = sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel.FirstOrDefault(x => x.EngagementPaycodeID == payCode.EngagementPaycodeID && DateTime.Equals(x.TimesheetDate, dayName.DateValue));
                                if (items != null)
                                {
                                    sowTimesheetEntryDetail.Units = items.Units;
                                    // totalHours accumulates across the pay codes of one day, so
                                    // each entry's TotalHours is the day's running total up to
                                    // that pay code.
                                    totalHours += items.Units;
                                    sowTimesheetEntryDetail.TotalHours = totalHours;
                                }
                            }  
                            sowTimesheetEntryDetailDisplay.Add(sowTimesheetEntryDetail);
                        }
                        // group sub list header total hours
                        sowTotatHour.TotalHours = totalHours;

                        // The group is created from the day's name, its date and its entries; code
                        // elsewhere indexes it (item[0]) and enumerates it directly to reach the
                        // entries.
                        SowTimesheetEntryGroup sowTimesheetEntryGroup = new SowTimesheetEntryGroup
                        (
                         dayName.DayName,
                         dayName.DateValue,
                         sowTimesheetEntryDetailDisplay
                        );
                        SowTimesheetEntryGroupList.Add(sowTimesheetEntryGroup);
                    }
                }

                if (SowTimesheetEntryGroupList != null && SowTimesheetEntryGroupList.Any())
                {
                    // Save is enabled as soon as at least one day exists, even while every unit is
                    // still zero.
                    IsSaveEnabled = true;
                    // In track-code mode the per-day grid is still built, because its being
                    // non-empty is what enables Save. The visible UI, however, is the line-item
                    // panels.
                    if (IsAddLineItemUIVisible)
                    {
                        SOWAddLineItemEntryGroupList = new ObservableCollection<SOWAddLineItemEntryGroup>();
                        // The footer day list is rebuilt for the current DayList, so it always has
                        // one entry per day plus the trailing "Total" entry, matching each panel's
                        // layout.
                        SOWAddLineItemTotalHourList = new ObservableCollection<SowTimesheetEntryDetailDisplay>();
                        foreach (var dayName in sOWTimesheetDetailModel.DayList)
                        {
                            SowTimesheetEntryDetailDisplay sowTimehsheetDayDisplay = new SowTimesheetEntryDetailDisplay
                            {
                                DayName = dayName.DayName,
                                TimesheetDate = dayName.DateValue,
                                IsDisabled = !dayName.IsDisabled
                            };
                            SOWAddLineItemTotalHourList.Add(sowTimehsheetDayDisplay);
                        }
                        // The footer "Total" entry is given no TimesheetDate, so it keeps the
                        // default date; CalculateSowAddLineTotalHour relies on this to match it
                        // with each panel's "Total" entry.
                        SowTimesheetEntryDetailDisplay sowTimehsheetTotal = new SowTimesheetEntryDetailDisplay
                        {
                            DayName = CultureUtility.GetResxNameByValue("Total"),
                            IsDisabled = false
                        };
                        SOWAddLineItemTotalHourList.Add(sowTimehsheetTotal);
                        // The pickers' sources are assigned before any panel is built, because the
                        // constructor's edit path looks saved codes up in these lists right after
                        // this method returns.
                        TrackCodesListUI = sOWTimesheetDetailModelData.TrackCodes;
                        PayCodesList = sOWTimesheetDetailModelData.PayCodes;
                        // A new timesheet starts with exactly one empty panel. In edit mode the
                        // constructor rebuilds the panels from the saved rows after this method
                        // returns.
                        if (!IsEditTimesheet)
                        {
                            AddNewLineItemInlist();
                            LoadAddLineItemUI();
                            // This runs after LoadAddLineItemUI, which resets rowCount and adds
                            // the header in row 0, so the first panel goes to row 1.
                            var frame = LoadAddLineItemPanel(SOWAddLineItemEntryGroupList[0]);
                            Grid.SetRow(frame, rowCount);
                            AddLineItemDetailGrid.Children.Add(frame);
                            rowCount++;
                        }
                    }
                    else
                    {
                        // In grid mode the whole per-day grid and its footer are built at once and
                        // placed in TimesheetEntryGrid.
                        LoadEntry();
                    }
                }
                else
                {
                    // With no days, Save stays disabled and no entry views are built.
                    IsSaveEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            finally
            {
                // IsBusy is cleared here as well as in the service callbacks, so a caller that set
                // it before calling this method does not need to clear it.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Appends one empty panel. It reads DayList from the sOWTimesheetDetailModel field, so
        /// that field must be set first. Worked example: with seven days the panel gets eight
        /// entries, seven day entries with PanelId equal to the current count and then "Total", and
        /// the counter rises by one.
        /// </summary>
        private void AddNewLineItemInlist()
        {
            SOWAddLineItemEntryGroup sOWAddLineItemEntryGroup = new SOWAddLineItemEntryGroup();
            sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel = new List<SowTimesheetEntryDetailDisplay>();
            foreach (var dayName in sOWTimesheetDetailModel.DayList)
            {
                SowTimesheetEntryDetailDisplay sowTimehsheetDayDisplay = new SowTimesheetEntryDetailDisplay
                {
                    DayName = dayName.DayName,
                    TimesheetDate = dayName.DateValue,
                    PanelId = numberOfSowPanel,
                    IsDisabled= !dayName.IsDisabled
                };
                sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Add(sowTimehsheetDayDisplay);
            }
            // The "Total" entry gets no TimesheetDate and no PanelId, and its IsDisabled value of
            // false leaves its bound entry disabled.
            SowTimesheetEntryDetailDisplay sowTimehsheetTotal = new SowTimesheetEntryDetailDisplay
            {
                DayName = CultureUtility.GetResxNameByValue("Total"),
                IsDisabled= false
                
            };
            sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Add(sowTimehsheetTotal);
            SOWAddLineItemEntryGroupList.Add(sOWAddLineItemEntryGroup);
            numberOfSowPanel++;
        }
        /// <summary>
        /// Clears the field named by a dropdown's clear button. A null name throws on ToLower, and
        /// the exception is caught and logged, so nothing is cleared.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Field names are matched case-insensitively. Unknown names are ignored.
                switch (fieldName.ToLower())
                {
                    case "engagement":
                        // When the engagement was fixed by the caller, clearing it does nothing.
                        if (engementID == 0)
                        {
                            SelectedPeriodEndDate = null;
                            TimesheetEntryGrid = new ContentView();
                            SelectedEngagement = null;
                            IsSaveEnabled = false;
                        }
                        break;
                    case "periodending":
                        // Setting the period to null does not trigger a new entry request.
                        SelectedPeriodEndDate = null;
                        SelectedPeriodEndDate = null;
                        IsSaveEnabled = false;
                        TimesheetEntryGrid = new ContentView();
                        break;
                    case "resource":
                        // Setting the resource to null runs the resource setter, which with no
                        // fixed engagement has already cleared the engagement, the period and the
                        // grid.
                        SelectedResource = null;
                        SelectedPeriodEndDate = null;
                        TimesheetEntryGrid = new ContentView();
                        if (engementID == 0)
                        {
                            SelectedEngagement = null;
                        }
                        IsSaveEnabled = false;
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
        /// Checks each day's total in the per-day grid mode. Worked example: a day with 10 and 16
        /// hours on two pay codes has a first-entry total of 26, so validation fails with one
        /// message for that day.
        /// </summary>
        private bool ValidateSaveTimesheet(ref string errorMessage)
        {
            var valid = true;
            StringBuilder str = new StringBuilder();
            foreach (var item in SowTimesheetEntryGroupList)
            {
                // Only the first pay-code entry of each day carries the day total (see
                // EntryCalculateTotalHours). More than 24 hours on a day fails, and the message is
                // added once per offending day.
                if (item[0].TotalHours > 24)
                {
                    valid = false;
                    // AppendLine plus an extra NewLine leaves a blank line between repeated
                    // messages.
                    str.AppendLine(CultureUtility.GetResxNameByValue("VAL_SOW_TS_EXCEED_HRS") + System.Environment.NewLine);
                }
            }
            // errorMessage is left untouched when validation passes.
            if (str.Length > 0)
            {
                errorMessage = str.ToString();
            }
            return valid;
        }
        /// <summary>
        /// Sends every entry of every day, including zero entries, so a timesheet with seven days
        /// and two pay codes sends fourteen detail rows, each dated with its group's DateValue.
        /// </summary>
        private void SaveTimeSheetMethod()
        {
            // A Save tap while a list or entry request is still running is dropped.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            List<SOWTimesheetDetailsResponseDetailModel> sOWTimesheetDetailsResponseDetailModelList = new List<SOWTimesheetDetailsResponseDetailModel>();
            if (SowTimesheetEntryGroupList != null && SowTimesheetEntryGroupList.Any())
            {
                foreach (var item in SowTimesheetEntryGroupList)
                {
                    foreach (var subitem in item)
                    {
                        SOWTimesheetDetailsResponseDetailModel sOWTimesheetDetailsResponseDetail = new SOWTimesheetDetailsResponseDetailModel
                        {
                            BillableUnits = subitem.BillableUnits,
                            EngagementPaycodeID = subitem.EngagementPaycodeID,
                            Multiplier = subitem.Multiplier,
                            PaycodeRateTypeID = subitem.PaycodeRateTypeID,
                            TimesheetDate = item.DateValue,
                            TimesheetDetailID = subitem.TimesheetDetailID,
                            TimesheetID = subitem.TimesheetID,
                            Units = subitem.Units,
                        };
                        sOWTimesheetDetailsResponseDetailModelList.Add(sOWTimesheetDetailsResponseDetail);
                    }
                }
            }

            // The header ids, dates and status come from the detail model loaded for this
            // timesheet, not from the pickers, so a picker change after loading does not affect
            // what is saved.
            SaveSOWTimesheetRequest sOWTimesheetEntryRequest = new SaveSOWTimesheetRequest
            {
                EngagementID = sOWTimesheetDetailModel.EngagementID,
                BeginDate = sOWTimesheetDetailModel.BeginDate,
                TimesheetEndingDate = sOWTimesheetDetailModel.TimesheetEndingDate,
                TimesheetID = sOWTimesheetDetailModel.TimesheetID,
                LoggedonUser = App.UserSession.LoggedonUser,
                ResourceID = sOWTimesheetDetailModel.ResourceID,
                TimesheetStatusID = sOWTimesheetDetailModel.TimesheetStatusID,
                SOWTimesheetDetailsResponseDetailModelList = sOWTimesheetDetailsResponseDetailModelList,
            };

            ServiceCaller.CallHostService<SaveSOWTimesheetRequest, SaveSOWTimesheetResponse>(sOWTimesheetEntryRequest,
                "SaveSOWTimesheetRequest", new Action<SaveSOWTimesheetResponse>((response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The service's display message is shown with an empty title before
                            // any navigation.
                            DialogService.InfoDailog(response.DisplayMessage, "");
                            // A new timesheet created without a fixed engagement goes back and
                            // then opens the detail page of the newly created id.
                            if (engementID == 0 && !IsEditTimesheet)
                            {
                                var sOWTimesheetList = new SOWTimesheetList
                                {
                                    TimesheetID = response.TimesheetID                                   
                                };
                                if (sOWTimesheetListPageVM != null)
                                {
                                    sOWTimesheetListPageVM.IsFromFilter = true;
                                    sOWTimesheetListPageVM.IsReloadRequired = true;
                                    if (sOWTimesheetListPageVM.IsFromEngagment)
                                    {
                                        sOWTimesheetListPageVM.LoadSowTimesheet(false);
                                    }
                                    else
                                    {
                                        sOWTimesheetListPageVM.LoadViewSowTimesheet(false);
                                    }
                                }
                                // GoBack closes this page first; the detail page for the new id is
                                // then pushed.
                                AppNavigationService.GoBack();
                                AppNavigationService.NavigateTo(new SowTimesheetDetailPageViewModel(sOWTimesheetListObject: sOWTimesheetList));
                            }
                            else if (IsEditTimesheet && !IsEditTimesheetFromList)
                            {
                                AppNavigationService.GoBack();
                                var sOWTimesheetListPageViewModelDetail = AppNavigationService.GetCurrentPage("sowtiemsheetdetailpage").BindingContext as SowTimesheetDetailPageViewModel;
                                // The cast yields null when the page's BindingContext is not a
                                // detail view model, and the refresh is then skipped.
                                sOWTimesheetListPageViewModelDetail?.GetTimeshetDetails();
                                var viewSOWTimesheetListPageVM = AppNavigationService.GetCurrentPage("sowviewtimesheetlistpage").BindingContext as SowTimesheetListPageViewModel;
                                if (viewSOWTimesheetListPageVM != null)
                                {
                                    viewSOWTimesheetListPageVM.IsFromFilter = true;
                                    viewSOWTimesheetListPageVM.IsReloadRequired = true;
                                    if (viewSOWTimesheetListPageVM.IsFromEngagment)
                                    {
                                        viewSOWTimesheetListPageVM.LoadSowTimesheet(false);
                                    }
                                    else
                                    {
                                        viewSOWTimesheetListPageVM.LoadViewSowTimesheet(false);
                                    }
                                }
                            }
                            else
                            {
                                if (sOWTimesheetListPageVM != null)
                                {
                                    sOWTimesheetListPageVM.IsFromFilter = true;
                                    sOWTimesheetListPageVM.IsReloadRequired = true;
                                    if (sOWTimesheetListPageVM.IsFromEngagment)
                                    {
                                        sOWTimesheetListPageVM.LoadSowTimesheet(false);
                                    }
                                    else
                                    {
                                        sOWTimesheetListPageVM.LoadViewSowTimesheet(false);
                                    }
                                }
                                AppNavigationService.GoBack();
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
                }));
        }

        /// <summary>
        /// Sends one detail row per day entry of each panel, taking the pay code and track code
        /// from the panel itself. Worked example: two panels over seven days send fourteen rows;
        /// the "Total" entries are left out.
        /// </summary>
        private void SaveAddLineItemTimeSheetMethod()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            List<SOWTimesheetDetailsResponseDetailModel> sOWTimesheetDetailsResponseDetailModelList = new List<SOWTimesheetDetailsResponseDetailModel>();
            if (SOWAddLineItemEntryGroupList != null && SOWAddLineItemEntryGroupList.Any())
            {
                foreach (var item in SOWAddLineItemEntryGroupList)
                {
                    foreach (var subitem in item.SOWTimesheetDetailsResponseDetailModel)
                    {
                        // "Total" entries are summary rows and are left out by their localized
                        // name, so they are never sent as detail lines.
                        if (subitem.DayName != CultureUtility.GetResxNameByValue("Total"))
                        {
                            SOWTimesheetDetailsResponseDetailModel sOWTimesheetDetailsResponseDetail = new SOWTimesheetDetailsResponseDetailModel
                            {
                                BillableUnits = subitem.BillableUnits,
                                EngagementPaycodeID = item.PayCodes.EngagementPaycodeID,
                                Multiplier = item.PayCodes.Multiplier,
                                PaycodeRateTypeID = item.PayCodes.EngagementPayCodeTypeID,
                                TimesheetDate = subitem.TimesheetDate,
                                TrackCodeID = item.TrackCodes.TrackCodeID,
                                TrackCodeName = item.TrackCodes.TrackCodeName,
                                TimesheetDetailID = subitem.TimesheetDetailID,
                                TimesheetID = subitem.TimesheetID,
                                Units = subitem.Units,
                            };
                            sOWTimesheetDetailsResponseDetailModelList.Add(sOWTimesheetDetailsResponseDetail);
                        }
                    }
                }
            }

            SaveSOWTimesheetRequest sOWTimesheetEntryRequest = new SaveSOWTimesheetRequest
            {
                EngagementID = sOWTimesheetDetailModel.EngagementID,
                BeginDate = sOWTimesheetDetailModel.BeginDate,
                TimesheetEndingDate = sOWTimesheetDetailModel.TimesheetEndingDate,
                TimesheetID = sOWTimesheetDetailModel.TimesheetID,
                LoggedonUser = App.UserSession.LoggedonUser,
                ResourceID = sOWTimesheetDetailModel.ResourceID,
                TimesheetStatusID = sOWTimesheetDetailModel.TimesheetStatusID,
                IsTrackCodeRequired = true,
                SOWTimesheetDetailsResponseDetailModelList = sOWTimesheetDetailsResponseDetailModelList,
            };

            ServiceCaller.CallHostService<SaveSOWTimesheetRequest, SaveSOWTimesheetResponse>(sOWTimesheetEntryRequest,
                "SaveSOWTimesheetRequest", new Action<SaveSOWTimesheetResponse>((response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            DialogService.InfoDailog(response.DisplayMessage, "");
                            // The navigation after a successful save follows the same three cases
                            // as the per-day save.
                            if (engementID == 0 && !IsEditTimesheet)
                            {
                                var sOWTimesheetList = new SOWTimesheetList
                                {
                                    TimesheetID = response.TimesheetID
                                };
                                if (sOWTimesheetListPageVM != null)
                                {
                                    sOWTimesheetListPageVM.IsFromFilter = true;
                                    sOWTimesheetListPageVM.IsReloadRequired = true;
                                    if (sOWTimesheetListPageVM.IsFromEngagment)
                                    {
                                        sOWTimesheetListPageVM.LoadSowTimesheet(false);
                                    }
                                    else
                                    {
                                        sOWTimesheetListPageVM.LoadViewSowTimesheet(false);
                                    }
                                }
                                AppNavigationService.GoBack();
                                AppNavigationService.NavigateTo(new SowTimesheetDetailPageViewModel(sOWTimesheetListObject: sOWTimesheetList));
                            }
                            else if (IsEditTimesheet && !IsEditTimesheetFromList)
                            {
                                AppNavigationService.GoBack();
                                var sOWTimesheetListPageViewModelDetail = AppNavigationService.GetCurrentPage("sowtiemsheetdetailpage").BindingContext as SowTimesheetDetailPageViewModel;
                                sOWTimesheetListPageViewModelDetail?.GetTimeshetDetails();
                                var viewSOWTimesheetListPageVM = AppNavigationService.GetCurrentPage("sowviewtimesheetlistpage").BindingContext as SowTimesheetListPageViewModel;
                                if (viewSOWTimesheetListPageVM != null)
                                {
                                    viewSOWTimesheetListPageVM.IsFromFilter = true;
                                    viewSOWTimesheetListPageVM.IsReloadRequired = true;
                                    if (viewSOWTimesheetListPageVM.IsFromEngagment)
                                    {
                                        viewSOWTimesheetListPageVM.LoadSowTimesheet(false);
                                    }
                                    else
                                    {
                                        viewSOWTimesheetListPageVM.LoadViewSowTimesheet(false);
                                    }
                                }
                            }
                            else
                            {
                                if (sOWTimesheetListPageVM != null)
                                {
                                    sOWTimesheetListPageVM.IsFromFilter = true;
                                    sOWTimesheetListPageVM.IsReloadRequired = true;
                                    if (sOWTimesheetListPageVM.IsFromEngagment)
                                    {
                                        sOWTimesheetListPageVM.LoadSowTimesheet(false);
                                    }
                                    else
                                    {
                                        sOWTimesheetListPageVM.LoadViewSowTimesheet(false);
                                    }
                                }
                                AppNavigationService.GoBack();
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
                }));
        }
        /// <summary>
        /// Opens the shared selection page for one list. The option number chooses the title, the
        /// items source and the selected-item property, all bound by name to this view model.
        /// </summary>
        private void LoadCommonList(int option = 0)
        {
            // tabSelected is read later by GetDateEntryTemplate to choose which property each row
            // label shows, so it must be set before the template is created.
            tabSelected = option;
            // The selection list is rebuilt on each open. Option numbers: 1 is the period, 2 the
            // pay code, 3 the track code, 9 the engagement and 10 the resource.
            DataTemplate dtTemplate = new DataTemplate(() =>
            {
                return new ViewCell
                {
                    View = GetDateEntryTemplate()
                };
            });
            // Single selection with uneven rows lets each row size to its label.
            CommonListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = dtTemplate,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                AutomationId = "SOwTimesheetEntryCommonList"
            };
            // ItemTapped runs SelectedItemCommand, which only navigates back. The selection
            // reaches this view model first through the SelectedItem binding.
            CommonListView.Behaviors.Add(new EventToCommandBehavior()
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });

            switch (tabSelected)
            {
                case 1:
                    // TitleName is the selection page's title, taken from a localized resource.
                    TitleName = CultureUtility.GetResxNameByValue("COM_PERIODENDING");
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, nameof(PeriodEndDateList));                    
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedPeriodEndDate));
                    break;
                case 9:
                    TitleName = CultureUtility.GetResxNameByValue("Engagement");
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, nameof(EngagementList));
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedEngagement));
                    break;
                case 2:
                    TitleName = CultureUtility.GetResxNameByValue("GRD_PAYCODE_HDR");
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, nameof(PayCodesList));
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedPayCodes));
                    break;
                case 3:
                    TitleName = CultureUtility.GetResxNameByValue("Track_Code");
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, nameof(TrackCodesListUI));
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedTrackCodes));
                    break;
                case 10:
                    TitleName = CultureUtility.GetResxNameByValue("Resource");
                    CommonListView.SetBinding(ListView.ItemsSourceProperty, nameof(ResourceList));
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedResource));
                    break;
                default:
                    break;
            }
            // IsBusy is cleared before navigation so the list's commands are not blocked by their
            // !IsBusy checks.
            IsBusy = false;
            if (MainThread.IsMainThread)
            {
                // The selection page takes this view model as its context, so its bindings resolve
                // against the properties named below.
                AppNavigationService.NavigateTo(new DynamicSelectionPage(), this);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AppNavigationService.NavigateTo(new DynamicSelectionPage(), this);
                });
            }
        }
        /// <summary>
        /// Creates one row view per list item. The label binding name depends on tabSelected,
        /// because pay codes and track codes are not SelectListItem objects.
        /// </summary>
        private StackLayout GetDateEntryTemplate()
        {
            StackLayout layout = new StackLayout();
            // Styles are looked up by key in the application's resources.
            layout.Style = (Style)Application.Current.Resources["selectListMenuBackground"];
            Label lbl = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"] ,AutomationId = "SowTimesheetCommonListEntryCodeName"};
            if (tabSelected == 2)
            {
                lbl.SetBinding(Label.TextProperty, nameof(EngagementPayCode.EngagementPayCodeTypeName));
            }
            else if (tabSelected == 3)
            {
                lbl.SetBinding(Label.TextProperty, nameof(EngagementTrackCode.TrackCodeName));
            }
            else
            {
                lbl.SetBinding(Label.TextProperty, nameof(SelectListItem.Text));
            }

            layout.Children.Add(lbl);
            BoxView bv = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"] };
            layout.Children.Add(bv);
            return layout;
        }

        /// <summary>
        /// Builds the per-day grid: for each day, a header, a unit-type label, one entry column per
        /// pay code and a total line; then a footer with one total per pay code and the grand
        /// total.
        /// </summary>
        private void LoadEntry()
        {
            #region Total Hour
            Grid detailGrid;
            int row;
            detailGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(10)
            };
            row = 0;
            if (SowTimesheetEntryGroupList.Any())
            {
                foreach (var item in SowTimesheetEntryGroupList)
                {
                    // One auto-height row is added to the outer grid for each day panel.
                    detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var panelGrid = new Grid() { RowSpacing = 0, Margin = new Thickness(0) };
                    panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var panelHeaderGrid = HeaderGrid(item.DateDisplay);
                    Grid.SetRow(panelHeaderGrid, 0);
                    panelGrid.Children.Add(panelHeaderGrid);

                    Label unitTypeLbl = new Label { Text = CultureUtility.GetResxNameByValue("Unit_Type_hourly"), AutomationId = "TimesheetUnitTypeLabel", Style = (Style)Application.Current.Resources["formPage_bodyTextItalic"] };
                    Grid.SetRow(unitTypeLbl, 1);
                    panelGrid.Children.Add(unitTypeLbl);

                    var entryGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                    entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    decimal payCodeWeekTotal = default(decimal);
                    int col = 0;
                    // Each pay code takes one column of entryGrid, with its name in row 0 and its
                    // entry in row 1.
                    foreach (var itemList in item)
                    {
                        // Only edit mode has stored units at build time. New timesheets start at
                        // zero.
                        if (IsEditTimesheet)
                        {
                            payCodeWeekTotal += itemList.Units;
                        }
                        // Star columns share the width equally. Three pay codes give each column
                        // one third.
                        entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        var eCodeTypelbl = new Label { FormattedText = itemList.EngagementPayCodeTypeName, AutomationId = "TimesheetEngagementPayCodeTypeNameLabel", HorizontalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"] };
                        Grid.SetColumn(eCodeTypelbl, col);
                        entryGrid.Children.Add(eCodeTypelbl);
                        var entry = new TelnotraEntry { BindingContext = itemList };
                        // Two-way binding writes typed units straight into the display entry,
                        // which the totals and the save request both read.
                        entry.SetBinding(TelnotraEntry.TextProperty, nameof(SOWTimesheetDetailsResponseDetailModel.Units), BindingMode.TwoWay);
                        entry.AutomationId = "TimesheetEntryPageEntryUnits";

                        // IsDisabled holds the inverse of the day's own flag (see its
                        // construction) and is bound to IsEnabled, so true here means the day can
                        // be edited and gets the enabled frame style.
                        entry.FrameStyle = itemList.IsDisabled ? "entryTextWrapper_isolated" : "entryTextWrapper_isolated_disabled";
                        entry.EntryStyle = "entryText";
                        entry.PlaceHolder = "0.00";

                        // Leaving an entry normalizes its text and recalculates the totals through
                        // UnitEntry_Unfocused.
                        entry.StandardEntry.Unfocused += UnitEntry_Unfocused;
                        entry.ClearCommand = ClearEntryCommand;
                        entry.CommandParameter = itemList;
                        entry.KeyboardType = Keyboard.Numeric;
                        // The day list's IsDisabled value is bound straight to IsEnabled, which is
                        // why it is stored inverted when the items are built.
                        entry.SetBinding(VisualElement.IsEnabledProperty, nameof(SowTimesheetEntryDetailDisplay.IsDisabled));
                        Grid.SetRow(entry, 1);
                        Grid.SetColumn(entry, col);
                        entryGrid.Children.Add(entry);
                        col++;

                    }
                    Grid.SetRow(entryGrid, 2);
                    panelGrid.Children.Add(entryGrid);

                    if (IsEditTimesheet)
                    {
                        // The first entry of the day holds the day's total, which is what the
                        // total label below binds to.
                        var firstItem = item[0];
                        firstItem.TotalHours = payCodeWeekTotal;
                    }

                    // The total label binds to the first entry's TotalHours, so the text passed in
                    // is replaced by the bound value and later recalculations show up.
                    var totalgrid = DetailTotalGrid(CultureUtility.GetResxNameByValue("LBL_TOTALHOURS"), payCodeWeekTotal.ToString(), item[0], null, false);
                    Grid.SetRow(totalgrid, 3);
                    panelGrid.Children.Add(totalgrid);

                    Grid.SetRow(panelGrid, row);
                    detailGrid.Children.Add(panelGrid);
                    row++;
                }
            }


            int footerRow = 0;
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var footerGrid = new Grid() { RowSpacing = 0, Margin = new Thickness(0) };
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var totalcaptionGrid = HeaderGrid(CultureUtility.GetResxNameByValue("LBL_TOTALHOURS"));
            Grid.SetRow(totalcaptionGrid, footerRow);
            footerGrid.Children.Add(totalcaptionGrid);
            footerRow++;
            foreach (var payCode in EngagementPayCodeList)
            {
                footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Each footer row binds to its pay code's TotalHours, which
                // EntryCalculateTotalHours updates.
                var pageFooter = DetailTotalGrid(CultureUtility.GetResxNameByValue("Total") + " " + payCode.EngagementPayCodeTypeName, string.Empty, null, payCode,false);
                Grid.SetRow(pageFooter, footerRow);
                footerGrid.Children.Add(pageFooter);
                footerRow++;
            }
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            decimal totaltotalvalue = default(decimal);
            // In edit mode the grand total is seeded from the per-pay-code totals computed in
            // PrepareAddEditTimesheetData. New timesheets start at zero.
            if (IsEditTimesheet)
            {
                foreach (var item in EngagementPayCodeList)
                {
                    totaltotalvalue = totaltotalvalue + item.TotalHours;

                }
                TotalHoursDispaly = totaltotalvalue;
            }
            // This label binds by name to TotalHoursDispaly, resolved against the inherited
            // binding context, which is expected to be this view model.
            var pageFooterTotal = DetailTotalGrid(CultureUtility.GetResxNameByValue("LBL_TOTALHOURS"), string.Empty, null, null,true);
            Grid.SetRow(pageFooterTotal, footerRow);
            footerGrid.Children.Add(pageFooterTotal);
            Grid.SetRow(footerGrid, row);
            detailGrid.Children.Add(footerGrid);
            row++;
            // Assigning Content swaps the whole entry area in one step.
            TimesheetEntryGrid.Content = detailGrid;
            #endregion
        }

        /// <summary>
        /// Builds a section header with the caption between two divider views, placed in columns 0,
        /// 1 and 2.
        /// </summary>
        private Grid HeaderGrid(string headerCaption)
        {
            var headerGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
            BoxView bv = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
            Grid.SetColumn(bv, 0);
            headerGrid.Children.Add(bv);
            Label lbl = new Label { FormattedText = headerCaption, AutomationId = "TimesheetheaderCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
            Grid.SetColumn(lbl, 1);
            headerGrid.Children.Add(lbl);
            BoxView bvc = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
            Grid.SetColumn(bvc, 2);
            headerGrid.Children.Add(bvc);
            return headerGrid;
        }

        /// <summary>
        /// Builds a caption and value row. The caption gets a trailing colon, and both
        /// AutomationIds embed the caption or value text.
        /// </summary>
        private Grid DetailTotalGrid(string labelCaption, string labelValue, SOWTimesheetDetailsResponseDetailModel sOWTimesheetDetailsResponseDetailModel = null, EngagementPayCode engagementPayCode = null, bool isTotalHoursDisplay=false)
        {
            var detailGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_readOnlyGroupInline_gridWrapper"] };
            Label captionLabel = new Label { FormattedText = labelCaption + ":", AutomationId = "Timesheet" + labelCaption + "Label", HorizontalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"] };
            Grid.SetColumn(captionLabel, 0);
            detailGrid.Children.Add(captionLabel);
            Label valueLabel = new Label { FormattedText = labelValue.ToString(), AutomationId = "Timesheet"+ labelValue+ "Label", Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data_2"] };
            // A bound context replaces the fixed text. When both a detail model and a pay code are
            // given, the pay code is bound last and wins.
            if (sOWTimesheetDetailsResponseDetailModel != null)
            {
                valueLabel.BindingContext = sOWTimesheetDetailsResponseDetailModel;
                valueLabel.SetBinding(Label.TextProperty, nameof(SOWTimesheetDetailsResponseDetailModel.TotalHours));
            }
            if (engagementPayCode != null)
            {
                valueLabel.BindingContext = engagementPayCode;
                valueLabel.SetBinding(Label.TextProperty, nameof(EngagementPayCode.TotalHours));
            }
            // This binding is set last, so with isTotalHoursDisplay true the label shows
            // TotalHoursDispaly whatever else was passed.
            if (isTotalHoursDisplay)
            {
                valueLabel.SetBinding(Label.TextProperty, nameof(TotalHoursDispaly));
            }
            Grid.SetColumn(valueLabel, 1);
            detailGrid.Children.Add(valueLabel);
            return detailGrid;
        }

        /// <summary>
        /// Runs whenever any unit entry in either layout loses focus.
        /// </summary>
        private void UnitEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                StandardEntry standardEntry = sender as StandardEntry;
                // An empty text is left as it is, but the totals are still recalculated below.
                if (!string.IsNullOrEmpty(standardEntry.Text))
                {
                    double doubleValue;
                    if (!double.TryParse(standardEntry.Text, out doubleValue))
                    {
                        standardEntry.Text = "0";
                    }
                    else
                    {
                        // The value is truncated, not rounded, to two decimals. For example, 7.456
                        // becomes 7.45 and -1.239 becomes -1.24, because Floor moves toward
                        // negative infinity. Text that does not parse is replaced with 0.
                        doubleValue = Math.Floor(Convert.ToDouble(standardEntry.Text) * Math.Pow(10.0, 2)) / Math.Pow(10.0, 2);
                        // ToString drops trailing zeros, so an entry of 7.50 is shown as 7.5.
                        standardEntry.Text = doubleValue.ToString();
                    }
                }
                // The display item is taken from the frame two levels above the inner entry, so
                // this depends on TelnotraEntry placing its StandardEntry directly inside a
                // container inside a Frame that carries the item as BindingContext.
                var currentFrame = standardEntry.Parent?.Parent as Frame;
                var payCodeHour = currentFrame.BindingContext as SowTimesheetEntryDetailDisplay;
                // The two-way binding has already written Units, so the recalculation sees the new
                // value.
                EntryCalculateTotalHours(payCodeHour);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Recalculates the totals after a change to one display entry, by line-item panel or by
        /// day depending on the mode. Any exception is caught here and dropped without logging, and
        /// the totals keep their previous values.
        /// </summary>
        private void EntryCalculateTotalHours(SowTimesheetEntryDetailDisplay sowTimesheetEntryDetailDisplay)
        {
            try
            {
                if (sowTimesheetEntryDetailDisplay != null)
                {
                    if (IsAddLineItemUIVisible)
                    {
                        // The panel is the one whose entries hold this display item, so it stays
                        // correct after other panels are removed.
                        var panelList = SOWAddLineItemEntryGroupList.FirstOrDefault(x => x.SOWTimesheetDetailsResponseDetailModel != null && x.SOWTimesheetDetailsResponseDetailModel.Any(e => ReferenceEquals(e, sowTimesheetEntryDetailDisplay)));
                        decimal payCodeHours;
                        payCodeHours = default(decimal);
                        // Worked example: day units of 8, -2 and 4 give a panel "Total" of 12,
                        // because the negative value is skipped.
                        foreach (var item in panelList.SOWTimesheetDetailsResponseDetailModel)
                        {
                            // Zero and negative units are left out of the row sum, and the "Total"
                            // entry is recognised by its localized day name, not by a flag.
                            if (item.Units > decimal.Zero && item.DayName != CultureUtility.GetResxNameByValue("Total"))
                            {
                                payCodeHours += item.Units;
                            }
                            // The "Total" entry is last in the list, so the sum of every day is
                            // complete when it is reached. It is always written, so clearing
                            // every day sets it to zero.
                            if (item.DayName == CultureUtility.GetResxNameByValue("Total"))
                            {
                                item.Units = payCodeHours;
                            }
                        }
                        // The footer and pay-code totals are recalculated after every single entry
                        // change.
                        CalculateSowAddLineTotalHour();
                    }
                    else
                    {
                        // caluclate row total hour
                        var panelList = SowTimesheetEntryGroupList.FirstOrDefault(x => x.DateDisplay == sowTimesheetEntryDetailDisplay.DayName);
                        if (panelList != null && panelList.Any())
                        {
                            decimal payCodeHours;
                            payCodeHours = default(decimal);
                            foreach (var item in panelList)
                            {
                                // Only positive units count towards the day total.
                                if (item.Units > decimal.Zero)
                                {
                                    payCodeHours += item.Units;
                                }
                            }
                            // The day total is stored on the first pay-code entry of the group,
                            // because that entry's TotalHours is what the day's "total hours"
                            // label in LoadEntry is bound to.
                            panelList[0].TotalHours = payCodeHours;
                        }
                        #region Calc Total of all timesheet by payocode
                        if (EngagementPayCodeList != null)
                        {
                            // The grand total is rebuilt from zero on each call, from per-pay-code
                            // sums across all days. For example, pay code A with 8 and 2 hours and
                            // pay code B with 1 hour gives A = 10, B = 1 and a total of 11.
                            TotalHoursDispaly = decimal.Zero;
                            foreach (var payCode in EngagementPayCodeList)
                            {
                                decimal payCodeHours;
                                payCodeHours = default(decimal);
                                foreach (var item in SowTimesheetEntryGroupList)
                                {
                                    // This assumes every day group holds an entry for every pay
                                    // code, which PrepareAddEditTimesheetData guarantees by
                                    // building one entry per pay code for each day.
                                    var timeShetRow = item.FirstOrDefault(x => x.EngagementPaycodeID == payCode.EngagementPaycodeID);
                                    // Unlike the day total above, this sum includes zero and
                                    // negative units. With 8 and -1 hours for one pay code, the
                                    // pay code total is 7.
                                    payCodeHours += timeShetRow.Units;
                                }
                                payCode.TotalHours = payCodeHours;
                                TotalHoursDispaly = TotalHoursDispaly + payCode.TotalHours;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a two-column footer, with Cancel on the left and Save on the right, each taking
        /// half the width.
        /// </summary>
        private void LoadFooterButton()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;
            // IsFooterButtonsVisible comes from the base view model and shows the footer area.
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            SetCancelButton(0);
            SetSaveButton(1);
        }
        
        /// <summary>
        /// Save's IsEnabled is bound by name to IsSaveEnabled, resolved against the inherited
        /// binding context.
        /// </summary>
        private void SetSaveButton(int col, bool isColSpan = false)
        {
            var SaveButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Command = SaveCommand,
                AutomationId = "TimesheetDetailSaveButton",
            };
            SaveButton.SetBinding(VisualElement.IsEnabledProperty, nameof(IsSaveEnabled));
            Grid.SetColumn(SaveButton, col);
            FooterButtonsContent.Children.Add(SaveButton);
        }

        /// <summary>
        /// Cancel only navigates back, so nothing typed on the page is saved.
        /// </summary>
        private void SetCancelButton(int col, bool isColSpan = false)
        {
            var cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                AutomationId = "TimesheetEntryDetailCancelButton"
            };
            cancelButton.Command = new Command(() =>
            {
                AppNavigationService.GoBack();
            });
            cancelButton.Text = CultureUtility.GetResxNameByValue("Cancel");

            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        #region Add line item UI Load
        /// <summary>
        /// Rebuilds the line-item layout from scratch: the header and the add button in the detail
        /// grid, then the footer totals. Panels are added by the callers.
        /// </summary>
        private void LoadAddLineItemUI()
        {
            #region Total Hour
            // rowCount restarts at 0 and the header takes row 0. Callers then place panels from
            // row 1.
            rowCount = 0;
            SowAddLineItemMainGrid = new Grid();
            SowAddLineItemMainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SowAddLineItemMainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // A new ContentView is created so the bound view is replaced rather than changed in
            // place.
            TimesheetEntryGrid = new ContentView();
            AddLineItemDetailGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(10)
            };

            // Nothing is built while there are no panels, and the entry grid stays empty.
            if (SOWAddLineItemEntryGroupList.Any())
            {
                AddLineItemDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var panelGrid = new Grid() { RowSpacing = 0, Margin = new Thickness(0) };
                panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var panelHeaderGrid = HeaderGrid(CultureUtility.GetResxNameByValue("Line_Items"));
                Grid.SetRow(panelHeaderGrid, 0);
                panelGrid.Children.Add(panelHeaderGrid);

                var addLinetButton = new Button { Text = CultureUtility.GetResxNameByValue("LBL_ADD_LINE_ITEM"), Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"], Command = AddNewLineItemCommand, Margin= new Thickness(0,0,0,15) };
                Grid.SetRow(addLinetButton, 1);
                panelGrid.Children.Add(addLinetButton);

                Grid.SetRow(panelGrid, rowCount);
                AddLineItemDetailGrid.Children.Add(panelGrid);
                rowCount++;
                // The detail grid is added with no row set, so it sits in row 0 of the main grid
                // and the footer sits in row 1.
                SowAddLineItemMainGrid.Children.Add(AddLineItemDetailGrid);

                // The footer is built once per rebuild from SOWAddLineItemTotalHourList and
                // EngagementPayCodeList. Its labels bind to those items, so later recalculations
                // update it without a rebuild.
                var footerGrid = SowFotterDetailGrid();
                Grid.SetRow(footerGrid, 1);
                SowAddLineItemMainGrid.Children.Add(footerGrid);

                TimesheetEntryGrid.Content = SowAddLineItemMainGrid;
            }
            #endregion
        }

        /// <summary>
        /// Builds one panel: the pay code dropdown, the track code row with a view icon, a grid of
        /// day entries, a divider and the remove footer. Each control gets the panel as its binding
        /// context or command parameter.
        /// </summary>
        private Frame LoadAddLineItemPanel(SOWAddLineItemEntryGroup sOWAddLineItemEntryGroup)
        {
            int row = 0;
            var panelFrame = new Frame()
            {
                Style = (Style)Application.Current.Resources["panelContainer_frameBlue"]
            };
            var panelGrid = new Grid();
            panelGrid.RowSpacing = 0;
            panelGrid.Padding = new Thickness(10);
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The panel is passed as TappedCommandParameter, which tells PayCodeSelectionCommand
            // which panel to write the choice into.
            TelnotraDropDownEntry payCode = new TelnotraDropDownEntry
            {
                ClearCommand = ClearCommand,
                CommandParameter = sOWAddLineItemEntryGroup,
                Caption = CultureUtility.GetResxNameByValue("GRD_PAYCODE_HDR"),
                StyleId = "SowTimesheetPaycode" + sOWAddLineItemEntryGroup,
                AutomationId = "SowTimesheetPaycode_Paycode_DropDown",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TappedCommand = PayCodeSelectionCommand,
                TappedCommandParameter = sOWAddLineItemEntryGroup,
                BindingContext = sOWAddLineItemEntryGroup
            };
            // The dropdown text is bound to PayCodeCodeName, so the SelectedPayCodes setter
            // updates it.
            payCode.SetBinding(TelnotraDropDownEntry.TextProperty, nameof(SOWAddLineItemEntryGroup.PayCodeCodeName));
            Grid.SetRow(payCode, row);
            panelGrid.Children.Add(payCode);
            row++;
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var gridExpCode = new Grid()
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper_2"],
                Margin = new Thickness(0, 0, 0, 16),
                IsClippedToBounds = true,
            };
            var payCodeLbl = new Label
            {
                AutomationId = "PerosnalInfoSSNLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("Track_Code")
            };
            Grid.SetRow(payCodeLbl, 0);
            gridExpCode.Children.Add(payCodeLbl);
            BoxView box = new BoxView
            {
                Style = (Style)Application.Current.Resources["entryTextHelpBtn_iconShim"]
            };
            Grid.SetColumnSpan(box, 2);
            Grid.SetRow(box, 1);
            gridExpCode.Children.Add(box);
            // The track code dropdown spans columns 0 and 1, and the view icon sits in column 2 of
            // the same row.
            TelnotraDropDownEntry trackCode = new TelnotraDropDownEntry
            {
                AutomationId = "timesheetTrackCode" + sOWAddLineItemEntryGroup.TrackCodeName,
                TappedCommand = TrackCodeSelectionCommand,
                TappedCommandParameter = sOWAddLineItemEntryGroup,
                ClearCommand = ClearCommand,
                IsClippedToBounds = true,
                IsClearedEnable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HideLabelCaption = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BindingContext = sOWAddLineItemEntryGroup
            };
            trackCode.SetBinding(TelnotraDropDownEntry.TextProperty, nameof(SOWAddLineItemEntryGroup.TrackCodeName));

            Image image = new Image
            {
                Style = (Style)Application.Current.Resources["entryTextViewBtn_icon"],
            };
            // Tapping the icon shows the chosen track code name in the popup.
            var tap = new TapGestureRecognizer { Command = TrackIconTappedCommand, CommandParameter = sOWAddLineItemEntryGroup };
            image.GestureRecognizers.Add(tap);
            Grid.SetColumn(image, 2);
            Grid.SetRow(image, 1);

            gridExpCode.Children.Add(image);


            Grid.SetColumnSpan(trackCode, 2);
            Grid.SetRow(trackCode, 1);
            gridExpCode.Children.Add(trackCode);


            Grid.SetRow(gridExpCode, row);
            panelGrid.Children.Add(gridExpCode);
            row++;
            // Entry code start
            if (sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel != null && sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Any())
            {
                panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var detailGrid = new Grid { RowSpacing = 0, Margin = new Thickness(1) };
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                int rowDetail = 0;
                // Day entries are laid out three per row. The trailing "Total" entry spans two
                // columns.
                for (int i = 0; i < sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Count; i += 3)
                {
                    // Worked example: seven days plus "Total" make eight entries, laid out in rows
                    // of 3, 3 and 2, with "Total" in column 1 spanning columns 1 and 2.
                    var detailTotalHour = sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Skip(i).Take(3).ToList();

                    detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    int columnSet = 0;
                    foreach (var item in detailTotalHour)
                    {
                        var individualResult = EntryUnitUI(item);
                        if (item.DayName == CultureUtility.GetResxNameByValue("Total"))
                        {
                            Grid.SetColumnSpan(individualResult, 2);
                        }
                        Grid.SetColumn(individualResult, columnSet);
                        Grid.SetRow(individualResult, rowDetail);
                        detailGrid.Children.Add(individualResult);
                        columnSet++;
                    }
                    rowDetail++;
                }
                Grid.SetRow(detailGrid, row);
                panelGrid.Children.Add(detailGrid);

                row++;
            }
            // Entry code end

            panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var lineBox = new Xamarin.Forms.Shapes.Line
            {
                Style = (Style)Application.Current.Resources["modalHeaderDivideLine"]
            };
            Grid.SetRow(lineBox, row);
            panelGrid.Children.Add(lineBox);
            row++;

            panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var footerSowgGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_2"],
                Margin = new Thickness(-10, 0, -10, -10)
            };
            var frame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonFrame"]
            };
            // The remove tap passes the panel to RemovePanelCommand, which refuses when it is the
            // last panel.
            var tapLineItemRemoveGesutureRecogniser = new TapGestureRecognizer();
            tapLineItemRemoveGesutureRecogniser.Command = RemovePanelCommand;
            tapLineItemRemoveGesutureRecogniser.CommandParameter = sOWAddLineItemEntryGroup;
            frame.GestureRecognizers.Add(tapLineItemRemoveGesutureRecogniser);
            var removeFooterGrid = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand };
            // The same recognizer is attached to both the frame and its inner grid, so a tap on
            // either removes the panel.
            removeFooterGrid.GestureRecognizers.Add(tapLineItemRemoveGesutureRecogniser);
            removeFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            removeFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            BoxView boxFooter = new BoxView
            {
                Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_dividerBlue"]
            };
            Grid.SetColumn(boxFooter, 0);
            removeFooterGrid.Children.Add(boxFooter);

            // Image sources here are file names resolved from the app's bundled resources.
            Image removeIamge = new Image { Source = "icon_delete_blue_big_2x.png", TranslationY = -12 };
            Grid.SetColumn(removeIamge, 1);
            removeFooterGrid.Children.Add(removeIamge);

            Label removeTextLabelFooter = new Label
            {
                Style = (Style)Application.Current.Resources["panelData_labelButton"],
                Text = CultureUtility.GetResxNameByValue("Btn_Remove")
            };
            Grid.SetColumn(removeTextLabelFooter, 1);
            removeFooterGrid.Children.Add(removeTextLabelFooter);

            frame.Content = removeFooterGrid;
            Grid.SetColumn(frame, 2);
            footerSowgGrid.Children.Add(frame);
            Grid.SetRow(footerSowgGrid, row);
            panelGrid.Children.Add(footerSowgGrid);
            row++;
            panelFrame.Content = panelGrid;
            return panelFrame;
        }
        /// <summary>
        /// Builds one labelled unit entry for a day or for the "Total" entry of a panel. The
        /// "Total" entry has IsDisabled false, so its bound IsEnabled is false and only
        /// EntryCalculateTotalHours writes its units.
        /// </summary>
        private Grid EntryUnitUI(SowTimesheetEntryDetailDisplay sOWTimesheetDetailDays)
        {
            var detailGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label labelEngagementPaycode = new Label { FormattedText = sOWTimesheetDetailDays.DayName, AutomationId = "TimesheetEngagementPayCodeTypeNameLabel", HorizontalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"] };
            Grid.SetColumn(labelEngagementPaycode, 0);
            detailGrid.Children.Add(labelEngagementPaycode);
            var entry = new TelnotraEntry { BindingContext = sOWTimesheetDetailDays };
            // The two-way binding lets typed units reach the panel entry that the recalculation
            // and the save read.
            entry.SetBinding(TelnotraEntry.TextProperty, nameof(SOWTimesheetDetailsResponseDetailModel.Units), BindingMode.TwoWay);
            entry.AutomationId = "TimesheetEntryPageEntryUnits";

            entry.FrameStyle = sOWTimesheetDetailDays.IsDisabled ? "entryTextWrapper_isolated" : "entryTextWrapper_isolated_disabled";
            entry.EntryStyle = "entryText";
            entry.PlaceHolder = "0.00";

            entry.StandardEntry.Unfocused += UnitEntry_Unfocused;
            entry.ClearCommand = ClearEntryCommand;
            entry.CommandParameter = sOWTimesheetDetailDays;
            entry.KeyboardType = Keyboard.Numeric;
            entry.SetBinding(VisualElement.IsEnabledProperty, nameof(SowTimesheetEntryDetailDisplay.IsDisabled));
            Grid.SetRow(entry, 1);
            Grid.SetColumn(entry, 0);
            detailGrid.Children.Add(entry);
            return detailGrid;
        }

        /// <summary>
        /// Builds the line-item footer: a header, the day totals three per row, a horizontal rule
        /// and one total row per pay code.
        /// </summary>
        private Grid SowFotterDetailGrid()
        {
            var footerGrid = new Grid();

            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var totalcaptionGrid = HeaderGrid(CultureUtility.GetResxNameByValue("LBL_TOTALHOURS"));
            Grid.SetRow(totalcaptionGrid, 0);
            footerGrid.Children.Add(totalcaptionGrid);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // When the footer day list is empty, its row stays empty and only the header, the rule
            // and the pay-code totals appear.
            if (SOWAddLineItemTotalHourList != null && SOWAddLineItemTotalHourList.Any())
            {
                var totalCaptionGrid = new Grid();
                totalCaptionGrid.RowSpacing = 0;
                totalCaptionGrid.Margin = new Thickness(1);
                totalCaptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                totalCaptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                totalCaptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                int columnItem = 0;
                for (int i = 0; i < SOWAddLineItemTotalHourList.Count; i += 3)
                {
                    var detailTotalHour = SOWAddLineItemTotalHourList.Skip(i).Take(3).ToList();
                    totalCaptionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    int columnSet = 0;
                    foreach (var item in detailTotalHour)
                    {
                        // Footer totals are forced to IsDisabled = true, which in this view
                        // model's convention means enabled. They are shown with labels in any
                        // case.
                        item.IsDisabled = true;
                        // Footer values are read-only labels bound to each entry's Units.
                        var individualResult = LabelEntryUnitUI(item);
                        Grid.SetColumn(individualResult, columnSet);
                        Grid.SetRow(individualResult, columnItem);
                        totalCaptionGrid.Children.Add(individualResult);
                        columnSet++;
                    }
                    columnItem++;
                }
                Grid.SetRow(totalCaptionGrid, 1);
                footerGrid.Children.Add(totalCaptionGrid);
            }
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView lineBoxFooter = new BoxView
            {
                Style = (Style)Application.Current.Resources["horizontalRule"]
            };
            Grid.SetRow(lineBoxFooter, 2);
            footerGrid.Children.Add(lineBoxFooter);
            int rowDetail = 0;
            Grid subFooterGrid = new Grid();
            // Each pay code row binds to that pay code's TotalHours, which
            // CalculateSowAddLineTotalHour writes.
            foreach (var payCode in EngagementPayCodeList)
            {
                subFooterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var detailGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_readOnlyGroupInline_gridWrapper"] };
                Label captionLabel = new Label { FormattedText = CultureUtility.GetResxNameByValue("Total") + " " + payCode.EngagementPayCodeTypeName + ":", AutomationId = "Timesheet" + payCode.EngagementPayCodeTypeName + "Label", HorizontalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"] };
                Grid.SetColumn(captionLabel, 0);
                detailGrid.Children.Add(captionLabel);
                Label valueLabel = new Label { AutomationId = "Timesheet" + payCode.EngagementPayCodeTypeName + "ValueLabel", Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data_2"] };
                valueLabel.BindingContext = payCode;
                valueLabel.SetBinding(Label.TextProperty, nameof(EngagementPayCode.TotalHours));
                Grid.SetColumn(valueLabel, 1);
                detailGrid.Children.Add(valueLabel);
                Grid.SetRow(detailGrid, rowDetail);
                subFooterGrid.Children.Add(detailGrid);
                rowDetail++;
            }
            Grid.SetRow(subFooterGrid, 3);
            footerGrid.Children.Add(subFooterGrid);

            return footerGrid;
        }
        /// <summary>
        /// Read-only version of EntryUnitUI, with a label in place of the entry. Its AutomationId
        /// includes the entry's date text.
        /// </summary>
        private Grid LabelEntryUnitUI(SowTimesheetEntryDetailDisplay sOWTimesheetDetailDays)
        {
            var detailGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label labelEngagementPaycode = new Label { FormattedText = sOWTimesheetDetailDays.DayName, AutomationId = "TimesheetEngagementPayCodeTypeNameLabel", HorizontalOptions = LayoutOptions.FillAndExpand, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"] };
            Grid.SetColumn(labelEngagementPaycode, 0);
            detailGrid.Children.Add(labelEngagementPaycode);
            Label entry = new Label { AutomationId = "TimesheetEngagementDateTypeNameLabel" + sOWTimesheetDetailDays.TimesheetDate.ToString(), HorizontalOptions = LayoutOptions.FillAndExpand, BindingContext = sOWTimesheetDetailDays, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data_2"] };
            entry.SetBinding(Label.TextProperty, nameof(SOWTimesheetDetailsResponseDetailModel.Units));
            Grid.SetRow(entry, 1);
            detailGrid.Children.Add(entry);

            return detailGrid;
        }

        /// <summary>
        /// Recomputes every footer total in track-code mode from the current panels. Both loops
        /// start from zero each time, so the result depends only on the panels' current units.
        /// </summary>
        private void CalculateSowAddLineTotalHour()
        {
            // Each footer day entry gets the sum of that date's units across every panel. The
            // footer "Total" entry has a default TimesheetDate, so it picks up the matching
            // default-dated "Total" entry of each panel, whose Units already holds that panel's
            // sum.
            foreach (var item in SOWAddLineItemTotalHourList)
            {
                decimal totalHourDisplay;
                totalHourDisplay = default(decimal);
                // Worked example: panel one with 8 hours and panel two with 2 hours on the same
                // Monday give a footer Monday of 10, and panel "Total" entries of 8 and 2 give a
                // footer "Total" of 10.
                foreach (var subItem in SOWAddLineItemEntryGroupList)
                {
                    var dayTotalHour = subItem.SOWTimesheetDetailsResponseDetailModel.FirstOrDefault(x => x.TimesheetDate == item.TimesheetDate);
                    if (dayTotalHour != null)
                    {
                        totalHourDisplay = totalHourDisplay + dayTotalHour.Units;
                    }
                }
                item.Units = totalHourDisplay;
            }
            // Pay-code totals in line-item mode come from each panel's "Total" entry, not from
            // recounting the days.
            foreach (var item in EngagementPayCodeList)
            {
                decimal totalCodeHourDisplay;
                totalCodeHourDisplay = default(decimal);
                // Only panels whose chosen pay code matches this engagement pay code are summed.
                // Panels with no pay code chosen are skipped through the null-conditional.
                foreach (var subItem in SOWAddLineItemEntryGroupList.Where(x => x?.PayCodes?.EngagementPaycodeID == item.EngagementPaycodeID))
                {
                    if (subItem != null && subItem.SOWTimesheetDetailsResponseDetailModel != null && subItem.SOWTimesheetDetailsResponseDetailModel.Any())
                    {
                        // The last entry of the panel is the trailing "Total" entry, because
                        // AddNewLineItemInlist appends the total after one entry per day,
                        // whatever the number of days in DayList.
                        totalCodeHourDisplay += subItem.SOWTimesheetDetailsResponseDetailModel.Last().Units;
                    }
                }
                // Worked example: two panels with pay code A and panel totals of 8 and 5 give A a
                // total of 13; a panel with no pay code is counted under no pay code.
                item.TotalHours = totalCodeHourDisplay;
            }
        }

        /// <summary>
        /// Requires a pay code and a track code on every panel. With no panels, both lookups find
        /// nothing and validation passes.
        /// </summary>
        private bool ValidateAddSowSaveTimesheet(ref string errorMessage)
        {
            bool valid = true;
            StringBuilder str = new StringBuilder();
            // Every panel must have both a pay code and a track code. Each missing kind is
            // reported once, however many panels lack it.
            var sowAddLine = SOWAddLineItemEntryGroupList.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.PayCodeCodeName));
            var sowTrackCode = SOWAddLineItemEntryGroupList.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.TrackCodeName));
            if (sowAddLine != null)
            {
                valid = false;
                str.AppendLine(CultureUtility.GetResxNameByValue("VAL_SOW_TS_PAYCODE_REQUIRED") + System.Environment.NewLine);
            }
            if (sowTrackCode != null)
            {
                valid = false;
                str.AppendLine(CultureUtility.GetResxNameByValue("VAL_SOW_TS_TRACKCODE_REQUIRED") + System.Environment.NewLine);
            }
            if (str.Length > 0)
            {
                errorMessage = str.ToString();
            }
            return valid;
        }
        #endregion
        #endregion
    }
}
