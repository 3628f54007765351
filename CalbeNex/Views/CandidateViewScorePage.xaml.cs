/*
 * Shows a candidate's scores as two vertical collection views, competencies and certifications,
 * both placed in the single star row of a grid inside a BaseListWithoutNavHeaderView. Visibility
 * bindings pick which list shows. Both lists take their items, incremental-loading command and
 * threshold from the BindingContext. Each list's item template comes from a loader object that
 * gets the page as root and, after the DataTemplate is made, an array of template, list, grid,
 * list view and page. The loader walks that array for resources before the application's.
 * DataTemplate runs the factory only when items are realized, so the array is in place by then.
 */
using CalbeNex.ContentViews;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class CandidateViewScorePage : ContentView
    {
        /// <summary>
        /// Registered under the same name in the page's name scope, so both named lookups and this
        /// field reach the page itself.
        /// </summary>
        private ContentView CandidateViewScoreList;

        public CandidateViewScorePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both lists sit in the grid's single row, so their visibility bindings decide which one
        /// appears.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("CandidateViewScoreList", this);
            CandidateViewScoreList = this;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);
            StyleId = "CandidateViewScorePage";

            var listView = new BaseListWithoutNavHeaderView();

            var grid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var competencies = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["screenBody_collectionView"],
                AutomationId = "CandidateViewScoreCollectionView",
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
            };
            competencies.SetBinding(VisualElement.IsVisibleProperty, "CompatenciesVisibility");
            competencies.SetBinding(ItemsView.ItemsSourceProperty, "Competencies");
            competencies.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            competencies.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");

            var competencyLoader = new ScoreTemplate { root = this };
            var competencyTemplate = new DataTemplate(competencyLoader.LoadDataTemplate);
            competencyLoader.parentValues = new object[] { competencyTemplate, competencies, grid, listView, this };
            competencies.ItemTemplate = competencyTemplate;
            grid.Children.Add(competencies);

            var certifications = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["screenBody_collectionView"],
                AutomationId = "CandidateViewScoreCertificationsCollectionView",
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
            };
            certifications.SetBinding(VisualElement.IsVisibleProperty, "CertificationVisibility");
            certifications.SetBinding(ItemsView.ItemsSourceProperty, "Certifications");
            certifications.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            certifications.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");

            var certificationLoader = new zl { root = this };
            var certificationTemplate = new DataTemplate(certificationLoader.LoadDataTemplate);
            certificationLoader.parentValues = new object[] { certificationTemplate, certifications, grid, listView, this };
            certifications.ItemTemplate = certificationTemplate;
            grid.Children.Add(certifications);

            listView.Body = grid;
            Content = listView;
        }

        private sealed partial class ScoreTemplate
        {
            /// <summary>
            /// Set by InitializeComponent right after the competency template is created, in the
            /// order template, list, grid, list view, page.
            /// </summary>
            internal object[] parentValues;
            internal CandidateViewScorePage root;
        }

		private sealed partial class zl
		{
			internal object[] parentValues;
			internal CandidateViewScorePage root;

			/// <summary>
			/// Runs once per realized certification item. The collection view gives the returned
			/// card that item as its binding context, and the value spans read from it.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var result = new ContentView
				{
					Style = (Style)FindResource("collectionLayout")
				};
				var frame = new Frame
				{
					Style = (Style)FindResource("panelContainer_frameBlue")
				};
				var layout = new Grid
				{
					Style = (Style)FindResource("panelContainer_layout"),
					RowDefinitions = new RowDefinitionCollection
					{
						new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)},
						new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)},
						new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)},
						new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)}
					}
				};
				// The arguments are row, automation id, translation key for the title, and binding
				// path on the item, in that order.
				layout.Children.Add(CreateDataLabel(0, "CandidateViewScoreCertificationsCertificationLabel", "Certifications_Documents", "Certification"));
				layout.Children.Add(CreateDataLabel(1, "CandidateViewScoreCertificationsRequiredLabel", "Required", "Required"));
				layout.Children.Add(CreateDataLabel(2, "CandidateViewScoreCertificationsDocumentTypeLabel", "Document_Type", "DocumentType"));
				layout.Children.Add(CreateDataLabel(3, "CandidateViewScoreCertificationsCandidateDocumentStatusLabel", "Candidate_Document_Status", "CandidateDocumentStatus"));
				frame.Content = layout;
				result.Content = frame;
				return result;
			}

			private Label CreateDataLabel(int row, string automationId, string titleKey, string bindingPath)
			{
				var label = new Label();
				// Rows 0 to 3 match the four auto-height rows of the grid; a fifth label needs a
				// fifth row definition.
				Grid.SetRow(label, row);
				label.Style = (Style)FindResource("panelDataTextLabel");
				label.AutomationId = automationId;
				var formattedString = new FormattedString();
				formattedString.Spans.Add(new Span
				{
					Text = (string)((IMarkupExtension)new TranslateExtension
					{
						Text = titleKey,
						IsTitle = true
					}).ProvideValue(null),
					Style = (Style)FindResource("ApproveSpan")
				});
				var valueSpan = new Span();
				// Each value binds to the card's binding context and is passed through the trim
				// converter, so the values shown come from the item bound to this card.
				valueSpan.SetBinding(Span.TextProperty, new Binding(bindingPath, converter: (IValueConverter)FindResource("TrimStringConverter")));
				formattedString.Spans.Add(valueSpan);
				label.FormattedText = formattedString;
				return label;
			}

			private object FindResource(string key)
			{
				// Resources are searched through the captured parent chain in order, so the first
				// element that defines the key wins over outer ones and over the application.
				foreach (var parent in parentValues)
				{
					// Entries that are not VisualElements, such as the DataTemplate at index 0,
					// are skipped.
					if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
						return value;
				}
				// With no current Application, the lookup falls through to the exception.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
					return applicationValue;
				// A missing key fails the template build at once instead of leaving a control
				// unstyled; every key used here must exist on a parent or the application.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
    }
}
