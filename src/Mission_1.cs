/*
 * Runs a stealth mission as a step machine. step_Mission starts at -2, and two timed briefings
 * raise it to 0. Pointer messages and a line-of-sight check then move it through steps 1 to 4, and
 * a "Finish" pointer wins. While unfinished, Update fails the mission if either bandit is hurt, if
 * the dealer sees the player before step 4, or if noise built up in the patrolling bandit's view
 * reaches 1. Steps applies the scene changes for each step value, and Finish_mission ends
 * everything once and destroys this object 18 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Mission_1 : MonoBehaviour {

	public int won_Money;

	[Header ("В этой миссии нужно просто убить чужого диллера")]
	public Bandit scr_bandit;
	[Header ("В этой миссии нужно просто убить чужого диллера")]
	public Bandit scr_bandit_dealer;

	public GameObject point_1;
	public GameObject point_2;
	public GameObject point_3;
	public GameObject point_bandit;

	public GameObject poit_ray;

	public GameObject pointer_arrow;

	public Transform[] Camera_pos;

	Mission_manager scr_Mission_manager;

	UI_element scr_UI_element;
	GTA_Controller scr_GTA_Controller;
	public Mission_Cameras cameras;

	public Mission_Message messager;
	public Noise_manager noise_manager;

	public int step_Mission;
	private bool isFinish;
	private bool isAttentionMessage;

	void Start () 
	{
		scr_UI_element = Camera.main.GetComponent<UI_element>();
		// Copies the controller reference as it stands now, so it has to be supplied through
		// Take_GTA_Controller before Start.
		cameras.scr_GTA_Controller = scr_GTA_Controller;
		cameras.scr_UI_element = scr_UI_element;
		cameras.camera = Camera.main.transform;

		step_Mission = -2;
		Steps ();

		for (int i = 0; i < cameras.cameras.Length; i++) 
			for (int j = 0; j < cameras.cameras[i].transforms.Length; j++) 
				cameras.cameras [i].transforms [j].GetChild (0).gameObject.SetActive (false);

	}
	
	void Update () 
	{
		if (!isFinish) 
		{
			// Bandits start at 100 HP, so any damage to either one fails the mission.
			if (scr_bandit.HP_enemy < 100)
				Finish_mission (false);
			if (scr_bandit_dealer.HP_enemy < 100)
				Finish_mission (false);

			// The dealer's ray starts 2 units above him and reaches 20 units. It counts only when
			// the first thing hit is the player, so cover in between hides them.
			RaycastHit hit;

			// Первый этаме
			if (step_Mission < 4)
				if (Physics.Raycast (scr_bandit_dealer.transform.position + Vector3.up * 2, scr_GTA_Controller.transform.position - scr_bandit_dealer.transform.position, out hit, 20))
				if (hit.collider.tag == "Player") {
					Finish_mission (false);
					scr_bandit_dealer.Run_Away (0, 0);

					if (scr_bandit.patrol.cur_patrol_id < 5)
						scr_bandit.Run_Away (0, 0);
					else
						scr_bandit.Run_Away (1, 0);
				}

			// Второй этаме
			RaycastHit hit_;
			// Step 2 advances to 3 only when the player is in clear view of poit_ray within 20
			// units; no pointer message sets step 3.
			if (step_Mission == 2) 
				if (Physics.Raycast (poit_ray.transform.position, scr_GTA_Controller.transform.position - poit_ray.transform.position, out hit_, 20)) {
					if (hit_.collider.tag == "Player") {
						step_Mission = 3;
						Steps ();
					}
				} 
			
			if (step_Mission < 4) {

				float koef = 1;
				// A nearly stationary bandit (speed under 0.1) widens both distance bands by 1.3,
				// so the 5–10 band becomes 6.5–13.
				if (scr_bandit.GetComponent<Rigidbody> ().velocity.magnitude < 0.1f)
					koef = 1.3f;
				else
					koef = 1f;

				if (scr_bandit.target)
				if (Physics.Raycast (scr_bandit.transform.position + Vector3.up * 2, scr_GTA_Controller.transform.position - scr_bandit.transform.position, out hit, 15))
				if (hit.collider.tag == "Player") {

					// Running in the bandit's view adds noise every frame, falling slightly with
					// distance: at 10 units it adds 0.0003 × (15 − 0.3) ≈ 0.0044.
					if (scr_GTA_Controller.ANIMATOR_MOVE_SPEED > 0.6f)
						noise_manager.add_Noise (0.0003f * ((15 - (Vector3.Distance (scr_GTA_Controller.transform.position, scr_bandit.transform.position) * 0.03f))));
					
					// _dist is the bandit's distance to its own target, not to the player; it
					// picks which extra noise term, if any, applies.
					float _dist = Vector3.Distance (scr_bandit.transform.position, scr_bandit.target.position);
					if (_dist >= 5 * koef & _dist < 10 * koef & scr_GTA_Controller.ANIMATOR_MOVE_SPEED > 0.2f)
						noise_manager.add_Noise (0.0007f * ((15 - (Vector3.Distance (scr_GTA_Controller.transform.position, scr_bandit.transform.position) * 0.03f))));
					else if (_dist < 5 * koef)
						noise_manager.add_Noise (0.001f * ((15 - (Vector3.Distance (scr_GTA_Controller.transform.position, scr_bandit.transform.position) * 0.06f))));
					
					// The attention message is shown at most once, the first time noise_lvl rises
					// above old_noise_lvl.
					if (!isAttentionMessage)
						if (noise_manager.noise_lvl > noise_manager.old_noise_lvl) {
							isAttentionMessage = true;
							messager.SendMessage_text (false, this, won_Money, false);
						}
				}
			}

			// Ticked here each frame while the mission is unfinished. An old_noise_lvl of 1 or
			// more fails the mission and sends both bandits running, as on sight.
			noise_manager.Update ();
			if (noise_manager.old_noise_lvl >= 1) 
			{
				Finish_mission (false);
				scr_bandit_dealer.Run_Away (0, 0);
				if (scr_bandit.patrol.cur_patrol_id < 5)
					scr_bandit.Run_Away (0, 0);
				else
					scr_bandit.Run_Away (1, 0);
			}
		}
		cameras.Comparison ();
	}

	void Take_message_from_pointer(string message_text)
	{
		// Pointer "1" reveals the bandits, "2" only records step 2 for the sight check in Update,
		// "3" jumps straight to step 4, and "Finish" wins.
		if (message_text == "1") {
			step_Mission = 1;
			Steps ();
		}
		if (message_text == "2")
			step_Mission = 2;
		if (message_text == "3") 
		{
			step_Mission = 4;
			Steps ();
		}
		if (message_text == "Finish")
		{
			Finish_mission (true);
			pointer_arrow.SetActive (false);
		}
	}

	void End_Briefing()
	{
		messager.text_talking.gameObject.SetActive (false);
	}

	void Steps()
	{
		if (step_Mission == -2) {

			scr_bandit.gameObject.SetActive (false);
			scr_bandit_dealer.gameObject.SetActive (false);
			scr_bandit_dealer.GetComponent<Rigidbody> ().isKinematic = true;

			point_1.SetActive (false);
			point_2.SetActive (false);
			point_3.SetActive (false);
			point_bandit.SetActive (false);
			pointer_arrow.SetActive (false);

			// Starts the 5-second briefing timer. End_Briefing_ then raises the step to -1 and,
			// after a second briefing line, to 0.
			StartCoroutine ("End_Briefing_", 5f);
			scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (false);
			messager.SendMessage_text (false, this, won_Money, true);
		} 
		if (step_Mission == -1) {
			// Stops the earlier timer by name before starting another, so only one briefing timer
			// is pending.
			StopCoroutine ("End_Briefing_");
			StartCoroutine ("End_Briefing_", 5f);
			scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (false);
			messager.SendMessage_text (false, this, won_Money, true);
		}
		if (step_Mission == 0) {
			point_1.SetActive (true);
			scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (true);
			messager.SendMessage_text (false, this, won_Money, false);
		}
		if (step_Mission == 1) {
			noise_manager.Enable (true);
			scr_bandit.gameObject.SetActive (true);
			scr_bandit_dealer.gameObject.SetActive (true);
			point_bandit.SetActive (true);
			pointer_arrow.SetActive (true);
			// Allowing camera sequence 0 to lerp makes Comparison take over the camera from the
			// next Update.
			cameras.cameras [0].isCanLerp = true;
			messager.SendMessage_text (false, this, won_Money, false);
		}
		if (step_Mission == 3) {
			scr_bandit.patrol.isPatrol = false;
			scr_bandit.StopCoroutine ("Patrol_wait");
			point_2.SetActive (true);
			scr_bandit_dealer.GetComponent<Animator>().Play("Talk");
		}
		if (step_Mission == 4) {
			scr_bandit.patrol.isPatrol = true;
			scr_bandit.StartCoroutine("Patrol_wait");
			cameras.cameras [1].isCanLerp = true;
			point_3.SetActive (true);
			noise_manager.Enable (false);
			pointer_arrow.SetActive (false);
			messager.SendMessage_text (false, this, won_Money, false);
		}
	}

	public void Take_Mission_manager(Mission_manager t_Mission_manager)
	{
		scr_Mission_manager = t_Mission_manager;
	}

	void Take_GTA_Controller(GTA_Controller t_GTA_Controller)
	{
		scr_GTA_Controller = t_GTA_Controller;
	}

	public void Finish_mission(bool isWin)
	{
		// A second call in the same frame, or a pointer after the end, changes nothing.
		if (isFinish)
			return;
		isFinish = true;
		scr_Mission_manager.End_Mission (isWin, won_Money);
		noise_manager.Enable (false);
		scr_UI_element.text_message.gameObject.SetActive (false);
		point_1.GetComponent<RadarTarget> ().RemoveTarget ();
		point_2.GetComponent<RadarTarget> ().RemoveTarget ();
		point_3.GetComponent<RadarTarget> ().RemoveTarget ();

		if (!isWin) {
			// A loss drops step_Mission to -50, which no branch in Steps handles, and shows the
			// Wasted panel after 2 seconds.
			step_Mission = -50;
			StartCoroutine (Fail_Mission ());
		}
		else
			messager.SendMessage_text (true, this, won_Money, false);

		StartCoroutine ("Destroy_mission");
		scr_bandit_dealer.GetComponent<Rigidbody> ().isKinematic = false;
		pointer_arrow.SetActive (false);
	}

	IEnumerator Destroy_mission()
	{
		yield return new WaitForSeconds (18f);
		Destroy (gameObject);
	}

	IEnumerator Fail_Mission()
	{
		yield return new WaitForSeconds (2);
		scr_UI_element.Wasted_Panel.GetComponent<Wasted> ().isMissionFail = true;
		scr_UI_element.Wasted_Panel.SetActive (true);
	}

	IEnumerator End_Briefing_(float t)
	{
		// Only waits while in a briefing step; a step of 0 or more ends the coroutine at once.
		if (step_Mission < 0) {
			yield return new WaitForSeconds (t);
			messager.text_talking.gameObject.SetActive (false);
			scr_UI_element.button_control_player.transform.parent.gameObject.SetActive (true);
			step_Mission++;
			Steps ();
		}
	}
}
