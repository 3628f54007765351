/*
 * Backs an interview filter form in which each drop-down filter keeps a display string and a
 * selected item whose Name feeds that string. Drop-down commands call GetMultiselectDataByID,
 * which loads one lookup list from the host service into the shared CommonList, records its type
 * id in currentlySelectedDropDown and opens a selection page. A single pick comes back through the
 * CommonSelectedItem setter and is routed by that id. The two multi-select lists are summarised by
 * ApplyMultipleSelectionCommand into comma-joined names and values. The constructor sets
 * placeholders and a default date range and may preload submission statuses, and IsBusy gates
 * every command except ClearCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// One instance holds all the filter state. Every navigation to the selection page passes this
    /// instance as its first argument, and the pick and apply members below write back into this
    /// instance's fields.
    /// </summary>
    public class InterviewFilterPageViewModel : BaseListViewModel
    {
        #region private

        /// <summary>
        /// Holds the drop-down type id of the list last opened by a user command. It stays 0 until
        /// then, and 0 matches no case in the CommonSelectedItem switch and neither apply check, so
        /// a pick or apply before any load changes no field. The constructor preload does not set
        /// it.
        /// </summary>
        int currentlySelectedDropDown = 0;
        #endregion

        #region Properties

        /// <summary>
        /// Set once by the constructor. When true, the submission status preload is skipped, both
        /// interview dates start empty, the requisition ID and candidate filters are filled from
        /// MessageInfo, and no load ever applies the default submission status checks.
        /// </summary>
        public bool IsFromMessageCenter { get; set; }

        /// <summary>
        /// Read only by the constructor, and only when IsFromMessageCenter is true. Its ReqID and
        /// CandidateName seed the requisition ID and candidate last name filters.
        /// </summary>
        public MessageInfo MessageInfo { get; set; }

        #region MultiSelection Properties

        ObservableCollection<MultiSelectDropDownItem> _commonList = null;
        /// <summary>
        /// Shared by every drop-down. Each successful load replaces the whole collection with the
        /// list just received, so it always holds the most recently loaded type. The getter creates
        /// an empty collection on first read, so it never returns null. The setter assigns without
        /// raising a change notification.
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> CommonList
        {
            get
            {
                return _commonList ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                _commonList = value;
            }
        }

        MultiSelectDropDownItem commonSelectedItem = null;
        /// <summary>
        /// Single-select picks flow in here. When the field is null, the getter creates and stores
        /// a blank item, so readers never get null.
        /// </summary>
        public MultiSelectDropDownItem CommonSelectedItem
        {
            get
            {
                return commonSelectedItem ??= new MultiSelectDropDownItem();
            }
            set
            {
                // Errors from the routed setters are logged here, so they do not escape the
                // property setter.
                try
                {
                    // The item is stored even when it has no Name, so the getter returns whatever
                    // was last set.
                    commonSelectedItem = value;
                    // An item with no Name, such as the blank item set before navigating, changes
                    // no field.
                    if (value != null && !string.IsNullOrEmpty(value.Name))
                    {
                        // The case numbers are drop-down type ids stored in
                        // currentlySelectedDropDown by GetMultiselectDataByID. Each one routes the
                        // tapped item to the matching field.
                        switch (currentlySelectedDropDown)
                        {
                            case 6:
                                // Ids 6 and 7 are the same ones that ApplyMultipleSelectionCommand
                                // summarises. A tap on those lists stores the item and sets the
                                // summary to that one item's Name. Applying later overwrites the
                                // summary with the joined Names of every checked item.
                                SelectedSubmissionStatus = value;
                                break;
                            case 7:
                                SelectedLatestInterviewStatus = value;
                                break;
                            case 8:
                                SelectedAgreement = value;
                                break;
                            case 9:
                                SelectedDivision = value;
                                break;
                            case 10:
                                SelectedInterviewerLast = value;
                                break;
                            case 12:
                                SelectedRequisition = value;
                                break;
                            // The primary manager list is only loaded for user type 2, so a pick
                            // for any other user is ignored.
                            case 11:
                                if (UserSession.LoggedonUser.UserType == (int)Common.Enums.UserType.Client)
                                    SelectedPrimaryManager = value;
                                break;
                            default:
                                break;
                        }
                    }

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
        }
        #endregion

        #region Matched Fields



        bool _isVisiblePrimaryManager;
        /// <summary>
        /// Set once in the constructor from the logged-on user's type. Nothing in this class
        /// changes it afterwards.
        /// </summary>
        public bool IsVisiblePrimaryManager
        {
            get
            {
                return _isVisiblePrimaryManager;
            }
            set
            {
                SetProperty(ref _isVisiblePrimaryManager, value);
            }
        }

        string _agreement;
        /// <summary>
        /// Display text for the agreement filter. Unlike the other drop-down texts, the constructor
        /// gives it no placeholder, so it starts null.
        /// </summary>
        public string Agreement
        {
            get
            {
                return _agreement;
            }
            set
            {
                SetProperty(ref _agreement, value);
            }
        }

        ObservableCollection<MultiSelectDropDownItem> _agreements;
        public ObservableCollection<MultiSelectDropDownItem> Agreements
        {
            get
            {
                return _agreements ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                _agreements = value;
            }
        }

        MultiSelectDropDownItem _selectedAgreement;
        /// <summary>
        /// After HandleClearCommand sets this to null, the next read creates and stores a fresh
        /// blank item without raising a change notification.
        /// </summary>
        public MultiSelectDropDownItem SelectedAgreement
        {
            get
            {
                return _selectedAgreement ??= new MultiSelectDropDownItem();
            }
            set
            {
                // Here the display text is updated before the selected item is stored. The other
                // Selected* setters store the item first.
                if (value != null)
                    Agreement = value.Name;
                SetProperty(ref _selectedAgreement, value);
            }
        }

        string _agreementID;
        /// <summary>
        /// Typed filter value. The "angreementid" key of HandleClearCommand resets it to an empty
        /// string.
        /// </summary>
        public string AgreementID
        {
            get
            {
                return _agreementID;
            }
            set
            {
                // The agreement ID accepts a signed number. Division and requisition IDs use
                // AllowNumeric instead.
                SetNumericProperty(ref _agreementID, EntryTextValidation.AllowNumericWithSign(value));
            }
        }

        string _candidateLastName;
        /// <summary>
        /// Free-text filter. The constructor fills it from MessageInfo when the page is opened from
        /// the message center, and HandleClearCommand empties it.
        /// </summary>
        public string CandidateLastName
        {
            get
            {
                return _candidateLastName;
            }
            set
            {
                SetProperty(ref _candidateLastName, value);
            }
        }

        string _division;
        /// <summary>
        /// Starts with the SelectWithDots placeholder from the constructor. Clearing sets it to an
        /// empty string, not back to the placeholder.
        /// </summary>
        public string Division
        {
            get
            {
                return _division;
            }
            set
            {
                SetProperty(ref _division, value);
            }
        }

        ObservableCollection<MultiSelectDropDownItem> _divisions;
        public ObservableCollection<MultiSelectDropDownItem> Divisions
        {
            get
            {
                return _divisions ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                SetProperty(ref _divisions, value);
            }
        }

        MultiSelectDropDownItem _selectedDivision;
        public MultiSelectDropDownItem SelectedDivision
        {
            get
            {
                return _selectedDivision ??= new MultiSelectDropDownItem();
            }
            set
            {
                // The item is stored first and its Name copied after. A null value leaves Division
                // unchanged, which is why HandleClearCommand also empties the text itself.
                SetProperty(ref _selectedDivision, value);
                if (value != null)
                    Division = value.Name;
            }
        }

        string _divisionID;
        public string DivisionID
        {
            get
            {
                return _divisionID;
            }
            set
            {
                // DivisionID and RequisitionID pass the entry text through AllowNumeric before
                // SetNumericProperty stores it.
                SetNumericProperty(ref _divisionID, EntryTextValidation.AllowNumeric(value));
            }
        }

        string _interviewerLast;
        /// <summary>
        /// Display text copied from SelectedInterviewerLast. It starts with the placeholder and is
        /// emptied by the "interviewerlast" clear key.
        /// </summary>
        public string InterviewerLast
        {
            get
            {
                return _interviewerLast;
            }
            set
            {
                SetProperty(ref _interviewerLast, value);
            }
        }

        ObservableCollection<MultiSelectDropDownItem> _interviewerLastList;
        public ObservableCollection<MultiSelectDropDownItem> InterviewerLastList
        {
            get
            {
                return _interviewerLastList ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                SetProperty(ref _interviewerLastList, value);
            }
        }

        MultiSelectDropDownItem _selectedInterviewerLast;
        public MultiSelectDropDownItem SelectedInterviewerLast
        {
            get
            {
                return _selectedInterviewerLast ??= new MultiSelectDropDownItem();
            }
            set
            {
                SetProperty(ref _selectedInterviewerLast, value);
                if (value != null)
                    InterviewerLast = value.Name;
            }
        }

        string _latestInterviewStatus;
        /// <summary>
        /// Summary text for interview statuses. It holds a single Name after a tap, or the
        /// comma-joined Names after the apply command.
        /// </summary>
        public string LatestInterviewStatus
        {
            get
            {
                return _latestInterviewStatus;
            }
            set
            {
                SetProperty(ref _latestInterviewStatus, value);
            }
        }

        /// <summary>
        /// Comma-joined Values of the checked interview statuses, written only by
        /// ApplyMultipleSelectionCommand. For checked Values 3 and 8 it holds "3,8". It is a plain
        /// property with no change notification. Null (after clearing) and empty (after applying
        /// with nothing checked) both skip the restore in GetMultiselectDataByID.
        /// </summary>
        public string LatestInterviewStatusValue { get; set; }

        MultiSelectDropDownItem _selectedLatestInterviewStatus;
        public MultiSelectDropDownItem SelectedLatestInterviewStatus
        {
            get
            {
                return _selectedLatestInterviewStatus ??= new MultiSelectDropDownItem();
            }
            set
            {
                SetProperty(ref _selectedLatestInterviewStatus, value);
                if (value != null)
                    LatestInterviewStatus = value.Name;
            }
        }

        string _minLatestInterviewDate;
        /// <summary>
        /// Kept as text in dd-MMM-yyyy form rather than as a date. The constructor sets it to
        /// today, or to an empty string when the page is opened from the message center.
        /// </summary>
        public string MinLatestInterviewDate
        {
            get
            {
                return _minLatestInterviewDate;
            }
            set
            {
                SetProperty(ref _minLatestInterviewDate, value);
            }
        }

        string _maxLatestInterviewDate;
        /// <summary>
        /// Three calendar months after today. AddMonths keeps the day of the month but clamps it to
        /// the target month's last day, so a start on the 31st can end on the 30th.
        /// </summary>
        public string MaxLatestInterviewDate
        {
            get
            {
                return _maxLatestInterviewDate;
            }
            set
            {
                SetProperty(ref _maxLatestInterviewDate, value);
            }
        }

        string _primaryManagerLast;
        /// <summary>
        /// Display text for the primary manager filter. It starts with the placeholder and is
        /// filled from the Name of SelectedPrimaryManager.
        /// </summary>
        public string PrimaryManagerLast
        {
            get
            {
                return _primaryManagerLast;
            }
            set
            {
                SetProperty(ref _primaryManagerLast, value);
            }
        }

        ObservableCollection<MultiSelectDropDownItem> _primaryManager;
        public ObservableCollection<MultiSelectDropDownItem> PrimaryManagers
        {
            get
            {
                return _primaryManager ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                SetProperty(ref _primaryManager, value);
            }
        }

        MultiSelectDropDownItem _selectedPrimaryManager;
        /// <summary>
        /// Set from CommonSelectedItem only for Client users. The "primarylast" clear key resets it
        /// to null.
        /// </summary>
        public MultiSelectDropDownItem SelectedPrimaryManager
        {
            get
            {
                return _selectedPrimaryManager ??= new MultiSelectDropDownItem();
            }
            set
            {
                SetProperty(ref _selectedPrimaryManager, value);
                if (value != null)
                    PrimaryManagerLast = value.Name;
            }
        }

        string _requisition;
        /// <summary>
        /// Requisition display text. SelectedRequisition copies its Name here, and the constructor
        /// starts it with the placeholder.
        /// </summary>
        public string Requisition
        {
            get
            {
                return _requisition;
            }
            set
            {
                SetProperty(ref _requisition, value);
            }
        }

        ObservableCollection<MultiSelectDropDownItem> _requisitions;
        public ObservableCollection<MultiSelectDropDownItem> Requisitions
        {
            get
            {
                return _requisitions ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                SetProperty(ref _requisitions, value);
            }
        }

        MultiSelectDropDownItem _selectedRequisition;
        public MultiSelectDropDownItem SelectedRequisition
        {
            get
            {
                return _selectedRequisition ??= new MultiSelectDropDownItem();
            }
            set
            {
                SetProperty(ref _selectedRequisition, value);
                if (value != null)
                    Requisition = value.Name;
            }
        }

        string _requisitionID;
        /// <summary>
        /// Requisition filter entered as text. AllowNumeric is applied before storing, including to
        /// the ReqID text that the constructor sets when the page is opened from a message.
        /// </summary>
        public string RequisitionID
        {
            get
            {
                return _requisitionID;
            }
            set
            {
                SetNumericProperty(ref _requisitionID, EntryTextValidation.AllowNumeric(value));
            }
        }

        string _submissionStatus;
        /// <summary>
        /// Can already hold the joined Names of the default statuses once the constructor preload's
        /// response arrives, before the user opens the list.
        /// </summary>
        public string SubmissionStatus
        {
            get
            {
                return _submissionStatus;
            }
            set
            {
                SetProperty(ref _submissionStatus, value);
            }
        }

        /// <summary>
        /// Comma-joined Values of the checked submission statuses. The constructor preload and
        /// ApplyMultipleSelectionCommand write it, and it is read back to restore checks when the
        /// list is reopened. For example, if the preload finds items with Values 14 and 16 but none
        /// with 15, it holds "14,16".
        /// </summary>
        public string SubmissionStatusValue { get; set; }

        ObservableCollection<MultiSelectDropDownItem> _submissionStatuses;
        public ObservableCollection<MultiSelectDropDownItem> SubmissionStatuses
        {
            get
            {
                return _submissionStatuses ??= new ObservableCollection<MultiSelectDropDownItem>();
            }
            set
            {
                SetProperty(ref _submissionStatuses, value);
            }
        }

        MultiSelectDropDownItem _selectedSubmissionStatus;
        public MultiSelectDropDownItem SelectedSubmissionStatus
        {
            get
            {
                return _selectedSubmissionStatus ??= new MultiSelectDropDownItem();
            }
            set
            {
                SetProperty(ref _selectedSubmissionStatus, value);
                if (value != null)
                    SubmissionStatus = value.Name;
            }
        }

        #endregion




        #endregion

        #region Navigation
        ICommand _clearCommand;
        /// <summary>
        /// Unlike the other commands, this one has no can-execute check on IsBusy. The string
        /// parameter picks the field to clear in HandleClearCommand.
        /// </summary>
        public ICommand ClearCommand { get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); } set { _clearCommand = value; } }

        ICommand _sortByCommand;
        /// <summary>
        /// Passes a request name and a callback to SortColumnMethod. The callback sets the title
        /// and opens the sort page.
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ??= new Command((obj) =>
                {
                    // IsBusy is cleared in the finally block whether or not navigation succeeds.
                    SortColumnMethod("InterviewColumnsToSortRequest", (response) =>
                    {
                        try
                        {
                            // The title is set before navigation is queued, so it already holds
                            // the sort text when the main-thread action runs.
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
                            // Navigation is marshalled to the main thread because this callback
                            // may run off it.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);
                            });
                        }
                        catch (Exception ex)
                        {

                            LoggerService.LogException(ex, true);
                        }
                        finally { IsBusy = false; }
                    });
                }, (_) => !IsBusy);
            }
            set
            {
                _sortByCommand = value;
            }
        }

        ICommand _agreementCommand;
        /// <summary>
        /// Like the other drop-down commands, this sets TitleName before loading. If a load is
        /// already running, GetMultiselectDataByID returns at once, so the title changes but no
        /// page opens.
        /// </summary>
        public ICommand AgreementCommand
        {
            get
            {
                return _agreementCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Agreement", false);
                        GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Agreement);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _agreementCommand = value;
            }
        }

        ICommand _divisionCommand;
        /// <summary>
        /// Loads the division list into CommonList. A tap comes back through the CommonSelectedItem
        /// case that sets SelectedDivision.
        /// </summary>
        public ICommand DivisionCommand
        {
            get
            {
                return _divisionCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Division", false);
                        GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Division);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _divisionCommand = value;
            }
        }

        ICommand _latestInterviewStatusCommand;
        /// <summary>
        /// Opens the interview status list, one of the two lists that show the apply footer. Its
        /// checks are restored from LatestInterviewStatusValue.
        /// </summary>
        public ICommand LatestInterviewStatusCommand
        {
            get
            {
                return _latestInterviewStatusCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Latest_Interview_Status", false);
                        GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Interview_Status);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _latestInterviewStatusCommand = value;
            }
        }

        ICommand _interviewerLastCommand;
        /// <summary>
        /// Opens the interviewer list. A tap stores SelectedInterviewerLast and copies its Name
        /// into InterviewerLast.
        /// </summary>
        public ICommand InterviewerLastCommand
        {
            get
            {
                return _interviewerLastCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Interviewer_Last", false);
                        GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Interviewers);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _interviewerLastCommand = value;
            }
        }

        ICommand _primaryManagerLastCommand;
        public ICommand PrimaryManagerLastCommand
        {
            get
            {
                return _primaryManagerLastCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Primary_Manager_Last", false);
                        // For other user types, only the title changes and no list is loaded.
                        if (UserSession.LoggedonUser.UserType == (int)Common.Enums.UserType.Client)
                            GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.PrimaryManagers);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _primaryManagerLastCommand = value;
            }
        }

        ICommand _requsitionsListCommand;
        /// <summary>
        /// Opens the requisition list. A tap stores SelectedRequisition and copies its Name into
        /// Requisition.
        /// </summary>
        public ICommand RequsitionsListCommand
        {
            get
            {
                return _requsitionsListCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Requisition", false);
                        GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Requisitions);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _requsitionsListCommand = value;
            }
        }

        ICommand _submissionStatusCommand;
        /// <summary>
        /// Opens the submission status list. Because fromConstructor is false on this path, the 14,
        /// 15 and 16 defaults are not reapplied, and checks come only from SubmissionStatusValue.
        /// </summary>
        public ICommand SubmissionStatusCommand
        {
            get
            {
                return _submissionStatusCommand ??= new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Submission_Status", false);
                        GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Submission_Status);
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _submissionStatusCommand = value;
            }
        }

        ICommand _applyMultipleSelectionCommand;
        /// <summary>
        /// Summarises the checked items of the open multi-select list and returns to the filter
        /// page. For a single-select list neither block matches, so the command only navigates
        /// back.
        /// </summary>
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                return _applyMultipleSelectionCommand ??= new Command((obj) =>
                {
                    try
                    {
                        // The multi-select lists are summarised only when the user applies. Names
                        // are shown, and Values are kept for the request and for restoring the
                        // checks later. When nothing is checked, the summary is cleared.
                        if (currentlySelectedDropDown == 7 && CommonList != null && CommonList.Any())
                        {

                            // Example: items named A, B and C with Values "3", "5" and "8", of
                            // which A and C are checked, give the Names "A,C" and the Values
                            // "3,8". Both lists keep the order of CommonList.
                            List<string> latestInterviewStatusValues = CommonList.Where(p => p.IsSelect).Select(q => q.Value).ToList();

                            List<string> latestInterviewStatusNames = CommonList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            // An empty selection clears both the text and the value string.
                            if (latestInterviewStatusValues.Any())
                            {
                                LatestInterviewStatus = string.Join(",", latestInterviewStatusNames);

                                LatestInterviewStatusValue = string.Join(",", latestInterviewStatusValues);
                            }
                            else
                            {
                                LatestInterviewStatus = string.Empty;
                                LatestInterviewStatusValue = string.Empty;
                            }
                        }

                        // This block is separate from the one above, but currentlySelectedDropDown
                        // holds one id, so at most one of the two runs.
                        if (currentlySelectedDropDown == 6 && CommonList != null && CommonList.Any())
                        {

                            List<string> submissionStatusValues = CommonList.Where(p => p.IsSelect).Select(q => q.Value).ToList();

                            List<string> submissionStatusNames = CommonList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            if (submissionStatusValues.Any())
                            {
                                SubmissionStatus = string.Join(",", submissionStatusNames);

                                SubmissionStatusValue = string.Join(",", submissionStatusValues);
                            }
                            else
                            {
                                SubmissionStatus = string.Empty;
                                SubmissionStatusValue = string.Empty;
                            }
                        }
                        // This navigates back even when the list was empty or nothing was
                        // selected.
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy);
            }
            set
            {
                _applyMultipleSelectionCommand = value;
            }
        }




        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="messageInfo"></param>
        /// <param name="isFromMessageCenter"></param>
        public InterviewFilterPageViewModel(MessageInfo messageInfo = null, bool isFromMessageCenter = false)
        {
            // The constructor writes backing fields directly, so no change notifications fire for
            // these initial values.
            _division = CultureUtility.GetResxNameByValue("SelectWithDots", false);
            _interviewerLast = CultureUtility.GetResxNameByValue("SelectWithDots", false);
            _latestInterviewStatus = CultureUtility.GetResxNameByValue("SelectWithDots", false);
            // The date range defaults to today through three months ahead, for example 01-Jan-2024
            // to 01-Apr-2024. Opening from the message center clears both dates.
            _minLatestInterviewDate = Convert.ToDateTime(DateTime.Now).ToString("dd-MMM-yyyy");
            // Convert.ToDateTime on a DateTime returns the same value. "MMM" is formatted with the
            // current culture, so the month abbreviation follows the device language.
            _maxLatestInterviewDate = Convert.ToDateTime(DateTime.Now.AddMonths(3)).ToString("dd-MMM-yyyy");
            _primaryManagerLast = CultureUtility.GetResxNameByValue("SelectWithDots", false);
            _requisition = CultureUtility.GetResxNameByValue("SelectWithDots", false);
            _submissionStatus = CultureUtility.GetResxNameByValue("SelectWithDots", false);
            // The primary manager field is shown only to user type 2. The same check guards both
            // loading and selecting that list.
            IsVisiblePrimaryManager = UserSession.LoggedonUser.UserType == (int)Common.Enums.UserType.Manager;
            // These are stored before the checks below, which read IsFromMessageCenter and
            // MessageInfo through the properties.
            IsFromMessageCenter = isFromMessageCenter;
            MessageInfo = messageInfo;

            // Preloads submission statuses so the three default choices appear in the summary
            // before the user opens the list.
            if (!IsFromMessageCenter)
            {
                // This load sets IsBusy until its response arrives, so a drop-down command tapped
                // before then is dropped. Passing true keeps this load from opening the selection
                // page.
                GetMultiselectDataByID(ConstantData.LookupDropDownTypeId.Submission_Status, true);
            }


            if (IsFromMessageCenter)
            {
                // These are set through the properties, so bindings are notified, unlike the field
                // writes above.
                MinLatestInterviewDate = "";
                MaxLatestInterviewDate = "";
                // When opened from a message, the filter is narrowed to that message's requisition
                // and candidate. MessageInfo must not be null in this case.
                RequisitionID = MessageInfo.ReqID.ToString();
                // A null or empty CandidateName leaves CandidateLastName unset. Otherwise Split
                // yields at least one part, so LastOrDefault is not null here; for example, "X, Y"
                // gives "Y".
                if (!string.IsNullOrEmpty(MessageInfo.CandidateName))
                {
                    //show candidate last name
                    string[] candidateNameInfo = MessageInfo.CandidateName.Split(',');
                    // The candidate name is treated as comma separated, and the last part is used
                    // as the surname. A name without a comma is used whole, after trimming.
                    CandidateLastName = candidateNameInfo.LastOrDefault().Trim();
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Handle Clear Command
        /// </summary>
        /// <param name="fieldName"></param>
        private void HandleClearCommand(string fieldName)
        {
            // Cleared fields become empty strings, not the SelectWithDots placeholder the
            // constructor set, and the cleared selected items become null.
            try
            {
                // The keys must match the strings passed as the command parameter from the page.
                // Any key not listed here is ignored.
                switch (fieldName)
                {
                    case "sortby":
                        // Clearing the sort-by field leaves the sort order and the sort direction
                        // as they were.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        // Clearing the sort order also returns it to ascending.
                        IsSortInAscendingOrder = true;
                        break;
                    case "agreement":
                        // The null assignment leaves Agreement unchanged, because the setter
                        // copies Name only for a non-null item, so the text is emptied on the next
                        // line.
                        SelectedAgreement = null;
                        Agreement = string.Empty;
                        break;
                    case "angreementid":
                        AgreementID = string.Empty;
                        break;
                    case "candidatelastname":
                        CandidateLastName = string.Empty;
                        break;
                    case "division":
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "interviewerlast":
                        SelectedInterviewerLast = null;
                        InterviewerLast = string.Empty;
                        break;
                    case "latestintstatus":
                        SelectedLatestInterviewStatus = null;
                        LatestInterviewStatus = string.Empty;
                        // The value string becomes null while the text becomes empty. Either way,
                        // the next opening of the list skips restoring checks.
                        LatestInterviewStatusValue = null;
                        break;
                    case "primarylast":
                        SelectedPrimaryManager = null;
                        PrimaryManagerLast = string.Empty;
                        break;
                    case "requisition":
                        // This clears only the text. SelectedRequisition keeps the previous item.
                        Requisition = string.Empty;
                        break;
                    case "requisitionid":
                        RequisitionID = string.Empty;
                        break;
                    case "submissionstatus":
                        // After this clear, reopening the submission list neither restores checks
                        // nor reapplies the three defaults, which only the constructor load
                        // applies.
                        SelectedSubmissionStatus = null;
                        SubmissionStatus = string.Empty;
                        SubmissionStatusValue = null;
                        break;

                }

            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex, true);
            }
        }


        /// <summary>
        /// Get drop down data by type ID
        /// </summary>
        /// <param name="multiselectId"></param>
        /// <param name="fromConstructor"></param>
        private void GetMultiselectDataByID(int multiselectId, bool fromConstructor = false)
        {
            // The outer try covers building the request and starting the service call. Failures
            // inside the response callback are handled by the inner try.
            try
            {
                // A second request while one is pending is dropped rather than queued. IsBusy is
                // cleared only in the callback's finally block.
                if (IsBusy)
                {
                    return;
                }
                // Set before the request goes out. In this method, only the response callback's
                // finally block sets it back to false.
                IsBusy = true;

                // Each call asks for exactly one drop-down type for the current client and user.
                var multiSelectDropDownsRequest = new MultiSelectDropDownsRequest
                {
                    DropDownTypeIDs = new List<int> { multiselectId },
                    ClientID = UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = UserSession.LoggedonUser
                };

                // Everything that touches CommonList, the summaries or navigation runs inside this
                // response callback.
                ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(multiSelectDropDownsRequest, "MultiSelectDropDownsRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                            {
                                // The request names one type id, but every drop-down in the
                                // response is handled. Each one that reaches a branch replaces
                                // CommonList, so the last one wins.
                                foreach (var item in response.MultiSelectDropDowns)
                                {

                                    // Response ids are compared as strings against the enum
                                    // rendered by interpolation. The enum's string form must
                                    // therefore match the id the server sends.
                                    if (item.ID == $"{ConstantData.LookupDropDownTypeId.Submission_Status}")
                                    {
                                        //SubmissionStatusValue = 14,15,16 - default selections
                                        foreach (var statuses in item.DropDownItemList)
                                        {
                                            // Every submission status item is marked
                                            // multi-selectable before the list is stored.
                                            statuses.IsAllowMultiSelection = true;
                                            // Default selections are applied only on the first
                                            // load from the constructor and never when opened from
                                            // the message center. After that, the user's own
                                            // choice is restored from SubmissionStatusValue.
                                            if (fromConstructor && !IsFromMessageCenter)
                                            {
                                                // Only these three Values are checked here. Any
                                                // other item keeps the IsSelect it arrived with.
                                                if (statuses.Value == "14" || statuses.Value == "15" || statuses.Value == "16")
                                                    statuses.IsSelect = true;
                                            }
                                        }

                                        if (item.DropDownItemList != null)
                                        {
                                            // The shared list is replaced only after the flags are
                                            // set, so the stored items already carry
                                            // IsAllowMultiSelection and the default checks.
                                            CommonList = item.DropDownItemList.ToObservableCollection();

                                            // On the constructor load, the default picks are
                                            // copied into the display text and value string at
                                            // once. This lets the filter start with them without
                                            // the user ever opening the list.
                                            if (fromConstructor)
                                            {
                                                // Example: if the items with Values 14 and 15 are
                                                // the checked ones, SubmissionStatusValue becomes
                                                // "14,15" and SubmissionStatus becomes their two
                                                // Names joined by a comma.
                                                List<string> submissionStatusValues = CommonList.Where(p => p.IsSelect).Select(q => q.Value).ToList();

                                                List<string> submissionStatusNames = CommonList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                                                // If no item is checked, both SubmissionStatus and
                                                // SubmissionStatusValue keep their current values,
                                                // which on this path are the placeholder and null.
                                                if (submissionStatusValues.Any())
                                                {
                                                    SubmissionStatus = string.Join(",", submissionStatusNames);

                                                    SubmissionStatusValue = string.Join(",", submissionStatusValues);
                                                }
                                            }

                                            //When back from select, the checked items need to restore.
                                            if (!fromConstructor && !string.IsNullOrEmpty(SubmissionStatusValue))
                                            {
                                                // Rebuilds the checked state from the comma-joined
                                                // values saved by the apply command. For example,
                                                // "14,15" checks only the items whose Value is 14 or
                                                // 15. Every saved piece must parse as an int, and
                                                // every item Value must convert to an int, or the
                                                // exception is logged and the list page is not
                                                // opened.
                                                var checkedItems = SubmissionStatusValue.Split(',').Select(int.Parse).ToList();
                                                if (CommonList.Any())
                                                {
                                                    foreach (var common in CommonList)
                                                    {
                                                        // Every item is reassigned, so an item whose Value
                                                        // is not in the saved list ends up unchecked even if
                                                        // the server sent it checked.
                                                        common.IsSelect = checkedItems.Contains(Convert.ToInt32(common.Value));
                                                    }
                                                }
                                            }
                                        }



                                    }
                                    else if (item.ID == $"{ConstantData.LookupDropDownTypeId.Interview_Status}")
                                    {
                                        //Allow multiple selections
                                        foreach (var latest in item.DropDownItemList)
                                        {
                                            latest.IsAllowMultiSelection = true;
                                        }

                                        if (item.DropDownItemList != null)
                                        {
                                            // Unlike submission statuses, interview statuses get
                                            // no default checks on any load.
                                            CommonList = item.DropDownItemList.ToObservableCollection();

                                            if (!string.IsNullOrEmpty(LatestInterviewStatusValue))
                                            {

                                                // Same restore as for submission statuses. The saved
                                                // string comes from ApplyMultipleSelectionCommand,
                                                // so it holds item Values joined with commas and no
                                                // spaces.
                                                var checkedItems = LatestInterviewStatusValue.Split(',').Select(int.Parse).ToList();
                                                if (checkedItems.Any())
                                                {
                                                    foreach (var common in CommonList)
                                                    {
                                                        common.IsSelect = checkedItems.Contains(Convert.ToInt32(common.Value));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Every other type is treated as single-select. Its items
                                        // are stored as received, with no multi-select flag and no
                                        // restored checks.
                                        if (item.DropDownItemList != null)
                                            CommonList = item.DropDownItemList.ToObservableCollection();
                                    }
                                }

                            }

                            // The constructor preload only fills the lists and summary text. Only
                            // a load started by a user command records the open drop-down and
                            // navigates to the selection page.
                            if (!fromConstructor)
                            {
                                // Resets the shared selection, so the page opens with nothing
                                // picked. The setter ignores an item with an empty Name, so this
                                // does not overwrite any field.
                                CommonSelectedItem = new MultiSelectDropDownItem();

                                // True only when the stored list is empty, which lets the
                                // selection page show its no-records state.
                                IsVisibleNoRecords = CommonList != null && !CommonList.Any();

                                // Only the two multi-select lists get the footer with the apply
                                // button. Single-select lists apply on tap through
                                // CommonSelectedItem.
                                IsFooterButtonsVisible = multiselectId == (int)ConstantData.LookupDropDownTypeId.Submission_Status
                                    || multiselectId == (int)ConstantData.LookupDropDownTypeId.Interview_Status;

                                // The footer gets a height of 90 when it is shown and 0 otherwise.
                                FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;

                                // This must be set before navigating. Both CommonSelectedItem and
                                // ApplyMultipleSelectionCommand route the user's pick by this id.
                                currentlySelectedDropDown = multiselectId;
                                // The selection page opens from inside the response callback, so
                                // it appears only after the list has arrived and been stored.
                                AppNavigationService.NavigateTo(this, new MultipleSelectionFilterPageViewModel(), false);
                            }
                            else
                            {
                                // This only changes the local parameter. It has no effect outside
                                // this callback.
                                fromConstructor = false;
                            }
                        }
                        else
                        {
                            // On failure no page opens, and IsBusy is still cleared in the finally
                            // block.
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        // This runs after success, failure and logged exceptions alike, so the
                        // next command can start a new load.
                        IsBusy = false;
                    }


                });

            }
            catch (Exception ex)
            {

                // Catches errors raised while building the request or starting the service call.
                // No page opens in that case.
                LoggerService.LogException(ex, true);
            }
        }

        #endregion
    }
}
