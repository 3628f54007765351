/*
 * Builds an embeddable attachments panel entirely in code. A scroll view holds the grid and sits
 * inside a BaseListWithoutNavHeaderView. Every binding (CanAddAttachment, IsVisibleNoAttachments,
 * Attachments, AddAttachmentCommand) resolves against the panel's BindingContext. Styles and text
 * come from the shared app resources and TranslateExtension.
 */
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsPage : ContentView
    {
        /// <summary>
        /// Holds this panel so the add button's tap binding can reach the command through the
        /// panel's BindingContext rather than the button's own.
        /// </summary>
        private ContentView AttachmentsListPage;

        /// <summary>
        /// A ContentView despite its name, so it is embedded inside other pages.
        /// </summary>
        public AttachmentsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the three auto-height rows in code: add button, empty notice, then the bound
        /// attachment list.
        /// </summary>
        private void InitializeComponent()
        {
            AttachmentsListPage = this;
            if (StyleId == null)
            {
                StyleId = "AttachmentsListPage";
            }

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var scrollView = new ScrollView
            {
                Style = GetStyle("modalPanelPage_scrollView")
            };

            var grid = new Grid
            {
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var addAttachmentView = new ContentView();
            Grid.SetRow(addAttachmentView, 0);
            addAttachmentView.SetBinding(IsVisibleProperty, "CanAddAttachment");

            var addAttachmentTap = new TapGestureRecognizer();
            addAttachmentTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.AddAttachmentCommand", source: AttachmentsListPage));
            addAttachmentView.GestureRecognizers.Add(addAttachmentTap);

            var addAttachmentButton = new Button
            {
                InputTransparent = true,
                Text = Translate("Add_Attachment"),
                Margin = new Thickness(0, 0, 0, 20),
                Style = GetStyle("formPage_buttonBlueReverse")
            };
            addAttachmentView.Content = addAttachmentButton;
            grid.Children.Add(addAttachmentView);

            var noResultView = new ContentView();
            Grid.SetRow(noResultView, 1);
            noResultView.SetBinding(IsVisibleProperty, "IsVisibleNoAttachments", BindingMode.OneWay);

            var noResultLabel = new Label
            {
                FormattedText = Translate("No_Result"),
                Style = GetStyle("noRecordFoundLabel"),
                AutomationId = "NotResultLabel",
                Margin = new Thickness(0)
            };
            noResultView.Content = noResultLabel;
            grid.Children.Add(noResultView);

            var attachmentsLayout = new StackLayout();
            Grid.SetRow(attachmentsLayout, 2);
            attachmentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Attachments");
            BindableLayout.SetItemTemplate(attachmentsLayout, CreateAttachmentItemTemplate());
            grid.Children.Add(attachmentsLayout);

            scrollView.Content = grid;

            var listView = new BaseListWithoutNavHeaderView
            {
                Body = scrollView
            };
            Content = listView;
        }

        private static Style GetStyle(string key)
        {
            // Indexing Application.Current.Resources throws KeyNotFoundException when the style
            // key is missing, so every key used here must exist in the shared app resources.
            return (Style)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // The extension gets no service provider, and the cast assumes it then returns a plain
            // string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
