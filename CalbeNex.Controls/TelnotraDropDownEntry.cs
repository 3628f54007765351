/*
 * Turns a read-only label into a selection field whose value is chosen elsewhere. A tap anywhere
 * on the grid hands TappedCommandParameter to TappedCommand, and the chosen text is written back
 * into Text, which the TwoWay binding carries to the source. Every Text or PlaceHolder change runs
 * ShowText, which shows whichever string is non-empty in the one value label. IsClearedEnable and
 * HideClearedButton both run ShowClearButton, so the button follows their combination in any
 * setting order. Style keys, caption text and the required symbol are pushed into child views from
 * change callbacks, while the commands and IsEditable are read only at tap time.
 */
using System;
using System.Windows.Input;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Read-only selection field: the caption and required symbol sit in row 0, and a frame in row
    /// 1 shows Text (or PlaceHolder while Text is empty) beside a 48-wide clear button. A tap on
    /// the field runs TappedCommand with TappedCommandParameter, which opens the caller's list;
    /// the clear button empties Text and runs ClearCommand with CommandParameter.
    /// </summary>
    public class TelnotraDropDownEntry : Grid
    {
        #region bindable properties

        /// <summary>
        /// TwoWay, so the emptying done by the clear button reaches the bound source; the callback
        /// refreshes the value label.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    entry.ShowText();
                }
            });

        /// <summary>
        /// Shown only while Text is null or empty, in the same label and style as a real value.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            propertyName: nameof(PlaceHolder),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    entry.ShowText();
                }
            });

        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
            propertyName: nameof(Caption),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    // The caption label gets the raw string, so a null clears the caption text.
                    entry.captionLabel.Text = (string)newValue;
                }
            });

        /// <summary>
        /// A key into the application resources, like SmartContentPageLabel.CaptionStyle.
        /// </summary>
        public static readonly BindableProperty CaptionStyleProperty = BindableProperty.Create(
            propertyName: nameof(CaptionStyle),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // A null or empty key is ignored and the previous style stays; a non-empty key is
                // looked up in the application resources and cast to Style.
                if (bindable is TelnotraDropDownEntry entry && !string.IsNullOrEmpty((string)newValue))
                {
                    entry.captionLabel.Style = (Style)Application.Current.Resources[(string)newValue];
                }
            });

        /// <summary>
        /// A key into the application resources for the value frame.
        /// </summary>
        public static readonly BindableProperty SmartEntryStyleProperty = BindableProperty.Create(
            propertyName: nameof(SmartEntryStyle),
            returnType: typeof(string),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry && !string.IsNullOrEmpty((string)newValue))
                {
                    // Same rule as CaptionStyle: an empty key keeps the frame's current style,
                    // which LoadControls first sets to the highlighted wrapper.
                    entry.valueFrame.Style = (Style)Application.Current.Resources[(string)newValue];
                }
            });

        /// <summary>
        /// Has no callback; the tap handler reads it when a tap arrives.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
            propertyName: nameof(TappedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Passed both to CanExecute and to Execute of TappedCommand.
        /// </summary>
        public static readonly BindableProperty TappedCommandParameterProperty = BindableProperty.Create(
            propertyName: nameof(TappedCommandParameter),
            returnType: typeof(object),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(object),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Optional: with no command set, the clear button still empties Text.
        /// </summary>
        public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create(
            propertyName: nameof(ClearCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Used only by the clear button, for ClearCommand; the tap path uses
        /// TappedCommandParameter instead.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            propertyName: nameof(CommandParameter),
            returnType: typeof(object),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: default(object),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Controls only the symbol; nothing here checks that Text has been filled.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
            propertyName: nameof(IsRequired),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    // Sets the symbol's visibility straight from the new value; the symbol starts
                    // hidden in LoadControls, matching the false default.
                    entry.requiredSymbolLabel.IsVisible = (bool)newValue;
                }
            });

        /// <summary>
        /// The clear button shows only when IsClearedEnable is true and HideClearedButton is false.
        /// </summary>
        public static readonly BindableProperty IsClearedEnableProperty = BindableProperty.Create(
            propertyName: nameof(IsClearedEnable),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    // Example: IsClearedEnable true with HideClearedButton false shows the button;
                    // setting HideClearedButton true afterwards hides it again through the same
                    // method.
                    entry.ShowClearButton();
                }
            });

        public static readonly BindableProperty HideClearedButtonProperty = BindableProperty.Create(
            propertyName: nameof(HideClearedButton),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    // Calls the same method as the IsClearedEnable callback, so the button state
                    // depends only on the latest pair of values.
                    entry.ShowClearButton();
                }
            });

        /// <summary>
        /// Hides the caption row, for fields that sit under a caption of their own.
        /// </summary>
        public static readonly BindableProperty HideLabelCaptionProperty = BindableProperty.Create(
            propertyName: nameof(HideLabelCaption),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    // The caption follows the flag directly, and the required symbol shows only
                    // when the caption does and IsRequired is true; for example, HideLabelCaption
                    // false with IsRequired true shows both.
                    entry.captionLabel.IsVisible = !(bool)newValue;
                    entry.requiredSymbolLabel.IsVisible = !(bool)newValue && entry.IsRequired;
                }
            });

        /// <summary>
        /// False makes the field display-only: a tap no longer runs TappedCommand.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(
            propertyName: nameof(IsEditable),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Enables or disables the value frame and its clear button, leaving the caption as it is.
        /// </summary>
        public static readonly BindableProperty IsEnabledEntryProperty = BindableProperty.Create(
            propertyName: nameof(IsEnabledEntry),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraDropDownEntry),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraDropDownEntry entry)
                {
                    // Only the value frame is disabled; the tap recognizer belongs to the outer
                    // grid, whose IsEnabled this leaves unchanged.
                    entry.valueFrame.IsEnabled = (bool)newValue;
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

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string CaptionStyle
        {
            get { return (string)GetValue(CaptionStyleProperty); }
            set { SetValue(CaptionStyleProperty, value); }
        }

        public string SmartEntryStyle
        {
            get { return (string)GetValue(SmartEntryStyleProperty); }
            set { SetValue(SmartEntryStyleProperty, value); }
        }

        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        public object TappedCommandParameter
        {
            get { return GetValue(TappedCommandParameterProperty); }
            set { SetValue(TappedCommandParameterProperty, value); }
        }

        public ICommand ClearCommand
        {
            get { return (ICommand)GetValue(ClearCommandProperty); }
            set { SetValue(ClearCommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public bool IsClearedEnable
        {
            get { return (bool)GetValue(IsClearedEnableProperty); }
            set { SetValue(IsClearedEnableProperty, value); }
        }

        public bool HideClearedButton
        {
            get { return (bool)GetValue(HideClearedButtonProperty); }
            set { SetValue(HideClearedButtonProperty, value); }
        }

        public bool HideLabelCaption
        {
            get { return (bool)GetValue(HideLabelCaptionProperty); }
            set { SetValue(HideLabelCaptionProperty, value); }
        }

        /// <summary>
        /// Read by the tap handler before the command; false stops the tap but leaves the look, the
        /// clear button and ClearCommand as they are.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public bool IsEnabledEntry
        {
            get { return (bool)GetValue(IsEnabledEntryProperty); }
            set { SetValue(IsEnabledEntryProperty, value); }
        }

        /// <summary>
        /// Resolved from DependencyService on each read, which happens only when LoadControls
        /// catches an exception.
        /// </summary>
        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        /// <summary>
        /// Created by field initializers, before either constructor runs LoadControls, so every
        /// property callback finds these views non-null.
        /// </summary>
        Label captionLabel = new Label();
        Label requiredSymbolLabel = new Label();
        Frame valueFrame = new Frame();
        Label valueLabel = new Label();
        ImageButton clearButton = new ImageButton();

        /// <summary>
        /// Builds the tree with every property at its default: caption empty, symbol and clear
        /// button hidden, taps allowed.
        /// </summary>
        public TelnotraDropDownEntry()
        {
            LoadControls();
        }

        /// <summary>
        /// isEnabled is applied to the whole field, so a disabled one can be neither tapped nor
        /// cleared.
        /// </summary>
        public TelnotraDropDownEntry(bool isEnabled)
        {
            // LoadControls runs first so the whole tree exists before IsEnabled is applied to the
            // grid that holds it.
            LoadControls();
            IsEnabled = isEnabled;
        }

        #region Custom view

        void LoadControls()
        {
            try
            {
                // The grid's own layout comes from this resource style; the code sets no row
                // definitions, and places the value frame in row 1 further down.
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"];
                captionLabel.Style = (Style)Application.Current.Resources["formPage_inputGroup_label"];
                Children.Add(captionLabel);
                requiredSymbolLabel.Style = (Style)Application.Current.Resources["formPage_inputGroup_requiredSymbol"];
                // Hidden until IsRequired turns true.
                requiredSymbolLabel.IsVisible = false;
                Children.Add(requiredSymbolLabel);

                valueFrame.Style = (Style)Application.Current.Resources["entryTextWrapper_highlight"];
                var valueGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 48 }
                    },
                    ColumnSpacing = 0
                };
                // Same style key as the date label in TelnotraDatePicker.
                valueLabel.Style = (Style)Application.Current.Resources["customDatePickerLabel"];
                valueGrid.Children.Add(valueLabel);

                clearButton.Style = (Style)Application.Current.Resources["entryTextClear"];
                // Starts hidden to match the false defaults; only ShowClearButton changes it
                // afterwards.
                clearButton.IsVisible = false;
                clearButton.Clicked += (sa, ea) =>
                {
                    // Runs before Text is emptied, so the choice is dropped first and "" reaches no list item.
                    if (ClearCommand != null && ClearCommand.CanExecute(CommandParameter))
                    {
                        ClearCommand.Execute(CommandParameter);
                    }
                    // Emptying Text runs ShowText, so the placeholder returns, and the TwoWay
                    // binding passes the empty string to the source.
                    Text = string.Empty;
                };
                Grid.SetColumn(clearButton, 1);
                valueGrid.Children.Add(clearButton);
                valueFrame.Content = valueGrid;
                // Row 1 keeps the value frame under the caption row.
                Grid.SetRow(valueFrame, 1);
                Children.Add(valueFrame);

                // The tap is on the field itself, so a tap anywhere on it, caption included,
                // opens the selection.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (sa, ea) =>
                {
                    // IsEditable is checked first, then CanExecute with the same parameter that
                    // Execute gets; a null command makes the tap do nothing.
                    if (IsEditable && TappedCommand != null && TappedCommand.CanExecute(TappedCommandParameter))
                    {
                        TappedCommand.Execute(TappedCommandParameter);
                    }
                };
                GestureRecognizers.Add(tapGestureRecognizer);
            }
            catch (Exception ex)
            {
                // A failing step, such as a missing style key, is logged and the remaining
                // children are not added.
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Called by both the Text and PlaceHolder callbacks, so setting them in either order gives
        /// the same label.
        /// </summary>
        void ShowText()
        {
            // Example: Text null with PlaceHolder set shows the placeholder; any non-empty Text
            // shows that string; both empty leave the label blank.
            valueLabel.Text = string.IsNullOrEmpty(Text) ? PlaceHolder : Text;
        }

        void ShowClearButton()
        {
            // Example: IsClearedEnable true and HideClearedButton false gives true; any other pair
            // gives false.
            clearButton.IsVisible = IsClearedEnable && !HideClearedButton;
        }

        #endregion
    }
}
