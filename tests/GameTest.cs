/*
 * Gives every test a fresh start: it ends any dialogue, resets the engine, clears the static
 * progress model and routes each level load through Program.Build. The helpers advance frames and
 * look up scene objects for the tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and a new game's progress; scenes load as the program builds them.
public abstract class GameTest {
	protected GameTest() {
		Dialoguer.EndDialogue();
		Engine.Reset();
		ApplicationModel.currentLevel = 0;
		ApplicationModel.levelsCompleted = new bool[15];
		ApplicationModel.dialogsCompleted = new bool[5];
		ApplicationModel.currentExperience = 0;
		ApplicationModel.shieldLevel = ApplicationModel.collectorLevel = ApplicationModel.atomizerLevel = ApplicationModel.piercerLevel = 0;
		Application.onLoadLevel = Program.Build;
	}

	protected static void Step(int frames) {
		// Each frame advances the engine by a fixed 1/60 second, the rate that the per-frame
		// numbers in the tests assume.
		for(int i = 0; i < frames; i++) { Engine.Step(1f / 60); }
	}

	protected static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

	protected static T Find<T>(string name) where T : Component { return All<T>().FirstOrDefault(c => c.name == name); }

	/// <summary>
	/// Counts objects by name, which lets tests count instantiated clones such as "collision
	/// effect(Clone)".
	/// </summary>
	protected static int Count(string name) { return All<Transform>().Count(t => t.name == name); }
}
