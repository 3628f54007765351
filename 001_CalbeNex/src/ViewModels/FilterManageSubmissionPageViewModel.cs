using System;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The filter of the manage submission list. ManageSubmissionPageViewModel fills the captions
    /// and the request before the page opens, and reads the selected values back when the filter
    /// is applied.
    /// </summary>
    public class FilterManageSubmissionPageViewModel : BaseListViewModel
    {
        #region Variables
        private bool _isDivision;
        private bool _isFromApproveSA;
        private string _businessUnitCaption;
        private bool _isBusinessUnit;
        private string _businessUnitSA;
        private int _orgLevelID;
        private string _reqNameCaption;
        private bool _isReqNameVisible;
        private string _reqStartDateCaption;
        private bool _isReqStartDateVisible;
        private string _selectedRequisitionTypeName;
        private string _selectedRequisitionTypeID;
        private string _selectedReqName;
        private string _selectedReqID;
        private string _selectedMinDate;
        private string _selectedMaxDate;
        private string _selectedHiringManger;
        private string _selectedSubmit;
        private string _selectedStatusText;
        private int _selectedStatusID;
        private DropDownItem _selectedDivision;
        private string _selectedDivisionName;
        #endregion

        #region Constructor
        public FilterManageSubmissionPageViewModel()
        {
            try
            {
                SelectedRequisitionTypeName = UserSession.SelectedRequisionType?.Name;
                SelectedRequisitionTypeID = UserSession.SelectedRequisionType?.Value;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Properties
        public ManageSubmissionRequest FilterManageSubmissionRequest { get; set; }
        public System.Collections.Generic.List<DropDownItem> DivisionList { get; set; }
        public bool IsDivision { get => _isDivision; set => SetProperty(ref _isDivision, value); }
        public bool IsFromApproveSA { get => _isFromApproveSA; set => SetProperty(ref _isFromApproveSA, value); }
        public string BusinessUnitCaption { get => _businessUnitCaption; set => SetProperty(ref _businessUnitCaption, value); }
        public bool IsBusinessUnit { get => _isBusinessUnit; set => SetProperty(ref _isBusinessUnit, value); }
        public string BusinessUnitSA { get => _businessUnitSA; set => SetProperty(ref _businessUnitSA, value); }
        public int OrgLevelID { get => _orgLevelID; set => SetProperty(ref _orgLevelID, value); }
        public string ReqNameCaption { get => _reqNameCaption; set => SetProperty(ref _reqNameCaption, value); }
        public bool IsReqNameVisible { get => _isReqNameVisible; set => SetProperty(ref _isReqNameVisible, value); }
        public string ReqStartDateCaption { get => _reqStartDateCaption; set => SetProperty(ref _reqStartDateCaption, value); }
        public bool IsReqStartDateVisible { get => _isReqStartDateVisible; set => SetProperty(ref _isReqStartDateVisible, value); }
        public string SelectedRequisitionTypeName { get => _selectedRequisitionTypeName; set => SetProperty(ref _selectedRequisitionTypeName, value); }
        public string SelectedRequisitionTypeID { get => _selectedRequisitionTypeID; set => SetProperty(ref _selectedRequisitionTypeID, value); }
        public string SelectedReqName { get => _selectedReqName; set => SetProperty(ref _selectedReqName, value); }
        public string SelectedReqID { get => _selectedReqID; set => SetProperty(ref _selectedReqID, value); }
        public string SelectedMinDate { get => _selectedMinDate; set => SetProperty(ref _selectedMinDate, value); }
        public string SelectedMaxDate { get => _selectedMaxDate; set => SetProperty(ref _selectedMaxDate, value); }
        public string SelectedHiringManger { get => _selectedHiringManger; set => SetProperty(ref _selectedHiringManger, value); }
        public string SelectedSubmit { get => _selectedSubmit; set => SetProperty(ref _selectedSubmit, value); }
        public string SelectedStatusText { get => _selectedStatusText; set => SetProperty(ref _selectedStatusText, value); }
        public int SelectedStatusID { get => _selectedStatusID; set => SetProperty(ref _selectedStatusID, value); }
        public DropDownItem SelectedDivision { get => _selectedDivision; set => SetProperty(ref _selectedDivision, value); }
        public string SelectedDivisionName { get => _selectedDivisionName; set => SetProperty(ref _selectedDivisionName, value); }
        #endregion

        #region Commands
        private ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get => _sortByCommand ??= new Command(
                obj => SortColumnMethod(
                    HostServices.GET_REQUISITION_COLUMNS_TO_SORTREQUEST,
                    sortResponse =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                            });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }), _ => !IsBusy);
            set => _sortByCommand = value;
        }

        private ICommand _divisionCommand;
        public ICommand DivisionCommand
        {
            get => _divisionCommand ??= new Command(obj =>
            {
                try
                {
                    SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(UserSession.CurrentUserInfo.DivisionDropDownItems);
                    SelectionType = "division";
                    TitleName = CultureUtility.GetResxNameByValue("Division");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _divisionCommand = value;
        }

        private ICommand _businessUnitCommand;
        public ICommand BusinessUnitCommand
        {
            get => _businessUnitCommand ??= new Command(obj =>
            {
                try
                {
                    GetBusinessUnit();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _businessUnitCommand = value;
        }

        private ICommand _requisitionTypeCommand;
        public ICommand RequisitionTypeCommand
        {
            get => _requisitionTypeCommand ??= new Command(obj =>
            {
                try
                {
                    SelectionList = UserSession.RequisitionTypes.ToObservableCollection();
                    SelectionType = "requisitiontype";
                    TitleName = CultureUtility.GetResxNameByValue("Requisition_Type");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _requisitionTypeCommand = value;
        }

        private ICommand _manageSubmissionStatusCommand;
        public ICommand ManageSubmissionStatusCommand
        {
            get => _manageSubmissionStatusCommand ??= new Command(obj =>
            {
                try
                {
                    GetSubmissionStatusList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _manageSubmissionStatusCommand = value;
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get => _clearCommand ??= new Command<string>(HandleClearCommand);
            set => _clearCommand = value;
        }

        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get => _itemSelectedCommand ??= new Command<string>(HandleItemSelectedCommand);
            set => _itemSelectedCommand = value;
        }
        #endregion

        #region Methods
        private void GetBusinessUnit()
        {
            var request = new GetFilterDataForApproveSARequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                ClientID = UserSession.CurrentUserInfo.ClientID,
                RequisitionTypeID = SelectedRequisitionTypeID != null ? Convert.ToInt32(SelectedRequisitionTypeID) : 0,
                SortString = "BusinessUnit",
                SelectColumns = "DISTINCT BusinessUnit , OrgLevelID",
                DBColumn = "DISTINCT OrgLevelID",
                DbProperty = "BusinessUnit"
            };
            IsBusy = true;
            ServiceCaller.CallHostService<GetFilterDataForApproveSARequest, FilterDataForApproveSAResponse>(request, "GetFilterDataForApproveSARequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SelectionList = response.FilterDataApprove.Select(x => new DropDownItem { Name = x.DataName, Value = Convert.ToString(x.DataValue) }).ToObservableCollection();
                            SelectionType = "businessunit";
                            TitleName = CultureUtility.GetResxNameByValue("Business_Unit");
                            AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                        });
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

        private void GetSubmissionStatusList()
        {
            IsBusy = true;
            var request = new GetVendorContactsByContactIDRequest
            {
                ContactID = UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetRequisitionSubmissionStatusesToFilterResponse>(request, HostServices.GET_FILTER_OPENREQUISITIONS_SUBMISSIONSTATUSES_TOFILTER_REQUEST, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SelectionList = response.ReqSubmissionStatuses.Select(x => new DropDownItem { Name = x.StatusName, Value = Convert.ToString(x.StatusID) }).ToObservableCollection();
                            SelectionType = "statustext";
                            TitleName = CultureUtility.GetResxNameByValue("Status");
                            AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                        });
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

        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        IsSortInAscendingOrder = true;
                        break;
                    case "division":
                        SelectedDivision = null;
                        SelectedDivisionName = null;
                        break;
                    case "businessunit":
                        BusinessUnitSA = null;
                        OrgLevelID = 0;
                        break;
                    case "requisitiontype":
                        SelectedRequisitionTypeName = null;
                        SelectedRequisitionTypeID = null;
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
                    case "statustext":
                        SelectedStatusText = null;
                        SelectedStatusID = 0;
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

        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                DropDownItem selectedItem = SelectedItem as DropDownItem;
                var selected = selectedItem != null ? SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value) : null;

                switch (fieldName)
                {
                    case "division":
                        SelectedDivision = selected;
                        SelectedDivisionName = selected?.Name ?? string.Empty;
                        break;
                    case "businessunit":
                        BusinessUnitSA = selected?.Name ?? string.Empty;
                        OrgLevelID = selected != null ? Convert.ToInt32(selected.Value) : 0;
                        break;
                    case "requisitiontype":
                        SelectedRequisitionTypeName = selected?.Name ?? string.Empty;
                        SelectedRequisitionTypeID = selected?.Value ?? string.Empty;
                        break;
                    case "statustext":
                        SelectedStatusText = selected?.Name ?? string.Empty;
                        SelectedStatusID = selected != null ? Convert.ToInt32(selected.Value) : 0;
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
        #endregion
    }
}
