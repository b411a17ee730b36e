using UnityEngine;

/// <summary>
/// Turret range shown while aiming; it tells the point the player clicks.
/// </summary>
public class RangeSphere : MonoBehaviour {

	public Vector3 getPositionClicked() {
		Vector3 clicked = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		return new Vector3(clicked.x, clicked.y, 0);
	}
}
