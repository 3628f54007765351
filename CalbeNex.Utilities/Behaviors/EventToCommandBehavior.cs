/*
 * Bridges a view event to an ICommand by reflection. On attach it finds the event named EventName
 * on the view's runtime type, builds a delegate of that event's handler type over OnEvent, and
 * subscribes it. It also copies the view's binding context and follows later changes, so a bound
 * Command resolves. On detach both subscriptions are removed.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace CalbeNex.Utilities.Behaviors
{
    /// <summary>
    /// Runs Command, with the event's arguments, each time the view raises the event named by
    /// EventName (e.g. a ListView's ItemTapped). Takes the view's binding context so that
    /// Command can be bound to the view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private View associatedObject;
        private EventInfo eventInfo;
        private Delegate eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            // Behaviors do not inherit the view's binding context, so it is copied here and
            // refreshed in OnBindingContextChanged.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            // EventName is read only here, so it must be set before attaching; later changes have
            // no effect.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            MethodInfo methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // Binding OnEvent's (object, object) signature to the event's handler type works for
            // handlers whose arguments are reference types.
            eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // The null check covers a detach where eventInfo was never set.
            eventInfo?.RemoveEventHandler(bindable, eventHandler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // CanExecute gets the same event arguments as Execute, so a command can turn away
            // particular events.
            if (Command != null && Command.CanExecute(eventArgs))
            {
                Command.Execute(eventArgs);
            }
        }
    }
}
