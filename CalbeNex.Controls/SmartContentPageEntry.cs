/*
 * Builds a two-row input group in code, with a caption label on top and a TelnotraEntry below,
 * both styled from application resources. The Caption and Text bindable properties push their
 * values into those children. Typing in the inner StandardEntry writes back to Text, so a TwoWay
 * binding on Text sees the user's edits.
 */
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public class SmartContentPageEntry : Grid
    {
        /// <summary>
        /// The default mode is two-way. The callback reads the stored Caption, which already equals
        /// newValue, and copies it to the caption label.
        /// </summary>
        public static BindableProperty CaptionProperty = BindableProperty.Create("Caption", typeof(string), typeof(SmartContentPageEntry), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageEntry view = bindable as SmartContentPageEntry;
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

        public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SmartContentPageEntry), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            SmartContentPageEntry view = bindable as SmartContentPageEntry;
            if (view != null)
            {
                view.entry.Text = view.Text;
            }
        });

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private Label captionLabel;
        private TelnotraEntry entry;

        public SmartContentPageEntry()
        {
            LoadControls();
        }

        void LoadControls()
        {
            // This runs from the constructor, so Application.Current and these resource keys must
            // exist before any instance is created.
            Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"];

            captionLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], TextColor = Color.FromHex("#FB9800"), AutomationId = AutomationId + "caption" };
            Children.Add(captionLabel);
            entry = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper_highlight",
                EntryStyle = "entryText",
                AutomationId = AutomationId + "entry"
            };
            // Feeds user edits back into Text. The cast assumes the sender is a StandardEntry.
            entry.StandardEntry.TextChanged += (ea, sa) =>
            {
                StandardEntry changedEntry = ea as StandardEntry;
                Text = changedEntry.Text;
            };
            SetRow(entry, 1);
            Children.Add(entry);
        }
    }
}
