using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Blue twin of CheckUncheckedGreenCircle, used as a radio mark: the empty circle with the
    /// blue checked circle laid over it, shown (Opacity 1) while IsChecked is true. It takes no
    /// taps itself: the row around it carries the command that flips the bound value.
    /// </summary>
    public class CheckUncheckedCircle : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            propertyName: nameof(IsChecked),
            returnType: typeof(bool),
            declaringType: typeof(CheckUncheckedCircle),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is CheckUncheckedCircle circle)
                {
                    circle.checkedCircle.Opacity = (bool)newValue ? 1 : 0;
                }
            });

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        // IconCheckedCircleBlue starts at Opacity 0, so the unchecked look needs no extra step.
        readonly IconCheckedCircleBlue checkedCircle = new IconCheckedCircleBlue();

        public CheckUncheckedCircle()
        {
            var grid = new Grid();
            grid.Children.Add(new IconUncheckedCircle());
            grid.Children.Add(checkedCircle);
            Content = grid;
        }
    }
}
