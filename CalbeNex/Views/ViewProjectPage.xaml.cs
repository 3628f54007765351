/*
 * Builds in code the item template for the page's project collection view: each item becomes a
 * card of titled fields in a frame with a soft shadow and an arrow button. The constructor wraps
 * LoadDataTemplate in a DataTemplate, which calls it to produce each item's view. CreateDataLabel
 * makes each title-plus-value label. GetTemplateResource resolves styles and converters from the
 * page's resources first, then the application's. Field bindings are relative to the item's
 * BindingContext, while the button's command is bound through the element named ViewProjList.
 */
using System.Collections.ObjectModel;

using Sharpnado.Shades;

using CalbeNex.Utilities.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewProjectPage : ContentPage
    {
        public ViewProjectPage()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML-declared resources and named elements
            // exist when LoadDataTemplate later looks them up.
            ProjectCollectionView.ItemTemplate = new DataTemplate(LoadDataTemplate);
        }

        private object LoadDataTemplate()
        {
            var fieldsGrid = new Grid
            {
                Style = GetTemplateResource<Xamarin.Forms.Style>("panelContainer_layout"),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*,Auto,Auto,*,Auto,*,*,*")
            };

            var versionLabel = CreateDataLabel("ViewProjectPageProjectVersionLabel", "Version", "ProjectVersion");
            fieldsGrid.Children.Add(versionLabel);

            var projectNameLabel = CreateDataLabel("ViewProjectPageProjectNameLabel", "Project", "ProjectName");
            Grid.SetRow(projectNameLabel, 1);
            fieldsGrid.Children.Add(projectNameLabel);

            // The visibility binding sits on this wrapper, so hiding it hides the whole resource
            // row, not only the label.
            var resourceView = new ContentView();
            Grid.SetRow(resourceView, 2);
            resourceView.SetBinding(VisualElement.IsVisibleProperty, "ResourceName.IsVisible");
            resourceView.Content = CreateDataLabel("ViewProjectPageResourceNameLabel", "Resource", "ResourceName.FieldValue");
            fieldsGrid.Children.Add(resourceView);

            var divisionView = new ContentView();
            Grid.SetRow(divisionView, 3);
            divisionView.SetBinding(VisualElement.IsVisibleProperty, "IsDivision");
            divisionView.Content = CreateDataLabel("ViewProjectPageDivisionLabel", "Division", "Division");
            fieldsGrid.Children.Add(divisionView);

            var statusLabel = CreateDataLabel("ViewProjectPageStatusLabel", "Status", "Status");
            Grid.SetRow(statusLabel, 4);
            fieldsGrid.Children.Add(statusLabel);

            var payRateView = new ContentView();
            Grid.SetRow(payRateView, 5);
            // Same pattern as the resource row: the nested PayRate.IsVisible value toggles the
            // wrapper and PayRate.FieldValue supplies the text.
            payRateView.SetBinding(VisualElement.IsVisibleProperty, "PayRate.IsVisible");
            payRateView.Content = CreateDataLabel("ViewProjectPagePayRateLabel", "Pay_Rate", "PayRate.FieldValue");
            fieldsGrid.Children.Add(payRateView);

            var billRateLabel = CreateDataLabel("ViewProjectPageBillRateLabel", "Bill_Rate", "BillRate");
            Grid.SetRow(billRateLabel, 6);
            fieldsGrid.Children.Add(billRateLabel);

            var startDateLabel = CreateDataLabel("ViewProjectPageStartDateLabel", "Starts", "StartDate");
            Grid.SetRow(startDateLabel, 7);
            fieldsGrid.Children.Add(startDateLabel);

            var endDateLabel = CreateDataLabel("ViewProjectPageStartDateLabel", "Ends", "EndDate");
            Grid.SetRow(endDateLabel, 8);
            fieldsGrid.Children.Add(endDateLabel);

            var containerGrid = new Grid
            {
                Style = GetTemplateResource<Xamarin.Forms.Style>("panelContainer_grid")
            };
            // The fields grid takes the default column 0, beside the arrow button in column 1.
            containerGrid.Children.Add(fieldsGrid);

            var detailButton = new ImageButton
            {
                Style = GetTemplateResource<Xamarin.Forms.Style>("panelContainer_button"),
                AutomationId = "ViewProjectPageRightArrowImageButton"
            };
            Grid.SetColumn(detailButton, 1);
            // The item's own BindingContext is the project, so the command is taken from the
            // BindingContext of the ViewProjList element instead. The "." parameter below passes
            // the tapped project itself to that command.
            detailButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DetailPageCommand", source: this.FindByName<BindableObject>("ViewProjList")));
            detailButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            containerGrid.Children.Add(detailButton);

            var frame = new Frame
            {
                Style = GetTemplateResource<Xamarin.Forms.Style>("panelContainer_frameWhite"),
                Content = containerGrid
            };

            var shade = new SingleShadeExtension
            {
                BlurRadius = 5d,
                Offset = new Point(0, 0),
                Opacity = 0.15,
                Color = Color.Black
            };

            var shadows = new Shadows
            {
                CornerRadius = 6,
                Shades = ((IMarkupExtension<ReadOnlyCollection<Shade>>)shade).ProvideValue(null),
                Content = frame
            };

            // The outer ContentView with the collectionLayout style is the root returned for each
            // item.
            return new ContentView
            {
                Style = GetTemplateResource<Xamarin.Forms.Style>("collectionLayout"),
                Content = shadows
            };
        }

        private Label CreateDataLabel(string automationId, string titleKey, string valuePath)
        {
            var label = new Label
            {
                Style = GetTemplateResource<Xamarin.Forms.Style>("panelDataTextLabel"),
                AutomationId = automationId
            };

            // The title is translated when the label is built and stored as a plain string, so
            // only the value span is data-bound.
            var title = new TranslateExtension
            {
                Text = titleKey,
                IsTitle = true
            };

            var titleSpan = new Span
            {
                Text = (string)title.ProvideValue(null),
                Style = GetTemplateResource<Xamarin.Forms.Style>("ApproveSpan")
            };

            var valueSpan = new Span();
            // The value path may be nested, such as ResourceName.FieldValue. The bound text passes
            // through TrimStringConverter before display.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, converter: GetTemplateResource<IValueConverter>("TrimStringConverter")));

            var text = new FormattedString();
            text.Spans.Add(titleSpan);
            text.Spans.Add(valueSpan);
            label.FormattedText = text;

            return label;
        }

        private T GetTemplateResource<T>(string key)
        {
            object value;
            // Page resources win over application resources for the same key. A key found in
            // neither returns default(T), which is null for styles and converters. A found value
            // of the wrong type makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (T)value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }
    }
}
