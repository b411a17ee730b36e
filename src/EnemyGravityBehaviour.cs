/*
 * Spinning enemy that leaves a gravity well. When it reaches its target or enters a Hex or
 * HexHeart, it stops, instantiates gravityWell at its position and schedules its own destruction
 * after the well's lifetime. The gravityWell prefab needs a GravityWell component to supply that
 * lifetime.
 */
using UnityEngine;

public class EnemyGravityBehaviour : MonoBehaviour {

	public GameObject collisionEffect;
	public GameObject damageText;
	public GameObject gravityWell;
	
	private bool _selected = false;
	private float _rotationAmount = 90f;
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
		
		// Spins 90 degrees per second about z.
		transform.Rotate(0f, 0f, _rotationAmount * Time.deltaTime);
		
		// The well stops the enemy, so it spawns once at the target.
		if(movement.Speed > 0 && Vector3.Distance(this.transform.localPosition, movement.TargetPosition) <= 0.1f) {
			createGravityWell();
		}
	}
	
	public void createGravityWell() {
		movement.Speed = 0;
		Instantiate(gravityWell, this.transform.localPosition, Quaternion.identity);
		// Destroy's delay is in seconds, so this object lives as long as the well unless something
		// destroys it sooner.
		Destroy(this.gameObject, gravityWell.GetComponent<GravityWell>().getLifetime());
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Hex" || other.tag == "HexHeart") {
			if(_collisionEffectInstance == null) {
				collisionEffect.transform.localScale = new Vector3(1f, 1f, 0f);
				_collisionEffectInstance = Instantiate(collisionEffect, this.transform.localPosition, Quaternion.identity) as GameObject;
			}	
			// Unlike Update, this path has no speed check, so every entry into a hex creates
			// another well; OnTriggerStay then destroys the enemy on the next overlapping step.
			createGravityWell();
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
