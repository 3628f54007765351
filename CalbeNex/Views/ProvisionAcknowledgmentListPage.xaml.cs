/*
 * Builds a list page entirely in code: a warning header, a collection of acknowledgment items, a
 * green acknowledge button and two overlay popups, all placed into one shared base view.
 * InitializeComponent creates each piece through a Create* helper and assigns it to a slot of that
 * base view. The item source, selection, visibility flags, popup heights and margins and the
 * commands are binding paths resolved against the page's binding context, so the page keeps no
 * data of its own. Static helpers supply translated text, application-wide styles, per-platform
 * margins and the parts that both popups repeat.
 */
using System;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvisionAcknowledgmentListPage : ContentPage
    {
        // Set by InitializeComponent below; the page is built in code.
        private ContentPage ProvisionAcknowledgment;
        /// <summary>
        /// Assigned in CreateProvisionAcknowledgmentList to the same collection view that becomes
        /// the base view's Body.
        /// </summary>
        private CollectionView ProvisionAcknowledgmentList;

        /// <summary>
        /// The whole visual tree is built synchronously here, so every binding exists before a
        /// binding context is attached.
        /// </summary>
        public ProvisionAcknowledgmentListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Item template loader of the acknowledgment list; builds each item with the page's
        /// LoadDataTemplate.
        /// </summary>
        private sealed class ProvisionAcknowledgmentItemTemplate
        {
            /// <summary>
            /// Filled in CreateProvisionAcknowledgmentList, in this order: the item DataTemplate,
            /// the collection view, the base view and the page.
            /// </summary>
            internal object[] parentValues;
            internal ProvisionAcknowledgmentListPage root;

            /// <summary>
            /// Assigned as the template's LoadTemplate delegate, so it runs each time the
            /// collection view needs a new item view; the work is handed to the page.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }

        /// <summary>
        /// The order matters: the page registers itself in its name scope before any template is
        /// created, so that items can resolve the page's name.
        /// </summary>
        private void InitializeComponent()
        {
            ProvisionAcknowledgment = this;
            // The item template finds the page by this name to bind the page view model's commands.
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ProvisionAcknowledgment", this);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            StyleId = "provisionacknowledgmentlistpage";

            var baseView = new BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView();
            baseView.Header = CreateWarningHeader();
            baseView.Body = CreateProvisionAcknowledgmentList(baseView);
            baseView.FooterButtons = CreateAcknowledgeButton();
            baseView.ConfirmPopup = CreatePopups(baseView);
            Content = baseView;
        }

        /// <summary>
        /// Wraps the project's translate markup extension in code. The key is set as Text, and
        /// ProvideValue is called with a null service provider; its result is cast to string.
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

        /// <summary>
        /// Looks the style up in the application's resource dictionary, not the page's, so the key
        /// must be defined at application level. A resource of another type fails the cast.
        /// </summary>
        private static Style GetStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Picks a margin by runtime platform. Platforms other than iOS and Android get
        /// default(Thickness), which is zero on every side.
        /// </summary>
        private static Thickness OnPlatformMargin(Thickness iOSMargin, Thickness androidMargin)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOSMargin;
                case Device.Android:
                    return androidMargin;
                default:
                    return default(Thickness);
            }
        }

        /// <summary>
        /// The header text is one label made of spans joined with single-space spans. Only the
        /// first span is bound, to ProvisioningItemCountString, and three of the translated parts
        /// are set in the bold font family.
        /// </summary>
        private ContentView CreateWarningHeader()
        {
            var formattedText = new FormattedString();
            var countSpan = new Span();
            // A two-way binding on a span's Text means changes would flow back into the view
            // model's ProvisioningItemCountString property.
            countSpan.SetBinding(Span.TextProperty, "ProvisioningItemCountString", BindingMode.TwoWay);
            formattedText.Spans.Add(countSpan);
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("If_Equipment_Items") });
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("LBL_EQUIPMENT_RECEIVED"), FontFamily = "FontBold" });
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("Toggle_To") });
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("Yes"), FontFamily = "FontBold" });
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("And_Click") });
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("Provising_Warning_Message_Forth_Part"), FontFamily = "FontBold" });

            var warningLabel = new Label
            {
                AutomationId = "ProvisionAcknowledgmentPageWarningTextLabel",
                Style = GetStyle("formPage_readOnlyGroup_data_2"),
                Padding = new Thickness(0),
                Margin = new Thickness(20),
                TextColor = Color.FromRgb(146, 46, 8),
                FontSize = 16,
                FormattedText = formattedText
            };

            var warningFrame = new Frame
            {
                Style = GetStyle("ProvisiongInformativeFrame"),
                Content = warningLabel
            };

            var header = new ContentView { Content = warningFrame };
            // The whole warning, frame included, is shown or hidden by IsWarningPopUpVisible.
            header.SetBinding(VisualElement.IsVisibleProperty, "IsWarningPopUpVisible");
            return header;
        }

        /// <summary>
        /// Binds the list's items, selection and incremental loading to the view model. When
        /// scrolling brings the view within ItemTreshold items of the end,
        /// ItemTresholdReachedCommand runs so more items can be loaded.
        /// </summary>
        private CollectionView CreateProvisionAcknowledgmentList(BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView baseView)
        {
            var list = new CollectionView { StyleId = "ProvisionAcknowledgmentList" };
            ProvisionAcknowledgmentList = list;
            list.SetBinding(ItemsView.ItemsSourceProperty, "ProvisionAcknowledgments");
            list.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedProvisionAck");
            list.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            list.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            list.Style = GetStyle("screenBody_collectionView");

            // The template is left empty and given a LoadTemplate delegate instead, so each item's
            // view is built on demand by the loader object.
            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ProvisionAcknowledgmentItemTemplate();
            itemTemplateLoader.parentValues = new object[] { itemTemplate, list, baseView, this };
            itemTemplateLoader.root = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            list.ItemTemplate = itemTemplate;
            return list;
        }

        private Button CreateAcknowledgeButton()
        {
            var acknowledgeButton = new Button
            {
                AutomationId = "ProvisionAcknowledgmentListAcknowledgementButton",
                Text = Translate("LBL_CLICK_ACKNOWLEDGE"),
                Style = GetStyle("formPage_buttonGreen")
            };
            // The button holds no click logic; acknowledging is done entirely by the bound
            // AcknowledgeButtonCommand.
            acknowledgeButton.SetBinding(Button.CommandProperty, "AcknowledgeButtonCommand");
            return acknowledgeButton;
        }

        /// <summary>
        /// Both popups are stacked vertically in one layout placed in the base view's ConfirmPopup
        /// slot. Each popup's visibility is bound separately, so neither, one or both may show at a
        /// time.
        /// </summary>
        private StackLayout CreatePopups(BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView baseView)
        {
            var popups = new StackLayout();
            popups.Children.Add(CreateProvisioningPopup());
            popups.Children.Add(CreateConfirmationPopup(popups, baseView));
            return popups;
        }

        /// <summary>
        /// The returned label has no grid position set, so it lands in row 0, column 0 of the popup
        /// grid. Its text is set by the caller: bound in one popup, translated in the other.
        /// </summary>
        private static Label CreatePopupTitleLabel()
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = "FontMedium",
                Margin = new Thickness(17, 0, 0, 0),
                FontSize = 18,
                TextColor = Color.FromRgb(41, 63, 150)
            };
        }

        /// <summary>
        /// Both popups use this close button at row 0, column 1. Both bind to the same
        /// PopupCancelTapped command, so closing either one goes through the same view-model
        /// handler.
        /// </summary>
        private static ImageButton CreatePopupCloseButton()
        {
            var closeButton = new ImageButton
            {
                AutomationId = "ProvisionAcknowledgmentListPopupCancelButton",
                Style = GetStyle("modalPanelHeaderNav_Close"),
                HorizontalOptions = LayoutOptions.End
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "PopupCancelTapped");
            Grid.SetRow(closeButton, 0);
            Grid.SetColumn(closeButton, 1);
            return closeButton;
        }

        /// <summary>
        /// A 12 by 12 box with corner radius 6 draws as a circle. The 14-unit top and bottom
        /// margins make it 14 + 12 + 14 = 40 units tall, which fits the 50-unit date rows.
        /// </summary>
        private static BoxView CreateStatusDot(int row)
        {
            var dot = new BoxView
            {
                BackgroundColor = Color.FromRgb(124, 124, 124),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 12,
                WidthRequest = 12,
                CornerRadius = new CornerRadius(6),
                Margin = new Thickness(10, 14, 0, 14)
            };
            Grid.SetRow(dot, row);
            Grid.SetColumn(dot, 0);
            return dot;
        }

        /// <summary>
        /// The separator has no height request and is aligned to the bottom of its row. It spans
        /// both columns, so it runs under the dot and the label.
        /// </summary>
        private static BoxView CreateRowSeparator(int row)
        {
            var separator = new BoxView
            {
                BackgroundColor = Color.FromRgb(187, 187, 187),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Opacity = 0.6
            };
            Grid.SetRow(separator, row);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 2);
            return separator;
        }

        /// <summary>
        /// The label shows the title (translated as a title), two spaces, then the date bound from
        /// datePath in a 16-point span. It is placed in column 1, beside the status dot in column
        /// 0.
        /// </summary>
        private static Label CreateDateLabel(int row, string automationId, string titleKey, string datePath)
        {
            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = Translate(titleKey, true) });
            formattedText.Spans.Add(new Span { Text = "  " });
            var dateSpan = new Span { FontSize = 16 };
            dateSpan.SetBinding(Span.TextProperty, datePath);
            formattedText.Spans.Add(dateSpan);

            var dateLabel = new Label
            {
                AutomationId = automationId,
                Margin = new Thickness(5, 14, 0, 14),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                FontSize = 16,
                FontFamily = "FontMedium",
                VerticalOptions = LayoutOptions.FillAndExpand,
                FormattedText = formattedText
            };
            Grid.SetRow(dateLabel, row);
            Grid.SetColumn(dateLabel, 1);
            return dateLabel;
        }

        /// <summary>
        /// The popup grid has a 45-unit title row, an auto-height divider row and a star row that
        /// holds the dates grid. Its second column is 60 units wide for the close button.
        /// </summary>
        private ContentView CreateProvisioningPopup()
        {
            var popupGrid = new Grid();
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var titleLabel = CreatePopupTitleLabel();
            titleLabel.SetBinding(Label.TextProperty, "NameCaption");
            popupGrid.Children.Add(titleLabel);

            popupGrid.Children.Add(CreatePopupCloseButton());

            var divider = new ModelHeaderDivider();
            Grid.SetRow(divider, 1);
            Grid.SetColumnSpan(divider, 2);
            popupGrid.Children.Add(divider);

            // The dates grid has seven rows in this order: start date (50), separator (1),
            // effective date, its separator, end date (50), separator (1), and 100 units of blank
            // space.
            var datesGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(17, 0, 17, 0),
                ColumnSpacing = 5
            };
            Grid.SetRow(datesGrid, 2);
            Grid.SetColumnSpan(datesGrid, 2);
            datesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            datesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            var effectiveDateRow = new RowDefinition();
            // The effective-date row heights come from RowHeight and BoxViewHeight, not from
            // content. Hiding the label and separator through IsNotRootProject does not collapse
            // the row unless the view model also changes these heights.
            effectiveDateRow.SetBinding(RowDefinition.HeightProperty, "RowHeight", BindingMode.TwoWay);
            datesGrid.RowDefinitions.Add(effectiveDateRow);
            var effectiveSeparatorRow = new RowDefinition();
            effectiveSeparatorRow.SetBinding(RowDefinition.HeightProperty, "BoxViewHeight", BindingMode.TwoWay);
            datesGrid.RowDefinitions.Add(effectiveSeparatorRow);
            datesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            datesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            datesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            datesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            datesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            datesGrid.Children.Add(CreateStatusDot(0));
            datesGrid.Children.Add(CreateDateLabel(0, "ProvisionAcknowledgmentListStartDateLabel", "Start_Date", "StartDate"));
            datesGrid.Children.Add(CreateRowSeparator(1));

            // This dot is not bound to IsNotRootProject, unlike the label and separator in the
            // same row.
            datesGrid.Children.Add(CreateStatusDot(2));
            var effectiveDateLabel = CreateDateLabel(2, "ProvisionAcknowledgmentListEffectiveStartDateLabel", "LBL_EFFECTIVE_START_PROVISIONING", "EffectStartDate");
            effectiveDateLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNotRootProject");
            datesGrid.Children.Add(effectiveDateLabel);
            var effectiveSeparator = CreateRowSeparator(3);
            effectiveSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsNotRootProject");
            datesGrid.Children.Add(effectiveSeparator);

            datesGrid.Children.Add(CreateStatusDot(4));
            datesGrid.Children.Add(CreateDateLabel(4, "ProvisionAcknowledgmentListEndDateLabel", "End_Date", "EndDate"));
            datesGrid.Children.Add(CreateRowSeparator(5));

            var bottomSpace = new ContentView { BackgroundColor = Color.FromRgb(255, 255, 255) };
            Grid.SetRow(bottomSpace, 6);
            Grid.SetColumn(bottomSpace, 0);
            Grid.SetColumnSpan(bottomSpace, 2);
            datesGrid.Children.Add(bottomSpace);

            popupGrid.Children.Add(datesGrid);

            var popupFrame = new Frame
            {
                CornerRadius = 4,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                HasShadow = false,
                Content = popupGrid
            };
            // Height and margin are both set by the view model, so the popup's size depends on
            // ProvisioningPopUpHeight and not on its content.
            popupFrame.SetBinding(VisualElement.HeightRequestProperty, "ProvisioningPopUpHeight");
            popupFrame.SetBinding(View.MarginProperty, "PopupMargin");

            var popup = new ContentView
            {
                Margin = OnPlatformMargin(new Thickness(0, -40, 0, -80), new Thickness(0, -60, 0, -80)),
                Content = popupFrame
            };
            popup.SetBinding(VisualElement.IsVisibleProperty, "IsProvisiongingPopUpVisible", BindingMode.TwoWay);
            return popup;
        }

        /// <summary>
        /// The confirmation popup asks the user to choose from a list of options and then answer No
        /// or Yes. Its option template keeps references to every enclosing element, from the list
        /// up to the page.
        /// </summary>
        private ContentView CreateConfirmationPopup(StackLayout popups, BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView baseView)
        {
            var popup = new ContentView
            {
                Margin = OnPlatformMargin(new Thickness(0, -40, 0, 10), new Thickness(0, -40, 0, 10))
            };
            popup.SetBinding(VisualElement.IsVisibleProperty, "IsConfirmationPopUpVisible", BindingMode.TwoWay);

            var popupFrame = new Frame
            {
                CornerRadius = 4,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                HasShadow = false
            };
            popupFrame.SetBinding(VisualElement.HeightRequestProperty, "ConfimationPopUpHeight", BindingMode.TwoWay);
            popupFrame.SetBinding(View.MarginProperty, "PopupMargin");

            // Rows in order: title (45), divider (auto), message (auto), option list (star), an
            // empty zero-height row and the footer (60). The two equal star columns give the title
            // and the close button half the width each.
            var popupGrid = new Grid { VerticalOptions = LayoutOptions.CenterAndExpand };
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = CreatePopupTitleLabel();
            titleLabel.Text = Translate("Confirm");
            popupGrid.Children.Add(titleLabel);

            popupGrid.Children.Add(CreatePopupCloseButton());

            var divider = new ModelHeaderDivider { Margin = new Thickness(0) };
            Grid.SetRow(divider, 1);
            Grid.SetColumnSpan(divider, 2);
            popupGrid.Children.Add(divider);

            var messageLabel = new Label
            {
                Text = Translate("Ack_Confimation_Message"),
                TextColor = Color.FromRgb(68, 68, 68),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = "FontRegular",
                Margin = new Thickness(17, 10, 10, 0),
                FontSize = 15
            };
            Grid.SetRow(messageLabel, 2);
            Grid.SetColumnSpan(messageLabel, 2);
            popupGrid.Children.Add(messageLabel);

            // With 51-unit rows in a 150-unit height, two options show in full and the third is
            // cut off (150 / 51 ≈ 2.9), so a longer list must scroll.
            var optionList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = 150,
                RowHeight = 51,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(optionList, 3);
            Grid.SetColumnSpan(optionList, 2);
            // The option list's items come from SelectedNoOrYesProvisionAck through a two-way
            // binding.
            optionList.SetBinding(ListView.ItemsSourceProperty, "SelectedNoOrYesProvisionAck", BindingMode.TwoWay);

            var optionTemplate = new DataTemplate();
            var optionTemplateLoader = new AcknowledgmentOptionTemplate();
            // The order here is template, option list, popup grid, frame, popup, popup stack, base
            // view and page.
            optionTemplateLoader.parentValues = new object[] { optionTemplate, optionList, popupGrid, popupFrame, popup, popups, baseView, this };
            optionTemplateLoader.root = this;
            ((IDataTemplate)optionTemplate).LoadTemplate = optionTemplateLoader.LoadDataTemplate;
            optionList.ItemTemplate = optionTemplate;
            popupGrid.Children.Add(optionList);

            // The primary button is labelled No and runs CancelCommand. The secondary is labelled
            // Yes and runs ContinueCommand.
            var footerButtons = new DetailPageFooterButtons
            {
                Margin = new Thickness(15, 0, 15, 0),
                PrimaryText = Translate("No"),
                PrimaryAutomationId = "PrimaryButton",
                SecondaryText = Translate("Yes"),
                SecondaryAutomationId = "SecondaryButton"
            };
            Grid.SetRow(footerButtons, 5);
            Grid.SetColumnSpan(footerButtons, 2);
            footerButtons.SetBinding(DetailPageFooterButtons.PrimaryCommandProperty, "CancelCommand");
            footerButtons.SetBinding(DetailPageFooterButtons.SecondaryCommandProperty, "ContinueCommand");
            popupGrid.Children.Add(footerButtons);

            // The grid goes into the frame, and the frame into the popup, only after all children
            // are added; the popup is returned to CreatePopups.
            popupFrame.Content = popupGrid;
            popup.Content = popupFrame;
            return popup;
        }
    }
}
