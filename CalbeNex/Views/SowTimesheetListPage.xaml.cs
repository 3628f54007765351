/*
 * Builds a timesheet list view entirely in code: a header with a success panel and an actions row
 * (select all, add timesheet, search), a CollectionView body, and an edit-selections footer, all
 * placed into a BaseListWithoutNavHeaderView. Header, list and footer bindings resolve against the
 * view's inherited BindingContext. Each row is built by LoadDataTemplate from CreateFieldLabel and
 * CreateCommandGesture, and its commands reach that same BindingContext through ViewTimesheetPage.
 */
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
        /// <summary>
        /// Holds this view so bindings made inside row templates can use it as their source; it
        /// stays null until InitializeComponent assigns it.
        /// </summary>
        private SowTimesheetListPage ViewTimesheetPage;

        public SowTimesheetListPage()
        {
            // Runs the code-built layout below, which assigns ViewTimesheetPage before any binding
            // uses it.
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

        /// <summary>
        /// Builds one timesheet row; field bindings resolve against the row's SOWTimesheetList,
        /// command bindings go through this page's BindingContext with the row as parameter.
        /// </summary>
        private object LoadDataTemplate()
        {
            // The columns hold the 22-wide selection circle, the star-sized field stack and the
            // auto-sized More button.
            var rowGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(22) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10,
                Style = (Style)Application.Current.Resources["panelContainer_grid_2"]
            };

            var selectCheck = new CheckUncheckedGreenCircle { VerticalOptions = LayoutOptions.Start };
            selectCheck.SetBinding(CheckUncheckedGreenCircle.IsCheckedProperty, "IsSelected");
            selectCheck.SetBinding(IsVisibleProperty, "IsCheckboxVisible");
            // The check mirrors the item's IsSelected, and tapping it runs the page's
            // SelectCommand with the row item.
            selectCheck.GestureRecognizers.Add(CreateCommandGesture("BindingContext.SelectCommand"));
            rowGrid.Children.Add(selectCheck);

            var fieldsLayout = new StackLayout { Spacing = 4 };
            // A tap anywhere on the field stack sends the row item to DetailPageCommand.
            fieldsLayout.GestureRecognizers.Add(CreateCommandGesture("BindingContext.DetailPageCommand"));
            fieldsLayout.Children.Add(CreateFieldLabel("Timesheet_ID", "TimesheetID", null));
            fieldsLayout.Children.Add(CreateFieldLabel("Resource_Name", "Resource", null));
            fieldsLayout.Children.Add(CreateFieldLabel("Engagement_Name", "EngagementName", null));
            // Only the period date gets a format string (day, three-letter month, four-digit
            // year); the other fields pass null and show the bound value as is.
            fieldsLayout.Children.Add(CreateFieldLabel("Period_Ending_Date", "TimesheetEndingDate", "{0:dd-MMM-yyyy}"));
            fieldsLayout.Children.Add(CreateFieldLabel("Status", "TimesheetStatusName", null));
            var totalUnitsLabel = CreateFieldLabel("SOW_TOT_UNIT", "TotalUnits", null);
            // The units label carries its own TotalUnitCommand gesture, on top of the stack's
            // detail gesture.
            totalUnitsLabel.GestureRecognizers.Add(CreateCommandGesture("BindingContext.TotalUnitCommand"));
            fieldsLayout.Children.Add(totalUnitsLabel);
            Grid.SetColumn(fieldsLayout, 1);
            rowGrid.Children.Add(fieldsLayout);

            var moreButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                VerticalOptions = LayoutOptions.Start,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "More" }).ProvideValue(null)
            };
            moreButton.SetBinding(IsVisibleProperty, "IsMoreActionVisible");
            moreButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MoreActionsCommand", source: ViewTimesheetPage));
            // "." passes the whole row item to MoreActionsCommand.
            moreButton.SetBinding(Button.CommandParameterProperty, ".");
            Grid.SetColumn(moreButton, 2);
            rowGrid.Children.Add(moreButton);

            // Each call returns new views, so every realized row gets its own frame and
            // recognizers.
            return new ContentView
            {
                Style = (Style)Application.Current.Resources["collectionLayout"],
                Content = new Frame
                {
                    Style = (Style)Application.Current.Resources["panelContainer_frameWhite"],
                    Content = rowGrid
                }
            };
        }

        /// <summary>
        /// A "title: value" label of the row, as in the other timesheet lists.
        /// </summary>
        private Label CreateFieldLabel(string titleKey, string valuePath, string stringFormat)
        {
            var valueSpan = new Span();
            // With a null stringFormat, the value is shown without formatting.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, stringFormat: stringFormat));
            return new Label
            {
                Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            // The translated title comes first, styled apart from the value span
                            // that follows it.
                            Text = (string)((IMarkupExtension)new TranslateExtension { Text = titleKey, IsTitle = true }).ProvideValue(null),
                            Style = (Style)Application.Current.Resources["ApproveSpan"]
                        },
                        valueSpan
                    }
                }
            };
        }

        /// <summary>
        /// commandPath must start with "BindingContext." because it is resolved on
        /// ViewTimesheetPage.
        /// </summary>
        private TapGestureRecognizer CreateCommandGesture(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ViewTimesheetPage));
            // "." binds to the gesture's own context, which is the row item, so the tapped row is
            // the parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }
    }
}
