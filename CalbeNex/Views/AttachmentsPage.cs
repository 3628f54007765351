/*
 * Builds, in code, the item template for a list of attachments: each item is a card with a row of
 * field labels, a detail button and a remove footer. CreateAttachmentItemTemplate assembles the
 * card, calling CreateDataLabel once per field row; both helpers draw styles through FindResource
 * and text through Translate. Bindings with no source read the attachment item itself, while those
 * given AttachmentsListPage as source read that element's BindingContext, so page-level flags and
 * commands control every card.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class AttachmentsPage : ContentView
    {
        /// <summary>
        /// The lambda passed to DataTemplate runs each time the list makes a cell, so every item
        /// gets its own fresh tree of views and recognizers; nothing here is shared between items.
        /// </summary>
        private DataTemplate CreateAttachmentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Row 0 holds the info button above the card; row 1 holds the card itself.
                var container = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var infoButton = new ImageButton { Style = FindResource<Style>("panelContainer_buttonInfo") };
                infoButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.InfoIconTappedCommand", source: AttachmentsListPage));
                // This path has no source, so visibility follows the item's own
                // IsDocuSignBtnVisible, while the command comes from the page-level context.
                infoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDocuSignBtnVisible"));
                container.Children.Add(infoButton);

                var panel = new Frame { Style = FindResource<Style>("panelContainer_frameBlue") };
                Grid.SetRow(panel, 1);

                var panelGrid = new Grid
                {
                    Style = FindResource<Style>("panelContainer_grid"),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // Holds the nine field labels, one per row, in the first column of panelGrid.
                var dataLayout = new Grid { Style = FindResource<Style>("panelContainer_layout") };
                // The count must match the row indexes 0 to 8 passed to CreateDataLabel below; a
                // tenth label would need a tenth row here.
                for (int i = 0; i < 9; i++)
                {
                    dataLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // File name passes a null visibility path, so its label keeps the default
                // IsVisible of true and shows on every card.
                dataLayout.Children.Add(CreateDataLabel(0, null, "AttachmentListPageFileNameLabel", "File_Name", "FileName"));
                dataLayout.Children.Add(CreateDataLabel(1, "BindingContext.IsDocumentTypeVisible", "AttachmentListPageDocumentTypeLabel", "Document_Type", "DocumentTypeName"));
                dataLayout.Children.Add(CreateDataLabel(2, "BindingContext.IsDescriptionVisible", "AttachmentListPageDescriptionLabel", "Description", "Description"));
                dataLayout.Children.Add(CreateDataLabel(3, "BindingContext.IsResumeVisible", "AttachmentListPageResumeLabel", "Resume", "IsResume"));
                dataLayout.Children.Add(CreateDataLabel(4, "BindingContext.IsUpdateByVisible", "AttachmentListUpdatedByLabel", "Updated_By", "UploadedBy"));
                dataLayout.Children.Add(CreateDataLabel(5, "BindingContext.IsUpdateOnVisible", "AttachmentListPageUpdatedOnLabel", "Updated_On", "CreateDateString"));
                dataLayout.Children.Add(CreateDataLabel(6, "BindingContext.IsSOWVisilbe", "AttachmentListPageSowLabel", "Is_Sow", "SowValue"));
                dataLayout.Children.Add(CreateDataLabel(7, "BindingContext.IsDispTopVisible", "AttachmentListPageDispTopLabel", "Disp_ON_Top", "DisplayOnTopValue"));
                dataLayout.Children.Add(CreateDataLabel(8, "BindingContext.IsVisibleBySupplier", "AttachmentListPageSPLabel", "Visible_by_SP", "VisibleBySupplerValue"));
                panelGrid.Children.Add(dataLayout);

                var detailButton = new Image
                {
                    Style = FindResource<Style>("panelContainer_buttonBlue"),
                    AutomationId = "AttachmentListPageDetailPageCommand"
                };
                Grid.SetColumn(detailButton, 1);
                detailButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsDetailButtonVisible", source: AttachmentsListPage));
                var detailTap = new TapGestureRecognizer();
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailPageCommand", source: AttachmentsListPage));
                // Binding "." passes the attachment item itself as the command parameter, so the
                // shared page command knows which item was tapped.
                detailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                detailButton.GestureRecognizers.Add(detailTap);
                panelGrid.Children.Add(detailButton);

                // Row 1 of panelGrid, spanning both columns so the divider and footer run under
                // the data labels and the detail button alike.
                var removeSection = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 0
                };
                removeSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsRemoveButtonVisible", source: AttachmentsListPage));
                Grid.SetRow(removeSection, 1);
                Grid.SetColumnSpan(removeSection, 2);

                var divider = new Line
                {
                    Style = FindResource<Style>("modalHeaderDivideLine"),
                    Stroke = new SolidColorBrush(Color.FromHex("#9CB1CF"))
                };
                Grid.SetRow(divider, 0);
                removeSection.Children.Add(divider);

                var footer = new Grid { Style = FindResource<Style>("panelContainer_dataGridFooter_2") };
                Grid.SetRow(footer, 1);

                var removeFrame = new Frame { Style = FindResource<Style>("panelContainer_dataGridFooter_buttonFrame") };
                Grid.SetColumn(removeFrame, 2);
                var removeTap = new TapGestureRecognizer();
                removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StartRemoveGridAttachmentCommand", source: AttachmentsListPage));
                removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                removeFrame.GestureRecognizers.Add(removeTap);

                // Column 0 is one unit wide and holds only the divider BoxView; the icon and the
                // label both sit in column 1 and overlap there.
                var removeContent = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 0
                };

                removeContent.Children.Add(new BoxView { Style = FindResource<Style>("panelContainer_dataGridFooter_dividerBlue") });

                // InputTransparent lets taps on the icon fall through to removeFrame, whose
                // recognizer raises the remove command.
                var removeIcon = new Image
                {
                    Source = "icon_delete_blue_big_2x.png",
                    TranslationY = -10,
                    InputTransparent = true
                };
                Grid.SetColumn(removeIcon, 1);
                removeContent.Children.Add(removeIcon);

                // Also input-transparent for the same reason as the icon; its text is looked up
                // once, when the template builds the cell.
                var removeLabel = new Label
                {
                    InputTransparent = true,
                    Text = Translate("Btn_Remove"),
                    Style = FindResource<Style>("panelData_labelButton"),
                    TextColor = FindResource<Color>("Color_CC3267B0"),
                    Margin = new Thickness(20, 0)
                };
                Grid.SetColumn(removeLabel, 1);
                removeContent.Children.Add(removeLabel);

                removeFrame.Content = removeContent;
                footer.Children.Add(removeFrame);
                removeSection.Children.Add(footer);
                panelGrid.Children.Add(removeSection);

                panel.Content = panelGrid;
                container.Children.Add(panel);
                return container;
            });
        }

        /// <summary>
        /// Builds one field row as a single label of two spans: a translated title and a value
        /// bound to the item. For example, row 3 shows the "Resume" title followed by the item's
        /// IsResume value, and hides itself when the page context's IsResumeVisible is false.
        /// </summary>
        private Label CreateDataLabel(int row, string visibilityPath, string automationId, string titleKey, string valuePath)
        {
            var label = new Label
            {
                Style = FindResource<Style>("panelDataTextLabel"),
                AutomationId = automationId
            };
            Grid.SetRow(label, row);
            if (visibilityPath != null)
            {
                // Only fields given a path get a visibility binding, and that path is read from
                // the page context, not from the item.
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, source: AttachmentsListPage));
            }

            var valueSpan = new Span();
            // No source here, so the value reads valuePath on the item that is the cell's
            // BindingContext.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath));

            label.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = Translate(titleKey, true), Style = FindResource<Style>("ApproveSpan") },
                    valueSpan
                }
            };
            return label;
        }

        /// <summary>
        /// Runs the markup extension by hand with a null service provider and casts its result to
        /// string; isTitle is passed through to the extension's IsTitle.
        /// </summary>
        private static string Translate(string key, bool isTitle = false)
        {
            var extension = new TranslateExtension { Text = key, IsTitle = isTitle };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Looks in this view's own Resources first, then the application's, so a local entry
        /// overrides an application-wide one of the same key.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The cast throws if the stored value is not of type T, for example a Color stored
                // under a key read as Style.
                return (T)value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }
            // A key found in neither dictionary yields null for a Style, which the setters above
            // accept, and a default Color struct for Color.
            return default(T);
        }
    }
}
