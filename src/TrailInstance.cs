using UnityEngine;

/// <summary>
/// A shot's trail line, removed after life_time.
/// </summary>
public class TrailInstance : MonoBehaviour {

	public float life_time = 0.5f;

	public void Calculate(float distance, Vector3 from, Vector3 to)
	{
		LineRenderer line = GetComponent<LineRenderer> ();
		line.SetPosition (0, from);
		line.SetPosition (1, to);
		Destroy (gameObject, life_time);
	}
}
