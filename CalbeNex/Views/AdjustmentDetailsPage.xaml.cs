/*
 * Builds, in code, the item template for a collection view of adjustment details. Each item is a
 * framed grid of ten auto-height rows, and each row is a label that joins a caption span with a
 * value span bound to the item. The two header rows take their captions and the right header's
 * visibility from the item. The other eight rows use translated captions, and their visibility
 * comes from the binding context of the element named AdjustmentDetailsList. Styles and the
 * converter are found by walking up the parent chain, then falling back to application resources.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.ObjectModel;

using CalbeNex.ViewModels;
using CalbeNex.CoreServices;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Xamarin.Essentials;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Extensions;

namespace CalbeNex.Views
{
    public partial class AdjustmentDetailsPage : ContentView
    {
        public AdjustmentDetailsPage()
        {
            InitializeComponent();
            // The Func-based DataTemplate calls LoadAdjustmentDetailsTemplate each time an item
            // view is created, so every item gets its own grid; this must follow
            // InitializeComponent, which creates the collection view.
            AdjustmentDetailsCollectionView.ItemTemplate = new DataTemplate(LoadAdjustmentDetailsTemplate);
        }

        /// <summary>
        /// The XAML element whose BindingContext supplies the per-row visibility flags, as opposed
        /// to the item itself.
        /// </summary>
        private const string AdjustmentDetailsListName = "AdjustmentDetailsList";
        /// <summary>
        /// Matches row indexes 0 through 9 used below; a new row needs this raised.
        /// </summary>
        private const int DetailRowCount = 10;

        // Builds one item of the adjustment details list.
        private View LoadAdjustmentDetailsTemplate()
        {
            var grid = new Grid
            {
                Style = (Xamarin.Forms.Style)FindResource("panelContainer_layout"),
                RowSpacing = 0d
            };
            // Auto heights with RowSpacing 0 let a row whose label is hidden take no visible
            // space.
            for (int row = 0; row < DetailRowCount; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var leftHeaderCaption = new Span();
            leftHeaderCaption.SetBinding(Span.TextProperty, "LeftHeaderDescCaption");
            grid.Children.Add(CreateDetailLabel(0, "AdjustmentDetailsLeftHeaderDescLabel", leftHeaderCaption, "LeftHeaderDesc"));

            var rightHeaderCaption = new Span();
            rightHeaderCaption.SetBinding(Span.TextProperty, "RightHeaderDescCaption");
            var rightHeaderLabel = CreateDetailLabel(1, "AdjustmentDetailsRightHeaderDescLabel", rightHeaderCaption, "RightHeaderDesc");
            // Unlike rows 2 to 9, this visibility is read from the item, so it can differ per
            // item.
            rightHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, "IsRightDescVisible");
            grid.Children.Add(rightHeaderLabel);

            grid.Children.Add(CreateListDetailLabel(2, "UnitsVisibility", "AdjustmentDetailsDisplayUnitsLabel", "Units", "DisplayUnits"));
            grid.Children.Add(CreateListDetailLabel(3, "SupplierAmountVisibility", "AdjustmentDetailsSupplierAmountLabel", "Total_Resource_Amount", "SupplierAmount"));
            grid.Children.Add(CreateListDetailLabel(4, "CustomerAmountVisibility", "AdjustmentDetailsCustomerAmountLabel", "Customer_Amount", "CustomerAmount"));
            grid.Children.Add(CreateListDetailLabel(5, "RateVisibility", "AdjustmentDetailsPayRateLabel", "Rate", "PayRate"));
            grid.Children.Add(CreateListDetailLabel(6, "TaxAmountVisibility", "AdjustmentDetailsTaxAmountLabel", "Tax", "TaxAmount"));
            grid.Children.Add(CreateListDetailLabel(7, "PolTitleVisibility", "AdjustmentDetailsPOLTitleLabel", "Line_Item_Title", "POLTitle"));
            grid.Children.Add(CreateListDetailLabel(8, "TrackCodeDescVisibility", "AdjustmentDetailsTrackCodeDescLabel", "Track_Code", "TrackCodeDesc"));
            grid.Children.Add(CreateListDetailLabel(9, "DescriptionVisibility", "AdjustmentDetailsDescriptionLabel", "Description", "Description"));

            var frame = new Frame
            {
                Style = (Xamarin.Forms.Style)FindResource("panelContainer_frameBlue"),
                Content = grid
            };

            return new ContentView
            {
                Style = (Xamarin.Forms.Style)FindResource("collectionLayout"),
                Content = frame
            };
        }

        // A row whose visibility follows a setting of the list's binding context.
        private Label CreateListDetailLabel(int row, string visibilityPath, string automationId, string captionKey, string valuePath)
        {
            var caption = new Span { Text = Translate(captionKey) };
            var label = CreateDetailLabel(row, automationId, caption, valuePath);
            // With an explicit source, "BindingContext.UnitsVisibility" reads the list element's
            // context, not the item; for example, it gives one flag shared by all items. The
            // source is looked up when the template runs.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext." + visibilityPath, source: this.FindByName<Element>(AdjustmentDetailsListName)));
            return label;
        }

        private Label CreateDetailLabel(int row, string automationId, Span caption, string valuePath)
        {
            var label = new Label
            {
                Style = (Xamarin.Forms.Style)FindResource("panelDataTextLabel"),
                AutomationId = automationId
            };
            Grid.SetRow(label, row);

            // Both translated and item-bound captions get the same span style here.
            caption.Style = (Xamarin.Forms.Style)FindResource("ApproveSpan");

            var value = new Span();
            // The value path resolves against the item, and each value passes through the
            // TrimStringConverter resource.
            value.SetBinding(Span.TextProperty, new Binding(valuePath, converter: (IValueConverter)FindResource("TrimStringConverter")));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(caption);
            formattedText.Spans.Add(value);
            // Caption first, then value, so both render as one line of text in one label.
            label.FormattedText = formattedText;

            return label;
        }

        private static string Translate(string key)
        {
            var translate = new TranslateExtension { Text = key, IsTitle = true };
            // The caption is resolved once when the template is built, with no service provider
            // passed, so it is fixed for the life of that item view.
            return (string)translate.ProvideValue(null);
        }

        private object FindResource(string key)
        {
            Element element = this;
            // The nearest VisualElement holding the key wins; a key defined on both this view and
            // the application resolves to this view's entry.
            while (element != null)
            {
                if (element is VisualElement visualElement
                    && visualElement.Resources != null
                    && visualElement.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                element = element.Parent;
            }

            // Reached only when no ancestor's Resources has the key.
            return Application.Current.Resources[key];
        }
    }
}
