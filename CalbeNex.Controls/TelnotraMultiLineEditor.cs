/*
 * Builds a labelled multi-line text input: a caption and a required marker sit in row 0 of the
 * grid and a 120-unit-high TelnotraEditor sits in row 1. Text is bound two-way to the inner editor
 * with this control as the source, so typed text reaches Text and outside changes reach the
 * editor. Caption and IsRequired push each change straight into their labels. An AutomationId set
 * on this control is copied to the inner editor. If building the control throws, the exception is
 * logged instead of thrown, so the control may be left partly built.
 */
using System;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Caption and required symbol in row 0, an editable TelnotraEditor in row 1. Text follows the
    /// typed text both ways.
    /// </summary>
    public class TelnotraMultiLineEditor : Grid
    {
        #region bindable properties

        /// <summary>
        /// Two-way is the default, so a plain binding on Text gets the typed text back without
        /// naming a mode.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(TelnotraMultiLineEditor),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
            propertyName: nameof(Caption),
            returnType: typeof(string),
            declaringType: typeof(TelnotraMultiLineEditor),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraMultiLineEditor editor)
                {
                    // Setting a property to its default value does not run this callback, so the
                    // label stays empty until a Caption other than null is set.
                    editor.captionLabel.Text = (string)newValue;
                }
            });

        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
            propertyName: nameof(IsRequired),
            returnType: typeof(bool),
            declaringType: typeof(TelnotraMultiLineEditor),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TelnotraMultiLineEditor editor)
                {
                    // This matches the constructor hiding the marker, since a default false never
                    // runs this callback.
                    editor.requiredSymbolLabel.IsVisible = (bool)newValue;
                }
            });

        #endregion

        #region Properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        /// <summary>
        /// Each access resolves the service again through DependencyService; only the constructor's
        /// catch uses it.
        /// </summary>
        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        Label captionLabel = new Label();
        Label requiredSymbolLabel = new Label();
        /// <summary>
        /// This stays null if the constructor throws before the editor is created, which is why
        /// OnPropertyChanged checks it.
        /// </summary>
        TelnotraEditor editor;

        public TelnotraMultiLineEditor()
        {
            try
            {
                // If a style key is missing, the lookup throws and control goes to the catch,
                // leaving later children unadded.
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"];
                captionLabel.Style = (Style)Application.Current.Resources["formPage_inputGroup_label"];
                Children.Add(captionLabel);
                requiredSymbolLabel.Style = (Style)Application.Current.Resources["formPage_inputGroup_requiredSymbol"];
                requiredSymbolLabel.IsVisible = false;
                Children.Add(requiredSymbolLabel);

                editor = new TelnotraEditor(true) { HeightRequest = 120 };
                // With an explicit source, this binding works whatever the BindingContext is.
                editor.SetBinding(TelnotraEditor.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
                // The two labels get no row, so both share row 0.
                Grid.SetRow(editor, 1);
                Children.Add(editor);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// The editor inside carries the same AutomationId, so the text box itself can be found by it.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == AutomationIdProperty.PropertyName && editor != null)
            {
                editor.EditorAutomationId = AutomationId;
            }
        }
    }
}
