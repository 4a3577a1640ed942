/*
 * Removes this object from the radar's enemy list, then destroys and removes the entries at the
 * same index in the radar's target and borders lists.
 */
using UnityEngine;

/// <summary>
/// Marks an object for the radar.
/// </summary>
public class RadarTarget : MonoBehaviour {

	public bool Cops;
	public bool MainTarget;
	public Sprite TargetIcon;

	public void RemoveTarget()
	{
		Radar radar = (Radar)FindObjectOfType (typeof(Radar));
		int i = radar.enemyTargets.IndexOf (gameObject);
		// An object that isn't listed is left alone.
		if (i < 0)
			return;

		radar.enemyTargets.RemoveAt (i);
		Destroy (radar.target [i]);
		radar.target.RemoveAt (i);
		Destroy (radar.borders [i]);
		radar.borders.RemoveAt (i);
	}
}
