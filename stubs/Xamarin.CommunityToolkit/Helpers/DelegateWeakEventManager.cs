// Stands in for Xamarin.CommunityToolkit's DelegateWeakEventManager: keeps event handlers by event
// name, holding each handler's target weakly, and raises them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Xamarin.CommunityToolkit.Helpers
{
    public class DelegateWeakEventManager
    {
        readonly Dictionary<string, List<Subscription>> subscriptions = new Dictionary<string, List<Subscription>>();

        public void AddEventHandler(Delegate handler, [CallerMemberName] string eventName = "")
        {
            // A null handler is ignored here; the toolkit throws ArgumentNullException for it, and
            // also for a blank event name, which this stub accepts.
            if (handler == null)
                return;
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(eventName, out var list))
                    subscriptions[eventName] = list = new List<Subscription>();
                foreach (var single in handler.GetInvocationList())
                    list.Add(new Subscription(single.Target, single.GetMethodInfo()));
            }
        }

        public void RemoveEventHandler(Delegate handler, [CallerMemberName] string eventName = "")
        {
            // A null handler is ignored here too, where the toolkit throws ArgumentNullException.
            if (handler == null)
                return;
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(eventName, out var list))
                    return;
                foreach (var single in handler.GetInvocationList())
                {
                    var index = list.FindIndex(s => s.Method == single.GetMethodInfo() && s.Matches(single.Target));
                    if (index >= 0)
                        list.RemoveAt(index);
                }
            }
        }

        public void RaiseEvent(object sender, object eventArgs, string eventName)
        {
            var toRaise = new List<(object Target, MethodInfo Method)>();
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(eventName, out var list))
                    return;
                // Handlers whose target has been collected are dropped here.
                list.RemoveAll(s => !s.TryGetTarget(out _));
                foreach (var s in list)
                    if (s.TryGetTarget(out var target))
                        toRaise.Add((target, s.Method));
            }

            foreach (var (target, method) in toRaise)
            {
                try
                {
                    method.Invoke(target, new[] { sender, eventArgs });
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        sealed class Subscription
        {
            readonly WeakReference target;

            public Subscription(object target, MethodInfo method)
            {
                this.target = target == null ? null : new WeakReference(target);
                Method = method;
            }

            public MethodInfo Method { get; }

            /// <summary>A static handler has no target and is always alive.</summary>
            public bool TryGetTarget(out object value)
            {
                value = target?.Target;
                return target == null || value != null;
            }

            public bool Matches(object other) => target == null ? other == null : ReferenceEquals(target.Target, other);
        }
    }
}
