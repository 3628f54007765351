/*
 * Builds the rebate search-filter page entirely in code: a full-screen filter view holding a
 * header, two sort drop-downs and a six-row body, with a busy indicator laid over it. The body's
 * binding context is set to the FilterRebateVM property of the page's context. Row controls
 * therefore bind to short paths, while the header and sort entries, which sit outside the body,
 * bind from the page context using the "FilterRebateVM." prefix. Static helpers build each row,
 * and Translate and GetStyle resolve text and styles, so every named style must exist in the
 * application resources when the page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Common;
using CalbeNex.Services;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;
using CalbeNex.Views;
using Xamarin.Essentials;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class FilterRebatePage : ContentPage
    {
        // Set by InitializeComponent below; the page has no XAML.
        private TelnotraActivityIndicator ActivityIndicator;

        public FilterRebatePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The body has six Auto rows because the helpers place rows 0 to 5. The indicator is added
        /// after the filter view so it draws on top of it. Bounds (0,0,1,1) with All flags are
        /// proportional, so both children fill the whole layout.
        /// </summary>
        private void InitializeComponent()
        {
            var indicator = new TelnotraActivityIndicator { StyleId = "ActivityIndicator" };
            ActivityIndicator = indicator;

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            StyleId = "filterrebate";

            var filterView = new BaseFilterContentView();
            AbsoluteLayout.SetLayoutBounds(filterView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(filterView, AbsoluteLayoutFlags.All);

            var header = new NavBarModelPanelHeader { DetailPageHeader = Translate("Search_Filters") };
            header.SetBinding(NavBarModelPanelHeader.GoBackCommandProperty, "GoBackCommand");
            filterView.Header = header;

            filterView.SortBy = CreateSortEntry("FilterRebateVM.SortColumnText", "Sort_By", "FilterRebateVM.SortByCommand", "sortby");
            filterView.SortOrder = CreateSortEntry("FilterRebateVM.SortOrderByText", "Sort_Order", "FilterRebateVM.SortOrderCommand", "sortorder");

            var body = new Grid { RowSpacing = 0 };
            for (int i = 0; i < 6; i++)
            {
                body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            body.SetBinding(BindableObject.BindingContextProperty, "FilterRebateVM");

            body.Children.Add(CreateSelectionEntry(0, "FilterRebateIDEntry", "RebateID", "ID", "rebateid", 26));
            body.Children.Add(CreateSelectionEntry(1, "FilterRebatePlanEntry", "RebatePlan", "Plan", "rebateplan", 27));
            body.Children.Add(CreateDateRangeGroup(2, "Start_Date", "MinStartDate", "FilterRebateMinStartDateEntry", "MaxStartDate", "FilterRebateMaxStartDateEntry"));
            body.Children.Add(CreateDateRangeGroup(3, "End_Date", "MinEndDate", "FilterRebateMinEndDateEntry", "MaxEndDate", "FilterRebateMaxEndDateEntry"));
            body.Children.Add(CreateNumberRangeGroup(4, "Total_Agreements", "TotalAgreements", "totalagreements"));
            body.Children.Add(CreateNumberRangeGroup(5, "Total_Amount", "TotalAmount", "totalamount"));
            filterView.Body = body;

            var root = new AbsoluteLayout();
            root.Children.Add(filterView);

            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("FilterRebateVM.IsBusy", BindingMode.TwoWay));
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);
            root.Children.Add(indicator);

            Content = root;
        }

        /// <summary>
        /// These entries sit outside the body, so each path carries the full view-model prefix.
        /// Both sort entries share one ClearCommand, and the string parameter ("sortby" or
        /// "sortorder") tells that command which entry was cleared.
        /// </summary>
        private static TelnotraDropDownEntry CreateSortEntry(string textPath, string captionKey, string commandPath, string parameter)
        {
            var entry = new TelnotraDropDownEntry();
            entry.SetBinding(TelnotraDropDownEntry.TextProperty, textPath);
            entry.Caption = Translate(captionKey);
            entry.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, commandPath);
            entry.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, "FilterRebateVM.ClearCommand");
            entry.SetValue(TelnotraDropDownEntry.CommandParameterProperty, parameter);
            return entry;
        }

        /// <summary>
        /// Two parameters go to separate commands. The string goes to ClearCommand, and the integer
        /// selection type is passed unchanged to the shared CommonSelectionCommand.
        /// </summary>
        private static TelnotraDropDownEntry CreateSelectionEntry(int row, string automationId, string textPath, string captionKey, string parameter, int selectionType)
        {
            var entry = new TelnotraDropDownEntry { AutomationId = automationId };
            Grid.SetRow(entry, row);
            entry.SetBinding(TelnotraDropDownEntry.TextProperty, textPath);
            entry.Caption = Translate(captionKey);
            entry.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, "CommonSelectionCommand");
            entry.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, "ClearCommand");
            entry.SetValue(TelnotraDropDownEntry.CommandParameterProperty, parameter);
            entry.SetValue(TelnotraDropDownEntry.TappedCommandParameterProperty, selectionType);
            return entry;
        }

        /// <summary>
        /// Places the translated title label in the group's first row and the content in row 1,
        /// wrapped in a ContentView that spans two columns. A null automation id leaves the label's
        /// id unset.
        /// </summary>
        private static Grid CreateGroup(int row, string titleKey, string labelAutomationId, View content)
        {
            var group = new Grid { Style = GetStyle("formPage_inputGroup_gridWrapper") };
            Grid.SetRow(group, row);

            var label = new Label();
            if (labelAutomationId != null)
            {
                label.AutomationId = labelAutomationId;
            }
            label.Style = GetStyle("formPage_inputGroup_label");
            label.Text = Translate(titleKey);
            group.Children.Add(label);

            var wrapper = new ContentView { Content = content };
            Grid.SetRow(wrapper, 1);
            Grid.SetColumnSpan(wrapper, 2);
            group.Children.Add(wrapper);
            return group;
        }

        /// <summary>
        /// Two star columns split the width evenly between the Min and Max controls, with 16 units
        /// between them.
        /// </summary>
        private static Grid CreateTwoColumnGrid()
        {
            return new Grid
            {
                ColumnSpacing = 16,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };
        }

        /// <summary>
        /// Passes null as the label id, so date-group titles get no AutomationId, unlike number
        /// groups.
        /// </summary>
        private static Grid CreateDateRangeGroup(int row, string titleKey, string minPath, string minAutomationId, string maxPath, string maxAutomationId)
        {
            var pickers = CreateTwoColumnGrid();
            pickers.Children.Add(CreateDatePicker(minPath, "Min", minAutomationId, 0));
            pickers.Children.Add(CreateDatePicker(maxPath, "Max", maxAutomationId, 1));
            return CreateGroup(row, titleKey, null, pickers);
        }

        private static TelnotraDatePicker CreateDatePicker(string textPath, string placeholderKey, string automationId, int column)
        {
            var picker = new TelnotraDatePicker();
            // Column 0 is the default, so the column is only set for the Max picker.
            if (column != 0)
            {
                Grid.SetColumn(picker, column);
            }
            picker.SetBinding(TelnotraDatePicker.TextProperty, textPath);
            picker.PlaceHolder = Translate(placeholderKey);
            picker.AutomationId = automationId;
            picker.Style = GetStyle("FilterPageReadOnlyaEntry");
            return picker;
        }

        /// <summary>
        /// Both entries share one field name and differ only in the Min or Max prefix the helper
        /// adds.
        /// </summary>
        private static Grid CreateNumberRangeGroup(int row, string titleKey, string fieldName, string parameterName)
        {
            var entries = CreateTwoColumnGrid();
            entries.Children.Add(CreateNumberEntry("Min", fieldName, parameterName, 0));
            entries.Children.Add(CreateNumberEntry("Max", fieldName, parameterName, 1));
            return CreateGroup(row, titleKey, "FilterRebate" + fieldName + "Label", entries);
        }

        /// <summary>
        /// Every identifier is built by concatenation. For example, "Min" with "TotalAgreements"
        /// and "totalagreements" binds MinTotalAgreements, gets the id
        /// FilterRebateMinTotalAgreementsEntry, and sends "mintotalagreements" to ClearCommand.
        /// </summary>
        private static Frame CreateNumberEntry(string bound, string fieldName, string parameterName, int column)
        {
            var frame = new Frame();
            if (column != 0)
            {
                Grid.SetColumn(frame, column);
            }
            frame.Style = GetStyle("entryTextWrapper_isolated");

            // The fixed 48-unit second column holds the clear button, and the entry takes the
            // remaining width.
            var content = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 48 }
                },
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };

            var entry = new StandardEntry
            {
                Style = GetStyle("entryText"),
                Placeholder = Translate(bound)
            };
            entry.SetBinding(Entry.TextProperty, bound + fieldName);
            entry.AutomationId = "FilterRebate" + bound + fieldName + "Entry";
            content.Children.Add(entry);

            var clearButton = new ImageButton { AutomationId = "FilterRebate" + bound + fieldName + "Button" };
            Grid.SetColumn(clearButton, 1);
            clearButton.Style = GetStyle("entryTextClear");
            clearButton.SetBinding(ImageButton.CommandProperty, "ClearCommand");
            clearButton.CommandParameter = bound.ToLowerInvariant() + parameterName;
            content.Children.Add(clearButton);

            frame.Content = content;
            return frame;
        }

        private static string Translate(string key)
        {
            // Resolves the key through the translation markup extension with no service provider
            // and casts the result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static Style GetStyle(string key)
        {
            // Looks the key up in the application-wide resource dictionary and casts the result to
            // Style.
            return (Style)Application.Current.Resources[key];
        }
    }
}
