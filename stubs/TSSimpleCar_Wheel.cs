// Stand-in for the car-physics package's wheel (TSSimpleCar_Wheel): raycast suspension compression; keeps the anti-roll bar force it is given.
using UnityEngine;

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float suspensionDistance = 0.3f;
	public float radius = 0.4f;
	public float compression;
	public float AntiRollBarForce;

	void FixedUpdate()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, -transform.up, out hit, suspensionDistance + radius))
			compression = Mathf.Clamp01(1 - (hit.distance - radius) / suspensionDistance);
		else
			compression = 0;
	}
}
