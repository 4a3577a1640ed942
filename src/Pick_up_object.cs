/*
 * Places an object at a set local offset and Euler rotation within its current parent.
 */
using UnityEngine;

public class Pick_up_object : MonoBehaviour {

	public Vector3 position;
	public Vector3 rotation;

	public void transform_object(){
		transform.localPosition = position;
		transform.localRotation = Quaternion.Euler(rotation);
	}
}
