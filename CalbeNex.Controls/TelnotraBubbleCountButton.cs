/*
 * Builds a rounded, shadowless frame holding a two-column grid. The title label stretches across
 * the first column, and the count label takes only the width it needs at the right. The two string
 * properties copy each new value straight into their labels from their change callbacks. The
 * command property has no callback and is read only when a tap arrives, so it can be bound or
 * swapped at any time.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// A filled button frame showing ButtonTitle with BubbleCount in a bubble beside it; a tap runs
    /// ButtonCommand with no parameter.
    /// </summary>
    public class TelnotraBubbleCountButton : Frame
    {
        /// <summary>
        /// Only a change reaches the callback, so the default null is never copied and the label
        /// starts empty; the pattern match guards the cast of the bindable.
        /// </summary>
        public static readonly BindableProperty ButtonTitleProperty = BindableProperty.Create("ButtonTitle", typeof(string), typeof(TelnotraBubbleCountButton), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is TelnotraBubbleCountButton button)
            {
                button.titleLabel.Text = (string)newValue;
            }
        });

        public static readonly BindableProperty BubbleCountProperty = BindableProperty.Create("BubbleCount", typeof(string), typeof(TelnotraBubbleCountButton), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is TelnotraBubbleCountButton button)
            {
                button.countLabel.Text = (string)newValue;
            }
        });

        /// <summary>
        /// No change callback: the tap handler reads the current value, so rebinding takes effect
        /// on the next tap.
        /// </summary>
        public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create("ButtonCommand", typeof(ICommand), typeof(TelnotraBubbleCountButton), default(ICommand), BindingMode.OneWay);

        public string ButtonTitle
        {
            get { return (string)GetValue(ButtonTitleProperty); }
            set { SetValue(ButtonTitleProperty, value); }
        }

        public string BubbleCount
        {
            get { return (string)GetValue(BubbleCountProperty); }
            set { SetValue(BubbleCountProperty, value); }
        }

        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        Label titleLabel = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
        Label countLabel = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };

        public TelnotraBubbleCountButton()
        {
            HasShadow = false;
            CornerRadius = 4;
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(titleLabel);
            Grid.SetColumn(countLabel, 1);
            grid.Children.Add(countLabel);
            Content = grid;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sa, ea) =>
            {
                // CanExecute is asked on every tap with a null parameter; a command returning
                // false makes the tap do nothing, though the frame's look does not change.
                if (ButtonCommand != null && ButtonCommand.CanExecute(null))
                {
                    ButtonCommand.Execute(null);
                }
            };
            GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
