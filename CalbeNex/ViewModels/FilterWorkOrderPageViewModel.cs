/*
 * Backs a work order filter screen in which each filter field keeps a display text, a comma-joined
 * value and a list of choice items, edited on one shared selection page. The constructor starts
 * loading the choice lists without waiting for them; Signed and project amendment lists are built
 * locally with Yes and No, and the other six come from one host service call.
 * CommonSelectionCommand records the field being edited in commonSelection, re-marks that list's
 * switches from the stored value, builds CommonListView and navigates to the selection page with
 * this object. On that page, ApplyMultipleSelectionCommand writes the switched-on items back into
 * the field, while a row tap runs SelectedItemCommand, which returns and resets commonSelection.
 * ClearCommand empties one field chosen by a text key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// The filter fields share one pattern: a Selected property copies an item's name and value
    /// into a text and value pair, and the value setter switches off every item of the matching
    /// list when the value is emptied.
    /// </summary>
    public class FilterWorkOrderPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Set once by the constructor. When true, the Signed filter starts empty instead of No,
        /// and the four date range fields get the localized Min and Max texts.
        /// </summary>
        private bool isFromReset { get; set; }

        /// <summary>
        /// GetAllSelectableListDataAsync is called without await, so the constructor returns once
        /// that method reaches its service call. The six server-backed lists stay empty until the
        /// response callback fills them. Signed and amendment lists are ready at once because they
        /// are built before the await.
        /// </summary>
        public FilterWorkOrderPageViewModel(bool isFromReset = false)
        {
            try
            {
                this.isFromReset = isFromReset;
                GetAllSelectableListDataAsync();
                // Only a reset fills the date range fields here; without one they stay null.
                if (isFromReset)
                {
                    MaxManagerDt = CultureUtility.GetResxNameByValue("Max");
                    MaxSupplierDt = CultureUtility.GetResxNameByValue("Max");
                    MinSupplierDt = CultureUtility.GetResxNameByValue("Min");
                    MinManagerDt = CultureUtility.GetResxNameByValue("Min");
                }
            }
            catch (Exception ex)
            {
                // A failure during setup is only logged, so the view model is still created and
                // usable with whatever lists were already built.
                LoggerService.LogException(ex);
            }
        }

        private ICommand _sortByCommand;
        /// <summary>
        /// Created on first read and cached in _sortByCommand. It passes a request name and a
        /// callback to SortColumnMethod; when the callback runs, it sets the localized sort title
        /// and opens SortByPageViewModel. CanExecute is !IsBusy.
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                    SortColumnMethod("WorkOrdersColumnsToSortRequest", (response) =>
                {

                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                        // Navigation is queued with BeginInvokeOnMainThread, so it runs after this
                        // callback returns, which means IsBusy has already been cleared by the
                        // finally block.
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
                        // Cleared whether or not the steps above throw, which lets commands whose
                        // CanExecute checks !IsBusy run again.
                        IsBusy = false;
                    }
                })
                    , (_) => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                // Command<string> hands its command parameter to HandleClearCommand as the field
                // key, such as "division" or "signed".
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }




        #region Selection List
        /// <summary>
        /// LoadMultiSelectCommonList replaces this list each time a field is opened. The getter's
        /// fallback builds an empty ListView only for reads made before the first open.
        /// </summary>
        public ListView CommonListView
        {
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set
            {
                SetProperty(ref _commonListView, value, nameof(CommonListView));
            }
        }
        private ListView _commonListView;

        #region Project Change Orders
        // Project Amendment
        public string ProjectAmedment
        {
            get => _projectAmedment;
            set
            {
                SetProperty(ref _projectAmedment, value, nameof(ProjectAmedment));
            }
        }
        /// <summary>
        /// Plain auto-property with no change notification, so a binding to it is not refreshed
        /// when SelectedProjectAmedment writes it.
        /// </summary>
        public string ProjectAmedmentValue { get; set; }
        public ObservableCollection<MultiSelectDropDownItem> ProjectAmedmentList
        {
            get { return _projectAmedmentList ?? (_projectAmedmentList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _projectAmedmentList, value, nameof(ProjectAmedmentList));
            }
        }
        /// <summary>
        /// The getter never returns null. After a null assignment, the next read creates and stores
        /// a blank item, so the field reads as an empty selection rather than null.
        /// </summary>
        public MultiSelectDropDownItem SelectedProjectAmedment
        {
            get { return _selectedProjectAmedment ?? (_selectedProjectAmedment = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedProjectAmedment, value, nameof(SelectedProjectAmedment));
                // A null selection clears both the display text and the value. That is why the
                // clear handler only needs to null this property for the amendment field.
                if (value != null)
                {
                    ProjectAmedment = value.Name;
                    ProjectAmedmentValue = value.Value;
                }
                else
                {
                    ProjectAmedment = null;
                    ProjectAmedmentValue = null;
                }
            }
        }

        #endregion


        // ManagerDt
        public string MinManagerDt
        {
            // These bounds are kept as text, not dates. A reset writes the localized Min label
            // here and Max into the matching upper bounds.
            get => _minManagerDt;
            set
            {
                SetProperty(ref _minManagerDt, value, nameof(MinManagerDt));
            }
        }

        public string MaxManagerDt
        {
            get => _maxManagerDt;
            set
            {
                SetProperty(ref _maxManagerDt, value, nameof(MaxManagerDt));
            }
        }

        // Supplier Dt
        public string MinSupplierDt
        {
            get => _minSupplierDt;
            set
            {
                SetProperty(ref _minSupplierDt, value, nameof(MinSupplierDt));
            }
        }

        public string MaxSupplierDt
        {
            get => _maxSupplierDt;
            set
            {
                SetProperty(ref _maxSupplierDt, value, nameof(MaxSupplierDt));
            }
        }
        // ~~~ Resource_First ~~~ //
        public string ResourceFirstName
        {
            get => _resourceFirstName;
            set
            {
                SetProperty(ref _resourceFirstName, value, nameof(ResourceFirstName));
            }
        }
        public string ResourceFirstNameValue
        {
            get => _resourceFirstNameValue;
            set
            {
                SetProperty(ref _resourceFirstNameValue, value, nameof(ResourceFirstNameValue));
                // Emptying the value switches off every item in the list, so the next open of the
                // selection page starts with nothing marked. ToList copies the items first because
                // ForEach is a List method. A non-empty value leaves the switches as they are.
                if (string.IsNullOrEmpty(value) && ResourceFirstNameList != null)
                    ResourceFirstNameList.ToList().ForEach(x => x.IsSelect = false);
            }
        }
        public ObservableCollection<MultiSelectDropDownItem> ResourceFirstNameList
        {
            get { return _resourceFirstNameList ?? (_resourceFirstNameList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _resourceFirstNameList, value, nameof(ResourceFirstNameList));
            }
        }
        public MultiSelectDropDownItem SelectedResourceFirst
        {
            // Reading an unset selection returns a new blank item, never null.
            get { return _selectedResourceFirst ?? (_selectedResourceFirst = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedResourceFirst, value, nameof(SelectedResourceFirst));
                // A null selection is ignored, so clearing this field also needs its value and
                // text set to empty, which HandleClearCommand does. If the item's own Value is
                // empty, assigning it here switches off every item in the list.
                if (value != null)
                {
                    ResourceFirstName = value.Name;
                    ResourceFirstNameValue = value.Value;
                }
            }
        }

        // ~~~ Resource_Last ~~~ //
        public string ResourceLastName
        {
            get => _resourceLastName;
            set
            {
                SetProperty(ref _resourceLastName, value, nameof(ResourceLastName));
            }
        }
        public string ResourceLastNameValue
        {
            get => _resourceLastNameValue;
            set
            {
                SetProperty(ref _resourceLastNameValue, value, nameof(ResourceLastNameValue));
                // Same rule as for first names: an empty value switches off every last name item.
                if (string.IsNullOrEmpty(value) && ResourceLastNameList != null)
                    ResourceLastNameList.ToList().ForEach(x => x.IsSelect = false);
            }
        }
        public ObservableCollection<MultiSelectDropDownItem> ResourceLastNameList
        {
            get { return _resourceLastNameList ?? (_resourceLastNameList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _resourceLastNameList, value, nameof(ResourceLastNameList));
            }
        }
        public MultiSelectDropDownItem SelectedResourceLast
        {
            get { return _selectedResourceLast ?? (_selectedResourceLast = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedResourceLast, value, nameof(SelectedResourceLast));
                // As with the first name, a null assignment changes nothing here; only a non-null
                // item updates the text and value.
                if (value != null)
                {
                    ResourceLastName = value.Name;
                    ResourceLastNameValue = value.Value;
                }
            }
        }
        // Project Version
        public string ProjectVersion
        {
            get => _projectVersion;
            set
            {
                SetProperty(ref _projectVersion, value, nameof(ProjectVersion));
            }
        }

        // Division
        public string DivisionName
        {
            get => _divisionName;
            set
            {
                SetProperty(ref _divisionName, value, nameof(DivisionName));
            }
        }
        public string DivisionValue
        {
            get => _divisionValue;
            set
            {
                SetProperty(ref _divisionValue, value, nameof(DivisionValue));
                // When the division value becomes null or empty, every item in DivisionList is
                // switched off, which is what HandleClearCommand and an apply with nothing
                // selected rely on.
                if (string.IsNullOrEmpty(value) && DivisionList != null)
                    DivisionList.ToList().ForEach(x => x.IsSelect = false);
            }
        }
        public ObservableCollection<MultiSelectDropDownItem> DivisionList
        {
            get { return _divisionList ?? (_divisionList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _divisionList, value, nameof(DivisionList));
            }
        }
        public MultiSelectDropDownItem SelectedDivision
        {
            get { return _selectedDivision ?? (_selectedDivision = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedDivision, value, nameof(SelectedDivision));
                // A single tapped item overwrites any earlier comma-joined selection with that one
                // item's name and value.
                if (value != null)
                {
                    DivisionName = value.Name;
                    DivisionValue = value.Value;
                }
            }
        }

        // Doc Status
        public string DocStatus
        {
            get { return _docStatus; }
            set
            {
                SetProperty(ref _docStatus, value, nameof(DocStatus));
            }
        }
        public string DocStatusValue
        {
            get => _docStatusValue;
            set
            {
                SetProperty(ref _docStatusValue, value, nameof(DocStatusValue));
                // Clearing the status value switches off every status item, so LoadProjectStatus
                // has nothing stale to show.
                if (string.IsNullOrEmpty(value) && DocStatusList != null)
                    DocStatusList.ToList().ForEach(x => x.IsSelect = false);

            }
        }
        public ObservableCollection<MultiSelectDropDownItem> DocStatusList
        {
            get { return _docStatusList ?? (_docStatusList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _docStatusList, value, nameof(DocStatusList));
            }
        }
        public MultiSelectDropDownItem SelectedStatus
        {
            get { return _selectedStatus ?? (_selectedStatus = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedStatus, value, nameof(SelectedStatus));
                // Only non-null items are copied. A null selection leaves DocStatus and
                // DocStatusValue unchanged.
                if (value != null)
                {
                    DocStatus = value.Name;
                    DocStatusValue = value.Value;
                }
            }
        }

        // Signed
        public string Signed
        {
            get => _signed;
            set
            {
                SetProperty(ref _signed, value, nameof(Signed));
            }
        }
        /// <summary>
        /// No change notification. It starts as "0" unless the view model was created for a reset,
        /// because GetAllSelectableListDataAsync selects the No item by default.
        /// </summary>
        public string SignedValue { get; set; }
        public ObservableCollection<MultiSelectDropDownItem> SignedList
        {
            get { return _signedList ?? (_signedList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _signedList, value, nameof(SignedList));
            }
        }
        public MultiSelectDropDownItem SelectedSigned
        {
            get { return _selectedSigned ?? (_selectedSigned = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedSigned, value, nameof(SelectedSigned));
                // Like the amendment field, a null selection clears both text and value, so
                // clearing Signed needs only this setter.
                if (value != null)
                {
                    Signed = value.Name;
                    SignedValue = value.Value;
                }
                else
                {
                    Signed = null;
                    SignedValue = null;
                }
            }
        }

        // Project
        public ObservableCollection<MultiSelectDropDownItem> ProjectNameList
        {
            get { return _projectNameList ?? (_projectNameList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _projectNameList, value, nameof(ProjectNameList));
            }
        }

        /// <summary>
        /// Holds the project version choices returned by the service. GetProjectVersion switches
        /// its items on by numeric Value.
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> ProjectVersionList
        {
            get { return _projectVersionList ?? (_projectVersionList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set
            {
                SetProperty(ref _projectVersionList, value, nameof(ProjectVersionList));
            }
        }

        public string ProjectName
        {
            get => _projectName;
            set
            {
                SetProperty(ref _projectName, value, nameof(ProjectName));
            }
        }
        public string ProjectNameValue
        {
            get => _projectNameValue;
            set
            {
                SetProperty(ref _projectNameValue, value, nameof(ProjectNameValue));
                // Emptying the project value switches off every project item.
                if (string.IsNullOrEmpty(value) && ProjectNameList != null)
                    ProjectNameList.ToList().ForEach(x => x.IsSelect = false);
            }
        }

        public string ProjectVersionValue
        {
            get => _projectVersionValue;
            set
            {
                SetProperty(ref _projectVersionValue, value, nameof(ProjectVersionValue));
                // Emptying the version value switches off every version item, just as for the
                // other multi-select fields.
                if (string.IsNullOrEmpty(value) && ProjectVersionList != null)
                    ProjectVersionList.ToList().ForEach(x => x.IsSelect = false);
            }
        }
        public MultiSelectDropDownItem SelectedProject
        {
            get { return _selectedProject ?? (_selectedProject = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedProject, value, nameof(SelectedProject));
                // A non-null item replaces ProjectName and ProjectNameValue with its own name and
                // value; null leaves them as they are.
                if (value != null)
                {
                    ProjectName = value.Name;
                    ProjectNameValue = value.Value;
                }
            }
        }

        public MultiSelectDropDownItem SelectedProjectVersion
        {
            get { return _selectedProjectVersion ?? (_selectedProjectVersion = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedProjectVersion, value, nameof(SelectedProjectVersion));
                // Copies the chosen version's name and value; a null assignment does nothing here.
                if (value != null)
                {
                    ProjectVersion = value.Name;
                    ProjectVersionValue = value.Value;
                }
            }
        }
        #endregion

        #region Selections
        /// <summary>
        /// Holds the MultiSelectTypes number of the field whose list is open, or 0 after a row tap.
        /// LoadMultiSelectCommonList and ApplyMultipleSelectionCommand both switch on it, so it
        /// must be set before either runs.
        /// </summary>
        private int commonSelection;

        private ICommand _commonSelectionCommand;
        public ICommand CommonSelectionCommand
        {
            // The int parameter is a MultiSelectTypes value. It is stored first so the list
            // builder and the apply command know which field is active. Each multi-select branch
            // restores the switches from the stored value and then opens the list. A number
            // matching no case still updates commonSelection but opens nothing.
            get { return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>((obj) => {
                try
                {
                    commonSelection = obj;
                    switch (commonSelection)
                    {
                        case (int)MultiSelectTypes.WorkOrder_Division:
                            LoadAggrementList();
                            break;
                        case (int)MultiSelectTypes.WorkOrder_Project:
                            GetProjectName();
                            break;
                        case (int)MultiSelectTypes.WorkOrder_ProjectStatus:
                            LoadProjectStatus();
                            break;
                        case (int)MultiSelectTypes.WorkOrder_ProjectVersion:
                            GetProjectVersion();
                            break;
                        case (int)MultiSelectTypes.WorkOrder_ResourceFirst:
                            GetResourceFirstNameList();
                            break;
                        case (int)MultiSelectTypes.WorkOrder_ResourceLast:
                            GetResourceLastNameList();
                            break;
                        // Amendment and Signed use fixed Yes and No lists with no switches to
                        // restore, so they open straight into a single-choice list.
                        case (int)MultiSelectTypes.WorkOrder_ProjectAmedment:
                        case (int)MultiSelectTypes.WorkOrder_Signed:
                            LoadMultiSelectCommonList(isMutiSelect: false);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            })); }
            set { _commonSelectionCommand = value; }
        }

        private ICommand _selectedItemCommand;
        /// <summary>
        /// Attached to the ItemTapped event of every list built by LoadMultiSelectCommonList. It
        /// goes back, then resets commonSelection to 0 in finally, even if GoBack throws. After
        /// that reset, an apply with no new field chosen matches no branch.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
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
                        commonSelection = 0;
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _applyMultipleSelectionCommand;
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                // Copies the switched-on items of the current list into its display text and
                // value, then returns. Names and values are joined with commas in list order. For
                // example, items ("North","3") and ("West","7") switched on give name "North,West"
                // and value "3,7". If nothing is switched on, the name and value are cleared.
                return _applyMultipleSelectionCommand ?? (_applyMultipleSelectionCommand = new Command((obj) =>
                {
                    try
                    {
                        // A list that is empty skips its branch, leaving that field's text and
                        // value unchanged.
                        if (commonSelection == (int)MultiSelectTypes.WorkOrder_Division && DivisionList != null && DivisionList.Any())
                        {
                            // Values and names use the same filter over the same list, so entry k
                            // of each refers to the same item and the two joined strings line up.
                            var selectedValues = DivisionList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var selectedNames = DivisionList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedValues.Any())
                            {
                                DivisionName = string.Join(",", selectedNames);
                                DivisionValue = string.Join(",", selectedValues);
                            }
                            else
                            {
                                DivisionName = string.Empty;
                                DivisionValue = string.Empty;
                            }
                        }
                        if (commonSelection == (int)MultiSelectTypes.WorkOrder_Project && ProjectNameList != null && ProjectNameList.Any())
                        {
                            var selectedValues = ProjectNameList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var selectedNames = ProjectNameList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedValues.Any())
                            {
                                ProjectName = string.Join(",", selectedNames);
                                ProjectNameValue = string.Join(",", selectedValues);
                            }
                            else
                            {
                                ProjectName = string.Empty;
                                ProjectNameValue = string.Empty;
                            }
                        }
                        if (commonSelection == (int)MultiSelectTypes.WorkOrder_ProjectStatus && DocStatusList != null && DocStatusList.Any())
                        {
                            var selectedValues = DocStatusList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var selectedNames = DocStatusList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedValues.Any())
                            {
                                DocStatus = string.Join(",", selectedNames);
                                DocStatusValue = string.Join(",", selectedValues);
                            }
                            else
                            {
                                DocStatus = string.Empty;
                                DocStatusValue = string.Empty;
                            }
                        }
                        if (commonSelection == (int)MultiSelectTypes.WorkOrder_ProjectVersion && ProjectVersionList != null && ProjectVersionList.Any())
                        {
                            var selectedValues = ProjectVersionList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var selectedNames = ProjectVersionList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedValues.Any())
                            {
                                ProjectVersion = string.Join(",", selectedNames);
                                ProjectVersionValue = string.Join(",", selectedValues);
                            }
                            else
                            {
                                ProjectVersion = string.Empty;
                                ProjectVersionValue = string.Empty;
                            }
                        }
                        if (commonSelection == (int)MultiSelectTypes.WorkOrder_ResourceFirst && ResourceFirstNameList != null && ResourceFirstNameList.Any())
                        {
                            var selectedValues = ResourceFirstNameList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var selectedNames = ResourceFirstNameList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedValues.Any())
                            {
                                ResourceFirstName = string.Join(",", selectedNames);
                                ResourceFirstNameValue = string.Join(",", selectedValues);
                            }
                            else
                            {
                                ResourceFirstName = string.Empty;
                                ResourceFirstNameValue = string.Empty;
                            }
                        }
                        if (commonSelection == (int)MultiSelectTypes.WorkOrder_ResourceLast && ResourceLastNameList != null && ResourceLastNameList.Any())
                        {
                            var selectedValues = ResourceLastNameList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var selectedNames = ResourceLastNameList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (selectedValues.Any())
                            {
                                ResourceLastName = string.Join(",", selectedNames);
                                ResourceLastNameValue = string.Join(",", selectedValues);
                            }
                            else
                            {
                                ResourceLastName = string.Empty;
                                ResourceLastNameValue = string.Empty;
                            }
                        }
                        // Runs for every field, including when no branch matched. commonSelection
                        // is left unchanged here, unlike after a row tap.
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _applyMultipleSelectionCommand = value;
            }
        }

        /// <summary>
        /// Restores the status switches from DocStatusValue before the list opens. For example, a
        /// value of "2,5" switches on the items whose Value converts to 2 or 5 and switches off all
        /// others. An empty value leaves the switches alone; the DocStatusValue setter already
        /// cleared them when it was emptied.
        /// </summary>
        private void LoadProjectStatus()
        {
            try
            {
                if (!string.IsNullOrEmpty(DocStatusValue))
                {
                    // Each comma-separated entry must be a whole number. If any entry is not,
                    // int.Parse throws, the catch logs it, and the list page is not opened.
                    var selectedIDs = DocStatusValue.Split(',').Select(int.Parse).ToList();
                    if (selectedIDs.Any())
                    {
                        foreach (var item in DocStatusList)
                        {
                            // Convert.ToInt32 turns a null Value into 0, so such an item is
                            // switched on only if 0 is among the stored IDs.
                            int status = Convert.ToInt32(item.Value);
                            item.IsSelect = selectedIDs.Contains(status);
                        }
                    }
                }

                LoadMultiSelectCommonList(true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Same restore as LoadProjectStatus, driven by DivisionValue and DivisionList. For
        /// example, "4" leaves only the item whose Value is 4 switched on.
        /// </summary>
        private void LoadAggrementList()
        {
            try
            {
                if (!string.IsNullOrEmpty(DivisionValue))
                {
                    var selectedIDs = DivisionValue.Split(',').Select(int.Parse).ToList();
                    if (selectedIDs.Any())
                    {
                        foreach (var item in DivisionList)
                        {
                            int status = Convert.ToInt32(item.Value);
                            item.IsSelect = selectedIDs.Contains(status);
                        }
                    }
                }

                LoadMultiSelectCommonList(true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fills all eight choice lists. The two Yes and No lists are built synchronously. The
        /// other six come from a single MultiSelectDropDownsRequest, and its callback replaces each
        /// matching collection. Exceptions inside the callback are logged there; this method's
        /// catch covers the setup and the call itself.
        /// </summary>
        private async Task GetAllSelectableListDataAsync()
        {
            try
            {
                // Signed
                SignedList = new ObservableCollection<MultiSelectDropDownItem>();
                // Values are "1" for Yes and "0" for No. Neither item starts switched on.
                SignedList.Add(new MultiSelectDropDownItem("Yes", "1", false));
                SignedList.Add(new MultiSelectDropDownItem("No", "0", false));
                if (!isFromReset)
                {
                    // Outside a reset, Signed defaults to No, so SignedValue becomes "0" and
                    // Signed holds the No text.
                    SelectedSigned = SignedList.FirstOrDefault(x => x.Value == "0");
                }
                else
                {
                    // A reset leaves Signed empty. The null setter clears both the text and the
                    // value.
                    SelectedSigned = null;
                }

                // Project Change Orders
                ProjectAmedmentList = new ObservableCollection<MultiSelectDropDownItem>();
                // Amendment items get no IsAllowMultiSelection flag and no default selection, so
                // the field starts empty.
                ProjectAmedmentList.Add(new MultiSelectDropDownItem("Yes", "1", false));
                ProjectAmedmentList.Add(new MultiSelectDropDownItem("No", "0", false));

                // The six server-backed types requested here are the same six that the response
                // loop below assigns to lists.
                var selectableIDs = new List<int>();
                selectableIDs.Add((int)MultiSelectTypes.WorkOrder_Division);
                selectableIDs.Add((int)MultiSelectTypes.WorkOrder_Project);
                selectableIDs.Add((int)MultiSelectTypes.WorkOrder_ProjectStatus);
                selectableIDs.Add((int)MultiSelectTypes.WorkOrder_ProjectVersion);
                selectableIDs.Add((int)MultiSelectTypes.WorkOrder_ResourceFirst);
                selectableIDs.Add((int)MultiSelectTypes.WorkOrder_ResourceLast);

                // The request is scoped by the current session's client, vendor, supplier type and
                // contact IDs, plus the logged-on user.
                var lookupRequest = new MultiSelectDropDownsRequest
                {
                    DropDownTypeIDs = selectableIDs,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                // The callback swaps in whole new collections, so each list setter raises change
                // notification. Switches for earlier choices are not restored here; that happens
                // when the user opens the field and the matching restore method runs.
                await ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(lookupRequest, "MultiSelectDropDownsRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                            {
                                // A returned dropdown whose ID matches none of the six branches is
                                // skipped.
                                foreach (var selectable in response.MultiSelectDropDowns)
                                {
                                    // The response ID is a string, so each enum member is compared
                                    // through its decimal text form.
                                    if (selectable.ID == ((int)MultiSelectTypes.WorkOrder_ProjectStatus).ToString())
                                    {
                                        if (selectable.DropDownItemList != null)
                                        {
                                            foreach (var item in selectable.DropDownItemList)
                                            {
                                                // Every item is flagged for multi-selection before
                                                // the list is swapped in. If the item list is null,
                                                // the old collection stays in place.
                                                item.IsAllowMultiSelection = true;
                                            }
                                            DocStatusList = selectable.DropDownItemList.ToObservableCollection();
                                        }
                                    }
                                    else if (selectable.ID == ((int)MultiSelectTypes.WorkOrder_ResourceFirst).ToString())
                                    {
                                        if (selectable.DropDownItemList != null)
                                        {
                                            foreach (var item in selectable.DropDownItemList)
                                            {
                                                item.IsAllowMultiSelection = true;
                                            }
                                            ResourceFirstNameList = selectable.DropDownItemList.ToObservableCollection();
                                        }
                                    }

                                    else if (selectable.ID == ((int)MultiSelectTypes.WorkOrder_ResourceLast).ToString())
                                    {
                                        if (selectable.DropDownItemList != null)
                                        {
                                            foreach (var item in selectable.DropDownItemList)
                                            {
                                                item.IsAllowMultiSelection = true;
                                            }
                                            ResourceLastNameList = selectable.DropDownItemList.ToObservableCollection();
                                        }
                                    }
                                    else if (selectable.ID == ((int)MultiSelectTypes.WorkOrder_Division).ToString())
                                    {
                                        if (selectable.DropDownItemList != null)
                                        {
                                            foreach (var item in selectable.DropDownItemList)
                                            {
                                                item.IsAllowMultiSelection = true;
                                            }
                                            DivisionList = selectable.DropDownItemList.ToObservableCollection();
                                        }
                                    }
                                    else if (selectable.ID == ((int)MultiSelectTypes.WorkOrder_ProjectVersion).ToString())
                                    {
                                        if (selectable.DropDownItemList != null)
                                        {
                                            foreach (var item in selectable.DropDownItemList)
                                            {
                                                item.IsAllowMultiSelection = true;
                                            }
                                            ProjectVersionList = selectable.DropDownItemList.ToObservableCollection();
                                        }
                                    }
                                    else if (selectable.ID == ((int)MultiSelectTypes.WorkOrder_Project).ToString())
                                    {
                                        if (selectable.DropDownItemList != null)
                                        {
                                            foreach (var item in selectable.DropDownItemList)
                                            {
                                                item.IsAllowMultiSelection = true;
                                            }
                                            ProjectNameList = selectable.DropDownItemList.ToObservableCollection();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A failed result is shown to the user, and every server-backed list
                            // keeps its previous contents.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // IsBusy is cleared whether the response succeeded, failed or threw.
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
        /// Unlike the status and division restores, this one matches by display name, not by value.
        /// ResourceFirstName is split on commas, and each item is switched on only if its Name
        /// equals one of the pieces. For example, "North,West" switches on the items named North
        /// and West. If either the text or the value is empty, no switch changes.
        /// </summary>
        private void GetResourceFirstNameList()
        {
            try
            {
                if (!string.IsNullOrEmpty(ResourceFirstNameValue) && !string.IsNullOrEmpty(ResourceFirstName))
                {
                    // Contains on the split array is Enumerable.Contains with the default string
                    // comparer, so matching is exact and case-sensitive.
                    var selectedIDs = ResourceFirstName.Split(',');
                    if (selectedIDs.Any())
                    {
                        foreach (var item in ResourceFirstNameList)
                        {
                            item.IsSelect = selectedIDs.Contains(item.Name);
                        }
                    }
                }
                // The list opens even when no switches were changed, for example on the first
                // visit.
                LoadMultiSelectCommonList(true);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Same name-based restore as for first names, using ResourceLastName against each item's
        /// Name.
        /// </summary>
        private void GetResourceLastNameList()
        {
            try
            {
                if (!string.IsNullOrEmpty(ResourceLastNameValue) && !string.IsNullOrEmpty(ResourceLastName))
                {
                    var selectedIDs = ResourceLastName.Split(',');
                    if (selectedIDs.Any())
                    {
                        foreach (var item in ResourceLastNameList)
                        {
                            item.IsSelect = selectedIDs.Contains(item.Name);
                        }
                    }
                }
                LoadMultiSelectCommonList(true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Project switches are restored by name as well. Both ProjectName and ProjectNameValue
        /// must be non-empty.
        /// </summary>
        private void GetProjectName()
        {
            try
            {
                if (!string.IsNullOrEmpty(ProjectNameValue) && !string.IsNullOrEmpty(ProjectName))
                {
                    var selectedIDs = ProjectName.Split(',');
                    if (selectedIDs.Any())
                    {
                        foreach (var item in ProjectNameList)
                        {
                            item.IsSelect = selectedIDs.Contains(item.Name);
                        }
                    }
                }

                LoadMultiSelectCommonList(true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Versions are restored by numeric value, like status and division. For example, "10,12"
        /// switches on only the items whose Value converts to 10 or 12. A non-numeric entry throws
        /// in int.Parse; the catch logs it and the list does not open.
        /// </summary>
        private void GetProjectVersion()
        {
            try
            {
                if (!string.IsNullOrEmpty(ProjectVersionValue))
                {
                    var selectedIDs = ProjectVersionValue.Split(',').Select(int.Parse).ToList();
                    if (selectedIDs.Any())
                    {
                        foreach (var item in ProjectVersionList)
                        {
                            int status = Convert.ToInt32(item.Value);
                            item.IsSelect = selectedIDs.Contains(status);
                        }
                    }
                }

                LoadMultiSelectCommonList(true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Multi Filters
        /// <summary>
        /// Builds one row for multi-choice lists. A two-column grid holds the item's Name in a star
        /// column and a switch in a fixed 70-unit column, followed by a divider. The switch's
        /// IsToggled binds to IsSelect, which is two-way by default, so toggling writes straight
        /// into the item. ApplyMultipleSelectionCommand later reads those flags.
        /// </summary>
        private StackLayout GeTemplateMultiSelect()
        {
            var stackLayoutTitle = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "WorkOrderTitileStackLayout"
            };
            var parentGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                 {
                            new ColumnDefinition { Width = GridLength.Star },
                            new ColumnDefinition { Width = 70 }
                        },
                ColumnSpacing = 10
            };

            var lblTitle = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "WorkOrderTitileLabel"
            };
            // The binding paths resolve against the row's item, which the ListView sets as each
            // cell's binding context.
            lblTitle.SetBinding(Label.TextProperty, $"{nameof(MultiSelectDropDownItem.Name)}");
            Grid.SetRow(lblTitle, 0);
            Grid.SetColumn(lblTitle, 0);
            parentGrid.Children.Add(lblTitle);

            // Start alignment and a top margin of 9 keep the switch near the top of the row rather
            // than centred, so it stays level with the label's first line.
            var switchSelect = new Switch
            {
                Style = (Style)Application.Current.Resources["switchColor"],
                AutomationId = "WorkOrderFilterSwitch",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 9, 0, 0)
            };
            switchSelect.SetBinding(Switch.IsToggledProperty, $"{nameof(MultiSelectDropDownItem.IsSelect)}");
            Grid.SetRow(switchSelect, 0);
            Grid.SetColumn(switchSelect, 1);
            parentGrid.Children.Add(switchSelect);
            stackLayoutTitle.Children.Add(parentGrid);

            var boxView = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "WorkOrderTitileBoxView"
            };
            stackLayoutTitle.Children.Add(boxView);
            return stackLayoutTitle;
        }

        /// <summary>
        /// Row for single-choice lists: only the Name label and a divider. The choice is made by
        /// tapping the row, not with a switch.
        /// </summary>
        private StackLayout GeTemplate()
        {
            var stackLayoutTitle = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "WorkOrderTitileStackLayout"
            };

            var lblTitle = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "WorkOrderTitileLabel"
            };
            lblTitle.SetBinding(Label.TextProperty, $"{nameof(MultiSelectDropDownItem.Name)}");
            stackLayoutTitle.Children.Add(lblTitle);

            var boxView = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "WorkOrderTitileBoxView"
            };
            stackLayoutTitle.Children.Add(boxView);
            return stackLayoutTitle;
        }

        #endregion

        #region LoadMethods
        /// <summary>
        /// Builds a fresh ListView for the field named by commonSelection and opens the shared
        /// selection page on it. With isMutiSelect, rows carry switches, row selection is off and
        /// the footer is shown. Without it, rows are plain labels, single selection is on and there
        /// is no footer. The template factory runs once per cell, so each row gets its own
        /// controls.
        /// </summary>
        private void LoadMultiSelectCommonList(bool isMutiSelect = true)
        {
            // Search is turned off for every field list opened through this method.
            IsVisibleSearch = false;
            DataTemplate myDataTemplate = new DataTemplate(() =>
            {
                return new ViewCell { View = isMutiSelect ? GeTemplateMultiSelect() : GeTemplate() };
            });

            // A new list replaces the old one each time, so behaviors, items and bindings from an
            // earlier field do not carry over.
            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = isMutiSelect ? ListViewSelectionMode.None : ListViewSelectionMode.Single,
                ItemTemplate = myDataTemplate,
                AutomationId = "WorkOrderMultiCommonList"
            };
            // Every row tap runs SelectedItemCommand, which goes back and resets commonSelection.
            CommonListView.Behaviors.Add(new EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });
            // commonSelection chooses the title, the items and the selected-item binding. A value
            // matching no case leaves the list without items under the previous title. The binding
            // path uses nameof, so it stays in step if a property is renamed.
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.WorkOrder_Division:
                    TitleName = CultureUtility.GetResxNameByValue("Division");
                    CommonListView.ItemsSource = DivisionList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedDivision));
                    break;
                case (int)MultiSelectTypes.WorkOrder_ProjectStatus:
                    TitleName = CultureUtility.GetResxNameByValue("Status");
                    CommonListView.ItemsSource = DocStatusList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedStatus));
                    break;
                case (int)MultiSelectTypes.WorkOrder_ProjectVersion:
                    TitleName = CultureUtility.GetResxNameByValue("Project_Version");
                    CommonListView.ItemsSource = ProjectVersionList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedProjectVersion));
                    break;
                case (int)MultiSelectTypes.WorkOrder_Project:
                    TitleName = CultureUtility.GetResxNameByValue("Project");
                    CommonListView.ItemsSource = ProjectNameList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedProject));
                    break;
                case (int)MultiSelectTypes.WorkOrder_ResourceFirst:
                    TitleName = CultureUtility.GetResxNameByValue("Resource_First");
                    CommonListView.ItemsSource = ResourceFirstNameList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedResourceFirst));
                    break;
                case (int)MultiSelectTypes.WorkOrder_ResourceLast:
                    TitleName = CultureUtility.GetResxNameByValue("Resource_Last");
                    CommonListView.ItemsSource = ResourceLastNameList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedResourceLast));
                    break;
                case (int)MultiSelectTypes.WorkOrder_ProjectAmedment:
                    TitleName = CultureUtility.GetResxNameByValue("Project_Amendment");
                    CommonListView.ItemsSource = ProjectAmedmentList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedProjectAmedment));
                    break;
                case (int)MultiSelectTypes.WorkOrder_Signed:
                    TitleName = CultureUtility.GetResxNameByValue("Signed");
                    CommonListView.ItemsSource = SignedList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedSigned));
                    break;
            }

            IsFooterButtonsVisible = isMutiSelect;
            // The footer height follows its visibility: 90 when the multi-select footer is shown,
            // 0 otherwise.
            FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
            // This instance is passed along with the page, so the page works on the
            // CommonListView, title and footer values set above. The call is queued on the main
            // thread and runs after this method returns.
            Device.BeginInvokeOnMainThread(() => { AppNavigationService.NavigateTo<FilterWorkOrderPageViewModel>(new DynamicSelectionPage(false), this); });
        }
        #endregion

        #region ClearCommand

        /// <summary>
        /// Clears one filter field, chosen by its lower-case key. An unknown key does nothing. For
        /// the multi-select fields, the Selected setter ignores null, so the value is also set to
        /// empty. That setter clears the item switches, and the display name is emptied as well.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "division":
                        // The selection is nulled first, which the Division setter ignores.
                        // Emptying the value then switches off every division item through its
                        // setter, and the display text is emptied last.
                        SelectedDivision = null;
                        DivisionValue = string.Empty;
                        DivisionName = string.Empty;
                        break;
                    case "status":
                        SelectedStatus = null;
                        DocStatusValue = string.Empty;
                        DocStatus = string.Empty;
                        break;
                    case "project":
                        SelectedProject = null;
                        ProjectNameValue = string.Empty;
                        ProjectName = string.Empty;
                        break;
                    case "projectversion":
                        SelectedProjectVersion = null;
                        ProjectVersionValue = string.Empty;
                        ProjectVersion = string.Empty;
                        break;
                    // The key is spelled exactly as written here; any other spelling matches no
                    // case and clears nothing. The null setter alone clears both text and value.
                    case "projectamedment":
                        SelectedProjectAmedment = null;
                        break;
                    case "resourcefirst":
                        SelectedResourceFirst = null;
                        ResourceFirstNameValue = string.Empty;
                        ResourceFirstName = string.Empty;
                        break;
                    case "resourcelast":
                        SelectedResourceLast = null;
                        ResourceLastNameValue = string.Empty;
                        ResourceLastName = string.Empty;
                        break;
                    case "signed":
                        SelectedSigned = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region  Model Binding
        /// <summary>
        /// Backing fields for the properties above. For each multi-select field, the name field
        /// holds the comma-joined display names and the value field holds the matching comma-joined
        /// values, in list order.
        /// </summary>
        private string _projectAmedment;
        private string _maxManagerDt;
        private string _minManagerDt;
        private string _minSupplierDt;
        private string _maxSupplierDt;
        private string _resourceFirstName;
        private string _resourceFirstNameValue;
        private ObservableCollection<MultiSelectDropDownItem> _resourceFirstNameList;
        private string _resourceLastName;
        private string _resourceLastNameValue;
        private ObservableCollection<MultiSelectDropDownItem> _resourceLastNameList;
        private string _projectVersion;
        private string _divisionName;
        private string _divisionValue;
        private ObservableCollection<MultiSelectDropDownItem> _divisionList;
        private string _docStatus;
        private string _docStatusValue;
        private ObservableCollection<MultiSelectDropDownItem> _docStatusList;
        private string _signed;
        private ObservableCollection<MultiSelectDropDownItem> _signedList;
        private MultiSelectDropDownItem _selectedSigned;

        private ObservableCollection<MultiSelectDropDownItem> _projectAmedmentList;
        private ObservableCollection<MultiSelectDropDownItem> _projectNameList;
        private ObservableCollection<MultiSelectDropDownItem> _projectVersionList;
        private string _projectName;
        private string _projectNameValue;
        private string _projectVersionValue;
        /// <summary>
        /// These selected-item fields can hold null after a clear. Their getters then create and
        /// store a blank item on the next read.
        /// </summary>
        private MultiSelectDropDownItem _selectedProjectAmedment;
        private MultiSelectDropDownItem _selectedResourceLast;
        private MultiSelectDropDownItem _selectedResourceFirst;
        private MultiSelectDropDownItem _selectedProject;
        private MultiSelectDropDownItem _selectedProjectVersion;
        private MultiSelectDropDownItem _selectedStatus;
        private MultiSelectDropDownItem _selectedDivision;

        #endregion
    }
}
