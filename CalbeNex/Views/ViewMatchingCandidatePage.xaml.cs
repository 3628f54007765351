/*
 * Builds the card layout for each matching candidate in code and registers it as a page resource
 * before the XAML loads. Each card has six titled data rows, a detail row, a divider and a footer
 * with Submit and Details tap targets. Item values bind to the card's own binding context.
 * Captions, visibility flags and commands bind through the element named "listpage" to the
 * page-level view model. Styles, colors and converters are looked up in the page's resources
 * first, then in the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;
using CalbeNex.Common;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMatchingCandidatePage : ContentPage
    {
        public ViewMatchingCandidatePage()
        {
            // The XAML's StaticResource AllCandidateTemplate must find the card template built in code.
            Resources.Add("AllCandidateTemplate", new DataTemplate(LoadCandidateTemplate));
            // The Add above must run first, or the XAML's lookup of AllCandidateTemplate would not
            // find the template.
            InitializeComponent();
        }

        /// <summary>
        /// DataTemplate calls this factory for each card it creates, so every card gets its own new
        /// element tree.
        /// </summary>
        private View LoadCandidateTemplate()
        {
            // Cards are created after InitializeComponent has run, so the "listpage" name can be
            // resolved here and used as the source of page-level bindings.
            object listPage = this.FindByName<object>("listpage");

            var dataGrid = new Grid { Style = GetStyle("panelContainer_layout_2") };
            // Rows 0 to 5 hold the data labels below, and row 6 holds the detail label.
            for (int row = 0; row < 7; row++)
            {
                dataGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            dataGrid.Children.Add(CreateDataLabel("ViewAllCandidateNameLabel", "Name", "Name", 0));
            dataGrid.Children.Add(CreateDataLabel("ViewAllCandidateDateDisplLabel", "Date_Available", "DateAvailableDisp", 1));
            dataGrid.Children.Add(CreateDataLabel("ViewAllCandidateStatusLabel", "Status", "Status", 2));
            dataGrid.Children.Add(CreateDataLabel("ViewAllCandidateDesirePayLabel", "Desired_Pay", "DesiredPay", 3));
            dataGrid.Children.Add(CreateDataLabel("ViewAllCandidateActiveSubmitsLabel", "Active_Submits", "ActiveSubmits", 4));
            dataGrid.Children.Add(CreateDataLabel("ViewAllCandidateAcceptedOffersLabel", "Accepted_Offers", "AcceptedOffers", 5));

            var captionSpan = new Span();
            // The caption, value and visibility come from the page's view model rather than the
            // item, so every card shows the same detail text.
            captionSpan.SetBinding(Span.TextProperty, new Binding("BindingContext.SubmitProposalsByDateDetail.Caption", source: listPage));
            captionSpan.Style = GetStyle("ApproveSpan");

            var fieldValueSpan = new Span();
            fieldValueSpan.SetBinding(Span.TextProperty, new Binding("BindingContext.SubmitProposalsByDateDetail.FieldValue", source: listPage));

            var detailText = new FormattedString();
            detailText.Spans.Add(captionSpan);
            // Gives "Caption: FieldValue". The data rows below do not add this separator.
            detailText.Spans.Add(new Span { Text = ": " });
            detailText.Spans.Add(fieldValueSpan);

            var detailLabel = new Label();
            Grid.SetRow(detailLabel, 6);
            detailLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.SubmitProposalsByDateDetail.IsVisible", source: listPage));
            detailLabel.AutomationId = "ViewAllCandidateSubmitProposalsByDateDetailLabel";
            detailLabel.Style = GetStyle("panelDataTextLabel");
            detailLabel.FormattedText = detailText;
            dataGrid.Children.Add(detailLabel);

            var divideLine = new Line
            {
                Style = GetStyle("modalHeaderDivideLine"),
                Stroke = new SolidColorBrush(Color.FromHex("#9CB1CF"))
            };
            // Inside containerGrid, dataGrid stays in row 0, this divider goes in row 1 and the
            // footer in row 2.
            Grid.SetRow(divideLine, 1);

            var submitTap = new TapGestureRecognizer();
            submitTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SubmitCandidateCommand", source: listPage));
            // The command comes from the page, but its parameter is the current card's ReqCandID.
            submitTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ReqCandID"));

            var submitLabel = new Label
            {
                Text = Translate("Btn_Submit", false),
                Style = GetStyle("panelData_labelButton"),
                Margin = new Thickness(20, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("Color_CC3267B0")
            };
            Grid.SetColumn(submitLabel, 1);

            var submitGrid = CreateButtonGrid();
            submitGrid.Children.Add(new BoxView { Style = GetStyle("panelContainer_dataGridFooter_dividerBlue") });
            submitGrid.Children.Add(submitLabel);

            var submitFrame = new Frame();
            // In the footer grid, Submit takes column 1 and Details takes column 2. Column 0 is
            // left empty here.
            Grid.SetColumn(submitFrame, 1);
            submitFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsSubmitButtonLinkVisible", source: listPage));
            submitFrame.Style = GetStyle("panelContainer_dataGridFooter_buttonFrame");
            submitFrame.GestureRecognizers.Add(submitTap);
            submitFrame.Content = submitGrid;

            var detailsTap = new TapGestureRecognizer();
            detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedCandidateCommand", source: listPage));
            // "." passes the whole item bound to this card to SelectedCandidateCommand.
            detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            // The arrow shares column 1 with the Details label. It is scaled to 0.4 and shifted up
            // by 10 units to sit beside the text.
            var arrowButton = new ImageButton
            {
                TranslationY = -10,
                Scale = 0.4,
                Style = GetStyle("panelContainer_button"),
                Source = ImageSource.FromFile("blue_right_arrow.png"),
                AutomationId = "ManageSubmittalsRightArrowImageButton"
            };
            Grid.SetColumn(arrowButton, 1);

            var detailsLabel = new Label
            {
                Text = Translate("Details", false),
                Style = GetStyle("panelData_labelButton"),
                TextColor = (Color)FindResource("Color_CC3267B0")
            };
            Grid.SetColumn(detailsLabel, 1);

            var detailsGrid = CreateButtonGrid();
            detailsGrid.Children.Add(new BoxView { Style = GetStyle("panelContainer_dataGridFooter_dividerBlue") });
            detailsGrid.Children.Add(arrowButton);
            detailsGrid.Children.Add(detailsLabel);

            var detailsFrame = new Frame { Style = GetStyle("panelContainer_dataGridFooter_buttonFrame") };
            Grid.SetColumn(detailsFrame, 2);
            detailsFrame.GestureRecognizers.Add(detailsTap);
            detailsFrame.Content = detailsGrid;

            var footerGrid = new Grid { Style = GetStyle("panelContainer_dataGridFooter_2") };
            Grid.SetRow(footerGrid, 2);
            footerGrid.Children.Add(submitFrame);
            footerGrid.Children.Add(detailsFrame);

            var containerGrid = new Grid { Style = GetStyle("panelContainer_grid_2") };
            containerGrid.Children.Add(dataGrid);
            containerGrid.Children.Add(divideLine);
            containerGrid.Children.Add(footerGrid);

            var containerFrame = new Frame
            {
                Style = GetStyle("panelContainer_frameBlue"),
                Content = containerGrid
            };

            return new ContentView
            {
                Style = GetStyle("collectionLayout"),
                Content = containerFrame
            };
        }

        /// <summary>
        /// For example, ("…StatusLabel", "Status", "Status", 2) gives a row 2 label. It shows the
        /// translated title in ApproveSpan style, followed directly by the item's Status passed
        /// through TrimStringConverter.
        /// </summary>
        private Label CreateDataLabel(string automationId, string titleKey, string path, int row)
        {
            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty, new Binding(path, converter: (IValueConverter)FindResource("TrimStringConverter")));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = Translate(titleKey, true), Style = GetStyle("ApproveSpan") });
            formattedText.Spans.Add(valueSpan);

            var label = new Label
            {
                Style = GetStyle("panelDataTextLabel"),
                AutomationId = automationId,
                FormattedText = formattedText
            };
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Column 0 is 1 unit wide and holds the divider BoxView, which stays in the default
        /// column. Column 1 takes the rest of the width for the label or arrow placed there.
        /// </summary>
        private static Grid CreateButtonGrid()
        {
            var grid = new Grid { ColumnSpacing = 0 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            return grid;
        }

        private static string Translate(string key, bool isTitle)
        {
            // The markup extension is called directly, with a null service provider, and its
            // result is cast to string.
            return (string)new TranslateExtension { Text = key, IsTitle = isTitle }.ProvideValue(null);
        }

        private Style GetStyle(string key)
        {
            // The cast throws if the key resolves to something other than a Style.
            return (Style)FindResource(key);
        }

        private object FindResource(string key)
        {
            // A page-level entry with the same key overrides the application's, and the
            // application dictionary is consulted only when the page has none.
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
