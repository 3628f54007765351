using System;
using Xamarin.Forms;
using CalbeNex.Converters;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using CalbeNex.ViewModels;
using CalbeNex.Views.InAppMessage;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using CalbeNex.Common.Models;
using CalbeNex.CoreServices.Models;
using CalbeNex.ViewModels.Popups;

namespace CalbeNex.Views
{
    public partial class MessageCenterListPage : ContentPage
    {
        /// <summary>
        /// Builds one message row in code; every binding path here resolves against the row's item,
        /// except command paths, which go through CreateCommandGesture.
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
            // Tapping the subject area runs the same detail command as the View button, so both
            // open the message.
            detailFrame.GestureRecognizers.Add(CreateCommandGesture("BindingContext.DetailPageCommand"));

            var messageImage = new Image
            {
                Scale = 1d,
                HeightRequest = 20d,
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            messageImage.SetBinding(IsVisibleProperty, "IsImageDisplay");
            messageImage.SetBinding(Image.SourceProperty, "ImageMessage");

            var subjectLabel = new Label { Style = FindResource<Style>("MessageHeaderTitle") };
            // The subject sits in the star column, so it takes the width left after the auto-sized
            // icon column.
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
            // detailFrame stays in column 0, the star column, so the date in the auto column keeps
            // its full width.
            headerGrid.Children.Add(detailFrame);
            headerGrid.Children.Add(dateLabel);

            // The Type label concatenates a translated title span and this bound value span into
            // one formatted text.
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
            // OneTime binding reads Sender once when the row is bound; later changes to Sender on
            // the item are not shown.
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
            senderLabel.SetBinding(IsVisibleProperty, "IsProxySender");

            var contentLayout = new StackLayout { Style = FindResource<Style>("panelContainer_layout_2") };
            contentLayout.Children.Add(headerGrid);
            contentLayout.Children.Add(typeLabel);
            contentLayout.Children.Add(bodyLabel);
            contentLayout.Children.Add(senderLabel);

            // TranslationY moves the divider down by 6 without changing layout, so it overlaps the
            // space below row 0.
            var divider = new CalbeNex.Controls.ModelHeaderDivider { TranslationY = 6d };
            Grid.SetRow(divider, 1);

            var dismissButton = CreateFooterButton(1, "MessageCenterDismissButton", "BindingContext.MessageCenterDismissCommand", "icon_delete_big_2x.png", "Dismiss", new Thickness(20d, 0d));
            // A hidden Dismiss or Reply button leaves its grid column empty rather than shifting
            // View to the left.
            dismissButton.SetBinding(IsVisibleProperty, "DismissEnabled");

            var replyButton = CreateFooterButton(2, "MessageCenterReplyButton", "BindingContext.MessageCenterReplyCommand", "icon_reply_big_2x.png", "Reply", new Thickness(20d, 0d));
            replyButton.SetBinding(IsVisibleProperty, "ReplyEnabled");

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

            // The shadow wraps the white frame, so the frame style sets the shape the shadow
            // follows.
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
        /// Builds one footer button: a one-unit divider column, then a star column holding both the
        /// icon and the label, stacked in the same cell.
        /// </summary>
        private Frame CreateFooterButton(int column, string automationId, string commandPath, string iconSource, string text, Thickness? labelMargin)
        {
            var icon = new Image
            {
                Source = iconSource,
                TranslationY = new OnIdiom<double> { Phone = -12d, Tablet = -10d }
            };
            // Icon and label share column 1; the negative TranslationY lifts the icon above the
            // label text instead of giving it its own row.
            Grid.SetColumn(icon, 1);

            var label = new Label
            {
                Style = FindResource<Style>("panelData_labelButton"),
                FormattedText = Translate(text),
                AutomationId = automationId
            };
            // A null margin leaves the label with the margin from its style, which the View button
            // relies on.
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
            // The column index picks the slot in the footer grid's styled columns; 1, 2 and 3 are
            // used below, so column 0 stays unused by these buttons.
            Grid.SetColumn(frame, column);
            frame.GestureRecognizers.Add(CreateCommandGesture(commandPath));
            return frame;
        }

        private TapGestureRecognizer CreateCommandGesture(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The command binds against MessageCenterList, not the row, so "BindingContext.X"
            // resolves on the list's view model while the parameter stays the tapped row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: MessageCenterList));
            // Binding "." passes the row's own BindingContext, so each command receives the
            // message item the row was built for.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// Looks in the page resources first, then the application resources; a missing key returns
        /// default(T), so a missing Style yields null and a missing Color yields the default Color.
        /// </summary>
        private T FindResource<T>(string key)
        {
            // The cast throws InvalidCastException if the key holds a value of another type, even
            // though the lookup succeeded.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }

        private static string Translate(string text, bool isTitle = false)
        {
            var extension = new TranslateExtension { Text = text, IsTitle = isTitle };
            // ProvideValue gets a null service provider, so this relies on TranslateExtension not
            // needing one; a null result gives a null string.
            return ((Xamarin.Forms.Xaml.IMarkupExtension)extension).ProvideValue(null)?.ToString();
        }
    }
}
