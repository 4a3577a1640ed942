using UnityEngine;

/// <summary>
/// Fires rays from the camera through the pointer while the first mouse button is held, and spawns
/// one trail clone per hit.
/// </summary>
public class TrailCreator : MonoBehaviour {

	public LineRenderer lineRenderer;
	float nextRaycastEvent;
	public float raycastRate = 0.1f;

	void Update () {
		if (Input.GetMouseButton (0) && Time.time > nextRaycastEvent) {//checks if mouse button is held down
			// With raycastRate 0.1 this allows at most about ten rays per second while the button
			// is held.
			nextRaycastEvent = Time.time + raycastRate;
			Raycast ();//our main raycast method
		}
	}

	void Raycast () {

		RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000)) {//you can adjust max distance here to what suits the situation
			GameObject clone = Instantiate (lineRenderer.gameObject, this.transform.position, Quaternion.identity)as GameObject;
			// The lineRenderer prefab must carry a TrailInstance component.
			clone.GetComponent<TrailInstance> ().Calculate (hit.distance, this.transform.position, hit.point);
		}
	}
}
