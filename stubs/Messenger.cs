// Stand-in for the Messenger event-bus plug-in: listeners keyed by event name, of one signature per name.
using System;
using System.Collections.Generic;

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

static class MessengerTable
{
	static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void Add(string eventType, Delegate handler)
	{
		Delegate current;
		listeners.TryGetValue(eventType, out current);
		if (current != null && current.GetType() != handler.GetType())
		{
			throw new ArgumentException("Listener for " + eventType + " has signature " + current.GetType().Name + ", not " + handler.GetType().Name);
		}
		listeners[eventType] = Delegate.Combine(current, handler);
	}

	public static void Remove(string eventType, Delegate handler)
	{
		Delegate current;
		// Removing a handler for an event name that was never registered does nothing here,
		// whereas the Messenger plug-in throws when asked to remove a listener for an event type
		// it does not know.
		if (listeners.TryGetValue(eventType, out current))
		{
			listeners[eventType] = Delegate.Remove(current, handler);
		}
	}

	/// <summary>An event nobody listens to is dropped, whatever the mode.</summary>
	public static T Get<T>(string eventType, MessengerMode mode) where T : class
	{
		Delegate current;
		listeners.TryGetValue(eventType, out current);
		if (current != null && !(current is T))
		{
			throw new ArgumentException("Broadcasting " + eventType + " as " + typeof(T).Name + ", listeners are " + current.GetType().Name);
		}
		return current as T;
	}
}

public static class Messenger
{
	public static void AddListener(string eventType, Action handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Action handler) { MessengerTable.Remove(eventType, handler); }

	public static void Broadcast(string eventType, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Action handler = MessengerTable.Get<Action>(eventType, mode);
		if (handler != null)
		{
			handler();
		}
	}
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Action<T> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Action<T> handler) { MessengerTable.Remove(eventType, handler); }

	public static void Broadcast(string eventType, T arg1, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Action<T> handler = MessengerTable.Get<Action<T>>(eventType, mode);
		if (handler != null)
		{
			handler(arg1);
		}
	}
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Action<T, U> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Action<T, U> handler) { MessengerTable.Remove(eventType, handler); }

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Action<T, U> handler = MessengerTable.Get<Action<T, U>>(eventType, mode);
		if (handler != null)
		{
			handler(arg1, arg2);
		}
	}
}
