using UnityEngine;

/// <summary>
/// Something that moves toward a target point at a speed.
/// </summary>
public interface IEnemyMovable {
	Vector3 TargetPosition { get; set; }
	float Speed { get; set; }
}
