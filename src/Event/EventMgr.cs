/*
 * One shared instance keeps a single multicast delegate per EventEnum. Register combines a handler
 * into it, Unregister takes it out, and Dispatch casts the stored delegate to the Action type
 * named by its own type arguments before invoking it. Delegate.Combine needs equal delegate types,
 * so every handler on one key must share one signature, or Register throws.
 */
using System;
using System.Collections.Generic;

namespace Landador.Event
{
    /// <summary>
    /// Global event bus keyed by EventEnum. Handlers run in registration order; a dispatch whose
    /// argument types differ from the registered handlers', or with no handler, does nothing.
    /// </summary>
    public class EventMgr
    {
        public static EventMgr Inst { get; } = new EventMgr();

        private readonly Dictionary<EventEnum, Delegate> events = new Dictionary<EventEnum, Delegate>();

        public void Register(EventEnum eventEnum, Action handler)
        {
            Add(eventEnum, handler);
        }

        public void Register<T>(EventEnum eventEnum, Action<T> handler)
        {
            Add(eventEnum, handler);
        }

        public void Register<T1, T2>(EventEnum eventEnum, Action<T1, T2> handler)
        {
            Add(eventEnum, handler);
        }

        public void Register<T1, T2, T3, T4>(EventEnum eventEnum, Action<T1, T2, T3, T4> handler)
        {
            Add(eventEnum, handler);
        }

        public void Unregister(EventEnum eventEnum, Action handler)
        {
            Remove(eventEnum, handler);
        }

        public void Unregister<T>(EventEnum eventEnum, Action<T> handler)
        {
            Remove(eventEnum, handler);
        }

        public void Unregister<T1, T2>(EventEnum eventEnum, Action<T1, T2> handler)
        {
            Remove(eventEnum, handler);
        }

        public void Unregister<T1, T2, T3, T4>(EventEnum eventEnum, Action<T1, T2, T3, T4> handler)
        {
            Remove(eventEnum, handler);
        }

        public void Dispatch(EventEnum eventEnum)
        {
            (events.GetValueOrDefault(eventEnum) as Action)?.Invoke();
        }

        /// <summary>
        /// T comes from the argument, so handlers registered as Action&lt;float&gt; are skipped by
        /// Dispatch(e, 1). That call infers T as int, and the as cast yields null.
        /// </summary>
        public void Dispatch<T>(EventEnum eventEnum, T arg)
        {
            (events.GetValueOrDefault(eventEnum) as Action<T>)?.Invoke(arg);
        }

        public void Dispatch<T1, T2>(EventEnum eventEnum, T1 arg1, T2 arg2)
        {
            (events.GetValueOrDefault(eventEnum) as Action<T1, T2>)?.Invoke(arg1, arg2);
        }

        public void Dispatch<T1, T2, T3, T4>(EventEnum eventEnum, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            (events.GetValueOrDefault(eventEnum) as Action<T1, T2, T3, T4>)?.Invoke(arg1, arg2, arg3, arg4);
        }

        private void Add(EventEnum eventEnum, Delegate handler)
        {
            // A missing key leaves handlers null, and Combine(null, handler) is the handler
            // itself. Adding the same handler twice makes it run twice per dispatch.
            events.TryGetValue(eventEnum, out Delegate handlers);
            events[eventEnum] = Delegate.Combine(handlers, handler);
        }

        /// <summary>
        /// Removes only that handler; the entry goes with the last one.
        /// </summary>
        private void Remove(EventEnum eventEnum, Delegate handler)
        {
            if (events.TryGetValue(eventEnum, out Delegate handlers))
            {
                // Delegate.Remove takes out the last occurrence of the handler and returns the
                // chain unchanged when the handler is not in it.
                Delegate rest = Delegate.Remove(handlers, handler);
                // An empty chain comes back as null; removing the key keeps the table free of null
                // entries.
                if (rest == null)
                {
                    events.Remove(eventEnum);
                }
                else
                {
                    events[eventEnum] = rest;
                }
            }
        }
    }
}
