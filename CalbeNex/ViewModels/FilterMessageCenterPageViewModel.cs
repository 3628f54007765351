/*
 * Drives the in-app message filter page. The constructor reads the requisition permission,
 * requests five dropdown lists from the host service in one call, and sets a descending Date sort
 * as the default. Each picker command copies one of those lists into the shared SelectionList,
 * tags it with SelectionType and opens the selection page. The picked item comes back through
 * ItemSelectedCommand, which routes it by that same type number to the matching Selected property;
 * that setter copies the item's name into the text shown as the filter value. ClearCommand blanks
 * one text field or sort setting by its lowercase key, and IsBusy guards both the list request and
 * the sort command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using Xamarin.Forms;
using CalbeNex.CoreServices;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class FilterMessageCenterPageViewModel : BaseListViewModel
    {
        #region Private Members

        private string _sortColumnName;
        private bool _isAllowRequisitions;
        // Candidate Name
        string _candidateName;
        /// <summary>
        /// Each of the five filters keeps three fields: the displayed text, the full option list
        /// from the host service, and the last picked item. The text can be blanked on its own
        /// while the picked item stays set.
        /// </summary>
        ObservableCollection<MultiSelectDropDownItem> _candidateList;
        MultiSelectDropDownItem _selectedCandidate;

        // Project Version
        string _projectVersion;
        ObservableCollection<MultiSelectDropDownItem> _projectVersionList;
        MultiSelectDropDownItem _selectedProjectVersion;

        // Requisition ID
        string _requisitionID;
        ObservableCollection<MultiSelectDropDownItem> _requisitionIDList;
        MultiSelectDropDownItem _selectedRequisitionID;

        // Requisition Name
        string _requisition;
        ObservableCollection<MultiSelectDropDownItem> _requisitionList;
        MultiSelectDropDownItem _selectedRequisition;

        // Resource Name
        string _resourceName;
        ObservableCollection<MultiSelectDropDownItem> _resourceNameList;
        MultiSelectDropDownItem _selectedResourceName;

        // List Commands
        private ICommand _sortByCommand;
        ICommand _getCandidateNameCommand;
        ICommand _projectVersionCommand;
        ICommand _getRequisitionIDCommand;
        ICommand _getRequisitionNameCommand;
        ICommand _getResourceNameCommand;
        ICommand _clearCommand;
        ICommand _itemSelectedCommand;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets sortcolumnname
        /// </summary>
        public string SortColumnName
        {
            get => _sortColumnName;
            set
            {
                SetProperty(ref _sortColumnName, value);
            }
        }

        /// <summary>
        /// Gets or sets isallowrequisitions
        /// </summary>
        public bool IsAllowRequisitions
        {
            get => _isAllowRequisitions;
            set
            {
                SetProperty(ref _isAllowRequisitions, value);
            }
        }

        /// <summary>
        /// Gets or sets candidatename
        /// </summary>
        public string CandidateName
        {
            get => _candidateName;
            set { SetProperty(ref _candidateName, value); }
        }

        /// <summary>
        /// Gets or sets candidatelist
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> CandidateList
        {
            // Lazily creates an empty collection, so bindings and GetCandidateNameCommand can
            // enumerate it before the host response is handled. If the response has no candidate
            // list, it stays empty.
            get => _candidateList ?? (_candidateList = new ObservableCollection<MultiSelectDropDownItem>());
            set { SetProperty(ref _candidateList, value); }
        }

        /// <summary>
        /// Gets or sets selectedcandidate
        /// </summary>
        public MultiSelectDropDownItem SelectedCandidate
        {
            // Never returns null. After a null assignment, the next read creates and stores a
            // fresh empty item.
            get => _selectedCandidate ?? (_selectedCandidate = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedCandidate, value);

                // A null value leaves CandidateName as it was; otherwise the picked item's Name
                // becomes the filter text. ClearCommand("candidatename") blanks only that text and
                // leaves _selectedCandidate unchanged.
                if (value != null)
                    CandidateName = value.Name;
            }
        }

        /// <summary>
        /// Gets or sets projectverson
        /// </summary>
        public string ProjectVersion 
        { 
            get => _projectVersion;
            set { SetProperty(ref _projectVersion, value); }
        }

        /// <summary>
        /// Gets or sets projectversonlist
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> ProjectVersionList 
        { 
            get => _projectVersionList ?? (_projectVersionList = new ObservableCollection<MultiSelectDropDownItem>());
            set { SetProperty(ref _projectVersionList, value); }
        }

        /// <summary>
        /// Gets or sets selectedprojectverson
        /// </summary>
        public MultiSelectDropDownItem SelectedProjectVersion
        {
            // Same lazy empty-item rule as SelectedCandidate, so a null assignment is replaced by
            // a new empty item on the next read.
            get => _selectedProjectVersion ?? (_selectedProjectVersion = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedProjectVersion, value);
                
                // Copies the name only for a non-null value; a null value keeps the previous
                // ProjectVersion text.
                if (value != null)
                    ProjectVersion = value.Name;
            }
        }

        /// <summary>
        /// Gets or sets requisitionid
        /// </summary>
        public string RequisitionID 
        { 
            get => _requisitionID;
            set { SetProperty(ref _requisitionID, value); }
        }

        /// <summary>
        /// Gets or sets requisitionidlist
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> RequisitionIDList 
        { 
            get => _requisitionIDList ?? (_requisitionIDList = new ObservableCollection<MultiSelectDropDownItem>());
            set { SetProperty(ref _requisitionIDList, value); }
        }

        /// <summary>
        /// Gets or sets selectedrequisitionid
        /// </summary>
        public MultiSelectDropDownItem SelectedRequisitionID
        {
            // Same lazy empty-item rule as the other Selected properties.
            get => _selectedRequisitionID ?? (_selectedRequisitionID = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedRequisitionID, value);

                // Non-null picks overwrite RequisitionID with the item's Name; null keeps the old
                // text.
                if (value != null)
                    RequisitionID = value.Name;
            }
        }

        /// <summary>
        /// Gets or sets requisitionname
        /// </summary>
        public string Requisition
        {
            get => _requisition;
            set { SetProperty(ref _requisition, value); }
        }

        /// <summary>
        /// Gets or sets requisitionnamelist
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> RequisitionList
        {
            get => _requisitionList ?? (_requisitionList = new ObservableCollection<MultiSelectDropDownItem>());
            set { SetProperty(ref _requisitionList, value); }
        }

        /// <summary>
        /// Gets or sets selectedrequisitionname
        /// </summary>
        public MultiSelectDropDownItem SelectedRequisition
        {
            // Same lazy empty-item rule as the other Selected properties.
            get => _selectedRequisition ?? (_selectedRequisition = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedRequisition, value);

                // The requisition name filter text follows the picked item's Name only when a
                // non-null item is assigned.
                if (value != null)
                    Requisition = value.Name;
            }
        }


        /// <summary>
        /// Gets or sets resourcename
        /// </summary>
        public string ResourceName { 
            get => _resourceName;
            set { SetProperty(ref _resourceName, value); }
        }

        /// <summary>
        /// Gets or sets resourcenamelist
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> ResourceNameList 
        { 
            get => _resourceNameList ?? (_resourceNameList = new ObservableCollection<MultiSelectDropDownItem>());
            set { SetProperty(ref _resourceNameList, value); }
        }

        /// <summary>
        /// Gets or sets selectedresorucename
        /// </summary>
        public MultiSelectDropDownItem SelectedResourceName
        {
            // Same lazy empty-item rule as the other Selected properties.
            get => _selectedResourceName ?? (_selectedResourceName = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedResourceName, value);

                // Non-null picks set ResourceName from the item's Name; null keeps the old text.
                if (value != null)
                    ResourceName = value.Name;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterMessageCenterPageViewModel"/> class.
        /// </summary>
        public FilterMessageCenterPageViewModel()
        {
            try
            {
                // AllowRequisitions is nullable. If it has no value, .Value throws and the catch
                // below logs it, which also skips the list request and the sort defaults that
                // follow.
                IsAllowRequisitions = App.UserSession.CurrentUserInfo.UserPermissions.AllowRequisitions.Value;
                // Only starts the request. The five lists are filled inside the callback handed to
                // the host service, not by anything this call returns.
                GetAllSelectableListData();

                // Set default sort value to Descending.
                SortOrderByText = CultureUtility.GetResxNameByValue("Descending");
                // Descending (false) is the default here, whereas clearing the sort order sets
                // ascending (true).
                IsSortInAscendingOrder = false;
                // The default sort column is Date, with the same CultureUtility text used for both
                // its name and its value.
                SelectedSortBy = new ColumnNamesToSort() { SortByName = CultureUtility.GetResxNameByValue("Date")
                    , SortByValue = CultureUtility.GetResxNameByValue("Date") };
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Public Commands

        /// <summary>
        /// Gets or sets sortbycommand
        /// </summary>
        public ICommand SortByCommand
        {
            // CanExecute is tied to !IsBusy. SortColumnMethod is called with the in-app message
            // column request. Its callback sets the title, queues navigation to the sort page on
            // the main thread, and clears IsBusy in finally even if the title lookup or the
            // queuing throws.
            get => _sortByCommand ?? (_sortByCommand = new Command(obj =>
            {
                SortColumnMethod(HostServices.GET_IN_APP_MESSAGE_COLUMNS_SORT_REQUEST, response =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Passes this view model along with the new sort page model.
                            AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                        });
                    }
                    catch (System.Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });

            }, _ => !IsBusy));
            set { _sortByCommand = value; }
        }

        /// <summary>
        /// Gets or sets getcandidatenamecommand
        /// </summary>
        public ICommand GetCandidateNameCommand
        {
            // Copies each MultiSelectDropDownItem's Name and Value into a new DropDownItem, so
            // SelectionList holds separate objects from CandidateList. SelectionType holds the
            // enum's integer as text, the same form HandleItemSelectedCommand parses back with
            // Convert.ToInt32.
            get => _getCandidateNameCommand ?? (_getCandidateNameCommand = new Command(() =>
            {
                try
                {
                    this.SelectionList = CandidateList.ToList().Select(x => new DropDownItem()
                    {
                        Name = x.Name,
                        Value = x.Value
                    }).ToObservableCollection();

                    // An empty candidate list still opens the selection page, with
                    // IsVisibleNoRecords set to true.
                    this.IsVisibleNoRecords = !SelectionList.Any();
                    SelectionType = ((int)MultiSelectTypes.InApp_CandidateName).ToString();
                    TitleName = CultureUtility.GetResxNameByValue("Candidate_Name");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set { _getCandidateNameCommand = value; }
        }

        /// <summary>
        /// Gets or sets projectversioncommand
        /// </summary>
        public ICommand ProjectVersionCommand
        {
            // Same flow as GetCandidateNameCommand, using ProjectVersionList with the project
            // version type and title.
            get => _projectVersionCommand ?? (_projectVersionCommand = new Command(() =>
            {
                try
                {
                    this.SelectionList = ProjectVersionList.ToList().Select(x => new DropDownItem()
                    {
                        Name = x.Name,
                        Value = x.Value
                    }).ToObservableCollection();

                    this.IsVisibleNoRecords = !SelectionList.Any();
                    SelectionType = ((int)MultiSelectTypes.InApp_ProjectVersion).ToString();
                    TitleName = CultureUtility.GetResxNameByValue("Project_Version");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set { _projectVersionCommand = value; }
        }

        /// <summary>
        /// Gets or sets getrequisitionidcommand
        /// </summary>
        public ICommand GetRequisitionIDCommand
        {
            // Same flow as GetCandidateNameCommand, using RequisitionIDList with the requisition
            // ID type and title.
            get => _getRequisitionIDCommand ?? (_getRequisitionIDCommand = new Command(() =>
            {
                try
                {
                    this.SelectionList = RequisitionIDList.ToList().Select(x => new DropDownItem()
                    {
                        Name = x.Name,
                        Value = x.Value
                    }).ToObservableCollection();

                    this.IsVisibleNoRecords = !SelectionList.Any();
                    SelectionType = ((int)MultiSelectTypes.InApp_ReqId).ToString();
                    TitleName = CultureUtility.GetResxNameByValue("Requisition_ID");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set { _getRequisitionIDCommand = value; }
        }

        /// <summary>
        /// Gets or sets getrequisitionnamecommand
        /// </summary>
        public ICommand GetRequisitionNameCommand
        {
            // Same flow as GetCandidateNameCommand, using RequisitionList with the requisition
            // name type and title.
            get => _getRequisitionNameCommand ?? (_getRequisitionNameCommand = new Command(() =>
            {
                try
                {
                    this.SelectionList = RequisitionList.ToList().Select(x => new DropDownItem()
                    {
                        Name = x.Name,
                        Value = x.Value
                    }).ToObservableCollection();

                    this.IsVisibleNoRecords = !SelectionList.Any();
                    SelectionType = ((int)MultiSelectTypes.InApp_ReqName).ToString();
                    TitleName = CultureUtility.GetResxNameByValue("Requisition_Name");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set { _getRequisitionNameCommand = value; }
        }

        /// <summary>
        /// Gets or sets getresourcenamecommand
        /// </summary>
        public ICommand GetResourceNameCommand
        {
            // Same flow as GetCandidateNameCommand, using ResourceNameList with the resource name
            // type and title.
            get => _getResourceNameCommand ?? (_getResourceNameCommand = new Command(() =>
            {
                try
                {
                    this.SelectionList = ResourceNameList.ToList().Select(x => new DropDownItem()
                    {
                        Name = x.Name,
                        Value = x.Value
                    }).ToObservableCollection();

                    this.IsVisibleNoRecords = !SelectionList.Any();
                    SelectionType = ((int)MultiSelectTypes.InApp_ResourceName).ToString();
                    TitleName = CultureUtility.GetResxNameByValue("Resource_Name");
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set { _getResourceNameCommand = value; }
        }

        /// <summary>
        /// Gets or sets clearcommand
        /// </summary>
        public ICommand ClearCommand
        {
            // The command parameter is the lowercase field key that HandleClearCommand switches
            // on.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set { _clearCommand = value; }
        }

        /// <summary>
        /// Gets or sets itemselectedcommand
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            // The parameter must be the enum integer as text, the same form the picker commands
            // store in SelectionType.
            get => _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            set { _itemSelectedCommand = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Requests all five in-app dropdown lists in one host call and assigns each returned list
        /// to its property by matching ID. Returns at once if IsBusy is already set; otherwise
        /// IsBusy stays true until the finally inside the response callback.
        /// </summary>
        private void GetAllSelectableListData()
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                // The order here does not matter to the response handling, which matches by ID
                // rather than by position.
                var mulitlistID = new List<int>()
                {
                    ((int)MultiSelectTypes.InApp_ProjectVersion),
                    ((int)MultiSelectTypes.InApp_ReqId),
                    ((int)MultiSelectTypes.InApp_ReqName),
                    ((int)MultiSelectTypes.InApp_ResourceName),
                    ((int)MultiSelectTypes.InApp_CandidateName),
                };

                MultiSelectDropDownsRequest multiSelectDropDownsRequest = new MultiSelectDropDownsRequest()
                {
                    DropDownTypeIDs = mulitlistID,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                // Everything from here on runs inside the callback when the response arrives.
                // Exceptions in the callback are handled by its own catch, not the outer one.
                ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>
                (
                     multiSelectDropDownsRequest,
                    HostServices.MULTI_SELECT_DROPDOWNS_REQUEST,
                    (response) =>
                    {
                        try
                        {
                            // On failure the response is shown through DialogService and no list
                            // changes.
                            if (response.ResultSuccess)
                            {
                                // A null or empty set of dropdowns leaves every list as it was.
                                if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                                {

                                    foreach (var multiSelectDropDown in response.MultiSelectDropDowns)
                                    {
                                        // IDs arrive as strings, so each is compared with the enum
                                        // integer formatted as text. For example, an integer 3
                                        // matches only "3", not "03". A null DropDownItemList
                                        // leaves the property unchanged, and a repeated ID
                                        // overwrites the earlier list.
                                        if (multiSelectDropDown.ID == ((int)MultiSelectTypes.InApp_CandidateName).ToString() && multiSelectDropDown.DropDownItemList != null)
                                        {
                                            // Replaces the whole collection object rather than
                                            // adding to it, so earlier entries are dropped.
                                            this.CandidateList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                        }

                                        if(multiSelectDropDown.ID == ((int)MultiSelectTypes.InApp_ProjectVersion).ToString() && multiSelectDropDown.DropDownItemList != null)
                                        {
                                            this.ProjectVersionList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                        }

                                        if (multiSelectDropDown.ID == ((int)MultiSelectTypes.InApp_ReqId).ToString() && multiSelectDropDown.DropDownItemList != null)
                                        {
                                            this.RequisitionIDList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                        }

                                        if (multiSelectDropDown.ID == ((int)MultiSelectTypes.InApp_ReqName).ToString() && multiSelectDropDown.DropDownItemList != null)
                                        {
                                            this.RequisitionList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                        }

                                        if (multiSelectDropDown.ID == ((int)MultiSelectTypes.InApp_ResourceName).ToString() && multiSelectDropDown.DropDownItemList != null)
                                        {
                                            this.ResourceNameList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // Clears the guard set above whether the response succeeded, failed or
                            // threw while being handled.
                            IsBusy = false;
                        }
                    });
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Keys are matched case-sensitively; null or any other key falls through with no change.
        /// Only text and sort values are blanked. The Selected items and option lists keep their
        /// values.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "sortby":
                        // Clears both the chosen sort column and its text.
                        SelectedSortBy = null;
                        SortBy = string.Empty; 
                        break;

                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty; 
                        // Clearing the order resets it to ascending, unlike the constructor's
                        // descending default.
                        IsSortInAscendingOrder = true;
                        break;

                    case "candidatename":
                        CandidateName = string.Empty;
                        break;

                    case "projectversion":
                        ProjectVersion = string.Empty;
                        break;

                    case "requisitionid":
                        RequisitionID = string.Empty;
                        break;

                    case "requisitionname":
                        Requisition = string.Empty;
                        break;

                    case "resourcename":
                        ResourceName = string.Empty;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Wraps the picked DropDownItem in a new MultiSelectDropDownItem with the same Name and
        /// Value, then assigns it to the Selected property for the given type; that setter updates
        /// the filter text.
        /// </summary>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {

                // If SelectedItem is null or not a DropDownItem, item is null and reading
                // item.Name throws. The catch logs it and nothing is assigned.
                var item = SelectedItem as DropDownItem;
                var selectedItem = new MultiSelectDropDownItem { Name = item.Name, Value = item.Value };

                // A non-numeric fieldName throws FormatException, which is logged below; a number
                // that matches no case changes nothing.
                switch (Convert.ToInt32(fieldName))
                {
                    case (int)MultiSelectTypes.InApp_ResourceName:
                        SelectedResourceName = selectedItem;
                        break;
                    case (int)MultiSelectTypes.InApp_ReqId:
                        SelectedRequisitionID = selectedItem;
                        break;
                    case (int)MultiSelectTypes.InApp_ProjectVersion:
                        SelectedProjectVersion = selectedItem;
                        break;
                    case (int)MultiSelectTypes.InApp_CandidateName:
                        SelectedCandidate = selectedItem;
                        break;
                    case (int)MultiSelectTypes.InApp_ReqName:
                        SelectedRequisition = selectedItem;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion
    }
}
