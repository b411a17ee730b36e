/*
 * Floating text that drifts upward, fades out over duration seconds and then destroys itself.
 */
using UnityEngine;

public class DamageText : MonoBehaviour {
	
	public Color color = Tordara.Grids.GameCell.getHexHeartColor();
	public float scroll = 0.05f;
	public float duration = 1.5f;
	
	public float alpha;
	
	// Use this for initialization
	void Start () {
		guiText.material.color = color;
		alpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(alpha > 0) {
			transform.position = new Vector3(transform.position.x, transform.position.y + (scroll * Time.deltaTime) , transform.position.z);
			// Alpha drops by deltaTime/duration, so with duration 1.5 it reaches 0 after about 1.5
			// s and the object is destroyed on the next frame.
			alpha -= Time.deltaTime / duration;
			guiText.material.color = new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, alpha);
		} else {
			Destroy(this.gameObject);
		}
	}
}
