using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty lifecycle methods; attaching it changes nothing at runtime.
/// </summary>
public class CollectorCell : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
