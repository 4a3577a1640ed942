/*
 * Tests the level HUD on the testlevel scene. Each test loads the scene and finds its UI_element
 * and other components, or builds a mission part by hand. It drives that part through direct
 * calls, typed button lines and simulated seconds. It then checks texts, alpha, active panels,
 * player flags and saved PlayerPrefs values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level's HUD parts: messages, fly-overs, the noise meter, lock picking, rewards and gym stats.</summary>
public class HudTests : GameTest
{
	[Fact]
	public void Each_message_shows_the_next_text_fades_it_and_a_finished_list_tells_the_Mission_Controller()
	{
		Load("testlevel");
		UI_element ui = Find<UI_element>();
		var messager = new Mission_Message { test_message_text = new[] { "one", "two" }, id_message_text = new int[0] };
		// Each call moves to the next entry of test_message_text and wraps around, so the three
		// calls show "one", "two" and "one" again; a last argument of true sends the text to
		// text_briefing instead.
		messager.SendMessage_text(false, ui, 0, false);
		Assert.Equal("one", ui.text_message.text);
		Host.RunSeconds(2f);
		messager.SendMessage_text(false, ui, 0, true);
		Assert.Equal("two", ui.text_briefing.text);
		messager.SendMessage_text(false, ui, 0, false);
		Assert.Equal("one", ui.text_message.text);
		// The message keeps full alpha past 3.2 seconds and has faded to 0 by 5.7 seconds; by then
		// the briefing panel is hidden as well.
		Assert.Equal(1f, ui.text_message.canvasRenderer.GetAlpha());
		Host.RunSeconds(3.2f);
		Assert.Equal(1f, ui.text_message.canvasRenderer.GetAlpha());
		Host.RunSeconds(2.5f);
		Assert.Equal(0f, ui.text_message.canvasRenderer.GetAlpha());
		Assert.False(ui.text_briefing.gameObject.activeSelf);

		// A first argument of true puts "Mission complete" on the Mission_Controller's text, which
		// is hidden again within 5.1 seconds.
		messager.SendMessage_text(true, ui, 0, false);
		Assert.Equal("Mission complete", ui.scr_Mission_Controller.text_mission.text);
		Assert.True(ui.scr_Mission_Controller.text_mission.gameObject.activeSelf);
		Host.RunSeconds(5.1f);
		Assert.False(ui.scr_Mission_Controller.text_mission.gameObject.activeSelf);
	}

	[Fact]
	public void A_fly_over_freezes_the_player_places_him_and_fades_at_the_end_and_gives_control_back()
	{
		Load("testlevel");
		UI_element ui = Find<UI_element>();
		GTA_Controller player = Find<GTA_Controller>();
		var before = new GameObject("before").transform;
		before.position = new Vector3(3f, 0f, 3f);
		var shot = new GameObject("shot").transform;
		shot.position = new Vector3(0f, 10f, 10f);
		var cameras = new Mission_Cameras { cameras = new[] { new Cameras { transforms = new[] { shot }, speed_camera = 3f, close_dist = 0.5f, isBlack_in_Start = true, player_pos_before = before } } };
		cameras.Initialization();
		cameras.cameras[0].isCanLerp = true;
		// With isCanLerp set, one Comparison puts the camera on the first shot and the player at
		// player_pos_before, and it freezes input and physics while the warp image plays
		// Locate_Disable.
		cameras.Comparison();
		Assert.Equal(shot.position, Camera.main.transform.position);
		Assert.Equal(before.position, player.transform.position);
		Assert.False(player.isCanInput || player.c.enabled || ui.button_control_player.transform.parent.gameObject.activeSelf);
		Assert.True(player.GetComponent<Rigidbody>().isKinematic);
		Assert.True(ui.anim_image_warp.GetCurrentAnimatorStateInfo(0).IsName("Locate_Disable"));
		// Comparison and one frame repeat until isCanLerp drops, and that is when control is
		// handed back to the player.
		MissionTests.RunUntil(() => { cameras.Comparison(); Host.RunFrames(1); return !cameras.cameras[0].isCanLerp; }, 10f);
		Assert.True(player.isCanInput && player.c.enabled && ui.button_control_player.transform.parent.gameObject.activeSelf);

		// Enable_Control(false) clears movement and input and disables c; true restores movement
		// and input and makes the Rigidbody non-kinematic again.
		cameras.Enable_Control(false);
		Assert.False(player.isCanMove || player.isCanInput || player.c.enabled);
		cameras.Enable_Control(true);
		Assert.True(player.isCanMove && player.isCanInput && !player.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void The_noise_meter_shows_rises_drains_and_its_bar_eases_after_the_level()
	{
		Load("testlevel");
		Image bar = Find<UI_element>().image_noise_line;
		var noise = new Noise_manager();
		noise.Enable(true);
		Assert.True(bar.transform.parent.gameObject.activeSelf);
		Assert.Equal(0f, bar.fillAmount);
		noise.add_Noise(0.5f);
		Assert.True(bar.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Enter_State"));
		noise.Update();
		// One Update drains 0.0041 from noise_lvl, so 0.5 becomes 0.4959; at that rate about 122
		// calls empty it, and the 261 calls in all reach 0.
		Assert.Equal(0.5f - 0.0041f, noise.noise_lvl, 4);
		Assert.True(bar.fillAmount > 0f && bar.fillAmount < 0.1f);
		for (int i = 0; i < 60; i++) noise.Update();
		// The bar shows old_noise_lvl, not noise_lvl, and eases up toward it: under 0.1 after one
		// step, above 0.2 after 61.
		Assert.Equal(noise.old_noise_lvl, bar.fillAmount);
		Assert.True(bar.fillAmount > 0.2f);
		for (int i = 0; i < 200; i++) noise.Update();
		Assert.Equal(0f, noise.noise_lvl);
		noise.Enable(false);
		Assert.False(bar.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void Lock_picking_opens_a_lock_on_a_hit_drops_back_on_a_miss_and_finishes_on_the_last()
	{
		Load("testlevel");
		UI_element ui = Find<UI_element>();
		var hacking = new Mission_Hacking { locks = new[] { new Locks(), new Locks(), new Locks() } };
		hacking.Initialize();
		Assert.Same(hacking, ui.lock_object);
		hacking.Start_unlock(true);
		Assert.True(ui.locks.gameObject.activeSelf);
		Assert.False(ui.button_control_player.activeSelf);
		Assert.True(hacking.locks[0].isActive);

		// With the zones where they start, the press counts as a hit and lock 1 becomes active,
		// its zone moved off zero.
		Send("UI_element.Button_Unlock");
		Assert.True(hacking.locks[1].isActive && !hacking.locks[0].isActive);
		Assert.NotEqual(0f, hacking.locks[1].lock_zone.anchoredPosition.x);
		// Moving the zone to -100 makes the next press a miss, which drops back to lock 0.
		hacking.locks[1].lock_zone.anchoredPosition = new Vector2(-100f, 0f);
		Send("UI_element.Button_Unlock");
		Assert.True(hacking.locks[0].isActive && !hacking.locks[1].isActive);

		for (int i = 0; i < 3; i++)
		{
			// Setting each zone on its target makes every Unlock a hit, so three calls finish all
			// locks, hide the panel and bring the control buttons back.
			hacking.locks[i].lock_zone.anchoredPosition = hacking.locks[i].lock_targets.anchoredPosition;
			hacking.Unlock();
		}
		Assert.True(hacking.isFinish);
		Assert.False(ui.locks.gameObject.activeSelf);
		Assert.True(ui.button_control_player.activeSelf);
	}

	[Fact]
	public void Comparison_swings_the_active_zone_and_turns_at_the_row_edge()
	{
		Load("testlevel");
		var hacking = new Mission_Hacking { locks = new[] { new Locks() } };
		hacking.Initialize();
		hacking.Start_unlock(true);
		// Each Comparison moves the zone by 5, from 0 to 5 here; two calls starting from 158 end
		// back at 158 with isMoveLeft set, so the zone turned at the edge.
		hacking.Comparison();
		Assert.Equal(5f, hacking.locks[0].lock_zone.anchoredPosition.x);
		hacking.locks[0].lock_zone.anchoredPosition = new Vector2(158f, 0f);
		hacking.Comparison();
		Assert.True(hacking.locks[0].isMoveLeft);
		hacking.Comparison();
		Assert.Equal(158f, hacking.locks[0].lock_zone.anchoredPosition.x);
	}

	[Fact]
	public void A_reward_pays_the_day_and_shows_again_only_inside_its_window_then_the_streak_restarts()
	{
		Load("testlevel");
		Rewards reward = Find<Rewards>();
		Assert.True(reward.gameObject.activeSelf);
		// The first claim is day 1, pays 100 into both the saved and the UI pl_m, hides the reward
		// and disables its radar target.
		Send("Rewards.TakeReward");
		Assert.Equal(1, PlayerPrefs.GetInt("RewardDay"));
		Assert.Equal(100, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal(100, Find<UI_element>().pl_m);
		Assert.False(reward.gameObject.activeSelf);
		Assert.False(reward.transform.GetChild(0).GetComponent<RadarTarget>().enabled);
		// The saved claim time lies 3660 seconds behind the seconds counted since 2000, give or
		// take the 5 seconds allowed.
		int taken = PlayerPrefs.GetInt("RewardTime");
		// The time counts on from 2000, so a claim late in December lies before the new year's times.
		Assert.InRange((int)(System.DateTime.Now - new System.DateTime(2000, 1, 1)).TotalSeconds - 3660 - taken, 0, 5);

		// Reloading right after a claim leaves no Rewards in the scene; a claim time 36 hours back
		// brings it again, and day 2 pays 200, making 300.
		Load("testlevel");
		Assert.Null(Find<Rewards>());
		PlayerPrefs.SetInt("RewardTime", taken - 36 * 3600);
		Load("testlevel");
		Send("Rewards.TakeReward");
		Assert.Equal(2, PlayerPrefs.GetInt("RewardDay"));
		Assert.Equal(300, PlayerPrefs.GetInt("pl_m"));

		// A claim time 50 hours back is outside the window: RewardDay is deleted, the radar target
		// is on again and the claim is day 1 with 100, making 400.
		PlayerPrefs.SetInt("RewardTime", taken - 50 * 3600);
		Load("testlevel");
		Assert.True(Find<Rewards>().transform.GetChild(0).GetComponent<RadarTarget>().enabled);
		Assert.False(PlayerPrefs.HasKey("RewardDay"));
		Send("Rewards.TakeReward");
		Assert.Equal(1, PlayerPrefs.GetInt("RewardDay"));
		Assert.Equal(400, PlayerPrefs.GetInt("pl_m"));
	}

	[Fact]
	public void Gym_stats_drop_on_their_timer_the_bar_shows_old_and_new_and_the_body_follows_muscles()
	{
		// Muscles start at 0.5 and hold it for 29 seconds; by 30.1 seconds they drop by 0.1 to
		// 0.4. The popup then shows old 0.4 against new 0.5 in red, the body blend shape follows
		// at 0.4, and power stays 0.
		PlayerPrefs.SetFloat("gym_muscles", 0.5f);
		Load("testlevel");
		Characteristic gym = Find<Characteristic>();
		Assert.False(gym.disable_obj.activeSelf);
		Host.RunSeconds(29f);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("gym_muscles"));
		Host.RunSeconds(1.1f);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("gym_muscles"), 4);
		Assert.True(gym.disable_obj.activeSelf);
		Assert.Equal(0.4f, gym.line_old.fillAmount, 4);
		Assert.Equal(0.5f, gym.line_new.fillAmount, 4);
		Assert.Equal(Color.red, gym.line_new.color);
		Assert.Equal("Muscles", gym.text_name.text);
		SkinnedMeshRenderer body = Find<GTA_Controller>().body_renderer.GetComponent<SkinnedMeshRenderer>();
		Assert.Equal(0.4f, body.GetBlendShapeWeight(0), 4);
		Assert.Equal(0f, PlayerPrefs.GetFloat("gym_power"));

		// Without Refresh_timers, the next drop would come about 30 seconds after the first,
		// inside the 25 seconds checked. The refresh at 28.1 seconds after the drop restarts the
		// timer, so the drop to 0.3 lands between 25 and 31 seconds after it.
		Host.RunSeconds(8.1f);
		Assert.False(gym.disable_obj.activeSelf);
		Host.RunSeconds(20f);
		Send("Characteristic.Refresh_timers");
		Host.RunSeconds(25f);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("gym_muscles"), 4);
		Host.RunSeconds(6f);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("gym_muscles"), 4);
	}
}
