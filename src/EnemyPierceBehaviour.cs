/*
 * Enemy that passes over ordinary Hex cells: it is destroyed only on reaching its movement target
 * or while overlapping a HexHeart. It needs an IEnemyMovable on the same object.
 */
using UnityEngine;

public class EnemyPierceBehaviour : MonoBehaviour {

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
	}
	
	private void spawnDamageText(float damage, float x, float y) {
		x = Mathf.Clamp(x, 0.05f, 0.95f);
		y = Mathf.Clamp(y, 0.05f, 0.9f);
		GameObject dmgObj = Instantiate(damageText, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
		dmgObj.guiText.text = damage.ToString();
	}
	
	void OnTriggerStay(Collider other) {
		// Plain Hex tags are ignored here, so it keeps moving through them.
		if(other.tag == "HexHeart") {
			Destroy(gameObject);
		}
	}
}
