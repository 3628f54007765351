/*
 * Builds the message center screen entirely in code: a list container with a header, a
 * CollectionView body, footer buttons and a Yes/No confirmation popup, with every binding path
 * resolved against the page's BindingContext. The body lists MessageInfoList and asks for more
 * items through ItemTresholdReachedCommand when the remaining-items threshold is reached. Each row
 * is built by LoadDataTemplate through a small loader object. Row taps bind to commands on the
 * CollectionView's BindingContext and pass the row item as parameter. Texts come from
 * TranslateExtension called by hand, and styles from page or application resources.
 */
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using System;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using CalbeNex.ViewModels;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class MessageCenterListPage : ContentPage
    {
        private MessageCenterListPage MessageCenter;
        /// <summary>
        /// The message list. It is also the binding source for every row tap in
        /// CreateCommandGesture, so it must be assigned before rows are built.
        /// </summary>
        private CollectionView MessageCenterList;

        public MessageCenterListPage()
        {
            // Writes to shared static state that the current screen came from classic mode; this
            // runs on every construction, before the UI exists.
            AppConstants.ScreenFrom = (int)ScreenFromEnum.ClassicMode;

            InitializeComponent();
        }

        /// <summary>
        /// Item template loader of the message list; builds each row with the page's
        /// LoadDataTemplate.
        /// </summary>
        private sealed class MessageItemTemplateLoader
        {
            /// <summary>
            /// Holds the item template, the list, the list container and the page. It is filled in
            /// after the DataTemplate is created, because the template needs this loader first.
            /// </summary>
            internal object[] parentValues;
            internal MessageCenterListPage root;

            /// <summary>
            /// Used as the DataTemplate factory, so each call builds a fresh, separate row view
            /// tree.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }

        /// <summary>
        /// Order matters here: MessageCenterList is created and assigned before its ItemTemplate is
        /// set, so rows built later have a non-null source for their command bindings.
        /// </summary>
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
            var menuFrame = new Frame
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

        /// <summary>
        /// Builds one quick-filter pill. For example, the Unread pill goes in column 1, is
        /// highlighted while EnableUnreadButton matches "true", and on tap sends 2 to
        /// QuickFilterCommand; All sends 1 and Sent sends 3.
        /// </summary>
        private Label CreateFilterLabel(int column, string automationId, string textKey, string enabledPath, int filter)
        {
            var label = new Label { AutomationId = automationId, Style = GetStyle("FooterButtonsLabel") };
            Grid.SetColumn(label, column);
            label.FormattedText = (FormattedString)Translate(textKey, label, Label.FormattedTextProperty);

            var selectedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(enabledPath, BindingMode.TwoWay),
                Value = "true"
            };
            // These setters apply only while the trigger condition holds; once the flag no longer
            // matches, the label returns to its style's colours.
            selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#B5B5B5") });
            selectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            label.Triggers.Add(selectedTrigger);

            var tap = new TapGestureRecognizer { CommandParameter = filter };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("QuickFilterCommand", BindingMode.TwoWay));
            label.GestureRecognizers.Add(tap);

            return label;
        }

        /// <summary>
        /// Looks only in application resources and casts directly. Unlike FindResource, it has no
        /// page-level lookup and no default fallback for a missing key.
        /// </summary>
        private static Style GetStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        private static object Translate(string key, BindableObject target, BindableProperty property)
        {
            // Supplies the extension with the target element and property, as the XAML loader
            // would. The same key can then give a string for Text or a FormattedString for
            // FormattedText, and callers cast the result accordingly.
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target }, property, null));
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(serviceProvider);
        }

        /// <summary>
        /// Builds one message row. Bindings without a Source resolve against the row's item, while
        /// commands go through CreateCommandGesture to reach the page-level context.
        /// </summary>
        private object LoadDataTemplate()
        {
            var detailFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 4f,
                BorderColor = Color.FromHex("#66BBBBBB"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10d, 8d),
                Margin = new Thickness(0d)
            };
            // Tapping the subject area runs the same detail command as the View footer button.
            detailFrame.GestureRecognizers.Add(CreateCommandGesture("BindingContext.DetailPageCommand"));

            var messageImage = new Image
            {
                Scale = 1d,
                HeightRequest = 20d,
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // The icon collapses when IsImageDisplay is false, and its Auto-width column 0 then
            // shrinks so the subject takes the row's width.
            messageImage.SetBinding(IsVisibleProperty, "IsImageDisplay");
            messageImage.SetBinding(Image.SourceProperty, "ImageMessage");

            var subjectLabel = new Label { Style = FindResource<Style>("MessageHeaderTitle") };
            Grid.SetColumn(subjectLabel, 1);
            subjectLabel.SetBinding(Label.TextColorProperty, "LabelTextColor");
            subjectLabel.SetBinding(Label.TextProperty, "Subject");

            var subjectGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d)
            };
            subjectGrid.Children.Add(messageImage);
            subjectGrid.Children.Add(subjectLabel);
            detailFrame.Content = subjectGrid;

            var dateLabel = new Label { Style = FindResource<Style>("MessageDateStyle") };
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetBinding(Label.TextColorProperty, "LabelTextColor");
            dateLabel.SetBinding(Label.TextProperty, "CreatedDate");

            // The subject frame fills the Star column 0 and the date sits in the Auto column 1 on
            // the right, separated by 10 units.
            var headerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d)
            };
            headerGrid.Children.Add(detailFrame);
            headerGrid.Children.Add(dateLabel);

            // Only the value span is bound; the prefix span gets fixed translated text when the
            // row is built.
            var typeValueSpan = new Span { AutomationId = "MessageCenterMessageTypeLabelSpanValue" };
            typeValueSpan.SetBinding(Span.TextProperty, "MessageType");

            var typeLabel = new Label
            {
                AutomationId = "MessageCenterTypeLabel",
                Style = FindResource<Style>("MessageBodyTypeStyle"),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { AutomationId = "MessageCenterMessageTypeLabelSpan", Text = Translate("Type", true) },
                        typeValueSpan
                    }
                }
            };
            // The whole type line, prefix included, is hidden when CanDisplayResourceName is
            // false.
            typeLabel.SetBinding(IsVisibleProperty, "CanDisplayResourceName");
            typeLabel.SetBinding(Label.TextColorProperty, "LabelTypeTextColor");

            var bodyLabel = new Label
            {
                AutomationId = "MessageCenterMessageBodyLabel",
                Style = FindResource<Style>("MessageBodyStyle"),
                TextColor = FindResource<Color>("MessageBodyColor")
            };
            bodyLabel.SetBinding(Label.FormattedTextProperty, "MessageBody");

            var senderValueSpan = new Span { AutomationId = "MessageCenterSenderLabelSpanValue" };
            // OneTime reads Sender when the row's context is applied and ignores later change
            // notifications from the item.
            senderValueSpan.SetBinding(Span.TextProperty, new Binding("Sender", BindingMode.OneTime));

            var senderLabel = new Label
            {
                AutomationId = "MessageCenterMessageSenderLabel",
                Style = FindResource<Style>("MessageSender"),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            AutomationId = "MessageCenterSenderLabelSpan",
                            Text = Translate("Proxy_Sender", true),
                            Style = FindResource<Style>("ApproveSpan")
                        },
                        senderValueSpan
                    }
                }
            };
            // The sender line appears only for messages with a proxy sender.
            senderLabel.SetBinding(IsVisibleProperty, "IsProxySender");

            var contentLayout = new StackLayout { Style = FindResource<Style>("panelContainer_layout_2") };
            contentLayout.Children.Add(headerGrid);
            contentLayout.Children.Add(typeLabel);
            contentLayout.Children.Add(bodyLabel);
            contentLayout.Children.Add(senderLabel);

            // Content sits in row 0, this divider in row 1 and the footer in row 2; the row sizes
            // come from the panelContainer_grid_2 style.
            var divider = new CalbeNex.Controls.ModelHeaderDivider { TranslationY = 6d };
            Grid.SetRow(divider, 1);

            // Dismiss, Reply and View fill footer columns 1, 2 and 3. Dismiss and Reply are shown
            // only when their item flags allow it, and View is always shown.
            var dismissButton = CreateFooterButton(1, "MessageCenterDismissButton", "BindingContext.MessageCenterDismissCommand", "icon_delete_big_2x.png", "Dismiss", new Thickness(20d, 0d));
            dismissButton.SetBinding(IsVisibleProperty, "DismissEnabled");

            var replyButton = CreateFooterButton(2, "MessageCenterReplyButton", "BindingContext.MessageCenterReplyCommand", "icon_reply_big_2x.png", "Reply", new Thickness(20d, 0d));
            replyButton.SetBinding(IsVisibleProperty, "ReplyEnabled");

            // Passing null leaves View's label margin as set by its style, unlike the 20-unit
            // horizontal margins of the other two.
            var viewButton = CreateFooterButton(3, "MessageCenterViewButton", "BindingContext.DetailPageCommand", "icon_arrow_right_big.png", "View", null);

            var footerGrid = new Grid { Style = FindResource<Style>("panelContainer_dataGridFooter_3") };
            Grid.SetRow(footerGrid, 2);
            footerGrid.Children.Add(dismissButton);
            footerGrid.Children.Add(replyButton);
            footerGrid.Children.Add(viewButton);

            var panelGrid = new Grid { Style = FindResource<Style>("panelContainer_grid_2") };
            panelGrid.Children.Add(contentLayout);
            panelGrid.Children.Add(divider);
            panelGrid.Children.Add(footerGrid);

            var panelFrame = new Frame
            {
                Style = FindResource<Style>("panelContainer_frameWhite"),
                Content = panelGrid
            };

            // Wraps the white panel in a Sharpnado shadow container, styled from resources, to
            // draw the row's shadow.
            var shadows = new Sharpnado.Shades.Shadows
            {
                Style = FindResource<Style>("collectionShadowRow"),
                Content = panelFrame
            };

            var rowLayout = new StackLayout { Style = FindResource<Style>("collectionLayoutStackLayout") };
            rowLayout.Children.Add(shadows);
            return rowLayout;
        }

        /// <summary>
        /// Builds one footer action: a 1-unit divider in column 0, with the icon and label overlaid
        /// in column 1. The whole frame is the tap target, and it carries the same AutomationId as
        /// its label.
        /// </summary>
        private Frame CreateFooterButton(int column, string automationId, string commandPath, string iconSource, string text, Thickness? labelMargin)
        {
            // The icon is lifted above the label text by 12 units on phones and 10 on tablets.
            var icon = new Image
            {
                Source = iconSource,
                TranslationY = new OnIdiom<double> { Phone = -12d, Tablet = -10d }
            };
            Grid.SetColumn(icon, 1);

            // Translate returns a string, which FormattedText accepts through FormattedString's
            // implicit conversion from string.
            var label = new Label
            {
                Style = FindResource<Style>("panelData_labelButton"),
                FormattedText = Translate(text),
                AutomationId = automationId
            };
            // The margin is applied only when given; otherwise the style's margin stays.
            if (labelMargin.HasValue)
                label.Margin = labelMargin.Value;
            Grid.SetColumn(label, 1);

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1d) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 0d
            };
            grid.Children.Add(new BoxView { Style = FindResource<Style>("panelContainer_dataGridFooter_divider") });
            grid.Children.Add(icon);
            grid.Children.Add(label);

            var frame = new Frame
            {
                Style = FindResource<Style>("panelContainer_dataGridFooter_buttonFrame"),
                AutomationId = automationId,
                Content = grid
            };
            Grid.SetColumn(frame, column);
            frame.GestureRecognizers.Add(CreateCommandGesture(commandPath));
            return frame;
        }

        private TapGestureRecognizer CreateCommandGesture(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // A path such as "BindingContext.DetailPageCommand" is read from the CollectionView
            // rather than the row, so it reaches the list's context instead of the message item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: MessageCenterList));
            // "." passes the recognizer's own binding context, the tapped row's item, as the
            // command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// Searches page resources first, then application resources. A missing key yields
        /// default(T), and a value of another type fails at the cast.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }

        /// <summary>
        /// Unlike the overload above, this one passes no service provider, so the extension gets no
        /// target information. isTitle is forwarded, and a null result stays null.
        /// </summary>
        private static string Translate(string text, bool isTitle = false)
        {
            var extension = new TranslateExtension { Text = text, IsTitle = isTitle };
            return ((Xamarin.Forms.Xaml.IMarkupExtension)extension).ProvideValue(null)?.ToString();
        }
    }
}
