using UnityEngine;

/// <summary>
/// Moves toward TargetPosition in fixed jumps of speed units, about every 0.01 s.
/// </summary>
public class EnemyMovement : MonoBehaviour, IEnemyMovable {
	
	public float speed = 3.3f;
	
	private float moveStep = 0.01f;
	
	private Vector3 _targetPos;
	
	// Runs at once on Instantiate, so a target given right after it is kept.
	void Awake () {
		// The target defaults to the origin until someone sets it.
		_targetPos = new Vector3(0, 0, 0);
	}
	
	// IEnemyMovable Implementations
	public Vector3 TargetPosition {
		get { return _targetPos; }
		set { _targetPos = value; }
	}
	
	public float Speed {
		get { return speed; }
		set { speed = value; }
	}

	// Update is called once per frame
	void Update () {
		
		moveStep -= Time.deltaTime;
		if(moveStep < 0) {
			Vector3 direction = (_targetPos - this.transform.position);
			float distance = direction.magnitude;
			direction.Normalize();
			// The step does not depend on frame time: one tick moves speed units, or less when the
			// target is nearer, so it stops on the target.
			this.transform.localPosition += Mathf.Min(speed, distance) * direction;
			moveStep = 0.01f;
		}
	}
	
	// Public methods
	public void increaseSpeed(float multiplier) {
		speed *= multiplier;
	}
}
