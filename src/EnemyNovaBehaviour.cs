/*
 * Delayed-blast enemy: touching a Hex or HexHeart stops it and arms a countdown. While armed it
 * shows a countdown number every half second in its own sprite colour and widens its trigger
 * collider just before the end. It then spawns its collision effect and destroys itself. Clicking
 * it explodes and removes it at once, armed or not. It does not remove itself on overlap.
 */
using UnityEngine;

public class EnemyNovaBehaviour : MonoBehaviour {

	public GameObject collisionEffect;
	public GameObject damageText;
	
	public float explodeTimer = 1.5f;
	public float explodeTextTimer = 0.5f;
	public float explosionRadius = 5.0f;
	
	private bool _canExplode = false;
	private bool _exploded = false;
	private Color _color;
	private GameObject _collisionEffectInstance;
	private SphereCollider explosionCollider;
	private IEnemyMovable movement;
	private IEnemyAction action;
	
	private int explodeText = 2;

	// Use this for initialization
	void Start () {
		movement = (IEnemyMovable)GetComponent(typeof(IEnemyMovable));
		action = (IEnemyAction)GetComponent(typeof(IEnemyAction));
		_color = this.gameObject.GetComponent<SpriteRenderer>().color;
		// The cast requires this object's collider to be a SphereCollider; any other type throws
		// here.
		explosionCollider = (SphereCollider)this.gameObject.collider;
	}
	
	private void spawnDamageText(float damage, float x, float y) {
		x = Mathf.Clamp(x, 0.05f, 0.95f);
		y = Mathf.Clamp(y, 0.05f, 0.9f);
		GameObject dmgObj = Instantiate(damageText, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
		dmgObj.guiText.text = damage.ToString();
	}
	
	private void spawnExplodeTimerText() {
		if(_canExplode) {
			Vector3 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);
			float x = Mathf.Clamp(viewportPoint.x, 0.05f, 0.95f);
			float y = Mathf.Clamp(viewportPoint.y, 0.05f, 0.9f);
			
			GameObject timerText = Instantiate(damageText, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
			timerText.GetComponent<DamageText>().color = _color;
			timerText.guiText.text = explodeText.ToString();
			// Counts down from 2, so the first text shows 2 and the next shows 1.
			explodeText--;
		}
	}
	
	public void Explode() {
		if(_collisionEffectInstance == null) {
			collisionEffect.transform.localScale = new Vector3(1f, 1f, 0f);
			_collisionEffectInstance = Instantiate(collisionEffect, this.transform.localPosition, Quaternion.identity) as GameObject;
		}
		_exploded = true;
	}

	// Update is called once per frame
	void Update () {
		
		if(Vector3.Distance(this.transform.localPosition, movement.TargetPosition) <= 0.1f) {
			movement.Speed = 0;
		}
		
		if(_canExplode) {
			explodeTimer -= Time.deltaTime;
			explodeTextTimer -= Time.deltaTime;
			
			if(explodeTextTimer < 0) {
				spawnExplodeTimerText();
				explodeTextTimer = 0.5f;
			}
			
			// With explodeTimer starting at 1.5, this fires about 1.3 s after arming, giving the
			// radius-5 collider the last 0.2 s to reach nearby cells before removal.
			if(explodeTimer < 0.2f) {
				explosionCollider.radius = explosionRadius;
			}
			
			if(explodeTimer < 0 && !_exploded) {
				Explode();
			}
		}
		
		// Checked after the timer so that an explosion in this frame also destroys the object in
		// this frame.
		if(_exploded) {
			Destroy(this.gameObject);
		}
		
	}
	
	void OnMouseUp() {
		explodeTimer = 0;
		Explode();
		Destroy(this.gameObject);
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Hex" || other.tag == "HexHeart") {
			movement.Speed = 0;
			_canExplode = true;
		}
	}	
	
	void OnTriggerStay(Collider other) {
	}
}
