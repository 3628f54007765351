using CalbeNex.Common.ViewModels.InAppMessage;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace CalbeNex.Views
{
    public partial class MessageCenterListPage : ContentPage
    {
        public MessageCenterListPage()
        {
            // Set before the view model is built, since it may read this value.
            AppConstants.ScreenFrom = (int)ScreenFromEnum.ClassicMode;

            InitializeComponent();
            BindingContext = new MessageCenterListViewModel(this);
        }

        private void InitializeComponent()
        {
            MessageCenter = this;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var listView = new BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView();

            // Header
            var header = new ContentView();
            header.SetBinding(ContentView.ContentProperty, "MessageCenterHeaderGrid");
            listView.Header = header;

            // Body
            MessageCenterList = new CollectionView();
            MessageCenterList.SetBinding(ItemsView.ItemsSourceProperty, "MessageInfoList");
            MessageCenterList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedMessageInfo");
            MessageCenterList.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            MessageCenterList.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            MessageCenterList.Style = GetStyle("screenBody_collectionView");

            var templateLoader = new MessageItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, MessageCenterList, listView, this };
            MessageCenterList.ItemTemplate = itemTemplate;
            MessageCenterList.Footer = new StackLayout { Padding = new Thickness(0, 40) };
            listView.Body = MessageCenterList;

            // Footer buttons
            var filterGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0)
            };

            filterGrid.Children.Add(CreateFilterLabel(0, "MessageCenterListEnableAllButton", "All", "EnableAllButton", 1));

            var allSeparator = new BoxView { Style = GetStyle("SeperaterLine") };
            Grid.SetColumn(allSeparator, 0);
            filterGrid.Children.Add(allSeparator);

            filterGrid.Children.Add(CreateFilterLabel(1, "MessageCenterListUnreadButton", "Unread", "EnableUnreadButton", 2));

            var unreadSeparator = new BoxView { Style = GetStyle("SeperaterLine") };
            Grid.SetColumn(unreadSeparator, 1);
            filterGrid.Children.Add(unreadSeparator);

            filterGrid.Children.Add(CreateFilterLabel(2, "MessageCenterListSentButton", "Sent", "EnableSentButton", 3));

            var filterFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HasShadow = false,
                HeightRequest = 38,
                BorderColor = Color.FromHex("#B5B5B5"),
                HorizontalOptions = LayoutOptions.Start,
                CornerRadius = 19,
                IsClippedToBounds = true,
                Content = filterGrid
            };

            var newMessageButton = new Button { Style = GetStyle("formPage_buttonPrimary") };
            Grid.SetColumn(newMessageButton, 1);
            newMessageButton.Text = (string)Translate("New_Message", newMessageButton, Button.TextProperty);
            newMessageButton.SetBinding(Button.CommandProperty, "NewMessageCommand");

            var footerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnSpacing = 16,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            footerGrid.Children.Add(filterFrame);
            footerGrid.Children.Add(newMessageButton);

            var footerButtons = new StackLayout();
            footerButtons.Children.Add(footerGrid);
            listView.FooterButtons = footerButtons;

            // Confirm popup
            menuFrame = new Frame
            {
                Style = GetStyle("modalPanelDefault"),
                VerticalOptions = LayoutOptions.Start,
                TranslationY = 200
            };

            var popupHeaderGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = 48 } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 48 }
                },
                ColumnSpacing = 0
            };

            var popupTitle = new Label { Style = GetStyle("modalPanelTitle") };
            popupTitle.Text = (string)Translate("Confirm_BTN", popupTitle, Label.TextProperty);
            popupHeaderGrid.Children.Add(popupTitle);

            var closeButton = new ImageButton { Style = GetStyle("modalPanelHeaderNav_Close") };
            Grid.SetColumn(closeButton, 1);
            closeButton.SetBinding(ImageButton.CommandProperty, "DismissCancelCommand");
            popupHeaderGrid.Children.Add(closeButton);

            var divider = new Line
            {
                Style = GetStyle("modalHeaderDivideLine"),
                Stroke = new SolidColorBrush(Color.FromHex("#BBBBBB")),
                TranslationY = -7
            };

            var popupMessage = new Label { Style = GetStyle("modalPanelText") };
            popupMessage.Text = (string)Translate("DismissMessage", popupMessage, Label.TextProperty);

            var popupButtonsGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 16,
                Margin = new Thickness(0, 30, 0, 0)
            };

            var noButton = new Button { Style = GetStyle("loginButton"), Margin = new Thickness(0) };
            noButton.Text = (string)Translate("No", noButton, Button.TextProperty);
            noButton.SetBinding(Button.CommandProperty, "DismissCancelCommand");
            popupButtonsGrid.Children.Add(noButton);

            var yesButton = new Button { Style = GetStyle("loginButtonPrimary"), Margin = new Thickness(0) };
            Grid.SetColumn(yesButton, 1);
            yesButton.Text = (string)Translate("Yes", yesButton, Button.TextProperty);
            yesButton.SetBinding(Button.CommandProperty, "DismissProceedCommand");
            popupButtonsGrid.Children.Add(yesButton);

            var popupBodyStack = new StackLayout();
            popupBodyStack.Children.Add(popupMessage);
            popupBodyStack.Children.Add(popupButtonsGrid);

            var popupBody = new ContentView
            {
                Style = GetStyle("modalPanelBody_hasFooter"),
                Content = popupBodyStack
            };

            var popupStack = new StackLayout();
            popupStack.Children.Add(popupHeaderGrid);
            popupStack.Children.Add(divider);
            popupStack.Children.Add(popupBody);

            menuFrame.Content = popupStack;
            listView.ConfirmPopup = menuFrame;

            Content = listView;
        }

        private Label CreateFilterLabel(int column, string automationId, string textKey, string enabledPath, int filter)
        {
            var label = new Label { AutomationId = automationId, Style = GetStyle("FooterButtonsLabel") };
            Grid.SetColumn(label, column);
            label.FormattedText = (FormattedString)Translate(textKey, label, Label.FormattedTextProperty);

            // The trigger compares the bound value with the string "true", so it fires only when
            // the bound property yields that exact text; a bool true would not match.
            var selectedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(enabledPath, BindingMode.TwoWay),
                Value = "true"
            };
            selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#B5B5B5") });
            selectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            label.Triggers.Add(selectedTrigger);

            // The filter number (1 all, 2 unread, 3 sent) reaches QuickFilterCommand as a boxed
            // int, so the command must accept an int parameter.
            var tap = new TapGestureRecognizer { CommandParameter = filter };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("QuickFilterCommand", BindingMode.TwoWay));
            label.GestureRecognizers.Add(tap);

            return label;
        }

        private static Style GetStyle(string key)
        {
            // Throws if the key is absent from application resources.
            return (Style)Application.Current.Resources[key];
        }

        private static object Translate(string key, BindableObject target, BindableProperty property)
        {
            var serviceProvider = new XamlServiceProvider();
            // TranslateExtension reads its target object and property from this provider, so the
            // result fits the property it is assigned to, such as FormattedText here.
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target }, property, null));
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(serviceProvider);
        }
    }
}
