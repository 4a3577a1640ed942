/*
 * Lets a character hold an object in both hands. Take_obj parents the object to pick_Up_Point,
 * freezes its physics and reads two child goals. While is_Pick_Up is set, OnAnimatorIK pins both
 * hands to those goals at full weight. Drop_obj undoes the attachment and clears the held
 * reference.
 */
using UnityEngine;

public class IK_Manager_AI : MonoBehaviour {

	[HideInInspector]
	public Transform IK_Goal_Stealing_LH;
	[HideInInspector]
	public Transform IK_Goal_Stealing_RH;

	public bool is_Pick_Up;

	private Animator anim;

	public GameObject pick_Up_Point;
	[HideInInspector]
	public GameObject t_obj;

	void Start () 
	{
		anim = GetComponent<Animator>();
	}

	void OnAnimatorIK() {

		if (is_Pick_Up) {
			anim.SetIKPosition(AvatarIKGoal.LeftHand, IK_Goal_Stealing_LH.position);
			anim.SetIKRotation(AvatarIKGoal.LeftHand, IK_Goal_Stealing_LH.rotation);
			anim.SetIKPositionWeight (AvatarIKGoal.LeftHand, 1.0f);
			anim.SetIKRotationWeight (AvatarIKGoal.LeftHand, 1.0f);

			anim.SetIKPosition(AvatarIKGoal.RightHand, IK_Goal_Stealing_RH.position);
			anim.SetIKRotation(AvatarIKGoal.RightHand, IK_Goal_Stealing_RH.rotation);
			anim.SetIKPositionWeight (AvatarIKGoal.RightHand, 1.0f);
			anim.SetIKRotationWeight (AvatarIKGoal.RightHand, 1.0f);
		}
	}

	public void Take_obj(GameObject obj)
	{
		t_obj = obj;

		if (!obj.activeSelf)
			obj.SetActive (true);

		if (obj.GetComponent<Rigidbody> ())
			obj.GetComponent<Rigidbody> ().isKinematic = true;

		obj.transform.SetParent (pick_Up_Point.transform);
		obj.transform.position = pick_Up_Point.transform.position;
		obj.transform.rotation = pick_Up_Point.transform.rotation;

		if (obj.GetComponent<Collider> ())
			obj.GetComponent<Collider> ().enabled = false;
		is_Pick_Up = true;

		// Each picked-up object needs children named IK_GOAL_LH and IK_GOAL_RH, because
		// OnAnimatorIK reads their transforms every frame once is_Pick_Up is true.
		IK_Goal_Stealing_LH = obj.transform.FindChild("IK_GOAL_LH").transform;
		IK_Goal_Stealing_RH = obj.transform.FindChild("IK_GOAL_RH").transform;

		// This is sent after parenting, so Pick_up_object's local offset is applied relative to
		// pick_Up_Point and replaces the snap above.
		if (obj.GetComponent<Pick_up_object> ())
			obj.SendMessage ("transform_object");
	}

	public void Drop_obj(bool isActive)
	{
		if (t_obj) {
			t_obj.transform.SetParent(transform.parent);
			if (t_obj.GetComponent<Rigidbody> ())
				t_obj.GetComponent<Rigidbody> ().isKinematic = false;
			if (t_obj.GetComponent<Collider> ())
				t_obj.GetComponent<Collider> ().enabled = true;
			is_Pick_Up = false;
			// isActive decides whether the released object stays visible; with nothing held the
			// call does nothing.
			t_obj.SetActive (isActive);
			t_obj = null;
		}
	}
}
