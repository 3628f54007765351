using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Shows the green checked circle while IsChecked is true and the empty circle otherwise. It
    /// takes no taps itself: the row around it carries the command that flips the bound value.
    /// </summary>
    public class CheckUncheckedGreenCircle : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            propertyName: nameof(IsChecked),
            returnType: typeof(bool),
            declaringType: typeof(CheckUncheckedGreenCircle),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is CheckUncheckedGreenCircle circle)
                {
                    circle.ShowCircle();
                }
            });

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public CheckUncheckedGreenCircle()
        {
            ShowCircle();
        }

        void ShowCircle()
        {
            Content = IsChecked ? (View)new IconCheckedCircleGreen() : new IconUncheckedCircle();
        }
    }
}
