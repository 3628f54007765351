/*
 * Holds the search criteria for the track code list: code and name text, an assignment status, and
 * the sort column and order from the base list view model. The track code list view model keeps
 * one instance, opens it as the filter page, and reads these properties when building its filter
 * request. Assignment status is picked on a selection page whose list is filled just before
 * navigating, and the choice comes back through SelectedItemCommand. Sort columns are requested
 * through SortColumnMethod before the sort page opens.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterTrackCodePageViewModel : BaseListViewModel
    {
        public FilterTrackCodePageViewModel()
        {
            DetailPageHeader = CultureUtility.GetResxNameByValue("Search_Filters");
        }

        private string _status;
        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, nameof(Status)); }
        }

        private string _trackCodeName;
        public string TrackCodeName
        {
            get { return _trackCodeName; }
            set { SetProperty(ref _trackCodeName, value, nameof(TrackCodeName)); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        /// <summary>
        /// Never returns null, because an empty DropDownItem is created on first read. Setting a
        /// non-null item also copies its Name into Status, which the list view model checks before
        /// sending the status filter.
        /// </summary>
        private DropDownItem _selectedStatus;
        public DropDownItem SelectedStatus
        {
            get { return _selectedStatus = _selectedStatus ?? new DropDownItem(); }
            set
            {
                SetProperty(ref _selectedStatus, value, nameof(SelectedStatus));
                if (value != null)
                {
                    Status = value.Name;
                }
            }
        }

        ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                // Takes the base class's SelectedItem as the chosen status and goes back to the
                // filter page. A selected item that is not a DropDownItem stores null, and the
                // getter then replaces it with an empty item.
                return _selectedItemCommand ?? (_selectedItemCommand = new Xamarin.Forms.Command((obj) =>
                {
                    try
                    {
                        SelectedStatus = SelectedItem as DropDownItem;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        Command<string> _clearCommand;
        public Command<string> ClearCommand
        {
            // Receives a field key from the view and passes it to HandleClearCommand.
            get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); }
            set { _clearCommand = value; }
        }

        private ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Xamarin.Forms.Command((obj) =>
                {
                    // Requests the sortable columns by request name. The callback opens the sort
                    // page on the main thread and clears IsBusy in its finally block.
                    SortColumnMethod("GetProjectTrackCodeColumnsToSortRequest", (response) =>
                    {
                        try
                        {

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                            });
                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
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

        private ICommand _assignmentStatusCommand;
        public ICommand AssignmentStatusCommand
        {
            get
            {
                return _assignmentStatusCommand ?? (_assignmentStatusCommand = new Xamarin.Forms.Command((obj) =>
                {
                    try
                    {
                        // The status list is rebuilt before navigating so the selection page shows
                        // it; the navigation itself runs on the main thread.
                        HandleAssignmentStatus();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Assignment_Status");
                            AppNavigationService.NavigateTo<FilterTrackCodePageViewModel>(new SelectionPage(), this);
                        });

                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _assignmentStatusCommand = value;
            }
        }

        /// <summary>
        /// Keys are trackcode, status, name, sortby and sortorder; any other key is ignored.
        /// Clearing status empties only the Status text and leaves SelectedStatus in place. That is
        /// enough because the list view model skips the status filter when Status is empty. The
        /// sort keys clear both the selected item and its text.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "trackcode":
                        TrackCodeName = string.Empty;
                        break;
                    case "status":
                        Status = string.Empty;
                        break;
                    case "name":
                        Name = string.Empty;
                        break;
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                }
            }
            catch (System.Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        private void HandleAssignmentStatus()
        {
            // Values are the strings false and true. The list view model sends the chosen Value as
            // the TrackCodeAssigned filter, so Unassigned maps to false and the assigned entry to
            // true.
            SelectionList = new ObservableCollection<DropDownItem>
                    {
                       new DropDownItem
                       {
                           Name= CultureUtility.GetResxNameByValue("Unassigned"),
                           Value="false"
                       },
                        new DropDownItem
                        {
                            Name=CultureUtility.GetResxNameByValue("Assigned1"),
                            Value="true"
                        }
                    };
        }

    }
}
