/*
 * Builds the open-requisition filter page entirely in code. InitializeComponent places a
 * BaseFilterContentView and a full-page activity indicator in an AbsoluteLayout. The static
 * helpers create the drop-downs, captioned input groups, text entries and Min/Max date ranges that
 * fill it. Paths outside the body resolve against the page's BindingContext, while paths inside
 * resolve against its FilterOpenReqVM, so both must be present for the controls to bind. Captions
 * and styles are looked up once, at build time.
 */
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class FilterViewOpenRequisitionPage : ContentPage
    {
        /// <summary>
        /// Assigned the page itself near the end of InitializeComponent.
        /// </summary>
        private FilterViewOpenRequisitionPage FilterViewOpenRequisition;
        /// <summary>
        /// Holds the overlay indicator whose visibility follows FilterOpenReqVM.IsBusy one way.
        /// </summary>
        private TelnotraActivityIndicator ActivityIndicator;

        /// <summary>
        /// No BindingContext is set here, so every binding built below stays unresolved until a
        /// context is assigned to the page.
        /// </summary>
        public FilterViewOpenRequisitionPage()
        {
            // Builds the layout in code; named elements stay null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code. The sort drop-downs sit outside the body, so their paths carry
        /// the "FilterOpenReqVM." prefix. Body paths are relative because the body's BindingContext
        /// is bound to FilterOpenReqVM. The activity indicator is added after the filter view so it
        /// draws on top, covering the whole page while IsBusy is true.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.Add("NegateBooleanConverter", new NegateBooleanConverter());
            Resources = resources;

            Title = "Filter View Open Requisition";
            StyleId = "filterviewopenrequisition";
            BackgroundColor = (Color)Application.Current.Resources["blue_background"];
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var rootLayout = new AbsoluteLayout();

            var filterView = new BaseFilterContentView();
            AbsoluteLayout.SetLayoutBounds(filterView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(filterView, AbsoluteLayoutFlags.All);

            var header = new NavBarModelPanelHeader();
            header.DetailPageHeader = Translate("Search_Filters");
            header.SetBinding(NavBarModelPanelHeader.GoBackCommandProperty, "GoBackCommand");
            filterView.Header = header;

            filterView.SortBy = CreateDropDown(
                "FilterOpenReqVM.SortColumnText", "Sort_By", "FilterOpenReqVM.SortByCommand",
                "FilterOpenReqVM.ClearCommand", "sortby", "FilterViewOpenReqSortByEntry");

            filterView.SortOrder = CreateDropDown(
                "FilterOpenReqVM.SortOrderByText", "Sort_Order", "FilterOpenReqVM.SortOrderCommand",
                "FilterOpenReqVM.ClearCommand", "sortorder", "FilterViewOpenReqSortOrderEntry");

            var body = new Grid();
            body.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter()
                .ConvertFromInvariantString("Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto");
            body.RowSpacing = 0d;
            body.SetBinding(BindingContextProperty, "FilterOpenReqVM");

            var agreementEntry = CreateDropDown(
                "SelectedAgreement.VendorName", "Vendor_Agreement", "GetAgreementListCommand",
                "ClearCommand", "agreement", "FilterViewOpenRequisitionEntry");
            Grid.SetRow(agreementEntry, 0);
            body.Children.Add(agreementEntry);

            var requisitionTypeEntry = CreateDropDown(
                "SelectedRequisitionTypeName", "Requisition_Type", "RequisitionTypeCommand",
                "ClearCommand", "requisitiontype", "FilterViewOpenRequisitionTypeEntry");
            Grid.SetRow(requisitionTypeEntry, 1);
            body.Children.Add(requisitionTypeEntry);

            var requisitionIdGroup = CreateInputGroup(2, "Requisition_ID", "FilterViewOpenRequisitionIdLabel");
            var requisitionIdEntry = CreateEntry("SelectedReqID", "requisitionid", "FilterViewOpenRequisitionIdEntry");
            requisitionIdEntry.SetValue(TelnotraEntry.MaxLengthProperty, 10);
            requisitionIdEntry.SetValue(TelnotraEntry.KeyboardTypeProperty, Keyboard.Numeric);
            requisitionIdGroup.Children.Add(requisitionIdEntry);
            body.Children.Add(requisitionIdGroup);

            var requisitionNameGroup = CreateInputGroup(3, "Requisition_Name", "FilterViewOpenRequisitionNameLabel");
            requisitionNameGroup.SetBinding(IsVisibleProperty, "IsReqNameVisible");
            requisitionNameGroup.Children.Add(CreateEntry("SelectedReqName", "requisitionname", "FilterViewOpenRequisitionNameEntry"));
            body.Children.Add(requisitionNameGroup);

            var startsGroup = CreateInputGroup(4, "Starts", "FilterViewOpenRequisitionStartDateLabel");
            startsGroup.Children.Add(CreateDateRange(
                "SelectedMinDate", "SelectedMaxDate",
                "FilterViewOpenRequisitionMinStartDateEntry", "FilterViewOpenRequisitionMaxEndDateEntry"));
            body.Children.Add(startsGroup);

            var endsGroup = CreateInputGroup(5, "Ends", "FilterViewOpenRequisitionStartDateLabel");
            endsGroup.Children.Add(CreateDateRange(
                "SelectedEndMinDate", "SelectedEndMaxDate",
                "FilterViewOpenRequisitionMinStartDateEntry", "FilterViewOpenRequisitionMaxEndDateEntry"));
            body.Children.Add(endsGroup);

            var targetRateGroup = CreateInputGroup(6, "Target_Rate", "FilterViewOpenRequisitionTargetRateLabel");
            targetRateGroup.Children.Add(CreateEntry("Targetrate", "targetrate", "FilterViewOpenRequisitionTargetRateEntry"));
            body.Children.Add(targetRateGroup);

            var submitsGroup = CreateInputGroup(7, "Submits", "FilterViewOpenRequisitionSubmitsLabel");
            submitsGroup.Children.Add(CreateEntry("SubmitCount", "submits", "FilterViewOpenRequisitionSubmitsEntry"));
            body.Children.Add(submitsGroup);

            var matchingCandidatesGroup = CreateInputGroup(8, "Matching_Candidates", "FilterViewOpenRequisitionSubmitsLabel");
            matchingCandidatesGroup.Children.Add(CreateEntry("MatchingCandidateCount", "matchingcandidate", "FilterViewOpenRequisitionSubmitsEntry"));
            body.Children.Add(matchingCandidatesGroup);

            var statusEntry = CreateDropDown(
                "SelectedStatusText", "Candidate_Submission_Status", "GetCandidateStatusListCommand",
                "ClearCommand", "statustext", "FilterViewOpenRequisitionTextEntry");
            Grid.SetRow(statusEntry, 9);
            body.Children.Add(statusEntry);

            filterView.Body = body;
            rootLayout.Children.Add(filterView);

            var activityIndicator = new TelnotraActivityIndicator();
            activityIndicator.SetBinding(IsVisibleProperty, new Binding("FilterOpenReqVM.IsBusy", BindingMode.OneWay));
            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(activityIndicator);

            FilterViewOpenRequisition = this;
            ActivityIndicator = activityIndicator;

            Content = rootLayout;
        }

        /// <summary>
        /// The text is looked up once, when the control is built. It is a plain string, not a
        /// binding, so it will not follow a later language change.
        /// </summary>
        private static string Translate(string key)
        {
            // A null service provider is passed, and the cast assumes the extension returns a
            // string for any key.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// The key must exist in the application resources; otherwise the indexer throws while the
        /// page is being built.
        /// </summary>
        private static Style GetStyle(string key)
        {
            // The cast also throws if the resource under the key is not a Style.
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Caption is a fixed translated string, while the text and both commands are bindings. For
        /// example, the agreement drop-down shows SelectedAgreement.VendorName and sends
        /// "agreement" to GetAgreementListCommand or ClearCommand.
        /// </summary>
        private static TelnotraDropDownEntry CreateDropDown(string textPath, string captionKey, string tappedCommandPath,
            string clearCommandPath, string commandParameter, string automationId)
        {
            var dropDown = new TelnotraDropDownEntry();
            dropDown.SetBinding(TelnotraDropDownEntry.TextProperty, textPath);
            dropDown.Caption = Translate(captionKey);
            dropDown.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, tappedCommandPath);
            dropDown.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, clearCommandPath);
            // The fixed string goes with both the tapped and the clear command, so one shared
            // command can tell the fields apart.
            dropDown.SetValue(TelnotraDropDownEntry.CommandParameterProperty, commandParameter);
            // Set as a plain value, not bound.
            dropDown.AutomationId = automationId;
            return dropDown;
        }

        /// <summary>
        /// The caption label takes row 0 by default. Content added later places itself in row 1.
        /// </summary>
        private static Grid CreateInputGroup(int row, string captionKey, string labelAutomationId)
        {
            var group = new Grid();
            // The row is the group's row in the body grid; for example, 2 puts the Requisition ID
            // group in the third row.
            Grid.SetRow(group, row);
            // Both style keys must exist in the application resources, or building the page
            // throws.
            group.Style = GetStyle("formPage_inputGroup_gridWrapper");

            var label = new Label();
            label.Text = Translate(captionKey);
            label.Style = GetStyle("formPage_inputGroup_label");
            label.AutomationId = labelAutomationId;
            group.Children.Add(label);

            // The group is returned with only its label; callers add the input control and then
            // add the group to the body.
            return group;
        }

        /// <summary>
        /// The text binds to the given path, and the clear command is always ClearCommand. The
        /// parameter names the field, for example "targetrate" for Targetrate.
        /// </summary>
        private static TelnotraEntry CreateEntry(string textPath, string commandParameter, string automationId)
        {
            var entry = new TelnotraEntry();
            entry.SetBinding(TelnotraEntry.TextProperty, textPath);
            entry.SetBinding(TelnotraEntry.ClearCommandProperty, "ClearCommand");
            // "ClearCommand" is resolved against the context this entry inherits, which is
            // FilterOpenReqVM inside the body.
            entry.SetValue(TelnotraEntry.CommandParameterProperty, commandParameter);
            // The frame and entry styles are passed as resource key strings, unlike the Style
            // objects fetched through GetStyle.
            entry.SetValue(TelnotraEntry.FrameStyleProperty, "entryTextWrapper");
            entry.SetValue(TelnotraEntry.EntryStyleProperty, "entryText");
            entry.AutomationId = automationId;
            // Row 1 places the entry below its group's caption label.
            Grid.SetRow(entry, 1);
            return entry;
        }

        private static ContentView CreateDateRange(string minDatePath, string maxDatePath,
            string minAutomationId, string maxAutomationId)
        {
            var container = new ContentView();
            // Row 1 of the input group, under the caption label, spanning both columns.
            Grid.SetRow(container, 1);
            Grid.SetColumnSpan(container, 2);

            var grid = new Grid();
            grid.ColumnSpacing = 16d;
            // "*,*" splits the width evenly, so the Min and Max pickers are the same size.
            grid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter()
                .ConvertFromInvariantString("*,*");
            grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter()
                .ConvertFromInvariantString("Auto");

            // The Min picker has no column set, so it sits in column 0.
            grid.Children.Add(CreateDatePicker(minDatePath, "Min", minAutomationId));

            var maxPicker = CreateDatePicker(maxDatePath, "Max", maxAutomationId);
            Grid.SetColumn(maxPicker, 1);
            grid.Children.Add(maxPicker);

            container.Content = grid;
            return container;
        }

        /// <summary>
        /// The placeholder is the translated "Min" or "Max" key, and only the text is bound to the
        /// view model.
        /// </summary>
        private static TelnotraDatePicker CreateDatePicker(string textPath, string placeHolderKey, string automationId)
        {
            var picker = new TelnotraDatePicker();
            picker.SetBinding(TelnotraDatePicker.TextProperty, textPath);
            picker.PlaceHolder = Translate(placeHolderKey);
            picker.Style = GetStyle("FilterPageReadOnlyaEntry");
            picker.AutomationId = automationId;
            return picker;
        }
    }
}
