/*
 * Runs a scripted mission as a chain of numbered steps held in step_Mission. Steps sets the step
 * and does that step's one-off setup, while Update checks conditions every frame and moves the
 * chain on: the target's health falling below 500, or a cutscene camera whose isCanLerp flag has
 * gone false again. Other moves forward come from named events passed to Take_message and from
 * timed coroutines. Camera cutscenes are handed to camera_manager, whose Comparison runs every
 * frame until Finish_mission sets isFinish.
 */
using System.Collections;
using UnityEngine;

public class Mission_2 : MonoBehaviour
{
	public int won_Money;

	public Mission_Cameras camera_manager;

	public Mission_Message messager;

	private Mission_manager scr_Mission_manager;

	private GTA_Controller scr_GTA_Controller;

	private UI_element scr_UI_element;

	private Fighting scr_Fighting;

	private GTA_CameraOrbit scr_GTA_CameraOrbit;

	public int step_Mission;

	public GameObject Car_mission;

	public GameObject witness;

	public GameObject witness_2;

	public GameObject car_witness;

	public Bandit sniper;

	public Bandit sniper_target;

	public Transform driver;

	public Transform ray_caster;

	public Transform point_dealer_after;

	public GameObject[] poiners;

	private bool isAim_Sniper;

	private bool isShooting;

	private bool isShooting_temp;

	private bool isFinish;

	/// <summary>
	/// scr_GTA_Controller must already be set through Take_GTA_Controller, because the first line
	/// dereferences it; the camera manager then gets the same references before step -2 starts the
	/// briefing.
	/// </summary>
	private void Start()
	{
		scr_Fighting = scr_GTA_Controller.character.GetComponent<Fighting>();
		scr_UI_element = Camera.main.GetComponent<UI_element>();
		scr_GTA_CameraOrbit = Camera.main.GetComponent<GTA_CameraOrbit>();
		camera_manager.scr_GTA_Controller = scr_GTA_Controller;
		camera_manager.scr_UI_element = scr_UI_element;
		camera_manager.camera = Camera.main.transform;
		Steps(-2);
		// Deactivates the first child of every cutscene camera point transform, so each of them
		// needs at least one child.
		for (int i = 0; i < camera_manager.cameras.Length; i++)
		{
			for (int j = 0; j < camera_manager.cameras[i].transforms.Length; j++)
			{
				camera_manager.cameras[i].transforms[j].GetChild(0).gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (!isFinish)
		{
			// Next_step moves step_Mission to -50 at once, so this check fires only once even
			// though Update keeps running through the one-second wait.
			if (step_Mission == 0 && sniper_target.HP_enemy < 500)
			{
				StartCoroutine("Next_step", 0);
			}
			if (step_Mission == 1)
			{
				// During the step 1 cutscene the player and the target are turned toward each
				// other every frame; step 2 starts once cameras[1] has cleared isCanLerp.
				LookAt_Rotation.Rotation(scr_GTA_Controller.transform, sniper_target.transform, 0f);
				LookAt_Rotation.Rotation(sniper_target.transform, scr_GTA_Controller.transform, 0f);
				sniper_target.isAgressive = false;
				sniper_target.transform.rotation = Quaternion.Lerp(sniper_target.transform.rotation, Quaternion.Euler(sniper_target.transform.rotation.eulerAngles.x, Quaternion.LookRotation(scr_GTA_Controller.transform.position - sniper_target.transform.position).eulerAngles.y, sniper_target.transform.rotation.eulerAngles.z), Time.deltaTime * 5f);
				if (!camera_manager.cameras[1].isCanLerp)
				{
					Steps(2);
				}
			}
			// The witness shot works the same way: step 6 begins when cameras[3] clears isCanLerp.
			if (step_Mission == 5 && !camera_manager.cameras[3].isCanLerp)
			{
				Steps(6);
			}
			if (isAim_Sniper)
			{
				sniper.transform.LookAt(sniper_target.shooting.target_body.position + Vector3.up * 2f);
			}
			// isShooting only starts the repeating Shoot chain and is cleared at once;
			// isShooting_temp is what keeps that chain going.
			if (isShooting)
			{
				StartCoroutine(Shoot());
				isShooting = false;
			}
			camera_manager.Comparison();
		}
	}

	/// <summary>
	/// Each branch runs in full on every call, so calling Steps again with the current step repeats
	/// its setup. Steps -2, -1, 0, 1, 4 and 6 also send a text through messager, and only -2 and 1
	/// send it as talk.
	/// </summary>
	private void Steps(int i)
	{
		step_Mission = i;
		if (step_Mission == -2)
		{
			Car_mission.SetActive(false);
			witness.SetActive(false);
			witness_2.SetActive(false);
			car_witness.SetActive(false);
			sniper_target.gameObject.SetActive(false);
			for (int j = 0; j < poiners.Length; j++)
			{
				poiners[j].SetActive(false);
			}
			scr_UI_element.button_control_player.transform.parent.gameObject.SetActive(false);
			// Moves on to step -1 after 5.6 seconds, unless End_Briefing restarts this coroutine
			// with no delay.
			StartCoroutine("End_Briefing_", 5.6f);
			messager.SendMessage_text(isFinish: false, this, won_Money, isTalk: true);
		}
		if (step_Mission == -1)
		{
			poiners[0].SetActive(true);
			messager.SendMessage_text(isFinish: false, this, won_Money, isTalk: false);
		}
		if (step_Mission == 0)
		{
			sniper_target.gameObject.SetActive(true);
			messager.SendMessage_text(isFinish: false, this, won_Money, isTalk: false);
		}
		if (step_Mission == 1)
		{
			// Puts the target and the player at fixed cutscene spots, takes the target off the
			// radar, makes it stand and talk, and resets the orbit camera angles.
			sniper_target.transform.position = point_dealer_after.position;
			scr_GTA_Controller.transform.position = camera_manager.cameras[1].player_pos_after.position;
			camera_manager.cameras[1].isCanLerp = true;
			sniper_target.GetComponent<Animator>().Play("Talk");
			sniper_target.GetComponent<RadarTarget>().RemoveTarget();
			sniper_target.action = Bandit.Action_States.Standing;
			scr_Fighting.StartCoroutine("zeroing", 0);
			scr_GTA_CameraOrbit.x = -180f;
			scr_GTA_CameraOrbit.y = 0f;
			messager.SendMessage_text(isFinish: false, this, won_Money, isTalk: true);
		}
		if (step_Mission == 2)
		{
			camera_manager.cameras[0].isCanLerp = true;
			Car_mission.SetActive(true);
			driver.GetComponent<Animator>().Play("Driving");
			Car_mission.GetComponent<Animator>().Play("Mission_2");
			scr_UI_element.text_briefing.gameObject.SetActive(false);
		}
		if (step_Mission == 3)
		{
			poiners[1].SetActive(true);
			Car_mission.SetActive(false);
		}
		if (step_Mission == 4)
		{
			witness.SetActive(true);
			scr_GTA_CameraOrbit.x = 20f;
			scr_GTA_CameraOrbit.y = 0f;
			camera_manager.cameras[2].isCanLerp = true;
			StartCoroutine(witness_enable());
			StartCoroutine(Witness_gone());
			messager.SendMessage_text(isFinish: false, this, won_Money, isTalk: false);
		}
		if (step_Mission == 5)
		{
			camera_manager.cameras[3].isCanLerp = true;
			witness.GetComponent<RadarTarget>().RemoveTarget();
			witness.SetActive(false);
			witness_2.SetActive(true);
			car_witness.SetActive(true);
			StartCoroutine(Disable_witness_2());
		}
		if (step_Mission == 6)
		{
			car_witness.SetActive(false);
			poiners[2].SetActive(true);
			messager.SendMessage_text(isFinish: false, this, won_Money, isTalk: false);
		}
	}

	/// <summary>
	/// Setting isFinish stops all Update checks. Radar entries are removed for the witness, the
	/// target and every pointer, so each pointer needs a RadarTarget component.
	/// </summary>
	public void Finish_mission(bool isWin)
	{
		isFinish = true;
		scr_Mission_manager.End_Mission(isWin, won_Money);
		witness.GetComponent<RadarTarget>().RemoveTarget();
		sniper_target.GetComponent<RadarTarget>().RemoveTarget();
		for (int i = 0; i < poiners.Length; i++)
		{
			poiners[i].GetComponent<RadarTarget>().RemoveTarget();
		}
		// On a loss the Wasted panel appears after 2 seconds and the object is destroyed after 8;
		// on a win it is destroyed at once, which also ends its running coroutines.
		if (!isWin)
		{
			StartCoroutine(Fail_Mission());
			StartCoroutine("Destroy_mission");
		}
		if (isWin)
		{
			messager.SendMessage_text(isFinish: true, this, won_Money, isTalk: false);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Started in step 4: ten seconds later the witness is removed and step 5 begins, unless the
	/// mission object has been destroyed first.
	/// </summary>
	private IEnumerator Witness_gone()
	{
		yield return new WaitForSeconds(10f);
		witness.GetComponent<RadarTarget>().RemoveTarget();
		witness.SetActive(false);
		Steps(5);
	}

	private IEnumerator End_Briefing_(float t)
	{
		// The step is checked before the wait, so a briefing started at step 0 or later does
		// nothing; from -2 it leads to -1, and from -1 to 0.
		if (step_Mission < 0)
		{
			yield return new WaitForSeconds(t);
			messager.text_talking.gameObject.SetActive(false);
			scr_UI_element.button_control_player.transform.parent.gameObject.SetActive(true);
			Steps(step_Mission + 1);
		}
	}

	private IEnumerator Destroy_mission()
	{
		yield return new WaitForSeconds(8f);
		Destroy(gameObject);
	}

	private IEnumerator Next_step(int _id)
	{
		if (_id == 0)
		{
			// -50 matches no branch in Update or Steps, which holds the mission still during the
			// one-second pause.
			step_Mission = -50;
			yield return new WaitForSeconds(1f);
			Steps(1);
		}
	}

	private IEnumerator Fail_Mission()
	{
		yield return new WaitForSeconds(2f);
		scr_UI_element.Wasted_Panel.GetComponent<Wasted>().isMissionFail = true;
		scr_UI_element.Wasted_Panel.SetActive(true);
	}

	/// <summary>
	/// Matches event names to actions: reaching a point moves the steps on, the Aiming pair makes
	/// the sniper track the target's body, and the Shooting pair drives the burst of shots.
	/// </summary>
	private void Take_message(string name)
	{
		if (name == "point_1")
		{
			Steps(0);
		}
		if (name == "point_2")
		{
			Steps(4);
		}
		if (name == "Aiming")
		{
			isAim_Sniper = true;
		}
		if (name == "End_Aiming")
		{
			isAim_Sniper = false;
		}
		if (name == "Shooting")
		{
			isShooting = true;
			isShooting_temp = true;
		}
		// Clears isShooting_temp so the next Shoot tick stops, then sends 670 damage to the target
		// through ApplyDamage.
		if (name == "End_Shooting")
		{
			isShooting = false;
			isShooting_temp = false;
			sniper_target.gameObject.SendMessage("ApplyDamage", 670);
		}
		if (name == "Gansters_Gone")
		{
			Steps(3);
		}
		if (name == "point_finish")
		{
			Finish_mission(isWin: true);
		}
	}

	/// <summary>
	/// Skips the briefing wait: the coroutine was started by name, so it can be stopped by name
	/// here and then restarted with zero delay.
	/// </summary>
	private void End_Briefing()
	{
		StopCoroutine("End_Briefing_");
		StartCoroutine("End_Briefing_", 0f);
	}

	public void Take_Mission_manager(Mission_manager t_Mission_manager)
	{
		scr_Mission_manager = t_Mission_manager;
	}

	private void Take_GTA_Controller(GTA_Controller t_GTA_Controller)
	{
		scr_GTA_Controller = t_GTA_Controller;
	}

	private IEnumerator witness_enable()
	{
		yield return new WaitForSeconds(3f);
		witness.GetComponent<Bandit>().action = Bandit.Action_States.Run_Away;
	}

	private IEnumerator Disable_witness_2()
	{
		yield return new WaitForSeconds(2f);
		witness_2.SetActive(false);
		car_witness.GetComponent<Animator>().Play("Mission_2_Finish");
	}

	/// <summary>
	/// Fires one shot at the target's body every 0.1 seconds and passes the distance from the
	/// sniper's ray start; at 40 units apart each call reports 40. The chain ends at the first tick
	/// after isShooting_temp is false.
	/// </summary>
	private IEnumerator Shoot()
	{
		yield return new WaitForSeconds(0.1f);
		if (isShooting_temp)
		{
			sniper.shooting.scr_GTA_WeaponManager.OnAttackStart(sniper_target.shooting.target_body.position, Vector3.Distance(sniper.shooting.start_point_ray.position, sniper_target.shooting.target_body.position));
			StartCoroutine(Shoot());
		}
	}
}
