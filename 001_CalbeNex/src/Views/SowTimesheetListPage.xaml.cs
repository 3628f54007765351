using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SowTimesheetListPage : ContentView
    {
        private SowTimesheetListPage ViewTimesheetPage;

        public SowTimesheetListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole page in code; the footer command binds through this page's
        /// BindingContext, so ViewTimesheetPage is assigned before that binding is created.
        /// </summary>
        private void InitializeComponent()
        {
            ViewTimesheetPage = this;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            StyleId = "viewsowtimesheetlistpage";

            var headerGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Padding = new Thickness(22, 22, 22, 0)
            };

            // Success message panel
            var messageView = new ContentView();
            messageView.SetBinding(IsVisibleProperty, "IsVisibleMessage");
            Grid.SetRow(messageView, 0);

            var messageFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frameGreen"]
            };
            var messageLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["panelContainer_layout_2"]
            };
            var successTitleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["modalPanelTextSuccessTitle"],
                Text = "Success!"
            };
            messageLayout.Children.Add(successTitleLabel);
            var messageLabel = new Label
            {
                Style = (Style)Application.Current.Resources["modalPanelTextSuccess"]
            };
            messageLabel.SetBinding(Label.TextProperty, "DisplayMessage");
            messageLayout.Children.Add(messageLabel);
            messageFrame.Content = messageLayout;
            messageView.Content = messageFrame;
            headerGrid.Children.Add(messageView);

            // Actions row
            var actionsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnSpacing = 10,
                Margin = new Thickness(0)
            };
            Grid.SetRow(actionsGrid, 1);

            var selectAllGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(22) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnSpacing = 10
            };
            selectAllGrid.SetBinding(IsVisibleProperty, "IsSelectAllTimesheetVisible");
            var selectAllTap = new TapGestureRecognizer();
            selectAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectAllCommand");
            selectAllGrid.GestureRecognizers.Add(selectAllTap);

            var selectAllCheck = new CheckUncheckedGreenCircle();
            selectAllCheck.SetBinding(CheckUncheckedGreenCircle.IsCheckedProperty, "IsSelectAllTimesheet");
            selectAllGrid.Children.Add(selectAllCheck);

            var selectLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Select" }).ProvideValue(null),
                Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                Padding = new Thickness(0)
            };
            Grid.SetColumn(selectLabel, 1);
            selectAllGrid.Children.Add(selectLabel);
            actionsGrid.Children.Add(selectAllGrid);

            var addTimesheetButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"]
            };
            addTimesheetButton.SetBinding(Button.CommandProperty, "AddTimesheetCommand");
            addTimesheetButton.SetBinding(IsVisibleProperty, "IsAddTimesheetVisible");
            Grid.SetColumn(addTimesheetButton, 1);
            addTimesheetButton.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "LBL_ADDTIMESHEET" }).ProvideValue(null);
            actionsGrid.Children.Add(addTimesheetButton);

            var searchFrame = new Frame();
            Grid.SetColumn(searchFrame, 2);
            searchFrame.Style = (Style)Application.Current.Resources["formPage_buttonIcon"];
            searchFrame.HasShadow = false;
            searchFrame.Padding = new Thickness(0);
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchCommand");
            searchFrame.GestureRecognizers.Add(searchTap);
            searchFrame.Content = new Image
            {
                Source = "icon_search_big_2x",
                Scale = 1.2
            };
            actionsGrid.Children.Add(searchFrame);
            headerGrid.Children.Add(actionsGrid);

            // Timesheet list
            var timesheetList = new CollectionView();
            timesheetList.SetBinding(ItemsView.ItemsSourceProperty, "SowTimesheetList");
            timesheetList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedTimesheetItem");
            timesheetList.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            timesheetList.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            timesheetList.Style = (Style)Application.Current.Resources["screenBody_collectionView"];
            timesheetList.ItemTemplate = new DataTemplate(LoadDataTemplate);

            // Footer
            var editSelectionsButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"]
            };
            editSelectionsButton.SetBinding(IsEnabledProperty, "IsSelectAllTimesheetVisible");
            editSelectionsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.EditSelectionCommand", source: ViewTimesheetPage));
            editSelectionsButton.TextColor = Color.FromHex("#444444");
            editSelectionsButton.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Edit_Selections" }).ProvideValue(null);
            var footerView = new ContentView { Content = editSelectionsButton };

            Content = new BaseListWithoutNavHeaderView
            {
                Header = headerGrid,
                Body = timesheetList,
                FooterButtons = footerView
            };
        }
    }
}
