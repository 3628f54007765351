/*
 * Builds the attachments view in code: a scroll view holding a three-row grid with an add button,
 * an empty-state label and bound attachment items.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views {
    using Style = Xamarin.Forms.Style;

    public partial class DocumentAttachmentsListPage : ContentView {
        /// <summary>
        /// Points back at this view itself, the same object registered under that name in the name
        /// scope.
        /// </summary>
        private ContentView DocumentsAttachmentsListPage;

        /// <summary>
        /// The add button ignores input, so taps reach the enclosing view's gesture, whose command
        /// is resolved through this view's BindingContext.
        /// </summary>
        private void InitializeComponent() {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("DocumentsAttachmentsListPage", this);
            if (StyleId == null)
                StyleId = "DocumentsAttachmentsListPage";
            DocumentsAttachmentsListPage = this;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var listView = new BaseListWithoutNavHeaderView();

            var scrollView = new ScrollView();
            scrollView.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

            var grid = new Grid();
            grid.RowDefinitions = new RowDefinitionCollection {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            };
            grid.Margin = new Thickness(0);
            grid.RowSpacing = 0.0;
            grid.ColumnSpacing = 0.0;

            var addAttachmentView = new ContentView();
            Grid.SetRow(addAttachmentView, 0);
            addAttachmentView.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanAddAttachment"));
            var addAttachmentTap = new TapGestureRecognizer();
            addAttachmentTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddAttachmentCommand", source: this));
            addAttachmentView.GestureRecognizers.Add(addAttachmentTap);

            var addAttachmentButton = new Button();
            addAttachmentButton.InputTransparent = true;
            addAttachmentButton.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Add_Attachment" }).ProvideValue(null);
            addAttachmentButton.Margin = new Thickness(0.0, 0.0, 0.0, 20.0);
            addAttachmentButton.Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"];
            addAttachmentView.Content = addAttachmentButton;
            grid.Children.Add(addAttachmentView);

            var noResultView = new ContentView();
            Grid.SetRow(noResultView, 1);
            noResultView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleNoAttachments", BindingMode.OneWay));

            var noResultLabel = new Label();
            noResultLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "No_Result" }).ProvideValue(null);
            noResultLabel.Style = (Style)Application.Current.Resources["noRecordFoundLabel"];
            noResultLabel.AutomationId = "NotResultLabel";
            noResultLabel.Margin = new Thickness(0);
            noResultView.Content = noResultLabel;
            grid.Children.Add(noResultView);

            var attachmentsLayout = new StackLayout();
            Grid.SetRow(attachmentsLayout, 2);
            attachmentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("DocumentAttachments"));
            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new AttachmentItemTemplate(this);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, attachmentsLayout, grid, scrollView, listView, this };
            itemTemplateLoader.root = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(attachmentsLayout, itemTemplate);
            grid.Children.Add(attachmentsLayout);

            scrollView.Content = grid;
            listView.Body = scrollView;
            Content = listView;
        }
    }
}
