using System.Windows.Input;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// An entry whose platform renderer draws a clear button inside the field; that button empties
    /// the text and runs ClearCommand.
    /// </summary>
    public class CustomEntry : StandardEntry
    {
        public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create(
            propertyName: nameof(ClearCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(CustomEntry),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        public ICommand ClearCommand
        {
            get { return (ICommand)GetValue(ClearCommandProperty); }
            set { SetValue(ClearCommandProperty, value); }
        }
    }
}
