/*
 * Drives the page that adds, edits or deletes one entry of a timesheet, and builds its form in
 * code from the sheet's type: hourly, hourly with detail, periodic, periodic with detail or
 * milestone. The constructor stores the sheet and fills the fields from an existing entry when one
 * is given. It then builds the form grid and the footer buttons. Tapping a drop-down fetches
 * dates, pay codes or track codes from the host service and opens one shared selection list, whose
 * chosen item binds back into this view model. Saving or deleting changes the sheet's entry list
 * in place and sends the whole sheet; a failed call restores the list, and a successful one
 * refreshes the detail page and navigates back.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Enums;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// TimesheetEntry Create page Class
    /// </summary>

    public class
        TimesheetEntryPageViewModel : BaseTimesheetViewModel
    {
        #region declarations

        /// <summary>
        /// The sheet being edited. Its TimeSheetEntryList is changed in place before each save or
        /// delete, and its TimesheetTypeID picks the form layout, the validation rules and which
        /// fields are saved.
        /// </summary>
        TimesheetDetailsResponse TimesheetDetailObj;
        /// <summary>
        /// The entry opened for editing, or null when a new entry is being added. It is removed
        /// from the sheet's list on save or delete and put back if the service call fails.
        /// </summary>
        TimesheetEntry previousTimesheetEntryObj;
        /// <summary>
        /// The timesheet header passed to the constructor. Save and delete read IsCopyPrevious from
        /// it and write the returned TimesheetID into it, so those paths need it to be non-null.
        /// </summary>
        Timesheet selectedTimesheetobj;
        /// <summary>
        /// Selects which list the shared selection page shows: 1 dates, 2 pay codes, 3 track codes,
        /// 4 preset units. LoadCommonList sets it, and GetDateEntryTemplate reads it each time a
        /// cell is built.
        /// </summary>
        int tabSelected;
        /// <summary>
        /// Next free row index while a form grid is built. Only LoadPeriodicWithDetail resets it to
        /// zero, because that layout is the one rebuilt after construction, from the pay code
        /// setter.
        /// </summary>
        int rowID;
        #endregion

        #region Backing field properties

        bool _isVisibleDelete;
        string _timesheetEntryDate;
        string _selectedTimesheetEntryDates;
        string _inDate;
        string _inTime;
        string _outDate;
        string _outTime;
        string _units;
        PayCodeInfo _selectedPayCode;
        string _payCode;
        string _unitHeader;
        ProjectTrackCode _selectedTrackCode;
        string _selectedUnit;
        string _trackCode;
        string _payTotal;
        bool _customButtonVisibility;
        /// <summary>
        /// Filled by the entry-date service call. It is a plain field with no change notification,
        /// because LoadCommonList reads it directly when the date list opens.
        /// </summary>
        List<string> _timesheetEntryDatesList;
        bool _isMealBreak;
        ObservableCollection<UserDefinedFields> _timeDetailCustomFields;
        ObservableCollection<PayCodeInfo> _entryPaycodeList;
        ObservableCollection<ProjectTrackCode> _entryTrackcodeList;

        /// <summary>
        /// The form body built in code. Each Load method replaces it with a new Grid rather than
        /// editing the old one.
        /// </summary>
        Grid _timesheetEntryGrid;

        /// <summary>
        /// Holds the delete confirmation popup that is shown while IsPNHandlingConfirmPopUpVisible
        /// is true.
        /// </summary>
        ContentView _confirmPopUpContentView;
        Grid _footerButtonsContent;
        /// <summary>
        /// The single list view reused for every selection list. LoadCommonList replaces it each
        /// time a drop-down is tapped.
        /// </summary>
        ListView _commonListView;
        #endregion

        #region Public Backing field properties

        public bool IsVisibleDelete
        {
            get { return _isVisibleDelete; }
            set { SetProperty<bool>(ref _isVisibleDelete, value); }
        }

        public string TimesheetEntryDate
        {
            get { return _timesheetEntryDate; }
            set { SetProperty<string>(ref _timesheetEntryDate, value); }
        }

        /// <summary>
        /// Set by the date list through its SelectedItem binding and by SetTimesheetEntryValue. A
        /// non-null date is copied to the displayed date, and on hourly-with-detail sheets it also
        /// seeds both the in and out fields with that day. It reads TimesheetDetailObj, so the
        /// sheet must already be assigned when this runs.
        /// </summary>
        public string SelectedTimesheetEntryDates
        {
            get { return _selectedTimesheetEntryDates; }
            set
            {
                try
                {
                    SetProperty<string>(ref _selectedTimesheetEntryDates, value);
                    if (value != null)
                    {
                        TimesheetEntryDate = value;
                        if (TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.HourlyWithDetail)
                        {
                                InDate = TimesheetEntryDate;
                                OutDate = TimesheetEntryDate;
                                // Convert.ToDateTime reads the chosen day at midnight, so adding 9
                                // and 17 hours gives the default 09:00 AM and 05:00 PM shift as
                                // 12-hour text.
                                InTime = Convert.ToDateTime(TimesheetEntryDate).AddHours(9).ToString("hh:mm tt");
                                OutTime = Convert.ToDateTime(TimesheetEntryDate).AddHours(17).ToString("hh:mm tt");

                        }
                        // Choosing a new date drops the pay code, track code and units chosen
                        // before. Pay codes are requested for a given date and track codes are
                        // filtered by it, so earlier choices may not apply.
                        ResetTimesheetEntry();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        public string InDate
        {
            get { return _inDate; }
            set { SetProperty<string>(ref _inDate, value); }
        }

        public string InTime
        {
            get { return _inTime; }
            set { SetProperty<string>(ref _inTime, value); }
        }

        public string OutDate
        {
            get { return _outDate; }
            set { SetProperty<string>(ref _outDate, value); }
        }

        public string OutTime
        {
            get { return _outTime; }
            set { SetProperty<string>(ref _outTime, value); }
        }

        /// <summary>
        /// Every assignment passes through AllowNumeric before SetNumericProperty stores it, so
        /// typed, listed and restored values are all filtered the same way.
        /// </summary>
        public string Units
        {
            get { return _units; }
            set { SetNumericProperty<string>(ref _units, EntryTextValidation.AllowNumeric(value)); }
        }

        /// <summary>
        /// The getter creates an empty PayCodeInfo on first read, so it never returns null, and the
        /// setter ignores null. A real choice copies its name and unit header into the bound text
        /// properties. On periodic-with-detail sheets it also rebuilds the whole form, because the
        /// chosen code's IsUnitsDropdownVisibleForPeriodicDetail decides whether units are typed or
        /// picked from a list.
        /// </summary>
        public PayCodeInfo SelectedPayCode
        {
            get { return _selectedPayCode ?? (_selectedPayCode = new PayCodeInfo()); }
            set
            {
                if (value != null)
                {
                    SetProperty<PayCodeInfo>(ref _selectedPayCode, value);
                    PayCode = value.PayCodeName;
                    UnitHeader = value.UnitHeader;

                    // Null only when the constructor was given no sheet details.
                    if (TimesheetDetailObj != null)
                    {
                        if (TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.PeriodicWithDetail)
                        {
                            LoadPeriodicWithDetail();
                        }
                    }
                }
            }
        }

        public string PayCode
        {
            get { return _payCode; }
            set { SetProperty<string>(ref _payCode, value); }
        }

        public string UnitHeader
        {
            get { return _unitHeader; }
            set { SetProperty<string>(ref _unitHeader, value); }
        }

        /// <summary>
        /// Like SelectedPayCode, the getter never returns null and a null assignment is ignored. A
        /// chosen code only updates the bound TrackCode text.
        /// </summary>
        public ProjectTrackCode SelectedTrackCode
        {
            get { return _selectedTrackCode ?? (_selectedTrackCode = new ProjectTrackCode()); }
            set
            {
                if (value != null)
                {
                    SetProperty<ProjectTrackCode>(ref _selectedTrackCode, value);
                    TrackCode = value.TrackCodeName;

                }
            }
        }

        /// <summary>
        /// Receives the item picked from the preset units list (mode 4) and forwards it to Units.
        /// Units is what the drop-down displays and what save sends.
        /// </summary>
        public string SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                SetProperty<string>(ref _selectedUnit, value);
                Units = value;
            }
        }

        public string TrackCode
        {
            get { return _trackCode; }
            set { SetProperty<string>(ref _trackCode, value); }
        }

        /// <summary>
        /// Milestone pay total. The text is first converted from the user's number format to a
        /// number, with empty text counting as zero. A value above 999999999, for example one
        /// converting to 1000000000, is dropped and the field keeps its previous text. Accepted
        /// input is stored after AllowNumeric filtering, not as the converted number.
        /// </summary>
        public string PayTotal
        {
            get { return _payTotal; }
            set
            {
                var convertedAmount = CultureUtility.ConvertSpecificLanguageToEnglishForNumber(!string.IsNullOrEmpty(value) ? value : "0");
                if (convertedAmount <= 999999999)
                {
                    SetProperty<string>(ref _payTotal, EntryTextValidation.AllowNumeric(value));
                }

            }
        }

        public bool CustomButtonVisibility
        {
            get { return _customButtonVisibility; }
            set { SetProperty<bool>(ref _customButtonVisibility, value); }
        }

        public List<string> TimesheetEntryDatesList
        {
            get { return _timesheetEntryDatesList; }
            set { _timesheetEntryDatesList = value; }
        }

        public bool IsMealBreak
        {
            get { return _isMealBreak; }
            set { SetProperty<bool>(ref _isMealBreak, value); }
        }
        public ObservableCollection<UserDefinedFields> TimeDetailCustomFields
        {
            get { return _timeDetailCustomFields; }
            set { SetProperty<ObservableCollection<UserDefinedFields>>(ref _timeDetailCustomFields, value); }
        }
        /// <summary>
        /// Created on first read so it is never null. LoadPayCodeRequest replaces the whole
        /// collection, and mode 2 assigns it as ItemsSource only after that call has returned.
        /// </summary>
        public ObservableCollection<PayCodeInfo> EntryPaycodeList
        {
            get { return _entryPaycodeList ?? (_entryPaycodeList = new ObservableCollection<PayCodeInfo>()); }
            set { SetProperty<ObservableCollection<PayCodeInfo>>(ref _entryPaycodeList, value); }
        }
        /// <summary>
        /// Created on first read and then refilled in place by LoadTrackCodeRequest. Mode 3 binds
        /// to it by name, so the list page follows those changes.
        /// </summary>
        public ObservableCollection<ProjectTrackCode> EntryTrackcodeList
        {
            get { return _entryTrackcodeList ?? (_entryTrackcodeList = new ObservableCollection<ProjectTrackCode>()); }
            set { SetProperty<ObservableCollection<ProjectTrackCode>>(ref _entryTrackcodeList, value); }
        }
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set
            {
                SetProperty<ContentView>(ref _confirmPopUpContentView, value);
            }
        }

        #endregion
        #region Backing Only Properties
        /// <summary>
        /// Builds a new four-item list on every read through GetPeriodicWithDetailUnits. Mode 4
        /// binds to it as the preset units choices.
        /// </summary>
        public List<string> PeriodicWithDetailUnits
        {
            get { return GetPeriodicWithDetailUnits(); }
        }
        public Grid TimesheetEntryGrid
        {
            get { return _timesheetEntryGrid; }
            set { SetProperty<Grid>(ref _timesheetEntryGrid, value); }
        }
        public Grid FooterButtonsContent
        {
            // Created on first read; LoadFooterButton replaces it with the real footer during
            // construction.
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty<Grid>(ref _footerButtonsContent, value); }
        }
        public ListView CommonListView
        {
            // Created on first read so the selection page always has a list to show.
            // LoadCommonList swaps in a configured one before navigating.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set
            {
                SetProperty<ListView>(ref _commonListView, value);
            }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Builds the page for a new entry when timesheetEntry is null and for editing otherwise.
        /// The sheet must be stored before SetTimesheetEntryValue, whose date setter reads the
        /// sheet type. Entry values are restored before the grid is built, so the
        /// periodic-with-detail layout sees the restored pay code. IsVisibleDelete is set before
        /// LoadFooterButton, which reads it to decide whether to add a delete button.
        /// </summary>
        public TimesheetEntryPageViewModel(TimesheetDetailsResponse timesheetDetailData, TimesheetEntry timesheetEntry = null, Timesheet selectedTimesheet = null)
        {
            try
            {
                // The header is the same edit-entry resource text whether an entry is being added
                // or edited.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Edit_Timesheet_Entry");
                TimesheetDetailObj = timesheetDetailData;
                selectedTimesheetobj = selectedTimesheet;
                if (timesheetEntry != null)
                {
                    previousTimesheetEntryObj = timesheetEntry;
                    IsVisibleDelete = true;
                    SetTimesheetEntryValue();
                }
                else
                {
                    IsVisibleDelete = false;
                }
                CustomButtonVisibility = false;
                LoadTimesheetEntryGrid();
                LoadFooterButton();

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region  Commands

        Command _saveTimesheetCommand;
        /// <summary>
        /// Runs CheckValidation first and sends nothing when it fails; the message of the failing
        /// check is shown in an info dialog. A valid form goes on to PrepareDataForSaveTimesheet,
        /// which can still stop on required sheet-level custom fields.
        /// </summary>
        public Command SaveTimesheetCommand
        {
            get
            {
                return _saveTimesheetCommand ?? (_saveTimesheetCommand = new Command(
                        () =>
                        {
                            try
                            {
                                String error = string.Empty;
                                var checkValidation = CheckValidation(out error);

                                if (checkValidation)
                                {
                                    PrepareDataForSaveTimesheet();
                                }
                                else
                                {
                                    DialogService.InfoDailog(error, string.Empty);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }));
            }
            set { _saveTimesheetCommand = value; }
        }

        Command _deleteTimesheetCommand;
        /// <summary>
        /// Bound to the confirmation popup's OK button. It first hides the popup. It then refuses
        /// to delete while any required sheet-level custom field has an empty value, the same rule
        /// the save path applies; otherwise DeleteTimesheet sends the sheet without this entry.
        /// </summary>
        public Command DeleteTimesheetCommand
        {
            get
            {
                return _deleteTimesheetCommand ?? (_deleteTimesheetCommand = new Command(
                        () =>
                        {
                            try
                            {
                                IsPNHandlingConfirmPopUpVisible = false;
                                if (TimesheetDetailObj.TimesheetCustomFields != null)
                                {
                                    if (TimesheetDetailObj.TimesheetCustomFields.Any(x => x.IsRequired && x.Value == ""))
                                    {
                                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("AddlInfo_Req_timesheet"), "");
                                        return;
                                    }
                                    else
                                    {
                                        DeleteTimesheet();
                                    }
                                }
                                else
                                {
                                    DeleteTimesheet();
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }));
            }
            set { _deleteTimesheetCommand = value; }
        }

        Command _deleteTimesheetConfirmCommand;
        /// <summary>
        /// Bound to the footer delete button. It shows a confirmation popup whose cancel button
        /// runs the base CloseButtonCommand and whose OK button runs DeleteTimesheetCommand, so
        /// nothing is removed until the user confirms.
        /// </summary>
        public Command DeleteTimesheetConfirmCommand
        {
            get
            {
                return _deleteTimesheetConfirmCommand ?? (_deleteTimesheetConfirmCommand = new Command(
                        () =>
                        {
                            try
                            {
                                ConfirmPopUpContentView = null;
                                IsPNHandlingConfirmPopUpVisible = true;

                                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                                   CultureUtility.GetResxNameByValue("Confirm_BTN"),
                                   CultureUtility.GetResxNameByValue("Confirm_Delete"),
                                   CultureUtility.GetResxNameByValue("Btn_OK"),
                                   CultureUtility.GetResxNameByValue("Cancel"), true, App.IsUSerLoggedIn)
                                {

                                    CancelButtonCommand = CloseButtonCommand,
                                    OkButtonCommand = DeleteTimesheetCommand
                                };

                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }));
            }
            set { _deleteTimesheetConfirmCommand = value; }
        }

        ICommand _timesheetEntryDateSelectedCommand;
        /// <summary>
        /// Opens the date list after fetching the sheet's entry dates. The can-execute check reads
        /// IsBusy, which the fetch sets while its service call is in flight.
        /// </summary>
        public ICommand TimesheetEntryDateSelectedCommand
        {
            get
            {
                return _timesheetEntryDateSelectedCommand ?? (_timesheetEntryDateSelectedCommand = new Command(
                                           (obj) =>
                                           {
                                               try
                                               {

                                                   LoadTimesheetEntry();

                                               }
                                               catch (Exception ex)
                                               {
                                                   LoggerService.LogException(ex);
                                               }
                                           }, (_) => !IsBusy
                                           ));
            }
            set { _timesheetEntryDateSelectedCommand = value; }
        }

        ICommand _payCodeSelectedCommand;
        /// <summary>
        /// Opens the pay code list after fetching the codes for the chosen date. Like the other
        /// drop-down commands, its can-execute check reads IsBusy.
        /// </summary>
        public ICommand PayCodeSelectedCommand
        {
            get
            {
                return _payCodeSelectedCommand ?? (_payCodeSelectedCommand = new Command(
                                               (obj) =>
                                               {
                                                   try
                                                   {
                                                       LoadPayCodeRequest();
                                                   }
                                                   catch (Exception ex)
                                                   {
                                                       LoggerService.LogException(ex);
                                                   }
                                               }, (_) => !IsBusy
                                               ));
            }
            set { _payCodeSelectedCommand = value; }
        }

        ICommand _trackCodeSelectedCommand;
        /// <summary>
        /// Opens the track code list after fetching and date-filtering the project's codes.
        /// </summary>
        public ICommand TrackCodeSelectedCommand
        {
            get
            {
                return _trackCodeSelectedCommand ?? (_trackCodeSelectedCommand = new Command(
                                           (obj) =>
                                           {
                                               try
                                               {
                                                   LoadTrackCodeRequest();
                                               }
                                               catch (Exception ex)
                                               {
                                                   LoggerService.LogException(ex);
                                               }
                                           }, (_) => !IsBusy
                                           ));
            }
            set { _trackCodeSelectedCommand = value; }
        }

        ICommand _unitsCommand;
        /// <summary>
        /// Opens the preset units list (mode 4) directly, with no service call, because its choices
        /// come from PeriodicWithDetailUnits.
        /// </summary>
        public ICommand UnitsCommand
        {
            get
            {
                return _unitsCommand ?? (_unitsCommand = new Command(
                                           (obj) =>
                                           {
                                               try
                                               {
                                                   LoadCommonList(4);
                                               }
                                               catch (Exception ex)
                                               {
                                                   LoggerService.LogException(ex);
                                               }
                                           }, (_) => !IsBusy
                                           ));
            }
            set { _unitsCommand = value; }
        }
        ICommand _selectedItemCommand;
        /// <summary>
        /// Attached to every selection list's ItemTapped event. The chosen item reaches this view
        /// model through the SelectedItem binding set in LoadCommonList, so this command only
        /// leaves the list page.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>(
                                            (obj) =>
                                            {
                                                try
                                                {
                                                    AppNavigationService.GoBack();
                                                }
                                                catch (Exception ex)
                                                {
                                                    LoggerService.LogException(ex);
                                                }
                                            }, (_) => !IsBusy
                                            ));
            }
            set { _selectedItemCommand = value; }
        }
        ICommand _clearCommand;
        /// <summary>
        /// Each drop-down's clear button passes its CommandParameter string here, and
        /// HandleClearCommand matches that string case-insensitively.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command<string>(
                                                                HandleClearCommand
                                                                ));
            }
            set
            {
                _clearCommand = value;
            }
        }

        ICommand _timesheetCustomFieldsCommand;
        /// <summary>
        /// Opens the custom fields page on the main thread and passes the TimeDetailCustomFields
        /// collection reference, not a copy. The periodic-with-detail save later copies that same
        /// collection into the new entry.
        /// </summary>
        public ICommand TimesheetCustomFieldsCommand
        {
            get
            {
                return _timesheetCustomFieldsCommand ?? (_timesheetCustomFieldsCommand = new Command(
                                            () =>
                                            {
                                                try
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        TitleName = CultureUtility.GetResxNameByValue("Custom_Fields");
                                                        AppNavigationService.NavigateTo(new CustomFieldsPageViewModel(TimeDetailCustomFields), false);

                                                    });

                                                }
                                                catch (Exception ex)
                                                {
                                                    LoggerService.LogException(ex);
                                                }
                                            }));
            }
            set { _timesheetCustomFieldsCommand = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Chooses the form layout from the sheet type. An unknown type or a null sheet leaves
        /// TimesheetEntryGrid as it was.
        /// </summary>
        void LoadTimesheetEntryGrid()
        {
            if (TimesheetDetailObj != null)
            {
                switch (TimesheetDetailObj.TimesheetTypeID)
                {
                    case (int)TimesheetType.Hourly:
                    {
                        LoadHourly();
                        break;
                    }
                    case (int)TimesheetType.HourlyWithDetail:
                    {
                        LoadHourlyWithDetail();
                        break;
                    }
                    case (int)TimesheetType.Periodic:
                    {
                        LoadPeriodic();
                        break;
                    }
                    case (int)TimesheetType.PeriodicWithDetail:
                    {
                        LoadPeriodicWithDetail();
                        break;
                    }
                    case (int)TimesheetType.Milestone:
                    {
                        LoadMilestone();
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the host service for the dates this entry may use, keyed by the sheet's ending
        /// date, project and logged-on user. Success stores the dates. Failure shows the service
        /// message but still opens the list, which then shows whatever dates were stored before, or
        /// none.
        /// </summary>
        void LoadTimesheetEntry()
        {

            try
            {
                IsBusy = true;


                var timesheetEntryDate = new TimesheetEntryDateRequest()
                {
                    TimesheetEndingDate = TimesheetDetailObj.EndDt,
                    ProjectID = TimesheetDetailObj.ProjectID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };
                // The rest of the flow runs in this response callback, including opening the list.
                // IsBusy is cleared in its finally block, so it stays set until the response has
                // been handled.
                ServiceCaller.CallHostService<TimesheetEntryDateRequest, EntryDateResponse>(timesheetEntryDate, "GetTimesheetEntryDatesRequest", responseEntry =>
                  {
                      try
                      {
                          if (responseEntry.ResultSuccess)
                          {
                              TimesheetEntryDatesList = responseEntry.TimesheetEntryDates;
                          }
                          else
                          {
                              DialogService.ShowMessage(responseEntry, "");
                          }
                          LoadCommonList(1);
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

        /// <summary>
        /// Builds one list row: a label followed by a divider. The label's binding path depends on
        /// tabSelected. Modes 1 and 4 list plain strings and bind to the item itself ('.'), mode 2
        /// binds PayCodeName and mode 3 binds TrackCodeName. Any other mode leaves the label
        /// unbound.
        /// </summary>
        StackLayout GetDateEntryTemplate()
        {
            var mainGrid = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"] };
            var label = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"] };

            switch (tabSelected)
            {
                case 1:
                {
                    label.AutomationId = "TimesheetCommonListEntryDate";
                    label.SetBinding(Label.TextProperty, ".");
                    break;
                }
                case 2:
                {
                    label.AutomationId = "TimesheetCommonListEntryPayCodeName";
                    label.SetBinding(Label.TextProperty, "PayCodeName");
                    break;
                }
                case 3:
                {
                    label.SetBinding(Label.TextProperty, "TrackCodeName");
                    label.AutomationId = "TimesheetCommonListEntryTrackCode";
                    break;
                }
                case 4:
                {
                    label.AutomationId = "TimesheetCommonListEntryUnits";
                    label.SetBinding(Label.TextProperty, ".");
                    break;
                }
                default:
                {
                    break;
                }

            }

            mainGrid.Children.Add(label);
            var boxView = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"] };

            mainGrid.Children.Add(boxView);
            return mainGrid;
        }

        /// <summary>
        /// Rebuilds the shared selection list for one mode and opens it on a new
        /// DynamicSelectionPage with this view model as context. Because of that context, the
        /// SelectedItem bindings by name write straight into the properties above. tabSelected is
        /// set first because the item template reads it when cells are created.
        /// </summary>
        void LoadCommonList(int option = 0)
        {
            tabSelected = option;
            DataTemplate DateTemplate = new DataTemplate(() =>
            {

                var cell = new ViewCell
                {
                    View = GetDateEntryTemplate()
                };

                return cell;
            });
            // A new ListView each time starts with no items, bindings or behaviors left from an
            // earlier mode.
            CommonListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,

                ItemTemplate = DateTemplate,
                AutomationId = "TimesheetEntryCommonList",
            };
            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });
            // Modes 1 and 2 assign the current list object directly. Modes 3 and 4 bind by
            // property name, so they read the property through the binding instead of taking a
            // one-time snapshot.
            switch (tabSelected)
            {
                case 1:
                {
                    TitleName = CultureUtility.GetResxNameByValue("Select_Date");
                    CommonListView.ItemsSource = TimesheetEntryDatesList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedTimesheetEntryDates");
                    break;
                }
                case 2:
                {
                    TitleName = CultureUtility.GetResxNameByValue("Select_Pay_Code");
                    CommonListView.ItemsSource = EntryPaycodeList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedPayCode");
                    break;
                }
                case 3:
                {
                    TitleName = CultureUtility.GetResxNameByValue("Select_Track_Code");
                    // Bound by name so the page shows EntryTrackcodeList as LoadTrackCodeRequest
                    // has just refilled it.
                    CommonListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "EntryTrackcodeList");

                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedTrackCode");
                    break;
                }
                case 4:
                {
                    TitleName = CultureUtility.GetResxNameByValue("Select");
                    CommonListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PeriodicWithDetailUnits");
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedUnit");
                    break;
                }
                    
                default:
                {
                    break;
                }
            }

            // Navigation is posted to the main thread; this method is also reached from the
            // service callbacks of the date, pay code and track code requests.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo(new DynamicSelectionPage(), this);
            });

        }

        /// <summary>
        /// Requests the pay codes valid for the chosen date, sheet ending date, project and sheet
        /// type. Convert.ToDateTime of a null date yields DateTime.MinValue, which is what new
        /// entries without a date row send. A successful response with no list keeps the previous
        /// pay codes, and a failure shows the service message. The pay code list opens in every one
        /// of these cases.
        /// </summary>
        void LoadPayCodeRequest()
        {

            try
            {
                IsBusy = true;
                var payCodeRequest = new EntryPayCodeRequest
                {
                    TimesheetEndingDate = TimesheetDetailObj.EndDt,
                    TheDate = Convert.ToDateTime(SelectedTimesheetEntryDates),
                    ProjectID = TimesheetDetailObj.ProjectID,
                    TimesheetTypeID = (int)TimesheetDetailObj.TimesheetTypeID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };
                ServiceCaller.CallHostService<EntryPayCodeRequest, EntryPayCodeRepsonse>(payCodeRequest, "GetPayCodesRequest", responsePayCode =>
                  {
                      try
                      {
                          if (responsePayCode.ResultSuccess)
                          {
                              if (responsePayCode.PayCodeInfoList != null)
                              {
                                  EntryPaycodeList = responsePayCode.PayCodeInfoList.ToObservableCollection();
                              }
                          }
                          else
                          {
                              DialogService.ShowMessage(responsePayCode, "");
                          }
                          LoadCommonList(2);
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

        /// <summary>
        /// Requests the project's track codes for the sheet's ending date and type. It then
        /// rebuilds EntryTrackcodeList in place, keeping only the first code for each TrackCodeID.
        /// </summary>
        void LoadTrackCodeRequest()
        {
            try
            {
                IsBusy = true;
                var trackCodeRequest = new EntryTrackCodeRequest
                {
                    ProjectID = TimesheetDetailObj.ProjectID,
                    TimesheetEndingDate = TimesheetDetailObj.EndDt,
                    TimesheetTypeID = (int)TimesheetDetailObj.TimesheetTypeID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<EntryTrackCodeRequest, EntryTrackCodeResposne>(trackCodeRequest, "GetProjectTrackCodesRequest", responseTrackCode =>
                  {
                      try
                      {
                          if (responseTrackCode.ResultSuccess)
                          {
                              // Cleared before refilling so codes offered for an earlier date do
                              // not remain. On a failed call the list is left as it was.
                              EntryTrackcodeList.Clear();
                              foreach (var tkcode in responseTrackCode.ProjectTrackCodes)
                              {
                                  // Sheets without a date field have no chosen date, so every code
                                  // is offered without the effective-date filter.
                                  if (string.IsNullOrEmpty(SelectedTimesheetEntryDates))
                                  {
                                      if (!EntryTrackcodeList.Any(p => p.TrackCodeID == tkcode.TrackCodeID))
                                      {
                                          EntryTrackcodeList.Add(tkcode);
                                      }
                                      continue;
                                  }
                                  // With a chosen date, a code is offered only when the date lies
                                  // within its effective range, both ends inclusive, and a missing
                                  // end counts as open. For example, a code from day 1 to day 10
                                  // is offered for days 1 through 10 and skipped for day 11; a
                                  // code with only a start is offered from that day on.
                                  if (!string.IsNullOrEmpty(tkcode.StartEffectiveDate) && !string.IsNullOrEmpty(tkcode.EndEffectiveDate))
                                  {
                                      if (Convert.ToDateTime(SelectedTimesheetEntryDates) >= Convert.ToDateTime(tkcode.StartEffectiveDate) &&
                                          Convert.ToDateTime(SelectedTimesheetEntryDates) <= Convert.ToDateTime(tkcode.EndEffectiveDate) &&
                                          !EntryTrackcodeList.Any(p => p.TrackCodeID == tkcode.TrackCodeID))
                                      {
                                          EntryTrackcodeList.Add(tkcode);
                                      }
                                  }
                                  else if (string.IsNullOrEmpty(tkcode.StartEffectiveDate) && !string.IsNullOrEmpty(tkcode.EndEffectiveDate))
                                  {
                                      if (Convert.ToDateTime(SelectedTimesheetEntryDates) <= Convert.ToDateTime(tkcode.EndEffectiveDate) &&
                                          !EntryTrackcodeList.Any(p => p.TrackCodeID == tkcode.TrackCodeID))
                                      {
                                          EntryTrackcodeList.Add(tkcode);
                                      }
                                  }
                                  else if (!string.IsNullOrEmpty(tkcode.StartEffectiveDate) && string.IsNullOrEmpty(tkcode.EndEffectiveDate))
                                  {
                                      if (Convert.ToDateTime(SelectedTimesheetEntryDates) >= Convert.ToDateTime(tkcode.StartEffectiveDate) &&
                                          !EntryTrackcodeList.Any(p => p.TrackCodeID == tkcode.TrackCodeID))
                                      {
                                          EntryTrackcodeList.Add(tkcode);
                                      }
                                  }
                                  // A code with neither effective date is offered for every date.
                                  // This test is true only when none of the three branches above
                                  // applied.
                                  if (string.IsNullOrEmpty(tkcode.StartEffectiveDate) && string.IsNullOrEmpty(tkcode.EndEffectiveDate))
                                  {
                                      if (!EntryTrackcodeList.Any(p => p.TrackCodeID == tkcode.TrackCodeID))
                                      {
                                          EntryTrackcodeList.Add(tkcode);
                                      }
                                  }
                              }
                          }
                          else
                          {
                              DialogService.ShowMessage(responseTrackCode, "");
                          }
                          LoadCommonList(3);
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

        /// <summary>
        /// Returns false, with a resource message in error, when the form cannot be saved.
        /// Hourly-with-detail sheets need both in and out dates. On all types except milestone and
        /// periodic, units may be empty but may not exceed 24: '8' passes and '25' fails. These two
        /// checks return at once. Otherwise the last check decides: it fails when a required
        /// per-entry custom field has an empty value and passes when there are no custom fields.
        /// </summary>
        bool CheckValidation(out string error)
        {
            bool resultCheck = true;
            error = string.Empty;
            if (TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.HourlyWithDetail)
            {
                if (string.IsNullOrEmpty(OutDate) || string.IsNullOrEmpty(InDate))
                {
                    resultCheck = false;
                    error = CultureUtility.GetResxNameByValue("Please_select_Time_Zone");
                    return resultCheck;
                }
                else
                {
                    resultCheck = true;
                }
            }

            if (TimesheetDetailObj.TimesheetTypeID != (short)TimesheetType.Milestone && TimesheetDetailObj.TimesheetTypeID != (short)TimesheetType.Periodic)
            {
                if (string.IsNullOrEmpty(Units) || Convert.ToDouble(Units) > 24)
                {
                    if (string.IsNullOrEmpty(Units))
                    {
                        resultCheck = true;
                    }
                    else
                    {
                        resultCheck = false;
                        error = CultureUtility.GetResxNameByValue("twentyFour_hours_perday");
                        return resultCheck;
                    }
                }
                else
                {
                    resultCheck = true;
                }
            }

            if (TimeDetailCustomFields != null)
            {
                if (TimeDetailCustomFields.Any(x => x.IsRequired && x.Value == ""))
                {
                    resultCheck = false;
                    error = CultureUtility.GetResxNameByValue("One_customfields_required");
                }
                else
                {
                    resultCheck = true;
                }
            }
            return resultCheck;


        }

        /// <summary>
        /// Builds a new TimesheetEntry from the form, swaps it into the sheet's entry list in place
        /// of the entry being edited, and sends the whole sheet. The last argument tells
        /// SaveOrSubmitTimesheetRequest whether an existing entry was edited. On failure the swap
        /// is undone, so the sheet's list is as it was before the save.
        /// </summary>
        void PrepareDataForSaveTimesheet()
        {
            try
            {
                IsBusy = true;
                // Required sheet-level custom fields are checked here, separately from the
                // per-entry fields checked by CheckValidation. IsBusy is cleared before returning
                // because no request is made.
                if (TimesheetDetailObj.TimesheetCustomFields != null)
                {
                    if (TimesheetDetailObj.TimesheetCustomFields.Any(x => x.IsRequired && x.Value == ""))
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("AddlInfo_Req_timesheet"), "");
                        IsBusy = false;
                        return;
                    }
                }

                var newTimesheetEntry = new TimesheetEntry();
                // SelectedPayCode's getter never returns null, so this reads the rate type of
                // whatever PayCodeInfo is held; that is an empty one when no code was chosen.
                newTimesheetEntry.PayCodeRateTypeID = ((short)SelectedPayCode.PayCodeRateTypeID);
                // The pay code ID is sent only while the pay code text is non-empty. A code
                // cleared with the clear button is therefore not sent, even though SelectedPayCode
                // still holds it; the track code below follows the same rule.
                if (!string.IsNullOrEmpty(PayCode))
                {
                    if (SelectedPayCode != null)
                    {
                        newTimesheetEntry.PayCodeID = SelectedPayCode.PayCodeID;
                    }
                }
                if (!string.IsNullOrEmpty(TrackCode))
                {
                    if (SelectedTrackCode != null)
                    {
                        newTimesheetEntry.TrackCodeID = SelectedTrackCode.TrackCodeID;
                    }
                }

                // Dates are stored in English form through CultureUtility. New entries without a
                // date row send DateTime.MinValue.
                newTimesheetEntry.TimesheetEntryDate = !string.IsNullOrEmpty(SelectedTimesheetEntryDates) ? CultureUtility.GetDateValueInEnglish(SelectedTimesheetEntryDates) : DateTime.MinValue;

                // Hourly-with-detail entries always send no break time. Other types send the meal
                // break switch, which is shown only on hourly sheets where IsCANV is set.
                newTimesheetEntry.HasBreakTime = TimesheetDetailObj.TimesheetTypeID != (int)TimesheetType.HourlyWithDetail ? IsMealBreak : false;

                // Sick time tracking defaults to false when the sheet carries no accrual data.
                newTimesheetEntry.SickTimeAccrualTracking = TimesheetDetailObj.SickTimeAccrualBalanceData != null ? TimesheetDetailObj.SickTimeAccrualBalanceData.SickTimeAccrualTracking : false;

                if (TimesheetDetailObj.TimesheetTypeID == (int)TimesheetType.PeriodicWithDetail)
                {
                    // TimeDetailCustomFields is filled by AddCustomFieldButton, which the
                    // periodic-with-detail layout always runs, so it is set before this copy.
                    newTimesheetEntry.TimeDetailCustomFields = TimeDetailCustomFields.ToList();
                }

                // IsNewTimeEntry mirrors the header's IsCopyPrevious flag, which a successful save
                // clears.
                newTimesheetEntry.IsNewTimeEntry = selectedTimesheetobj.IsCopyPrevious;

                switch (TimesheetDetailObj.TimesheetTypeID)
                {
                    case (int)TimesheetType.Hourly:
                    {
                        newTimesheetEntry.Units = Units;
                        // The break answer is copied onto every entry of the same day already in
                        // the list, so all entries for that date carry the same value.
                        foreach (var time in TimesheetDetailObj.TimeSheetEntryList)
                        {
                            if (time.TimesheetEntryDate == newTimesheetEntry.TimesheetEntryDate)
                            {
                                time.HasBreakTime = newTimesheetEntry.HasBreakTime;
                            }
                        }
                        break;
                    }
                    case (int)TimesheetType.HourlyWithDetail:
                    {
                        // The day comes from the date field and the clock time from the time
                        // field. For example, an in date of some day with an in time of '09:30 AM'
                        // gives that day at 09:30:00.
                        var inDate = Convert.ToDateTime(InDate);
                        var inTime = Convert.ToDateTime(InTime);
                        newTimesheetEntry.StartTime = new DateTime(inDate.Year,
                            inDate.Month,
                            inDate.Day,
                            inTime.Hour,
                            inTime.Minute,
                            inTime.Second);

                        var outDate = Convert.ToDateTime(OutDate);
                        var outTime = Convert.ToDateTime(OutTime);
                        newTimesheetEntry.EndTime = new DateTime(outDate.Year,
                            outDate.Month,
                            outDate.Day,
                            outTime.Hour,
                            outTime.Minute,
                            outTime.Second);

                        break;
                    }
                    case (int)TimesheetType.Periodic:
                    {
                        newTimesheetEntry.Units = Units;
                        break;
                    }
                    case (int)TimesheetType.PeriodicWithDetail:
                    {
                        newTimesheetEntry.Units = Units;
                        break;
                    }

                    case (int)TimesheetType.Milestone:
                    {
                        newTimesheetEntry.Units = Units;
                        // Milestone entries also send the pay total text as entered.
                        newTimesheetEntry.PayRateTotal = PayTotal;
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }


                // When adding, previousTimesheetEntryObj is null, and List.Remove of null removes
                // nothing unless the list holds a null.
                TimesheetDetailObj.TimeSheetEntryList.Remove(previousTimesheetEntryObj);
                TimesheetDetailObj.TimeSheetEntryList.Add(newTimesheetEntry);

                try
                {
                    // The same action code 1 is passed by both DeleteTimesheet branches.
                    SaveOrSubmitTimesheetRequest(TimesheetDetailObj, selectedTimesheetobj, 1, r =>
                    {
                        if (r.ResultSuccess)
                        {


                            // The header takes the ID returned by the service, and IsCopyPrevious
                            // is cleared so later saves send IsNewTimeEntry as false.
                            selectedTimesheetobj.TimesheetID = r.TimesheetID;
                            selectedTimesheetobj.IsCopyPrevious = false;

                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Validation_Add_Timesheet"), "");



                            // The detail page's view model is found by page name, reloaded from
                            // the updated header, and its secondary tab command is run before this
                            // page is popped.
                            TimesheetDetailPageViewModel previousPageViewModel = AppNavigationService.GetCurrentPage("timesheetdetailpage").BindingContext as TimesheetDetailPageViewModel;
                            previousPageViewModel.SetTimesheetDetailsInitialData(selectedTimesheetobj, false, true);
                            previousPageViewModel.SecondaryTabCommand.Execute(null);
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.ShowMessage(r, "");
                            IsBusy = false;
                            // Undoes the swap. When adding, previousTimesheetEntryObj is null, so
                            // the Add below puts a null into the list and RemoveAll takes it out
                            // again, leaving the list without the new entry.
                            TimesheetDetailObj.TimeSheetEntryList.Remove(newTimesheetEntry);
                            TimesheetDetailObj.TimeSheetEntryList.Add(previousTimesheetEntryObj);
                            TimesheetDetailObj.TimeSheetEntryList.RemoveAll(p => p == null) ;
                        }
                    }, (previousTimesheetEntryObj != null));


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

        }

        /// <summary>
        /// Removes the entry being edited from the sheet's list and sends the whole sheet with the
        /// edit flag set. Success refreshes the detail page and navigates back, as a save does.
        /// Failure shows the service message and appends the entry again at the end of the list.
        /// Both branches send the same request and differ only in whether IsBusy is cleared before
        /// or after the message.
        /// </summary>
        void DeleteTimesheet()
        {
            try
            {
                if (TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.HourlyWithDetail || TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.PeriodicWithDetail)
                {
                    TimesheetDetailObj.TimeSheetEntryList.Remove(previousTimesheetEntryObj);
                    IsBusy = true;
                    try
                    {
                        SaveOrSubmitTimesheetRequest(TimesheetDetailObj, selectedTimesheetobj, 1, r =>
                        {
                            if (r.ResultSuccess)
                            {


                                selectedTimesheetobj.TimesheetID = r.TimesheetID;
                                selectedTimesheetobj.IsCopyPrevious = false;

                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Validation_Removed_Timesheet"), "");



                                TimesheetDetailPageViewModel previousPageViewModel = AppNavigationService.GetCurrentPage("timesheetdetailpage").BindingContext as TimesheetDetailPageViewModel;
                                previousPageViewModel.SetTimesheetDetailsInitialData(selectedTimesheetobj, false, true);
                                previousPageViewModel.SecondaryTabCommand.Execute(null);
                                AppNavigationService.GoBack();
                            }
                            else
                            {
                                DialogService.ShowMessage(r, "");
                                IsBusy = false;
                                TimesheetDetailObj.TimeSheetEntryList.Add(previousTimesheetEntryObj);

                            }
                        }, true);


                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {

                    TimesheetDetailObj.TimeSheetEntryList.Remove(previousTimesheetEntryObj);
                    IsBusy = true;
                    try
                    {
                        SaveOrSubmitTimesheetRequest(TimesheetDetailObj, selectedTimesheetobj, 1, r =>
                        {
                            if (r.ResultSuccess)
                            {


                                selectedTimesheetobj.TimesheetID = r.TimesheetID;
                                selectedTimesheetobj.IsCopyPrevious = false;

                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Validation_Removed_Timesheet"), "");



                                TimesheetDetailPageViewModel previousPageViewModel = AppNavigationService.GetCurrentPage("timesheetdetailpage").BindingContext as TimesheetDetailPageViewModel;
                                previousPageViewModel.SetTimesheetDetailsInitialData(selectedTimesheetobj, false, true);
                                previousPageViewModel.SecondaryTabCommand.Execute(null);
                                AppNavigationService.GoBack();
                            }
                            else
                            {
                                IsBusy = false;
                                DialogService.ShowMessage(r, "");
                                TimesheetDetailObj.TimeSheetEntryList.Add(previousTimesheetEntryObj);

                            }
                        }, true);


                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Copies an existing entry into the form fields. SelectedTimesheetEntryDates is set first
        /// because its setter clears pay code, track code and units and, on hourly-with-detail
        /// sheets, writes default times. The lines that follow then overwrite all of those with the
        /// stored values.
        /// </summary>
        void SetTimesheetEntryValue()
        {

            try
            {
                TimesheetEntryDate = previousTimesheetEntryObj.TimesheetEntryDateDisplay;
                SelectedTimesheetEntryDates = previousTimesheetEntryObj.TimesheetEntryDateDisplay;

                // Only the name, ID and units-dropdown flag are restored, and a null stored ID
                // becomes 0. Other PayCodeInfo members, such as the unit header, keep their
                // defaults until a code is picked from the list.
                SelectedPayCode = new PayCodeInfo
                {
                    PayCodeName = previousTimesheetEntryObj.PayCodeName,
                    PayCodeID = previousTimesheetEntryObj.PayCodeID ?? 0,
                    IsUnitsDropdownVisibleForPeriodicDetail = previousTimesheetEntryObj.IsUnitsDropdownVisibleForPeriodicDetail
                };

                SelectedTrackCode = new ProjectTrackCode
                {
                    TrackCodeName = previousTimesheetEntryObj.TrackCodeName,
                    TrackCodeID = previousTimesheetEntryObj.TrackCodeID ?? 0
                };
                Units = previousTimesheetEntryObj.Units;

                if (TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.HourlyWithDetail)
                {
                    // A start date equal to DateTime.MinValue's date means no time was stored, so
                    // the in date keeps the value the date setter gave it. The time of day is
                    // still taken from StartTime and formatted with the invariant culture, which
                    // gives AM and PM markers.
                    InDate = previousTimesheetEntryObj.StartTime.Date != DateTime.MinValue.Date ? previousTimesheetEntryObj.StartTime.ToString("dd-MMM-yyyy") : InDate;
                    InTime = previousTimesheetEntryObj.StartTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                    OutDate = previousTimesheetEntryObj.EndTime.Date != DateTime.MinValue.Date ? previousTimesheetEntryObj.EndTime.ToString("dd-MMM-yyyy") : OutDate;
                    OutTime = previousTimesheetEntryObj.EndTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                }
                if (TimesheetDetailObj.TimesheetTypeID == (short)TimesheetType.Milestone)
                {
                    PayTotal = previousTimesheetEntryObj.PayRateTotal;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

       

        /// <summary>
        /// Rebuilds the periodic-with-detail form from row zero; it runs at construction and again
        /// whenever a pay code is chosen. With a track code the rows are: date 0, pay code 1, track
        /// code 2, units label 3 and field 4, custom fields button 5. Without a track code each
        /// later row moves up by one.
        /// </summary>
        void LoadPeriodicWithDetail(bool isEditable = false)
        {
            try
            {
                rowID = 0;

                TimesheetEntryGrid = new Grid { Padding = new Thickness(0, 0, 0, 0), RowSpacing = 0 };


                AddEntryDateInGrid(rowID);
                rowID = rowID + 1;
                AddPayCodeInGrid(rowID);
                rowID = rowID + 1;
                if (TimesheetDetailObj.HasTrackCode)
                {
                    AddTrackCodeInGrid(rowID);
                    rowID = rowID + 1;
                }
                // Codes flagged IsUnitsDropdownVisibleForPeriodicDetail get the preset units
                // drop-down and all others a free text entry. The isEditable argument passed in is
                // always overwritten here.
                if (SelectedPayCode != null && SelectedPayCode.IsUnitsDropdownVisibleForPeriodicDetail)
                {
                    isEditable = false;
                }
                else
                {
                    isEditable = true;
                }
                AddUnitsInGrid(rowID, isEditable);
                // The units field takes two rows, label and entry, so the button row is two past
                // the units label.
                rowID = rowID + 2;

                AddCustomFieldButton(rowID);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Hourly form: date at 0, pay code at 1, track code at 2 when present, then the units
        /// label and field. On IsCANV sheets the meal break switch goes two rows below the units
        /// label, so with a track code units sit at 3 and 4 and the meal break at 5. New entries
        /// start with the switch on, and edited entries take the stored MealBreakTakenVisibility.
        /// </summary>
        void LoadHourly()
        {
            try
            {
                // rowID is not reset here. This layout is built only from the constructor, and it
                // starts from the field's initial zero.
                TimesheetEntryGrid = new Grid { Padding = new Thickness(0, 0, 0, 0), RowSpacing = 0 };


                AddEntryDateInGrid(rowID);
                rowID = rowID + 1;
                AddPayCodeInGrid(rowID);
                if (TimesheetDetailObj.HasTrackCode)
                {

                    rowID = rowID + 1;
                    AddTrackCodeInGrid(rowID);
                }
                rowID = rowID + 1;
                AddUnitsInGrid(rowID);


                if (TimesheetDetailObj.IsCANV)
                {
                    rowID = rowID + 2;
                    AddMealBreakInGrid();
                    if (previousTimesheetEntryObj != null)
                    {
                        IsMealBreak = previousTimesheetEntryObj.MealBreakTakenVisibility;
                    }
                    else
                    {
                        IsMealBreak = true;
                    }

                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// After date, pay code and the optional track code, adds four label-and-picker pairs of
        /// two rows each: in date, in time, out date and out time. With a track code the in date
        /// label is row 3 and the out time picker is row 10. The pickers bind to the In/Out text
        /// properties, which SelectedTimesheetEntryDates seeds and which CheckValidation and the
        /// save path read.
        /// </summary>
        void LoadHourlyWithDetail()
        {

            TimesheetEntryGrid = new Grid { Padding = new Thickness(0, 0, 0, 0), RowSpacing = 0 };


            AddEntryDateInGrid(rowID);
            rowID = rowID + 1;
            AddPayCodeInGrid(rowID);
            rowID = rowID + 1;
            if (TimesheetDetailObj.HasTrackCode)
            {
                AddTrackCodeInGrid(rowID);
                rowID = rowID + 1;
            }
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var inDateLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],FormattedText = CultureUtility.GetResxNameByValue("In_Date"), AutomationId = "TimesheetEntryPageInDateLabel" };
            Grid.SetRow(inDateLabel, rowID);
            TimesheetEntryGrid.Children.Add(inDateLabel);

            var indateEntry = new TelnotraDatePicker
            {
                DateFormate = "dd-MMM-yy",
                Margin = new Thickness(0, 0, 0, 24),
                AutomationId = "TimesheetEntryPageInDateTELNOTRADatePicker"
            };
            indateEntry.SetBinding(TelnotraDatePicker.TextProperty, "InDate");
            Grid.SetRow(indateEntry, rowID + 1);
            TimesheetEntryGrid.Children.Add(indateEntry);
            rowID = rowID + 2;
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var inTimeLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],FormattedText = CultureUtility.GetResxNameByValue("In_Time"), AutomationId = "TimesheetEntryPageIntImeLabel" };
            Grid.SetRow(inTimeLabel, rowID);
            TimesheetEntryGrid.Children.Add(inTimeLabel);

            var intimeEntry = new TelnotraTimePicker
            {
                Timeformate = "hh:mm tt",

                Margin = new Thickness(0, 0, 0, 24),
                AutomationId = "TimesheetEntryPageInTimePicker"
            };
            intimeEntry.SetBinding(TelnotraTimePicker.TextProperty, "InTime", BindingMode.TwoWay);
            Grid.SetRow(intimeEntry, rowID + 1);
            TimesheetEntryGrid.Children.Add(intimeEntry);

            rowID = rowID + 2;

            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var outDateLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],FormattedText = CultureUtility.GetResxNameByValue("Out_Date"), AutomationId = "TimesheetEntryPageOutDateLabel" };
            Grid.SetRow(outDateLabel, rowID);
            TimesheetEntryGrid.Children.Add(outDateLabel);

            var outdateEntry = new TelnotraDatePicker
            {
                DateFormate = "dd-MMM-yy",
                Margin = new Thickness(0, 0, 0, 24),
                AutomationId = "TimesheetEntryPageOutDate_TELNOTRAPicker"
            };
            outdateEntry.SetBinding(TelnotraDatePicker.TextProperty, "OutDate");
            Grid.SetRow(outdateEntry, rowID + 1);
            TimesheetEntryGrid.Children.Add(outdateEntry);

            rowID = rowID + 2;

            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var outTimeLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],FormattedText = CultureUtility.GetResxNameByValue("Out_Time"), AutomationId = "Timesheet_Entry_Page_OutTime_Label" };
            Grid.SetRow(outTimeLabel, rowID);
            TimesheetEntryGrid.Children.Add(outTimeLabel);

            var outtimeEntry = new TelnotraTimePicker
            {
                Timeformate = "hh:mm tt",
                Margin = new Thickness(0, 0, 0, 24),
                AutomationId = "TimesheetEntryPageOutTimePicker"
            };
            outtimeEntry.SetBinding(TelnotraTimePicker.TextProperty, "OutTime");
            Grid.SetRow(outtimeEntry, rowID + 1);
            TimesheetEntryGrid.Children.Add(outtimeEntry);


        }

        /// <summary>
        /// Periodic form with no date row: pay code at 0, track code at 1 when present, then the
        /// units label and field. On new entries SelectedTimesheetEntryDates stays unset, so track
        /// codes are not date-filtered and the save sends DateTime.MinValue as the entry date.
        /// </summary>
        void LoadPeriodic()
        {
            TimesheetEntryGrid = new Grid { Padding = new Thickness(0, 0, 0, 0), RowSpacing = 0 };


            AddPayCodeInGrid(rowID);
            if (TimesheetDetailObj.HasTrackCode)
            {
                rowID = rowID + 1;
                AddTrackCodeInGrid(rowID);
            }
            rowID = rowID + 1;
            AddUnitsInGrid(rowID);

        }

        /// <summary>
        /// Milestone form with the pay code at 0. With a track code, the track code goes at 2, the
        /// units pair at 3 and 4, and the pay total pair at 5 and 6. Without one, the units pair is
        /// at 2 and 3 and the pay total pair at 4 and 5.
        /// </summary>
        void LoadMilestone()
        {
            TimesheetEntryGrid = new Grid { Padding = new Thickness(0, 0, 0, 0), RowSpacing = 0 };

            AddPayCodeInGrid(rowID);
            rowID = rowID + 2;
            if (TimesheetDetailObj.HasTrackCode)
            {
                AddTrackCodeInGrid(rowID);
                rowID = rowID + 1;
            }
            AddUnitsInGrid(rowID);
            rowID = rowID + 2;

            AddPayTotalGrid(rowID);
        }

        /// <summary>
        /// Adds the date drop-down. Tapping it runs TimesheetEntryDateSelectedCommand, and its
        /// clear button sends 'timesheetentrydate' to HandleClearCommand. It shows
        /// TimesheetEntryDate, which the date setter keeps in step with the chosen date.
        /// </summary>
        void AddEntryDateInGrid(int rowid)
        {
            try
            {
                TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var payCodeEntry = new TelnotraDropDownEntry
                {
                    ClearCommand = ClearCommand,
                    CommandParameter = "timesheetentrydate",
                    Caption = CultureUtility.GetResxNameByValue("Date"),
                    AutomationId = "TimesheetEntryPageEntryDropDown",
                    HorizontalOptions = LayoutOptions.FillAndExpand,

                    TappedCommand = TimesheetEntryDateSelectedCommand
                };
                payCodeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "TimesheetEntryDate");
                Grid.SetRow(payCodeEntry, rowid);
                TimesheetEntryGrid.Children.Add(payCodeEntry);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Adds the pay code drop-down in one auto-height row. Tapping it fetches pay codes, and
        /// its clear button sends 'paycode'.
        /// </summary>
        void AddPayCodeInGrid(int rowid)
        {
            try
            {
                TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var payCodeEntry = new TelnotraDropDownEntry
                {
                    ClearCommand = ClearCommand,
                    CommandParameter = "paycode",
                    Caption = CultureUtility.GetResxNameByValue("Pay_Code"),
                    AutomationId = "TimesheetEntryPageEntryPayEntryDropDown",
                    HorizontalOptions = LayoutOptions.FillAndExpand,

                    TappedCommand = PayCodeSelectedCommand
                };
                payCodeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "PayCode");
                Grid.SetRow(payCodeEntry, rowid);
                TimesheetEntryGrid.Children.Add(payCodeEntry);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Adds the track code drop-down in one auto-height row. Tapping it fetches track codes,
        /// and its clear button sends 'trackcode'.
        /// </summary>
        void AddTrackCodeInGrid(int rowid)
        {
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            var tracCodeEntry = new TelnotraDropDownEntry
            {
                ClearCommand = ClearCommand,
                CommandParameter = "trackcode",
                Caption = CultureUtility.GetResxNameByValue("Track_Code"),
                AutomationId = "TimesheetEntryPageEntryTrackEntryDropDown",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HideLabelCaption = false,
                TappedCommand = TrackCodeSelectedCommand
            };
            tracCodeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "TrackCode");
            Grid.SetRow(tracCodeEntry, rowid);
            TimesheetEntryGrid.Children.Add(tracCodeEntry);
        }


        /// <summary>
        /// Adds an auto-height row and a fixed row 10 units high, then places a switch bound to
        /// IsMealBreak and its label in a two-column inner grid. The grid goes at the rowID field,
        /// not at a parameter, so LoadHourly moves rowID forward before calling this.
        /// </summary>
        void AddMealBreakInGrid()
        {
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = 10 });

            var mealBreakGrid = new Grid();
            mealBreakGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mealBreakGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mealBreakGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var mealBreakSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["switchColor"],
                HorizontalOptions = LayoutOptions.Start,
                AutomationId="TimesheetEntryMealBreakSwitch"
            };
            mealBreakSwitch.SetBinding(Switch.IsToggledProperty, "IsMealBreak");
            Grid.SetColumn(mealBreakSwitch, 0);
            mealBreakGrid.Children.Add(mealBreakSwitch);
            var mealBreakLabel = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("Regulatory_Meal_Period_Taken_que"),
                AutomationId = "TimesheetEntryMealBreakLabel"
            };
            Grid.SetColumn(mealBreakLabel, 1);
            mealBreakGrid.Children.Add(mealBreakLabel);
            Grid.SetRow(mealBreakGrid, rowID);
            TimesheetEntryGrid.Children.Add(mealBreakGrid);
        }

        /// <summary>
        /// Adds a label row and a field row. The label uses the sheet's UnitsHeader, or the Units
        /// resource text when that is empty. Periodic-with-detail sheets get a free text entry, or,
        /// when isEditable is false, a drop-down that opens the preset units list and clears with
        /// 'units'. Every other type gets the free text entry with UnitHeader as its placeholder.
        /// </summary>
        void AddUnitsInGrid(int rowid, bool isEditable = false)
        {
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var unitsLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], AutomationId = "TimesheetEntryPageEntryUnitsLabel", FormattedText = !string.IsNullOrEmpty(TimesheetDetailObj.UnitsHeader) ? TimesheetDetailObj.UnitsHeader : CultureUtility.GetResxNameByValue("Units") };
            Grid.SetRow(unitsLabel, rowid);
            TimesheetEntryGrid.Children.Add(unitsLabel);
            if (TimesheetDetailObj.TimesheetTypeID == (int)TimesheetType.PeriodicWithDetail)
            {
                if (isEditable)
                {
                    var unitsEntry = new TelnotraEntry() { };
                    unitsEntry.SetBinding(TelnotraEntry.TextProperty, "Units");
                    unitsEntry.SetBinding(TelnotraEntry.PlaceHolderProperty, "UnitHeader");
                    unitsEntry.AutomationId = "TimesheetEntryPageEntryUnits";
                    unitsEntry.FrameStyle = "entryTextWrapper_isolated";
                    unitsEntry.EntryStyle = "entryText";
                    Grid.SetRow(unitsEntry, rowid + 1);
                    TimesheetEntryGrid.Children.Add(unitsEntry);
                }
                else
                {
                    var unitsEntry = new TelnotraDropDownEntry
                    {
                        Caption = CultureUtility.GetResxNameByValue("Track_Code"),
                        AutomationId = "TimesheetEntryPageEntryUnitsTELNOTRADropDown",
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HideLabelCaption = true,
                        TappedCommand = UnitsCommand,
                        ClearCommand = ClearCommand,
                        CommandParameter = "units"
                    };
                    unitsEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "Units");
                    Grid.SetRow(unitsEntry, rowid + 1);
                    TimesheetEntryGrid.Children.Add(unitsEntry);
                }


            }
            else
            {
                var unitsEntry = new TelnotraEntry() { };
                unitsEntry.SetBinding(TelnotraEntry.TextProperty, "Units");
                unitsEntry.SetBinding(TelnotraEntry.PlaceHolderProperty, "UnitHeader");
                unitsEntry.AutomationId = "TimesheetEntryPageEntryUnits";
                unitsEntry.FrameStyle = "entryTextWrapper_isolated";
                unitsEntry.EntryStyle = "entryText";
                Grid.SetRow(unitsEntry, rowid + 1);
                TimesheetEntryGrid.Children.Add(unitsEntry);
            }

        }

        /// <summary>
        /// Adds the pay total label and a text entry bound to PayTotal, whose setter applies the
        /// 999999999 limit.
        /// </summary>
        void AddPayTotalGrid(int rowid)
        {
            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var unitsLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],FormattedText = CultureUtility.GetResxNameByValue("Pay_Total"), AutomationId = "TimesheetEntryPageEntryPayTotalLabel" };
            Grid.SetRow(unitsLabel, rowid);
            TimesheetEntryGrid.Children.Add(unitsLabel);
            var unitsEntry = new TelnotraEntry() { };
            unitsEntry.SetBinding(TelnotraEntry.TextProperty, "PayTotal");
            unitsEntry.AutomationId = "TimesheetEntryPageEntryPayTotal";
            unitsEntry.FrameStyle = "entryTextWrapper_isolated";
            unitsEntry.EntryStyle = "entryText";
            Grid.SetRow(unitsEntry, rowid + 1);
            TimesheetEntryGrid.Children.Add(unitsEntry);
        }

        /// <summary>
        /// Picks the per-entry custom fields. An edited entry that already has fields keeps its own
        /// values; otherwise the sheet's field definitions are used. The button is added only when
        /// the chosen list is non-empty, and it opens those fields through
        /// TimesheetCustomFieldsCommand.
        /// </summary>
        void AddCustomFieldButton(int rowid)
        {
            if (previousTimesheetEntryObj != null)
            {
                if (previousTimesheetEntryObj.TimeDetailCustomFields.Count > 0)
                {
                    TimeDetailCustomFields = previousTimesheetEntryObj.TimeDetailCustomFields.ToObservableCollection();
                }
                else
                {
                    TimeDetailCustomFields = TimesheetDetailObj.TimeDetailCustomFields.ToObservableCollection();
                }
            }
            else
            {
                TimeDetailCustomFields = TimesheetDetailObj.TimeDetailCustomFields.ToObservableCollection();
            }

            if (TimeDetailCustomFields.Count > 0)
            {

                TimesheetEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var customFieldBtn = new Button
                {
                    Text = CultureUtility.GetResxNameByValue("Custom_Fields"),
                    Command = TimesheetCustomFieldsCommand,
                    AutomationId = "TimesheetEntryPageEntryCustomFieldsBtn",
                    Margin = new Thickness(0, 10, 0, 0),
                    Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
                };
                Grid.SetRow(customFieldBtn, rowid);
                TimesheetEntryGrid.Children.Add(customFieldBtn);

            }
        }

        /// <summary>
        /// Returns the quarter-step unit choices as text. A preferred language ID of 75 gets a
        /// point as the decimal separator and any other ID a comma, so '0.25' becomes '0,25'.
        /// </summary>
        List<string> GetPeriodicWithDetailUnits()
        {
            if (App.UserSession.LoggedonUser.UserPreferredLanguageID == 75)
            {
                return new List<string>
                    {
                        "0.25", "0.50",
                        "0.75", "1"
                    };
            }
            else
            {
                return new List<string>
            {
                "0,25","0,50","0,75","1"
            };
            }


        }

        /// <summary>
        /// Builds the footer from IsVisibleDelete. When editing, cancel, delete and save get 0.25,
        /// 0.25 and 0.5 star widths, so save takes half of the width left after the 16-unit
        /// spacing. When adding, cancel and save get half each.
        /// </summary>
        void LoadFooterButton()
        {
            FooterButtonsContent = new Grid { ColumnSpacing = 16 };
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            IsFooterButtonsVisible = true;
            if (IsVisibleDelete)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                SetCancelButton(0);
                SetDeleteButton(1);
                SetSaveButton(2);
            }
            else
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                SetCancelButton(0);
                SetSaveButton(1);
            }



        }
        /// <summary>
        /// Cancel only navigates back. The sheet is unchanged at that point, because entries are
        /// swapped only during save or delete.
        /// </summary>
        void SetCancelButton(int col, bool isColSpan = false)
        {
            var cancleBtn = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                Style = (Style)Application.Current.Resources["formPage_button"],
                AutomationId="TimesheetEntryDetailCancelButton",
                Command = new Command(() => {
                    AppNavigationService.GoBack();
                })
            };
            Grid.SetColumn(cancleBtn, col);
            FooterButtonsContent.Children.Add(cancleBtn);
        }

        /// <summary>
        /// Save runs SaveTimesheetCommand, so validation always happens before anything is sent.
        /// </summary>
        void SetSaveButton(int col, bool isColSpan = false)
        {
            var saveBtn = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = SaveTimesheetCommand,
                AutomationId="TimesheetDetailSaveButton"
            };
            Grid.SetColumn(saveBtn, col);
            FooterButtonsContent.Children.Add(saveBtn);
        }
        /// <summary>
        /// Delete opens the confirmation popup rather than deleting directly.
        /// </summary>
        void SetDeleteButton(int col, bool isColSpan = false)
        {
            var deleteBtn = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_delete"),
                Style = (Style)Application.Current.Resources["formPage_buttonGray"],
                Command = DeleteTimesheetConfirmCommand,
                AutomationId="TimesheetDetailDeleteButton"
            };
            Grid.SetColumn(deleteBtn, col);
            FooterButtonsContent.Children.Add(deleteBtn);
        }
        /// <summary>
        /// Clears only the displayed text of the named field; SelectedPayCode and SelectedTrackCode
        /// keep their objects, and save checks the text before sending their IDs. An unknown name
        /// does nothing, and a null name throws in ToLower and is only logged.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName.ToLower())
                {
                    case "timesheetentrydate":
                    {
                        TimesheetEntryDate = string.Empty;
                        break;
                    }
                    case "paycode":
                    {
                        PayCode = string.Empty;
                        break;
                    }

                    case "trackcode":
                    {
                        TrackCode = string.Empty;
                        break;
                    }
                    case "units":
                    {
                        Units = string.Empty;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Runs whenever a new date is chosen, so that pay code text, track code text and units
        /// chosen for an earlier date are cleared.
        /// </summary>
        private void ResetTimesheetEntry()
        {
            try
            {
                SelectedPayCode = null;
                PayCode = string.Empty;
                TrackCode = string.Empty;
                SelectedTrackCode = null;
                Units = string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
