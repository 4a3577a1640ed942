/*
 * Serializable settings for one scripted camera shot: its camera points and target, a lerp flag
 * that starts the shot, its speed, and where the player stands around it.
 */
using UnityEngine;

[System.Serializable]
public class Cameras : System.Object
{
	public string Name;

	public Transform[] transforms;

	public Transform target;

	public bool isCanLerp;

	public int cur_camera = 0;

	public float speed_camera;

	public float close_dist;

	public bool isBlack_in_Start;

	public bool isBlack_in_Finish = false;

	public Transform player_pos_before;

	public Transform player_pos_after;

	[HideInInspector]
	public bool is_rec_cam_pos;

	[HideInInspector]
	public bool is_Come_Back;
}
