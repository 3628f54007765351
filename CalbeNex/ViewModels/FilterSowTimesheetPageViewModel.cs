/*
 * Holds the state of a filter form for timesheets: two date ranges, a timesheet ID, and six
 * multi-select lists (status, resource first name, resource last name, service provider, division,
 * engagement), each with a display text and a comma-joined value string. The constructor sets a
 * default "updated" range and starts one service request for the dropdown type IDs 102 to 107, and
 * its callback fills each list by ID. CommonSelectionCommand must run before
 * ApplyMultipleSelectionCommand, because it stores the opened list's ID in commonSelection, ticks
 * items from the saved value string, builds CommonListView and navigates to the selection page.
 * Apply then reads the switches for that same ID, writes the text and value back, and navigates
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.Forms;
using ListViewSelectionMode = Xamarin.Forms.ListViewSelectionMode;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.Behaviors;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Members used here but not declared in this class (IsBusy, TitleName, IsVisibleSearch,
    /// IsFooterButtonsVisible, FooterButtonHeight, SortBy, SelectedSortBy, SortOrderByText,
    /// SelectedSortOrderBy, SortColumnMethod) are reached through the base type.
    /// </summary>
    public class FilterSowTimesheetPageViewModel : BaseListViewModel
    {
        #region Public Properties

        /// <summary>
        /// Check if engagement detail required
        /// </summary>
        private bool _isFromEngagment;
        /// <summary>
        /// Read by the constructor and by GetAllSelectableListDataAsync. When the constructor reads
        /// it, it still holds its default false, so those two reads see false.
        /// </summary>
        public bool IsFromEngagment
        {
            get => _isFromEngagment;
            set => SetProperty(ref _isFromEngagment, value);
        }

        /// <summary>
        /// Check from dashboard
        /// </summary>
        private bool _isFromDashboard;
        /// <summary>
        /// Set in the constructor as the negation of IsFromEngagment, so it starts as true.
        /// </summary>
        public bool IsFromDashboard
        {
            get => _isFromDashboard;
            set => SetProperty(ref _isFromDashboard, value);
        }
        private bool _isSPVisible;
        /// <summary>
        /// Computed once in the constructor from the session's user type and IsFromEngagment. It is
        /// not recomputed when either of those changes later.
        /// </summary>
        public bool IsSPVisible
        {
            get => _isSPVisible;
            set => SetProperty(ref _isSPVisible, value);
        }


        private string _division;
        public string Division
        {
            get => _division;
            set => SetProperty(ref _division, value);
        }

        /// <summary>
        /// Date strings are stored preformatted with GlobalConstant.DATEFORMATE_DD_MMM_YYYY. This
        /// property and MaxUpdatedDt get defaults in the constructor.
        /// </summary>
        private string _minUpdatedDt;
        public string MinUpdatedDt
        {
            get => _minUpdatedDt;
            set => SetProperty(ref _minUpdatedDt, value);
        }

        private string _maxUpdateDt;
        public string MaxUpdatedDt
        {
            get => _maxUpdateDt;
            set => SetProperty(ref _maxUpdateDt, value);
        }

        /// <summary>
        /// Unlike the updated range, the timesheet ending range has no default and stays null until
        /// something sets it.
        /// </summary>
        private string _minTimesheetEndingDate;
        public string MinTimesheetEndingDate
        {
            get => _minTimesheetEndingDate;
            set => SetProperty(ref _minTimesheetEndingDate, value);
        }

        private string _maxTimesheetEndingDate;
        public string MaxTimesheetEndingDate
        {
            get => _maxTimesheetEndingDate;
            set => SetProperty(ref _maxTimesheetEndingDate, value);
        }

        private string _status;
        /// <summary>
        /// Display text of the selected statuses, for example "Open,Closed". Setting it to null or
        /// empty unticks every StatusList item and clears StatusValue, which keeps the three in
        /// step. The clear path in HandleClearCommand relies on this.
        /// </summary>
        public string Status
        {
            get => _status;
            set
            {
                SetProperty(ref _status, value);
                if (string.IsNullOrEmpty(value))
                {
                    if(StatusList != null)
                    {
                        StatusList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    StatusValue = string.Empty;
                }
            }
        }

        private string _statusValue;
        /// <summary>
        /// Comma-joined values of the ticked statuses, parsed as integers by GetTimesheetStatus and
        /// UpdateSelectedStatusValuesNames. The setter writes the field directly and raises no
        /// change notification, so bindings on it do not refresh.
        /// </summary>
        public string StatusValue
        {
            get => _statusValue;
            set
            {
                _statusValue = value;
            }
        }
        private ObservableCollection<MultiSelectDropDownItem> _statusList;
        /// <summary>
        /// The getter creates an empty collection on first read, so readers always get a
        /// collection. The response handler replaces the whole collection, and that replacement
        /// raises change notification through SetProperty.
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> StatusList
        {
            get => _statusList ?? (_statusList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _statusList, value);
        }

        private MultiSelectDropDownItem _selectedStatus;
        /// <summary>
        /// Bound to the list's SelectedItem when the status list is opened. A non-null item copies
        /// its Name and Value into Status and StatusValue, so a single selection overwrites any
        /// joined multi-selection. Setting null leaves the text and value as they were. The getter
        /// creates a blank item instead of returning null.
        /// </summary>
        public MultiSelectDropDownItem SelectedStatus
        {
            get => _selectedStatus ?? (_selectedStatus = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedStatus, value);

                if (value != null)
                {
                    Status = value.Name;
                    StatusValue = value.Value;
                }
            }
        }

        private string _resourceFirst;
        /// <summary>
        /// Display text of the ticked first names. Setting it empty unticks all of
        /// ResourceFirstList and clears ResourceFirstValue.
        /// </summary>
        public string ResourceFirst
        {
            get => _resourceFirst;
            set
            {
                SetProperty(ref _resourceFirst, value);
                if (string.IsNullOrEmpty(value))
                {
                    if(ResourceFirstList != null)
                    {
                        ResourceFirstList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    ResourceFirstValue = string.Empty;
                }
            }
        }

        private string _resourceFirstValue;
        /// <summary>
        /// ApplyMultipleSelectionCommand fills this with item names, not item values, and
        /// GetResourceFirstNames matches its parts against each item's Name. Setting it raises no
        /// change notification.
        /// </summary>
        public string ResourceFirstValue
        {
            get => _resourceFirstValue;
            set
            {
                _resourceFirstValue = value;
            }
        }
        private ObservableCollection<MultiSelectDropDownItem> _resourceFirstList;
        public ObservableCollection<MultiSelectDropDownItem> ResourceFirstList
        {
            get => _resourceFirstList ?? (_resourceFirstList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _resourceFirstList, value);
        }

        private MultiSelectDropDownItem _selectedResourceFirst;
        /// <summary>
        /// A non-null item copies its Name into ResourceFirst and its Value into
        /// ResourceFirstValue. A null item changes neither.
        /// </summary>
        public MultiSelectDropDownItem SelectedResourceFirst
        {
            get => _selectedResourceFirst ?? (_selectedResourceFirst = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedResourceFirst, value);

                if (value != null)
                {
                    ResourceFirst = value.Name;
                    ResourceFirstValue = value.Value;
                }
            }
        }

        private string _resourceLast;
        /// <summary>
        /// Same empty-text reset as ResourceFirst, applied to ResourceLastList and
        /// ResourceLastValue.
        /// </summary>
        public string ResourceLast
        {
            get => _resourceLast;
            set
            {
                SetProperty(ref _resourceLast, value);
                if (string.IsNullOrEmpty(value))
                {
                    if(ResourceLastList != null)
                    {
                        ResourceLastList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    ResourceLastValue = string.Empty;
                }
            }
        }

        private string _resourceLastValue;
        /// <summary>
        /// Holds comma-joined item names. GetResourceLastNames compares its parts with each item's
        /// Name, and the match is exact and case-sensitive.
        /// </summary>
        public string ResourceLastValue
        {
            get => _resourceLastValue;
            set
            {
                _resourceLastValue = value;
            }
        }

        private ObservableCollection<MultiSelectDropDownItem> _resourceLastList;
        public ObservableCollection<MultiSelectDropDownItem> ResourceLastList
        {
            get => _resourceLastList ?? (_resourceLastList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _resourceLastList, value);
        }

        private MultiSelectDropDownItem _selectedResourceLast;
        public MultiSelectDropDownItem SelectedResourceLast
        {
            get => _selectedResourceLast ?? (_selectedResourceLast = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedResourceLast, value);

                if (value != null)
                {
                    ResourceLast = value.Name;
                    ResourceLastValue = value.Value;
                }
            }
        }

        private string _timesheetID;
        /// <summary>
        /// Free-text field with no list behind it. ClearCommand's "timesheetid" key sets it to
        /// empty.
        /// </summary>
        public string TimesheetID
        {
            get => _timesheetID;
            set => SetProperty(ref _timesheetID, value);
        }

        private string _engagementName;
        public string EngagementName
        {
            get => _engagementName;
            set
            {
                SetProperty(ref _engagementName, value);
                // Same reset rule as Status, for the engagement list.
                if (string.IsNullOrEmpty(value))
                {
                    if (EngagementNameList != null)
                    {
                        EngagementNameList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    EngagementValue = string.Empty;
                }
            }
        }

        private string _engagementValue;
        /// <summary>
        /// Holds comma-joined engagement names, because ApplyMultipleSelectionCommand writes names
        /// into it. GetEngagementNames matches its parts against item names.
        /// </summary>
        public string EngagementValue
        {
            get => _engagementValue;
            set
            {
                _engagementValue = value;
            }
        }
        private ObservableCollection<MultiSelectDropDownItem> _engagementNameList;
        public ObservableCollection<MultiSelectDropDownItem> EngagementNameList
        {
            get => _engagementNameList ?? (_engagementNameList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _engagementNameList, value);
        }

        private MultiSelectDropDownItem _selectedEngagement;
        public MultiSelectDropDownItem SelectedEngagement
        {
            get => _selectedEngagement ?? (_selectedEngagement = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedEngagement, value);
                if (value != null)
                {
                    EngagementName = value.Name;
                    EngagementValue = value.Value;
                }
            }
        }

        /// <summary>
        /// Backing field of ServiceProviderName, which is declared further down.
        /// </summary>
        private string _serviceProviderName;


        /// <summary>
        /// Backing field of DivisionValue, which is assigned without change notification.
        /// </summary>
        private string _divisioinValue;

        private string _divisionName;
        /// <summary>
        /// Comma-joined division values, not names, for example "4,9". GetDivisonList parses each
        /// part with int.Parse, so a non-numeric part makes that method throw and log instead of
        /// opening the list.
        /// </summary>
        public string DivisionValue
        {
            get => _divisioinValue;
            set
            {
                _divisioinValue = value;
            }
        }

        /// <summary>
        /// Setting this to empty unticks every DivisionList item and clears DivisionValue.
        /// </summary>
        public string DivisionName
        {
            get => _divisionName;
            set
            {
                SetProperty(ref _divisionName, value);
                if (string.IsNullOrEmpty(value))
                {
                    if (DivisionList != null)
                    {
                        DivisionList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    DivisionValue = string.Empty;
                }
            }
        }

        public string ServiceProviderName
        {
            get => _serviceProviderName;
            set
            {
                SetProperty(ref _serviceProviderName, value);
                if (string.IsNullOrEmpty(value))
                {
                    if(ServiceProviderNameList != null)
                    {
                        ServiceProviderNameList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    ServiceProviderValue = string.Empty;
                }
            }
        }

        private string _serviceProviderValue;
        /// <summary>
        /// ApplyMultipleSelectionCommand writes the joined names of the ticked items into this
        /// field, and GetServiceProviderNames compares against names.
        /// </summary>
        public string ServiceProviderValue
        {
            get => _serviceProviderValue;
            set
            {
                _serviceProviderValue = value;
            }
        }
        private ObservableCollection<MultiSelectDropDownItem> _serviceProviderNameList;
        public ObservableCollection<MultiSelectDropDownItem> ServiceProviderNameList
        {
            get => _serviceProviderNameList ?? (_serviceProviderNameList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _serviceProviderNameList, value);
        }

        private ObservableCollection<MultiSelectDropDownItem> _divisionList;
        public ObservableCollection<MultiSelectDropDownItem> DivisionList 
        {
            get => _divisionList ?? (_divisionList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _divisionList, value);
        }
        private MultiSelectDropDownItem _selectedServiceProvider;
        /// <summary>
        /// A non-null item copies its Name and Value into ServiceProviderName and
        /// ServiceProviderValue. The getter never returns null.
        /// </summary>
        public MultiSelectDropDownItem SelectedServiceProvider
        {
            get => _selectedServiceProvider ?? (_selectedServiceProvider = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedServiceProvider, value);

                if (value != null)
                {
                    ServiceProviderName = value.Name;
                    ServiceProviderValue = value.Value;
                }
            }
        }

        private MultiSelectDropDownItem _selectedDivision;
        /// <summary>
        /// A non-null item copies its Name into DivisionName and its Value into DivisionValue. This
        /// matches the numeric format GetDivisonList expects when Value is an integer string.
        /// </summary>
        public MultiSelectDropDownItem SelectedDivision
        {
            get => _selectedDivision ?? (_selectedDivision = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedDivision, value);

                if (value != null)
                {
                    DivisionName = value.Name;
                    DivisionValue = value.Value;
                }
            }
        }
        #endregion
        #region Private Variables

        /// <summary>
        /// Dropdown type ID of the list currently opened (102 to 107), set by
        /// CommonSelectionCommand. LoadMultiSelectCommonList reads it to choose the list, and
        /// ApplyMultipleSelectionCommand reads it to choose which field to write.
        /// SelectedItemCommand resets it to 0, which makes a later Apply touch no field.
        /// </summary>
        private int commonSelection;
        private ListView _commonListView;
        /// <summary>
        /// Rebuilt by LoadMultiSelectCommonList every time a list is opened. The getter creates an
        /// empty ListView if nothing has been built yet.
        /// </summary>
        public ListView CommonListView
        {
            get => _commonListView ?? (_commonListView = new ListView());
            set => SetProperty(ref _commonListView, value);
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes new instance for <see cref="FilterSowTimesheetPageViewModel"/> class.
        /// </summary>
        public FilterSowTimesheetPageViewModel()
        {
            // Default "updated" range covers the last three months up to now, formatted with
            // GlobalConstant.DATEFORMATE_DD_MMM_YYYY. For example, on 15 May the minimum is 15 February. The
            // backing fields are set directly, so no change notification is raised while
            // constructing.
            var date = DateTime.Now;
            date = Convert.ToDateTime(date.AddMonths(-3));
            _minUpdatedDt = date.ToString(GlobalConstant.DATEFORMATE_DD_MMM_YYYY);
            date = Convert.ToDateTime(DateTime.Now);
            _maxUpdateDt = date.ToString(GlobalConstant.DATEFORMATE_DD_MMM_YYYY);

            try
            {
                // IsFromEngagment is still false here, so this sets IsFromDashboard to true.
                IsFromDashboard = !IsFromEngagment;
                // Both sides of the OR make the same comparison, so the result is true exactly
                // when the current user type is not Client and IsFromEngagment is false. An
                // exception from reading the session is caught below.
                IsSPVisible = (App.UserSession.CurrentUserInfo.UserTypeID != (int)Common.Enums.UserType.Client || App.UserSession.CurrentUserInfo.UserTypeID != (int)Common.Enums.UserType.Client) && !IsFromEngagment;
                // The task is not awaited. The constructor continues once the method reaches its
                // first pending await. Exceptions inside it are handled by its own catch blocks or
                // stored in the returned task, so they never reach the catch here.
                GetAllSelectableListDataAsync();
                
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Method to get all selectable list data
        /// </summary>

        private async Task GetAllSelectableListDataAsync()
        {
            try
            {
                // Each number is a dropdown type ID that the response handler maps to one list:
                // 102 status, 104 resource first name, 103 resource last name, 105 service
                // provider, 106 division, 107 engagement.
                var lst = new List<int>();
                lst.Add(102);
                lst.Add(104);
                lst.Add(103);
                // With IsFromEngagment true, only the status and resource name lists would be
                // requested. The other three lists would then stay empty.
                if (!IsFromEngagment)
                {
                    lst.Add(105);
                    lst.Add(106);
                    lst.Add(107);
                }
                // The request also carries the session's client, vendor, supplier type and
                // logged-on user, so the service can limit the items per user.
                var request = new MultiSelectDropDownsRequest
                {
                    DropDownTypeIDs = lst,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };


                // The lambda runs with the service response. Exceptions inside it are logged by
                // its own catch, and IsBusy is always reset in its finally block.
                await ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(request, nameof(MultiSelectDropDownsRequest), response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {

                            if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                            {
                                // Dropdowns whose ID matches none of the six checks, or whose item
                                // list is null, are ignored. The list for that ID then keeps its
                                // earlier contents.
                                foreach (var filterList in response.MultiSelectDropDowns)
                                {
                                    // The response ID is a string, so each check compares it with
                                    // the text form of the type ID, for example "102".
                                    if (filterList.ID == 102.ToString() && filterList.DropDownItemList != null)
                                    {
                                        foreach (var item in filterList.DropDownItemList)
                                        {
                                            // Every item of each loaded list is marked as allowing
                                            // multiple selection before the collection is
                                            // replaced.
                                            item.IsAllowMultiSelection = true;
                                        }

                                        StatusList = filterList.DropDownItemList.ToObservableCollection();
                                        // After the status list arrives, any StatusValue set
                                        // before the load is applied to the new items. Status and
                                        // StatusValue are then rebuilt from them.
                                        UpdateSelectedStatusValuesNames();
                                    }

                                    if (filterList.ID == 104.ToString() && filterList.DropDownItemList != null)
                                    {
                                        foreach (var item in filterList.DropDownItemList)
                                        {
                                            item.IsAllowMultiSelection = true;
                                        }
                                        ResourceFirstList = filterList.DropDownItemList.ToObservableCollection();
                                    }

                                    if (filterList.ID == 103.ToString() && filterList.DropDownItemList != null)
                                    {
                                        foreach (var item in filterList.DropDownItemList)
                                        {
                                            item.IsAllowMultiSelection = true;
                                        }
                                        ResourceLastList = filterList.DropDownItemList.ToObservableCollection();
                                    }

                                    if (filterList.ID == 105.ToString() && filterList.DropDownItemList != null)
                                    {
                                        foreach (var item in filterList.DropDownItemList)
                                        {
                                            item.IsAllowMultiSelection = true;
                                        }
                                        ServiceProviderNameList = filterList.DropDownItemList.ToObservableCollection();
                                    }

                                    if (filterList.ID == 106.ToString() && filterList.DropDownItemList != null)
                                    {
                                        foreach (var item in filterList.DropDownItemList)
                                        {
                                            item.IsAllowMultiSelection = true;
                                        }
                                        DivisionList = filterList.DropDownItemList.ToObservableCollection();
                                    }
                                    if (filterList.ID == 107.ToString() && filterList.DropDownItemList != null)
                                    {
                                        foreach (var item in filterList.DropDownItemList)
                                        {
                                            item.IsAllowMultiSelection = true;
                                        }
                                        EngagementNameList = filterList.DropDownItemList.ToObservableCollection();
                                    }

                                }
                            }
                        }
                        else
                        {
                            // On a failed result the message is shown, and all six lists keep
                            // their previous contents.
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the Status values and names
        /// </summary>
        private void UpdateSelectedStatusValuesNames()
        {
            try
            {
                // Ticks each status item whose numeric Value appears in StatusValue and unticks
                // the rest. For example, "3,7" ticks the items with values 3 and 7.
                if (!string.IsNullOrEmpty(StatusValue))
                {
                    // int.Parse throws on any non-numeric or empty part, for example "3,,7". The
                    // catch below then logs it and leaves every flag and string untouched.
                    var selectedStatusValues = StatusValue.Split(',').Select(int.Parse).ToList();

                    if (selectedStatusValues.Any())
                    {
                        foreach (var item in StatusList)
                        {
                            var stageValue = Convert.ToInt32(item.Value);
                            item.IsSelect = selectedStatusValues.Contains(stageValue);
                        }
                    }
                }

                // Rebuilds both strings from the ticked items in list order. If the list order is
                // 3 then 7, StatusValue "7,3" becomes "3,7". With nothing ticked, the strings are
                // left as they were.
                if (StatusList != null && StatusList.Any())
                {
                    var statusValues = StatusList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                    var statusNames = StatusList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                    if (statusValues.Any())
                    {
                        Status = string.Join(",", statusNames);
                        StatusValue = string.Join(",", statusValues);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Method to get Template to Multi Single Selection Style
        /// </summary>
        private StackLayout GetTemplateMultiSelect()
        {
            // Builds the view for one list row: the item's name on the left, a switch on the right
            // and a divider below. Styles come from application resources by key.
            StackLayout shadowLayout = new StackLayout();
            shadowLayout.Style = (Style)Application.Current.Resources["selectListMenuBackground"];
            shadowLayout.AutomationId = "SOWTimesheetTitileStackLayout";

            // The first column takes the remaining width for the name, and the second column is
            // fixed at 70 units for the switch.
            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition()
                    {
                        Width =  70
                    }
                },
                ColumnSpacing = 10
            };


            Label label = new Label();
            label.Style = (Style)Application.Current.Resources["selectListMenuLabel"];
            label.AutomationId = "SOWTimesheetTitileLabel";
            // The binding has no source, so it resolves against the row's BindingContext, which is
            // the MultiSelectDropDownItem shown in that row.
            label.SetBinding(Label.TextProperty, new Binding(nameof(MultiSelectDropDownItem.Name)));
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            Switch switchview = new Switch();
            switchview.Style = (Style)Application.Current.Resources["switchColor"];
            switchview.AutomationId = "SOWTimesheetFilterSwitch";
            switchview.VerticalOptions = LayoutOptions.Start;
            switchview.HorizontalOptions = LayoutOptions.Start;
            switchview.Margin = new Thickness(0, 9, 0, 0);
            // Switch.IsToggled binds two-way by default, so flipping a switch writes the item's
            // IsSelect. ApplyMultipleSelectionCommand later reads that flag, so ticking happens
            // through the switch and not through row selection.
            switchview.SetBinding(Switch.IsToggledProperty, new Binding(nameof(MultiSelectDropDownItem.IsSelect)));
            Grid.SetRow(switchview, 0);
            Grid.SetColumn(switchview, 1);
            grid.Children.Add(switchview);

            shadowLayout.Children.Add(grid);

            var box = new BoxView();
            box.Style = (Style)Application.Current.Resources["selectListMenuDivider"];
            box.AutomationId = "SOWTimesheetTitileBoxView";
            shadowLayout.Children.Add(box);

            return shadowLayout;
        }

        /// <summary>
        /// Method to load multi select common list
        /// </summary>

        private void LoadMultiSelectCommonList()
        {
            // Prepares the shared selection page for the list chosen by commonSelection. Search is
            // hidden before the view is built.
            IsVisibleSearch = false;
            // The template is called once per displayed row, and each call creates a fresh row
            // view from GetTemplateMultiSelect.
            var listItemTemplateSelect = new DataTemplate(() =>
            {
                var viewCell = new ViewCell { View = GetTemplateMultiSelect() };

                return viewCell;
            });

            // SelectionMode None keeps rows from staying highlighted. The negative left margin
            // offsets the list by 20 units.
            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = listItemTemplateSelect,
                AutomationId = "SOWTimesheetMultiCommonList"
            };
            // A tap on any row runs SelectedItemCommand, which hides the footer and goes back
            // without applying the switches.
            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = nameof(CommonListView.ItemTapped)
            });
            // For an ID outside the six cases, such as 0, no items, title or binding are set, but
            // the footer is still shown and navigation still happens.
            switch (commonSelection)
            {
                case 102:
                    TitleName = CultureUtility.GetResxNameByValue("Status");
                    CommonListView.ItemsSource = StatusList;
                    // Binds the list's SelectedItem by path to the matching Selected* property,
                    // whose setter copies the chosen item's Name and Value into that field's text
                    // and value.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding(nameof(SelectedStatus)));
                    break;

                case 104:
                    TitleName = CultureUtility.GetResxNameByValue("Resource_First");
                    CommonListView.ItemsSource = ResourceFirstList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding(nameof(SelectedResourceFirst)));
                    break;

                case 103:
                    TitleName = CultureUtility.GetResxNameByValue("Resource_Last");
                    CommonListView.ItemsSource = ResourceLastList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding(nameof(SelectedResourceLast)));
                    break;
                case 106:
                    TitleName = CultureUtility.GetResxNameByValue("Division");
                    CommonListView.ItemsSource = DivisionList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding(nameof(SelectedDivision)));
                    break;
                case 105:
                    TitleName = CultureUtility.GetResxNameByValue("Service_Provider");
                    CommonListView.ItemsSource = ServiceProviderNameList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding(nameof(SelectedServiceProvider)));
                    break;
                case 107:
                    TitleName = CultureUtility.GetResxNameByValue("Engagement");
                    CommonListView.ItemsSource = EngagementNameList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding(nameof(SelectedEngagement)));
                    break;
            }

            // The footer buttons are shown on the selection page, and 90 is the height reserved
            // for them. SelectedItemCommand sets the height back to 0.
            IsFooterButtonsVisible = true;
            FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;

            // navigation must be done after all data was set
            Device.BeginInvokeOnMainThread(() =>
                AppNavigationService.NavigateTo(new DynamicSelectionPage(false), this, false));
        }

        /// <summary>
        /// Gets the Status
        /// </summary>
        private void GetTimesheetStatus()
        {
            // Ticks status items from StatusValue before opening the list, so saved choices show
            // as switched on. Unlike UpdateSelectedStatusValuesNames, it does not rewrite Status
            // or StatusValue.
            try
            {
                if (!string.IsNullOrEmpty(StatusValue))
                {
                    var selectedStatusValues = StatusValue.Split(',').Select(int.Parse).ToList();

                    if (selectedStatusValues.Any())
                    {
                        foreach (var item in StatusList)
                        {
                            var stageValue = Convert.ToInt32(item.Value);
                            item.IsSelect = selectedStatusValues.Contains(stageValue);
                        }
                    }
                }

                // This is inside the try block, so a parse failure above skips opening the list.
                // Nothing is shown, and the exception is only logged.
                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Ticks each first-name item whose Name appears among the comma-separated parts of
        /// ResourceFirstValue and unticks the rest. It then opens the list.
        /// </summary>
        private void GetResourceFirstNames()
        {
            try
            {
                if (!string.IsNullOrEmpty(ResourceFirstValue))
                {
                    // The parts are compared as text, so no parsing failure can occur here, unlike
                    // the status and division paths.
                    var selectedResourceFirstValues = ResourceFirstValue.Split(',').ToList();

                    if (selectedResourceFirstValues.Any())
                    {
                        foreach (var item in ResourceFirstList)
                        {
                            item.IsSelect = selectedResourceFirstValues.Contains(item.Name);
                        }
                    }
                }

                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Same as GetResourceFirstNames, for ResourceLastValue against ResourceLastList item
        /// names.
        /// </summary>
        private void GetResourceLastNames()
        {
            try
            {
                if (!string.IsNullOrEmpty(ResourceLastValue))
                {
                    var selectedResourceLastValues = ResourceLastValue.Split(',').ToList();

                    if (selectedResourceLastValues.Any())
                    {
                        foreach (var item in ResourceLastList)
                        {
                            item.IsSelect = selectedResourceLastValues.Contains(item.Name);
                        }
                    }
                }

                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Ticks engagement items by matching their names against the parts of EngagementValue,
        /// then opens the list.
        /// </summary>
        private void GetEngagementNames()
        {
            try
            {
                if (!string.IsNullOrEmpty(EngagementValue))
                {
                    var selectedEngagementValues = EngagementValue.Split(',').ToList();

                    if (selectedEngagementValues.Any())
                    {
                        foreach (var item in EngagementNameList)
                        {
                            item.IsSelect = selectedEngagementValues.Contains(item.Name);
                        }
                    }
                }

                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Ticks service provider items by name against the parts of ServiceProviderValue, then
        /// opens the list.
        /// </summary>
        private void GetServiceProviderNames()
        {
            try
            {
                if (!string.IsNullOrEmpty(ServiceProviderValue))
                {
                    var selectedServiceProviderValues = ServiceProviderValue.Split(',').ToList();

                    if (selectedServiceProviderValues.Any())
                    {
                        foreach (var item in ServiceProviderNameList)
                        {
                            item.IsSelect = selectedServiceProviderValues.Contains(item.Name);
                        }
                    }
                }

                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Division values are numeric, as for status. Items are ticked by comparing
        /// Convert.ToInt32 of each item's Value with the parsed parts of DivisionValue.
        /// </summary>
        private void GetDivisonList()
        {
            try
            {
                if (!string.IsNullOrEmpty(DivisionValue))
                {
                    var selectedDivisionValues = DivisionValue.Split(',').Select(int.Parse).ToList();

                    if (selectedDivisionValues.Any())
                    {
                        foreach (var item in DivisionList)
                        {
                            var stageValue = Convert.ToInt32(item.Value);
                            item.IsSelect = selectedDivisionValues.Contains(stageValue);
                        }
                    }
                }
                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        
        /// <summary>
        /// Clears one field by its lowercase key. Setting the Selected* property to null does not
        /// change the text, so clearing the text afterwards is what triggers the setter's reset of
        /// list flags and value string. An unknown key does nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "resourcefirstname":
                        SelectedResourceFirst = null;
                        ResourceFirst = string.Empty;
                        break;
                    case "status":
                        SelectedStatus = null;
                        Status = string.Empty;
                        break;
                    case "engagementname":
                        SelectedEngagement = null;
                        EngagementName = string.Empty;
                        break;
                    case "resourcelastname":
                        SelectedResourceLast = null;
                        ResourceLast = string.Empty;
                        break;
                    case "timesheetid":
                        TimesheetID = string.Empty;
                        break;
                    case "division":
                        SelectedDivision = null;
                        DivisionName = string.Empty;
                        break;
                    // The sort keys clear sort state held by the base view model rather than a
                    // filter field of this class.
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region COMMANDS

        private ICommand _sortByCommand;
        /// <summary>
        /// Asks SortColumnMethod to load the sortable columns under the request name given. In its
        /// callback it sets the title and navigates on the main thread to a new
        /// SortByPageViewModel, and the finally block always resets IsBusy.
        /// </summary>
        public ICommand SortByCommand
        {
            get => _sortByCommand ?? (_sortByCommand = new Command(obj =>
            {
                SortColumnMethod("SOWTimesheetColumnsToSortRequest", response =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                        Device.BeginInvokeOnMainThread(() => AppNavigationService.NavigateTo(this, new SortByPageViewModel()));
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
            set => _sortByCommand = value;
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // The command parameter is the field key passed to HandleClearCommand, for example
            // "status".
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }
        private ICommand _commonSelectionCommand;
        public ICommand CommonSelectionCommand
        {
            // The parameter is one of the dropdown type IDs 102 to 107. It is stored before
            // dispatching because LoadMultiSelectCommonList and ApplyMultipleSelectionCommand both
            // read commonSelection. Any other ID is stored, but no list opens.
            get => _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>(obj =>
            {

                try
                {

                    commonSelection = obj;
                    switch (commonSelection)
                    {
                        case 102:
                            GetTimesheetStatus();
                            break;
                        case 103:
                            GetResourceLastNames();
                            break;
                        case 104:
                            GetResourceFirstNames();
                            break;
                        case 105:
                            GetServiceProviderNames();
                            break;
                        case 106:
                            GetDivisonList();
                            break;
                        case 107:
                            GetEngagementNames();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _commonSelectionCommand = value;
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            // Runs when a row is tapped. It hides the footer, sets its height to 0 and goes back
            // without applying the switches. The finally block resets commonSelection to 0, so no
            // list is treated as open afterwards.
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command<object>(obj =>
            {
                try
                {
                    IsFooterButtonsVisible = false;
                    FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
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
            }, _ => !IsBusy));
            set => _selectedItemCommand = value;
        }

        private ICommand _applyMultipleSelectionCommand;

        public ICommand ApplyMultipleSelectionCommand
        {
            // Runs from the selection page's footer. With commonSelection at 0 or any other
            // unknown ID, no branch matches and the command only navigates back. An empty or null
            // list also leaves its fields unchanged.
            get => _applyMultipleSelectionCommand ?? (_applyMultipleSelectionCommand = new Command(obj =>
            {
                try
                {
                    // Applies the toggled switches of the list that was opened last, picked by
                    // commonSelection, which CommonSelectionCommand set. Each branch writes the
                    // joined selection and, with every switch off, clears the field.
                    if (commonSelection == 104)
                    {
                        if (ResourceFirstList != null && ResourceFirstList.Any())
                        {
                            var resourceNames = ResourceFirstList.Where(p => p.IsSelect).Select(q => q.Name)
                                .ToList();
                            
                            if (resourceNames.Any())
                            {
                                // Text and value both get the joined names. For example, ticking
                                // items named X and Y in that list order gives "X,Y" for both.
                                ResourceFirst = string.Join(",", resourceNames);
                                ResourceFirstValue = string.Join(",", resourceNames);
                            }
                            else
                            {
                                ResourceFirst = string.Empty;
                                ResourceFirstValue = string.Empty;
                            }
                        }
                    }

                    if (commonSelection == 103)
                    {
                        if (ResourceLastList != null && ResourceLastList.Any())
                        {
                            var resourceNames = ResourceLastList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                            if (resourceNames.Any())
                            {
                                // As for first names, both strings get the joined names of the
                                // ticked items.
                                ResourceLast = string.Join(",", resourceNames);
                                ResourceLastValue = string.Join(",", resourceNames);
                            }
                            else
                            {
                                ResourceLast = string.Empty;
                                ResourceLastValue = string.Empty;
                            }
                        }
                    }
                   

                    // Status is the only list whose value string holds item values rather than
                    // names. Status and StatusValue stay parallel, e.g. selecting items with
                    // values 3 and 7 named Open and Closed gives Status "Open,Closed" and
                    // StatusValue "3,7". If nothing is toggled on, both are cleared.
                    if (commonSelection == 102)
                    {
                        if (StatusList != null && StatusList.Any())
                        {
                            var statusValues = StatusList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var statusNames = StatusList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            if (statusValues.Any())
                            {
                                Status = string.Join(",", statusNames);
                                StatusValue = string.Join(",", statusValues);
                            }
                            else
                            {
                                Status = string.Empty;
                                StatusValue = string.Empty;
                            }
                        }
                    }
                    if (commonSelection == 105)
                    {
                        if (ServiceProviderNameList != null && ServiceProviderNameList.Any())
                        {
                            // Presence is tested on the ticked values, but both strings get the
                            // ticked names. This keeps ServiceProviderValue in the name format
                            // GetServiceProviderNames matches against.
                            var statusValues = ServiceProviderNameList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var statusNames = ServiceProviderNameList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            if (statusValues.Any())
                            {
                                ServiceProviderName = string.Join(",", statusNames);
                                ServiceProviderValue = string.Join(",", statusNames);
                            }
                            else
                            {
                                ServiceProviderName = string.Empty;
                                ServiceProviderValue = string.Empty;
                            }
                        }
                    }
                    if (commonSelection == 106)
                    {
                        if (DivisionList != null && DivisionList.Any())
                        {
                            // Names go to the text and values go to the value string. For example,
                            // ticking items with values 4 and 9 gives DivisionValue "4,9", which
                            // GetDivisonList can parse as integers.
                            var divisionValues = DivisionList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var divisionNames = DivisionList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            if (divisionValues.Any())
                            {
                                DivisionName = string.Join(",", divisionNames);
                                DivisionValue = string.Join(",", divisionValues);
                            }
                            else
                            {
                                DivisionName = string.Empty;
                                DivisionValue = string.Empty;
                            }
                        }
                    }
                    if (commonSelection == 107)
                    {
                        if (EngagementNameList != null && EngagementNameList.Any())
                        {
                            // As for service providers, the ticked values decide between join and
                            // clear, and both strings get the ticked names.
                            var engagementValues = EngagementNameList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                            var engagementNames = EngagementNameList.Where(p => p.IsSelect).Select(q => q.Name).ToList();

                            if (engagementValues.Any())
                            {
                                EngagementName = string.Join(",", engagementNames);
                                EngagementValue = string.Join(",", engagementNames);
                            }
                            else
                            {
                                EngagementName = string.Empty;
                                EngagementValue = string.Empty;
                            }
                        }
                    }
                    // Navigation back happens after the field writes, whether or not a branch
                    // matched. If any write throws, the catch logs the exception and the page
                    // stays open.
                    AppNavigationService.NavigateBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy));
            set => _applyMultipleSelectionCommand = value;
        }
        #endregion
    }
}
