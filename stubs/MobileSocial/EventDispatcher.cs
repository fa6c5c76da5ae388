// Stand-in for Stan's Assets' UnionAssets.FLE event system (EventDispatcher, CEvent): named events handed to the listeners that were added.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
    public class CEvent
    {
        public CEvent(string name, object data)
        {
            this.name = name;
            this.data = data;
        }

        public string name { get; private set; }
        public object data { get; private set; }
    }

    // The product's handler types (EventHandlerFunction, DataEventHandlerFunction) are declared in the game's
    // src/UnionAssets/FLE, which this assembly cannot see; the same shapes are taken as Action and Action<CEvent>.
    public class EventDispatcher : MonoBehaviour
    {
        readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void addEventListener(string eventName, Action handler) { Add(eventName, handler); }
        public void addEventListener(string eventName, Action<CEvent> handler) { Add(eventName, handler); }
        public void removeEventListener(string eventName, Action handler) { Remove(eventName, handler); }
        public void removeEventListener(string eventName, Action<CEvent> handler) { Remove(eventName, handler); }

        void Add(string eventName, Delegate handler)
        {
            if (!listeners.TryGetValue(eventName, out List<Delegate> list)) listeners[eventName] = list = new List<Delegate>();
            if (!list.Contains(handler)) list.Add(handler);
        }

        void Remove(string eventName, Delegate handler)
        {
            if (listeners.TryGetValue(eventName, out List<Delegate> list)) list.Remove(handler);
        }

        public void dispatch(string eventName, object data = null)
        {
            if (!listeners.TryGetValue(eventName, out List<Delegate> list)) return;
            foreach (Delegate d in list.ToArray())
            {
                if (d is Action a) a();
                else ((Action<CEvent>)d)(new CEvent(eventName, data));
            }
        }
    }
}
