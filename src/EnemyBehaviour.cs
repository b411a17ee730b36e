/*
 * Basic enemy life cycle: it is removed on reaching its movement target or after touching a Hex or
 * HexHeart, and it spawns one collision effect on first contact. It needs an IEnemyMovable on the
 * same object, since Update reads it every frame.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour {

	public GameObject collisionEffect;
	public GameObject damageText;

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
			Destroy(this.gameObject);
		}
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Hex" || other.tag == "HexHeart") {
			// The field guard keeps repeated trigger entries from spawning more than one effect.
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
			// Destroy takes effect at the end of the frame, so other scripts on this object still
			// receive this step's trigger callbacks.
			Destroy(gameObject);
		}
	}

}
