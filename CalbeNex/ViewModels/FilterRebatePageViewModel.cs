/*
 * Backs a rebate filter screen. It keeps the text of the date, agreement-count and amount range
 * fields, plus two multi-select fields, rebate IDs and rebate plans, each held as a display
 * string, a comma-joined value string and a list of switchable items. The constructor starts one
 * service call that fills both item lists. CommonSelectionCommand records which list is being
 * edited in commonSelection, sets each item's switch from the stored value string, builds a
 * ListView of name-and-switch rows and navigates to a selection page, passing this same instance.
 * ApplyMultipleSelectionCommand then joins the switched-on items back into the display and value
 * strings, while tapping a row navigates back without writing either field; ClearCommand empties
 * one field chosen by a lowercase key.
 */
using CalbeNex.Common.Enums;
using CalbeNex.ViewModels;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime;
using System.Windows.Input;
using CalbeNex.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalbeNex.Utilities;
using CalbeNex.Controls;
using Xamarin.CommunityToolkit.Behaviors;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// FilterRebatePageViewModel
    /// </summary>
    /// <seealso cref="CalbeNex.ViewModels.BaseListViewModel" />
    public class FilterRebatePageViewModel : BaseListViewModel
    {
        #region DataBound Properties

        /// <summary>
        /// Backing fields for the bound properties below. The range fields are kept as raw text:
        /// nothing in this class parses or checks them, so whatever string a control writes is
        /// stored as is.
        /// </summary>
        private string _minStartDate,
                      _maxStartDate,
                      _minEndDate,
                      _maxEndDate,
                      _minTotalAgreements,
                      _maxTotalAgreements,
                      _minTotalAmount,
                      _maxTotalAmount,
                      _rebateID,
                      _rebateIDValue,
                      _rebatePlan,
                      _rebatePlanValue;

        /// <summary>
        /// MinStartDate through MaxEndDate are written in this class only by the constructor, and
        /// only when isFromReset is true; otherwise they hold whatever the page binds into them.
        /// </summary>
        public string MinStartDate
        {
            get { return _minStartDate; }
            set { SetProperty(ref _minStartDate, value); }
        }
        public string MaxStartDate
        {
            get { return _maxStartDate; }
            set { SetProperty(ref _maxStartDate, value); }
        }
        public string MinEndDate
        {
            get { return _minEndDate; }
            set { SetProperty(ref _minEndDate, value); }
        }
        public string MaxEndDate
        {
            get { return _maxEndDate; }
            set { SetProperty(ref _maxEndDate, value); }
        }
        /// <summary>
        /// HandleClearCommand resets the agreement-count and amount bounds to null, not to an empty
        /// string.
        /// </summary>
        public string MinTotalAgreements
        {
            get { return _minTotalAgreements; }
            set { SetProperty(ref _minTotalAgreements, value); }
        }
        public string MaxTotalAgreements
        {
            get { return _maxTotalAgreements; }
            set { SetProperty(ref _maxTotalAgreements, value); }
        }

        public string MinTotalAmount
        {
            get { return _minTotalAmount; }
            set { SetProperty(ref _minTotalAmount, value); }
        }
        public string MaxTotalAmount
        {
            get { return _maxTotalAmount; }
            set { SetProperty(ref _maxTotalAmount, value); }
        }

        /// <summary>
        /// Gets or sets the RebateID.
        /// </summary>
        /// <value>
        /// The RebateID.
        /// </value>
        public string RebateID
        {
            get { return _rebateID; }
            set
            {
                // The text is stored first; when it is null or empty, every rebate ID item is then
                // unticked and the comma-joined IDs are dropped, while any non-empty text leaves
                // the switches and RebateIDValue as they are.
                SetProperty(ref _rebateID, value);
                if (string.IsNullOrEmpty(value))
                {
                    if (RebateIDList != null)
                    {
                        // ToList copies the collection because ForEach is defined on List, not on
                        // ObservableCollection; the items themselves are shared, so the next
                        // opening of the list shows them switched off.
                        RebateIDList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    RebateIDValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the RebateID value.
        /// </summary>
        /// <value>
        /// The RebateID value.
        /// </value>
        public string RebateIDValue
        {
            get { return _rebateIDValue; }
            // A plain field assignment, so unlike most properties here it raises no change
            // notification. It holds the Value of each chosen item joined by commas, for example
            // "3,7", which GetRebateIDs parses back into integers.
            set { _rebateIDValue = value; }
        }

        /// <summary>
        /// Gets or sets the RebateID list.
        /// </summary>
        /// <value>
        /// The RebateID list.
        /// </value>
        private ObservableCollection<MultiSelectDropDownItem> _rebateIDList;
        public ObservableCollection<MultiSelectDropDownItem> RebateIDList
        {
            // Created empty on first read, so this getter never returns null; the service reply
            // later replaces the whole collection instead of adding to it.
            get { return _rebateIDList ?? (_rebateIDList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set { SetProperty(ref _rebateIDList, value); }
        }

        private MultiSelectDropDownItem _selectedRebateID;
        public MultiSelectDropDownItem SelectedRebateID
        {
            // Reading while no item is held creates and stores a blank item, so after
            // HandleClearCommand assigns null the next read yields a fresh item instead of null.
            get { return _selectedRebateID ?? (_selectedRebateID = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedRebateID, value);
                // A single item overwrites both the display text and the value string with its own
                // Name and Value, replacing any comma-joined multi-selection; a null item or one
                // without a Name changes neither, which lets HandleClearCommand assign null
                // without copying anything.
                if (value != null && value.Name != null)
                {
                    RebateID = value.Name;
                    RebateIDValue = value.Value;
                }
            }

        }
        /// <summary>
        /// Gets or sets the RebatePlan.
        /// </summary>
        /// <value>
        /// The RebatePlan.
        /// </value>
        public string RebatePlan
        {
            get { return _rebatePlan; }
            set
            {
                // Mirrors RebateID: null or empty text unticks every plan item and clears
                // RebatePlanValue, and any other text leaves both alone.
                SetProperty(ref _rebatePlan, value);
                if (string.IsNullOrEmpty(value))
                {
                    if (RebatePlanList != null)
                    {
                        RebatePlanList.ToList().ForEach(x => x.IsSelect = false);
                    }
                    RebatePlanValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the RebatePlan value.
        /// </summary>
        /// <value>
        /// The RebatePlan value.
        /// </value>
        public string RebatePlanValue
        {
            get { return _rebatePlanValue; }
            // Comma-joined Value strings of the chosen plans, with no change notification;
            // GetRebatePlans compares them as text, so each part must equal an item's Value
            // exactly.
            set { _rebatePlanValue = value; }
        }

        /// <summary>
        /// Gets or sets the RebatePlan list.
        /// </summary>
        /// <value>
        /// The RebatePlan list.
        /// </value>
        private ObservableCollection<MultiSelectDropDownItem> _rebatePlanList;
        public ObservableCollection<MultiSelectDropDownItem> RebatePlanList
        {
            // Created empty on first read, like RebateIDList, and replaced as a whole when the
            // service reply arrives.
            get { return _rebatePlanList ?? (_rebatePlanList = new ObservableCollection<MultiSelectDropDownItem>()); }
            set { SetProperty(ref _rebatePlanList, value); }
        }

        private MultiSelectDropDownItem _selectedRebatePlan;
        public MultiSelectDropDownItem SelectedRebatePlan
        {
            get { return _selectedRebatePlan ?? (_selectedRebatePlan = new MultiSelectDropDownItem()); }
            set
            {
                SetProperty(ref _selectedRebatePlan, value);
                // Same single-item copy as SelectedRebateID, here into RebatePlan and
                // RebatePlanValue.
                if (value != null && value.Name != null)
                {
                    RebatePlan = value.Name;
                    RebatePlanValue = value.Value;
                }
            }

        }

        /// <summary>
        /// Holds the DropDownType of the list that is open, or ControlType.None after an item is
        /// tapped. ApplyMultipleSelectionCommand relies on it to know which field to fill.
        /// </summary>
        private int commonSelection;

        private ListView _commonListView = null;
        /// <summary>
        /// Gets or sets the common listView.
        /// </summary>
        /// <value>
        /// The common listView.
        /// </value>
        public ListView CommonListView
        {
            // Created empty on first read; LoadMultiSelectCommonList replaces it with a newly
            // built ListView each time a selection list is opened, so settings made on an earlier
            // instance do not carry over.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }


        /// <summary>
        /// Holds 90 while the footer buttons are visible and 0 otherwise; LoadMultiSelectCommonList
        /// and SelectedItemCommand set it right after IsFooterButtonsVisible.
        /// </summary>
        private int _footerButtonHeight = 0;
        /// <summary>
        /// Gets or sets the height of the footer button.
        /// </summary>
        /// <value>
        /// The height of the footer button.
        /// </value>
        public int FooterButtonHeight
        {
            get { return _footerButtonHeight; }
            set { SetProperty(ref _footerButtonHeight, value); }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Starts fetching both lists without waiting for them; RebateIDList and RebatePlanList
        /// raise change notifications when they arrive. A failed fetch is logged and leaves the
        /// lists empty.
        /// </summary>
        public FilterRebatePageViewModel(bool isFromReset = false)
        {
            try
            {
                // The task is discarded rather than awaited, so the constructor returns before the
                // lists arrive. GetAllSelectableListData catches its own exceptions, so none
                // reaches this catch, which only covers the reset assignments below.
                _ = GetAllSelectableListData();
                if (isFromReset)
                {
                    // On a reset, the four date fields get the texts CultureUtility returns for
                    // "Max" and "Min" instead of staying null.
                    MaxStartDate = CultureUtility.GetResxNameByValue("Max");
                    MinStartDate = CultureUtility.GetResxNameByValue("Min");
                    MaxEndDate = CultureUtility.GetResxNameByValue("Max");
                    MinEndDate = CultureUtility.GetResxNameByValue("Min");
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        #endregion 
        #region  Methods

        /// <summary>
        /// Gets all selectable list data.
        /// </summary>
        /// <returns></returns>
        private async Task GetAllSelectableListData()
        {
            try
            {
                // Requests dropdown types 26 and 27 in a single call for the current user's
                // client, vendor, supplier type and contact. The reply is matched by ID against
                // MultiSelectTypes.MiscDoc_RebateID and MultiSelectTypes.MiscDoc_RebatePlan, not by its position in
                // the list.
                var dropDownsRequest = new MultiSelectDropDownsRequest()
                {
                    DropDownTypeIDs = new List<int>() { 26, 27},
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // The callback runs when the reply arrives. On success, every returned entry is
                // checked against both types; a matching entry with a non-null item list has each
                // item flagged for multi-selection and then replaces the whole collection, and an
                // entry matching neither is skipped. If the same type came back twice, the later
                // entry wins. An unsuccessful reply is shown through DialogService and both lists
                // stay as they were.
                await ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(dropDownsRequest, "MultiSelectDropDownsRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                            {
                                foreach (var select in response.MultiSelectDropDowns)
                                {
                                    // The entry ID is a string, so the enum's integer is formatted
                                    // as text before the comparison.
                                    if (select.ID == ((int)MultiSelectTypes.MiscDoc_RebateID).ToString())
                                    {
                                        if (select.DropDownItemList != null)
                                        {
                                            foreach (var item in select.DropDownItemList)
                                            {
                                                // The items are flagged before the collection is
                                                // assigned, so bindings notified by that assignment
                                                // already see the flag.
                                                item.IsAllowMultiSelection = true;
                                            }
                                            RebateIDList = select.DropDownItemList.ToObservableCollection();

                                        }
                                    }

                                    if (select.ID == ((int)MultiSelectTypes.MiscDoc_RebatePlan).ToString())
                                    {
                                        if (select.DropDownItemList != null)
                                        {
                                            foreach (var item in select.DropDownItemList)
                                            {
                                                item.IsAllowMultiSelection = true;
                                            }
                                            RebatePlanList = select.DropDownItemList.ToObservableCollection();

                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                    finally
                    {
                        // IsBusy is cleared whether the reply succeeded, was rejected or threw;
                        // SortByCommand, SelectedItemCommand and ApplyMultipleSelectionCommand
                        // report they cannot execute while it is true.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception exception)
            {
                // Failures while building the request or making the call are logged here, and both
                // lists stay empty.
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Builds one row of the selection list; the DataTemplate calls it once per row, so each
        /// row gets its own views. The item's Name fills a star-sized column and a switch sits in a
        /// 70-unit column, with a divider below. Switch.IsToggled binds two-way by default, so
        /// flipping a switch writes straight into the item's IsSelect, which is what
        /// ApplyMultipleSelectionCommand later reads.
        /// </summary>
        private StackLayout GeTemplateMultiSelect()
        {
            var stackLayout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"], AutomationId = "RebateTitileStackLayout" };

            var grid = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                                                    new ColumnDefinition {Width = GridLength.Star },
                                                    new ColumnDefinition { Width = new GridLength(70) } },
                ColumnSpacing = 10
            };

            var titleNameLabel = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "RebateTitileLabel" };
            titleNameLabel.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(titleNameLabel, 0, 0);

            var titleSwitch = new Switch
            {
                Style = (Style)Application.Current.Resources["switchColor"],
                AutomationId = "RebateFilterSwitch",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 9, 0, 0)
            };
            titleSwitch.SetBinding(Switch.IsToggledProperty, "IsSelect");
            grid.Children.Add(titleSwitch, 1, 0);

            stackLayout.Children.Add(grid);
            var box = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "RebateTitileBoxView" };
            stackLayout.Children.Add(box);
            return stackLayout;
        }

        /// <summary>
        /// Builds and opens the selection list for whichever type commonSelection holds, so
        /// commonSelection must be set first. A new ListView is made on each call, but its
        /// ItemsSource is the same collection instance held in RebateIDList or RebatePlanList, so
        /// the IsSelect flags that GetRebateIDs or GetRebatePlans set just before appear in the
        /// rows. With any other value, the switch below sets no title or items, and the page still
        /// opens.
        /// </summary>
        private void LoadMultiSelectCommonList()
        {
            IsVisibleSearch = false;
            var multiselectCommonListItemTemplate = new DataTemplate(() => new ViewCell { View = GeTemplateMultiSelect() });

            CommonListView = new ListView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = multiselectCommonListItemTemplate,
                AutomationId = "RebateMultiCommonList"
            };
            // Row taps reach SelectedItemCommand through the ItemTapped event, routed by this
            // behavior.
            CommonListView.Behaviors.Add(new EventToCommandBehavior() { Command = SelectedItemCommand, EventName = "ItemTapped" });

            switch (commonSelection)
            {
                case (int)MultiSelectTypes.MiscDoc_RebateID:
                    TitleName = CultureUtility.GetResxNameByValue("Rebate_ID");
                    CommonListView.ItemsSource = RebateIDList;
                    // Binds the list's SelectedItem by path to SelectedRebateID, whose setter
                    // copies a single item's Name and Value into the field.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedRebateID");
                    break;
                case (int)MultiSelectTypes.MiscDoc_RebatePlan:
                    TitleName = CultureUtility.GetResxNameByValue("Rebate_Plan_Name");
                    CommonListView.ItemsSource = RebatePlanList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedRebatePlan");
                    break;
            }
            IsFooterButtonsVisible = true;
            // Always 90 at this point, since the visibility flag was just set to true.
            FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
            // Navigation is posted to the main thread, passing this same instance along with a new
            // DynamicSelectionPage, so that page's apply and tap commands act on the fields held
            // here.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo<FilterRebatePageViewModel>(new DynamicSelectionPage(false), this, false);
            });
        }

        /// <summary>
        /// Restores each rebate ID switch from the committed RebateIDValue before opening the list.
        /// Both sides are compared as integers: with a value of "3,7", items whose Value converts
        /// to 3 or 7 are switched on and every other item is switched off. When the value is empty,
        /// the flags are left as they are. A part or item Value that is not a valid integer throws,
        /// the exception is logged, and the list is not opened.
        /// </summary>
        private void GetRebateIDs()
        {
            try
            {
                if (!string.IsNullOrEmpty(RebateIDValue))
                {
                    var selectedRebateIDs = RebateIDValue.Split(',').Select(int.Parse).ToList();
                    if (selectedRebateIDs.Any())
                    {
                        foreach (var rebateID in RebateIDList)
                        {
                            var selectedRebateID = Convert.ToInt32(rebateID.Value);
                            rebateID.IsSelect = selectedRebateIDs.Contains(selectedRebateID) ? true : false;
                        }
                    }
                }
                LoadMultiSelectCommonList();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Same restore for plans, but the parts are compared as text with no parsing: with "A,B",
        /// only items whose Value is exactly "A" or "B" are switched on, and the list opens in
        /// every case that does not throw.
        /// </summary>
        private void GetRebatePlans()
        {
            try
            {
                if (!string.IsNullOrEmpty(RebatePlanValue))
                {
                    var selectedRebatePlans = RebatePlanValue.Split(',').ToList();
                    if (selectedRebatePlans.Any())
                    {
                        foreach (var rebatePlan in RebatePlanList)
                        {
                            rebatePlan.IsSelect = selectedRebatePlans.Contains(rebatePlan.Value) ? true : false;
                        }
                    }
                }
                LoadMultiSelectCommonList();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Empties one field chosen by a lowercase key passed as the command parameter; an unknown
        /// key does nothing. For the two multi-select fields, the selected item is set to null
        /// first, which copies nothing; the empty text then makes the text setter untick every item
        /// and clear the value string. The sort keys reset both the selected item and its text.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "rebateid":
                        SelectedRebateID = null;
                        RebateID = string.Empty;
                        break;
                    case "rebateplan":
                        SelectedRebatePlan = null;
                        RebatePlan = string.Empty;
                        break;
                    case "mintotalagreements":
                        MinTotalAgreements = null;
                        break;
                    case "maxtotalagreements":
                        MaxTotalAgreements = null;
                        break;
                    case "mintotalamount":
                        MinTotalAmount = null;
                        break;
                    case "maxtotalamount":
                        MaxTotalAmount = null;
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
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        #endregion

        #region Commands

        private ICommand _sortByCommand;


        /// <summary>
        /// Gets or sets the sort by command.
        /// </summary>
        /// <value>
        /// The sort by command.
        /// </value>
        public ICommand SortByCommand
        {
            get
            {
                // Created once on first read. It calls the inherited SortColumnMethod with the
                // request name "RebateColumnsToSortRequest"; the callback sets the title and opens
                // a new SortByPageViewModel on the main thread, and clears IsBusy even if that
                // fails. The command reports it cannot execute while IsBusy is true.
                return _sortByCommand ??
                       (_sortByCommand =
                           new Command(
                               (obj) => SortColumnMethod("RebateColumnsToSortRequest", (response) =>
                               {
                                   try
                                   {
                                       TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                       Device.BeginInvokeOnMainThread(() =>
                                       {
                                           AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);
                                       });
                                   }
                                   catch (Exception exception)
                                   {
                                       LoggerService.LogException(exception);
                                   }
                                   finally
                                   {
                                       IsBusy = false;
                                   }

                               }), _ => !IsBusy));
            }
            // Assigning replaces the cached command, and assigning null makes the next read build
            // a new one; the other command setters behave the same way.
            set
            {
                _sortByCommand = value;
            }
        }
        private ICommand _clearCommand;

        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        /// <value>
        /// The clear command.
        /// </value>
        public ICommand ClearCommand
        {
            get
            {
                // Command<string> hands the bound CommandParameter to HandleClearCommand as its
                // field key.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        private ICommand _commonSelectionCommand;

        /// <summary>
        /// Gets or sets the common selection command.
        /// </summary>
        /// <value>
        /// The common selection command.
        /// </value>
        public ICommand CommonSelectionCommand
        {
            get
            {
                // The integer parameter is stored in commonSelection before dispatch, because
                // LoadMultiSelectCommonList and ApplyMultipleSelectionCommand read it from there
                // rather than taking it as an argument. Any other value is still stored but opens
                // nothing.
                return _commonSelectionCommand ??
                       (_commonSelectionCommand =
                           new Command<int>((obj) =>
                           {
                               try
                               {
                                   commonSelection = obj;
                                   switch (commonSelection)
                                   {
                                       case (int)MultiSelectTypes.MiscDoc_RebateID:
                                           GetRebateIDs();
                                           break;
                                       case (int)MultiSelectTypes.MiscDoc_RebatePlan:
                                           GetRebatePlans();
                                           break;
                                   }
                               }
                               catch (Exception exception)
                               {
                                   LoggerService.LogException(exception);
                               }
                           }));
            }
            set
            {
                _commonSelectionCommand = value;
            }
        }

        private ICommand _selectedItemCommand;

        /// <summary>
        /// Gets the selected item command.
        /// </summary>
        /// <value>
        /// The selected item command.
        /// </value>
        public ICommand SelectedItemCommand
        {
            get
            {
                // A row tap writes no field: it hides the footer, sets its height to 0 and goes
                // back, so selections are taken only from the switches via
                // ApplyMultipleSelectionCommand.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>((object obj) =>
                {
                    try
                    {
                        IsFooterButtonsVisible = false;
                        FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                    finally
                    {
                        // Runs even if navigation throws; with ControlType.None stored, a later
                        // apply matches neither type and only navigates back.
                        commonSelection = (int)ControlType.None;
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _applyMultipleSelectionCommand;

        /// <summary>
        /// Gets the apply multiple selection command.
        /// </summary>
        /// <value>
        /// The apply multiple selection command.
        /// </value>
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                // Turns the switched-on items of the open list into the field values. With items A
                // (Value 3) and B (Value 7) switched on and C off, RebateID becomes "A,B" and
                // RebateIDValue becomes "3,7", in list order. Names feed the display text and
                // Values feed the value string that GetRebateIDs later parses.
                return _applyMultipleSelectionCommand ?? (_applyMultipleSelectionCommand = new Command((object obj) =>
                {
                    try
                    {
                        if (commonSelection == (int)MultiSelectTypes.MiscDoc_RebateID)
                        {
                            if (RebateIDList != null && RebateIDList.Any())
                            {
                                var selectedID = RebateIDList.Where(p => p.IsSelect == true).Select(q => q.Value).ToList();
                                var selectedValue = RebateIDList.Where(p => p.IsSelect == true).Select(q => q.Name).ToList();

                                // When nothing is selected, the text and value are cleared.
                                if (selectedID.Any())
                                {
                                    RebateID = string.Join(",", selectedValue);
                                    RebateIDValue = string.Join(",", selectedID);
                                }
                                else
                                {
                                    // Setting the text to empty also runs the RebateID setter's
                                    // clearing of every switch and of RebateIDValue.
                                    RebateID = string.Empty;
                                    RebateIDValue = string.Empty;
                                }
                            }
                        }

                        // The same join for plans. The two checks are separate ifs, but
                        // commonSelection holds one value at a time, so at most one field is
                        // written.
                        if (commonSelection == (int)MultiSelectTypes.MiscDoc_RebatePlan)
                        {
                            if (RebatePlanList != null && RebatePlanList.Any())
                            {
                                var selectedID = RebatePlanList.Where(p => p.IsSelect == true).Select(q => q.Value).ToList();
                                var selectedValue = RebatePlanList.Where(p => p.IsSelect == true).Select(q => q.Name).ToList();

                                if (selectedID.Any())
                                {
                                    RebatePlan = string.Join(",", selectedValue);
                                    RebatePlanValue = string.Join(",", selectedID);
                                }
                                else
                                {
                                    RebatePlan = string.Empty;
                                    RebatePlanValue = string.Empty;
                                }
                            }
                        }
                        // Reached whether or not a field was written, including when the list is
                        // empty or commonSelection is None; only an exception thrown earlier skips
                        // it.
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _applyMultipleSelectionCommand = value;
            }
        }
        #endregion
    }
}
