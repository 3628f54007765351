/*
 * Wraps an editor and a clear button in a bordered frame, keeping the frame's Text in step with
 * the inner editor in both directions. The constructors set IsEditable before calling LoadControl,
 * which uses it to pick the colours, padding and margin and then builds a two-column grid. Typing
 * in the editor pushes its text into Text, and setting Text copies the value back into the editor.
 * Later changes to IsEditable only recolour the border and background. EditorAutomationId is
 * forwarded to the inner editor.
 */
using Xamarin.Forms;
using CalbeNex.CoreServices;

namespace CalbeNex.Controls
{
    public class TelnotraEditor : Frame
    {
        #region bindable properties
        /// <summary>
        /// Two-way, so a binding sees edits made in the inner editor, which reach Text through the
        /// TextChanged handler in LoadControl.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(TelnotraEditor),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as TelnotraEditor;
                // A null new value clears what the inner editor shows.
                if (newValue == null) { control.Editor.Text = null; return; }
                // Text is read back through the property rather than newValue, so the editor gets
                // the value now stored on this control.
                control.Editor.Text = control.Text;
            });

        /// <summary>
        /// Copied into the inner editor on change and once more in LoadControl, so a value set
        /// before or after construction both reach it.
        /// </summary>
        public static readonly BindableProperty EditorAutomationIDProperty = BindableProperty.Create(
        propertyName: nameof(EditorAutomationId),
        returnType: typeof(string),
        declaringType: typeof(TelnotraEditor),
        defaultValue: default(string),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            var editor = bindable as TelnotraEditor;
            if (editor != null && editor.Editor != null)
            {
                editor.Editor.AutomationId = editor.EditorAutomationId;
            }
        });

        /// <summary>
        /// Only recolours the frame: padding, margin and the editor's own background are set once
        /// in LoadControl and keep their first values. The callback fires only on a real change, so
        /// the default constructor, leaving it false, never runs it.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(
        propertyName: nameof(IsEditable),
        returnType: typeof(bool),
        declaringType: typeof(TelnotraEditor),
        defaultValue: default(bool),
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            var editor = bindable as TelnotraEditor;
            if (editor != null)
            {
                editor.BorderColor = (bool)newValue ? Color.FromHex("#FB9800") : Color.FromHex("#C0C5C9");
                editor.BackgroundColor = (bool)newValue ? Color.FromHex("#FFFBF8") : Color.FromHex("#FFFFFF");
            }
        });

        #endregion bindable properties

        /// <summary>
        /// Backing field for Editor, created on first read.
        /// </summary>
        Editor _editor;
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnotraEditor"/> class.
        /// </summary>
        public TelnotraEditor()
        {
            try
            {
                LoadControl();
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }

        }

        /// <summary>
        /// IsEditable has to be assigned before LoadControl, since LoadControl reads it to choose
        /// the look. Passing true also runs the IsEditable callback, whose colours LoadControl then
        /// overwrites.
        /// </summary>
        public TelnotraEditor(bool isEditable)
        {
            try
            {
                IsEditable = isEditable;
                LoadControl();
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #region Properties

        /// <summary>
        /// Not bindable: reads and writes the inner editor's font size directly.
        /// </summary>
        public double FontSize
        {
            get
            {
                return Editor.FontSize;
            }
            set
            {
                Editor.FontSize = value;
            }
        }

        /// <summary>
        /// Resolved through DependencyService on every access and cast to ILoggerService.
        /// </summary>
        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        public string EditorAutomationId
        {
            get { return (string)GetValue(EditorAutomationIDProperty); }
            set { SetValue(EditorAutomationIDProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Editor Editor
        {
            // The first read creates the editor, so LoadControl and the property callbacks all
            // share one instance. Assigning a different Editor after construction does not replace
            // the one already placed in the grid.
            get { return _editor ?? (_editor = new Editor()); }
            set { _editor = value; }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }
        #endregion

        /// <summary>
        /// Loads the controls.
        /// </summary>
        void LoadControl()
        {
            // Each ternary tests !IsEditable, so the first colour listed is the non-editable one.
            // Editable frames get 1 unit of padding, which leaves room for the border to show
            // around the grid.
            BackgroundColor = !IsEditable ? Color.FromHex("#FFFFFF") : Color.FromHex("#FFFBF8");
            CornerRadius = 4;
            BorderColor = !IsEditable ? Color.FromHex("#BBBBBB") : Color.FromHex("#FB9800");
            Padding = !IsEditable ? 0 : 1;
            HasShadow = false;

            // Column 0 takes the remaining width for the editor, and column 1 is a fixed 48 units
            // for the clear button. Editable frames get a margin of 2 on all sides; others only on
            // the left.
            Grid grid = new Grid
            {
                Margin = !IsEditable ? new Thickness(2, 0, 0, 0) : new Thickness(2),
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star)},
                    new ColumnDefinition { Width = 48}
                }
            };

            Editor.BackgroundColor = !IsEditable ? Color.FromHex("#FFFFFF") : Color.FromHex("#FFFBF8");
            Editor.AutomationId = EditorAutomationId;
            Editor.MaxLength = 4000;
            // Re-applies the entryTextArea style from the application resources on every change,
            // then copies the editor's text into Text. The Text callback writes the same string
            // back, and the round trip ends there because the values already match.
            Editor.TextChanged += (ea, sa) =>
                {
                    var _entry = ea as Editor;
                    _entry.Style = (Style)Application.Current.Resources["entryTextArea"];
                    Text = _entry.Text;
                };


            ImageButton imgClear = new ImageButton
            {
                Style = (Style)Application.Current.Resources["entryTextClear"],
                VerticalOptions = LayoutOptions.Start
            };

            // Only clears the editor; the TextChanged handler above then sets Text to the empty
            // string.
            imgClear.Clicked += (ea, sa) =>
            {
                Editor.Text = string.Empty;
            };
            Grid.SetColumn(imgClear, 1);

            // The editor has no column set, so it stays in column 0 next to the button.
            grid.Children.Add(Editor);
            grid.Children.Add(imgClear);

            Content = grid;
        }

    }
}
