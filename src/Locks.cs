using UnityEngine;

/// <summary>
/// One row of the lock picking: its zone swings left and right over the target.
/// </summary>
[System.Serializable]
public class Locks {

	public RectTransform locks, lock_targets, lock_zone;
	public Vector2 startPos;
	public bool isActive, isMoveLeft;
	public float lock_speed = 10f;
}
