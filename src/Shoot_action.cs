/*
 * Holds one weapon's shooting setup and live state: ray origin, effect, audio, IK and bone
 * references, ammo count, and reload and shoot flags. It also carries default
 * standart_ammo_in_clip, standart_fire_speed, standart_reload_speed and standart_dammage tables of
 * seven entries each.
 */
using UnityEngine;

[System.Serializable]
public class Shoot_action  
{
	[HideInInspector]
	public GTA_WeaponManager scr_GTA_WeaponManager;
	[HideInInspector]
	public int[] standart_ammo_in_clip = new int[7] {0, 1, 2, 3, 4, 30, 6};
	[HideInInspector]
	public float[] standart_fire_speed = new float[7] {0, 1, 1, 1, 1, 0.20f, 2};
	[HideInInspector]
	public float[] standart_reload_speed = new float[7] {0, 1, 1, 1, 1, 2.5f, 2};
	[HideInInspector]
	public float[] standart_dammage = new float[7] {0, 1, 1, 1, 1, 3.5f, 2};

	public Transform start_point_ray;
	public GameObject lineRenderer;
	public ParticleEmitter emittOnAttack; 		//Strelba iskri pri popadanii
	public AudioSource shoot_source;
	public Transform IK_LH;
	public Transform target_body;
	public Transform weapon_bone;
	public int cur_ammo;
	public bool isReload;
	public bool isShooting;
}
