/*
 * Applies this object's action to grid cells it overlaps, on every physics step while the overlap
 * lasts, and shows a floating number at the contact point. On Hex cells, attack damages and heal
 * heals. On a HexHeart, pierce also damages and healpierce also heals. Any other actionType does
 * nothing.
 */
using UnityEngine;

public class CollisionAction : MonoBehaviour, IEnemyAction {
	
	public string actionType = "attack";
	// Power of attack
	public int actionPower = 1;
	
	public GameObject damageText;

	public string ActionType {
		get { return actionType; }
		set { actionType = value; }
	}
	
	public int ActionPower {
		get { return actionPower; }
		set { actionPower = value; }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Viewport coordinates are clamped so the text stays inside the screen edges, e.g. an x of 1.2
	/// becomes 0.95.
	/// </summary>
	private void spawnDamageText(float damage, float x, float y) {
		x = Mathf.Clamp(x, 0.05f, 0.95f);
		y = Mathf.Clamp(y, 0.05f, 0.9f);
		GameObject dmgObj = Instantiate(damageText, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
		dmgObj.guiText.text = damage.ToString();
	}
	
	void OnTriggerStay(Collider other) {

		if(other.tag == "Hex") {
			// Assumes every Hex-tagged collider carries a GameCell; otherwise cell is null and the
			// next call throws.
			Tordara.Grids.GameCell cell = other.GetComponent<Tordara.Grids.GameCell>();
			if(actionType == "attack") {
				cell.takeDamage(actionPower);
				Vector3 dmg = Camera.main.WorldToViewportPoint(transform.position);
				// The colour is written into the damageText prefab before Instantiate, so the new
				// copy starts with it and DamageText.Start applies it.
				damageText.GetComponent<DamageText>().color = new Color(0.99215686f, 0.81568627f, 0.38039216f);
				spawnDamageText(1f, dmg.x, dmg.y);
			}
			
			if(actionType == "heal") {
				cell.healDamage(actionPower);
				Vector3 heal = Camera.main.WorldToViewportPoint(transform.position);
				damageText.GetComponent<DamageText>().color = new Color(0.29803922f, 0.8f, 1f);
				spawnDamageText(1f, heal.x, heal.y);
			}
			
			if(actionType == "pierce") {
				
			}
		} else if(other.tag == "HexHeart") {
			Tordara.Grids.GameCell cell = other.GetComponent<Tordara.Grids.GameCell>();
			if(actionType == "attack" || actionType == "pierce") {
				cell.takeDamage(actionPower);
				Vector3 dmg = Camera.main.WorldToViewportPoint(transform.position);
				damageText.GetComponent<DamageText>().color = new Color(0.99215686f, 0.81568627f, 0.38039216f);
				spawnDamageText(1f, dmg.x, dmg.y);
			} else if(actionType == "heal" || actionType == "healpierce") {
				cell.healDamage(actionPower);
				Vector3 heal = Camera.main.WorldToViewportPoint(transform.position);
				damageText.GetComponent<DamageText>().color = new Color(0.29803922f, 0.8f, 1f);
				spawnDamageText(1f, heal.x, heal.y);
			} 
		}
		
	}
}
