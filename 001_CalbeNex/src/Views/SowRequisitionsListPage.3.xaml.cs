using System;
using Xamarin.Forms;
using Plugin.LatestVersion;
using CalbeNex.Database;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using CalbeNex.Common.Utilities;
using Plugin.DeviceInfo;
using Xamarin.Forms.Internals;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities.Extensions;
using CalbeNex.CoreServices.API;
using CalbeNex.CoreServices.Services;
using CalbeNex.Common.Interfaces;
using Sharpnado.Shades;

namespace CalbeNex.Views
{
    public partial class SowRequisitionsListPage : ContentPage
    {
        /// <summary>
        /// Builds the card view per item in code instead of XAML: a pending-signature button above
        /// a shadowed frame holding the data rows and a detail arrow.
        /// </summary>
        private View LoadSowRequisitionItemTemplate()
        {
            var pendingSignatureButton = new ImageButton
            {
                Style = FindStyle("panelContainerButtonInfo")
            };
            // Commands bind through SowRequisitionList's BindingContext, so they reach the page
            // view model rather than the item the card is bound to.
            pendingSignatureButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.PendingSignatureIconClickedCommand", source: SowRequisitionList));

            var pendingSignatureContainer = new ContentView
            {
                Margin = new Thickness(0, 0, 0, -10),
                Content = pendingSignatureButton
            };
            pendingSignatureContainer.SetBinding(VisualElement.IsVisibleProperty, "ShowPendingSignatureIcon");

            var detailsGrid = new Grid
            {
                Style = FindStyle("panelContainer_layout")
            };
            // Seven auto rows are added but only rows 0 to 4 receive labels; the extra rows stay
            // empty at auto height.
            for (int row = 0; row < 7; row++)
            {
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageRequisitionIDLabel", 0, "Requisition_ID", "ReqID"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageRequisitionNameLabel", 1, "Requisition_Name", "ReqName"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageEstimatedStartsLabel", 2, "Starts", "ReqStartDate"));
            // Ends reuses the Starts automation ID, so both rows expose the same IDs to UI tests.
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageEstimatedStartsLabel", 3, "Ends", "ReqEndDate"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageStatusLabel", 4, "Requisition_Status", "ReqStatus"));

            var detailButton = new ImageButton
            {
                InputTransparent = false,
                AutomationId = "SowRequisitionsListPagePageRightArrowImageButton",
                Style = FindStyle("panelContainer_button")
            };
            Grid.SetColumn(detailButton, 1);
            detailButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.DetailPageCommand", source: SowRequisitionList));
            // "." passes the whole item bound to the card as the command parameter.
            detailButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            var containerGrid = new Grid
            {
                Style = FindStyle("panelContainer_grid")
            };
            containerGrid.Children.Add(detailsGrid);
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

            var layout = new StackLayout();
            layout.Children.Add(pendingSignatureContainer);
            layout.Children.Add(shadows);
            return layout;
        }

        private Label CreateDataLabel(string automationId, int row, string titleKey, string valuePath)
        {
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
            // OneTime binding reads the value when the card is bound; later property changes on
            // the item do not update the text.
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
            var extension = new TranslateExtension { Text = key, IsTitle = true };
            // ProvideValue is called with a null service provider, so the translation cannot
            // depend on a XAML context.
            return (string)((Xamarin.Forms.Xaml.IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Looks in page resources first and falls back to application resources; a key found in
        /// neither throws from the dictionary indexer.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
