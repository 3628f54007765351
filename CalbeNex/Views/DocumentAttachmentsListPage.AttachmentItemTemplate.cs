/*
 * Builds, in code, the visual tree for one attachment row: a framed panel with five
 * caption-and-value lines (file name, description, expiration date, uploader, upload date), a
 * divider line, and a footer of four tappable buttons (cancel, download, remove, edit). The detail
 * values bind to properties of the row's own binding context. The footer taps bind to commands on
 * the binding context of the element named "DocumentsAttachmentsListPage", which is found through
 * the owner. Styles and colors are looked up by key at build time, starting at the owner and
 * walking up to application resources, so the owner should already sit in its parent tree when
 * LoadDataTemplate is called. Each call builds a new tree with no shared views.
 */
using System.Collections.Generic;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentAttachmentsListPage : ContentView
    {
        /// <summary>
        /// Holds only the owner element. LoadDataTemplate uses it to find the list page and resolve
        /// resources, and that method does all the building.
        /// </summary>
        private sealed class AttachmentItemTemplate
        {
            /// <summary>
            /// Start point for both the name lookup of the list page and the upward resource search
            /// in FindResource.
            /// </summary>
            private readonly Element _owner;
            internal object[] parentValues;
            internal object root;

            /// <summary>
            /// The owner is stored as given. Nothing is resolved here, so the owner's position in
            /// the tree matters only when LoadDataTemplate runs.
            /// </summary>
            internal AttachmentItemTemplate(Element owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Returns a Frame wrapping a grid with three auto-height rows and one star column. The
            /// details grid goes in row 0, the divider in row 1 and the footer in row 2. Children
            /// are added as (view, column, row).
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Found once per build and passed as the explicit Source of each footer command
                // binding. The "BindingContext.XxxCommand" paths then resolve against the page's
                // context rather than the attachment item the row is bound to.
                object listPage = _owner.FindByName<Element>("DocumentsAttachmentsListPage");
                return new Frame
                {
                    Style = (Style)FindResource("panelContainer_frameBlue"),
                    Content = new Grid
                    {
                        Style = (Style)FindResource("panelContainer_grid"),
                        RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } },
                        ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                        RowSpacing = 0,
                        Children = {
                            new Grid
                            {
                                // Five auto-height rows, one per detail label, stacked in column 0
                                // at rows 0 through 4.
                                Style = (Style)FindResource("panelContainer_layout"),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } },
                                Children = {
                                    {
                                        new Label {
                                            // Each detail label is one FormattedString with two
                                            // spans: a translated caption styled by "ApproveSpan",
                                            // then a value span bound to the item. Here the value
                                            // is ActualFileName.
                                            Style = (Style)FindResource("panelDataTextLabel"),
                                            AutomationId = "DocumentAttachmentsListPageFileNameLabel",
                                            FormattedText = new FormattedString
                                            {
                                                Spans = { new Span { Text = Translate("File_Name", true), Style = (Style)FindResource("ApproveSpan") },
                                                        WithBinding(new Span(), Span.TextProperty, new Binding("ActualFileName")) }
                                            }
                                        }, 0, 0
                                    },
                                    {
                                        new Label {
                                            // Description row, row 1. It is built the same way as
                                            // the file name line, with the value bound to
                                            // Description.
                                            Style = (Style)FindResource("panelDataTextLabel"),
                                            AutomationId = "DocumentAttachmentsListPageDescriptionLabel",
                                            FormattedText = new FormattedString
                                            {
                                                Spans = { new Span { Text = Translate("Description", true), Style = (Style)FindResource("ApproveSpan") },
                                                        WithBinding(new Span(), Span.TextProperty, new Binding("Description")) }
                                            }
                                        }, 0, 1
                                    },
                                    {
                                        new Label {
                                            // Both spans here also bind TextColor to
                                            // DisplayedExpirationDateColor, so the caption and the
                                            // date change color together. In Xamarin.Forms a bound
                                            // value outranks a style setter, so the caption's
                                            // "ApproveSpan" color gives way to the binding. The
                                            // value span gets two bindings through nested
                                            // WithBinding calls.
                                            Style = (Style)FindResource("panelDataTextLabel"),
                                            AutomationId = "DocumentAttachmentsListPageExpirationDateLabel",
                                            FormattedText = new FormattedString
                                            {
                                                Spans = { WithBinding(new Span { Text = Translate("Expiration_Date", true), Style = (Style)FindResource("ApproveSpan") }, Span.TextColorProperty, new Binding("DisplayedExpirationDateColor")),
                                                        WithBinding(WithBinding(new Span(), Span.TextProperty, new Binding("ExpirationDateString")), Span.TextColorProperty, new Binding("DisplayedExpirationDateColor")) }
                                            }
                                        }, 0, 2
                                    },
                                    {
                                        new Label {
                                            // Uploader row, row 3, with the value bound to
                                            // UploadedBy.
                                            Style = (Style)FindResource("panelDataTextLabel"),
                                            AutomationId = "DocumentAttachmentsListPageUploadedByLabel",
                                            FormattedText = new FormattedString
                                            {
                                                Spans = {
                                                    new Span { Text = Translate("Uploaded_By", true), Style = (Style)FindResource("ApproveSpan") },
                                                    WithBinding(new Span(), Span.TextProperty, new Binding("UploadedBy"))
                                                }
                                            }
                                        }, 0, 3
                                    },
                                    {
                                        new Label {
                                            // Upload date row, row 4, the last of the five auto
                                            // rows, with the value bound to UploadedOnDateString.
                                            Style = (Style)FindResource("panelDataTextLabel"),
                                            AutomationId = "AttachmentListUpdatedByLabel",
                                            FormattedText = new FormattedString
                                            {
                                                Spans = {
                                                    new Span { Text = Translate("Uploaded_on", true), Style = (Style)FindResource("ApproveSpan") },
                                                    WithBinding(new Span(), Span.TextProperty, new Binding("UploadedOnDateString"))
                                                }
                                            }
                                        }, 0, 4
                                    }
                                }
                            },
                            {
                                new Xamarin.Forms.Shapes.Line
                                {
                                    // Divider placed in outer row 1. The stroke brush is parsed
                                    // from a hex string by BrushTypeConverter using invariant
                                    // culture.
                                    Style = (Style)FindResource("modalHeaderDivideLine"),
                                    Stroke = new BrushTypeConverter().ConvertFromInvariantString("#9CB1CF") as Brush
                                }, 0, 1
                            },
                            {
                                new Grid
                                {
                                    // Four star-width columns, so each button gets a quarter of
                                    // the footer width. The footer sits in outer row 2.
                                    Style = (Style)FindResource("panelContainer_dataGridFooter_2"),
                                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Star } },
                                    Children = {
                                        {
                                            new Frame {
                                                // The Cancel button is bound to the page's
                                                // CancelCommand with no CommandParameter. It is also
                                                // the only footer button with no 1-unit divider
                                                // column, since it sits in column 0.
                                                Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame"),
                                                GestureRecognizers = {
                                                    WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CancelCommand", source: listPage))
                                                },
                                                Content = new Grid
                                                {
                                                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                                                    ColumnSpacing = 0,
                                                    Children = {
                                                        { new Label { Text = Translate("Cancel"), Margin = new Thickness(10, 0), Style = (Style)FindResource("panelData_labelButton"), LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = (Color)FindResource("Color_CC3267B0") }, 0, 0 }
                                                    }
                                                }
                                            }, 0, 0
                                        },
                                        {
                                            new Frame {
                                                // The Download button binds CommandParameter to "."
                                                // so the command receives the row's attachment item
                                                // itself. Its inner grid puts a BoxView divider in
                                                // the 1-unit column 0 and the label in the star
                                                // column.
                                                Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame"),
                                                GestureRecognizers = {
                                                    WithBinding(WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DownloadAttachmentCommand", source: listPage)),
                                                                TapGestureRecognizer.CommandParameterProperty, new Binding("."))
                                                },
                                                Content = new Grid
                                                {
                                                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1) }, new ColumnDefinition { Width = GridLength.Star } },
                                                    ColumnSpacing = 0,
                                                    Children = {
                                                        new BoxView { Style = (Style)FindResource("panelContainer_dataGridFooter_dividerBlue") },
                                                        { new Label { Text = Translate("DownloadFile"), Margin = new Thickness(10, 0), Style = (Style)FindResource("panelData_labelButton"), LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = (Color)FindResource("Color_CC3267B0") }, 1, 0 }
                                                    }
                                                }
                                            }, 1, 0
                                        },
                                        {
                                            new Frame {
                                                // The Remove button passes the item the same way as
                                                // Download. Its image and label are both placed in
                                                // column 1, so they overlap in the same cell.
                                                Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame"),
                                                GestureRecognizers = {
                                                    WithBinding(WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveAttachmentCommand", source: listPage)),
                                                                TapGestureRecognizer.CommandParameterProperty, new Binding("."))
                                                },
                                                Content = new Grid
                                                {
                                                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1) }, new ColumnDefinition { Width = GridLength.Star } },
                                                    ColumnSpacing = 0,
                                                    Children = {
                                                        new BoxView { Style = (Style)FindResource("panelContainer_dataGridFooter_dividerBlue") },
                                                        {
                                                            new Image {
                                                                // The icon is shifted up 10 units by TranslationY.
                                                                // The label is inset 20 units horizontally. Both
                                                                // stay in the same cell as overlapping layers.
                                                                Margin = new Thickness(0),
                                                                Source = new ImageSourceConverter().ConvertFromInvariantString("icon_delete_blue_big_2x.png") as ImageSource,
                                                                TranslationY = -10,
                                                                AutomationId = "DocumentAttachmentsListPageRemoveImageButton",
                                                                Aspect = Aspect.AspectFit,
                                                                VerticalOptions = LayoutOptions.Center,
                                                                HorizontalOptions = LayoutOptions.Center
                                                            }, 1, 0
                                                        },
                                                        { new Label { Text = Translate("Btn_Remove"), Style = (Style)FindResource("panelData_labelButton"), Margin = new Thickness(20, 0), TextColor = new Color(50 / 255d, 103 / 255d, 176 / 255d, 0.8) }, 1, 0 }
                                                    }
                                                }
                                            }, 2, 0
                                        },
                                        {
                                            new Frame {
                                                // The Edit button uses the same layout and item
                                                // parameter as Remove, with an arrow image bound to
                                                // EditAttachmentCommand.
                                                Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame"),
                                                GestureRecognizers = {
                                                    WithBinding(WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditAttachmentCommand", source: listPage)),
                                                                TapGestureRecognizer.CommandParameterProperty, new Binding("."))
                                                },
                                                Content = new Grid
                                                {
                                                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1) }, new ColumnDefinition { Width = GridLength.Star } },
                                                    ColumnSpacing = 0,
                                                    Children = {
                                                        new BoxView { Style = (Style)FindResource("panelContainer_dataGridFooter_dividerBlue") },
                                                        {
                                                            new Image {
                                                                // Unlike the Remove icon, this image's Scale is
                                                                // chosen per platform when it is built: 1 on iOS and
                                                                // 0.4 on Android.
                                                                Margin = new Thickness(0),
                                                                Source = new ImageSourceConverter().ConvertFromInvariantString("blue_right_arrow.png") as ImageSource,
                                                                TranslationY = -10,
                                                                AutomationId = "DocumentAttachmentsListPageRemoveImageButton",
                                                                Aspect = Aspect.AspectFit,
                                                                VerticalOptions = LayoutOptions.Center,
                                                                HorizontalOptions = LayoutOptions.Center,
                                                                Scale = new OnPlatform<double> { Platforms = { new On { Platform = new List<string> { "iOS" }, Value = "1" }, new On { Platform = new List<string> { "Android" }, Value = "0.4" } } }
                                                            }, 1, 0
                                                        },
                                                        { new Label { Text = Translate("Edit"), Style = (Style)FindResource("panelData_labelButton"), Margin = new Thickness(20, 0), TextColor = new Color(50 / 255d, 103 / 255d, 176 / 255d, 0.8) }, 1, 0 }
                                                    }
                                                }
                                            }, 3, 0
                                        }
                                    }
                                }, 0, 2
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// The first VisualElement on the way up whose Resources contains the key wins, so a
            /// key defined near the owner shadows the same key higher up. The caller casts the
            /// result straight to Style or Color, so an entry of the wrong type throws during the
            /// build.
            /// </summary>
            private object FindResource(string key)
            {
                // Follows Parent links until the root. An owner not yet attached to a tree checks
                // only itself before falling back to application resources.
                for (Element element = _owner; element != null; element = element.Parent)
                {
                    // Ancestors that are not VisualElements have no Resources here and are
                    // skipped.
                    if (element is VisualElement visual && visual.Resources.TryGetValue(key, out object value))
                        return value;
                }
                // Last resort. The ResourceDictionary indexer throws KeyNotFoundException for a
                // missing key, so one misspelled key fails the whole template build.
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Resolves a text key through the same markup extension used in XAML. Callers pass
            /// true for the bold captions and leave it false for button texts.
            /// </summary>
            private static string Translate(string text, bool isTitle = false)
            {
                // A new extension for each call, so no state carries over between texts.
                var extension = new TranslateExtension { Text = text };
                // IsTitle is set only when asked for, so otherwise it keeps the extension's own
                // default.
                if (isTitle)
                    extension.IsTitle = true;
                // ProvideValue receives no service provider. The result is cast to string, so a
                // non-string value would throw here.
                return (string)((IMarkupExtension)extension).ProvideValue(null);
            }

            /// <summary>
            /// Applies a binding and returns the same object typed as T. This lets it sit inside
            /// collection and object initializers, and it can be nested to stack several bindings
            /// on one target. For example, WithBinding(WithBinding(span, TextProperty, b1),
            /// TextColorProperty, b2) gives one span with two bindings.
            /// </summary>
            private static T WithBinding<T>(T bindable, BindableProperty property, BindingBase binding) where T : BindableObject
            {
                // SetBinding takes effect when the view later receives its binding context, so it
                // can be called before the view joins the tree.
                bindable.SetBinding(property, binding);
                return bindable;
            }
        }
    }
}
