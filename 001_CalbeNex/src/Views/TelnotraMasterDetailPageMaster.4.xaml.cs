using CalbeNex.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;
    public partial class TelnotraMasterDetailPageMaster : ContentPage
    {
        private DataTemplate CreateChildFrameTemplate(DataTemplate childItemTemplate)
        {
            // A factory is required so each row gets its own frame, stack and gesture; a shared
            // instance could only be parented once.
            return new DataTemplate(() => CreateChildFrame(childItemTemplate));
        }

        private View CreateChildFrame(DataTemplate childItemTemplate)
        {
            var childStack = new StackLayout
            {
                StyleId = "Stackview"
            };
            childStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Children", BindingMode.TwoWay));
            BindableLayout.SetItemTemplate(childStack, childItemTemplate);

            var tapGesture = new TapGestureRecognizer();
            // Binds to the page-level mainStack rather than the row, because the row's
            // BindingContext is the menu entry, while NavigateCommand lives on the view model set
            // on mainStack.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateCommand", source: mainStack));
            // Resolved against the row's own context, so the tapped entry's ID becomes the
            // navigation argument.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            childStack.GestureRecognizers.Add(tapGesture);

            var childFrame = new Frame
            {
                StyleId = "mainMenu_childFrame_requisitions",
                Style = FindStyle("mainMenu_childFrame"),
                Margin = new Thickness(16, 0, 16, 5),
                Content = childStack
            };
            return childFrame;
        }

        /// <summary>
        /// Page resources win over application resources for the same key; returns null when
        /// neither holds it or the value is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
