using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelnotraMasterDetailPageMaster : ContentPage
    {
        public TelnotraMasterDetailPageMaster()
        {
            InitializeComponent();

            this.Title = "UI Redo";
        }

        /// <summary>
        /// Builds the view in code; tap commands bind through parentStack's BindingContext,
        /// reaching the page's data.
        /// </summary>
        private void InitializeComponent()
        {
            var menuTextColor = Color.FromHex("#293F96");

            Title = "UI Redo";

            mainStack = new StackLayout
            {
                StyleId = "mainStack",
                Spacing = 0
            };
            mainStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("LeftMenuItems", BindingMode.TwoWay));
            BindableLayout.SetItemTemplate(mainStack, new DataTemplate(CreateMenuItemView));

            parentStack = new StackLayout
            {
                StyleId = "parentStack",
                Spacing = 0
            };
            parentStack.Children.Add(mainStack);

            var contactUsLabel = new Label
            {
                Style = (Style)Application.Current.Resources["mainMenu_parentText"],
                TextColor = menuTextColor,
                Text = (string)new TranslateExtension { Text = "Contact_Us" }.ProvideValue(null)
            };

            var contactUsGrid = new Grid();
            contactUsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contactUsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contactUsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36) });
            contactUsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            contactUsGrid.Children.Add(contactUsLabel);

            var contactUsStack = new StackLayout();
            contactUsStack.Children.Add(contactUsGrid);

            var contactUsTap = new TapGestureRecognizer();
            contactUsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ContactUsCommand", source: parentStack));

            var contactUsView = new ContentView
            {
                Style = (Style)Application.Current.Resources["mainMenu_rowItem"],
                Content = contactUsStack
            };
            contactUsView.GestureRecognizers.Add(contactUsTap);
            parentStack.Children.Add(contactUsView);

            var privacyPolicyTap = new TapGestureRecognizer
            {
                CommandParameter = "leftnav"
            };
            privacyPolicyTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PrivacyPolicyCommand", source: parentStack));

            var privacyPolicyLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "Privacy_Policy_Caption" }.ProvideValue(null),
                Style = (Style)Application.Current.Resources["mainMenu_parentText"],
                TextColor = menuTextColor
            };

            var privacyPolicyView = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Application.Current.Resources["privacy_policy_label"],
                Content = privacyPolicyLabel
            };
            privacyPolicyView.GestureRecognizers.Add(privacyPolicyTap);
            parentStack.Children.Add(privacyPolicyView);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0, 18, 0, 60),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = parentStack
            };

            Content = scrollView;
        }
    }
}
