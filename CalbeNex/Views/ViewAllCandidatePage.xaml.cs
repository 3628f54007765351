/*
 * Builds a candidate list page entirely in code. A header bound to ReqName, a separator, a
 * no-result label and a CollectionView are placed in a four-row grid, all bound by property name
 * to whatever BindingContext the page receives. Each list item is a card from
 * CreateCandidateItemView. Plain card fields bind to the candidate item, while the proposal row,
 * the Submit button's visibility and both footer commands bind through the page's own
 * BindingContext. Card styles and colors come from FindResource, which checks page resources
 * before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class ViewAllCandidatePage : ContentPage
    {
        #region Variable Declaration
        private CollectionView listpage;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CalbeNex.Views.ViewAllCandidatePage"/> class.
        /// </summary>
        public ViewAllCandidatePage()
        {
            // Creates the whole view tree; until it runs the page has no Content.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        #endregion

        /// <summary>
        /// Grid rows are: 0 auto for the header (the label has no row set, so it defaults to 0), 1
        /// a fixed one-unit separator, 2 auto for the no-result label, 3 star so the list takes the
        /// remaining height. Styles here are read with the Application.Current.Resources indexer,
        /// so a missing key throws KeyNotFoundException, unlike GetStyle, which yields null.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var grid = new Grid
            {
                Style = (Style)Application.Current.Resources["modalPanelPage_hasFooterButtons_hasHeaderTabs_grid"],
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                },
            };

            var requisitionNameLabel = new Label
            {
                Margin = new Thickness(0, -12, 0, 0),
                Style = (Style)Application.Current.Resources["navTab_label"],
            };
            requisitionNameLabel.SetBinding(Label.TextProperty, "ReqName");
            grid.Children.Add(requisitionNameLabel);

            var separatorLine = new Line
            {
                Style = (Style)Application.Current.Resources["withoutNavHeaderListSeperaterLine"],
            };
            Grid.SetRow(separatorLine, 1);
            grid.Children.Add(separatorLine);

            var noResultLabel = new Label
            {
                FormattedText = (FormattedString)(string)new TranslateExtension { Text = "No_Result" }.ProvideValue(null),
                Style = (Style)Application.Current.Resources["noRecordFoundLabel"],
                AutomationId = "NotResultLabel",
            };
            Grid.SetRow(noResultLabel, 2);
            noResultLabel.SetBinding(VisualElement.IsVisibleProperty, "IsAllCanidateVisibleNoRecords");
            grid.Children.Add(noResultLabel);

            listpage = new CollectionView
            {
                StyleId = "listpage",
                Style = (Style)Application.Current.Resources["screenBody_collectionView"],
                AutomationId = "ViewAllCandidateCollectionView",
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemTemplate = CreateCandidateTemplate(),
            };
            Grid.SetRow(listpage, 3);
            listpage.SetBinding(ItemsView.ItemsSourceProperty, "AllCandidate");
            listpage.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            listpage.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            listpage.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedCandidate");
            grid.Children.Add(listpage);

            Content = new BaseListPage
            {
                Body = grid,
            };
        }

        #region Item Template
        /// <summary>
        /// Creates the template used for each candidate card.
        /// </summary>
        private DataTemplate CreateCandidateTemplate()
        {
            // The factory runs once for each item the CollectionView realizes, so every card gets
            // its own views, and unsourced bindings resolve against that candidate.
            return new DataTemplate(CreateCandidateItemView);
        }

        /// <summary>
        /// Builds the view of a single candidate card.
        /// </summary>
        private object CreateCandidateItemView()
        {
            // Cards nest as ContentView, then Frame, then outerGrid, whose rows are 0 for details
            // (the default), 1 for the divider and 2 for the footer.
            var container = new ContentView { Style = GetStyle("collectionLayout") };
            var frame = new Frame { Style = GetStyle("panelContainer_frameBlue") };
            var outerGrid = new Grid { Style = GetStyle("panelContainer_grid_2") };

            var detailsGrid = new Grid { Style = GetStyle("panelContainer_layout_2") };
            // Parses to four auto-height rows for the data labels in rows 0 to 3; the proposal
            // label is placed in row 4.
            detailsGrid.SetValue(Grid.RowDefinitionsProperty,
                new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto"));

            // The arguments are grid row, automation id, translation key for the caption, and
            // binding path on the candidate item.
            detailsGrid.Children.Add(CreateDataLabel(0, "ViewAllCandidateNameLabel", "Name", "Name"));
            detailsGrid.Children.Add(CreateDataLabel(1, "ViewAllCandidateDateDisplLabel", "Date_Available", "DateAvailableDisp"));
            detailsGrid.Children.Add(CreateDataLabel(2, "ViewAllCandidateStatusLabel", "Status", "ReqCandStatusName"));
            detailsGrid.Children.Add(CreateDataLabel(3, "ViewAllCandidateLocationLabel", "Location", "Location"));

            var proposalLabel = new Label();
            proposalLabel.SetValue(Grid.RowProperty, 4);
            // With source set to this, the path starts at the page, so this row's visibility,
            // caption and value are the same on every card and come from the page's view model,
            // not the candidate.
            proposalLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.SubmitProposalsByDateDetail.IsVisible", source: this));
            proposalLabel.AutomationId = "ViewAllCandidateSubmitProposalsByDateDetailLabel";
            proposalLabel.Style = GetStyle("panelDataTextLabel");
            var proposalText = new FormattedString();
            var captionSpan = new Span();
            captionSpan.SetBinding(Span.TextProperty,
                new Binding("BindingContext.SubmitProposalsByDateDetail.Caption", source: this));
            captionSpan.Style = GetStyle("ApproveSpan");
            proposalText.Spans.Add(captionSpan);
            // A literal separator span between the bound caption and the bound value.
            proposalText.Spans.Add(new Span { Text = ": " });
            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty,
                new Binding("BindingContext.SubmitProposalsByDateDetail.FieldValue", source: this));
            proposalText.Spans.Add(valueSpan);
            proposalLabel.FormattedText = proposalText;
            detailsGrid.Children.Add(proposalLabel);

            outerGrid.Children.Add(detailsGrid);

            var divideLine = new Line();
            divideLine.SetValue(Grid.RowProperty, 1);
            divideLine.Style = GetStyle("modalHeaderDivideLine");
            // A local Stroke value takes precedence over any Stroke setter in the style, whatever
            // the assignment order.
            divideLine.Stroke = new SolidColorBrush(Color.FromHex("#9CB1CF"));
            outerGrid.Children.Add(divideLine);

            var footerGrid = new Grid();
            footerGrid.SetValue(Grid.RowProperty, 2);
            footerGrid.Style = GetStyle("panelContainer_dataGridFooter_2");

            var submitFrame = new Frame();
            submitFrame.SetValue(Grid.ColumnProperty, 1);
            // The Submit frame sits in footer column 1, and its visibility follows the page
            // context for all cards at once.
            submitFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.IsSubmitButtonLinkVisible", source: this));
            submitFrame.Style = GetStyle("panelContainer_dataGridFooter_buttonFrame");
            var submitTap = new TapGestureRecognizer();
            submitTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.SubmitCandidateCommand", source: this));
            // This binding has no source, so the parameter is the item's ReqCandID, while the
            // command itself is the page-level SubmitCandidateCommand.
            submitTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ReqCandID"));
            submitFrame.GestureRecognizers.Add(submitTap);

            var submitGrid = CreateFooterButtonGrid();
            var submitLabel = new Label();
            submitLabel.SetValue(Grid.ColumnProperty, 1);
            submitLabel.Text = Translate("Btn_Submit");
            submitLabel.Style = GetStyle("panelData_labelButton");
            submitLabel.Margin = new Thickness(20, 0);
            submitLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            // FindResource returns object. If the key is missing or not a Color, TextColor keeps
            // whatever the style set.
            if (FindResource("Color_CC3267B0") is Color submitColor)
            {
                submitLabel.TextColor = submitColor;
            }
            submitGrid.Children.Add(submitLabel);
            submitFrame.Content = submitGrid;
            footerGrid.Children.Add(submitFrame);

            var detailsFrame = new Frame();
            detailsFrame.SetValue(Grid.ColumnProperty, 2);
            detailsFrame.Style = GetStyle("panelContainer_dataGridFooter_buttonFrame");
            var detailsTap = new TapGestureRecognizer();
            detailsTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.SelectedCandidateCommand", source: this));
            // "." passes the whole candidate object, whereas Submit passes only its ReqCandID.
            detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            detailsFrame.GestureRecognizers.Add(detailsTap);

            var detailsButtonGrid = CreateFooterButtonGrid();
            // The arrow shares column 1 with the Details label added after it, so the label draws
            // on top. Scale 0.4 and an upward shift of 10 shrink and lift the image inside that
            // cell.
            var arrowButton = new ImageButton();
            arrowButton.TranslationY = -10;
            arrowButton.Scale = 0.4;
            arrowButton.SetValue(Grid.ColumnProperty, 1);
            arrowButton.Style = GetStyle("panelContainer_button");
            arrowButton.Source = ImageSource.FromFile("blue_right_arrow.png");
            arrowButton.AutomationId = "ManageSubmittalsRightArrowImageButton";
            detailsButtonGrid.Children.Add(arrowButton);

            var detailsLabel = new Label();
            detailsLabel.SetValue(Grid.ColumnProperty, 1);
            detailsLabel.Text = Translate("Details");
            detailsLabel.Style = GetStyle("panelData_labelButton");
            if (FindResource("Color_CC3267B0") is Color detailsColor)
            {
                detailsLabel.TextColor = detailsColor;
            }
            detailsButtonGrid.Children.Add(detailsLabel);
            detailsFrame.Content = detailsButtonGrid;
            footerGrid.Children.Add(detailsFrame);

            outerGrid.Children.Add(footerGrid);

            frame.Content = outerGrid;
            container.Content = frame;
            return container;
        }

        /// <summary>
        /// Creates a caption and value label bound to the given path.
        /// </summary>
        private Label CreateDataLabel(int row, string automationId, string captionKey, string path)
        {
            // Builds one row as a translated caption span followed by a value span.
            var label = new Label();
            label.SetValue(Grid.RowProperty, row);
            label.Style = GetStyle("panelDataTextLabel");
            label.AutomationId = automationId;

            var text = new FormattedString();
            var captionSpan = new Span
            {
                Text = Translate(captionKey, true),
                Style = GetStyle("ApproveSpan")
            };
            text.Spans.Add(captionSpan);

            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty,
                new Binding(path, converter: FindResource("TrimStringConverter") as IValueConverter));
            text.Spans.Add(valueSpan);

            label.FormattedText = text;
            return label;
        }

        /// <summary>
        /// Creates the footer grid with its blue divider.
        /// </summary>
        private Grid CreateFooterButtonGrid()
        {
            var grid = new Grid();
            // "1,*" gives a one-unit column 0 for the divider BoxView, which defaults to column 0.
            // Column 1 takes the rest for the button content, and zero spacing keeps it flush with
            // the divider.
            grid.SetValue(Grid.ColumnDefinitionsProperty,
                new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("1,*"));
            grid.ColumnSpacing = 0;
            grid.Children.Add(new BoxView { Style = GetStyle("panelContainer_dataGridFooter_dividerBlue") });
            return grid;
        }

        /// <summary>
        /// Looks up a resource on the page, then in the application.
        /// </summary>
        private object FindResource(string key)
        {
            // Page resources are checked first, so a page-level key overrides an application-level
            // one with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The null checks let the lookup run with no current Application. The out variable
            // from the first attempt is reused here.
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // A missing key yields null; callers treat that as no style or no color.
            return null;
        }

        private Style GetStyle(string key)
        {
            // Returns null both for a missing key and for a resource that is not a Style, leaving
            // the element unstyled.
            return FindResource(key) as Style;
        }

        private static string Translate(string key, bool isTitle = false)
        {
            var extension = new TranslateExtension { Text = key, IsTitle = isTitle };
            // ProvideValue is called with no service provider. The as-cast gives null if the
            // extension returns anything but a string.
            return ((IMarkupExtension)extension).ProvideValue(null) as string;
        }
        #endregion
    }
}
