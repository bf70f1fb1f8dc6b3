using System;
using System.Collections.Generic;

// Typed game events: listeners are kept per event class.
public class EventManager : SingletonDontDestroyMono<EventManager>
{
    private readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

    public void AddListener<T>(Action<T> listener)
    {
        // A listener added twice is still called once.
        RemoveListener(listener);
        Delegate current;
        listeners.TryGetValue(typeof(T), out current);
        listeners[typeof(T)] = Delegate.Combine(current, listener);
    }

    public void RemoveListener<T>(Action<T> listener)
    {
        Delegate current;
        if (listeners.TryGetValue(typeof(T), out current))
            listeners[typeof(T)] = Delegate.Remove(current, listener);
    }

    public void TriggerEvent<T>(T evt)
    {
        Delegate current;
        if (!listeners.TryGetValue(typeof(T), out current) || current == null)
            return;

        foreach (Action<T> listener in current.GetInvocationList())
        {
            // A component destroyed without removing its listener is skipped.
            UnityEngine.Object target = listener.Target as UnityEngine.Object;
            if (listener.Target is UnityEngine.Object && target == null)
                continue;
            listener(evt);
        }
    }
}
