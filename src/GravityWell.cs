using UnityEngine;

/// <summary>
/// Well left by a gravity enemy; it removes itself after lifetime seconds.
/// </summary>
public class GravityWell : MonoBehaviour {

	public float lifetime = 3f;

	public float getLifetime() {
		return lifetime;
	}

	void Start () {
		Destroy(this.gameObject, lifetime);
	}
}
