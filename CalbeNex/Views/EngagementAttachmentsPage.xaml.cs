/*
 * Builds in code the card shown for each attachment in a collection view. The constructor installs
 * a data template whose factory nests labelled detail lines, an info button and an open icon
 * inside a styled frame. Commands and some visibility flags bind through `source: this` to the
 * page's own BindingContext, while detail values bind to the attachment item. Styles are looked up
 * by key, first in this view's resources and then in the application's.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System.IO.IsolatedStorage;
using System;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementAttachmentsPage : ContentView
    {
        public EngagementAttachmentsPage()
        {
            // Must run before the ItemTemplate assignment, because the XAML load is what creates
            // AttachmentsCollectionView.
            InitializeComponent();
            // Each attachment card is built in code by CreateAttachmentItemView.
            AttachmentsCollectionView.ItemTemplate = new DataTemplate(CreateAttachmentItemView);
        }

        /// <summary>
        /// The template calls this once for each card it realizes, and every call builds fresh
        /// controls, so no view instance is shared between cards.
        /// </summary>
        private View CreateAttachmentItemView()
        {
            var infoButton = new ImageButton
            {
                Style = GetStaticResource<Style>("panelContainer_buttonInfo")
            };
            // Inside a template the BindingContext is the attachment item, so `source: this` is
            // what reaches the page's command. The "." parameter then passes the tapped item
            // itself to that command.
            infoButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.InfoIconTappedCommand", source: this));
            infoButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            // Unlike the command, visibility here comes from a property of the item, so it can
            // differ from card to card.
            infoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDocuSignBtnVisible"));

            // Rows 0 to 6 are auto-sized to their labels; the row passed to CreateDetailLabel
            // decides which line each detail occupies.
            var detailsGrid = new Grid
            {
                Style = GetStaticResource<Style>("panelContainer_layout"),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            detailsGrid.Children.Add(CreateDetailLabel(0, "EngagementAttachmentListPageFileNameLabel", "File_Name", "AttachmentName"));
            detailsGrid.Children.Add(CreateDetailLabel(1, "EngagementAttachmentListPageOriginLabel", "Origin", "Origin"));
            detailsGrid.Children.Add(CreateDetailLabel(2, "EngagementAttachmentListPageUpdatedOnLabel", "Uploaded_Date", "UploadDate"));
            detailsGrid.Children.Add(CreateDetailLabel(3, "EngagementAttachmentListPageDescriptionLabel", "Description", "Description"));
            detailsGrid.Children.Add(CreateDetailLabel(4, "EngagementAttachmentListPageUploadedByLabel", "Uploaded_By", "UploadedBy"));

            var sowLabel = CreateDetailLabel(5, "EngagementAttachmentListPageSowLabel", "Is_Sow", "SowValue");
            // Bound to a page-level flag rather than the item, so this line is shown or hidden on
            // all cards at once.
            sowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsSOWVisilbe", source: this));
            detailsGrid.Children.Add(sowLabel);

            var displayOnTopLabel = CreateDetailLabel(6, "EngagementAttachmentListPageDispTopLabel", "Disp_ON_Top", "DisplayOnTopValue");
            displayOnTopLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsDispTopVisible", source: this));
            detailsGrid.Children.Add(displayOnTopLabel);

            var supplierLabel = CreateDetailLabel(7, "EngagementAttachmentListPageSPLabel", "Visible_by_SP", "VisibleBySupplerValue");
            supplierLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsVisibleBySupplier", source: this));
            detailsGrid.Children.Add(supplierLabel);

            var openImage = new Image
            {
                Style = GetStaticResource<Style>("panelContainer_button"),
                AutomationId = "EngagementAttachmentListPageAttchmentOpenCommand"
            };
            // Puts the open icon in column 1 of panelGrid, while the details grid stays in the
            // default column 0.
            Grid.SetColumn(openImage, 1);
            var openTap = new TapGestureRecognizer();
            // Like the info button, this resolves the command on the page's context and passes the
            // item as its parameter.
            openTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AttchmentOpenCommand", source: this));
            openTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            openImage.GestureRecognizers.Add(openTap);

            var panelGrid = new Grid
            {
                Style = GetStaticResource<Style>("panelContainer_grid")
            };
            panelGrid.Children.Add(detailsGrid);
            panelGrid.Children.Add(openImage);

            var panelFrame = new Frame
            {
                Style = GetStaticResource<Style>("panelContainer_frameBlue"),
                Content = panelGrid
            };
            // The frame goes in row 1, leaving row 0 to the info button, which keeps the default
            // row.
            Grid.SetRow(panelFrame, 1);

            var containerGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            containerGrid.Children.Add(infoButton);
            containerGrid.Children.Add(panelFrame);

            return new ContentView
            {
                Style = GetStaticResource<Style>("collectionLayout"),
                Content = containerGrid
            };
        }

        /// <summary>
        /// Produces one line of the form title then value. For example, the call for row 0 shows
        /// the translated "File_Name" text followed by the item's AttachmentName.
        /// </summary>
        private Label CreateDetailLabel(int row, string automationId, string titleKey, string valuePath)
        {
            var label = new Label
            {
                Style = GetStaticResource<Style>("panelDataTextLabel"),
                AutomationId = automationId
            };
            Grid.SetRow(label, row);

            var titleSpan = new Span
            {
                Text = Translate(titleKey),
                Style = GetStaticResource<Style>("ApproveSpan")
            };
            var valueSpan = new Span();
            // The path is resolved against the attachment item that the label inherits as its
            // context.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(titleSpan);
            formattedText.Spans.Add(valueSpan);
            label.FormattedText = formattedText;
            return label;
        }

        /// <summary>
        /// Reuses the XAML translation markup extension from code, passing no service provider, and
        /// casts its result to a string.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateExtension { Text = key, IsTitle = true };
            return (string)extension.ProvideValue(null);
        }

        /// <summary>
        /// Returns default(T), which is null for a Style, when neither dictionary holds the key, so
        /// the control is left unstyled rather than throwing. A resource of another type throws on
        /// the cast.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (T)value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }
    }
}
