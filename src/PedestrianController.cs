/*
 * Subtracts damage, and calls Fighting.dead_action once, the first time health reaches zero or
 * below.
 */
using UnityEngine;

/// <summary>
/// A pedestrian's health; dies once.
/// </summary>
public class PedestrianController : MonoBehaviour {

	public float HP_enemy = 100;
	public bool isCanMove = true;

	private bool isDead;

	public void ApplyDamage(float dammage)
	{
		HP_enemy -= dammage;

		if (HP_enemy <= 0 && !isDead) 
		{
			isDead = true;
			GetComponent<Fighting> ().dead_action (true);
		}
	}
}
