// Stand-in for the maker's library (eSavca): the event objects and the plain C# event dispatcher.
using System;

namespace eSavca.Observer
{
    /// <summary>A positional argument bag passed along with events and state entries.</summary>
    public struct Pack
    {
        public object[] Parameters;
    }

    /// <summary>The base of an event: its kind, the boxed enum value.</summary>
    public class EBase : EventArgs
    {
        public Enum EnumType { get; protected set; }
    }

    /// <summary>The event that EObject and EMonoBehaviour dispatch; a listener may answer through MethOut.</summary>
    public class ERespond : EBase
    {
        public object Data { get; private set; }
        public Action<object> MethOut { get; private set; }
        public EBase EBaseData { get { return this; } }

        public ERespond(Enum type)
        {
            EnumType = type;
        }

        public ERespond(Enum type, object data)
        {
            EnumType = type;
            Data = data;
        }

        public ERespond(Action<object> methOut, Enum type)
        {
            MethOut = methOut;
            EnumType = type;
        }

        public ERespond(Action<object> methOut, object data, Enum type)
        {
            MethOut = methOut;
            Data = data;
            EnumType = type;
        }
    }

    /// <summary>
    /// A plain object with listeners. Dispatch is synchronous, passes this object as sender, and calls
    /// every listener registered when it starts, whatever the listeners add or remove meanwhile.
    /// </summary>
    public class EObject
    {
        [NonSerialized]
        private EventHandler<ERespond> _listeners;

        public void AddEventListener(EventHandler<ERespond> handler)
        {
            _listeners += handler;
        }

        public void RemoveEventListener(EventHandler<ERespond> handler)
        {
            _listeners -= handler;
        }

        public void DispatchEvent(ERespond e)
        {
            EventHandler<ERespond> snapshot = _listeners;
            if (snapshot != null)
                snapshot(this, e);
        }
    }
}
