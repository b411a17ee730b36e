/*
 * Enemy the player can redirect: clicking it selects it, and the next left click anywhere sends it
 * toward that point. It halts on reaching its target instead of being removed. It spawns one
 * collision effect on touching a Hex or HexHeart and is destroyed while overlapping one.
 */
using UnityEngine;

public class EnemyDerpBehaviour : MonoBehaviour {
	
	public GameObject collisionEffect;
	public GameObject damageText;
	
	private bool _selected = false;
	private GameObject _collisionEffectInstance;
	private IEnemyMovable movement;
	private IEnemyAction action;

	// Use this for initialization
	void Start () {
		movement = (IEnemyMovable)GetComponent(typeof(IEnemyMovable));
		action = (IEnemyAction)GetComponent(typeof(IEnemyAction));
	}

	// Update is called once per frame
	void Update () {
		
		if(Vector3.Distance(this.transform.localPosition, movement.TargetPosition) <= 0.1f) {
			movement.Speed = 0;
		}
		
		// OnMouseUp sets _selected after the click on this enemy, so it is the following press
		// that chooses the target, at the mouse's world x and y with z 0.
		if(Input.GetMouseButtonDown(0)) {
			if(_selected == true) {
				movement.TargetPosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
				movement.Speed = 0.1f;
				_selected = false;
			}
		}
	}
	
	void OnMouseUp() {
		_selected = true;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Hex" || other.tag == "HexHeart") {
			if(_collisionEffectInstance == null) {
				collisionEffect.transform.localScale = new Vector3(1f, 1f, 0f);
				_collisionEffectInstance = Instantiate(collisionEffect, this.transform.localPosition, Quaternion.identity) as GameObject;
			}						
		}
	}
	
	private void spawnDamageText(float damage, float x, float y) {
		x = Mathf.Clamp(x, 0.05f, 0.95f);
		y = Mathf.Clamp(y, 0.05f, 0.9f);
		GameObject dmgObj = Instantiate(damageText, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
		dmgObj.guiText.text = damage.ToString();
	}	
	
	void OnTriggerStay(Collider other) {
		if(other.tag == "Hex" || other.tag == "HexHeart") {
			Destroy(gameObject);
		}
	}
}
