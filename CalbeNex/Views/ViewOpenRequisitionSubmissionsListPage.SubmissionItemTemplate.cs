/*
 * Builds in code the visual tree for one submission row: a styled frame holding a seven-row grid
 * of bound data lines, a divider line, and a three-column footer with Withdraw Candidate, View
 * Resume and Details tap targets. LoadDataTemplate puts the tree together, CreateDataLabel makes
 * each title-plus-value line, and Translate turns keys into display text through
 * TranslateExtension. FindResource and FindReference search the parentValues chain for styles,
 * converters and the named page element, so parentValues must be assigned before LoadDataTemplate
 * runs. Data lines bind to the row's own binding context, while the footer commands bind to the
 * BindingContext of the page element found by name.
 */
using System.Collections.Generic;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace CalbeNex.Views
{
    public partial class ViewOpenRequisitionSubmissionsListPage : ContentView
    {
        private sealed partial class SubmissionItemTemplate
        {
            /// <summary>
            /// Name passed to FindReference. The footer commands bind to BindingContext on the
            /// element found under this name, so taps reach page-level commands rather than
            /// properties of the row item.
            /// </summary>
            private const string PageReferenceName = "viewopenreqsubmissionlist";
            /// <summary>
            /// Ordered chain searched by FindResource and FindReference. Earlier entries win, so a
            /// key in a nearer element's Resources hides the same key in later entries and in
            /// Application resources.
            /// </summary>
            internal object[] parentValues;
            internal ViewOpenRequisitionSubmissionsListPage root;

            /// <summary>
            /// Builds a fresh tree on every call and caches nothing, so each row gets its own
            /// controls. Any missing style, converter or named element throws KeyNotFoundException
            /// before the tree is returned.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new ContentView();
                // Gives each row's root its own NameScope, kept separate from the page scopes that
                // FindReference searches.
                NameScope.SetNameScope(root, new NameScope());
                root.Style = (Style)FindResource("collectionLayout");

                var frame = new Frame
                {
                    Style = (Style)FindResource("panelContainer_frameBlue")
                };

                var container = new Grid
                {
                    Style = (Style)FindResource("panelContainer_grid_2")
                };

                // Seven Auto rows, one per data line. Row indexes 0 to 6 below match these
                // definitions, so a new data line needs another RowDefinition here too.
                var dataGrid = new Grid
                {
                    Style = (Style)FindResource("panelContainer_layout_2"),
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

                // The arguments are grid row, automation id, title translation key, binding path
                // on the item, and converter resource key. Interview goes through YesNoConvertor
                // and the other text lines through TrimStringConverter.
                dataGrid.Children.Add(CreateDataLabel(0, "ViewOpenReqSubmissionListNameLabel", "Name", "Name", "TrimStringConverter"));
                dataGrid.Children.Add(CreateDataLabel(1, "ViewOpenReqSubmissionListSubmitDateLabel", "Submit_Date", "SubmitDate", "TrimStringConverter"));
                dataGrid.Children.Add(CreateDataLabel(2, "ViewOpenReqSubmissionListStatusLabel", "Status", "Status", "TrimStringConverter"));
                dataGrid.Children.Add(CreateDataLabel(3, "ViewOpenReqSubmissionListInterviewLabel", "Interview", "Interview", "YesNoConvertor"));

                // Pay and bill rates use WELNEVIKLabel with WELNEVIKDataProperty bound straight to
                // the item property, with no title span or converter, so their Grid.Row values (4
                // and 5) are set here by hand.
                var payRateLabel = new WELNEVIKLabel();
                payRateLabel.SetBinding(WELNEVIKLabel.WELNEVIKDataProperty, new Binding("ResourcePayRate"));
                payRateLabel.SetValue(Grid.RowProperty, 4);
                payRateLabel.PageType = "List";
                payRateLabel.AutomationId = "ViewOpenReqSubmissionListWELNEVIKResourcePayRateLabel";
                dataGrid.Children.Add(payRateLabel);

                var billRateLabel = new WELNEVIKLabel();
                billRateLabel.SetBinding(WELNEVIKLabel.WELNEVIKDataProperty, new Binding("SupplierBillRate"));
                billRateLabel.SetValue(Grid.RowProperty, 5);
                billRateLabel.PageType = "List";
                billRateLabel.AutomationId = "ViewOpenReqSubmissionListWELNEVIKSupplierBillRate";
                dataGrid.Children.Add(billRateLabel);

                dataGrid.Children.Add(CreateDataLabel(6, "ViewOpenReqSubmissionListDifferenceLabel", "Difference", "Difference", "TrimStringConverter"));
                container.Children.Add(dataGrid);

                // The container stacks three parts: the data grid in row 0 by default, this
                // divider in row 1, and the footer in row 2.
                var divider = new Line();
                divider.SetValue(Grid.RowProperty, 1);
                divider.Style = (Style)FindResource("modalHeaderDivideLine");
                // Stroke is set after Style. A local value outranks style setters, so this colour
                // wins over any stroke the style defines.
                divider.Stroke = new SolidColorBrush(Color.FromHex("#9CB1CF"));
                container.Children.Add(divider);

                // The Details column is fixed at 106 and the two Star columns share what is left
                // equally. For example, 330 units of width, ignoring spacing, leaves 224, so each
                // Star column gets 112.
                var footer = new Grid
                {
                    Style = (Style)FindResource("panelContainer_dataGridFooter_2"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(106) }
                    }
                };
                footer.SetValue(Grid.RowProperty, 2);

                // Withdraw candidate
                var withdrawFrame = new Frame();
                withdrawFrame.SetValue(Grid.ColumnProperty, 0);
                // The frame and its label both bind IsVisible to IsWithDrawLinkVisible, so the
                // whole tap target disappears when the item reports false.
                withdrawFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWithDrawLinkVisible"));
                withdrawFrame.Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame");
                var withdrawTap = new TapGestureRecognizer();
                // The binding source is resolved once, here, when the row is built. FindReference
                // throws if no entry in parentValues has a name scope holding PageReferenceName.
                withdrawTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.WithdrawCommand", source: FindReference(PageReferenceName)));
                // Withdraw and View Resume pass only ReqSubID, while Details passes the whole
                // submission, so the page commands expect different parameter types.
                withdrawTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ReqSubID"));
                withdrawFrame.GestureRecognizers.Add(withdrawTap);

                var withdrawGrid = new Grid
                {
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                    ColumnSpacing = 0d
                };
                var withdrawLabel = new Label();
                withdrawLabel.SetValue(Grid.ColumnProperty, 0);
                withdrawLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWithDrawLinkVisible"));
                withdrawLabel.Text = Translate("Withdraw_Candidate");
                withdrawLabel.Margin = new Thickness(10d, 0d);
                withdrawLabel.Style = (Style)FindResource("panelData_labelButton");
                withdrawLabel.LineBreakMode = LineBreakMode.TailTruncation;
                withdrawLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                withdrawLabel.TextColor = (Color)FindResource("Color_CC3267B0");
                withdrawGrid.Children.Add(withdrawLabel);
                withdrawFrame.Content = withdrawGrid;
                footer.Children.Add(withdrawFrame);

                // View resume
                var resumeFrame = new Frame();
                resumeFrame.SetValue(Grid.ColumnProperty, 1);
                resumeFrame.Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame");
                var resumeTap = new TapGestureRecognizer();
                resumeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewResumeCommand", source: FindReference(PageReferenceName)));
                resumeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ReqSubID"));
                resumeFrame.GestureRecognizers.Add(resumeTap);

                // The 1-unit first column holds the divider BoxView, which sits in column 0 by
                // default. The label sits in the Star column after it. The same layout is repeated
                // for Details.
                var resumeGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 0d
                };
                var resumeDivider = new BoxView
                {
                    Style = (Style)FindResource("panelContainer_dataGridFooter_dividerBlue")
                };
                resumeGrid.Children.Add(resumeDivider);
                var resumeLabel = new Label();
                resumeLabel.SetValue(Grid.ColumnProperty, 1);
                resumeLabel.Text = Translate("View_Resume");
                resumeLabel.Margin = new Thickness(10d, 0d);
                resumeLabel.Style = (Style)FindResource("panelData_labelButton");
                resumeLabel.LineBreakMode = LineBreakMode.TailTruncation;
                resumeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                resumeLabel.TextColor = (Color)FindResource("Color_CC3267B0");
                resumeGrid.Children.Add(resumeLabel);
                resumeFrame.Content = resumeGrid;
                footer.Children.Add(resumeFrame);

                // Details
                var detailsFrame = new Frame();
                detailsFrame.SetValue(Grid.ColumnProperty, 2);
                detailsFrame.Style = (Style)FindResource("panelContainer_dataGridFooter_buttonFrame");
                var detailsTap = new TapGestureRecognizer();
                detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedSubmissionCommand", source: FindReference(PageReferenceName)));
                detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                detailsFrame.GestureRecognizers.Add(detailsTap);

                var detailsGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 0d
                };
                var detailsDivider = new BoxView
                {
                    Style = (Style)FindResource("panelContainer_dataGridFooter_dividerBlue")
                };
                detailsGrid.Children.Add(detailsDivider);

                // The arrow and the Details label share column 1. TranslationY of -10 and Scale of
                // 0.4 shift and shrink the image inside that cell. The label is added later, so it
                // draws above the image.
                var arrowButton = new ImageButton();
                arrowButton.TranslationY = -10d;
                arrowButton.Scale = 0.4;
                arrowButton.SetValue(Grid.ColumnProperty, 1);
                arrowButton.Style = (Style)FindResource("panelContainer_button");
                // FromFile takes a bare file name that each platform resolves from its bundled
                // resources.
                arrowButton.Source = ImageSource.FromFile("blue_right_arrow.png");
                arrowButton.AutomationId = "ManageSubmissionsRightArrowImageButton";
                detailsGrid.Children.Add(arrowButton);

                var detailsLabel = new Label();
                detailsLabel.SetValue(Grid.ColumnProperty, 1);
                detailsLabel.Text = Translate("Details");
                detailsLabel.Style = (Style)FindResource("panelData_labelButton");
                detailsLabel.TextColor = (Color)FindResource("Color_CC3267B0");
                detailsGrid.Children.Add(detailsLabel);
                detailsFrame.Content = detailsGrid;
                footer.Children.Add(detailsFrame);

                container.Children.Add(footer);
                frame.Content = container;
                root.Content = frame;
                return root;
            }

            /// <summary>
            /// Builds one data line as a single label whose FormattedText has two spans: the
            /// translated title in the ApproveSpan style, then the item value bound through the
            /// named converter.
            /// </summary>
            private Label CreateDataLabel(int row, string automationId, string titleKey, string path, string converterKey)
            {
                var label = new Label();
                // Grid.Row already defaults to 0, so skipping the set for row 0 gives the same
                // placement.
                if (row > 0)
                {
                    label.SetValue(Grid.RowProperty, row);
                }
                label.Style = (Style)FindResource("panelDataTextLabel");
                label.AutomationId = automationId;

                var formatted = new FormattedString();
                var titleSpan = new Span
                {
                    Text = Translate(titleKey, true),
                    Style = (Style)FindResource("ApproveSpan")
                };
                formatted.Spans.Add(titleSpan);

                var valueSpan = new Span();
                // The converter is looked up before the binding is created, so a missing converter
                // key throws here and no half-bound span is left behind.
                valueSpan.SetBinding(Span.TextProperty, new Binding(path, converter: (IValueConverter)FindResource(converterKey)));
                formatted.Spans.Add(valueSpan);

                label.FormattedText = formatted;
                return label;
            }

            /// <summary>
            /// Uses TranslateExtension outside XAML by calling ProvideValue directly with a new
            /// XamlServiceProvider. The cast to string throws if the extension returns another
            /// type.
            /// </summary>
            private static string Translate(string key, bool isTitle = false)
            {
                var extension = new TranslateExtension { Text = key, IsTitle = isTitle };
                return (string)((IMarkupExtension)extension).ProvideValue(new XamlServiceProvider());
            }

            /// <summary>
            /// Checks each parentValues entry in order: a VisualElement's Resources, or the entry
            /// itself when it is a ResourceDictionary. Entries of any other type are skipped.
            /// Application resources are tried last. Callers cast the result, so a resource of the
            /// wrong type throws InvalidCastException at the call site.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                    {
                        return dictionaryValue;
                    }
                }
                // Application resources are consulted only when an application instance exists.
                // Otherwise the search falls straight through to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            /// <summary>
            /// Returns the first match from any BindableObject in parentValues whose name scope
            /// knows the name. Elements without a scope yield null through the null-conditional
            /// call and are passed over, and non-bindable entries are ignored.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                throw new KeyNotFoundException("Can not find the object referenced by " + name);
            }
        }
    }
}
