/*
 * Shows a caption and its value side by side in two equal-width grid columns. The bindable Caption
 * and Text properties each copy a new value into their own private label through a
 * property-changed callback. Only the caption label gets a style from the application resources.
 */
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// One summary line: the caption in column 0 and its value beside it in column 1.
    /// </summary>
    public class GroupInlineGridWrapper : Grid
    {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create("Caption", typeof(string), typeof(GroupInlineGridWrapper), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is GroupInlineGridWrapper view)
            {
                view.captionLabel.Text = view.Caption;
            }
        });

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(GroupInlineGridWrapper), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is GroupInlineGridWrapper view)
            {
                view.dataLabel.Text = view.Text;
            }
        });

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private Label captionLabel = new Label();
        private Label dataLabel = new Label();

        public GroupInlineGridWrapper()
        {
            // Two star columns share the width equally, so each label gets half.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // A missing formPage_inputGroup_label resource key throws here, during construction.
            captionLabel.Style = (Style)Application.Current.Resources["formPage_inputGroup_label"];
            Children.Add(captionLabel);
            // The caption label stays in the default column 0.
            Grid.SetColumn(dataLabel, 1);
            Children.Add(dataLabel);
        }
    }
}
