/*
 * Builds the submittals list entirely in code. A header shows the bound requisition name and a
 * search button. Below it sit a no-result label and a CollectionView that loads more items as the
 * user scrolls, and a footer holds Reset and Compare buttons. Each list item is built by
 * LoadSubmittalTemplate through SubmittalItemTemplate as a card of detail rows, a divider and two
 * tap targets. The tap targets find the CollectionView by the name registered in
 * InitializeComponent, so that registration must exist before any item loads. Styles are resolved
 * by walking the parent chain and then the application resources.
 */
using CalbeNex.ContentViews;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using Xamarin.Forms.Shapes;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class ManageSubmittalsListPage : ContentView
    {
        private ManageSubmittalsListPage ManageSubmittalsList;
        /// <summary>
        /// The CollectionView that shows the submittals, registered by name so item templates can
        /// reach its BindingContext.
        /// </summary>
        private CollectionView SubmittalsListPage;

        public ManageSubmittalsListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Item template loader of the submittals list; builds each item with the page's
        /// LoadSubmittalTemplate.
        /// </summary>
        private sealed class SubmittalItemTemplate
        {
            internal object[] parentValues;
            internal ManageSubmittalsListPage root;

            /// <summary>
            /// Xamarin.Forms calls this each time the DataTemplate creates item content, so every
            /// item gets its own new view tree from root.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.LoadSubmittalTemplate();
            }
        }

        /// <summary>
        /// Rows are 66 high on tablets and 46 elsewhere, then star. The no-result label and the
        /// list share row 1, and their bound visibility decides which one shows. The name scope set
        /// up here is the one CreateFooterButton later searches. The item template is wired through
        /// IDataTemplate.LoadTemplate, so LoadSubmittalTemplate runs lazily per item rather than
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            var listView = new BaseListWithoutNavHeaderView();
            var bodyGrid = new Grid();
            var separatorLine = new Xamarin.Forms.Shapes.Line();
            var headerGrid = new Grid();
            var reqNameLabel = new Label();
            var searchButton = new ImageButton();
            var noResultLabel = new Label();
            var footerFrame = new Frame();
            var footerGrid = new Grid();
            var resetButton = new Button();
            var compareButton = new Button();

            ManageSubmittalsList = this;
            SubmittalsListPage = new CollectionView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ManageSubmittalsList", this);
            if (StyleId == null)
            {
                StyleId = "ManageSubmittalsList";
            }
            nameScope.RegisterName("SubmittalsListPage", SubmittalsListPage);
            if (SubmittalsListPage.StyleId == null)
            {
                SubmittalsListPage.StyleId = "SubmittalsListPage";
            }

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            StyleId = "managesubmittalslistpage";

            bodyGrid.SetDynamicResource(StyleProperty, "modalPanelPage_hasFooterButtons_hasHeaderTabs_grid");
            bodyGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter()
                .ConvertFromInvariantString(Device.Idiom == TargetIdiom.Tablet ? "66,*" : "46,*");

            separatorLine.SetDynamicResource(StyleProperty, "withoutNavHeaderListSeperaterLine");
            bodyGrid.Children.Add(separatorLine);

            headerGrid.SetDynamicResource(StyleProperty, "navTabsContainer_grid");
            headerGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*");
            headerGrid.Margin = new OnIdiom<Thickness>
            {
                Phone = new Thickness(0, -12, 0, 0),
                Tablet = new Thickness(0, 0, 0, 0)
            };

            reqNameLabel.SetBinding(Label.TextProperty, "ReqName");
            reqNameLabel.SetDynamicResource(StyleProperty, "navTab_label");
            headerGrid.Children.Add(reqNameLabel);

            searchButton.Scale = 1;
            searchButton.HeightRequest = 56;
            searchButton.WidthRequest = 56;
            searchButton.Source = "header_nav_search_2x.png";
            searchButton.HorizontalOptions = LayoutOptions.End;
            searchButton.VerticalOptions = LayoutOptions.Center;
            searchButton.BackgroundColor = Color.Transparent;
            searchButton.SetBinding(IsVisibleProperty, "IsSearchIconVisible");
            searchButton.SetBinding(ImageButton.CommandProperty, "SearchCommand");
            headerGrid.Children.Add(searchButton);
            bodyGrid.Children.Add(headerGrid);

            Grid.SetRow(noResultLabel, 1);
            noResultLabel.FormattedText = (FormattedString)(string)Translate("No_Result");
            noResultLabel.SetDynamicResource(StyleProperty, "noRecordFoundLabel");
            noResultLabel.AutomationId = "NotResultLabel";
            noResultLabel.SetBinding(IsVisibleProperty, "NoRecordsFoundLableVisible");
            bodyGrid.Children.Add(noResultLabel);

            Grid.SetRow(SubmittalsListPage, 1);
            SubmittalsListPage.SetBinding(ItemsView.ItemsSourceProperty, "SubmittalsList");
            SubmittalsListPage.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            SubmittalsListPage.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            SubmittalsListPage.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedRequisitionSubmittal");
            SubmittalsListPage.SetDynamicResource(StyleProperty, "screenBody_collectionView");
            SubmittalsListPage.Margin = new Thickness(9, 22, 9, 0);
            SubmittalsListPage.AutomationId = "ManageSubmittalsCollectionView";
            SubmittalsListPage.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);

            var itemTemplate = new DataTemplate();
            var templateLoader = new SubmittalItemTemplate
            {
                parentValues = new object[] { itemTemplate, SubmittalsListPage, bodyGrid, listView, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            SubmittalsListPage.ItemTemplate = itemTemplate;
            bodyGrid.Children.Add(SubmittalsListPage);

            listView.Body = bodyGrid;

            footerFrame.SetDynamicResource(StyleProperty, "modalPanelPage_footerButtons_frame");
            footerGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto");
            footerGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,2*");
            footerGrid.ColumnSpacing = 16;

            resetButton.SetDynamicResource(StyleProperty, "formPage_buttonGray");
            resetButton.Text = (string)Translate("Reset");
            resetButton.SetBinding(Button.CommandProperty, "CandidateResetCommand");
            resetButton.AutomationId = "SubmittalsListPageResetButton";
            footerGrid.Children.Add(resetButton);

            Grid.SetColumn(compareButton, 1);
            compareButton.SetDynamicResource(StyleProperty, "formPage_buttonGreen");
            compareButton.Text = (string)Translate("Comp_Cand");
            compareButton.SetBinding(Button.CommandProperty, "CompareCommand");
            compareButton.AutomationId = "SubmittalsListPageCompareCandidateButton";
            footerGrid.Children.Add(compareButton);

            footerFrame.Content = footerGrid;
            listView.FooterButtons = footerFrame;

            Content = listView;
        }

        /// <summary>
        /// Returns the TranslateExtension value with no service provider. Calls passing only a key
        /// bind to this overload rather than the isTitle one, because C# prefers the candidate that
        /// needs no default argument.
        /// </summary>
        private static object Translate(string key)
        {
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

		/// <summary>
		/// Text color for the card footer labels, given as red, green, blue and alpha components in
		/// the 0 to 1 range.
		/// </summary>
		private static readonly Color FooterButtonTextColor = new Color(0.19607843458652496, 0.40392157435417175, 0.6901960968971252, 0.800000011920929);

		/// <summary>
		/// Bindings inside the card resolve against the list item. The outer grid stacks the
		/// details in row 0, the divider in row 1 and the footer in row 2.
		/// </summary>
		private object LoadSubmittalTemplate()
		{
			// Seven Auto rows, one for each detail row indexed 0 to 6 below.
			var details = new Grid
			{
				Style = GetStyle("panelContainer_layout_2"),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// Each of these rows is a translated title span followed by the item's value, passed
			// through the trim converter.
			details.Children.Add(CreateDataLabel(0, "ManageSubmittalsCandidateLabel", CreateTitleValueText("Candidate", "Name")));
			details.Children.Add(CreateDataLabel(1, "ManageSubmittalsSubmittedLabel", CreateTitleValueText("Submitted", "ReqSubSubmitDate")));
			details.Children.Add(CreateDataLabel(2, "ManageSubmittalsSubmissionStatusLabel", CreateTitleValueText("Submission_Status", "ReqSubStatusName")));

			// The agreement caption comes from the item's AgreementCaption binding instead of a
			// translation key, followed by a literal colon.
			var agreementText = new FormattedString();
			var agreementCaption = new Span { Style = GetStyle("ApproveSpan") };
			agreementCaption.SetBinding(Span.TextProperty, new Binding("AgreementCaption"));
			agreementText.Spans.Add(agreementCaption);
			agreementText.Spans.Add(new Span { Text = ": ", Style = GetStyle("ApproveSpan") });
			agreementText.Spans.Add(CreateTrimmedSpan("Agreement"));
			details.Children.Add(CreateDataLabel(3, "ManageSubmittalsAgreementCaptionLabel", agreementText));

			// The bill rate row is an WELNEVIKLabel bound through WELNEVIKData rather than a title and value
			// FormattedString like the other rows.
			var supplierBillRate = new WELNEVIKLabel { PageType = "List", AutomationId = "SubmittalsListSupplierBillRate" };
			// Row 4 places it between the agreement row and the candidate score row.
			Grid.SetRow(supplierBillRate, 4);
			supplierBillRate.SetBinding(WELNEVIKLabel.WELNEVIKDataProperty, new Binding("SupplierBillRate"));
			details.Children.Add(supplierBillRate);

			details.Children.Add(CreateDataLabel(5, "ManageSubmittalsCandidateScoreLabel", CreateTitleValueText("Candidate_Score", "CandidateScoreString")));
			details.Children.Add(CreateDataLabel(6, "ManageSubmittalsInterviewedLabel", CreateTitleValueText("Interviewed", "InterviewedString")));

			var divider = new Line
			{
				Style = GetStyle("modalHeaderDivideLine"),
				Stroke = new SolidColorBrush(Color.FromHex("#9CB1CF"))
			};
			// Row 1 of the outer container, between the details and the footer.
			Grid.SetRow(divider, 1);

			var compareImage = new Image
			{
				Margin = new Thickness(0),
				TranslationY = -10,
				AutomationId = "SubmittalListRightRoundCheckBox",
				Aspect = Aspect.AspectFit,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Beige
			};
			compareImage.SetBinding(Image.SourceProperty, new Binding("ImageName", BindingMode.TwoWay));
			Grid.SetColumn(compareImage, 1);

			var compareLabel = CreateFooterLabel("Compare");
			compareLabel.Margin = new Thickness(20, 0);

			// Compare passes the item's ReqSubID to ImageSelectedCommand on the list's
			// BindingContext.
			var compareButton = CreateFooterButton(1, "BindingContext.ImageSelectedCommand", new Binding("ReqSubID"), compareImage, compareLabel);

			var detailsArrow = new ImageButton
			{
				TranslationY = -10,
				Scale = 0.4,
				Style = GetStyle("panelContainer_button"),
				Source = "blue_right_arrow.png",
				AutomationId = "ManageSubmittalsRightArrowImageButton"
			};
			Grid.SetColumn(detailsArrow, 1);

			// Details passes the whole item to SelectedSubmittalCommand, using the "." binding
			// path.
			var detailsButton = CreateFooterButton(2, "BindingContext.SelectedSubmittalCommand", new Binding("."), detailsArrow, CreateFooterLabel("Details"));

			var footer = new Grid { Style = GetStyle("panelContainer_dataGridFooter_2") };
			Grid.SetRow(footer, 2);
			footer.Children.Add(compareButton);
			footer.Children.Add(detailsButton);

			var container = new Grid { Style = GetStyle("panelContainer_grid_2") };
			container.Children.Add(details);
			container.Children.Add(divider);
			container.Children.Add(footer);

			return new ContentView
			{
				Style = GetStyle("collectionLayout"),
				Content = new Frame
				{
					Style = GetStyle("panelContainer_frameBlue"),
					Content = container
				}
			};
		}

		private Label CreateDataLabel(int row, string automationId, FormattedString text)
		{
			var label = new Label
			{
				Style = GetStyle("panelDataTextLabel"),
				AutomationId = automationId,
				FormattedText = text
			};
			Grid.SetRow(label, row);
			return label;
		}

		private FormattedString CreateTitleValueText(string titleKey, string valuePath)
		{
			var text = new FormattedString();
			text.Spans.Add(new Span { Text = Translate(titleKey, true), Style = GetStyle("ApproveSpan") });
			text.Spans.Add(CreateTrimmedSpan(valuePath));
			return text;
		}

		private Span CreateTrimmedSpan(string path)
		{
			var span = new Span();
			// The converter is looked up by key through FindResource each time a span is built.
			span.SetBinding(Span.TextProperty, new Binding(path, converter: (IValueConverter)FindResource("TrimStringConverter")));
			return span;
		}

		/// <summary>
		/// Placed in column 1, beside the 1-wide divider column of the footer button grid.
		/// </summary>
		private Label CreateFooterLabel(string textKey)
		{
			var label = new Label
			{
				Text = (string)Translate(textKey),
				Style = GetStyle("panelData_labelButton"),
				TextColor = FooterButtonTextColor
			};
			Grid.SetColumn(label, 1);
			return label;
		}

		/// <summary>
		/// The command path is evaluated with the CollectionView as source, so "BindingContext.X"
		/// reaches the page's view model instead of the item. The parameter binding has no source
		/// and so resolves against the item.
		/// </summary>
		private Frame CreateFooterButton(int column, string commandPath, Binding parameterBinding, params View[] views)
		{
			var frame = new Frame { Style = GetStyle("panelContainer_dataGridFooter_buttonFrame") };
			Grid.SetColumn(frame, column);

			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this.FindByName<Element>("SubmittalsListPage")));
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, parameterBinding);
			frame.GestureRecognizers.Add(tap);

			var content = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = new GridLength(1) },
					new ColumnDefinition { Width = GridLength.Star }
				},
				ColumnSpacing = 0
			};
			content.Children.Add(new BoxView { Style = GetStyle("panelContainer_dataGridFooter_dividerBlue") });
			// Callers place every view in column 1, so the image or arrow and its label overlap in
			// the same cell.
			foreach (var view in views)
			{
				content.Children.Add(view);
			}

			frame.Content = content;
			return frame;
		}

		/// <summary>
		/// Passing true sets IsTitle on the extension, as used by CreateTitleValueText. Otherwise
		/// the extension keeps its default.
		/// </summary>
		private static string Translate(string key, bool isTitle = false)
		{
			var extension = new TranslateExtension { Text = key };
			if (isTitle)
			{
				extension.IsTitle = true;
			}
			return (string)((IMarkupExtension)extension).ProvideValue(null);
		}

		private Style GetStyle(string key)
		{
			return (Style)FindResource(key);
		}

		/// <summary>
		/// Returns the first match found, starting from this view and moving up through each
		/// parent's own Resources before the application's resources, so a nearer definition
		/// overrides an application-wide one. Returns null when no dictionary has the key.
		/// </summary>
		private object FindResource(string key)
		{
			for (Element element = this; element != null; element = element.Parent)
			{
				if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out object value))
				{
					return value;
				}
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
			{
				return applicationValue;
			}
			return null;
		}
    }
}
