using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    public partial class ViewAllCandidatePage : ContentPage
    {
        /// <summary>
        /// Kept as a field so other page code can reach the candidate list.
        /// </summary>
        private CollectionView listpage;

        /// <summary>
        /// Builds the page in code; binding paths expect a view model exposing these property
        /// names.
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
            grid.Children.Add(separatorLine);

            var noResultLabel = new Label
            {
                FormattedText = (FormattedString)new TranslateExtension { Text = "No_Result" }.ProvideValue(null),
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
                ItemTemplate = new DataTemplate(LoadCandidateTemplate),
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
    }
}
