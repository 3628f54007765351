/*
 * A captioned date field built as a Grid: a caption label and a required-symbol label in row 0,
 * and in row 1 a frame holding a date label and a clear button. Tapping the frame creates a new
 * CustomDatePicker, hides it off screen, adds it to this control's parent Grid or StackLayout and
 * focuses it. On Android each change to the picker's Date is written into the label; on iOS that
 * write happens when a "Not update" message with Title "done" arrives. The label's change handler
 * pushes valid text into the two-way Text property, and changes to Text are copied back into the
 * label.
 */
using System;
using System.ComponentModel;
using CalbeNex.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CalbeNex.Controls
{
    public class TelnotraDatePickerWithCaption : Grid
    {
        /// <summary>
        /// Mirrors the caption into captionLabel; a null value sets the label's text to null.
        /// </summary>
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
          "Caption",
          typeof(string),
          typeof(TelnotraDatePickerWithCaption),
          default(string),
          propertyChanged: (bindable, oldValue, newValue) =>
          {
              ((TelnotraDatePickerWithCaption)bindable).captionLabel.Text = newValue?.ToString();
          });

        /// <summary>
        /// Two-way, so a date chosen in the picker reaches the bound source through the label
        /// handler, while a value set from outside is copied into the label and checked by that
        /// same handler.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
           "Text",
           typeof(string),
           typeof(TelnotraDatePickerWithCaption),
           default(string),
           BindingMode.TwoWay,
           propertyChanged: (bindable, oldValue, newValue) =>
           {
               ((TelnotraDatePickerWithCaption)bindable).dateValueLabel.Text = ((TelnotraDatePickerWithCaption)bindable).Text;
           });

        /// <summary>
        /// Only a change to true affects a picker that already exists, setting its MinimumDate to
        /// today; the tap handler applies the limit again to each new picker.
        /// </summary>
        public static readonly BindableProperty IsMinDateSetProperty = BindableProperty.Create(
            "IsMinDateSet",
            typeof(bool),
            typeof(TelnotraDatePickerWithCaption),
            false,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if ((bindable is TelnotraDatePickerWithCaption) && (bool)newValue && (bindable as TelnotraDatePickerWithCaption).customDatePicker != null)
                {
                    (bindable as TelnotraDatePickerWithCaption).customDatePicker.MinimumDate = DateTime.Today;
                }
            });

        Label captionLabel;
        Label requiredSymbolLabel;
        /// <summary>
        /// Stays null until the first tap and is replaced on every tap, so the property setters
        /// only reach the most recently created picker.
        /// </summary>
        CustomDatePicker customDatePicker;
        Label dateValueLabel;
        public bool IsRemoveCommand { get; set; }
        bool _isfutureDateRequired;
        /// <summary>
        /// Setting true caps the current picker's MaximumDate at the present moment, so later days
        /// cannot be chosen; each new picker gets the same cap at tap time.
        /// </summary>
        public bool IsFutureDateRequired
        {
            get { return _isfutureDateRequired; }
            set
            {
                if (value && customDatePicker != null)
                {
                    customDatePicker.MaximumDate = DateTime.Now;
                }
                _isfutureDateRequired = value;
            }
        }
        /// <summary>
        /// Format used only on the iOS "done" path; when null or empty the fixed "dd-MMM-yyyy" is
        /// used instead, and Android always uses that fixed pattern.
        /// </summary>
        public string DateFormate { get; set; }
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public bool IsMinDateSet
        {
            get { return (bool)GetValue(IsMinDateSetProperty); }
            set { SetValue(IsMinDateSetProperty, value); }
        }
        public TelnotraDatePickerWithCaption()
        {
            LoadControl();
        }

        private void LoadControl()
        {
            // Each style is looked up by key in the application resources, so every key used here
            // must exist there.
            this.Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"];
            captionLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                TextColor = Color.FromHex("#FB9800")
            };
            Children.Add(captionLabel);
            requiredSymbolLabel = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_requiredSymbol"] };
            Children.Add(requiredSymbolLabel);
            Frame dateFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["entryTextWrapper_highlight"]
            };
            // The date label fills the star column and the clear button sits in the fixed 48-unit
            // column.
            var dateframeGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
              {
                  new ColumnDefinition { Width = GridLength.Star },
                   new ColumnDefinition { Width = 48 },
              },
            };
            dateValueLabel = new Label
            {
                Style = (Style)Application.Current.Resources["customDatePickerLabel"],
                AutomationId = "TelnotraDatePickerWithcaptionDateEntry"
            };
            // Runs on every property change of the label, not only Text. Text that
            // DateTime.TryParse accepts is copied into Text. Rejected text is cleared, which
            // re-enters this handler with empty text and then clears Text as well. The label is
            // made visible on every path.
            dateValueLabel.PropertyChanged += (s, aw) =>
            {
                var dt = s as Label;
                if (!string.IsNullOrEmpty(dt.Text))
                {
                    if (DateTime.TryParse(dt.Text, out DateTime date))
                    {
                        dateValueLabel.IsVisible = true;
                        Text = dt.Text;
                    }
                    else
                    {
                        dateValueLabel.IsVisible = true;
                        dateValueLabel.Text = "";
                    }
                }
                else
                {
                    Text = "";
                    dateValueLabel.IsVisible = true;
                    dateValueLabel.Text = "";
                }
            };
            var dateContentGridTap = new TapGestureRecognizer();
            // A new picker is made on each tap. When both flags are set, only the maximum-date cap
            // is applied and the minimum is skipped.
            dateContentGridTap.Tapped += (s, e) =>
            {
                customDatePicker = new CustomDatePicker();
                if (IsFutureDateRequired)
                {
                    customDatePicker.MaximumDate = DateTime.Now;
                }
                else if (IsMinDateSet)
                {
                    // AddDays(0) leaves the value unchanged, so the minimum is the current moment.
                    customDatePicker.MinimumDate = DateTime.Now.AddDays(0);
                }
                customeEntry_Focused(s);
               
            };
            dateframeGrid.Children.Add(dateValueLabel);
            var clearButton = new ImageButton
            {
                Style = (Style)Application.Current.Resources["entryTextClear"],
                AutomationId = "TelnotraDatePickerWithcaptionClearImageButton"
            };
            // Clearing the label goes through the label handler, which also clears Text.
            clearButton.Clicked += (s, e) =>
            {
                dateValueLabel.Text = "";
            };
            Grid.SetColumn(clearButton, 1);
            dateframeGrid.Children.Add(clearButton);
            dateFrame.Content = dateframeGrid;
            dateFrame.GestureRecognizers.Add(dateContentGridTap);
            Grid.SetRow(dateFrame, 1);
            Children.Add(dateFrame);
        }
        /// <summary>
        /// The sender argument is not used here; all state comes from the fields.
        /// </summary>
        private void customeEntry_Focused(object sender)
        {
            // On Android the picker is moved out of view and shrunk to one unit high, and the
            // keyboard is hidden through the dependency service.
            if (Device.RuntimePlatform == Device.Android)
            {
                customDatePicker.TranslationY = -1000;
                customDatePicker.HeightRequest = 1;
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
            customDatePicker.ClassId = "dtpicker";
            if (!string.IsNullOrEmpty(dateValueLabel.Text))
            {
                // The label handler clears any text that DateTime.TryParse rejects, so non-empty
                // text here has already passed that parse.
                customDatePicker.Date = Convert.ToDateTime(dateValueLabel.Text);
            }
            // If the parent is neither a Grid nor a StackLayout, the picker is never added to the
            // layout.
            if (this.Parent is Grid)
            {
                (this.Parent as Grid).Children.Add(customDatePicker);
            }
            else if (this.Parent is StackLayout)
            {
                (this.Parent as StackLayout).Children.Add(customDatePicker);
            }
            if (Device.RuntimePlatform == Device.Android)
            {
                // A handler is attached to each newly created picker, but it reads the
                // customDatePicker field, so it always uses the latest picker.
                customDatePicker.PropertyChanged += DatePicker_PropertyChanged;
                if (string.IsNullOrEmpty(dateValueLabel.Text))
                {
                    // Setting tomorrow and then stepping back a day (or yesterday and then forward a
                    // day when future dates are disallowed) makes two real Date changes,
                    // so DatePicker_PropertyChanged fires and writes today into the label even
                    // when the picker already held today. For example, with today the 10th it goes
                    // 11th, then 10th.
                    customDatePicker.Date = DateTime.Now.AddDays(IsFutureDateRequired ? -1 : 1);
                    customDatePicker.Date = customDatePicker.Date.AddDays(IsFutureDateRequired ? 1 : -1);
                }
                else
                {
                    if (DateTime.TryParse(dateValueLabel.Text, out DateTime date))
                    {
                        customDatePicker.Date = Convert.ToDateTime(dateValueLabel.Text);
                    }
                }
            }
            // Focus is queued on the main thread instead of being called directly, so it runs
            // after this method has returned and the picker has been added.
            Device.BeginInvokeOnMainThread(() =>
            {
                customDatePicker.Focus();
            });
            if (Device.RuntimePlatform == Device.iOS)
            {
                customDatePicker.TranslationY = -1000;
                customDatePicker.HeightRequest = 1;
                // The subscription is removed after the first "Not update" message whatever its
                // Title, so each tap handles at most one message. Only a "done" title writes the
                // date.
                MessagingCenter.Subscribe<Models.MessageClass>(this, "Not update", (obj) =>
                {
                    if (obj.Title == "done" && string.IsNullOrEmpty(DateFormate))
                    {
                        dateValueLabel.Text = customDatePicker.Date.ToString("dd-MMM-yyyy");
                    }
                    else if (obj.Title == "done")
                    {
                        dateValueLabel.Text = customDatePicker.Date.ToString(DateFormate);
                    }
                    MessagingCenter.Unsubscribe<Models.MessageClass>(this, "Not update");
                });
            }
        }
        /// <summary>
        /// Only Date changes are written, always as a two-digit day, an abbreviated month name and
        /// a four-digit year, ignoring DateFormate. The label handler then passes that text to
        /// Text.
        /// </summary>
        private void DatePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DatePicker.DateProperty.PropertyName)
            {
                dateValueLabel.Text = customDatePicker.Date.ToString("dd-MMM-yyyy");
            }
        }
    }
}
