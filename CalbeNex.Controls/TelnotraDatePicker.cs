/*
 * Keeps a bound date string and its on-screen labels in step: every change to Text or PlaceHolder
 * runs ShowText, which rewrites the date label and toggles the grey placeholder. A tap on the
 * frame sets the hidden picker's range from the two flags, seeds it from Text and opens its
 * dialog. The picker's DateSelected handler formats the new date and writes it into Text, which
 * the TwoWay binding carries to the source. The clear button writes an empty Text through the same
 * path.
 */
using System;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Framed date field without a caption: NewDateLabel shows Text, with PlaceHolder beside it
    /// while Text is empty. A tap opens the date picker; the chosen date, in DateFormate
    /// (dd-MMM-yyyy when none is set), goes to NewDateLabel first and then to Text, so watchers of
    /// the label can still compare it with the old Text. The clear button shows only when
    /// IsClearedEnable is true.
    /// </summary>
    public class TelnotraDatePicker : Grid
    {
        #region bindable properties

        /// <summary>
        /// TwoWay, so dates set by the picker or emptied by the clear button flow back to the bound
        /// source; the callback refreshes both labels.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDatePicker),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDatePicker picker)
                {
                    picker.ShowText();
                }
            });

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            propertyName: nameof(PlaceHolder),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDatePicker),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDatePicker picker)
                {
                    picker.ShowText();
                }
            });

        /// <summary>
        /// Drives the clear button's visibility directly; the button starts hidden in LoadControls,
        /// which matches the false default since no callback runs for an unchanged default.
        /// </summary>
        public static readonly BindableProperty IsClearedEnableProperty = BindableProperty.Create(
            propertyName: nameof(IsClearedEnable),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDatePicker),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDatePicker picker)
                {
                    picker.clearButton.IsVisible = (bool)newValue;
                }
            });

        /// <summary>
        /// Has no callback: it is read only when the frame is tapped, so changing it between taps
        /// takes effect on the next one.
        /// </summary>
        public static readonly BindableProperty IsMinDateSetProperty = BindableProperty.Create(
            propertyName: nameof(IsMinDateSet),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDatePicker),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsEnabledEntryProperty = BindableProperty.Create(
            propertyName: nameof(IsEnabledEntry),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDatePicker),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDatePicker picker)
                {
                    // Disables only the frame, which holds the tap recognizer and the clear
                    // button; the outer grid's own IsEnabled is left as it is.
                    picker.dateFrame.IsEnabled = (bool)newValue;
                }
            });

        #endregion

        #region Properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        public bool IsClearedEnable
        {
            get { return (bool)GetValue(IsClearedEnableProperty); }
            set { SetValue(IsClearedEnableProperty, value); }
        }

        /// <summary>
        /// True keeps dates before today out of the picker.
        /// </summary>
        public bool IsMinDateSet
        {
            get { return (bool)GetValue(IsMinDateSetProperty); }
            set { SetValue(IsMinDateSetProperty, value); }
        }

        public bool IsEnabledEntry
        {
            get { return (bool)GetValue(IsEnabledEntryProperty); }
            set { SetValue(IsEnabledEntryProperty, value); }
        }

        /// <summary>
        /// True keeps dates after today out of the picker; it wins over IsMinDateSet, as in
        /// TelnotraDatePickerWithCaption.
        /// </summary>
        public bool IsFutureDateRequired { get; set; }

        /// <summary>
        /// Applied only to dates coming from the picker; a Text set from outside is shown exactly
        /// as given.
        /// </summary>
        public string DateFormate { get; set; }

        /// <summary>
        /// Public so pages can watch or style it; both ShowText and the DateSelected handler write
        /// to it.
        /// </summary>
        public NewDateLabel NewDateLabel { get; } = new NewDateLabel();

        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        Frame dateFrame = new Frame();
        Label placeHolderLabel = new Label();
        ImageButton clearButton = new ImageButton();
        CustomDatePicker customDatePicker = new CustomDatePicker();

        public TelnotraDatePicker()
        {
            LoadControls();
        }

        #region Custom view

        /// <summary>
        /// Any exception, such as a style key missing from the application resources, is logged and
        /// stops the build at that step, leaving the later parts unadded.
        /// </summary>
        void LoadControls()
        {
            try
            {
                dateFrame.Style = (Style)Application.Current.Resources["entryTextWrapper_highlight"];
                var dateFrameGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 48 }
                    },
                    ColumnSpacing = 0
                };
                NewDateLabel.Style = (Style)Application.Current.Resources["customDatePickerLabel"];
                dateFrameGrid.Children.Add(NewDateLabel);
                placeHolderLabel.Style = (Style)Application.Current.Resources["customDatePickerLabel"];
                placeHolderLabel.TextColor = Color.FromHex("#B7B7B7");
                // Both labels sit in column 0 of the same grid cell, so the placeholder is drawn
                // in the same place as the empty date label.
                dateFrameGrid.Children.Add(placeHolderLabel);

                // The picker shares the label's cell unseen; only its dialog shows.
                customDatePicker.Opacity = 0;
                customDatePicker.DateSelected += (sa, ea) =>
                {
                    // With no DateFormate the text has a two-digit day, the month's abbreviated
                    // name in the current culture and a four-digit year, joined by hyphens.
                    NewDateLabel.Text = ea.NewDate.ToString(string.IsNullOrEmpty(DateFormate) ? "dd-MMM-yyyy" : DateFormate);
                    // Setting Text runs ShowText, which writes the same string to the label again
                    // and hides the placeholder.
                    Text = NewDateLabel.Text;
                };
                dateFrameGrid.Children.Add(customDatePicker);

                clearButton.Style = (Style)Application.Current.Resources["entryTextClear"];
                clearButton.IsVisible = false;
                clearButton.Clicked += (sa, ea) =>
                {
                    // Empty Text makes ShowText blank the date label and show the placeholder; the
                    // picker's own Date is not touched here, and the next tap reseeds it.
                    Text = string.Empty;
                };
                Grid.SetColumn(clearButton, 1);
                dateFrameGrid.Children.Add(clearButton);
                dateFrame.Content = dateFrameGrid;

                var dateFrameTap = new TapGestureRecognizer();
                dateFrameTap.Tapped += (sa, ea) =>
                {
                    // The limits are reset on every tap, so turning a flag off between taps widens
                    // the range again.
                    customDatePicker.MinimumDate = new DateTime(1900, 1, 1);
                    customDatePicker.MaximumDate = new DateTime(2100, 12, 31);
                    if (IsFutureDateRequired)
                    {
                        customDatePicker.MaximumDate = DateTime.Now;
                    }
                    else if (IsMinDateSet)
                    {
                        customDatePicker.MinimumDate = DateTime.Today;
                    }
                    // Null, empty or unparsable Text falls back to today; parsing follows the
                    // current culture, so Text written in another format may not be read back.
                    customDatePicker.Date = DateTime.TryParse(Text, out DateTime date) ? date : DateTime.Today;
                    // Focusing the invisible picker opens its platform dialog.
                    customDatePicker.Focus();
                };
                dateFrame.GestureRecognizers.Add(dateFrameTap);
                Children.Add(dateFrame);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        void ShowText()
        {
            NewDateLabel.Text = Text;
            placeHolderLabel.Text = PlaceHolder;
            // IsNullOrEmpty treats null and an empty string alike, so both show the placeholder.
            placeHolderLabel.IsVisible = string.IsNullOrEmpty(Text);
        }

        #endregion
    }
}
