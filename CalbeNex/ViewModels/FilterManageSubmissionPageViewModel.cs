/*
 * Extends the open requisition filter with division, hiring manager and submit fields for the
 * manage submission list. Picking a division fills the shared SelectionList, sets SelectionType to
 * "division" and opens the selection page together with this object. The choice comes back through
 * HandleItemSelectedCommand. Clearing is handled here for the fields this class adds and for
 * requisition name and id; any other field name goes to the base class.
 */
using System;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The filter of the manage submission list: the open requisition filter plus division, hiring
    /// manager and submits. ManageSubmissionPageViewModel fills the captions and the request
    /// before the page opens, and reads the selected values back when the filter is applied.
    /// </summary>
    public class FilterManageSubmissionPageViewModel : FilterViewOpenRequisitionPageViewModel
    {
        #region Variables
        private bool _isDivision;
        private bool _isFromApproveSA;
        private string _businessUnitCaption;
        private string _reqNameCaption;
        private bool _isReqNameVisible;
        private string _reqStartDateCaption;
        private bool _isReqStartDateVisible;
        private string _selectedHiringManger;
        private string _selectedSubmit;
        private DropDownItem _selectedDivision;
        private string _selectedDivisionName;
        #endregion

        #region Properties
        public ManageSubmissionRequest FilterManageSubmissionRequest { get; set; }
        public System.Collections.Generic.List<DropDownItem> DivisionList { get; set; }
        public bool IsDivision { get => _isDivision; set => SetProperty(ref _isDivision, value); }
        public bool IsFromApproveSA { get => _isFromApproveSA; set => SetProperty(ref _isFromApproveSA, value); }
        public string BusinessUnitCaption { get => _businessUnitCaption; set => SetProperty(ref _businessUnitCaption, value); }
        public string ReqNameCaption { get => _reqNameCaption; set => SetProperty(ref _reqNameCaption, value); }
        public bool IsReqNameVisible { get => _isReqNameVisible; set => SetProperty(ref _isReqNameVisible, value); }
        public string ReqStartDateCaption { get => _reqStartDateCaption; set => SetProperty(ref _reqStartDateCaption, value); }
        public bool IsReqStartDateVisible { get => _isReqStartDateVisible; set => SetProperty(ref _isReqStartDateVisible, value); }
        public string SelectedHiringManger { get => _selectedHiringManger; set => SetProperty(ref _selectedHiringManger, value); }
        public string SelectedSubmit { get => _selectedSubmit; set => SetProperty(ref _selectedSubmit, value); }
        public DropDownItem SelectedDivision { get => _selectedDivision; set => SetProperty(ref _selectedDivision, value); }
        public string SelectedDivisionName { get => _selectedDivisionName; set => SetProperty(ref _selectedDivisionName, value); }
        #endregion

        #region Commands
        /// <summary>
        /// The sort column list for this filter comes from the requisition sort-columns request.
        /// </summary>
        protected override string SortColumnsRequestName => HostServices.GET_REQUISITION_COLUMNS_TO_SORTREQUEST;

        private ICommand _divisionCommand;
        public override ICommand DivisionCommand
        {
            get => _divisionCommand ??= new Command(obj =>
            {
                try
                {
                    // Rebuilt from the signed-in user's division items on each tap, so the
                    // selection page shows the current session's list.
                    SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(UserSession.CurrentUserInfo.DivisionDropDownItems);
                    // This is the same key that HandleClearCommand and HandleItemSelectedCommand
                    // match for the division field.
                    SelectionType = "division";
                    TitleName = CultureUtility.GetResxNameByValue("Division");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
        }

        /// <summary>
        /// The submission statuses, as the open requisition filter loads them.
        /// </summary>
        public ICommand ManageSubmissionStatusCommand => GetCandidateStatusListCommand;
        #endregion

        #region Methods
        protected override void HandleClearCommand(string fieldName)
        {
            try
            {
                // Keys are matched exactly and in lowercase, including the spelling
                // "hiringmanger". An unknown key falls through to the base class.
                switch (fieldName)
                {
                    case "division":
                        // Both the item and its shown name are cleared, so neither keeps the old
                        // choice.
                        SelectedDivision = null;
                        SelectedDivisionName = null;
                        break;
                    case "requisitionname":
                        SelectedReqName = null;
                        break;
                    case "requisitionid":
                        SelectedReqID = null;
                        break;
                    case "hiringmanger":
                        SelectedHiringManger = null;
                        break;
                    case "submits":
                        SelectedSubmit = null;
                        break;
                    default:
                        base.HandleClearCommand(fieldName);
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        protected override void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // Only the division is resolved here; every other field is left to the base class.
                if (fieldName != "division")
                {
                    base.HandleItemSelectedCommand(fieldName);
                    return;
                }
                DropDownItem selectedItem = SelectedItem as DropDownItem;
                // The item is matched against SelectionList by its value as text. An item with
                // Value "7" matches a list entry whose Value converts to "7", and that list entry
                // is what gets stored. A null or non-DropDownItem SelectedItem, or no match, gives
                // null.
                var selected = selectedItem != null ? SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value) : null;
                SelectedDivision = selected;
                // With no match the name becomes an empty string, whereas clearing the field sets
                // it to null.
                SelectedDivisionName = selected?.Name ?? string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
