/*
 * Plays scripted camera sequences over the main camera. Each frame Comparison looks for sequences
 * allowed to lerp. On a sequence's first frame it calls Cam_pos, which freezes the player and
 * records the camera's start pose. Lerp_Cameras then eases the camera through the sequence's
 * points in order. A sequence ends either with a black-screen cut or by gliding back to the
 * recorded pose, and both endings return control to the player and clear isCanLerp.
 */
using UnityEngine;

[System.Serializable]
public class Mission_Cameras {

	[HideInInspector]
	public Transform camera;

	public Cameras[] cameras;
	[HideInInspector]
	public GTA_Controller scr_GTA_Controller;

	[HideInInspector]
	public UI_element scr_UI_element;
	[HideInInspector]
	public int cur_step;

	private Vector3 camPos_start;
	private Quaternion camRot_Start;

	public void Initialization ()
	{
		scr_GTA_Controller = Camera.main.GetComponent<StartGame> ().Player.GetComponent<GTA_Controller> ();
		scr_UI_element = Camera.main.GetComponent<UI_element> ();
	}

	public void Cam_pos()
	{
		if (!camera)
			camera = Camera.main.transform;

		// Clears the player's velocity and movement axes before the body is made kinematic.
		if (!scr_GTA_Controller.gameObject.rigidbody.isKinematic)
			scr_GTA_Controller.gameObject.rigidbody.velocity = Vector3.zero;

		scr_GTA_Controller.h = 0;
		scr_GTA_Controller.v = 0;
		scr_GTA_Controller.a.GetComponent<Fighting> ().StartCoroutine ("zeroing", 0);
		scr_GTA_Controller.GetComponent<Rigidbody> ().isKinematic = true;
		scr_GTA_Controller.c.enabled = false;

		// camPos_start is shared by all sequences. It is recorded again whenever a sequence
		// starts, and the come-back glide returns to it.
		camPos_start = camera.transform.position;
		camRot_Start = camera.transform.rotation;

		for (int i = 0; i < cameras.Length; i++)
			if (cameras [i].isCanLerp) {
				// Marking the sequence as recorded keeps Comparison from calling Cam_pos again on
				// later frames.
				cameras [i].is_rec_cam_pos = true;
				scr_GTA_Controller.isCanInput = false;
				scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (false);

				if (cameras [i].player_pos_before) {
					scr_GTA_Controller.transform.position = cameras [i].player_pos_before.position;
					scr_GTA_Controller.transform.rotation = cameras [i].player_pos_before.rotation;
				}

				// With isBlack_in_Start the camera cuts straight to the current point under the
				// warp animation instead of easing there from the player.
				if (cameras [i].isBlack_in_Start) {
					scr_UI_element.anim_image_warp.Play ("Locate_Disable");
					camera.transform.position = cameras [i].transforms [cameras [i].cur_camera].position;
					camera.transform.rotation = cameras [i].transforms [cameras [i].cur_camera].rotation;
				}
			}
	}

	public void Comparison()
	{
		for (int i = 0; i < cameras.Length; i++) 
			if (cameras[i].isCanLerp) {

				if (!cameras[i].is_rec_cam_pos)
					Cam_pos();
				Lerp_Cameras (i);
			}
	}

	/// <summary>
	/// Toggles movement and input together, making the body kinematic whenever control is off.
	/// </summary>
	public void Enable_Control(bool isEnable)
	{
		scr_GTA_Controller.isCanMove = isEnable;
		scr_GTA_Controller.isCanInput = isEnable;
		scr_GTA_Controller.GetComponent<Rigidbody> ().isKinematic = !isEnable;
		scr_GTA_Controller.c.enabled = isEnable;
	}

	public void Lerp_Cameras(int id_camera)
	{
		if (!camera)
			camera = Camera.main.transform;

		if (cameras [id_camera].isCanLerp) 
		{
			// Lerping by Time.deltaTime × speed_camera covers a fixed share of the remaining gap
			// each frame: at 0.02 s and speed 5 that is 10%. The camera therefore slows as it
			// nears a point, and close_dist decides when it has arrived.
			if (!cameras [id_camera].is_Come_Back) 
			{
				//Getting To Point
				camera.transform.position = Vector3.Lerp (camera.transform.position, cameras [id_camera].transforms [cameras [id_camera].cur_camera].position, Time.deltaTime * cameras [id_camera].speed_camera);

				// A sequence target overrides the points' rotations, and the camera keeps facing
				// it.
				if (cameras [id_camera].target)
					camera.transform.LookAt (cameras [id_camera].target.position);
				else
					camera.transform.rotation = Quaternion.Lerp (camera.transform.rotation, cameras [id_camera].transforms [cameras [id_camera].cur_camera].rotation, Time.deltaTime * cameras [id_camera].speed_camera);

				if ((Vector3.Distance (camera.transform.position, cameras [id_camera].transforms [cameras [id_camera].cur_camera].position) < cameras [id_camera].close_dist)) {
					// Steps through the points in order. After the last one, a sequence with
					// isBlack_in_Finish cuts back and frees the player at once; otherwise it
					// switches to the come-back glide.
					if ((cameras [id_camera].transforms.Length - 1) > cameras [id_camera].cur_camera)
						cameras [id_camera].cur_camera++;
					else if (cameras [id_camera].isBlack_in_Finish) 
					{
						scr_UI_element.anim_image_warp.Play ("Locate_Disable");
						cameras [id_camera].isCanLerp = false;
						scr_GTA_Controller.isCanInput = true;
						scr_GTA_Controller.GetComponent<Rigidbody> ().isKinematic = false;
						scr_GTA_Controller.c.enabled = true;
						scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (true);

						if (cameras [id_camera].player_pos_after) {
							scr_GTA_Controller.transform.position = cameras [id_camera].player_pos_after.position;
							scr_GTA_Controller.transform.rotation = cameras [id_camera].player_pos_after.rotation;
						}
					} else
						cameras [id_camera].is_Come_Back = true;
				}
			} 
			else 
			{
				//Getting back for player
				camera.transform.position = Vector3.Lerp (camera.transform.position, camPos_start, Time.deltaTime * 2.5f);
				camera.transform.rotation = Quaternion.Lerp (camera.transform.rotation, camRot_Start, Time.deltaTime * 4f);

				// The glide back moves at fixed rates, 2.5 for position and 4 for rotation, and
				// ends once within 0.03 units of the recorded start.
				if (Vector3.Distance (camera.transform.position, camPos_start) < 0.03f) {
					cameras [id_camera].isCanLerp = false;
					scr_GTA_Controller.isCanInput = true;
					scr_GTA_Controller.GetComponent<Rigidbody> ().isKinematic = false;
					scr_GTA_Controller.c.enabled = true;
					scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (true);

					if (cameras [id_camera].player_pos_after) {
						scr_GTA_Controller.transform.position = cameras [id_camera].player_pos_after.position;
						scr_GTA_Controller.transform.rotation = cameras [id_camera].player_pos_after.rotation;
					}
				}
			}
		}
	}
}
