/*
 * Mouse-wheel zoom: eases the camera's local z toward a clamped target distance each frame.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	
	public float distance ;
	
	private Vector3 zdistance;
	private float sensitivityDistance = -7.5f;
	private float damping = 2.5f;
	private float min = -1000f;
	private float max = -10f;

	// Use this for initialization
	void Start () {
		distance = -10f;
		distance = transform.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () {
		// The sensitivity is negative, so scrolling up raises distance toward -10; the clamp keeps
		// it between -1000 and -10.
		distance -= Input.GetAxis("Mouse ScrollWheel")*sensitivityDistance;
		distance = Mathf.Clamp(distance, min, max);
		
		zdistance.z =  Mathf.Lerp(transform.localPosition.z, distance, Time.deltaTime * damping);
		transform.localPosition = zdistance;
	}
}
