// Stands in for Xamarin.CommunityToolkit's TouchEffect: its Command and CommandParameter attached
// properties make a tap on the view run the command (through a TapGestureRecognizer).
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached(
            "Command", typeof(ICommand), typeof(TouchEffect), null, propertyChanged: (b, o, n) => UpdateTap(b));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached(
            "CommandParameter", typeof(object), typeof(TouchEffect), null, propertyChanged: (b, o, n) => UpdateTap(b));

        static readonly BindableProperty TapProperty = BindableProperty.CreateAttached(
            "Tap", typeof(TapGestureRecognizer), typeof(TouchEffect), null);

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);

        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject bindable) => bindable.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject bindable, object value) => bindable.SetValue(CommandParameterProperty, value);

        static void UpdateTap(BindableObject bindable)
        {
            if (!(bindable is View view))
                return;
            var tap = (TapGestureRecognizer)view.GetValue(TapProperty);
            if (tap == null)
            {
                tap = new TapGestureRecognizer();
                view.SetValue(TapProperty, tap);
                // This stub carries the command on a TapGestureRecognizer added to the view; the
                // toolkit's TouchEffect attaches a platform effect instead, which also gives
                // pressed-state visuals.
                view.GestureRecognizers.Add(tap);
            }
            tap.Command = GetCommand(view);
            tap.CommandParameter = GetCommandParameter(view);
        }
    }
}
