/*
 * Builds a list page for statement-of-work requisitions entirely in code, with no XAML parsing,
 * and binds it to a view model supplied through BindingContext. InitializeComponent makes two item
 * templates, a SOWListDataTemplate that holds both, and a CollectionView that uses that selector
 * and gets its items, selection, paging command and threshold from bindings. Both templates build
 * a card of title/value labels through CreateDataLabel, with an optional pending-signature icon
 * and a detail arrow above and beside it. Styles come from FindStyle, and label titles come from
 * Translate.
 */
using Matcha.BackgroundService;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sharpnado.Shades;
using System;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;
    using Application = Xamarin.Forms.Application;
    using NavigationPage = Xamarin.Forms.NavigationPage;
    using VisualElement = Xamarin.Forms.VisualElement;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SowRequisitionsListPage : ContentPage
    {
        /// <summary>
        /// Points at the page itself and is set at the start of InitializeComponent.
        /// </summary>
        private ContentPage SowRequisitionsList;
        /// <summary>
        /// Item templates use this list as their binding source to reach the view model's commands.
        /// It is assigned before any template runs, because DataTemplate factories only run when
        /// items are realized.
        /// </summary>
        private CollectionView SowRequisitionList;
        /// <summary>
        /// Host for the confirmation popup; its Content comes from the view model's
        /// ConfirmPopConentview.
        /// </summary>
        private ContentView modalPanel_approve;

        public SowRequisitionsListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page-level Resources are replaced wholesale here, so any entries set on the page before
        /// this call are lost.
        /// </summary>
        private void InitializeComponent()
        {
            SowRequisitionsList = this;
            if (StyleId == null)
            {
                StyleId = "SowRequisitionsList";
            }

            var managerSowTemplate = CreateRequisitionItemTemplate();
            var spSowTemplate = new DataTemplate(LoadSowRequisitionItemTemplate);
            var templateSelector = new SOWListDataTemplate
            {
                ManagerSowTemplate = managerSowTemplate,
                SPSowTemplate = spSowTemplate
            };

            Resources = new ResourceDictionary
            {
                { "ManagerSowTemplate", managerSowTemplate },
                { "SPSowTemplate", spSowTemplate },
                { "SOWDataTempalteSelector", templateSelector }
            };

            On<iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);

            SowRequisitionList = new CollectionView
            {
                StyleId = "SowRequisitionList",
                ItemTemplate = templateSelector,
                Margin = new OnIdiom<Thickness>
                {
                    Tablet = new Thickness(22d),
                    Phone = new Thickness(16d)
                }
            };
            SowRequisitionList.SetBinding(ItemsView.ItemsSourceProperty, "SowRequisitionsList");
            SowRequisitionList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedRequisition");
            SowRequisitionList.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            SowRequisitionList.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            if (Application.Current != null
                && Application.Current.Resources.TryGetValue("screenBody_collectionView", out var collectionStyle))
            {
                SowRequisitionList.Style = (Style)collectionStyle;
            }

            modalPanel_approve = new ContentView
            {
                StyleId = "modalPanel_approve"
            };
            modalPanel_approve.SetBinding(ContentView.ContentProperty, "ConfirmPopConentview");

            Content = new BaseListContentView
            {
                Body = SowRequisitionList,
                ConfirmPopUp = modalPanel_approve
            };
        }


        private DataTemplate CreateRequisitionItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Inside a template the BindingContext is the row item, so commands are bound
                // through the list's BindingContext with the path prefix "BindingContext." to
                // reach the page's view model.
                var pendingSignatureButton = new ImageButton
                {
                    Style = FindStyle("panelContainerButtonInfo")
                };
                pendingSignatureButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.PendingSignatureIconClickedCommand", source: SowRequisitionList));

                // The negative bottom margin pulls the card below up by 10 units so it sits under
                // the icon.
                var pendingSignatureView = new ContentView
                {
                    Margin = new Thickness(0, 0, 0, -10),
                    Content = pendingSignatureButton
                };
                pendingSignatureView.SetBinding(VisualElement.IsVisibleProperty, "ShowPendingSignatureIcon");

                var layoutGrid = new Grid
                {
                    Style = FindStyle("panelContainer_layout")
                };
                // Seven auto-height rows, one for each label added below.
                for (int i = 0; i < 7; i++)
                {
                    layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                layoutGrid.Children.Add(CreateDataLabel(0, "SowRequisitionsListPageRequisitionIDLabel", "Requisition_ID", "ReqID"));
                layoutGrid.Children.Add(CreateDataLabel(1, "SowRequisitionsListPageRequisitionNameLabel", "Requisition_Name", "ReqName"));
                layoutGrid.Children.Add(CreateDataLabel(2, "SowRequisitionsListPageReqTypeLabel", "Requisition_Type", "ReqTypeName"));
                layoutGrid.Children.Add(CreateDataLabel(3, "SowRequisitionsListPageServiceClassificationLabel", "Service_Classification", "ServiceClassification"));
                layoutGrid.Children.Add(CreateDataLabel(4, "SowRequisitionsListPageEstimatedStartsLabel", "Estimated_Cost", "EstimatedCost.FieldValue"));
                layoutGrid.Children.Add(CreateDataLabel(5, "SowRequisitionsListPageEstimatedStartsLabel", "Starts", "ReqStartDate"));
                layoutGrid.Children.Add(CreateDataLabel(6, "SowRequisitionsListPageStatusLabel", "Requisition_Status", "ReqStatus"));

                // Column 1 of containerGrid places the arrow beside the label grid in column 0.
                var detailButton = new ImageButton
                {
                    InputTransparent = false,
                    AutomationId = "SowRequisitionsListPagePageRightArrowImageButton",
                    Style = FindStyle("panelContainer_button")
                };
                Grid.SetColumn(detailButton, 1);
                detailButton.SetBinding(VisualElement.IsVisibleProperty, "IsDetailVisiible");
                detailButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.DetailPageCommand", source: SowRequisitionList));
                // "." passes the row item itself to DetailPageCommand.
                detailButton.SetBinding(ImageButton.CommandParameterProperty, ".");

                var containerGrid = new Grid
                {
                    Style = FindStyle("panelContainer_grid")
                };
                containerGrid.Children.Add(layoutGrid);
                containerGrid.Children.Add(detailButton);

                var frame = new Frame
                {
                    Style = FindStyle("panelContainer_frameWhite"),
                    Content = containerGrid
                };

                var shadows = new Shadows
                {
                    Style = FindStyle("collectionShadowRow"),
                    Content = frame
                };

                var root = new StackLayout();
                root.Children.Add(pendingSignatureView);
                root.Children.Add(shadows);
                return root;
            });
        }

        /// <summary>
        /// Builds one row as a single Label whose FormattedText joins a translated title span to a
        /// bound value span. The AutomationIds are derived from the given id by adding "Span" and
        /// "SpanValue".
        /// </summary>
        private Label CreateDataLabel(int row, string automationId, string titleKey, string valuePath)
        {
            var titleSpan = new Span
            {
                AutomationId = automationId + "Span",
                Text = Translate(titleKey),
                Style = FindStyle("ApproveSpan")
            };

            var valueSpan = new Span
            {
                AutomationId = automationId + "SpanValue"
            };
            // With OneTime, the value is read when the item becomes the binding context and does
            // not follow later property changes on the item. For example,
            // "EstimatedCost.FieldValue" reads a nested property.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, BindingMode.OneTime));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(titleSpan);
            formattedText.Spans.Add(valueSpan);

            var label = new Label
            {
                AutomationId = automationId,
                Style = FindStyle("panelDataTextLabel"),
                FormattedText = formattedText
            };
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Runs the markup extension outside XAML with no service provider and casts its result to
        /// a string. IsTitle is always set to true.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new CalbeNex.Utilities.Extensions.TranslateExtension
            {
                Text = key,
                IsTitle = true
            };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// The page dictionary is checked first, then the application dictionary. The page
        /// dictionary holds only the templates and the selector, so these style keys resolve from
        /// the application. A key missing from both makes the application indexer throw.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Second item template, passed in as SPSowTemplate. It differs from the manager template
        /// in showing start and end dates instead of type, classification and cost. Its detail
        /// arrow has no visibility binding, so it stays visible.
        /// </summary>
        private View LoadSowRequisitionItemTemplate()
        {
            var pendingSignatureButton = new ImageButton
            {
                Style = FindStyle("panelContainerButtonInfo")
            };
            pendingSignatureButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.PendingSignatureIconClickedCommand", source: SowRequisitionList));

            var pendingSignatureContainer = new ContentView
            {
                Margin = new Thickness(0, 0, 0, -10),
                Content = pendingSignatureButton
            };
            pendingSignatureContainer.SetBinding(VisualElement.IsVisibleProperty, "ShowPendingSignatureIcon");

            var detailsGrid = new Grid
            {
                Style = FindStyle("panelContainer_layout")
            };
            // Seven rows are created, but only rows 0 to 4 receive labels.
            for (int row = 0; row < 7; row++)
            {
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Calls the overload with the id first and the row second. Its body matches the other
            // overload.
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageRequisitionIDLabel", 0, "Requisition_ID", "ReqID"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageRequisitionNameLabel", 1, "Requisition_Name", "ReqName"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageEstimatedStartsLabel", 2, "Starts", "ReqStartDate"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageEstimatedStartsLabel", 3, "Ends", "ReqEndDate"));
            detailsGrid.Children.Add(CreateDataLabel("SowRequisitionsListPageStatusLabel", 4, "Requisition_Status", "ReqStatus"));

            var detailButton = new ImageButton
            {
                InputTransparent = false,
                AutomationId = "SowRequisitionsListPagePageRightArrowImageButton",
                Style = FindStyle("panelContainer_button")
            };
            // The arrow goes in column 1, beside detailsGrid.
            Grid.SetColumn(detailButton, 1);
            detailButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.DetailPageCommand", source: SowRequisitionList));
            // The row item is passed as DetailPageCommand's parameter.
            detailButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            var containerGrid = new Grid
            {
                Style = FindStyle("panelContainer_grid")
            };
            containerGrid.Children.Add(detailsGrid);
            containerGrid.Children.Add(detailButton);

            var frame = new Frame
            {
                Style = FindStyle("panelContainer_frameWhite"),
                Content = containerGrid
            };

            var shadows = new Shadows
            {
                Style = FindStyle("collectionShadowRow"),
                Content = frame
            };

            // The icon container is added first so that the negative margin overlaps it with the
            // card.
            var layout = new StackLayout();
            layout.Children.Add(pendingSignatureContainer);
            layout.Children.Add(shadows);
            return layout;
        }

        /// <summary>
        /// Same as the (int, string, string, string) overload; the two are told apart only by
        /// parameter order.
        /// </summary>
        private Label CreateDataLabel(string automationId, int row, string titleKey, string valuePath)
        {
            var titleSpan = new Span
            {
                AutomationId = automationId + "Span",
                Text = Translate(titleKey),
                Style = FindStyle("ApproveSpan")
            };

            var valueSpan = new Span
            {
                AutomationId = automationId + "SpanValue"
            };
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, BindingMode.OneTime));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(titleSpan);
            formattedText.Spans.Add(valueSpan);

            var label = new Label
            {
                AutomationId = automationId,
                Style = FindStyle("panelDataTextLabel"),
                FormattedText = formattedText
            };
            // Places the label in the row passed in by the caller, which must exist in the
            // caller's grid.
            Grid.SetRow(label, row);
            return label;
        }
    }
}
