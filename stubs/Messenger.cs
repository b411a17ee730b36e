// Stand-in for the messenger add-on: a broadcast calls every handler registered for its event.
using System;
using System.Collections.Generic;

public static class Messenger {
	static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

	public static void AddListener(string eventType, Action handler) {
		Action current;
		listeners.TryGetValue(eventType, out current);
		listeners[eventType] = current + handler;
	}

	public static void Broadcast(string eventType) {
		Action handlers;
		if(listeners.TryGetValue(eventType, out handlers)) { handlers(); }
	}
}
