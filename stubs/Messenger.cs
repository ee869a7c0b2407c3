// Replacement for the Messenger that the game's scripts broadcast through (written from its callers): named
// messages without arguments. A broadcast that no one listens to does nothing.
using System;
using System.Collections.Generic;

public static class Messenger
{
    static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler) =>
        listeners[eventType] = (listeners.TryGetValue(eventType, out var current) ? current : null) + handler;

    public static void RemoveListener(string eventType, Action handler)
    {
        if (listeners.TryGetValue(eventType, out var current)) listeners[eventType] = current - handler;
    }

    public static void Broadcast(string eventType)
    {
        if (listeners.TryGetValue(eventType, out var current)) current?.Invoke();
    }
}
