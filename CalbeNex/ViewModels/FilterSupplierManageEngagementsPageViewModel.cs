/*
 * Backs a filter screen for supplier engagements. It holds the chosen agreement, requisition type,
 * engagement name and ID, dates, status, pending-signature choice and sort settings, and opens
 * selection pages to pick them. AgreementCommand, UpdateRequisitionField and GetEngagementStatuses
 * fetch data through ServiceCaller. Each one fills the shared SelectionList and TitleName, then
 * navigates to a selection page with this same instance as its context, so the user's pick comes
 * back through SelectedItem and the item-selected commands. Choosing an agreement cascades: a
 * different vendor clears the requisition type, and the requisition-type list is fetched again for
 * that client. Pending signature uses a separate multi-select list of switch rows, whose ticked
 * items are joined into comma-separated name and value strings when applied.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using static CalbeNex.App;
    using CalbeNex.Controls;
    using CalbeNex.CoreServices;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using CalbeNex.Utilities.Behaviors;
    using Xamarin.Forms;

    /// <summary>
    /// Members such as SelectionList, SelectedItem, SelectionType, TitleName, IsBusy,
    /// IsVisibleNoRecords and the sort fields are not declared in this class; it reads and writes
    /// them as shared screen state.
    /// </summary>
    public class FilterSupplierManageEngagementsPageViewModel : BaseListViewModel
    {
        #region Fields
        /// <summary>
        /// Value strings of the two pending-signature items; the selected ones are joined, for
        /// example "1,2", into PendingSignatureValue.
        /// </summary>
        private const string ONE = "1";
        private const string TWO = "2";
        /// <summary>
        /// Compared with the integer passed to CommonSelectionCommand to decide whether the
        /// pending-signature multi-select list is the one being shown or applied.
        /// </summary>
        private const int PENDING_SIGNATURE_STATUS = 38;
        /// <summary>
        /// Last code received by CommonSelectionCommand; LoadMultiSelectCommonList and
        /// ApplyMultipleSelectionCommand both read it, so it must be set before either runs.
        /// </summary>
        int commonSelection;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes an instance of CommonSelectionPage
        /// </summary>
        public FilterSupplierManageEngagementsPageViewModel()
        {
            try
            {
                // Passing true only builds the two-item pending-signature list so it exists before
                // any UI opens; no page is loaded or navigated to from the constructor.
                GetPendingSignStatus(true);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Generic List

        private Xamarin.Forms.ListView _commonListView;
        public Xamarin.Forms.ListView CommonListView
        {
            get
            {
                // Lazily creates an empty ListView so bindings never see null before
                // LoadMultiSelectCommonList replaces it with the configured one.
                if (_commonListView == null)
                {
                    _commonListView = new Xamarin.Forms.ListView();
                }
                return _commonListView;
            }
            set
            {
                SetProperty(ref _commonListView, value);
            }
        }

        /// <summary>
        /// Built once by GetPendingSignStatus and kept across openings, so the items' IsSelect
        /// flags survive between visits to the multi-select page.
        /// </summary>
        private ObservableCollection<MultiSelectDropDownItem> _pendingSignatureList;
        public ObservableCollection<MultiSelectDropDownItem> PendingSignatureList
        {
            get
            {
                return _pendingSignatureList;
            }
            set
            {
                SetProperty(ref _pendingSignatureList, value);
            }
        }

        #endregion

        #region Properties

        private string _sortColumnName;
        /// <summary>
        /// Gets or sets the SortColumnName.
        /// </summary>
        public string SortColumnName
        {
            get
            {
                return this._sortColumnName;
            }
            set
            {
                SetProperty(ref this._sortColumnName, value);
            }
        }

        private string _selectedAgreementName;
        /// <summary>
        /// Gets or sets the SelectedAgreementName.
        /// </summary>
        public string SelectedAgreementName
        {
            get
            {
                return this._selectedAgreementName;
            }
            set
            {
                SetProperty(ref this._selectedAgreementName, value);
            }
        }

        private int _selectedAgreementID;
        /// <summary>
        /// Gets or sets the SelectedAgreementID.
        /// </summary>
        public int SelectedAgreementID
        {
            get
            {
                return this._selectedAgreementID;
            }
            set
            {
                SetProperty(ref this._selectedAgreementID, value);
            }
        }

        private VendorDetails _selectedAgreement;
        /// <summary>
        /// Gets or sets the SelectedAgreement.
        /// </summary>
        public VendorDetails SelectedAgreement
        {
            get
            {
                // Never returns null: a blank VendorDetails is created on first read, so null
                // checks on SelectedAgreement elsewhere always pass.
                return this._selectedAgreement ?? (this._selectedAgreement = new VendorDetails());
            }
            set
            {
                // The backing field is stored first; the follow-up updates below only run for a
                // non-null value, so clearing to null leaves name, ID and requisition type
                // untouched.
                SetProperty(ref this._selectedAgreement, value);
                try
                {
                    if (value != null)
                    {
                        this.SelectedAgreementName = value.VendorName;
                        // The comparison has to happen before SelectedAgreementID is overwritten
                        // below. Example: previous ID 5 and new vendor 7 clears the requisition
                        // type; picking vendor 7 again keeps it.
                        if (value.VendorID != SelectedAgreementID)
                        {
                            this.SelectedRequisitionType = null;
                        }
                        this.SelectedAgreementID = value.VendorID;
                        // Refreshes RequisitionTypeList for the new agreement's client; if a
                        // service call is already in flight, UpdateRequisitionField returns
                        // without fetching.
                        this.UpdateRequisitionField();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        private List<VendorDetails> _agreementList;

        /// <summary>
        /// Gets or sets the AgreementList.
        /// </summary>
        public List<VendorDetails> AgreementList
        {
            get
            {
                return this._agreementList;
            }
            set
            {
                SetProperty(ref this._agreementList, value);
            }
        }

        int _requisitionTypeID;
        /// <summary>
        /// Gets or sets the RequisitionTypeID.
        /// </summary>
        public int RequisitionTypeID
        {
            get
            {
                return this._requisitionTypeID;
            }
            set
            {
                SetProperty(ref this._requisitionTypeID, value);
            }
        }

        string _reqTypeName;
        /// <summary>
        /// Gets or sets the ReqTypeName.
        /// </summary>
        public string ReqTypeName
        {
            get
            {
                return this._reqTypeName;
            }
            set
            {
                SetProperty(ref this._reqTypeName, value);
            }
        }

        private DropDownItem _selectedRequisitionType;
        /// <summary>
        /// Gets or sets the SelectedRequisitionType.
        /// </summary>
        public DropDownItem SelectedRequisitionType
        {
            get
            {
                return this._selectedRequisitionType;
            }
            set
            {
                // Name and ID are derived from the chosen item so they stay in step with it; null
                // resets them to an empty string and 0.
                SetProperty(ref this._selectedRequisitionType, value);
                if (value != null)
                {
                    this.ReqTypeName = value.Name;
                    // Convert.ToInt32 on a non-numeric Value throws here, and the exception
                    // reaches the caller of the setter, such as HandleItemSelectedCommand, which
                    // logs it.
                    this.RequisitionTypeID = Convert.ToInt32(value.Value);
                }
                else
                {
                    this.ReqTypeName = string.Empty;
                    this.RequisitionTypeID = 0;
                }
            }
        }

        private List<DropDownItem> _requisitionTypeList;
        /// <summary>
        /// Gets or sets the RequisitionTypeList.
        /// </summary>
        public List<DropDownItem> RequisitionTypeList
        {
            get
            {
                // Lazily created so RequisitionTypeCommand can test Any() without a null check; an
                // empty list makes it fall back to the session's requisition types.
                return this._requisitionTypeList ?? (this._requisitionTypeList = new List<DropDownItem>());
            }
            set
            {
                SetProperty(ref this._requisitionTypeList, value);
            }
        }

        private string _filterEngagementName;
        /// <summary>
        /// Gets or sets the FilterEngagementName property
        /// </summary>
        public string FilterEngagementName
        {
            get { return _filterEngagementName; }
            set { SetProperty(ref _filterEngagementName, value); }
        }

        private string _selectedEngagementName;
        /// <summary>
        /// Gets or sets the SelectedEngagementName.
        /// </summary>
        public string SelectedEngagementName
        {
            get
            {
                return this._selectedEngagementName;
            }
            set
            {
                SetProperty(ref this._selectedEngagementName, value);
            }
        }

        private string _selectedEngagementId;
        /// <summary>
        /// Gets or sets the SelectedEngagementId.
        /// </summary>
        public string SelectedEngagementId
        {
            get
            {
                return this._selectedEngagementId;
            }
            set
            {
                // The incoming text is first passed through EntryTextValidation.AllowNumeric and
                // then stored with SetNumericProperty rather than the plain SetProperty.
                SetNumericProperty(ref this._selectedEngagementId, EntryTextValidation.AllowNumeric(value));
            }
        }

        /// <summary>
        /// Dates are kept as plain strings; this class does no parsing and does not compare them
        /// against the min and max properties.
        /// </summary>
        private string _filterStartDate;
        /// <summary>
        /// Gets or sets the FilterStartDate property
        /// </summary>
        public string FilterStartDate
        {
            get { return _filterStartDate; }
            set { SetProperty(ref _filterStartDate, value); }
        }

        private string _selectedStartMinDate;
        /// <summary>
        /// Gets or sets the SelectedStartMinDate.
        /// </summary>
        public string SelectedStartMinDate
        {
            get
            {
                return this._selectedStartMinDate;
            }
            set
            {
                SetProperty(ref this._selectedStartMinDate, value);
            }
        }

        private string _selectedStartMaxDate;
        /// <summary>
        /// Gets or sets the SelectedStartMaxDate.
        /// </summary>
        public string SelectedStartMaxDate
        {
            get
            {
                return this._selectedStartMaxDate;
            }
            set
            {
                SetProperty(ref this._selectedStartMaxDate, value);
            }
        }

        private string _filterEndDate;
        /// <summary>
        /// Gets or sets the FilterEndDate property
        /// </summary>
        public string FilterEndDate
        {
            get { return _filterEndDate; }
            set { SetProperty(ref _filterEndDate, value); }
        }

        private string _selectedEndMinDate;
        /// <summary>
        /// Gets or sets the SelectedEndMinDate.
        /// </summary>
        public string SelectedEndMinDate
        {
            get
            {
                return this._selectedEndMinDate;
            }
            set
            {
                SetProperty(ref this._selectedEndMinDate, value);
            }
        }

        private string _selectedEndMaxDate;
        /// <summary>
        /// Gets or sets the SelectedEndMaxDate.
        /// </summary>
        public string SelectedEndMaxDate
        {
            get
            {
                return this._selectedEndMaxDate;
            }
            set
            {
                SetProperty(ref this._selectedEndMaxDate, value);
            }
        }

        private List<EngagementStatus> _statusList;
        /// <summary>
        /// Gets or sets the StatusList.
        /// </summary>
        public List<EngagementStatus> StatusList
        {
            get
            {
                return this._statusList;
            }
            set
            {
                SetProperty(ref this._statusList, value);
            }
        }

        private EngagementStatus _selectedStatus;
        /// <summary>
        /// Gets or sets the SelectedStatus.
        /// </summary>
        public EngagementStatus SelectedStatus
        {
            get
            {
                return this._selectedStatus;
            }
            set
            {
                SetProperty(ref this._selectedStatus, value);
            }
        }

        private MultiSelectDropDownItem _selectedPendingSignature;
        /// <summary>
        /// Gets or sets the SelectedPendingSignature.
        /// </summary>
        public MultiSelectDropDownItem SelectedPendingSignature
        {
            get
            {
                // Lazily creates an empty item so the ListView's SelectedItem binding always has
                // an object to bind to.
                return this._selectedPendingSignature ?? (this._selectedPendingSignature = new MultiSelectDropDownItem());
            }
            set
            {
                // Only a non-null item copies its Name and Value across; assigning Value goes
                // through the PendingSignatureValue setter and its reset logic.
                SetProperty(ref this._selectedPendingSignature, value);
                if (value != null)
                {
                    this.PendingSignature = value.Name;
                    this.PendingSignatureValue = value.Value;
                }
            }
        }

        private string _pendingSignature;
        /// <summary>
        /// Gets or sets the PendingSignature.
        /// </summary>
        public string PendingSignature
        {
            get
            {
                return this._pendingSignature;
            }
            set
            {
                SetProperty(ref this._pendingSignature, value);
            }
        }

        private string _pendingSignatureValue;
        /// <summary>
        /// Gets or sets the PendingSignatureValue.
        /// </summary>
        public string PendingSignatureValue
        {
            get
            {
                return _pendingSignatureValue;
            }
            set
            {
                SetProperty(ref this._pendingSignatureValue, value);
                // An empty or null value unticks every item in the list, so clearing the stored
                // filter also resets the switches the user sees the next time the list opens.
                if (string.IsNullOrEmpty(value) && PendingSignatureList != null)
                {
                    // ToList copies the collection first, so the ForEach walks a snapshot rather
                    // than the ObservableCollection itself.
                    PendingSignatureList.ToList().ForEach(x =>
                    {
                        x.IsSelect = false;
                    });
                }
            }
        }

        #endregion

        #region Command(s)
        private ICommand _sortByCommand;
        /// <summary>
        /// Gets or sets the SortByCommand to get the results
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                // Built once and cached; CanExecute is !IsBusy, but the body does not set IsBusy
                // itself.
                return this._sortByCommand ?? (this._sortByCommand = new Command(obj =>
                {
                    try
                    {
                        // The client ID comes from the agreement when its ClientID is above 0,
                        // otherwise from the session user. The requisition type comes from the
                        // selection when its Value is non-empty, otherwise from the session's
                        // selected type. Example: a blank agreement with ClientID 0 falls back to
                        // the user's client.
                        SortColumnMethod("GetSOWEngagementColumnsToSortRequest", response =>
                        {
                            try
                            {
                                this.TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                // Navigation is posted to the main thread because the response
                                // callback is not guaranteed to run on it.
                                Device.BeginInvokeOnMainThread(() => this.AppNavigationService.NavigateTo(this, new SortByPageViewModel()));                                                           
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }, false, true, 1, this.SelectedAgreement != null && this.SelectedAgreement.ClientID > 0 ? this.SelectedAgreement.ClientID : UserSession.CurrentUserInfo.ClientID,
                        this.SelectedRequisitionType != null && !string.IsNullOrEmpty(this.SelectedRequisitionType.Value) ? Convert.ToInt32(this.SelectedRequisitionType.Value) : Convert.ToInt32(UserSession.SelectedRequisionType.Value), false, 0);

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                this._sortByCommand = value;
            }
        }

        private ICommand _agreementCommand;
        /// <summary>
        /// Gets or sets the AgreementCommand to get the results
        /// </summary>
        public ICommand AgreementCommand
        {
            get
            {
                return this._agreementCommand ?? (this._agreementCommand = new Command(obj =>
                {
                    try
                    {
                        // Guard plus flag keep a second tap from starting another request; the
                        // flag is cleared only in the response callback's finally block.
                        if (IsBusy) return;
                        IsBusy = true;
                        GetVendorContactsByContactIDRequest request = new GetVendorContactsByContactIDRequest
                        {
                            ContactID = UserSession.CurrentUserInfo.ContactID,
                            LoggedonUser = UserSession.LoggedonUser
                        };

                        ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(request, "GetVendorContactsByContactIDRequest", (GetVendorContactsByContactIDResponse response) =>
                        {
                            try
                            {
                                // Navigation happens only when the call succeeds and returns at
                                // least one contact; otherwise the callback only clears IsBusy.
                                if (response.ResultSuccess && response.VendorContacts != null && response.VendorContacts.Any())
                                {
                                    this.AgreementList = response.VendorContacts;
                                    // Contacts are kept in AgreementList for the later lookup by
                                    // VendorID, while SelectionList holds display items whose
                                    // Value is the VendorID as a string.
                                    this.SelectionList = response.VendorContacts.Select(x => new DropDownItem { Name = x.VendorName, Value = Convert.ToString(x.VendorID) }).ToObservableCollection();
                                    // Always false on this path, since the branch already requires
                                    // at least one contact.
                                    this.IsVisibleNoRecords = this.SelectionList.Count <= 0;
                                    // TitleName and navigation are posted to the UI thread. The
                                    // finally block below clears IsBusy right after posting,
                                    // possibly before the page opens.
                                    Device.BeginInvokeOnMainThread(() => {
                                        this.TitleName = CultureUtility.GetResxNameByValue("Agreement");
                                        this.AppNavigationService.NavigateTo<FilterSupplierManageEngagementsPageViewModel>(new SelectionPage(), this);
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
                }, _ => !IsBusy));
            }
            set
            {
                this._agreementCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the SelectedItemCommand.
        /// </summary>
        private ICommand _selectedItemCommand;
        /// <summary>
        /// Gets or sets the SelectedItemCommand.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
                {
                    try
                    {
                        // Reads the shared SelectedItem set by the selection page; it is matched
                        // back to a full VendorDetails by VendorID below.
                        DropDownItem itemSelected = this.SelectedItem as DropDownItem;
                        if (itemSelected != null && this.AgreementList.Any())
                        {
                            // Assigning SelectedAgreement triggers its setter: it updates the name
                            // and ID, may clear the requisition type, and fetches requisition
                            // types. If no contact matches, null is assigned and the setter skips
                            // all of that.
                            this.SelectedAgreement = this.AgreementList.FirstOrDefault(x => x.VendorID == Convert.ToInt32(itemSelected.Value));
                        }
                        // Returns to the filter page even when nothing was selected.
                        this.AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _selectedMultiItemCommand;
        /// <summary>
        /// Gets or sets the SelectedMultiItemCommand
        /// </summary>
        public ICommand SelectedMultiItemCommand
        {
            get
            {
                return this._selectedMultiItemCommand ?? (this._selectedMultiItemCommand = new Command(obj =>
                {
                    try
                    {
                        // Bound to the ItemTapped event of the multi-select list; tapping a row
                        // only goes back and does not apply the ticked items.
                        this.AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                this._selectedMultiItemCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets the RequisitionTypeCommand to get the results
        /// </summary>

        private ICommand _requisitionTypeCommand;
        public ICommand RequisitionTypeCommand

        {
            get
            {
                return this._requisitionTypeCommand ?? (this._requisitionTypeCommand = new Command(obj =>
                {
                    try
                    {
                        // Prefers the requisition types fetched for the current agreement; with
                        // none fetched it shows the session's list.
                        this.SelectionList = this.RequisitionTypeList != null && this.RequisitionTypeList.Any() ? this.RequisitionTypeList.ToObservableCollection() : UserSession.RequisitionTypes.ToObservableCollection();
                        // The same string as the case label in HandleItemSelectedCommand and
                        // HandleClearCommand that handles requisition types.
                        this.SelectionType = "requisitiontype";
                        this.TitleName = CultureUtility.GetResxNameByValue("Requisition_Type");
                        this.IsVisibleNoRecords = this.SelectionList.Count <= 0;
                        // Navigates synchronously, unlike the service-callback paths, because no
                        // data is fetched first.
                        this.AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, _ => !IsBusy));
            }
            set
            {
                this._requisitionTypeCommand = value;
            }
        }

        private ICommand statusCommand;
        /// <summary>
        /// Gets or sets the StatusCommand to get the results
        /// </summary>
        public ICommand StatusCommand
        {
            get
            {
                return this.statusCommand ?? (this.statusCommand = new Command(obj =>
                {
                    try
                    {
                        // All fetching and navigation happen inside GetEngagementStatuses, which
                        // returns at once if IsBusy is already set.
                        this.GetEngagementStatuses();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                this.statusCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the ClearCommand.
        /// </summary>
        private ICommand _clearCommand;

        /// <summary>
        /// Gets or sets the ClearCommand
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                // The string parameter names the field to clear and must match a case in
                // HandleClearCommand; unmatched names do nothing.
                return this._clearCommand ?? (this._clearCommand = new Command<string>(this.HandleClearCommand));
            }
            set
            {
                this._clearCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the ItemSelectedCommand.
        /// </summary>
        private ICommand _itemSelectedCommand;

        /// <summary> 
        /// Gets or sets the ItemSelectedCommand. 
        /// </summary> 
        public ICommand ItemSelectedCommand
        {
            get
            {
                // The string parameter picks which field the shared SelectedItem is applied to;
                // only "requisitiontype" and "status" are handled.
                return this._itemSelectedCommand ?? (this._itemSelectedCommand = new Command<string>(this.HandleItemSelectedCommand));
            }
            set
            {
                this._itemSelectedCommand = value;
            }
        }

        private ICommand _commonSelectionCommand;
        /// <summary>
        /// Gets or sets the CommonSelectionCommand. 
        /// </summary> 
        public ICommand CommonSelectionCommand
        {
            get
            {
                // Unlike the other commands, this one has no CanExecute check on IsBusy.
                return this._commonSelectionCommand ??
                    (this._commonSelectionCommand = new Xamarin.Forms.Command<int>((obj) =>
                    {
                        try
                        {
                            // Stored before the check so ApplyMultipleSelectionCommand later knows
                            // which list was opened.
                            commonSelection = obj;
                            // Any other code is remembered in commonSelection but opens nothing.
                            if (commonSelection == PENDING_SIGNATURE_STATUS)
                            {
                                GetPendingSignStatus();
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
                this._commonSelectionCommand = value;
            }
        }

        private ICommand _applyMultipleSelectionCommand;
        /// <summary> 
        /// Gets or sets the ApplyMultipleSelection Command Selection
        /// </summary> 
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                return this._applyMultipleSelectionCommand ??
                    (this._applyMultipleSelectionCommand = new Command(obj =>
                    {
                        try
                        {
                            // Only the pending-signature selection is applied here, and only when
                            // the list has items. When nothing is toggled on, PendingSignature and
                            // PendingSignatureValue are cleared, and the page still
                            // navigates back.
                            if (commonSelection == PENDING_SIGNATURE_STATUS && PendingSignatureList != null && PendingSignatureList.Any())
                            {
                                // Values and names are both filtered by IsSelect in the same
                                // collection order, so position i in each list refers to the same
                                // item. Example: both ticked gives names "A,B" and values "1,2".
                                List<string> pendingSignatureValueList = PendingSignatureList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                                List<string> pendingSignatureNameList = PendingSignatureList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                                if (pendingSignatureValueList.Any())
                                {
                                    this.PendingSignature = string.Join(",", pendingSignatureNameList);
                                    this.PendingSignatureValue = string.Join(",", pendingSignatureValueList);
                                }
                                else
                                {
                                    this.PendingSignature = string.Empty;
                                    this.PendingSignatureValue = string.Empty;
                                }
                            }
                            // Runs whether or not anything was applied, so the multi-select page
                            // always closes.
                            AppNavigationService.NavigateBack();                                                     
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));
            }
            set
            {
                this._applyMultipleSelectionCommand = value;
            }
        }
        #endregion

        /// <summary>
        /// A method to update requisition field based on selected agreement
        /// </summary>
        private void UpdateRequisitionField()
        {
            // Returns silently when busy, so the requisition-type list is not refreshed for an
            // agreement chosen during another call.
            if (IsBusy) return;
            IsBusy = true;
            // The client ID is taken from SelectedAgreement, whose getter never returns null, so
            // the session user's client ID is not used here in practice.
            RequisitionSelectionRequest request = new RequisitionSelectionRequest
            {
                ClientID = this.SelectedAgreement != null ? this.SelectedAgreement.ClientID : UserSession.CurrentUserInfo.ClientID,
                ReqTypeId = "2",
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(request, "GetRequisitionTypesRequest", (RequisitionSelectionResponse r) =>
            {
                try
                {
                    // On success the list is replaced wholesale; an earlier
                    // SelectedRequisitionType object is not checked against the new list.
                    if (r.ResultSuccess)
                    {
                        this.RequisitionTypeList = r.reqTypes;
                    }
                    else
                    {
                        // A failed response is handed to the dialog service as-is to show its
                        // message.
                        this.DialogService.ShowMessage(r);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Releases the busy flag set at the top whether the call succeeded, failed or
                    // threw.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// A method to fetch the engagement statuses
        /// </summary>
        private void GetEngagementStatuses()
        {
            if (IsBusy) return;
            IsBusy = true;
            EngagementStatusesToFilterRequest request = new EngagementStatusesToFilterRequest
            {
                LoggedonUser = UserSession.LoggedonUser
            };

            // The callback splits busy handling by outcome: success clears IsBusy in finally, and
            // failure clears it before showing the message.
            ServiceCaller.CallHostService<EngagementStatusesToFilterRequest, EngagementStatusesToFilterResponse>(request, "GetEngagementStatusesToFilterRequest", r =>
            {
                if (r.ResultSuccess)
                {
                    try
                    {
                        this.StatusList = r.EngagementStatuses;
                        // The list build, TitleName and navigation run on the UI thread.
                        // StatusList is assigned before that, so HandleItemSelectedCommand can
                        // look up statuses once the page is open.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // StatusID is turned into a string Value; HandleItemSelectedCommand
                            // compares these strings to map a pick back to an EngagementStatus.
                            this.SelectionList = this.StatusList.Select(x => new DropDownItem { Name = x.StatusName, Value = Convert.ToString(x.StatusID) }).ToObservableCollection();
                            // Matches the "status" case in HandleItemSelectedCommand and
                            // HandleClearCommand.
                            this.SelectionType = "status";
                            this.TitleName = CultureUtility.GetResxNameByValue("Select_Status");
                            this.IsVisibleNoRecords = this.SelectionList.Count <= 0;
                            this.AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Runs right after the UI work is posted, so IsBusy can drop before the
                        // selection page appears.
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                    this.DialogService.ShowMessage(r);
                }
            });
        }

        /// <summary>
        /// A method to handle the clear command
        /// </summary>
        /// <param name="fieldName">A <see cref="string"/> that represents the clearing field name.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Unknown or null field names fall through without changing anything.
                switch (fieldName)
                {
                    case "sortby":
                        this.SelectedSortBy = null;
                        this.SortBy = string.Empty;
                        break;

                    case "sortorder":
                        this.SelectedSortOrderBy = null;
                        this.SortOrderByText = string.Empty;
                        // Clearing the sort order also returns the direction to ascending.
                        this.IsSortInAscendingOrder = true;
                        break;

                    // Setting SelectedAgreement to null skips its setter's cascade, so name and ID
                    // are reset by hand. A later read of SelectedAgreement gives a fresh blank
                    // VendorDetails.
                    case "agreement":
                        this.SelectedAgreement = null;
                        this.SelectedAgreementName = string.Empty;
                        this.SelectedAgreementID = 0;
                        break;

                    case "requisitiontype":
                        // The setter also resets ReqTypeName to an empty string and
                        // RequisitionTypeID to 0.
                        this.SelectedRequisitionType = null;
                        break;

                    case "engagementname":
                        this.SelectedEngagementName = string.Empty;
                        break;

                    case "engagementid":
                        this.SelectedEngagementId = string.Empty;
                        break;

                    case "status":
                        this.SelectedStatus = null;
                        break;
                    // Setting the selected item to null skips the setter's copy logic. The empty
                    // PendingSignatureValue then unticks every item in PendingSignatureList.
                    case "pendingsignature":
                        this.SelectedPendingSignature = null;
                        this.PendingSignatureValue = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// A method to handle the item selected command
        /// </summary>
        /// <param name="fieldName">A <see cref="string"/> that represents the clearing field name.</param>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // Anything other than a DropDownItem becomes null, which clears the targeted field
                // below.
                DropDownItem selectedItem = this.SelectedItem as DropDownItem;

                switch (fieldName)
                {
                    case "requisitiontype":
                        // Looks up by Value in SelectionList, which holds requisition types when
                        // this case runs, and assigns through the setter so ReqTypeName and
                        // RequisitionTypeID follow.
                        this.SelectedRequisitionType = selectedItem != null ? this.SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value) : null;
                        break;
                    case "status":
                        // Matches on StatusID as a string; for example a picked Value of "4" finds
                        // the status whose StatusID is 4, and no match sets null.
                        this.SelectedStatus = selectedItem != null ? this.StatusList.FirstOrDefault(x => Convert.ToString(x.StatusID) == selectedItem.Value) : null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds one row of the multi-select list in code: a Name label in a star-width column
        /// beside a switch in a 70-unit column, with a divider below.
        /// </summary>
        private Xamarin.Forms.StackLayout GeTemplateMultiSelect()
        {
            var nameLabel = new Xamarin.Forms.Label
            {
                Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "EngagementTitileLabel",
            };
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
            Xamarin.Forms.Grid.SetRow(nameLabel, 0);
            Xamarin.Forms.Grid.SetColumn(nameLabel, 0);

            var selectSwitch = new Xamarin.Forms.Switch
            {
                Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["switchColor"],
                AutomationId = "EngagementFilterSwitch",
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                Margin = new Xamarin.Forms.Thickness(0, 9, 0, 0)
            };
            // TwoWay binding writes each toggle back to the item's IsSelect, which
            // ApplyMultipleSelectionCommand reads to build the comma-separated filter.
            selectSwitch.SetBinding(Xamarin.Forms.Switch.IsToggledProperty, "IsSelect", Xamarin.Forms.BindingMode.TwoWay);
            Xamarin.Forms.Grid.SetRow(selectSwitch, 0);
            Xamarin.Forms.Grid.SetColumn(selectSwitch, 1);

            var view = new Xamarin.Forms.StackLayout
            {
                Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "EngagementTitileStackLayout",
                Children = {
                                new Xamarin.Forms.Grid{
                                    // The label takes the remaining width and the switch a fixed
                                    // 70 units, 10 units apart.
                                    ColumnDefinitions = new Xamarin.Forms.ColumnDefinitionCollection { new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Star},
                    new Xamarin.Forms.ColumnDefinition { Width = 70 } },
                                    ColumnSpacing = 10,
                                    Children = {
                                    nameLabel,
                                    selectSwitch
                                    }},
                                new Xamarin.Forms.BoxView {
                                    Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectListMenuDivider"],
                                    AutomationId = "EngagementTitileBoxView"
                                }
                }
            };
            return view;

        }

        private void LoadMultiSelectCommonList()
        {
            try
            {
                // Search is turned off for this multi-select page.
                IsVisibleSearch = false;
                // The template factory runs per cell, so each row gets its own label and switch
                // instances.
                var rootTemplate = new Xamarin.Forms.DataTemplate(() => new Xamarin.Forms.ViewCell() { View = GeTemplateMultiSelect() });
                // A new ListView replaces the previous one on every call, so behaviors and
                // bindings are not added twice to the same view.
                this.CommonListView = new Xamarin.Forms.ListView
                {
                    Style = Xamarin.Forms.Application.Current.Resources["selectListMenuWrapper"] as Xamarin.Forms.Style,
                    Margin = new Thickness(-20, 0, 0, 0),
                    SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None,
                    HasUnevenRows = true,
                    SelectionMode = Xamarin.Forms.ListViewSelectionMode.None,
                    ItemTemplate = rootTemplate,
                    AutomationId = "EngagementMultiCommonList"
                };
                // Maps the ItemTapped event to SelectedMultiItemCommand; with SelectionMode None,
                // taps do not produce a selected row.
                this.CommonListView.Behaviors.Add(new EventToCommandBehavior
                {
                    Command = this.SelectedMultiItemCommand,
                    EventName = "ItemTapped"
                });
                // Items, title and selected-item binding are only set up for the pending-signature
                // code; for any other code the list is shown empty.
                if (commonSelection == PENDING_SIGNATURE_STATUS)
                {
                    TitleName = CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE_ICON");
                    this.CommonListView.ItemsSource = PendingSignatureList;
                    // Binds SelectedItem by path to SelectedPendingSignature, so the binding
                    // context the page supplies decides the source.
                    this.CommonListView.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, "SelectedPendingSignature");
                }
                // The footer is shown so the user can apply the ticked items, and its height is
                // derived from visibility: 90 when shown, 0 when hidden.
                this.IsFooterButtonsVisible = true;
                this.FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    // Navigation is posted to the UI thread and passes this instance along, so the
                    // page binds to the same list and ApplyMultipleSelectionCommand.
                    this.AppNavigationService.NavigateTo<FilterSupplierManageEngagementsPageViewModel>(new DynamicSelectionPage(false), this);

                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// With onlyDataGet true it only ensures the list exists; otherwise it also builds and
        /// opens the multi-select page.
        /// </summary>
        private void GetPendingSignStatus(bool onlyDataGet = false)
        {
            // The list is rebuilt only when missing or empty, which keeps existing IsSelect
            // choices across calls.
            if (PendingSignatureList == null || PendingSignatureList.Count == 0)
            {
                PendingSignatureList = new ObservableCollection<MultiSelectDropDownItem>();
                PendingSignatureList.Add(new MultiSelectDropDownItem()
                {
                    Name = CultureUtility.GetResxNameByValue("LBL_PENDING_SOW_SIGNATURE"),
                    Value = ONE,
                    IsAllowMultiSelection = true
                });
                PendingSignatureList.Add(new MultiSelectDropDownItem()
                {
                    Name = CultureUtility.GetResxNameByValue("STATUS_PENDING_SIGNATURE_CHANGE_REQ"),
                    Value = TWO,
                    IsAllowMultiSelection = true
                });
            }
            // Only the constructor passes true; CommonSelectionCommand uses the default and so
            // also opens the page.
            if (!onlyDataGet)
            {
                LoadMultiSelectCommonList();
            }
        }

    }
}
