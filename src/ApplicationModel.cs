/*
 * Holds game progress in static fields shared by every scene: the current level, which levels and
 * dialogs are done, accumulated experience and four skill levels. Level cells set the current
 * level and read completion to unlock the next level. completeLevel and failLevel add experience,
 * recompute skills and return to the ld31_level scene. Dialog marks dialogs done so each one plays
 * only once. Because the fields are static they survive scene loads, but they reset when the
 * application restarts.
 */
using UnityEngine;

public class ApplicationModel : MonoBehaviour {
	
	public static int currentLevel = 0;
	/// <summary>
	/// Indexed by level number, so valid levels are 0 to 14; a currentLevel outside that range
	/// makes completeLevel throw IndexOutOfRangeException.
	/// </summary>
	public static bool[] levelsCompleted = new bool[15];
	/// <summary>
	/// Indexed by dialog number 0 to 4; completeDialog and shouldShowDialog throw for any other
	/// number.
	/// </summary>
	public static bool[] dialogsCompleted = new bool[5];
	public static int currentExperience = 0;
	public static int screenHeight = 640;
	public static int screenWidth  = 1136;
	
	public static int shieldLevel = 0;
	public static int collectorLevel = 0;
	public static int atomizerLevel = 0;
	public static int piercerLevel = 0;
	
	/// <summary>
	/// Experience is added before the skill check so the new total counts; failLevel does the same
	/// without marking the level.
	/// </summary>
	public static void completeLevel(int levelExperience) {
		ApplicationModel.currentExperience += levelExperience;
		ApplicationModel.levelsCompleted[ApplicationModel.currentLevel] = true;
		ApplicationModel.checkSkillUpgrades();
		Application.LoadLevel("ld31_level");
	}
	
	public static void completeDialog(int dialog) {
		ApplicationModel.dialogsCompleted[dialog] = true;
	}
	
	/// <summary>
	/// True while the dialog is not yet completed, so Dialog shows it once.
	/// </summary>
	public static bool shouldShowDialog(int dialog) {
		return !ApplicationModel.dialogsCompleted[dialog];
	}
	
	public static void failLevel(int levelExperience) {
		ApplicationModel.currentExperience += levelExperience;
		ApplicationModel.checkSkillUpgrades();
		Application.LoadLevel("ld31_level");
	}
	
	public static void loadCurrentLevel() {
		Application.LoadLevel("level"+ApplicationModel.currentLevel);
	}
	
	/// <summary>
	/// Each skill's thresholds run upward in code order, so the last check that passes sets its
	/// highest earned level, and no check ever lowers a level. For example, 1800 experience gives
	/// shield 3, collector 1, atomizer 1 and piercer 0.
	/// </summary>
	public static void checkSkillUpgrades() {
		if(ApplicationModel.currentExperience >= 400)   { ApplicationModel.shieldLevel    = 1; }
		if(ApplicationModel.currentExperience >= 800)   { 
			ApplicationModel.collectorLevel = 1;
			ApplicationModel.shieldLevel     = 2;
			ApplicationModel.atomizerLevel   = 1;
		}
		if(ApplicationModel.currentExperience >= 2000)  { ApplicationModel.collectorLevel = 2; }
		if(ApplicationModel.currentExperience >= 2500)  { ApplicationModel.atomizerLevel   = 2; }
		if(ApplicationModel.currentExperience >= 1700)  { ApplicationModel.shieldLevel     = 3; }
		if(ApplicationModel.currentExperience >= 4000)  { ApplicationModel.collectorLevel = 3; }
		if(ApplicationModel.currentExperience >= 3200)  { ApplicationModel.shieldLevel     = 4; }
		if(ApplicationModel.currentExperience >= 6000)  { ApplicationModel.atomizerLevel   = 3; }
		if(ApplicationModel.currentExperience >= 7000)  { ApplicationModel.collectorLevel = 4; }
		if(ApplicationModel.currentExperience >= 5000)  { ApplicationModel.shieldLevel     = 5; }
		if(ApplicationModel.currentExperience >= 9000)  { ApplicationModel.atomizerLevel   = 4; }
		if(ApplicationModel.currentExperience >= 10500) { ApplicationModel.collectorLevel = 5; }
		if(ApplicationModel.currentExperience >= 13500) { ApplicationModel.atomizerLevel   = 5; }
		
		if(ApplicationModel.currentExperience >= 15000) { ApplicationModel.piercerLevel   = 1; }
		if(ApplicationModel.currentExperience >= 25000) { ApplicationModel.piercerLevel   = 2; }
		if(ApplicationModel.currentExperience >= 45000) { ApplicationModel.piercerLevel   = 3; }
		if(ApplicationModel.currentExperience >= 70000) { ApplicationModel.piercerLevel   = 4; }
		if(ApplicationModel.currentExperience >= 100000) { ApplicationModel.piercerLevel   = 5; }
		
		
	}
	
	public static bool isLevelComplete(int level) {
		return ApplicationModel.levelsCompleted[level];
	}
	
	public static void setCurrentLevel(int level) {
		ApplicationModel.currentLevel = level;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
