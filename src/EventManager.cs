/*
 * Routes each GAME_EVENTS value to Messenger under the value's enum name, for events with no
 * argument, one argument of type T, or two of types T and U. The generic classes reuse
 * EventManager.GetStringFromEnum, so all three name an event the same way, and each call is
 * forwarded to the Messenger of the same arity.
 */
using UnityEngine;
using System;

/// <summary>
/// The game's events on top of Messenger: each GAME_EVENTS value is broadcast under its own name.
/// </summary>
public static class EventManager
{
	/// <summary>
	/// The event's name is its enum identifier, e.g. SERVICES_ADCOLONY_RESULT gives
	/// "SERVICES_ADCOLONY_RESULT", so renaming a value renames its event.
	/// </summary>
	public static string GetStringFromEnum(GAME_EVENTS gameEvent)
	{
		return gameEvent.ToString();
	}

	public static void AddListener(GAME_EVENTS gameEvent, Action handler)
	{
		Messenger.AddListener(GetStringFromEnum(gameEvent), handler);
	}

	public static void RemoveListener(GAME_EVENTS gameEvent, Action handler)
	{
		Messenger.RemoveListener(GetStringFromEnum(gameEvent), handler);
	}

	/// <summary>
	/// The mode defaults to REQUIRE_LISTENER; broadcasters that may have no listener, as Explosion
	/// does, pass DONT_REQUIRE_LISTENER.
	/// </summary>
	public static void Broadcast(GAME_EVENTS gameEvent, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Messenger.Broadcast(GetStringFromEnum(gameEvent), mode);
	}
}

public static class EventManager<T>
{
	public static void AddListener(GAME_EVENTS gameEvent, Action<T> handler)
	{
		Messenger<T>.AddListener(EventManager.GetStringFromEnum(gameEvent), handler);
	}

	public static void RemoveListener(GAME_EVENTS gameEvent, Action<T> handler)
	{
		Messenger<T>.RemoveListener(EventManager.GetStringFromEnum(gameEvent), handler);
	}

	public static void Broadcast(GAME_EVENTS gameEvent, T arg1, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Messenger<T>.Broadcast(EventManager.GetStringFromEnum(gameEvent), arg1, mode);
	}
}

public static class EventManager<T, U>
{
	public static void AddListener(GAME_EVENTS gameEvent, Action<T, U> handler)
	{
		Messenger<T, U>.AddListener(EventManager.GetStringFromEnum(gameEvent), handler);
	}

	public static void RemoveListener(GAME_EVENTS gameEvent, Action<T, U> handler)
	{
		Messenger<T, U>.RemoveListener(EventManager.GetStringFromEnum(gameEvent), handler);
	}

	public static void Broadcast(GAME_EVENTS gameEvent, T arg1, U arg2, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Messenger<T, U>.Broadcast(EventManager.GetStringFromEnum(gameEvent), arg1, arg2, mode);
	}
}
