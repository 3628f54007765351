/*
 * Builds a read-only two-row display in code, with a caption label above a data label, both styled
 * from application resources. Five bindable properties drive it. Caption and Text set the labels'
 * text, CaptionStyle and DataStyle swap each label's Style by resource key, and DataLabelColor
 * parses a hex string into the data label's text colour. Each change callback only touches the
 * labels created in LoadControls, which the constructor runs first.
 */
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public class SmartContentPageLabel : Grid
    {
        public static BindableProperty CaptionProperty = BindableProperty.Create("Caption", typeof(string), typeof(SmartContentPageLabel), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageLabel view = bindable as SmartContentPageLabel;
            if (view != null)
            {
                view.captionLabel.Text = view.Caption;
            }
        });

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SmartContentPageLabel), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageLabel view = bindable as SmartContentPageLabel;
            if (view != null)
            {
                view.dataLabel.Text = view.Text;
            }
        });

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The string is a resource key, not a style. For example, CaptionStyle =
        /// "formPage_readOnlyGroup_label" gives the same look LoadControls sets, and the key must
        /// be present in Application.Current.Resources.
        /// </summary>
        public static BindableProperty CaptionStyleProperty = BindableProperty.Create("CaptionStyle", typeof(string), typeof(SmartContentPageLabel), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageLabel view = bindable as SmartContentPageLabel;
            if (view != null)
            {
                view.captionLabel.Style = (Style)Application.Current.Resources[view.CaptionStyle];
            }
        });

        public string CaptionStyle
        {
            get { return (string)GetValue(CaptionStyleProperty); }
            set { SetValue(CaptionStyleProperty, value); }
        }

        /// <summary>
        /// Like CaptionStyle, this replaces the whole Style set in LoadControls, so the new style
        /// must carry any setting the data label still needs.
        /// </summary>
        public static BindableProperty DataStyleProperty = BindableProperty.Create("DataStyle", typeof(string), typeof(SmartContentPageLabel), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageLabel view = bindable as SmartContentPageLabel;
            if (view != null)
            {
                view.dataLabel.Style = (Style)Application.Current.Resources[view.DataStyle];
            }
        });

        public string DataStyle
        {
            get { return (string)GetValue(DataStyleProperty); }
            set { SetValue(DataStyleProperty, value); }
        }

        /// <summary>
        /// The colour is kept as a string and parsed with Color.FromHex on each change, e.g.
        /// "#FB9800". Because it is set on the label itself, it takes precedence over a TextColor
        /// coming from the label's Style.
        /// </summary>
        public static BindableProperty DataLabelColorProperty = BindableProperty.Create("DataLabelColor", typeof(string), typeof(SmartContentPageLabel), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageLabel view = bindable as SmartContentPageLabel;
            if (view != null)
            {
                view.dataLabel.TextColor = Color.FromHex(view.DataLabelColor);
            }
        });

        public string DataLabelColor
        {
            get { return (string)GetValue(DataLabelColorProperty); }
            set { SetValue(DataLabelColorProperty, value); }
        }

        private Label captionLabel;
        private Label dataLabel;

        public SmartContentPageLabel()
        {
            LoadControls();
        }

        void LoadControls()
        {

            // The grid's own style comes from resources. The caption stays in the default row 0
            // and the data label goes to row 1.
            Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_gridWrapper"];

            captionLabel = new Label { Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"] };
            Children.Add(captionLabel);

            dataLabel = new Label { Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"] };
            SetRow(dataLabel, 1);
            Children.Add(dataLabel);
        }
    }
}
