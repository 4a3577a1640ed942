/*
 * Draws an editor gizmo sphere at each listed transform, with that element's own color and radius,
 * so the points show in the Scene view.
 */
using UnityEngine;


[System.Serializable]
public class VisualElement {
	public Transform	segment;
	public Color		color = Color.green;
	public float		size = 0.3f;
}
public class Visualizer : MonoBehaviour {

	public VisualElement[]			visualElements;

	//----------------------------------------------------
	void OnDrawGizmos () {
		foreach (VisualElement v in visualElements) {
			Gizmos.color = v.color;
			Gizmos.DrawSphere (v.segment.position, v.size);
		}
	}
	//----------------------------------------------------
}
