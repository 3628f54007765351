using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;

using I18NPortable;
using CalbeNex.Services;
using CalbeNex.Views.Requisition;
using Sharpnado.Shades;
using Xamarin.CommunityToolkit.UI.Views;
using CalbeNex.CoreServices;
using CalbeNex.CoreServices.Contracts;
using Xamarin.CommunityToolkit.Extensions;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SowRequisitionsListPage : ContentPage
    {
        public SowRequisitionsListPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateRequisitionItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var pendingSignatureButton = new ImageButton
                {
                    Style = FindStyle("panelContainerButtonInfo")
                };
                // Item templates get the item as BindingContext, so page-level commands are
                // reached through the list's own BindingContext via a source binding.
                pendingSignatureButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.PendingSignatureIconClickedCommand", source: SowRequisitionList));

                // The negative bottom margin pulls the signature button closer to the card below
                // it.
                var pendingSignatureView = new ContentView
                {
                    Margin = new Thickness(0, 0, 0, -10),
                    Content = pendingSignatureButton
                };
                pendingSignatureView.SetBinding(VisualElement.IsVisibleProperty, "ShowPendingSignatureIcon");

                var layoutGrid = new Grid
                {
                    Style = FindStyle("panelContainer_layout")
                };
                // Seven auto-height rows, one per data label; the row indexes passed to
                // CreateDataLabel run 0 to 6 and must stay below this count.
                for (int i = 0; i < 7; i++)
                {
                    layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                layoutGrid.Children.Add(CreateDataLabel(0, "SowRequisitionsListPageRequisitionIDLabel", "Requisition_ID", "ReqID"));
                layoutGrid.Children.Add(CreateDataLabel(1, "SowRequisitionsListPageRequisitionNameLabel", "Requisition_Name", "ReqName"));
                layoutGrid.Children.Add(CreateDataLabel(2, "SowRequisitionsListPageReqTypeLabel", "Requisition_Type", "ReqTypeName"));
                layoutGrid.Children.Add(CreateDataLabel(3, "SowRequisitionsListPageServiceClassificationLabel", "Service_Classification", "ServiceClassification"));
                // Binds through a nested path, so the item's EstimatedCost must expose FieldValue
                // or the span stays empty.
                layoutGrid.Children.Add(CreateDataLabel(4, "SowRequisitionsListPageEstimatedStartsLabel", "Estimated_Cost", "EstimatedCost.FieldValue"));
                // Reuses the estimated-cost automation id, so the ids of these two labels and
                // their spans are not unique within a row.
                layoutGrid.Children.Add(CreateDataLabel(5, "SowRequisitionsListPageEstimatedStartsLabel", "Starts", "ReqStartDate"));
                layoutGrid.Children.Add(CreateDataLabel(6, "SowRequisitionsListPageStatusLabel", "Requisition_Status", "ReqStatus"));

                var detailButton = new ImageButton
                {
                    InputTransparent = false,
                    AutomationId = "SowRequisitionsListPagePageRightArrowImageButton",
                    Style = FindStyle("panelContainer_button")
                };
                // The arrow sits in column 1 of the container grid while the data grid takes the
                // default column 0.
                Grid.SetColumn(detailButton, 1);
                detailButton.SetBinding(VisualElement.IsVisibleProperty, "IsDetailVisiible");
                detailButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.DetailPageCommand", source: SowRequisitionList));
                // Passes the row's item itself as the command parameter so the command knows which
                // requisition was tapped.
                detailButton.SetBinding(ImageButton.CommandParameterProperty, ".");

                var containerGrid = new Grid
                {
                    Style = FindStyle("panelContainer_grid")
                };
                containerGrid.Children.Add(layoutGrid);
                containerGrid.Children.Add(detailButton);

                var frame = new Frame
                {
                    Style = FindStyle("panelContainer_frameWhite"),
                    Content = containerGrid
                };

                var shadows = new Shadows
                {
                    Style = FindStyle("collectionShadowRow"),
                    Content = frame
                };

                var root = new StackLayout();
                root.Children.Add(pendingSignatureView);
                root.Children.Add(shadows);
                return root;
            });
        }

        private Label CreateDataLabel(int row, string automationId, string titleKey, string valuePath)
        {
            // Each label shows a translated title followed by the bound value in one formatted
            // string.
            var titleSpan = new Span
            {
                AutomationId = automationId + "Span",
                Text = Translate(titleKey),
                Style = FindStyle("ApproveSpan")
            };

            var valueSpan = new Span
            {
                AutomationId = automationId + "SpanValue"
            };
            // OneTime binding reads the value once when the cell is bound; later property changes
            // on the item will not refresh the text.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, BindingMode.OneTime));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(titleSpan);
            formattedText.Spans.Add(valueSpan);

            var label = new Label
            {
                AutomationId = automationId,
                Style = FindStyle("panelDataTextLabel"),
                FormattedText = formattedText
            };
            Grid.SetRow(label, row);
            return label;
        }

        private static string Translate(string key)
        {
            var extension = new CalbeNex.Utilities.Extensions.TranslateExtension
            {
                Text = key,
                IsTitle = true
            };
            // A null service provider is passed, so the extension must not depend on it when
            // IsTitle is set.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Page resources take precedence; otherwise the application resources are used, and a
        /// missing key there throws.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The cast throws if the resource under this key is not a Style.
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
