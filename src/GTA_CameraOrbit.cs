using UnityEngine;

/// <summary>
/// Orbits the camera around the player while the player has control.
/// </summary>
public class GTA_CameraOrbit : MonoBehaviour {

	public float x, y;
	public Transform target;
	public float distance = 5f;

	private GTA_Controller scr_GTA_Controller;

	void Start () 
	{
		if (target)
			scr_GTA_Controller = target.GetComponent<GTA_Controller> ();
	}

	void LateUpdate () 
	{
		if (scr_GTA_Controller && scr_GTA_Controller.isCanInput) 
		{
			transform.position = target.position + Quaternion.Euler (y, x, 0) * new Vector3 (0, 0, -distance) + Vector3.up * 1.5f;
			transform.LookAt (target.position + Vector3.up * 1.5f);
		}
	}
}
