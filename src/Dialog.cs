/*
 * Plays a Dialoguer dialogue the first time its scene starts, then marks it done and loads
 * levelToLoad; if the dialogue is already done it loads straight away.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {
	
	public int dialogToShow;
	public string levelToLoad = "level0";
	
	// Use this for initialization
	void Start () {
		Dialoguer.Initialize();
		if(ApplicationModel.shouldShowDialog(dialogToShow)) {
			Dialoguer.StartDialogue(dialogToShow, new DialoguerCallback(loadLevel));
		} else {
			loadLevel();
		}
	}
	
	void Awake() {
	}
	
	void loadLevel() {
		ApplicationModel.completeDialog(dialogToShow);
		DontDestroyOnLoad(transform.gameObject);
		Application.LoadLevel(levelToLoad);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
	}
}
