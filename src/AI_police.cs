using UnityEngine;

/// <summary>
/// A cop's health; dies once.
/// </summary>
public class AI_police : MonoBehaviour {

	public float HP = 100;

	private bool isDead;

	public void ApplyDamage(float dammage)
	{
		HP -= dammage;

		if (HP <= 0 && !isDead) 
		{
			isDead = true;
			GetComponent<Fighting> ().dead_action (true);
		}
	}
}
