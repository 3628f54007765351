/*
 * Wraps a StandardEntry in a styled frame with a clear button and, for password entries, a
 * show/hide toggle. Most bindable properties here forward their new value straight into
 * StandardEntry, while Text stays synced both ways: the entry's TextChanged handler writes Text,
 * and Text's callback writes the entry. LoadControls builds the three-column grid once during
 * construction and decides from IsPassword whether a toggle button is added. For that reason
 * IsPassword has to be set before LoadControls runs. The clear button empties the entry and then
 * runs ClearCommand if it allows it.
 */
using System;
using System.Windows.Input;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public class TelnotraEntry : Frame
    {
        #region bindabel properties
        /// <summary>
        /// Two-way. Any value set here, including null, is copied into StandardEntry.Text, while
        /// edits typed into the entry come back as an empty string rather than null.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(
          nameof(Text),
          typeof(string),
          typeof(TelnotraEntry),
          default(string),
          BindingMode.TwoWay,
          propertyChanged: (bindable, oldValue, newValue) =>
          {
              if (bindable is TelnotraEntry entry && entry != null)
              {
                  entry.StandardEntry.Text = entry.Text;
              }
          });

        /// <summary>
        /// Run by the clear button after the entry has been emptied; see the click handler in
        /// LoadControls.
        /// </summary>
        public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create(
            propertyName: "ClearCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: null);

        /// <summary>
        /// Passed to ClearCommand.Execute when it is not null.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
             propertyName: "CommandParameter",
             returnType: typeof(object),
             declaringType: typeof(TelnotraEntry),
             defaultValue: default(object),
             defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The new value is turned into the entry's placeholder with ToString, so a value must be
        /// supplied.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            propertyName: nameof(PlaceHolder),
            returnType: typeof(string),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry entry)
                {
                    entry.StandardEntry.Placeholder = newValue.ToString();
                }
            });

        /// <summary>
        /// Registered under the name EntryAutomationId, which matches the CLR property that wraps
        /// it, and forwarded to StandardEntry.
        /// </summary>
        public static readonly BindableProperty AutomationIDProperty = BindableProperty.Create(
            propertyName: "EntryAutomationId",
            returnType: typeof(string),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            if (bindable is TelnotraEntry entry && entry.StandardEntry != null)
            {
                entry.StandardEntry.AutomationId = newValue.ToString(); ;
            }
        });

        /// <summary>
        /// The string is a key into the application resources. The style it finds replaces the
        /// frame's style, including the entryTextWrapperLogin style set in LoadControls.
        /// </summary>
        public static readonly BindableProperty FrameStyleProperty = BindableProperty.Create(
            propertyName: nameof(FrameStyle),
            returnType: typeof(string),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry entry)
                {
                    entry.Style = (Style)Application.Current.Resources[newValue.ToString()];
                }
            });

        /// <summary>
        /// Like FrameStyle, but the looked-up style replaces the inner entry's style (initially
        /// loginEntryText).
        /// </summary>
        public static readonly BindableProperty EntryStyleProperty = BindableProperty.Create(
            propertyName: nameof(EntryStyle),
            returnType: typeof(string),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry entry)
                {
                    entry.StandardEntry.Style = (Style)Application.Current.Resources[newValue.ToString()];
                }
            });

        /// <summary>
        /// The same StandardEntry.Keyboard is also written by the plain Keyboard property below, so
        /// whichever was set last wins.
        /// </summary>
        public static readonly BindableProperty KeyboardTypeProperty = BindableProperty.Create(
            propertyName: nameof(KeyboardType),
            returnType: typeof(Keyboard),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(Keyboard),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry entry)
                {
                   entry.StandardEntry.Keyboard = (Keyboard)newValue;
                }
            });

        /// <summary>
        /// The default of 0 does not fire the callback, so the entry keeps its own limit until a
        /// different value is set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
            propertyName: nameof(MaxLength),
            returnType: typeof(int),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(int),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry entry)
                {
                   entry.StandardEntry.MaxLength = (int)newValue;
                }
            });

        /// <summary>
        /// Forwarded to StandardEntry.ReturnType. Like ReturnCommand below, it is one-way and only
        /// read by the entry.
        /// </summary>
        public static readonly BindableProperty EntryReturnTypeProperty = BindableProperty.Create(
            propertyName: nameof(EntryReturnType),
            returnType: typeof(ReturnType),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(ReturnType),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry telnotraEntry)
                {
                    telnotraEntry.StandardEntry.ReturnType = (ReturnType)newValue;
                }
            });

        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
            propertyName: nameof(ReturnCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(TelnotraEntry),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraEntry telnotraEntry)
                {
                    telnotraEntry.StandardEntry.ReturnCommand = (ICommand)newValue;
                }
            });

        #endregion
        /// <summary>
        /// new TelnotraEntry() binds here rather than to the optional-parameter overload, so
        /// IsPassword stays false and no toggle is built.
        /// </summary>
        public TelnotraEntry()
        {
            LoadControls();
        }
        public TelnotraEntry(bool isPassword = false)
        {
            // Writes straight to StandardEntry.IsPassword before LoadControls, which reads it to
            // size column 1 and to decide whether to add the toggle.
            IsPassword = isPassword;
            LoadControls();
        }

        /// <summary>
        /// False while the text is masked. Each toggle click flips it: true shows the text and the
        /// showIcon image, and false masks it again with hideIcon.
        /// </summary>
        bool hidePassword = false;
        readonly string showIcon = "passwordView";
        readonly string hideIcon = "passwordunview";
        #region Custom view

        /// <summary>
        /// Load Controls
        /// </summary>
        void LoadControls()
        {
            try
            {
                // The frame and entry start with the login styles. FrameStyle and EntryStyle
                // replace them when set.
                Style = (Style)Application.Current.Resources["entryTextWrapperLogin"];
                StandardEntry.Style = (Style)Application.Current.Resources["loginEntryText"];

                // Column 1 is 36 units wide for password entries and 0 otherwise, which hides that
                // slot without moving the clear button out of column 2 (48 units).
                Grid grid = new Grid
                {
                    ColumnDefinitions =
                         {
                            new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star)},
                            new ColumnDefinition { Width = (IsPassword)?(GridLength)36:(GridLength)0},
                            new ColumnDefinition { Width = 48}
                         },
                    ColumnSpacing = 0
                };

                StandardEntry.TextChanged += (ea, sa) =>
                {
                    // The sender is cast to StandardEntry. Should the cast fail, the event leaves
                    // Text unchanged.
                    var _entry = ea as StandardEntry;
                    if (_entry != null)
                    {
                        // Null or empty entry text becomes string.Empty, so this path never stores
                        // null in Text.
                        Text = !string.IsNullOrEmpty(_entry.Text) ? _entry.Text : string.Empty;
                    }
                };

                grid.Children.Add(StandardEntry);

                if (IsPassword)
                {
                    // Starts with hideIcon, matching hidePassword = false while the entry masks
                    // its text.
                    ImageButton imgPasswordHideShow = new ImageButton()
                    {
                        Source = (ImageSource)this.hideIcon,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.End,
                        Scale = 1.5,
                        BackgroundColor = Color.Transparent,

                    };
                    imgPasswordHideShow.Clicked += PasswordHideShowButton_Clicked;
                    Grid.SetColumn(imgPasswordHideShow, 1);
                    grid.Children.Add(imgPasswordHideShow);
                }
                ImageButton imgClear = new ImageButton()
                {
                    Style = (Style)Application.Current.Resources["entryTextClear"],
                };

                // Emptying the entry first fires TextChanged, so Text is already empty when
                // ClearCommand runs.
                imgClear.Clicked += (ea, sa) =>
                {
                    StandardEntry.Text = string.Empty;
                    // CanExecute is always asked with null, even when a CommandParameter is set
                    // for Execute.
                    if (ClearCommand != null && ClearCommand.CanExecute(null))
                    {
                        if (CommandParameter != null)
                        {
                            ClearCommand.Execute(CommandParameter);
                        }
                        else
                        {
                            ClearCommand.Execute(null);
                        }
                    }
                };
                Grid.SetColumn(imgClear, 2);
                grid.Children.Add(imgClear);

                Content = grid;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }


        /// <summary>
        /// Trace: the first click sets hidePassword true, shows showIcon and sets IsPassword false,
        /// so the text is visible. A second click restores the masked state and hideIcon.
        /// </summary>
        private void PasswordHideShowButton_Clicked(object sender, EventArgs e)
        {
            hidePassword = !hidePassword;
            (sender as ImageButton).Source = (ImageSource)((hidePassword) ? this.showIcon : this.hideIcon);
            StandardEntry.IsPassword = !hidePassword;
        }

        /// <summary>
        /// Logger Service
        /// </summary>
        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        public ICommand ClearCommand
        {
            get { return (ICommand)GetValue(ClearCommandProperty); }
            set { SetValue(ClearCommandProperty, value); }
        }

        public Object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }


        public ICommand ReturnCommand
        {
            get { return (ICommand)GetValue(ReturnCommandProperty); }
            set { SetValue(ReturnCommandProperty, value); }
        }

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

        public string EntryAutomationId
        {
            get { return (string)GetValue(AutomationIDProperty); }
            set { SetValue(AutomationIDProperty, value); }
        }

        public string FrameStyle
        {
            get { return (string)GetValue(FrameStyleProperty); }
            set { SetValue(FrameStyleProperty, value); }
        }

        public string EntryStyle
        {
            get { return (string)GetValue(EntryStyleProperty); }
            set { SetValue(EntryStyleProperty, value); }
        }

        public Keyboard KeyboardType
        {
            get { return (Keyboard)GetValue(KeyboardTypeProperty); }
            set { SetValue(KeyboardTypeProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        StandardEntry _standardEntry;
        /// <summary>
        /// Created on first read, so the property callbacks and LoadControls all work on the same
        /// entry. Replacing it after construction leaves the old one in the grid with the handlers
        /// wired to it.
        /// </summary>
        public StandardEntry StandardEntry
        {
            get { return (_standardEntry != null) ? _standardEntry : _standardEntry = new StandardEntry(); }
            set { _standardEntry = value; }
        }

        /// <summary>
        /// Not bindable: it reads and writes the inner entry's masking directly. Changing it after
        /// construction neither adds nor removes the toggle button.
        /// </summary>
        public bool IsPassword
        {
            get { return StandardEntry.IsPassword; }
            set { StandardEntry.IsPassword = value; }
        }

        /// <summary>
        /// Direct, non-bindable access to the entry's keyboard, sharing its target with
        /// KeyboardType.
        /// </summary>
        public Keyboard Keyboard
        {
            get
            {
                return this.StandardEntry.Keyboard;
            }
            set
            {
                this.StandardEntry.Keyboard = value;
            }
        }

        public ReturnType EntryReturnType
        {
            get { return (ReturnType)GetValue(EntryReturnTypeProperty); }
            set { SetValue(EntryReturnTypeProperty, value); }
        }
        #endregion

    }
}
