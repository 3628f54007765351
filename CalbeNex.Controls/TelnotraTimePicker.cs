using System;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Time twin of TelnotraDatePicker: a framed label shows Text, with PlaceHolder while Text is
    /// empty. A tap opens the time picker at the time in Text (now when Text is empty or not a
    /// time); the chosen time goes to Text in Timeformate (hh:mm tt when none is set).
    /// </summary>
    public class TelnotraTimePicker : Grid
    {
        #region bindable properties

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(TelnotraTimePicker),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraTimePicker picker)
                {
                    picker.ShowText();
                }
            });

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            propertyName: nameof(PlaceHolder),
            returnType: typeof(string),
            declaringType: typeof(TelnotraTimePicker),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraTimePicker picker)
                {
                    picker.ShowText();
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

        public string Timeformate { get; set; }

        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        Label timeLabel = new Label();
        Label placeHolderLabel = new Label();
        TimePicker timePicker = new TimePicker();
        // True while a tap sets the picker's starting time, which is not a choice.
        bool isPresetting;

        public TelnotraTimePicker()
        {
            LoadControls();
        }

        #region Custom view

        void LoadControls()
        {
            try
            {
                var timeFrame = new Frame { Style = (Style)Application.Current.Resources["entryTextWrapper_highlight"] };
                var timeFrameGrid = new Grid();
                timeLabel.Style = (Style)Application.Current.Resources["customDatePickerLabel"];
                timeFrameGrid.Children.Add(timeLabel);
                placeHolderLabel.Style = (Style)Application.Current.Resources["customDatePickerLabel"];
                placeHolderLabel.TextColor = Color.FromHex("#B7B7B7");
                timeFrameGrid.Children.Add(placeHolderLabel);

                // The picker shares the label's cell unseen; only its dialog shows. It has no
                // selected event, so a change of its Time is taken as the choice.
                timePicker.Opacity = 0;
                timePicker.PropertyChanged += (sa, ea) =>
                {
                    if (ea.PropertyName == TimePicker.TimeProperty.PropertyName && !isPresetting)
                    {
                        Text = DateTime.Today.Add(timePicker.Time).ToString(string.IsNullOrEmpty(Timeformate) ? "hh:mm tt" : Timeformate);
                    }
                };
                timeFrameGrid.Children.Add(timePicker);
                timeFrame.Content = timeFrameGrid;

                var timeFrameTap = new TapGestureRecognizer();
                timeFrameTap.Tapped += (sa, ea) =>
                {
                    isPresetting = true;
                    timePicker.Time = DateTime.TryParse(Text, out DateTime time) ? time.TimeOfDay : DateTime.Now.TimeOfDay;
                    isPresetting = false;
                    timePicker.Focus();
                };
                timeFrame.GestureRecognizers.Add(timeFrameTap);
                Children.Add(timeFrame);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        void ShowText()
        {
            timeLabel.Text = Text;
            placeHolderLabel.Text = PlaceHolder;
            placeHolderLabel.IsVisible = string.IsNullOrEmpty(Text);
        }

        #endregion
    }
}
