using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class EngagementChangeRequestAttachmentPage : ContentView
    {
        public EngagementChangeRequestAttachmentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button ignores input, so taps reach the wrapping view's gesture, which runs
        /// AddAttachmentCommand.
        /// </summary>
        private void InitializeComponent()
        {
            StyleId = "EngAttachmentsListPage";
            EngAttachmentsListPage = this;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var addAttachmentButton = new Button
            {
                InputTransparent = true,
                Text = (string)new TranslateExtension { Text = "Add_Attachment" }.ProvideValue(null),
                Margin = new Thickness(0, 0, 0, 20),
                Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"]
            };

            var addAttachmentTap = new TapGestureRecognizer();
            addAttachmentTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.AddAttachmentCommand", source: this));

            var addAttachmentView = new ContentView { Content = addAttachmentButton };
            addAttachmentView.SetValue(Grid.RowProperty, 0);
            addAttachmentView.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanAddAttachment"));
            addAttachmentView.GestureRecognizers.Add(addAttachmentTap);

            var noResultLabel = new Label
            {
                FormattedText = (FormattedString)new TranslateExtension { Text = "No_Result" }.ProvideValue(null),
                Style = (Style)Application.Current.Resources["noRecordFoundLabel"],
                AutomationId = "NotResultLabel",
                Margin = new Thickness(0)
            };

            var noAttachmentsView = new ContentView { Content = noResultLabel };
            noAttachmentsView.SetValue(Grid.RowProperty, 1);
            noAttachmentsView.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsVisibleNoAttachments", BindingMode.OneWay));

            var attachmentsLayout = new StackLayout();
            attachmentsLayout.SetValue(Grid.RowProperty, 2);
            attachmentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Attachments"));
            var attachmentTemplate = new DataTemplate(new AttachmentItemTemplate { Root = this }.LoadDataTemplate);
            attachmentsLayout.SetValue(BindableLayout.ItemTemplateProperty, attachmentTemplate);

            var contentGrid = new Grid
            {
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            contentGrid.SetValue(Grid.RowDefinitionsProperty,
                new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto"));
            contentGrid.Children.Add(addAttachmentView);
            contentGrid.Children.Add(noAttachmentsView);
            contentGrid.Children.Add(attachmentsLayout);

            var scrollView = new ScrollView
            {
                Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"],
                Content = contentGrid
            };

            var listView = new BaseListWithoutNavHeaderView { Body = scrollView };

            Content = listView;
        }
    }
}
