using UnityEngine;

/// <summary>
/// Shows experience once at scene start; it does not refresh later.
/// </summary>
public class ConstructionExpUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		guiText.text = "" + ApplicationModel.currentExperience;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
