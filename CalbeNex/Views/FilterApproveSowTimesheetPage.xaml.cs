/*
 * Builds the SOW timesheet approval filter screen entirely in code, without XAML. The constructor
 * calls the local InitializeComponent, which lays out a filter view and an overlaid busy
 * indicator. The sort entries bind against the page's BindingContext through the
 * FilterApproveSowTimesheetPageVM prefix. The filters grid rebinds its context to that view model,
 * so the rows inside it use short paths. Helper methods build the repeated label-and-input groups,
 * and they look up texts with Translate and styles with FindStyle. Every clear control shares one
 * ClearCommand and tells it which field to reset with a string parameter.
 */
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class FilterApproveSowTimesheetPage : ContentPage
    {
        /// <summary>
        /// Set to this at the start of InitializeComponent.
        /// </summary>
        private FilterApproveSowTimesheetPage filterApproveSowTimesheetPage;
        /// <summary>
        /// Assigned at the end of InitializeComponent; its visibility follows IsBusy one way only.
        /// </summary>
        private TelnotraActivityIndicator ActivityIndicator;

        public FilterApproveSowTimesheetPage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// The filter view is added to the root before the indicator, so the indicator draws on top
        /// and covers the full screen (0,0,1,1) while busy. Rows 0 to 8 fill the nine Auto rows
        /// defined for the filters grid.
        /// </summary>
        private void InitializeComponent()
        {
            filterApproveSowTimesheetPage = this;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var mainLayout = new AbsoluteLayout();

            var filterContentView = new BaseFilterContentView();
            AbsoluteLayout.SetLayoutBounds(filterContentView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(filterContentView, AbsoluteLayoutFlags.All);

            // Header
            var navigationBar = new NavBarModelPanelHeader();
            navigationBar.DetailPageHeader = Translate("Search_Filters");
            navigationBar.SetBinding(NavBarModelPanelHeader.GoBackCommandProperty, new Binding("GoBackCommand"));
            filterContentView.Header = navigationBar;

            // Sort by
            var sortByDropDownEntry = new TelnotraDropDownEntry();
            sortByDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, new Binding("FilterApproveSowTimesheetPageVM.SortColumnText"));
            sortByDropDownEntry.Caption = Translate("Sort_By");
            sortByDropDownEntry.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, new Binding("FilterApproveSowTimesheetPageVM.SortByCommand"));
            sortByDropDownEntry.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, new Binding("FilterApproveSowTimesheetPageVM.ClearCommand"));
            sortByDropDownEntry.SetValue(TelnotraDropDownEntry.CommandParameterProperty, "sortby");
            sortByDropDownEntry.AutomationId = "FilterApproveSOWTimesheetSortByEntry";
            filterContentView.SortBy = sortByDropDownEntry;

            // Sort order
            var sortOrderDropDownEntry = new TelnotraDropDownEntry();
            sortOrderDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, new Binding("FilterApproveSowTimesheetPageVM.SortOrderByText"));
            sortOrderDropDownEntry.Caption = Translate("Sort_Order");
            sortOrderDropDownEntry.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, new Binding("FilterApproveSowTimesheetPageVM.SortOrderCommand"));
            sortOrderDropDownEntry.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, new Binding("FilterApproveSowTimesheetPageVM.ClearCommand"));
            sortOrderDropDownEntry.SetValue(TelnotraDropDownEntry.CommandParameterProperty, "sortorder");
            sortOrderDropDownEntry.AutomationId = "FilterApproveSOWTimesheetSortOrderEntry";
            filterContentView.SortOrder = sortOrderDropDownEntry;

            // Filters
            var filtersGrid = new Grid();
            filtersGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto"));
            filtersGrid.RowSpacing = 0d;
            filtersGrid.SetBinding(BindableObject.BindingContextProperty, new Binding("FilterApproveSowTimesheetPageVM"));

            var divisionDropDownEntry = new TelnotraDropDownEntry();
            Grid.SetRow(divisionDropDownEntry, 0);
            divisionDropDownEntry.AutomationId = "FilterApproveSOWTimesheetDivisionDropDownEntry";
            divisionDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, new Binding("DivisionName"));
            divisionDropDownEntry.Caption = Translate("Division");
            divisionDropDownEntry.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, new Binding("DivisionCommand"));
            divisionDropDownEntry.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, new Binding("ClearCommand"));
            divisionDropDownEntry.SetValue(TelnotraDropDownEntry.CommandParameterProperty, "division");
            filtersGrid.Children.Add(divisionDropDownEntry);

            var businessUnitDropDownEntry = new TelnotraDropDownEntry();
            Grid.SetRow(businessUnitDropDownEntry, 1);
            businessUnitDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, new Binding("EngagementBusinessUnit"));
            businessUnitDropDownEntry.Caption = Translate("Business_Unit");
            businessUnitDropDownEntry.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, new Binding("BusinessUnitCommand"));
            businessUnitDropDownEntry.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, new Binding("ClearCommand"));
            businessUnitDropDownEntry.SetValue(TelnotraDropDownEntry.CommandParameterProperty, "businessunit");
            businessUnitDropDownEntry.AutomationId = "FilterApproveSOWTimesheetBusinessUnitEntry";
            filtersGrid.Children.Add(businessUnitDropDownEntry);

            filtersGrid.Children.Add(CreateTextFilter(2, "Timesheet_ID", "FilterApproveSOWTimesheetTimesheetIDLabel",
                "TimesheetID", "timesheetid", "FilterApproveSOWTimesheetIDEntry"));
            filtersGrid.Children.Add(CreateTextFilter(3, "Engagement", "FilterApproveSOWTimesheetEngagementNameLabel",
                "EngagementName", "engagementname", "FilterApproveSOWEngagementNameEntry"));
            filtersGrid.Children.Add(CreateTextFilter(4, "Engagement_ID", "FilterApproveSOWTimesheetEngagementIDLabel",
                "EngagementID", "engagementid", "FilterApproveSOWEngagementIDEntry"));
            filtersGrid.Children.Add(CreateTextFilter(5, "Resource_Name", "FilterApproveSOWTimesheetResourceNameLabel",
                "ResourceName", "resourcename", "FilterApproveSOWResourceNameEntry"));
            filtersGrid.Children.Add(CreateTextFilter(6, "Resource_Code", "FilterApproveSOWTimesheetResourceCodeLabel",
                "ResourceCode", "resourcecode", "FilterApproveSOWResourceCodeEntry"));

            // Period ending date
            var periodEndingGroup = new Grid();
            Grid.SetRow(periodEndingGroup, 7);
            periodEndingGroup.Style = FindStyle("formPage_inputGroup_gridWrapper");

            var periodEndingDateLabel = new Label();
            periodEndingDateLabel.Style = FindStyle("formPage_inputGroup_label");
            periodEndingDateLabel.Text = Translate("Period_Ending_Date");
            periodEndingGroup.Children.Add(periodEndingDateLabel);

            var periodEndingRange = new ContentView();
            Grid.SetRow(periodEndingRange, 1);
            Grid.SetColumnSpan(periodEndingRange, 2);
            var periodEndingRangeGrid = CreateRangeGrid();

            var minEndingPeriodDatePicker = new TelnotraDatePicker();
            minEndingPeriodDatePicker.SetBinding(TelnotraDatePicker.TextProperty, new Binding("MinTimesheetEndingDate"));
            minEndingPeriodDatePicker.PlaceHolder = Translate("Min");
            minEndingPeriodDatePicker.AutomationId = "FilterApproveSOWTimesheetMinPEDateEntry";
            minEndingPeriodDatePicker.Style = FindStyle("FilterPageReadOnlyaEntry");
            periodEndingRangeGrid.Children.Add(minEndingPeriodDatePicker);

            var maxEndingPeriodDatePicker = new TelnotraDatePicker();
            Grid.SetColumn(maxEndingPeriodDatePicker, 1);
            maxEndingPeriodDatePicker.SetBinding(TelnotraDatePicker.TextProperty, new Binding("MaxTimesheetEndingDate"));
            maxEndingPeriodDatePicker.PlaceHolder = Translate("Max");
            maxEndingPeriodDatePicker.AutomationId = "FilterApproveSOWTimesheetMaxPEDateEntry";
            maxEndingPeriodDatePicker.Style = FindStyle("FilterPageReadOnlyaEntry");
            periodEndingRangeGrid.Children.Add(maxEndingPeriodDatePicker);

            periodEndingRange.Content = periodEndingRangeGrid;
            periodEndingGroup.Children.Add(periodEndingRange);
            filtersGrid.Children.Add(periodEndingGroup);

            // Total billable units
            var billableUnitsGroup = new Grid();
            Grid.SetRow(billableUnitsGroup, 8);
            billableUnitsGroup.Style = FindStyle("formPage_inputGroup_gridWrapper");

            var totalBillableUnitsLabel = new Label();
            totalBillableUnitsLabel.Text = Translate("Total_Billable_Unit");
            totalBillableUnitsLabel.Style = FindStyle("formPage_inputGroup_label");
            totalBillableUnitsLabel.AutomationId = "FilterApproveSOWTimesheetTotalBillableUnitLabel";
            billableUnitsGroup.Children.Add(totalBillableUnitsLabel);

            var billableUnitsRange = new ContentView();
            Grid.SetRow(billableUnitsRange, 1);
            Grid.SetColumnSpan(billableUnitsRange, 2);
            var billableUnitsRangeGrid = CreateRangeGrid();

            var minTotalBillUnitsFrame = CreateClearableEntryFrame(0, "MinTotalBillableUnits", "Min",
                "FilterApproveSOWTimesheetMinTotalBillableUnitsEntry", "minbillableamount",
                "FilterApproveSOWTimesheetMinTotalBillableUnitsButton");
            billableUnitsRangeGrid.Children.Add(minTotalBillUnitsFrame);

            var maxTotalBillUnitsFrame = CreateClearableEntryFrame(1, "MaxTotalBillableUnits", "Max",
                "FilterApproveSOWTimesheetMaxTotalBillableUnitsEntry", "maxbillableamount",
                "FilterApproveSOWTimesheetMaxTotalBillableUnitsButton");
            billableUnitsRangeGrid.Children.Add(maxTotalBillUnitsFrame);

            billableUnitsRange.Content = billableUnitsRangeGrid;
            billableUnitsGroup.Children.Add(billableUnitsRange);
            filtersGrid.Children.Add(billableUnitsGroup);

            filterContentView.Body = filtersGrid;
            mainLayout.Children.Add(filterContentView);

            // Busy indicator
            var activityIndicator = new TelnotraActivityIndicator();
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("FilterApproveSowTimesheetPageVM.IsBusy", BindingMode.OneWay));
            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.All);
            mainLayout.Children.Add(activityIndicator);
            this.ActivityIndicator = activityIndicator;

            Content = mainLayout;
        }

        /// <summary>
        /// Row must be a free row of the nine-row filters grid; bindings resolve against the grid's
        /// view-model context.
        /// </summary>
        private Grid CreateTextFilter(int row, string captionKey, string labelAutomationId, string textPath, string commandParameter, string entryAutomationId)
        {
            var group = new Grid();
            Grid.SetRow(group, row);
            group.Style = FindStyle("formPage_inputGroup_gridWrapper");

            var label = new Label();
            label.Text = Translate(captionKey);
            label.Style = FindStyle("formPage_inputGroup_label");
            label.AutomationId = labelAutomationId;
            group.Children.Add(label);

            var entry = new TelnotraEntry();
            // The path resolves against the filters grid's context, so "TimesheetID" reads
            // FilterApproveSowTimesheetPageVM.TimesheetID.
            entry.SetBinding(TelnotraEntry.TextProperty, new Binding(textPath));
            entry.SetBinding(TelnotraEntry.ClearCommandProperty, new Binding("ClearCommand"));
            // Every text filter shares one ClearCommand; this string is how the command tells them
            // apart.
            entry.SetValue(TelnotraEntry.CommandParameterProperty, commandParameter);
            entry.SetValue(TelnotraEntry.FrameStyleProperty, "entryTextWrapper");
            entry.SetValue(TelnotraEntry.EntryStyleProperty, "entryText");
            entry.AutomationId = entryAutomationId;
            group.Children.Add(entry);

            return group;
        }

        /// <summary>
        /// Both the period-ending and billable-unit groups place min in column 0 and max in column
        /// 1 of this grid.
        /// </summary>
        private static Grid CreateRangeGrid()
        {
            var grid = new Grid();
            grid.ColumnSpacing = 16d;
            // Two equal star columns split min and max fields evenly with 16 units between them.
            grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*"));
            grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"));
            return grid;
        }

        private Frame CreateClearableEntryFrame(int column, string textPath, string placeholderKey, string entryAutomationId, string clearParameter, string buttonAutomationId)
        {
            var frame = new Frame();
            // Column 0 is the Grid default, so only the max frame needs an explicit column.
            if (column != 0)
                Grid.SetColumn(frame, column);
            frame.Style = FindStyle("entryTextWrapper_isolated");

            var grid = new Grid();
            // The fixed 48-unit second column holds the clear button; the entry takes the
            // remaining width.
            grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,48"));
            grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"));

            var entry = new StandardEntry();
            // The path is relative to the inherited view-model context, e.g.
            // "MaxTotalBillableUnits" for the max frame.
            entry.SetBinding(Entry.TextProperty, new Binding(textPath));
            entry.Placeholder = Translate(placeholderKey);
            entry.Style = FindStyle("entryText");
            entry.AutomationId = entryAutomationId;
            grid.Children.Add(entry);

            var clearButton = new ImageButton();
            Grid.SetColumn(clearButton, 1);
            // This is the standard ImageButton Command, not the entry's ClearCommandProperty, so
            // the parameter below is set directly.
            clearButton.SetBinding(ImageButton.CommandProperty, new Binding("ClearCommand"));
            // The parameter tells the shared ClearCommand which bound field to reset, e.g.
            // "minbillableamount" for the min entry.
            clearButton.CommandParameter = clearParameter;
            clearButton.Style = FindStyle("entryTextClear");
            clearButton.AutomationId = buttonAutomationId;
            grid.Children.Add(clearButton);

            frame.Content = grid;
            return frame;
        }

        private static string Translate(string key)
        {
            // Calls the markup extension in code with a null service provider, so the result is
            // only the translated text for the key; the cast assumes the extension returns a
            // string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private Xamarin.Forms.Style FindStyle(string key)
        {
            // Page-level resources take precedence over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            // Falls back to the application-wide dictionary when the page has no such key; the
            // indexer throws KeyNotFoundException if neither holds it, and the cast throws if the
            // resource is not a Style.
            return (Style)Application.Current.Resources[key];
        }
    }
}
