/*
 * Each physics step, sets equal and opposite anti-roll forces on two wheels from their compression
 * difference times coefficient.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour
{	public TSSimpleCar_Wheel wheel1, wheel2;
	
	public float coefficient = 6000.0f;
	void FixedUpdate() {
		float travel = (wheel1.compression - wheel2.compression) * coefficient;
		wheel1.AntiRollBarForce = travel;
		wheel2.AntiRollBarForce = -travel;
	}   
}
