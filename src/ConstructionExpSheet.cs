/*
 * Hides the expSheet renderer at start and toggles its visibility each time this object is
 * clicked.
 */
using UnityEngine;

public class ConstructionExpSheet : MonoBehaviour {

	public GameObject expSheet;

	// Use this for initialization
	void Start () {
		expSheet.renderer.enabled = false;
	}

	void OnMouseDown() {
		expSheet.renderer.enabled = !expSheet.renderer.enabled;
	}
}
