using UnityEngine;

/// <summary>
/// Health of an object, such as a car.
/// </summary>
public class HP_obj : MonoBehaviour {

	public float HP = 100;

	public void ApplyDamage(float dammage)
	{
		HP -= dammage;
	}
}
