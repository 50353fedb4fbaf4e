// Stand-in for the Messenger<T> event bus script that the game uses (not a package): listeners are
// added under an event name, and Broadcast hands the value to each of them.
using System.Collections.Generic;

public static class Messenger<T>
{
    static Dictionary<string, System.Action<T>> listeners = new Dictionary<string, System.Action<T>>();

    public static void AddListener(string eventType, System.Action<T> handler)
    {
        System.Action<T> handlers;
        listeners.TryGetValue(eventType, out handlers);
        listeners[eventType] = handlers + handler;
    }

    public static void Broadcast(string eventType, T arg)
    {
        System.Action<T> handlers;
        if (listeners.TryGetValue(eventType, out handlers))
        {
            handlers(arg);
        }
    }
}
