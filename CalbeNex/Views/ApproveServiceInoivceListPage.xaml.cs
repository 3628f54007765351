/*
 * Builds in code the visual tree for each row of the page's invoice approval list. The constructor
 * gives the list's item template a loader, and LoadDataTemplate runs once per row. Each row is a
 * shadowed white frame that holds a nine-row grid of title/value labels, a divider line and a
 * decision button. Values come from bindings on the row item, while the button's commands bind
 * through the binding context of a named element. Styles are found by key first in the resources
 * of the parent entries and then in the application resources, and a missing key throws.
 */
using System;
using Sharpnado.Shades;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class ApproveServiceInoivceListPage : ContentPage
    {
        public ApproveServiceInoivceListPage()
        {
            InitializeComponent();
            // The XAML's DataTemplate is empty; each item is built by ItemTemplateLoader.
            var itemTemplate = ApproveSOWEngagementList.ItemTemplate;
            ((IDataTemplate)itemTemplate).LoadTemplate = new ItemTemplateLoader { parentValues = new object[] { itemTemplate, ApproveSOWEngagementList, this } }.LoadDataTemplate;
        }

        private sealed partial class ItemTemplateLoader
        {
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var root = new ContentView();
                var shadows = new Shadows();
                var frame = new Frame();
                var panelGrid = new Grid();
                var dataGrid = new Grid();
                var divideLine = new Line();
                var btnAction = new TelnotraSelectDecisionButton();

                // Giving each row root its own name scope lets every row register "btnAction"
                // without clashing with the buttons in other rows.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);
                nameScope.RegisterName("btnAction", btnAction);
                // StyleId is set to the registered name only when nothing has set it already.
                if (btnAction.StyleId == null)
                {
                    btnAction.StyleId = "btnAction";
                }

                root.Style = (Style)FindResource("collectionLayout");
                shadows.Style = (Style)FindResource("collectionShadowRow");
                frame.Style = (Style)FindResource("panelContainer_frameWhite");
                panelGrid.Style = (Style)FindResource("panelContainer_grid_2");

                dataGrid.Style = (Style)FindResource("panelContainer_layout");
                // Nine Auto rows, indexed 0 to 8, one for each CreateDataLabel call below, so a
                // tenth label also needs a tenth row definition here.
                for (int row = 0; row < 9; row++)
                {
                    dataGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // Each call passes the row index, the suffix for the automation ids, the
                // translation key for the title and the binding path for the value.
                dataGrid.Children.Add(CreateDataLabel(0, "ServiceProvider", "Service_Provider", "ServiceProvider"));
                dataGrid.Children.Add(CreateDataLabel(1, "Date", "Date", "UpdatedDate"));
                dataGrid.Children.Add(CreateDataLabel(2, "EngagementName", "Engagement", "DisplayEngagementName"));
                dataGrid.Children.Add(CreateDataLabel(3, "BusinessUnit", "Business_Unit", "BusinessUnit"));
                dataGrid.Children.Add(CreateDataLabel(4, "ServiceInvoiceId", "MSP_INVOICE_ID", "ServiceInvoiceIdLabel"));
                dataGrid.Children.Add(CreateDataLabel(5, "POLineItemTitle", "PO_Line_Item_Title", "ServiceProviderInvoiceID"));
                dataGrid.Children.Add(CreateDataLabel(6, "InvoiceAmount", "Invoice_Total", "InvoiceAmount"));
                dataGrid.Children.Add(CreateDataLabel(7, "DefaultApprover", "default_Approver", "DefaultApprover"));
                dataGrid.Children.Add(CreateDataLabel(8, "InvoiceOwner", "Owner", "PrimaryManager"));
                panelGrid.Children.Add(dataGrid);

                // Inside panelGrid, the data grid stays in the default row 0, the divider goes in
                // row 1 and the button in row 2.
                Grid.SetRow(divideLine, 1);
                divideLine.Style = (Style)FindResource("modalHeaderDivideLine");
                panelGrid.Children.Add(divideLine);

                Grid.SetRow(btnAction, 2);
                btnAction.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
                btnAction.HorizontalOptions = LayoutOptions.FillAndExpand;
                btnAction.SetBinding(TelnotraSelectDecisionButton.ShowDetailSectionProperty, "IsDisplayDetail");
                btnAction.VerticalOptions = LayoutOptions.End;
                btnAction.SetValue(TelnotraSelectDecisionButton.DecisionButtonAutomationIdProperty, "ApproveServiceInvoiceDecisionButton");
                // The command source is the binding context of the element found by name, not the
                // row item, and the "." parameter below passes the row item itself to the command.
                btnAction.SetBinding(TelnotraSelectDecisionButton.SelectDecisionCommandProperty,
                    new Binding("BindingContext.SetDecisionCommand", source: FindReference("ApproveServiceInoivceList")));
                btnAction.SetBinding(TelnotraSelectDecisionButton.SelectDecisionCommandParameterProperty, ".");
                btnAction.SetValue(TelnotraSelectDecisionButton.DetailButtonAutomationIdProperty, "ApproveServiceInvoiceDetailButton");
                btnAction.SetBinding(TelnotraSelectDecisionButton.DetailCommandProperty,
                    new Binding("BindingContext.DetailPageNavigationCommand", source: FindReference("ApproveServiceInoivceList")));
                btnAction.SetBinding(TelnotraSelectDecisionButton.DetailCommandParameterProperty, ".");
                // TwoWay means a choice made on the button is written back to the item's
                // SelectedActionType.
                btnAction.SetBinding(TelnotraSelectDecisionButton.SelectedImageProperty, new Binding("SelectedActionType", BindingMode.TwoWay));
                panelGrid.Children.Add(btnAction);

                // The finished nesting is root, then shadows, then frame, then panelGrid.
                frame.Content = panelGrid;
                shadows.Content = frame;
                root.Content = shadows;
                return root;
            }

            private Label CreateDataLabel(int row, string automationName, string titleKey, string valuePath)
            {
                var label = new Label();
                Grid.SetRow(label, row);
                label.Style = (Style)FindResource("panelDataTextLabel");
                // For example, automationName "Date" gives "ApproveServiceInvoiceDateLabel",
                // "ApproveServiceInvoiceDateSpan" and "ApproveServiceInvoiceDateSpanValue".
                label.AutomationId = "ApproveServiceInvoice" + automationName + "Label";

                var formattedText = new FormattedString();

                var titleSpan = new Span();
                // The title is translated once, when the row is built, by calling
                // TranslateExtension directly with no service provider, and the text is assigned
                // rather than bound.
                titleSpan.Text = (string)((IMarkupExtension)new TranslateExtension { Text = titleKey, IsTitle = true }).ProvideValue(null);
                titleSpan.AutomationId = "ApproveServiceInvoice" + automationName + "Span";
                titleSpan.Style = (Style)FindResource("ApproveSpan");
                formattedText.Spans.Add(titleSpan);

                var valueSpan = new Span();
                // The path resolves against the binding context that the span inherits, which is
                // the row item.
                valueSpan.SetBinding(Span.TextProperty, valuePath);
                valueSpan.AutomationId = "ApproveServiceInvoice" + automationName + "SpanValue";
                formattedText.Spans.Add(valueSpan);

                label.FormattedText = formattedText;
                return label;
            }

            private object FindResource(string key)
            {
                // Entries that are not a VisualElement, or that have no resource dictionary, are
                // skipped.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // A key found neither in the parent entries nor in the application resources fails
                // the row build, just as an unresolved StaticResource would.
                throw new XamlParseException($"StaticResource not found for key {key}");
            }

            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // Returns the first non-null match from the name scopes of the parent
                        // entries, or null when no scope defines the name.
                        var value = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                }

                return null;
            }
        }
    }
}
