using CalbeNex.ContentViews;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class ManageSubmittalsListPage : ContentView
    {
        internal ManageSubmittalsListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the view in code, registering names so lookups by "ManageSubmittalsList" and
        /// "SubmittalsListPage" resolve.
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
            noResultLabel.FormattedText = (FormattedString)Translate("No_Result");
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
        /// Passes a null service provider, so this only works while TranslateExtension.ProvideValue
        /// reads just its Text key and ignores the provider.
        /// </summary>
        private static object Translate(string key)
        {
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
