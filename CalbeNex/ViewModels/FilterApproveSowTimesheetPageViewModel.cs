/*
 * View model for a filter page over SOW timesheet approvals. It holds each filter criterion as
 * text bound to an entry field and opens picker pages for division, business unit and sort column,
 * writing the chosen item's name back into the matching text property. Division choices come from
 * the current user's session when the object is built. Business units are fetched once from the
 * host service and cached in BusinessUnitsList, so later taps reopen the picker without another
 * call. Most commands report CanExecute false while IsBusy is set; ClearCommand and
 * SelectBusinessCommand have no such guard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Approve SOW timesheet filter page view model
    /// </summary>
    public class FilterApproveSowTimesheetPageViewModel : BaseListViewModel
    {
        #region private variables

        /// <summary>
        /// Backing fields for the filter criteria, each held as a string. Numeric values, dates and
        /// the joined business-unit names are all stored this way.
        /// </summary>
        private string _minTotalBillableUnits;
        private string _maxTotalBillableUnits;
        private string _resourceName;
        private string _resourceCode;
        private string _timesheetID;
        private string _engagementID;
        private string _engagementBusinessUnit;
        private string _minTimesheetEndingDate;
        private string _maxTimesheetEndingDate;
        private string _engagementName;
        private string _divisionName;
        /// <summary>
        /// Items last chosen in the pickers. The setters of their properties copy each item's Name
        /// into _divisionName or _engagementBusinessUnit for display.
        /// </summary>
        private DropDownItem _selectedDivision;
        private MultiSelectDropDownItem _selectedStatus;
        /// <summary>
        /// Cache of business units from the host service. Once it holds any item,
        /// GetApproveSowTimesheetBusinessUnits opens the picker without calling the service again.
        /// </summary>
        private ObservableCollection<MultiSelectDropDownItem> _businessUnitsList;
        /// <summary>
        /// List view built in code by LoadMultiSelectCommonList and replaced with a new instance on
        /// every call to it.
        /// </summary>
        private ListView _commonListView;
        private ICommand _divisionCommand;
        private ICommand _selectedItemCommand;
        private ICommand _selectedStatusItem;
        private ICommand _sortByCommand;
        private ICommand _clearCommand;
        private ICommand _businessUnitCommand;
        private ICommand _selectBusinessCommand;
        private ICommand _applyMultipleSelectionCommand;
        #endregion

        /// <summary>
        /// sets the selection list to the user's division items
        /// </summary>
        public FilterApproveSowTimesheetPageViewModel()
        {
            // Copies the session's division items into a new collection for the division picker.
            // If the session user info is missing or the item list is null, the exception is
            // logged and SelectionList keeps its earlier value.
            try
            {
                SelectionList = new ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region public properties

        /// <summary>
        /// Gets or sets the MinTotalBillableUnits value
        /// </summary>
        public string MinTotalBillableUnits
        {
            get
            {
                return _minTotalBillableUnits;
            }
            set
            {
                // The incoming text is passed through AllowNumericWithSign first, and that result,
                // not the raw value, is what SetNumericProperty receives.
                SetNumericProperty(ref _minTotalBillableUnits, EntryTextValidation.AllowNumericWithSign(value), nameof(MinTotalBillableUnits));
            }
        }

        /// <summary>
        /// Gets or sets the MaxTotalBillableUnits value
        /// </summary>
        public string MaxTotalBillableUnits
        {
            get
            {
                return _maxTotalBillableUnits;
            }
            set
            {
                // Uses the same sign-allowing check as the minimum, so both ends of the billable
                // range go through the same input rule.
                SetNumericProperty(ref _maxTotalBillableUnits, EntryTextValidation.AllowNumericWithSign(value), nameof(MaxTotalBillableUnits));
            }
        }

        /// <summary>
        /// Gets or sets the ResourceName value
        /// </summary>
        public string ResourceName
        {
            get
            {
                return _resourceName;
            }
            set
            {
                SetProperty(ref _resourceName, value, nameof(ResourceName));
            }
        }

        /// <summary>
        /// Gets or sets the ResourceCode value
        /// </summary>
        public string ResourceCode
        {
            get
            {
                return _resourceCode;
            }
            set
            {
                SetProperty(ref _resourceCode, value, nameof(ResourceCode));
            }
        }

        /// <summary>
        /// Gets or sets the TimesheetID value
        /// </summary>
        public string TimesheetID
        {
            get
            {
                return _timesheetID;
            }
            set
            {
                // Uses AllowNumeric rather than the sign-allowing variant used for the
                // billable-unit bounds.
                SetNumericProperty(ref _timesheetID, EntryTextValidation.AllowNumeric(value), nameof(TimesheetID));
            }
        }

        /// <summary>
        /// Gets or sets the EngagementID value
        /// </summary>
        public string EngagementID
        {
            get
            {
                return _engagementID;
            }
            set
            {
                // Goes through the same AllowNumeric check as TimesheetID before being stored.
                SetNumericProperty(ref _engagementID, EntryTextValidation.AllowNumeric(value), nameof(EngagementID));
            }
        }

        /// <summary>
        /// Gets or sets the EngagementBusinessUnit value
        /// </summary>
        public string EngagementBusinessUnit
        {
            get
            {
                return _engagementBusinessUnit;
            }
            set
            {
                // Written in two ways: by the SelectedStatus setter with a single name, and by
                // ApplyMultipleSelectionCommand with comma-joined names.
                SetProperty(ref _engagementBusinessUnit, value, nameof(EngagementBusinessUnit));
            }
        }

        /// <summary>
        /// Gets or sets the MinTimesheetEndingDate value
        /// </summary>
        public string MinTimesheetEndingDate
        {
            get
            {
                return _minTimesheetEndingDate;
            }
            set
            {
                // Stored as given. Nothing here parses the date or checks it against
                // MaxTimesheetEndingDate.
                SetProperty(ref _minTimesheetEndingDate, value, nameof(MinTimesheetEndingDate));
            }
        }
        /// <summary>
        /// Gets or sets the MaxTimesheetEndingDate value
        /// </summary>
        public string MaxTimesheetEndingDate
        {
            get
            {
                return _maxTimesheetEndingDate;
            }
            set
            {
                // Also stored unparsed. Ordering between the two date bounds is not enforced in
                // this class.
                SetProperty(ref _maxTimesheetEndingDate, value, nameof(MaxTimesheetEndingDate));
            }
        }

        /// <summary>
        /// Gets or sets the EngagementName value
        /// </summary>
        public string EngagementName
        {
            get
            {
                return _engagementName;
            }
            set
            {
                SetProperty(ref _engagementName, value, nameof(EngagementName));
            }
        }

        /// <summary>
        /// Gets or sets the DivisionName value
        /// </summary>
        public string DivisionName
        {
            get
            {
                return _divisionName;
            }
            set
            {
                SetProperty(ref _divisionName, value, nameof(DivisionName));
            }
        }

        /// <summary>
        /// Gets or sets the Selected Division value
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get
            {
                return _selectedDivision;
            }
            set
            {
                // Stores the item first, then mirrors its name. The stored item and the text can
                // differ, because the text is only updated for a non-null item.
                SetProperty(ref _selectedDivision, value, nameof(SelectedDivision));
                // When null is assigned, DivisionName keeps its old text. This is why the
                // "division" clear case blanks DivisionName explicitly.
                if (value != null)
                {
                    DivisionName = value.Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected Status value
        /// </summary>
        public MultiSelectDropDownItem SelectedStatus
        {
            // Lazily creates an empty item, so reads never return null. After the "businessunit"
            // clear sets this to null, the next read yields a fresh empty item.
            get { return _selectedStatus ?? (_selectedStatus = new MultiSelectDropDownItem()); }
            set
            {
                // Same pattern as SelectedDivision. A non-null item's Name replaces
                // EngagementBusinessUnit, overwriting any comma-joined list set earlier.
                SetProperty(ref _selectedStatus, value, nameof(SelectedStatus));
                if (value != null)
                {
                    EngagementBusinessUnit = value.Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the business units list
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> BusinessUnitsList
        {
            // Lazily creates an empty collection, so the getter returns null only if null was
            // assigned through the setter.
            get { return _businessUnitsList ?? (_businessUnitsList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set { SetProperty(ref _businessUnitsList, value, nameof(BusinessUnitsList)); }
        }

        /// <summary>
        /// Gets or sets the ApproveSowTimesheet common ListView
        /// </summary>
        public ListView CommonListView
        {
            // Lazily creates a bare ListView. Bindings reading this before any picker opens get
            // that empty view, not null.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value, nameof(CommonListView)); }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Handle clear command
        /// </summary>
        /// <param name="fieldName"></param>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                // Keys are lowercase literals matched exactly. A null or unrecognised key falls to
                // the default case and nothing changes. Some keys differ from the property names,
                // e.g. "minbillableamount" clears MinTotalBillableUnits.
                switch (fieldName)
                {
                    case "engagementname":
                        EngagementName = string.Empty;
                        break;
                    case "timesheetid":
                        TimesheetID = string.Empty;
                        break;
                    case "engagementid":
                        EngagementID = string.Empty;
                        break;
                    // Both the item and its text are reset, because setting SelectedDivision to
                    // null leaves DivisionName unchanged.
                    case "division":
                        SelectedDivision = null;
                        DivisionName = string.Empty;
                        break;
                    // SelectedStatus becomes null here, but its getter will hand out a new empty
                    // item on the next read. The business-unit text is blanked separately.
                    case "businessunit":
                        SelectedStatus = null;
                        EngagementBusinessUnit = string.Empty;
                        break;
                    case "resourcename":
                        ResourceName = string.Empty;
                        break;
                    case "resourcecode":
                        ResourceCode = string.Empty;
                        break;
                    case "minbillableamount":
                        MinTotalBillableUnits = string.Empty;
                        break;
                    case "maxbillableamount":
                        MaxTotalBillableUnits = string.Empty;
                        break;
                    // The sort fields live in the base view model. The selected item and its
                    // display text are reset together, as in the division case.
                    case "sortby":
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
        /// fetch the ApproveSowTimesheets Businiss units
        /// </summary>
        void GetApproveSowTimesheetBusinessUnits()
        {
            // Cached path: units already loaded, so the picker opens straight away with no service
            // call and no IsBusy change.
            if (BusinessUnitsList != null && BusinessUnitsList.Count > 0)
            {
                LoadMultiSelectCommonList(false);
                return;
            }

            // A second tap while a request is pending is ignored, not queued.
            if (IsBusy)
            {
                return;
            }

            // IsBusy stays true until the response callback's finally block clears it, which also
            // disables the guarded commands meanwhile.
            IsBusy = true;
            List<int> ids = new List<int>();
            // Only the business-unit dropdown type is requested, so one matching entry is expected
            // in the response.
            ids.Add((int)ControlType.BusinessUnit);
            //creates request object
            MultiSelectDropDownsRequest request = new MultiSelectDropDownsRequest
            {
                DropDownTypeIDs = ids,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                VendorID = App.UserSession.CurrentUserInfo.VendorID,
                SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser

            };
            //calls the service layes to get the response         
            ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(request, "MultiSelectDropDownsRequest", (response) =>
            {
                try
                {
                    // On failure the response is shown to the user, and the cached list is left as
                    // it was.
                    if (response.ResultSuccess)
                    {
                        if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                        {
                            foreach (var multiSelectDropDown in response.MultiSelectDropDowns)
                            {
                                // The response carries the dropdown type as a string, so it is
                                // matched against the enum's integer value converted to text.
                                // Entries with a null item list are skipped.
                                if (multiSelectDropDown.ID == ((int)ControlType.BusinessUnit).ToString() && multiSelectDropDown.DropDownItemList != null)
                                {
                                    foreach (var item in multiSelectDropDown.DropDownItemList)
                                    {
                                        // Every fetched item is marked single-selection before
                                        // caching, to fit the single-select picker opened below.
                                        item.IsAllowMultiSelection = false;
                                    }
                                    // Replaces the whole collection. If several entries matched,
                                    // the last one processed wins.
                                    BusinessUnitsList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                }
                            }
                            // The picker opens only when at least one unit came back. An empty
                            // result just clears IsBusy with no page shown.
                            if (BusinessUnitsList != null && BusinessUnitsList.Count > 0)
                            {
                                LoadMultiSelectCommonList(false);
                            }
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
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
        /// Gets the template for multiple selection
        /// </summary>
        /// <returns></returns>
        StackLayout GeTemplateMultiSelect(bool allowMultiSelection = true)
        {
            // Builds the visual for one picker row: a star-width label bound to the item's Name,
            // plus, when allowMultiSelection is true, a 70-unit column holding a switch bound to
            // IsSelect. A divider BoxView goes beneath the row. Styles are looked up by key in the
            // application resources.
            var commonStackLayout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"], AutomationId = "ApproveSowTimesheetBinussUnitTitileStackLayout" };

            var grid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star }, }, ColumnSpacing = 10 };
            // The second column is added only for multi-selection, so in single mode the label
            // takes the full width.
            if (allowMultiSelection)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 70 });
            }

            var itemLabel = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "ApproveSowTimesheetBinussUnitTitileLabel" };
            itemLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(itemLabel, 0);
            Grid.SetColumn(itemLabel, 0);
            grid.Children.Add(itemLabel);

            if (allowMultiSelection)
            {
                // The switch sits in column 1, which exists only because the same flag added it
                // above.
                var itemSwitch = new Switch { Style = (Style)Application.Current.Resources["switchColor"], AutomationId = "ApproveSowTimesheetBinussUnitFilterSwitch", VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 9, 0, 0) };

                //Shared code across all selection types, binded to isToggled
                itemSwitch.SetBinding(Switch.IsToggledProperty, "IsSelect");

                Grid.SetRow(itemSwitch, 0);
                Grid.SetColumn(itemSwitch, 1);

                grid.Children.Add(itemSwitch);
            }

            // Grid first, then the divider, so each row ends with its own separator line.
            commonStackLayout.Children.Add(grid);

            var boxView = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "ApproveSowTimesheetBinussUnitBoxView" };
            commonStackLayout.Children.Add(boxView);
            return commonStackLayout;
        }

        /// <summary>
        /// Loads the multiselect ListView commandlist
        /// </summary>
        void LoadMultiSelectCommonList(bool isMutiSelect = true)
        {
            try
            {
                // Hides the picker's search box; the business-unit list is shown whole.
                IsVisibleSearch = false;

                // Rows are always built with the switch column off, whatever isMutiSelect is. The
                // parameter only affects selection mode and footer.
                DataTemplate actionSheetTemplate = new DataTemplate(() =>
                {
                    return new ViewCell
                    {
                        View = GeTemplateMultiSelect(false)
                    };
                });

                // A fresh ListView is created on every call and replaces CommonListView. Every
                // call in this class passes false, so selection mode is Single.
                CommonListView = new ListView
                {
                    Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                    Margin = new Thickness(-20, 0, 0, 0),
                    SeparatorVisibility = SeparatorVisibility.None,
                    HasUnevenRows = true,
                    SelectionMode = isMutiSelect ? ListViewSelectionMode.None : ListViewSelectionMode.Single,
                    ItemTemplate = actionSheetTemplate,
                    AutomationId = "ApproveSowTimesheetBinussUnitMultiCommonList"
                };
                // Tapping a row executes SelectedItemCommand through the behavior, independently
                // of the SelectedItem binding set below.
                CommonListView.Behaviors.Add(new EventToCommandBehavior
                {
                    Command = SelectedItemCommand,
                    EventName = "ItemTapped",
                });

                TitleName = CultureUtility.GetResxNameByValue("Business_Unit");
                // The items source is the cached collection itself, so later changes to that
                // collection show in the open list.
                CommonListView.ItemsSource = BusinessUnitsList;

                // The binding path is resolved against the list view's binding context, which must
                // expose SelectedStatus. When selection flows into it, that setter copies the name
                // into EngagementBusinessUnit.
                CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedStatus");

                // Footer buttons are shown only in multi-select mode. The height follows: 90 when
                // visible, 0 otherwise.
                IsFooterButtonsVisible = isMutiSelect;
                FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;

                // Navigation is posted to the main thread, because this method can run inside the
                // service response callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AppNavigationService.NavigateTo(new DynamicSelectionPage(false), this, false);
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region ICommands

        /// <summary>
        /// command for division
        /// </summary>
        public ICommand DivisionCommand
        {
            get
            {
                return _divisionCommand ?? (_divisionCommand = new Command((obj) =>
                {
                    try
                    {
                        // The title is set before navigating, so the selection page opens with the
                        // division heading. The page receives this view model.
                        TitleName = CultureUtility.GetResxNameByValue("Division");
                        AppNavigationService.NavigateTo(new SelectionPage(), this, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                },
                    _ => !IsBusy));
            }
            set { _divisionCommand = value; }
        }

        /// <summary>
        /// command for single item selection
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // Reads the base class SelectedItem, not the command parameter. A null or
                        // non-DropDownItem gives null, which leaves DivisionName as it was before
                        // going back.
                        SelectedDivision = SelectedItem as DropDownItem;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                },
                    _ => !IsBusy));
            }
            set { _selectedItemCommand = value; }
        }

        /// <summary>
        /// command for single item selection
        /// </summary>
        public ICommand SelectedStatusItem
        {
            get
            {
                return _selectedStatusItem ?? (_selectedStatusItem = new Command((obj) =>
                {
                    try
                    {

                        // This reads the item passed as the command parameter. If none is passed,
                        // the current SelectedStatus is kept.
                        SelectedStatus = obj as MultiSelectDropDownItem ?? _selectedStatus;
                        // Returns to the filter page after the selection has been stored.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {

                        LoggerService.LogException(ex);
                    }
                },
                    _ => !IsBusy));
            }
            set { _selectedStatusItem = value; }
        }

        /// <summary>
        /// command for Sort by
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                {
                    // The base helper is given the request name for the sortable columns. Its
                    // callback sets the sort title and opens the sort page with this view model as
                    // the source.
                    SortColumnMethod("SOWTimesheetApprovalColumnsToSortRequest", delegate (bool response)
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                            Device.BeginInvokeOnMainThread(() =>
                              {
                                  // Posted to the main thread, since the callback may run off it
                                  // after the sort-column request completes.
                                  AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);

                              });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // IsBusy is cleared after the callback whether navigation succeeded or
                            // threw, so the guarded commands become usable again.
                            IsBusy = false;
                        }
                    });
                },
                    _ => !IsBusy));
            }
            set { _sortByCommand = value; }
        }

        /// <summary>
        /// clear command common method
        /// </summary>
        public ICommand ClearCommand
        {
            // The command parameter is passed through as the field key for HandleClearCommand. A
            // non-string parameter cannot be used with Command<string>.
            get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); }
            set { _clearCommand = value; }
        }

        /// <summary>
        /// command for BusinesssUnit
        /// </summary>
        public ICommand BusinessUnitCommand
        {
            get
            {
                return _businessUnitCommand ?? (_businessUnitCommand = new Command((obj) =>
                {
                    try
                    {
                        // Decides between the cached list and a service fetch; see
                        // GetApproveSowTimesheetBusinessUnits.
                        GetApproveSowTimesheetBusinessUnits();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                },
                    _ => !IsBusy));
            }
            set { _businessUnitCommand = value; }
        }

        /// <summary>
        /// command for BusinesssUnit
        /// </summary>
        public ICommand SelectBusinessCommand
        {
            get
            {
                return _selectBusinessCommand ?? (_selectBusinessCommand = new Command((obj) =>
                {
                    try
                    {
                        // Only goes back; no selection is read or changed. It has no IsBusy guard,
                        // so it can run during a pending request.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _selectBusinessCommand = value; }
        }

        /// <summary>
        /// command for multiple items selection
        /// </summary>
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                return _applyMultipleSelectionCommand ?? (_applyMultipleSelectionCommand = new Command((obj) =>
                {
                    try
                    {
                        // Builds the business-unit text from every item whose switch is on, in
                        // list order.
                        if (BusinessUnitsList != null && BusinessUnitsList.Any())
                        {
                            // Collects the names of the switched-on items, e.g. items named A and
                            // B with IsSelect true give the list A, B.
                            List<string> selectedItems = BusinessUnitsList.Where(p => p.IsSelect).Select(q => { return q.Name; }).ToList();
                            if (selectedItems.Any())
                            {
                                // Joined with commas and no spaces, so the example gives "A,B".
                                // With nothing selected, the earlier EngagementBusinessUnit value
                                // is kept.
                                EngagementBusinessUnit = string.Join(",", selectedItems);
                            }
                        }

                        // Navigates back whether or not anything was selected or changed.
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                },
                    _ => !IsBusy));
            }
            set { _applyMultipleSelectionCommand = value; }
        }

        #endregion
    }
}
