/*
 * Plays missions 1 and 2 on the test level by sending the same messages that the level's pointers
 * and animations send, running time through the host, and checking step numbers, UI text, player
 * control, camera fly-overs and saved rewards. StartMission1 and Mission1AfterFirstFlyOver build
 * shared starting states. RunUntil steps one frame at a time until a condition holds, and
 * AssertMissionFailed checks the shared failure sequence. Miss_State picks the mission that
 * Start_Mission begins: when a test leaves it unset, Mission_1 starts, and 1 starts Mission_2.
 * Each win raises it by one.
 */
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	static Mission_1 StartMission1()
	{
		// Start_Mission decides which mission component to create, so the Mission_1 is looked up
		// only after it has run.
		Load("testlevel");
		Send("Mission_manager.Start_Mission");
		return Find<Mission_1>();
	}

	internal static void RunUntil(System.Func<bool> done, float seconds)
	{
		// The limit is game time: at most seconds / Host.FrameTime frames, with the condition
		// checked before each one. The assertion after the loop turns a timeout into a failure
		// instead of a silent pass.
		for (int i = 0; i < seconds / Host.FrameTime && !done(); i++) Host.RunFrames(1);
		Assert.True(done());
	}

	[Fact]
	public void Mission_1_runs_from_briefing_through_its_steps_to_the_win_and_pays()
	{
		Mission_1 m = StartMission1();
		UI_element ui = Find<UI_element>();
		GTA_Controller player = Find<GTA_Controller>();
		// The mission starts at step -2 with the first briefing. It moves to step -1 after 5
		// seconds and to step 0 at 10.5 seconds, when the first point and the control buttons
		// appear.
		Assert.Equal(-2, m.step_Mission);
		Assert.Equal("A rival dealer is selling on our streets. Find him.", ui.text_briefing.text);
		Assert.False(ui.button_control_player.transform.parent.gameObject.activeSelf);
		Assert.False(m.point_1.activeSelf);
		Host.RunSeconds(5f);
		Assert.Equal(-1, m.step_Mission);
		Assert.Equal("Nobody must see you. Don't make any noise.", ui.text_briefing.text);
		Host.RunSeconds(1f);
		Assert.True(ui.text_briefing.gameObject.activeSelf);
		Host.RunSeconds(4.5f);
		Assert.Equal(0, m.step_Mission);
		Assert.True(m.point_1.activeSelf);
		Assert.True(ui.button_control_player.transform.parent.gameObject.activeSelf);
		Assert.Equal("Go to the marked point.", ui.text_message.text);

		// The camera position is saved before the fly-over; when the fly-over ends, the camera
		// must be back within 0.5 units of it.
		Vector3 start = Camera.main.transform.position;
		// Pointer "1" spawns both bandits and shows the noise meter. It freezes the player (no
		// input, kinematic body) until the first camera's lerp finishes.
		Send("Mission_1.Take_message_from_pointer", "1");
		Assert.True(m.scr_bandit.gameObject.activeSelf && m.scr_bandit_dealer.gameObject.activeSelf);
		Assert.True(ui.image_noise_line.transform.parent.gameObject.activeSelf);
		Assert.False(player.isCanInput);
		Assert.True(player.GetComponent<Rigidbody>().isKinematic);
		RunUntil(() => !m.cameras.cameras[0].isCanLerp, 30f);
		Assert.True(player.isCanInput);
		Assert.False(player.GetComponent<Rigidbody>().isKinematic);
		Assert.True(Vector3.Distance(start, Camera.main.transform.position) < 0.5f);

		// Step 3 is reached only after a frame, unlike pointer "3", which changes the step within
		// the call.
		Send("Mission_1.Take_message_from_pointer", "2");
		Host.RunFrames(1);
		Assert.Equal(3, m.step_Mission);
		Assert.True(m.point_2.activeSelf);
		Assert.True(m.scr_bandit_dealer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Talk"));

		Send("Mission_1.Take_message_from_pointer", "3");
		Assert.Equal(4, m.step_Mission);
		Assert.True(m.point_3.activeSelf);
		Assert.False(ui.image_noise_line.transform.parent.gameObject.activeSelf);
		// The second fly-over ends with the player placed at (0, 0, -8) and the warp image in its
		// Locate_Disable state.
		RunUntil(() => !m.cameras.cameras[1].isCanLerp, 30f);
		Assert.Equal(new Vector3(0f, 0f, -8f), player.transform.position);
		Assert.True(ui.anim_image_warp.GetCurrentAnimatorStateInfo(0).IsName("Locate_Disable"));

		// Finishing pays 500 into both the saved pl_m and the UI's copy and sets Miss_State to 1.
		// After 18 seconds the mission text is hidden and the Mission_1 object is destroyed, with
		// no Wasted panel.
		Send("Mission_1.Take_message_from_pointer", "Finish");
		Assert.Equal(500, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal(500, ui.pl_m);
		Assert.Equal(1, PlayerPrefs.GetInt("Miss_State"));
		Assert.Equal("Mission complete", ui.scr_Mission_Controller.text_mission.text);
		Host.RunSeconds(18f);
		Assert.False(ui.scr_Mission_Controller.text_mission.gameObject.activeSelf);
		Assert.Null(Find<Mission_1>());
		Assert.False(ui.Wasted_Panel.activeSelf);
		Assert.Empty(Host.errors);
	}

	static void AssertMissionFailed(Mission_1 m)
	{
		UI_element ui = Find<UI_element>();
		// Step -50 marks failure, and Miss_State stays 0. The Wasted panel opens within 2 seconds,
		// flagged as a mission failure, and closes 5.1 seconds later with the flag cleared.
		Assert.Equal(-50, m.step_Mission);
		Assert.Equal(0, PlayerPrefs.GetInt("Miss_State"));
		Assert.False(ui.Wasted_Panel.activeSelf);
		Host.RunSeconds(2f);
		Assert.True(ui.Wasted_Panel.activeSelf);
		Assert.True(ui.Wasted_Panel.GetComponent<Wasted>().isMissionFail);
		Host.RunSeconds(5.1f);
		Assert.False(ui.Wasted_Panel.activeSelf);
		Assert.False(ui.Wasted_Panel.GetComponent<Wasted>().isMissionFail);
	}

	/// <summary>Mission 1 past its briefing and step 1's fly-over, with the bandits out.</summary>
	static Mission_1 Mission1AfterFirstFlyOver()
	{
		// 10.5 seconds covers the whole briefing, the point where step 0 is reached in the full
		// run.
		Mission_1 m = StartMission1();
		Host.RunSeconds(10.5f);
		Send("Mission_1.Take_message_from_pointer", "1");
		RunUntil(() => !m.cameras.cameras[0].isCanLerp, 30f);
		return m;
	}

	[Fact]
	public void Mission_1_fails_when_the_dealer_sees_the_player_and_the_bandits_run_away()
	{
		Mission_1 m = Mission1AfterFirstFlyOver();
		// The tests expect this position to be in the dealer's sight: one frame is enough for both
		// bandits to switch to Run_Away.
		Find<GTA_Controller>().transform.position = new Vector3(0f, 0f, 30f);
		Host.RunFrames(1);
		Assert.Equal(Bandit.Action_States.Run_Away, m.scr_bandit_dealer.action);
		Assert.Equal(Bandit.Action_States.Run_Away, m.scr_bandit.action);
		AssertMissionFailed(m);
	}

	[Fact]
	public void Mission_1_fails_when_the_player_runs_loud_near_the_bandit()
	{
		Mission_1 m = Mission1AfterFirstFlyOver();
		GTA_Controller player = Find<GTA_Controller>();
		// The player starts 4 units off on x and z from the bandit, at zero speed, with forward
		// held. The noise builds until the mission fails within 20 seconds, after the warning
		// message.
		player.transform.position = m.scr_bandit.transform.position + new Vector3(-4f, 0f, -4f);
		player.speed = 0f;
		Host.SetAxis("Vertical", 1f);
		RunUntil(() => m.step_Mission == -50, 20f);
		Assert.Equal("Careful! They can hear you.", Find<UI_element>().text_message.text);
		Assert.Equal(Bandit.Action_States.Run_Away, m.scr_bandit.action);
		AssertMissionFailed(m);
	}

	[Fact]
	public void Mission_1_fails_when_a_bandit_is_hurt()
	{
		Mission_1 m = StartMission1();
		// Any damage, even 1 point and even during the briefing, fails the mission within one
		// frame.
		m.scr_bandit.ApplyDamage(1f);
		Host.RunFrames(1);
		AssertMissionFailed(m);
	}

	[Fact]
	public void Mission_2_runs_from_briefing_through_the_drive_by_and_the_witness_to_the_win()
	{
		PlayerPrefs.SetInt("Miss_State", 1);
		Load("testlevel");
		Send("Mission_manager.Start_Mission");
		Mission_2 m = Find<Mission_2>();
		UI_element ui = Find<UI_element>();
		Assert.Equal("A dealer wants to meet you. Don't be late.", ui.text_briefing.text);
		// Sending End_Briefing directly skips the briefing timer and jumps to step -1 with the
		// first pointer shown.
		Send("Mission_2.End_Briefing");
		Assert.Equal(-1, m.step_Mission);
		Assert.True(m.poiners[0].activeSelf);
		Assert.Equal("Go to the meeting point.", ui.text_message.text);

		// point_1 reveals the sniper target. Hurting it brings step 1 within 2 seconds and turns
		// the orbit camera to x = -180.
		Send("Mission_2.Take_message", "point_1");
		Assert.True(m.sniper_target.gameObject.activeSelf);
		m.sniper_target.ApplyDamage(10f);
		RunUntil(() => m.step_Mission == 1, 2f);
		Assert.Equal("Okay, okay! They drive by here every day...", ui.text_briefing.text);
		Assert.Equal(-180f, Find<GTA_CameraOrbit>().x);
		RunUntil(() => m.step_Mission == 2, 30f);
		Assert.True(m.Car_mission.activeSelf);
		Assert.True(m.Car_mission.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Mission_2"));

		// Aiming followed by Shooting wounds the target within half a second and plays the shot
		// sound. End_Shooting then removes exactly 670 more HP.
		Send("Mission_2.Take_message", "Aiming");
		Send("Mission_2.Take_message", "Shooting");
		Host.RunSeconds(0.5f);
		float hp = m.sniper_target.HP_enemy;
		Assert.True(hp < 495f);
		Assert.True(m.sniper.shooting.shoot_source.playCount > 0);
		Send("Mission_2.Take_message", "End_Shooting");
		Assert.Equal(hp - 670f, m.sniper_target.HP_enemy);
		RunUntil(() => !m.camera_manager.cameras[0].isCanLerp, 30f);
		Send("Mission_2.Take_message", "Gansters_Gone");
		Assert.Equal(3, m.step_Mission);
		Assert.False(m.Car_mission.activeSelf);

		// point_2 shows the witness, who starts running away after about 3 seconds. By 10.1
		// seconds the mission is at step 5 with the witness car active, and step 6 follows with
		// the last pointer.
		Send("Mission_2.Take_message", "point_2");
		Assert.True(m.witness.activeSelf);
		Host.RunSeconds(3.1f);
		Assert.Equal(Bandit.Action_States.Run_Away, m.witness.GetComponent<Bandit>().action);
		Host.RunSeconds(7f);
		Assert.Equal(5, m.step_Mission);
		Assert.True(m.car_witness.activeSelf);
		RunUntil(() => m.step_Mission == 6, 30f);
		Assert.True(m.poiners[2].activeSelf);
		Assert.Equal("The witness is gone. Go back to the marked point.", ui.text_message.text);

		// pl_m reaches 1000 and Miss_State becomes 2, and the Mission_2 object is removed within
		// the same call.
		Send("Mission_2.Take_message", "point_finish");
		Assert.Equal(1000, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal(2, PlayerPrefs.GetInt("Miss_State"));
		Assert.Equal("Mission complete", ui.scr_Mission_Controller.text_mission.text);
		Assert.Null(Find<Mission_2>());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Mission_2_fail_shows_the_Wasted_panel_and_removes_the_mission()
	{
		PlayerPrefs.SetInt("Miss_State", 1);
		Load("testlevel");
		Send("Mission_manager.Start_Mission");
		// A failed finish leaves Miss_State at 1. The Wasted panel is flagged as a mission failure
		// by 2 seconds, and the mission object is gone by 8 seconds.
		Send("Mission_2.Finish_mission", "false");
		UI_element ui = Find<UI_element>();
		Assert.Equal(1, PlayerPrefs.GetInt("Miss_State"));
		Host.RunSeconds(2f);
		Assert.True(ui.Wasted_Panel.activeSelf && ui.Wasted_Panel.GetComponent<Wasted>().isMissionFail);
		Host.RunSeconds(6f);
		Assert.Null(Find<Mission_2>());
	}
}
