/*
 * Drives the project documents page: it hides the navigation bar and, each time the page appears,
 * sets the header label from the bound view model. A localized join-project prompt is shown when
 * multi-project support is enabled, the first document is current and not from other documents,
 * and the view model is not in resubmission approval; otherwise the view model's header text or
 * the current document's name is used. It also builds, in code, a row template: a shadowed white
 * card with four title/value lines, an arrow button and an optional pending-documents footer.
 * Styles resolve from page resources before application resources, and fixed texts go through
 * TranslateExtension.
 */
using Sharpnado.Shades;
using CalbeNex.Models.Documents;
using CalbeNex.Utilities.Extensions;
using CalbeNex.Utilities.Helpers;
using CalbeNex.ViewModels.Documents;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectDocumentListPage : ContentPage
    {
        /// <summary>
        /// Project Document Page for showing people project's documents
        /// </summary>
        public ProjectDocumentListPage()
        {
            // Hides the bar only when this page is hosted in a NavigationPage; the page's own
            // HeaderText label acts as its title instead.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The as-cast gives null when the BindingContext is another type, and then the header
            // keeps whatever text it already has.
            var viewModel = BindingContext as ProjectDocumentListPageViewModel;

            // The Count check guards the [0] index below; only the first document decides
            // join-project mode, e.g. first item current and not from other documents with the
            // resource flag true gives true.
            if (viewModel != null && viewModel.ProjectDocumentsData.Count != 0)
                UpdateHeaderText(Application.Current.Resources.GetBoolValue("IsMultipleProjectEnabled")
                    && !viewModel.ProjectDocumentsData[0].IsFromOtherDocuments
                    && viewModel.ProjectDocumentsData[0].IsProjectCurrent, viewModel);
        }

        private void UpdateHeaderText(bool isEnablejoinProject, ProjectDocumentListPageViewModel viewModel)
        {
            // Even with join-project enabled, a resubmission approval falls through to the else
            // branch, so the view model's own header wins.
            if (isEnablejoinProject && !viewModel.IsResubmissionApproval)
            {
                HeaderText.Text = LanguageExtension.Localize("StartJoinProject_Text");
            }
            else
            {
                // An empty or null HeaderText falls back to the current document's name; if
                // CurrentProjectDocument is null the label text becomes null.
                HeaderText.Text = !string.IsNullOrEmpty(viewModel.HeaderText) ? viewModel.HeaderText : viewModel.CurrentProjectDocument?.Name;
            }
        }

        /// <summary>
        /// Item layout for a single project document row
        /// </summary>
        private DataTemplate CreateProjectDocumentTemplate()
        {
            // The factory runs for every realized row, so each row gets its own controls; bindings
            // without an explicit source resolve against that row's document item.
            return new DataTemplate(() =>
            {
                // Four auto-height rows hold the info labels in the star column; the fixed 48-unit
                // second column is where the arrow button sits.
                var detailsGrid = new Grid
                {
                    Style = GetStyle("panelContainer_layout_2"),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(48) }
                    },
                    RowSpacing = 0
                };

                // Each call yields one label placed in column 0 at the given row, pairing a
                // translated title with a bound item property.
                detailsGrid.Children.Add(CreateInfoLabel("ProjectDocumentsListPageDocumentLabel", 0,
                    "ProjectDocumentsListPageDocumentLabelSpan", "Project",
                    "ProjectDocumentsListPageDocumentLabelSpanValue", "Name"));
                detailsGrid.Children.Add(CreateInfoLabel("ProjectDocumentsListPageDescriptionLabel", 1,
                    "ProjectDocumentsListPageDescriptionLabelSpan", "Version",
                    "ProjectDocumentsListPageDescriptionLabelSpanValue", "ProjectVersion"));
                detailsGrid.Children.Add(CreateInfoLabel("ProjectDocumentsListPageProjStatusLabel", 2,
                    "ProjectDocumentsListPageStatusLabelSpan", "Status",
                    "ProjectDocumentsListPageStatusLabelSpanValue", "ProjectStatusDesc"));
                detailsGrid.Children.Add(CreateInfoLabel("ProjectDocumentsListPageEnrollStatusLabel", 3,
                    "ProjectDocumentsListPageEnrollStatusLabelSpan", "COM_ENROLLSTATUS",
                    "ProjectDocumentsListPageStatusEnrollLabelSpanValue", "EnrollmentStatusDescription"));

                var arrowButton = new ImageButton
                {
                    InputTransparent = false,
                    AutomationId = "ProjectDocumentsListPagePageRightArrowImageButton",
                    Style = GetStyle("panelContainer_button")
                };
                // Column 1 plus a span of four rows lets the arrow cover the whole height of the
                // info block.
                Grid.SetColumn(arrowButton, 1);
                Grid.SetRowSpan(arrowButton, 4);
                // The row's BindingContext is the item, so the command is fetched from
                // ProjectDocList's BindingContext, while "." hands the item itself as the
                // parameter.
                arrowButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DetailPageCommand", source: ProjectDocList));
                arrowButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                // Visibility follows a page-level flag, so all rows show or hide the arrow
                // together.
                arrowButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsFromOtherDocuments", source: ProjectDocList));
                detailsGrid.Children.Add(arrowButton);

                var pendingCountLabel = new Label { Style = GetStyle("panelData_labelBubbleText") };
                pendingCountLabel.SetBinding(Label.TextProperty, new Binding("PendingDocumentCount"));

                var countBubble = new Frame
                {
                    InputTransparent = true,
                    Style = GetStyle("panelData_labelBubble"),
                    Content = pendingCountLabel
                };
                // The bubble and the pending label share column 1 and overlap; the bubble is
                // input-transparent so taps reach the grid's gesture recognizer.
                Grid.SetColumn(countBubble, 1);

                var pendingLabel = new Label
                {
                    Style = GetStyle("panelData_labelButton"),
                    Margin = new Thickness(10, 0),
                    Text = Translate("Pending_Documents", false)
                };
                Grid.SetColumn(pendingLabel, 1);

                var tapGesture = new TapGestureRecognizer();
                // This command resolves against the BindingContext of the ProjectDocument element,
                // not ProjectDocList; the parameter is again the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailPageCommand", source: ProjectDocument));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // The 1-unit first column holds the divider BoxView, which takes column 0 by
                // default.
                var buttonGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    InputTransparent = false,
                    ColumnSpacing = 0
                };
                buttonGrid.GestureRecognizers.Add(tapGesture);
                buttonGrid.Children.Add(new BoxView
                {
                    Style = GetStyle("panelContainer_dataGridFooter_divider"),
                    InputTransparent = true
                });
                buttonGrid.Children.Add(countBubble);
                buttonGrid.Children.Add(pendingLabel);

                var buttonFrame = new Frame
                {
                    InputTransparent = false,
                    BackgroundColor = Color.White,
                    Style = GetStyle("panelContainer_dataGridFooter_buttonFrame"),
                    Content = buttonGrid
                };

                var buttonContainer = new ContentView { Content = buttonFrame };
                Grid.SetColumn(buttonContainer, 2);

                var footerGrid = new Grid
                {
                    Style = GetStyle("panelContainer_dataGridFooter_2"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    HeightRequest = 56
                };
                // The same detail command is attached through TouchEffect on the whole footer
                // grid.
                footerGrid.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.DetailPageCommand", source: ProjectDocument));
                footerGrid.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
                footerGrid.Children.Add(buttonContainer);

                var pendingSection = new StackLayout { Spacing = 0 };
                // The pending footer occupies row 1 under the details grid and is shown only when
                // the page-level IsFromPendingDocuments flag is true.
                Grid.SetRow(pendingSection, 1);
                pendingSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsFromPendingDocuments", source: ProjectDocList));
                pendingSection.Children.Add(new Line { Style = GetStyle("modalHeaderDivideLine") });
                pendingSection.Children.Add(footerGrid);

                var contentGrid = new Grid
                {
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // detailsGrid has no row set, so it lands in row 0 above the pending section.
                contentGrid.Children.Add(detailsGrid);
                contentGrid.Children.Add(pendingSection);

                var frame = new Frame
                {
                    Style = GetStyle("panelContainer_frameWhite"),
                    Content = contentGrid
                };

                var shadows = new Shadows
                {
                    Style = GetStyle("collectionShadowRow"),
                    Content = frame
                };

                return new ContentView
                {
                    Style = GetStyle("collectionLayout"),
                    Content = shadows
                };
            });
        }

        /// <summary>
        /// Builds one info line as a single label with two spans: the translated title styled as
        /// ApproveSpan, then the item value.
        /// </summary>
        private Label CreateInfoLabel(string automationId, int row, string titleSpanId, string titleKey, string valueSpanId, string valuePath)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Style = GetStyle("panelDataTextLabel")
            };
            Grid.SetRow(label, row);

            var titleSpan = new Span
            {
                AutomationId = titleSpanId,
                Text = Translate(titleKey, true),
                Style = GetStyle("ApproveSpan")
            };

            var valueSpan = new Span { AutomationId = valueSpanId };
            // OneTime binding reads the value once when the row is bound; later changes to that
            // item property do not refresh the span.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, BindingMode.OneTime));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(titleSpan);
            formattedText.Spans.Add(valueSpan);
            label.FormattedText = formattedText;

            return label;
        }

        private Style GetStyle(string key)
        {
            // Page resources are searched first so page-level styles override application ones; a
            // missing key in both returns null and the control keeps its default look, while a
            // non-Style value makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;

            return Application.Current.Resources.TryGetValue(key, out value) ? (Style)value : null;
        }

        private static string Translate(string key, bool isTitle)
        {
            var extension = new TranslateExtension { Text = key, IsTitle = isTitle };
            // The extension is invoked directly with a null service provider, and its result is
            // cast to string for use as plain text.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
