/*
 * While use is set, turns each listed bone toward the target every frame, blending by the
 * segment's weight.
 */
using UnityEngine;
[System.Serializable]
public class BodySegment_test
{
	public Transform	bone_target;
	public Transform	bone_original;
	public float		weight = 0.1f;
}
public class look : MonoBehaviour {

    public BodySegment_test[]	bs;
	public Transform			target;
	public Animator				a;
	public bool					use;

    // Use this for initialization
	void Start()
    {
		// Sets the animator's aiming flag once at start.
		a.SetBool("aiming", true);
    }
	// Update is called once per frame
	private void LateUpdate ()
    {
		if (!use){ return;}
		foreach (BodySegment_test b in bs){
			Quaternion	lookRotation = Quaternion.LookRotation (target.position - b.bone_original.position);

			// LateUpdate runs after animation, so this turn sits on top of the pose; a weight of
			// 0.1 closes a tenth of the remaining gap per frame.
			b.bone_target.rotation = Quaternion.Slerp (b.bone_target.rotation, lookRotation * b.bone_original.rotation, b.weight);
		}
    }
}
