using UnityEngine;

/// <summary>
/// Fires the shooting bandit's weapon: one ray per shot, damage to whatever it hits.
/// </summary>
public class GTA_WeaponManager : MonoBehaviour {

	public int cur_weapon = 5;

	[HideInInspector]
	public Shoot_action scr_Shoot_action;

	void Awake () 
	{
		scr_Shoot_action = GetComponent<Bandit> ().shooting;
		scr_Shoot_action.scr_GTA_WeaponManager = this;
	}

	public void OnAttackStart(Vector3 point, float distance)
	{
		if (scr_Shoot_action.shoot_source)
			scr_Shoot_action.shoot_source.Play ();

		RaycastHit hit;
		Vector3 start = scr_Shoot_action.start_point_ray.position;

		if (Physics.Raycast (start, point - start, out hit, distance))
			hit.collider.gameObject.SendMessage ("ApplyDamage", scr_Shoot_action.standart_dammage [cur_weapon], SendMessageOptions.DontRequireReceiver);
	}
}
