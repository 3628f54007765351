/*
 * Builds a search-filter page for project approvals entirely in code rather than from a XAML file.
 * The constructor runs the private InitializeComponent, which puts a header, two sort drop-downs,
 * a ten-row body of drop-downs, text entries and date ranges, and a busy overlay inside an
 * AbsoluteLayout. Helper methods create each control and bind its text, commands and visibility by
 * path against the BindingContext the control inherits. Labels and placeholders come from
 * TranslateExtension keys, and styles come from application resources. The clear commands are
 * shared between fields and told apart by a fixed string parameter for each field.
 */
using System;
using CalbeNex.Common;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlFilePath("Views/Project/Approve/FilterApproveProjectPage.xaml")]
    public partial class FilterApproveProjectPage : ContentPage
    {      
        /// <summary>
        /// Holds a reference to this page itself; InitializeComponent assigns it before building
        /// any controls.
        /// </summary>
        private FilterApproveProjectPage ApproveProjectFilter;
        /// <summary>
        /// The busy overlay covers the whole page, and its visibility follows
        /// FilterApproveProjectVM.IsBusy through a two-way binding.
        /// </summary>
        private TelnotraActivityIndicator ActivityIndicator;

        /// <summary>
        /// The constructor calls the hand-written InitializeComponent below, not a XAML-generated
        /// one.
        /// </summary>
        public FilterApproveProjectPage() : base()
        {
            // Builds the controls declared in XAML; named elements stay null until then.
            InitializeComponent();
            // Runs after the view is built and passes the class name, "FilterApproveProjectPage",
            // as the key.
            AuthUtils.Instance.SetAuthComponent(this.GetType().Name);
        }

        /// <summary>
        /// Builds the whole view in code. Sort controls sit outside the body, so their paths carry
        /// the "FilterApproveProjectVM." prefix; the body's BindingContext is that VM, so its rows
        /// bind to bare property names. The busy indicator is added after the filter so it covers
        /// it while shown.
        /// </summary>
        private void InitializeComponent()
        {
            ApproveProjectFilter = this;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var header = new NavBarModelPanelHeader();
            header.DetailPageHeader = Translate("Search_Filters");
            header.SetBinding(NavBarModelPanelHeader.GoBackCommandProperty, new Binding("GoBackCommand"));

            var sortBy = CreateDropDown("FilterApproveProjectVM.SortColumnText", "FilterApproveProjectVM.SortByCommand",
                "FilterApproveProjectVM.ClearCommand", "sortby", "FilterApproveProjectSortByEntry");
            sortBy.Caption = Translate("Sort_By");

            var sortOrder = CreateDropDown("FilterApproveProjectVM.SortOrderByText", "FilterApproveProjectVM.SortOrderCommand",
                "FilterApproveProjectVM.ClearCommand", "sortorder", "FilterApproveProjectSortOrderEntry");
            sortOrder.Caption = Translate("Sort_Order");

            var body = new Grid { RowSpacing = 0 };
            for (int i = 0; i < 10; i++)
            {
                body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            body.SetBinding(BindableObject.BindingContextProperty, new Binding("FilterApproveProjectVM"));

            var division = CreateDropDown("Division", "DivisionCommand", "ClearCommand", "division", "FilterApproveProjectDivisionEntry");
            division.Caption = Translate("Division");
            division.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDivision"));
            Grid.SetRow(division, 0);
            body.Children.Add(division);

            body.Children.Add(CreateEntryGroup(1, "Version", "FilterApproveProjectVersionLabel",
                "ProjectVersion", "version", "FilterApproveProjectVersionEntry"));
            body.Children.Add(CreateEntryGroup(2, "Project", "FilterApproveProjectProjectNameLabel",
                "ProjectName", "projectname", "FilterApproveProjectProjectNameEntry"));
            body.Children.Add(CreateEntryGroup(3, "Resource_Code", "FilterApproveProjectResourceCodeLabel",
                "ResourceCode", "resourcecode", "FilterApproveProjectResourceCodeEntry"));
            body.Children.Add(CreateEntryGroup(4, "Resource", "FilterApproveProjectResourceLabel",
                "Resource", "resource", "FilterApproveProjectResourceEntry"));
            body.Children.Add(CreateEntryGroup(5, "Amendment_Type", "FilterApproveProjectAmendmentTypeLabel",
                "AmendmentType", "amendmenttype", "FilterApproveProjectAmendmentTypeEntry"));

            var businessUnit = CreateDropDown("BusinessUnit", "BusinessUnitCommand", "ClearCommand", "businessunit", "FilterApproveProjectBusinessUnitEntry");
            businessUnit.SetBinding(TelnotraDropDownEntry.CaptionProperty, new Binding("BusinessUnitCaption"));
            Grid.SetRow(businessUnit, 6);
            body.Children.Add(businessUnit);

            body.Children.Add(CreateEntryGroup(7, "Primary_Manager", "FilterApproveProjectPrimaryManagerLabel",
                "PrimaryManager", "primarymanager", "FilterApproveProjectPrimaryManagerEntry"));
            body.Children.Add(CreateDateRangeGroup(8, "Starts", "FilterApproveProjectStartDateLabel",
                "MinStartDate", "FilterApproveProjectMinStartDateEntry",
                "MaxStartDate", "FilterApproveProjectMaxEndDateEntry", false));
            body.Children.Add(CreateDateRangeGroup(9, "Ends", "FilterApproveProjectEndDateLabel",
                "MinEndDate", "FilterApproveProjectMinEndDateEntry",
                "MaxEndDate", "FilterApproveProjectMaxEndDateEntry", true));

            var filter = new BaseFilterContentView();
            AbsoluteLayout.SetLayoutBounds(filter, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(filter, AbsoluteLayoutFlags.All);
            filter.Header = header;
            filter.SortBy = sortBy;
            filter.SortOrder = sortOrder;
            filter.Body = body;

            ActivityIndicator = new TelnotraActivityIndicator();
            ActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("FilterApproveProjectVM.IsBusy", BindingMode.TwoWay));
            AbsoluteLayout.SetLayoutBounds(ActivityIndicator, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(ActivityIndicator, AbsoluteLayoutFlags.All);

            var layout = new AbsoluteLayout();
            layout.Children.Add(filter);
            layout.Children.Add(ActivityIndicator);
            Content = layout;
        }

        /// <summary>
        /// The parameter is a fixed value, not bound, so the shared clear command can tell which
        /// field to reset.
        /// </summary>
        private TelnotraDropDownEntry CreateDropDown(string textPath, string tappedPath, string clearPath, string parameter, string automationId)
        {
            // The bindings resolve against the inherited context: the page's own context for the
            // sort controls, and the FilterApproveProjectVM object for controls placed inside the
            // body.
            var dropDown = new TelnotraDropDownEntry();
            dropDown.SetBinding(TelnotraDropDownEntry.TextProperty, new Binding(textPath));
            dropDown.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, new Binding(tappedPath));
            dropDown.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, new Binding(clearPath));
            dropDown.SetValue(TelnotraDropDownEntry.CommandParameterProperty, parameter);
            dropDown.AutomationId = automationId;
            return dropDown;
        }

        /// <summary>
        /// The label always goes in first, so callers put their input in row 1 below it.
        /// </summary>
        private Grid CreateInputGroup(int row, string labelKey, string labelAutomationId)
        {
            // The row applies in the parent body grid, so the row number picks the field's
            // position in the filter.
            var group = new Grid();
            Grid.SetRow(group, row);
            group.Style = GetStyle("formPage_inputGroup_gridWrapper");

            var label = new Label();
            label.Text = Translate(labelKey);
            label.Style = GetStyle("formPage_inputGroup_label");
            label.AutomationId = labelAutomationId;
            group.Children.Add(label);
            return group;
        }

        /// <summary>
        /// Every text entry shares the body's ClearCommand and is told apart only by its parameter.
        /// </summary>
        private Grid CreateEntryGroup(int row, string labelKey, string labelAutomationId, string textPath, string parameter, string entryAutomationId)
        {
            var group = CreateInputGroup(row, labelKey, labelAutomationId);

            // Entry styles are passed as resource key strings for the control to resolve, unlike
            // the group and label, which get resolved Style objects.
            var entry = new TelnotraEntry();
            entry.SetBinding(TelnotraEntry.TextProperty, new Binding(textPath));
            entry.SetBinding(TelnotraEntry.ClearCommandProperty, new Binding("ClearCommand"));
            entry.SetValue(TelnotraEntry.CommandParameterProperty, parameter);
            entry.SetValue(TelnotraEntry.FrameStyleProperty, "entryTextWrapper");
            entry.SetValue(TelnotraEntry.EntryStyleProperty, "entryText");
            entry.AutomationId = entryAutomationId;
            Grid.SetRow(entry, 1);
            group.Children.Add(entry);
            return group;
        }

        /// <summary>
        /// For example, row 9 ("Ends") places pickers bound to MinEndDate and MaxEndDate side by
        /// side, and both can be cleared.
        /// </summary>
        private Grid CreateDateRangeGroup(int row, string labelKey, string labelAutomationId,
            string minPath, string minAutomationId, string maxPath, string maxAutomationId, bool isClearable)
        {
            var group = CreateInputGroup(row, labelKey, labelAutomationId);

            // Two equal star columns split the width evenly between the min and max pickers.
            var range = new Grid { ColumnSpacing = 16d };
            range.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            range.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            range.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The min picker keeps the default column 0, and the max picker is moved to column 1.
            var min = CreateDatePicker(minPath, "Min", minAutomationId, isClearable);
            range.Children.Add(min);

            var max = CreateDatePicker(maxPath, "Max", maxAutomationId, isClearable);
            Grid.SetColumn(max, 1);
            range.Children.Add(max);

            var wrapper = new ContentView();
            // Spans both columns of the group, under the label in row 0.
            Grid.SetRow(wrapper, 1);
            Grid.SetColumnSpan(wrapper, 2);
            wrapper.Content = range;
            group.Children.Add(wrapper);
            return group;
        }

        /// <summary>
        /// The Text binding carries the chosen date to and from the path on the body's view model.
        /// </summary>
        private TelnotraDatePicker CreateDatePicker(string textPath, string placeHolderKey, string automationId, bool isClearable)
        {
            var picker = new TelnotraDatePicker();
            picker.SetBinding(TelnotraDatePicker.TextProperty, new Binding(textPath));
            picker.PlaceHolder = Translate(placeHolderKey);
            picker.Style = GetStyle("FilterPageReadOnlyaEntry");
            picker.AutomationId = automationId;
            // Only the end-date range passes true here. The start-date pickers keep the control's
            // default.
            if (isClearable)
            {
                picker.SetValue(TelnotraDatePicker.IsClearedEnableProperty, true);
            }
            return picker;
        }

        /// <summary>
        /// Returns null if the extension's value is not a string.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateExtension { Text = key };
            // The extension gets no service provider, so only its Text key drives the lookup.
            return ((IMarkupExtension)extension).ProvideValue(null) as string;
        }

        private static Xamarin.Forms.Style GetStyle(string key)
        {
            // Returns null when there is no running application, the key is missing or the
            // resource is not a Style. Callers then set Style to null.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value))
            {
                // The "as" cast turns a resource of another type into null instead of throwing.
                return value as Style;
            }
            return null;
        }
    }
}
