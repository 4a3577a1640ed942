/*
 * Exercises the level's world objects, each test on a freshly loaded test level. Objects are
 * reached through Find and driven by direct calls, Send messages and host input; results are read
 * from component fields and from the host's drawn, error and log lists. Combat runs through
 * Fighting components: button presses queue hits, Event_kick applies them, and a bandit's attack
 * is routed into the player's Fighting. The radar, AI car, route tools, wheels, carrying, looking,
 * trails and gizmos are each checked by moving objects or time and reading positions, layers,
 * colours and drawn calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level's world: fights, radar, the AI car and its tools, carrying, looking, trails and gizmos.</summary>
public class WorldTests : GameTest
{
	/// <summary>
	/// The player's Fighting sits on the character object, not on the GTA_Controller's own object.
	/// </summary>
	static Fighting PlayerFighting() => Find<GTA_Controller>().character.GetComponent<Fighting>();

	[Fact]
	public void The_punch_button_and_hit_events_run_the_three_punch_combo_on_the_nearest_pedestrian()
	{
		Load("testlevel");
		Fighting player = PlayerFighting();
		PedestrianController ped = Find<PedestrianController>();
		// The first press picks the nearest pedestrian as target and sets cur_state to 1 without
		// hitting. Each later press queues the next hit, and Event_kick with the hit number
		// applies it.
		Send("Fighting.Rec_button");
		Assert.Same(ped.gameObject, player.target);
		Assert.Equal(1, player.cur_state);
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "1");
		// The three hits take 10, 8 and 17 HP, so 100 − 10 − 8 − 17 = 65. The victim cannot move
		// during the combo. 2.5 seconds after the strong third hit, cur_state is back to 0 and the
		// victim can move again.
		Assert.Equal(90f, ped.HP_enemy);
		Assert.Same(player.Player.transform, ped.GetComponent<Fighting>().agressor);
		Assert.True(ped.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hit_R"));
		Assert.False(ped.isCanMove);
		Assert.Equal(2, player.cur_state);
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "2");
		Assert.Equal(3, player.cur_state);
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "3");
		Assert.Equal(100f - 10f - 8f - 17f, ped.HP_enemy, 3);
		Assert.True(ped.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hit_R_Strong"));
		Host.RunSeconds(2.5f);
		Assert.Equal(0, player.cur_state);
		Assert.True(ped.isCanMove);

		// If each third-hit kick takes 17 as above, four of them bring 65 to −3. The pedestrian
		// dies: its own Fighting stops kicking and Dead_id is set to 2.
		for (int i = 0; i < 4; i++)
		{
			Send("Fighting.Rec_button");
			Send("Fighting.Event_kick", "3");
			Host.RunSeconds(2.5f);
		}
		Assert.True(ped.HP_enemy <= 0f);
		Assert.False(ped.GetComponent<Fighting>().isCanKick);
		Assert.Equal(2, ped.GetComponent<Animator>().GetInteger("Dead_id"));
	}

	[Fact]
	public void A_lone_punch_resets_the_combo_and_a_miss_hurts_nobody()
	{
		Load("testlevel");
		Fighting player = PlayerFighting();
		PedestrianController ped = Find<PedestrianController>();
		// A punch with no follow-up press blocks kicking. After 0.35 seconds both rec_state and
		// cur_state are 0 and kicking is allowed again.
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "1");
		Assert.False(player.isCanKick);
		Host.RunSeconds(0.35f);
		Assert.Equal(0, player.rec_state);
		Assert.Equal(0, player.cur_state);
		Assert.True(player.isCanKick);

		// At 1.8 units the pedestrian is out of reach: its HP stays at the 90 left by the first
		// punch and no target is kept.
		ped.transform.position = new Vector3(1.8f, 0f, 0f);
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "1");
		Assert.Equal(90f, ped.HP_enemy);
		Assert.Null(player.target);
	}

	[Fact]
	public void A_dead_pedestrian_punched_again_is_dropped_as_target_and_the_combo_goes_on()
	{
		Load("testlevel");
		Fighting player = PlayerFighting();
		// The pedestrian is already dead, yet the combo still advances to 2 without errors and the
		// dead body is dropped as target.
		Send("PedestrianController.ApplyDamage", "100");
		Send("Fighting.Rec_button");
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "1");
		Assert.Empty(Host.errors);
		Assert.Equal(2, player.cur_state);
		Assert.Null(player.target);
	}

	[Fact]
	public void A_punched_bandit_turns_on_the_player_and_its_attack_reaches_the_players_Fighting_through_the_re_messager()
	{
		Load("testlevel");
		// The bandit is taken off the car, freed to use physics and placed 1 unit ahead. The
		// pedestrian is hidden so the bandit is the nearest target. One punch turns it aggressive
		// against the player.
		Bandit bandit = Find<Car_AI_Missions>().bandits[0];
		bandit.transform.SetParent(null);
		bandit.transform.position = new Vector3(0f, 0f, 1f);
		bandit.GetComponent<Rigidbody>().isKinematic = false;
		bandit.isAgressive = false;
		Find<PedestrianController>().gameObject.SetActive(false);
		Send("Fighting.Rec_button");
		Send("Fighting.Event_kick", "1");
		Assert.Equal(90f, bandit.HP_enemy);
		Assert.True(bandit.isAgressive);
		Assert.Same(Find<GTA_Controller>().transform, bandit.target);

		Fighting fighting = bandit.GetComponent<Fighting>();
		// Once the bandit's own combo reaches state 1, its Event_kick costs the player 10 of the
		// static HP. It also sets the bandit as the aggressor on the player's Fighting and plays
		// the hit animation there.
		MissionTests.RunUntil(() => fighting.cur_state == 1, 8f);
		bandit.SendMessage("Event_kick", 1);
		Assert.Equal(90, UI_element.HP_player);
		Assert.Same(bandit.transform, PlayerFighting().agressor);
		Assert.True(PlayerFighting().anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_R"));

		// Zero HP opens the Wasted panel on the next frame, and 5.1 seconds later HP is back to
		// 100.
		UI_element.HP_player = 0;
		Host.RunFrames(1);
		Assert.True(Find<UI_element>().Wasted_Panel.activeSelf);
		Host.RunSeconds(5.1f);
		Assert.Equal(100, UI_element.HP_player);
	}

	[Fact]
	public void The_radar_marks_its_targets_and_the_player_and_draws_in_OnGUI()
	{
		Load("testlevel");
		Radar radar = Find<Radar>();
		// Each of the three targets gets a target arrow and a border arrow. Arrows sit 1 unit
		// above their object: the main arrow is at (0, 1, 0) while the player is at the origin.
		Assert.Equal(3, radar.target.Count);
		Assert.Equal(3, radar.borders.Count);
		Transform main = radar.transform.Find("MainArrow");
		Assert.Equal(new Vector3(0f, 1f, 0f), main.position);
		Assert.Equal(Color.white, main.GetComponent<SpriteRenderer>().material.color);
		Assert.Equal("Arrow", main.GetComponent<SpriteRenderer>().material.name);
		Assert.Equal(new Vector3(1f, 1f, 0f), radar.target[1].transform.position);
		Assert.Equal(Color.white, radar.target[1].GetComponent<SpriteRenderer>().material.color);
		// At a 1280×720 screen the minimap is placed at 0.02 of each side (1280 × 0.02 = 25.6, 720
		// × 0.02 = 14.4) and is 0.25 × 720 = 180 pixels square.
		Assert.Contains("DrawTexture (x:25.60, y:14.40, width:180.00, height:180.00) MiniMap MiniMap", Host.drawn);
		Assert.Contains(Host.drawn, d => d.StartsWith("DrawTexture") && d.Contains("RadarSkin"));
		Assert.Contains(Host.drawn, d => d.StartsWith("RotateAroundPivot"));

		Find<GTA_Controller>().transform.position = new Vector3(5f, 0f, 5f);
		Host.RunFrames(2);
		Assert.Equal(new Vector3(5f, 1f, 5f), main.position);
		// After the player moves, the radar follows it at 20 units up and the main arrow at 1 unit
		// up.
		Assert.Equal(new Vector3(5f, 20f, 5f), radar.transform.position);

		GameObject ped = Find<PedestrianController>().gameObject;
		GameObject arrow = radar.target[1];
		// RemoveTarget shrinks both lists to two, and its arrow is destroyed by the next frame.
		ped.GetComponent<RadarTarget>().RemoveTarget();
		Host.RunFrames(1);
		Assert.Equal(2, radar.enemyTargets.Count);
		Assert.Equal(2, radar.borders.Count);
		Assert.True(arrow == null);

		// A target without a RadarTarget keeps a plain arrow.
		Object.Destroy(Find<AI_police>().GetComponent<RadarTarget>());
		Host.RunFrames(2);
		// Once its RadarTarget is destroyed, that target's border arrow stays fully opaque.
		Assert.Equal(1f, radar.borders[1].GetComponent<SpriteRenderer>().material.color.a);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Far_targets_get_rim_arrows_cops_flash_and_the_rectangle_radar_draws_to_a_clamped_viewport()
	{
		Load("testlevel");
		Radar radar = Find<Radar>();
		GameObject cop = Find<AI_police>().gameObject;
		// At 200 units the cop is outside radarDistance. Its target arrow goes to the Invisible
		// layer, and its border arrow goes to the Radar layer, pinned exactly radarDistance from
		// the radar. The nearby pedestrian shows the opposite layers.
		cop.transform.position = new Vector3(-200f, 0f, 0f);
		Host.RunFrames(1);
		Assert.Equal(LayerMask.NameToLayer("Radar"), radar.borders[2].layer);
		Assert.Equal(LayerMask.NameToLayer("Invisible"), radar.target[2].layer);
		Assert.Equal(radar.radarDistance, Vector3.Distance(radar.borders[2].transform.position, radar.transform.position), 3);
		Assert.Equal(LayerMask.NameToLayer("Invisible"), radar.borders[1].layer);
		Assert.Equal(LayerMask.NameToLayer("Radar"), radar.target[1].layer);

		// With Cops set, the cop's arrow is red at 0.5 seconds and blue one second later, and
		// CopsSearch turns on.
		radar.Cops = true;
		Host.RunSeconds(0.5f);
		Assert.Equal(Color.red, radar.target[2].GetComponent<SpriteRenderer>().material.color);
		Host.RunSeconds(1f);
		Assert.Equal(Color.blue, radar.target[2].GetComponent<SpriteRenderer>().material.color);
		Assert.True(radar.CopsSearch);

		// With the reward's RadarTarget disabled, that target's border arrow turns fully
		// transparent.
		Find<Rewards>().transform.GetChild(0).GetComponent<RadarTarget>().enabled = false;
		// The rectangle type renders the radar camera straight to the screen with a single
		// DrawTexture. posX 0.95 is pulled back so the viewport fits: its width is 0.25 × 720 /
		// 1280 = 0.140625, so posX becomes 1 − 0.140625.
		radar.radarType = Radar.RadarType.Rectangle;
		radar.posX = 0.95f;
		Host.RunFrames(2);
		Assert.Equal(0f, radar.borders[0].GetComponent<SpriteRenderer>().material.color.a);
		Camera cam = GameObject.Find("RadarCamera").GetComponent<Camera>();
		Assert.Null(cam.targetTexture);
		Assert.Equal(1f - 0.25f * 720f / 1280f, radar.posX, 4);
		Assert.Equal(0.25f * 720f / 1280f, cam.rect.width, 4);
		Assert.Single(Host.drawn.Where(d => d.StartsWith("DrawTexture")));
	}

	[Fact]
	public void The_AI_car_drives_its_waypoints_stops_after_the_last_and_a_wreck_leaves_its_bandits_calm()
	{
		Load("testlevel");
		Car_AI_Missions car = Find<Car_AI_Missions>();
		CarControl control = car.GetComponent<CarControl>();
		// After 1 second the car is under power. It stops driving within 3 units of the fourth
		// waypoint with the motor at 0, then coasts below 0.5 speed within 8 seconds.
		Host.RunSeconds(1f);
		Assert.True(control.motorInput > 0f && control.Speed > 0f);
		MissionTests.RunUntil(() => !car.isDrive, 40f);
		Assert.True(Vector3.Distance(car.transform.position, car.waypoints[3].point.position) < 3f);
		Assert.Equal(0f, control.motorInput);
		Host.RunSeconds(8f);
		Assert.True(control.Speed < 0.5f);

		Assert.True(car.bandits[0].isAgressive);
		// 100 damage to the car leaves every bandit on it non-aggressive and idle.
		car.SendMessage("ApplyDamage", 100f);
		Host.RunFrames(1);
		Assert.All(car.bandits, b => Assert.False(b.isAgressive));
		Assert.All(car.bandits, b => Assert.Equal(Bandit.Action_States.Idle, b.action));
	}

	[Fact]
	public void ReNamer_numbers_the_route_builds_the_cars_waypoints_and_a_waypoint_settles_above_the_track()
	{
		Load("testlevel");
		ReNamer route = Find<ReNamer>();
		Car_AI_Missions car = Find<Car_AI_Missions>();
		// With the fourth child detached and the first renamed, Add_Waypoints renumbers the
		// remaining children in order. It rebuilds the car's list with three entries pointing at
		// those children, each with motorSpeed 1.
		route.transform.GetChild(3).SetParent(null);
		route.transform.GetChild(0).name = "x";
		route.Add_Waypoints();
		Assert.Equal(new[] { "Waypoint_0", "Waypoint_1", "Waypoint_2" }, Enumerable.Range(0, 3).Select(i => route.transform.GetChild(i).name));
		Assert.Equal(3, car.waypoints.Count);
		Assert.Same(route.transform.GetChild(2), car.waypoints[2].point);
		Assert.Equal(1f, car.waypoints[2].motorSpeed);

		Car_waypoint point = route.transform.GetChild(1).GetComponent<Car_waypoint>();
		point.transform.position = new Vector3(40f, 7f, 40f);
		// Tranform_to_flor brings the point from y = 7 down to 0.5 above the track. With the box
		// placed under it at y = 3, the point stays at 7.
		point.Tranform_to_flor();
		Assert.Equal(new Vector3(40f, 0.5f, 40f), point.transform.position);
		GameObject roof = new GameObject("roof");
		roof.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
		roof.transform.position = new Vector3(40f, 3f, 40f);
		point.transform.position = new Vector3(40f, 7f, 40f);
		point.Tranform_to_flor();
		Assert.Equal(7f, point.transform.position.y);
	}

	[Fact]
	public void The_anti_roll_bar_pushes_the_wheels_apart_by_their_compression_difference()
	{
		Load("testlevel");
		TSAntiRollBar bar = Find<TSAntiRollBar>();
		// Equal wheel compressions give no anti-roll force.
		Host.RunFrames(2);
		Assert.Equal(0f, bar.wheel1.AntiRollBarForce);
		// Raising wheel1 by 0.15 puts its compression at 0.5 and produces forces of −3000 and
		// +3000, equal in size and opposite in sign on the two wheels.
		bar.wheel1.transform.localPosition += new Vector3(0f, 0.15f, 0f);
		Host.RunFrames(2);
		Assert.Equal(0.5f, bar.wheel1.compression, 3);
		Assert.Equal(-3000f, bar.wheel1.AntiRollBarForce, 0);
		Assert.Equal(3000f, bar.wheel2.AntiRollBarForce, 0);
	}

	[Fact]
	public void A_carrier_takes_an_object_into_its_hands_with_IK_goals_and_drops_it()
	{
		Load("testlevel");
		IK_Manager_AI carrier = Find<IK_Manager_AI>();
		GameObject box = Find<Pick_up_object>().gameObject;
		// Take_obj parents the box to the pick-up point 0.2 units forward with a 90° yaw, and
		// turns off its physics and collider. From the next frame the animator's hand IK goals
		// match the box's IK_GOAL children at full weight.
		carrier.Take_obj(box);
		Assert.Same(carrier.pick_Up_Point.transform, box.transform.parent);
		Assert.Equal(new Vector3(0f, 0f, 0.2f), box.transform.localPosition);
		Assert.Equal(90f, box.transform.localRotation.eulerAngles.y, 3);
		Assert.True(box.GetComponent<Rigidbody>().isKinematic);
		Assert.False(box.GetComponent<Collider>().enabled);
		Host.RunFrames(1);
		Animator anim = carrier.GetComponent<Animator>();
		Assert.Equal(box.transform.Find("IK_GOAL_LH").position, anim.GetIKPosition(AvatarIKGoal.LeftHand));
		Assert.Equal(box.transform.Find("IK_GOAL_RH").rotation.eulerAngles, anim.GetIKRotation(AvatarIKGoal.RightHand).eulerAngles);
		Assert.Equal(1f, anim.GetIKPositionWeight(AvatarIKGoal.RightHand));

		// With false, Drop_obj unparents the box, restores its physics and collider, deactivates
		// it and clears is_Pick_Up.
		carrier.Drop_obj(false);
		Assert.Null(box.transform.parent);
		Assert.False(box.GetComponent<Rigidbody>().isKinematic);
		Assert.True(box.GetComponent<Collider>().enabled);
		Assert.False(box.activeSelf);
		Assert.False(carrier.is_Pick_Up);
	}

	[Fact]
	public void Bones_turn_toward_their_target_and_a_body_turns_about_Y_at_once_or_eased()
	{
		Load("testlevel");
		look looking = Find<look>();
		Transform head = looking.bs[0].bone_target;
		Assert.True(looking.a.GetBool("aiming"));
		// With aiming on, the first bone faces the target within 2 seconds.
		Host.RunSeconds(2f);
		Vector3 toPlayer = (looking.target.position - looking.bs[0].bone_original.position).normalized;
		Assert.True(Vector3.Distance(head.forward, toPlayer) < 0.05f);

		Transform me = new GameObject("me").transform, target = new GameObject("target").transform;
		me.rotation = Quaternion.Euler(10f, 0f, 5f);
		target.position = new Vector3(5f, 3f, 0f);
		// A speed of 0 snaps only the yaw. A target at (5, 3, 0) from the origin gives y = 90,
		// while the x = 10 and z = 5 tilts are kept.
		LookAt_Rotation.Rotation(me, target, 0f);
		Assert.Equal(new Vector3(10f, 90f, 5f), me.eulerAngles);
		me.rotation = Quaternion.identity;
		Host.RunFrames(1);
		// A speed of 10 after one frame turns only part of the way, so the yaw lands between 5 and
		// 85.
		LookAt_Rotation.Rotation(me, target, 10f);
		Assert.InRange(me.eulerAngles.y, 5f, 85f);
	}

	[Fact]
	public void While_the_button_is_held_a_ray_per_interval_lays_a_trail_from_the_shooter_to_each_hit()
	{
		Load("testlevel");
		// Holding the button at the screen centre for 0.35 seconds leaves 3 or 4 trails. Each
		// trail runs from the shooter point (0, 1.5, 0) to its hit (0, 1.5, −0.4). After release,
		// every trail is gone within 0.6 seconds.
		Host.SetMousePosition(new Vector3(640f, 360f, 0f));
		Host.SetMouseButton(0, true);
		Host.RunSeconds(0.35f);
		LineRenderer[] trails = Object.FindObjectsOfType(typeof(TrailInstance)).Select(t => ((TrailInstance)t).GetComponent<LineRenderer>()).ToArray();
		Assert.InRange(trails.Length, 3, 4);
		Assert.Equal(new Vector3(0f, 1.5f, 0f), trails[0].GetPosition(0));
		Assert.Equal(new Vector3(0f, 1.5f, -0.4f), trails[0].GetPosition(1));
		Host.SetMouseButton(0, false);
		Host.RunSeconds(0.6f);
		Assert.Empty(Object.FindObjectsOfType(typeof(TrailInstance)));
	}

	[Fact]
	public void Gizmos_draw_a_sphere_per_segment_in_its_colour_and_size()
	{
		Load("testlevel");
		// OnDrawGizmos is sent by hand. It records a green sphere of radius 0.3 and a red one of
		// radius 0.2 in Host.drawn.
		Find<Visualizer>().SendMessage("OnDrawGizmos");
		Assert.Contains("Sphere (0.0, 0.0, 0.0) 0.3 RGBA(0.000, 1.000, 0.000, 1.000)", Host.drawn);
		Assert.Contains("Sphere (0.0, 0.0, 0.0) 0.2 RGBA(1.000, 0.000, 0.000, 1.000)", Host.drawn);
	}
}
