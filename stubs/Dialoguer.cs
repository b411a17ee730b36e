// Stand-in for the dialogue add-on: one dialogue runs at a time until the host ends it, which calls
// the callback that started it.
using System;

public delegate void DialoguerCallback();

public static class Dialoguer {
	static bool initialized;
	static DialoguerCallback onEnd;

	// The dialogue that runs, or null.
	public static int? CurrentDialogue { get; private set; }

	public static void Initialize() { initialized = true; }

	public static void StartDialogue(int dialogueId, DialoguerCallback callback) {
		if(!initialized) { throw new InvalidOperationException("Dialoguer.Initialize() must run first"); }
		CurrentDialogue = dialogueId;
		onEnd = callback;
	}

	public static void EndDialogue() {
		DialoguerCallback callback = onEnd;
		CurrentDialogue = null;
		onEnd = null;
		if(callback != null) { callback(); }
	}
}
