using CalbeNex.ContentViews;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.Views
{
    public partial class CandidateViewScorePage : ContentView
    {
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

            var competencyLoader = new zk { root = this };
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

        private sealed partial class zk
        {
            internal object[] parentValues;
            internal CandidateViewScorePage root;
        }
    }
}
