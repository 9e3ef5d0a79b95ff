// Stand-in for the maker's library (eSavca): the global event bus keyed by enum value.
using System;
using System.Collections.Generic;
using eSavca.Observer;

namespace eSavca.EventSystem
{
    /// <summary>An event on a GameStream: its kind, the boxed enum value.</summary>
    public class BaseEvent
    {
        public Enum Type { get; internal set; }
    }
}

namespace eSavca.EventSystem.Streams
{
    /// <summary>A stream event with its payload, always a boxed Pack.</summary>
    public class StreamEvent : BaseEvent
    {
        public object Data { get; internal set; }
    }

    /// <summary>
    /// A process-wide bus for one enum type. Listeners are kept per value; a dispatch is synchronous
    /// and calls the listeners registered for that value when it starts.
    /// </summary>
    public static class GameStream<T> where T : struct
    {
        private static readonly Dictionary<T, Action<BaseEvent>> _listeners = new Dictionary<T, Action<BaseEvent>>();

        public static void AddEventListener(T type, Action<BaseEvent> handler)
        {
            Action<BaseEvent> current;
            _listeners.TryGetValue(type, out current);
            _listeners[type] = current + handler;
        }

        public static void RemoveEventListener(T type, Action<BaseEvent> handler)
        {
            Action<BaseEvent> current;
            if (!_listeners.TryGetValue(type, out current))
                return;
            current -= handler;
            if (current == null)
                _listeners.Remove(type);
            else
                _listeners[type] = current;
        }

        public static void DispatchEvent(T type)
        {
            DispatchEvent(type, default(Pack));
        }

        public static void DispatchEvent(T type, Pack data)
        {
            Action<BaseEvent> snapshot;
            if (!_listeners.TryGetValue(type, out snapshot) || snapshot == null)
                return;
            snapshot(new StreamEvent { Type = (object)type as Enum, Data = data });
        }
    }
}
