/*
 * Backs a filter screen for open requisitions. It holds the filter values (agreement, date ranges,
 * business unit, requisition type, status, counts, target rate, sort order) as bindable properties
 * and drives the pickers that fill them. Most pickers follow one path: a command gets options from
 * the session or a host service, puts them in SelectionList with a SelectionType key and a
 * TitleName, and navigates to a selection page. HandleItemSelectedCommand then maps SelectedItem
 * back into the fields for that same key, and HandleClearCommand resets them. Service calls set
 * IsBusy before the call and clear it in the callback's finally block, and most commands are
 * disabled while IsBusy is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Virtual members (SortColumnsRequestName, DivisionCommand and both handlers) let a derived
    /// filter change the sort request, the division picker and how fields are cleared or selected,
    /// while keeping the same picker flow.
    /// </summary>
    public class FilterViewOpenRequisitionPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Starts as true, and clearing "sortorder" sets it back to true, so an untouched or
        /// cleared filter sorts ascending.
        /// </summary>
        private bool _isSortInAscendingOrder = true;
        private int _vendoreAgreementID;
        private string _vendoreAgreement;
        /// <summary>
        /// The field initializer writes the field directly and skips the SelectedAgreement setter,
        /// so VendoreAgreement and VendoreAgreementID keep their defaults (null and 0) until the
        /// setter runs.
        /// </summary>
        private VendorDetails _selectedAgreement = UserSession.VendorContatcs;
        private bool _isBusinessUnit;
        private string _selectedMinDate;
        private string _selectedMaxDate;
        private string _selectedEndMinDate;
        private string _selectedEndMaxDate;
        private string _businessUnitSA;
        private int _orgLevelID;
        private System.Collections.Generic.List<VendorDetails> _agreementList;
        private string _selectedRequisitionTypeName;
        private string _selectedRequisitionTypeID;
        private System.Collections.Generic.List<RequisitionStatus> _statusList;
        private RequisitionStatus _selectedStatus;
        private string _selectedStatusText;
        private int _selectedStatusID;
        private string _selectedReqName;
        private string _selectedReqID;
        private DropDownItem _selectedRequisitionType;
        private string _submitCount;
        private string _matchingCandidateCount;
        private string _targetrate;

        /// <summary>
        /// Each new instance starts with the requisition type held in the session, so the filter
        /// opens with the type the user already chose.
        /// </summary>
        public FilterViewOpenRequisitionPageViewModel()
        {
            try
            {
                // Goes through the setter, which also copies the item's Name and Value into
                // SelectedRequisitionTypeName and SelectedRequisitionTypeID. A null session value
                // leaves both null.
                SelectedRequisitionType = UserSession.SelectedRequisionType;
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the view model is still built with the requisition
                // type fields unset.
                LoggerService.LogException(ex);
            }
        }

        public bool IsSortInAscendingOrder { get => _isSortInAscendingOrder; set => SetProperty(ref _isSortInAscendingOrder, value); }

        public int VendoreAgreementID { get => _vendoreAgreementID; set => SetProperty(ref _vendoreAgreementID, value); }

        public string VendoreAgreement { get => _vendoreAgreement; set => SetProperty(ref _vendoreAgreement, value); }

        public bool IsBusinessUnit { get => _isBusinessUnit; set => SetProperty(ref _isBusinessUnit, value); }

        public string SelectedMinDate { get => _selectedMinDate; set => SetProperty(ref _selectedMinDate, value); }

        public string SelectedMaxDate { get => _selectedMaxDate; set => SetProperty(ref _selectedMaxDate, value); }

        public string SelectedEndMinDate { get => _selectedEndMinDate; set => SetProperty(ref _selectedEndMinDate, value); }

        public string SelectedEndMaxDate { get => _selectedEndMaxDate; set => SetProperty(ref _selectedEndMaxDate, value); }

        public string BusinessUnitSA { get => _businessUnitSA; set => SetProperty(ref _businessUnitSA, value); }

        public int OrgLevelID { get => _orgLevelID; set => SetProperty(ref _orgLevelID, value); }

        public System.Collections.Generic.List<VendorDetails> AgreementList { get => _agreementList; set => SetProperty(ref _agreementList, value); }

        public VendorDetails SelectedAgreement
        {
            get => _selectedAgreement;
            set
            {
                // Switching to a different agreement clears the type name and ID, because requisition
                // types may not carry across agreements. Re-picking the same agreement keeps it. A
                // null value throws here.
                if (value.VendorID != VendoreAgreementID)
                {
                    SelectedRequisitionTypeName = string.Empty;
                    SelectedRequisitionTypeID = null;
                }

                // The name and ID are written only after the comparison above, so the comparison
                // sees the old ID. With current ID 7, picking ID 9 clears the type, and picking ID
                // 7 again keeps it.
                VendoreAgreement = value.VendorName;
                VendoreAgreementID = value.VendorID;
                SetProperty(ref _selectedAgreement, value);
            }
        }

        public string SelectedRequisitionTypeName { get => _selectedRequisitionTypeName; set => SetProperty(ref _selectedRequisitionTypeName, value); }

        public string SelectedRequisitionTypeID { get => _selectedRequisitionTypeID; set => SetProperty(ref _selectedRequisitionTypeID, value); }

        public System.Collections.Generic.List<RequisitionStatus> StatusList { get => _statusList; set => SetProperty(ref _statusList, value); }

        public RequisitionStatus SelectedStatus
        {
            get => _selectedStatus;
            set
            {
                // The backing field is stored first, then the text and ID follow it. A null status
                // gives an empty text and an ID of 0.
                SetProperty(ref _selectedStatus, value);
                SelectedStatusText = value != null ? value.StatusName : string.Empty;
                SelectedStatusID = value != null ? value.StatusID : 0;
            }
        }

        public string SelectedStatusText { get => _selectedStatusText; set => SetProperty(ref _selectedStatusText, value); }

        public int SelectedStatusID { get => _selectedStatusID; set => SetProperty(ref _selectedStatusID, value); }

        public string SelectedReqName { get => _selectedReqName; set => SetProperty(ref _selectedReqName, value); }

        /// <summary>
        /// The incoming text first goes through EntryTextValidation.AllowNumeric, and only its
        /// result is stored by SetNumericProperty.
        /// </summary>
        public string SelectedReqID { get => _selectedReqID; set => SetNumericProperty(ref _selectedReqID, EntryTextValidation.AllowNumeric(value)); }

        public DropDownItem SelectedRequisitionType
        {
            get => _selectedRequisitionType;
            set
            {
                // Keeps the name and ID in step with the item. A null item sets both to null
                // through the null-conditional operator, not to empty strings.
                SetProperty(ref _selectedRequisitionType, value);
                SelectedRequisitionTypeName = value?.Name;
                SelectedRequisitionTypeID = value?.Value;
            }
        }

        public string SubmitCount { get => _submitCount; set => SetProperty(ref _submitCount, value); }

        public string MatchingCandidateCount { get => _matchingCandidateCount; set => SetProperty(ref _matchingCandidateCount, value); }

        public string Targetrate { get => _targetrate; set => SetProperty(ref _targetrate, value); }

        /// <summary>
        /// The operation that returns the sort columns; the manage submission filter asks for the
        /// requisition ones.
        /// </summary>
        protected virtual string SortColumnsRequestName => "GetOpenRequisitionColumnsToSortRequest";

        private ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            // Hands the request name to SortColumnMethod in the base class. The callback sets the
            // title, opens the sort page on the main thread and clears IsBusy in its finally block
            // whatever the outcome. The command cannot run while IsBusy is true.
            get => _sortByCommand ??= new Command(
                obj => SortColumnMethod(
                    SortColumnsRequestName,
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

        /// <summary>
        /// Command to get all Agreement
        /// </summary>
        private ICommand _getAgreementListCommand;

        public ICommand GetAgreementListCommand
        {
            // Has no !IsBusy guard, unlike the other commands here, so it runs even while a call
            // is in flight. The styleId argument is passed on to GetAgreementStatusList.
            get => _getAgreementListCommand ??= new Command<string>((
                string styleId) =>
            {
                GetAgreementStatusList(styleId);
            });
            set => _getAgreementListCommand = value;
        }

        private ICommand _divisionCommand;
        /// <summary>
        /// Virtual, so a derived filter can replace the division picker. Options come straight from
        /// the session's division items, with no service call and no change to IsBusy.
        /// </summary>
        public virtual ICommand DivisionCommand
        {
            get => _divisionCommand ??= new Command(obj =>
            {
                try
                {
                    TitleName = CultureUtility.GetResxNameByValue("Division");
                    SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(UserSession.CurrentUserInfo.DivisionDropDownItems);
                    // Opens a SelectionPage through the generic NavigateTo, unlike the other
                    // pickers, which open a TelnotraSelectionPageViewModel.
                    AppNavigationService.NavigateTo<FilterViewOpenRequisitionPageViewModel>(new SelectionPage(), this);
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
                    // GetBusinessUnit has no try of its own, so an exception thrown while it
                    // builds its request ends up in this catch. In that case IsBusy has not been
                    // set yet.
                    GetBusinessUnit();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _businessUnitCommand = value;
        }

        private ICommand _selectBusinessCommand;
        public ICommand SelectBusinessCommand
        {
            // Only navigates back. Any value picked on the business unit page is applied
            // elsewhere, not by this command.
            get => _selectBusinessCommand ??= new Command(obj =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _selectBusinessCommand = value;
        }

        private ICommand _requisitionTypeCommand;
        public ICommand RequisitionTypeCommand
        {
            get => _requisitionTypeCommand ??= new Command(obj =>
            {
                try
                {
                    // This picker takes its options from the session's requisition types, not from
                    // a service. The "requisitiontype" key matches the clear and select cases of
                    // the same name.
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

        private ICommand _selectAgreementCommand;
        public ICommand SelectAgreementCommand
        {
            get => _selectAgreementCommand ??= new Command(obj =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _selectAgreementCommand = value;
        }

        private ICommand _getCandidateStatusListCommand;
        public ICommand GetCandidateStatusListCommand
        {
            // Wraps CanidatesubmissionStatus, which fills the status picker. It is disabled while
            // IsBusy is true.
            get => _getCandidateStatusListCommand ??= new Command(obj =>
            {
                try
                {
                    CanidatesubmissionStatus();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _getCandidateStatusListCommand = value;
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // Routes to the virtual HandleClearCommand, so an override in a derived class also
            // handles clears made through this command.
            get => _clearCommand ??= new Command<string>(HandleClearCommand);
            set => _clearCommand = value;
        }

        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            // Routes to the virtual HandleItemSelectedCommand, which reads the base SelectedItem
            // for the field key given as the parameter.
            get => _itemSelectedCommand ??= new Command<string>(HandleItemSelectedCommand);
            set => _itemSelectedCommand = value;
        }

        private void GetBusinessUnit()
        {
            // RequisitionTypeID takes the first value present: the selected ID, then the session
            // type's Value, then 0. For example, "3" gives 3, and null with a session value of "5"
            // gives 5. The fixed column strings ask the service for distinct business units with
            // their OrgLevelID.
            var request = new GetFilterDataForApproveSARequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                ClientID = UserSession.CurrentUserInfo.ClientID,
                RequisitionTypeID = SelectedRequisitionTypeID != null ? Convert.ToInt32(SelectedRequisitionTypeID) : UserSession.SelectedRequisionType != null ? Convert.ToInt32(UserSession.SelectedRequisionType.Value) : 0,
                SortString = "BusinessUnit",
                SelectColumns = "DISTINCT BusinessUnit , OrgLevelID",
                DBColumn = "DISTINCT OrgLevelID",
                DbProperty = "BusinessUnit"
            };
            // Set only after the request is built. It is cleared in the callback's finally block,
            // on success and on failure.
            IsBusy = true;
            ServiceCaller.CallHostService<GetFilterDataForApproveSARequest, FilterDataForApproveSAResponse>(request, "GetFilterDataForApproveSARequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // SelectionList, SelectionType and TitleName are set on the main thread
                        // just before navigating, so the selection page opens with all three in
                        // place. On a failed result nothing is shown.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Each DataValue is stored as a string in Value, and the
                            // "businessunit" select case turns it back into OrgLevelID with
                            // Convert.ToInt32.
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

        /// <summary>
        /// Resets the fields for one key. Keys that no case matches do nothing. Derived filters can
        /// override it to handle more keys.
        /// </summary>
        protected virtual void HandleClearCommand(string fieldName)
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
                    case "businessunit":
                        // Clears to null, not to an empty string, and resets the org level to 0,
                        // which GetBusinessUnit-based filtering treats as no selection.
                        BusinessUnitSA = null;
                        OrgLevelID = 0;
                        break;
                    case "requisitiontype":
                        SelectedRequisitionTypeName = null;
                        SelectedRequisitionTypeID = null;
                        break;
                    case "statustext":
                        // Clears only the text and ID. The SelectedStatus object is left as it is,
                        // because these properties are set here directly and not through its
                        // setter.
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

        /// <summary>
        /// Maps the base SelectedItem back into the fields for the given key. If SelectedItem is
        /// missing or is not a DropDownItem, the fields get empty strings and 0.
        /// </summary>
        protected virtual void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                DropDownItem selectedItem = SelectedItem as DropDownItem;

                switch (fieldName)
                {
                    case "businessunit":
                        // Finds the entry by string Value in the current SelectionList. With Value
                        // "12" and a matching entry named "Ops", BusinessUnitSA becomes "Ops" and
                        // OrgLevelID becomes 12.
                        var enumerable = selectedItem != null ? SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value) : null;
                        BusinessUnitSA = enumerable?.Name ?? string.Empty;
                        OrgLevelID = enumerable != null ? Convert.ToInt32(enumerable.Value) : 0;
                        break;
                    case "requisitiontype":
                        // Looks the type up in UserSession.RequisitionTypes, not in SelectionList.
                        // If nothing matches, the ID becomes an empty string rather than null.
                        var selecteditem = selectedItem != null ? UserSession.RequisitionTypes.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value) : null;
                        SelectedRequisitionTypeName = selecteditem?.Name ?? string.Empty;
                        SelectedRequisitionTypeID = selecteditem?.Value ?? string.Empty;
                        break;
                    case "statustext":
                        // Sets the status text and ID directly from the selection list. The
                        // StatusID that was stored as a string in CanidatesubmissionStatus is
                        // turned back into an int here.
                        var selected = selectedItem != null ? SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value) : null;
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

        /// <summary>
        /// Fills the status picker. The request object is a GetVendorContactsByContactIDRequest,
        /// sent under the "GetRequisitionSubmissionStatusesToFilterRequest" operation name, and the
        /// reply is read as the submission statuses response.
        /// </summary>
        private void CanidatesubmissionStatus()
        {
            try
            {
                // Set before the request is built, inside this method's own try. The callback's
                // finally block clears it once a response arrives.
                IsBusy = true;

                var request = new GetVendorContactsByContactIDRequest
                {
                    ContactID = UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetRequisitionSubmissionStatusesToFilterResponse>(request, "GetRequisitionSubmissionStatusesToFilterRequest", r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // The statuses are kept in StatusList, and on the main thread they are
                            // projected into DropDownItems: StatusName becomes Name and StatusID,
                            // as a string, becomes Value. On a failed result nothing is shown.
                            StatusList = r.ReqSubmissionStatuses;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                SelectionList = StatusList.Select(x => new DropDownItem { Name = x.StatusName, Value = Convert.ToString(x.StatusID) }).ToObservableCollection();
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the user's agreements by contact ID. AgreementList is set inside the callback,
        /// then the agreement page is opened on the main thread. The styleId argument is not read.
        /// </summary>
        private void GetAgreementStatusList(string styleId)
        {
            try
            {
                IsBusy = true;
                var request = new GetVendorContactsByContactIDRequest
                {
                    ContactID = UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(request, "GetVendorContactsByContactIDRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Stored before navigating, so the agreement page has the list as soon
                            // as it opens. A failed result leaves AgreementList as it was and
                            // shows nothing.
                            AgreementList = response.VendorContacts;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Agreement");
                                AppNavigationService.NavigateTo(this, new SelectAgreementPageViewModel());
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared in finally, so a failed or throwing callback still re-enables
                        // the commands that check IsBusy.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
