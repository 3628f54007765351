/*
 * Holds the track code filter values that EngagementTrackCodePageViewModel reads when a filter is
 * applied: ID, code, name, start-date and end-date bounds, sort choice, and the Active and
 * Assigned choices. The constructor fills two fixed dropdown lists, each entry pairing a localized
 * name with a fixed value. GetActiveCommand and GetAssignedCommand load one of these lists into
 * SelectionList, tag it with SelectionType and open a selection page on this same instance.
 * ItemSelectedCommand and ClearCommand set or clear the chosen item by field name, and choosing an
 * item copies its display name into Active or Assgined.
 */
using System.Collections.Generic;
using System;
using CalbeNex.Models;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterEngagementTrackCodePageViewModel : BaseListViewModel
    {
        string _selectedTrackCodeID;
        public string SelectedTrackCodeID
        {
            get
            {
                return _selectedTrackCodeID;
            }
            set
            {
                // Input goes through AllowNumeric before it is stored. The track code page turns
                // an empty value into 0 and parses any other value as an integer.
                SetNumericProperty(ref _selectedTrackCodeID, EntryTextValidation.AllowNumeric(value), nameof(SelectedTrackCodeID));
            }
        }

        string _selectedTrackCode;
        public string SelectedTrackCode
        {
            get
            {
                return _selectedTrackCode;
            }
            set
            {
                SetProperty(ref _selectedTrackCode, value, nameof(SelectedTrackCode));
            }
        }

        string _selectedTrackCodeName;
        public string SelectedTrackCodeName
        {
            get
            {
                return _selectedTrackCodeName;
            }
            set
            {
                SetProperty(ref _selectedTrackCodeName, value, nameof(SelectedTrackCodeName));
            }
        }

        string _sortColumnName;
        public string SortColumnName
        {
            get
            {
                return _sortColumnName;
            }
            set
            {
                SetProperty(ref _sortColumnName, value, nameof(SortColumnName));
            }
        }

        /// <summary>
        /// Dates are kept as strings. ValidateFilterRequest compares a min and max pair only when
        /// both are filled, and the loader converts each one with GetDateValueInEnglish.
        /// </summary>
        string _selectedStartMinDate;
        public string SelectedStartMinDate
        {
            get
            {
                return _selectedStartMinDate;
            }
            set
            {
                SetProperty(ref _selectedStartMinDate, value, nameof(SelectedStartMinDate));
            }
        }

        string _selectedStartMaxDate;
        public string SelectedStartMaxDate
        {
            get
            {
                return _selectedStartMaxDate;
            }
            set
            {
                SetProperty(ref _selectedStartMaxDate, value, nameof(SelectedStartMaxDate));
            }
        }

        string _selectedEndMinDate;
        public string SelectedEndMinDate
        {
            get
            {
                return _selectedEndMinDate;
            }
            set
            {
                SetProperty(ref _selectedEndMinDate, value, nameof(SelectedEndMinDate));
            }
        }

        string _selectedEndMaxDate;
        public string SelectedEndMaxDate
        {
            get
            {
                return _selectedEndMaxDate;
            }
            set
            {
                SetProperty(ref _selectedEndMaxDate, value, nameof(SelectedEndMaxDate));
            }
        }

        /// <summary>
        /// Holds the options for Assigned: Default, Yes and No. Each Name is localized, and its
        /// Value is what the request sends.
        /// </summary>
        List<DropDownItem> _uOMList;
        public List<DropDownItem> UOMList
        {
            get { return _uOMList ?? (_uOMList = new List<DropDownItem>()); }
            set { _uOMList = value; }
        }

        DropDownItem _selectedUOM;
        public DropDownItem SelectedUOM
        {
            get { return _selectedUOM; }
            set
            {
                SetProperty(ref _selectedUOM, value, nameof(SelectedUOM));
                // A null selection leaves Assgined unchanged, so after a clear the old text
                // remains. The loader checks SelectedUOM for null as well, and sends an empty
                // value in that case.
                if (value != null)
                {
                    Assgined = value.Name;
                }
            }
        }

        string _assgined;
        public string Assgined
        {
            get { return _assgined; }
            set { SetProperty(ref _assgined, value, nameof(Assgined)); }
        }

        /// <summary>
        /// Holds the options for Active: only Yes and No, with no Default entry.
        /// </summary>
        List<DropDownItem> _JobCatList;
        public List<DropDownItem> JobCatList
        {
            get { return _JobCatList ?? (_JobCatList = new List<DropDownItem>()); }
            set { _JobCatList = value; }
        }

        DropDownItem _selectedCatogory;
        public DropDownItem SelectedCatogory
        {
            get { return _selectedCatogory; }
            set
            {
                SetProperty(ref _selectedCatogory, value, nameof(SelectedCatogory));
                // As with SelectedUOM, a null selection leaves Active holding its previous text.
                if (value != null)
                {
                    Active = value.Name;
                }
            }
        }

        string _active;
        public string Active
        {
            get { return _active; }
            set { SetProperty(ref _active, value, nameof(Active)); }
        }

        /// <summary>
        /// Constructor for viewmodel FilterEngagementTrackCodePageViewModel.
        /// </summary>
        public FilterEngagementTrackCodePageViewModel()
        {
            try
            {
                // Each entry pairs a localized display name with a fixed Value. Both the lookup in
                // HandleItemSelectedCommand and the request use Value, never the display name.
                UOMList.Add(new DropDownItem() { Name = CultureUtility.GetResxNameByValue("Default"), Value = "Default" });
                UOMList.Add(new DropDownItem() { Name = CultureUtility.GetResxNameByValue("Yes"), Value = "Yes" });
                UOMList.Add(new DropDownItem() { Name = CultureUtility.GetResxNameByValue("No"), Value = "No" });

                JobCatList.Add(new DropDownItem() { Name = CultureUtility.GetResxNameByValue("Yes"), Value = "Yes" });
                JobCatList.Add(new DropDownItem() { Name = CultureUtility.GetResxNameByValue("No"), Value = "No" });
               
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command(obj =>
                {
                    // SortColumnMethod is given the request name for the sortable columns; when it
                    // calls back, the title is set and the sort page opens. IsBusy is cleared in
                    // finally whether or not navigation throws.
                    SortColumnMethod("GetEngagementTrackCodeColumnsToSortRequest", response =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                            AppNavigationService.NavigateTo(this, new SortByPageViewModel());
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
                }, _ => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }

        ICommand _getActive;
        public ICommand GetActiveCommand
        {
            get
            {
                return _getActive ?? (_getActive = new Command(obj =>
                {
                    try
                    {
                        // The selection page opens on this instance, so it sees the SelectionList,
                        // SelectionType and TitleName set here. The "active" key is the same one
                        // HandleItemSelectedCommand and HandleClearCommand switch on.
                        SelectionList = JobCatList.ToObservableCollection();
                        SelectionType = "active";
                        TitleName = CultureUtility.GetResxNameByValue("Active");
                        // This is false whenever SelectionList has entries.
                        IsVisibleNoRecords = SelectionList.Count > 0 ? false : true;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _getActive = value;
            }
        }

        ICommand _getAssignedCommand;
        public ICommand GetAssignedCommand
        {
            get
            {
                return _getAssignedCommand ?? (_getAssignedCommand = new Command(obj =>
                {
                    try
                    {
                        SelectionList = UOMList.ToObservableCollection();
                        // The spelling "assgined" must match the case labels in both handlers, or
                        // selections and clears for this field do nothing.
                        SelectionType = "assgined";
                        TitleName = CultureUtility.GetResxNameByValue("Assigned1");
                        IsVisibleNoRecords = SelectionList.Count > 0 ? false : true;
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    } catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    
                }, _ => !IsBusy));
            }
            set
            {
                _getAssignedCommand = value;
            }
        }

        ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get
            {
                return _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            }
            set
            {
                _itemSelectedCommand = value;
            }
        }

        /// <summary>
        /// Action upon clearing the required fields.
        /// </summary>
        /// <param name="fieldName">Clear command parameter.</param>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                // The string parameter names the field to clear; an unknown name does nothing.
                switch (fieldName)
                {
                    case "active":
                        SelectedCatogory = null;
                        break;
                    case "assgined":
                        SelectedUOM = null;
                        break;
                    case "sortby":
                        // Clearing a sort choice resets both the selected item and its text.
                        // SortBy becomes empty, which the loader sends as an empty sort column.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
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
        /// Action upon selecting the value from dropdown.
        /// </summary>
        /// <param name="fieldName">Item selected command parameter.</param>
        void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // SelectedItem comes from the selection page. A value that isn't a DropDownItem
                // becomes null and clears the field.
                var selectedItem = SelectedItem as DropDownItem;

                switch (fieldName)
                {
                    case "active":
                        // The chosen item is looked up again in SelectionList by its Value, and
                        // the setter then copies its Name into Active. For example, picking the
                        // entry with Value "Yes" stores that entry and sets Active to the
                        // localized Yes.
                        SelectedCatogory = selectedItem == null ? null : SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value);
                        break;
                    case "assgined":
                        // The same lookup applies here, and it sets Assgined from the matched
                        // entry's Name.
                        SelectedUOM = selectedItem == null ? null : SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == selectedItem.Value);
                        break;
                }
            } catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
