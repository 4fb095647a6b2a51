// Replacement for the outside message hub that src/ calls, which can't be had: listeners by event
// name, one-argument broadcasts, and permanent events that Cleanup keeps.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Messenger {
	public static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	static readonly HashSet<string> permanentMessages = new HashSet<string>();

	public static void MarkAsPermanent(string eventType) {
		permanentMessages.Add(eventType);
	}

	// Removes every event that is not marked permanent.
	public static void Cleanup() {
		foreach (string eventType in eventTable.Keys.Where(e => !permanentMessages.Contains(e)).ToList())
			eventTable.Remove(eventType);
	}

	public static void AddListener<T>(string eventType, Action<T> handler) {
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		eventTable[eventType] = Delegate.Combine(listeners, handler);
	}

	public static void RemoveListener<T>(string eventType, Action<T> handler) {
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners)) return;
		listeners = Delegate.Remove(listeners, handler);
		if (listeners == null) eventTable.Remove(eventType);
		else eventTable[eventType] = listeners;
	}

	public static void Broadcast<T>(string eventType, T arg) {
		Delegate listeners;
		if (eventTable.TryGetValue(eventType, out listeners)) ((Action<T>)listeners)(arg);
	}
}
