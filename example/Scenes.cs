/*
 * Registers two scene builders with the host under the names "menu" and "testlevel". Each builder
 * creates GameObjects and sets the game's components and their fields in code. Small helpers
 * create, name and position objects under a parent, and the two scene methods combine them. Level
 * builds its two missions as separate roots, hands each to Host.Prefab, and stores them in
 * Mission_manager.missions. The order of that array decides which mission a saved Miss_State index
 * starts.
 */
using System.Collections.Generic;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene files' part: builds "menu" and "testlevel" from the game's real components, wired as the
/// scenes would hold them. Art is blank.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Program.Main loads "menu" by this name, and NetworkController.StartServer loads
		// "testlevel" by the name registered on the next line.
		Host.RegisterScene("menu", Menu);
		Host.RegisterScene("testlevel", Level);
	}

	/// <summary>
	/// SetParent is called with worldPositionStays false before the position is set, so x, y and z
	/// are offsets from the parent. With no parent they are world coordinates.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var go = new GameObject(name);
		if (parent) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Passing false leaves the panel and everything later parented under it inactive, so
	/// components there do not run until something activates the panel.
	/// </summary>
	static GameObject Panel(string name, Transform parent, bool active = true)
	{
		GameObject go = Make(name, parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Text starts empty unless given. Program.PrintTexts skips empty texts, so such labels show up
	/// only once a component writes to them.
	/// </summary>
	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// centerY lifts the box from the object's origin. A height of 2.4 with centerY 1.2 spans y 0
	/// to 2.4, so a person stands on the ground's top face.
	/// </summary>
	static BoxCollider Box(GameObject go, float width, float height, float depth, float centerY)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(width, height, depth);
		c.center = new Vector3(0f, centerY, 0f);
		return c;
	}

	/// <summary>A person: collider, Rigidbody, Animator and Fighting of the given type.</summary>
	static GameObject Person(string name, Transform parent, float x, float z, Fighting.Human_Types type)
	{
		GameObject go = Make(name, parent, x, 0f, z);
		go.AddComponent<Rigidbody>();
		Box(go, 0.8f, 2.4f, 0.8f, 1.2f);
		go.AddComponent<Animator>();
		// Every person gets the same hand damage, 10 right and 8 left, which matches the values
		// Level gives the player's Fighting.
		Fighting f = go.AddComponent<Fighting>();
		f.Human_Type = type;
		f.Right_hand_dammage = 10f;
		f.Left_hand_dammage = 8f;
		return go;
	}

	static Bandit Enemy(string name, Transform parent, float x, float z, GameObject player)
	{
		// Only the tag and the target are set here. isAgressive stays false unless a caller sets
		// it, and until then Bandit.Update only runs away, patrols or stands.
		GameObject go = Person(name, parent, x, z, Fighting.Human_Types.Bandit);
		go.tag = "AI_enemy";
		Bandit b = go.AddComponent<Bandit>();
		b.target = player.transform;
		return b;
	}

	/// <summary>
	/// Adds RadarTarget to the component's own object and returns the same component, so it can
	/// wrap a creation expression inline.
	/// </summary>
	static T Marked<T>(T c) where T : Component
	{
		c.gameObject.AddComponent<RadarTarget>();
		return c;
	}

	/// <summary>
	/// Marks through the transform because Marked takes a Component. The result is a radar-marked
	/// empty object at ground height.
	/// </summary>
	static GameObject Point(string name, Transform parent, float x, float z) => Marked(Make(name, parent, x, 0f, z).transform).gameObject;

	/// <summary>A fly-over: its shots (each with a marker child) and where the player stands before and after.</summary>
	static Cameras Shots(string name, Transform parent, Transform target, params Vector3[] shots)
	{
		// Cameras is built with new rather than AddComponent. transforms gets one entry per shot,
		// so an empty shots array gives an empty transforms array.
		var c = new Cameras { Name = name, target = target, speed_camera = 2f, close_dist = 1f, transforms = new Transform[shots.Length] };
		for (int i = 0; i < shots.Length; i++)
		{
			c.transforms[i] = Make(name + "_" + i, parent, shots[i].x, shots[i].y, shots[i].z).transform;
			// Each shot object is named after the fly-over plus its index, such as Fly_1_0 and
			// Fly_1_1, and holds one child named Marker.
			Make("Marker", c.transforms[i]);
		}
		return c;
	}

	/// <summary>
	/// Mission1 uses ids 0 to 5 and Mission2 uses ids 6 to 11, so the two missions' message ids do
	/// not overlap. test_message_text is an empty array, not null.
	/// </summary>
	static Mission_Message Messages(params int[] ids) => new Mission_Message { isLocalize_complete = true, id_message_text = ids, test_message_text = new string[0] };

	static void Menu()
	{
		// Both scenes create their own Localization object first.
		Make("Localization").AddComponent<Localization>();
		Transform canvas = Make("Canvas").transform;
		// UI_Menu sits on the canvas itself, together with its two AudioSources. The two clips are
		// empty AudioClips that only carry names.
		UI_Menu m = canvas.gameObject.AddComponent<UI_Menu>();
		m.ASourse = canvas.gameObject.AddComponent<AudioSource>();
		m.MSourse = canvas.gameObject.AddComponent<AudioSource>();
		m.UI_On = new AudioClip { name = "UI_On" };
		m.UI_Off = new AudioClip { name = "UI_Off" };

		Transform main = (m.Panel_MainMenu = Panel("Panel_MainMenu", canvas)).transform;
		m.Text_Start = Label("Text_Start", main);
		m.Text_money = Label("Text_money", main);
		m.Text_free_money = Label("Text_free_money", main);
		m.Text_free_rate = Label("Text_free_rate", main);
		// Text_rate is not stored on UI_Menu. It only carries a LocalizedText with the key
		// menu_rate.
		Label("Text_rate", main).gameObject.AddComponent<LocalizedText>().localizedKey = "menu_rate";

		Transform options = (m.Panel_Options = Panel("Panel_Options", canvas, false)).transform;
		// Text_Options is parented to the main panel, not to Panel_Options. It therefore stays
		// visible while the options panel is hidden.
		m.Text_Options = Label("Text_Options", main);
		m.Text_options_sound = Label("Text_options_sound", options);
		m.Text_options_language = Label("Text_options_language", options);
		m.Text_Checkmark = Label("Text_Checkmark", options);
		m.Text_options_reset_game = Label("Text_options_reset_game", options);
		m.Text_back = Label("Text_back", options);
		m.Text_traffic_density = Label("Text_traffic_density", options);
		m.slider_traffic_density = Make("Slider_traffic_density", options).AddComponent<Slider>();
		m.slider_traffic_density.onValueChanged.AddListener(v => m.OnSliderDensityChange());
		m.Toggle_Sound = Make("Toggle_Sound", options).AddComponent<Toggle>();
		// The toggle's new value is ignored: every change, on or off, calls Switch_Options with 1.
		m.Toggle_Sound.onValueChanged.AddListener(on => m.Switch_Options(1));

		Transform reset = (m.Panel_Reset = Panel("Panel_Reset", canvas, false)).transform;
		m.Text_menu_options_info = Label("Text_menu_options_info", reset);
		m.Text_yes = Label("Text_yes", reset);
		m.Text_no = Label("Text_no", reset);

		Transform gun = (m.Panel_Gun = Panel("Panel_Gun", canvas)).transform;
		// Index i ties each ammo label and icon to one gun name, and the tuple assignments below
		// read them back in the same order. Adding a gun needs a matching entry in all three
		// places.
		Text[] ammo = new Text[7];
		Image[] icons = new Image[7];
		string[] guns = { "Glock", "UZI", "Pump", "Dao", "AK_47", "M4", "RPG" };
		for (int i = 0; i < 7; i++)
		{
			ammo[i] = Label("Text_ammo_" + guns[i], gun);
			icons[i] = Make("im_" + guns[i], gun).AddComponent<Image>();
		}
		(m.Text_ammo_Glock, m.Text_ammo_UZI, m.Text_ammo_Pump, m.Text_ammo_Dao, m.Text_ammo_AK_47, m.Text_ammo_M4, m.Text_ammo_RPG) = (ammo[0], ammo[1], ammo[2], ammo[3], ammo[4], ammo[5], ammo[6]);
		(m.im_Glock, m.im_UZI, m.im_Pump, m.im_Dao, m.im_AK_47, m.im_M4, m.im_RPG) = (icons[0], icons[1], icons[2], icons[3], icons[4], icons[5], icons[6]);

		// The bank and black panels start hidden, while the button bar and both icons start
		// active.
		m.Panel_Bank = Panel("Panel_Bank", canvas, false);
		m.Panel_Buttons = Panel("Panel_Buttons", canvas);
		m.Icon_Bank = Panel("Icon_Bank", canvas);
		m.Icon_MoreGames = Panel("Icon_MoreGames", canvas);
		m.Panel_Black = Panel("Panel_Black", canvas, false);
		// The language chooser is active from the start, alongside the main menu.
		Transform lang = (m.Choose_Lang = Panel("Choose_Lang", canvas)).transform;
		m.Text_lang_choose = Label("Text_lang_choose", lang);
		m.Text_lang = Label("Text_lang", lang);
		m.Text_lang_name = Label("Text_lang_name", lang);
		m.Text_lang_back = Label("Text_lang_back", lang);

		AdsMyGames ads = Make("Ads", canvas).AddComponent<AdsMyGames>();
		// The banner panel starts inactive, and the banner image is created as its child.
		ads.PanelBaner = Panel("PanelBaner", ads.transform, false);
		ads.imageBanerAds = Make("Image_baner", ads.PanelBaner.transform).AddComponent<Image>();
		ads.comGame = "com.example.city";

		// NetworkController is a root object, so the DontDestroyOnLoad call in StartServer can
		// keep it across the load of "testlevel".
		Make("Network").AddComponent<NetworkController>();
	}

	static void Level()
	{
		Make("Localization").AddComponent<Localization>();
		// The ground is a 400 by 400 box one unit thick, centred at y -0.5. Its top face is
		// therefore at y 0, where people stand.
		GameObject ground = Make("Ground", null, 0f, -0.5f, 0f);
		ground.tag = "track";
		Box(ground, 400f, 1f, 400f, 0f);
		Make("UI_Game").AddComponent<UI_Game>();

		// The player: the re-messager on child 0 takes the hits meant for the character's Fighting.
		GameObject player = Make("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		GTA_Controller gta = player.AddComponent<GTA_Controller>();
		// The player's collider is the same 0.8 by 2.4 box that Person gives, and it is stored in
		// gta.c.
		gta.c = Box(player, 0.8f, 2.4f, 0.8f, 1.2f);
		// Hit_receiver is created before character and body so that it becomes child 0. Reordering
		// these lines changes which child that is.
		Fighting_ReMessager receiver = Make("Hit_receiver", player.transform).AddComponent<Fighting_ReMessager>();
		gta.character = Make("character", player.transform);
		gta.a = gta.character.AddComponent<Animator>();
		Fighting fight = gta.character.AddComponent<Fighting>();
		fight.Human_Type = Fighting.Human_Types.Player;
		// Player points at the root that holds GTA_Controller, while this Fighting sits on the
		// character child.
		fight.Player = player;
		fight.Right_hand_dammage = 10f;
		fight.Left_hand_dammage = 8f;
		receiver.scr_Fighting = fight;
		gta.body_renderer = Make("body", player.transform);
		gta.body_renderer.AddComponent<SkinnedMeshRenderer>();
		// The character element keeps the default colour and size; the body element is red at size
		// 0.2.
		player.AddComponent<Visualizer>().visualElements = new[] {
			new VisualElement { segment = gta.character.transform },
			new VisualElement { segment = gta.body_renderer.transform, color = Color.red, size = 0.2f } };
		GameObject trail = Make("Trail");
		trail.AddComponent<LineRenderer>();
		trail.AddComponent<TrailInstance>();
		// The trail is handed to Host.Prefab only after its components are added. The shooter
		// below keeps the LineRenderer of that same object.
		Host.Prefab(trail);
		// The shooter point sits 1.5 above the player's feet.
		Make("Shooter", player.transform, 0f, 1.5f, 0f).AddComponent<TrailCreator>().lineRenderer = trail.GetComponent<LineRenderer>();

		// The main camera and the HUD.
		GameObject cam = Make("Main Camera", null, 0f, 3f, -5f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		UI_element ui = cam.AddComponent<UI_element>();
		cam.AddComponent<StartGame>().Player = player;
		cam.AddComponent<GTA_CameraOrbit>().target = player.transform;
		Transform hud = Make("HUD").transform;
		ui.button_control_player = Make("Button_control", Make("Controls", hud).transform);
		// UI_element and select_control share one Button_control object, nested under
		// HUD/Controls.
		cam.AddComponent<select_control>().button_control_player = ui.button_control_player;
		// The noise meter starts inactive, so its Animator and the Noise_line image under it stay
		// idle until it is activated.
		GameObject meter = Panel("Noise_meter", hud, false);
		meter.AddComponent<Animator>();
		ui.image_noise_line = Make("Noise_line", meter.transform).AddComponent<Image>();
		ui.text_briefing = Label("Text_briefing", hud);
		ui.text_message = Label("Text_message", hud);
		ui.scr_Mission_Controller = Make("Mission_Controller", hud).AddComponent<Mission_Controller>();
		ui.scr_Mission_Controller.text_mission = Label("Text_mission", ui.scr_Mission_Controller.transform);
		ui.anim_image_warp = Make("Image_warp", hud).AddComponent<Animator>();
		ui.Wasted_Panel = Panel("Wasted_Panel", hud);
		// Wasted is added while the panel is still active, so any Awake it has runs now. The panel
		// is switched off only after its label exists.
		ui.Wasted_Panel.AddComponent<Wasted>();
		Label("Text_wasted", ui.Wasted_Panel.transform, "WASTED");
		ui.Wasted_Panel.SetActive(false);
		ui.locks = Panel("Locks", hud, false).transform;
		for (int i = 0; i < 3; i++)
		{
			// Each of the three rows is 300 wide. The target in row i is 60 wide at x 40 times i,
			// giving 0, 40 and 80. The zone is 20 wide, and all parts are 40 high.
			RectTransform row = Make("Lock_" + i, ui.locks).AddComponent<RectTransform>();
			row.sizeDelta = new Vector2(300f, 40f);
			RectTransform aim = Make("Target", row).AddComponent<RectTransform>();
			aim.sizeDelta = new Vector2(60f, 40f);
			aim.anchoredPosition = new Vector2(40f * i, 0f);
			Make("Zone", row).AddComponent<RectTransform>().sizeDelta = new Vector2(20f, 40f);
		}
		Make("Button_unlock", ui.locks);

		Mission_manager manager = Make("Mission_manager").AddComponent<Mission_manager>();
		manager.scr_GTA_Controller = gta;
		// Mission_manager.Start_Mission picks missions[Miss_State]. A saved value of 0 starts
		// Mission1, 1 starts Mission2, and 2 or more starts nothing.
		manager.missions = new[] { Mission1(player), Mission2(player) };

		// A pedestrian within reach who can carry the box, and a cop who watches the player.
		GameObject ped = Marked(Person("Pedestrian", null, 1f, 0f, Fighting.Human_Types.Pedestrian).AddComponent<PedestrianController>()).gameObject;
		IK_Manager_AI carrier = ped.AddComponent<IK_Manager_AI>();
		// The pick-up point is 1 up and 0.5 forward of the pedestrian, and the box stands at (1,
		// 0, 3), 3 units further along z.
		carrier.pick_Up_Point = Make("Hands", ped.transform, 0f, 1f, 0.5f);
		GameObject box = Make("Box", null, 1f, 0f, 3f);
		box.AddComponent<Rigidbody>();
		// A 0.5 cube centred 0.25 up rests on y 0. The two IK goal children below sit 0.2 to
		// either side at that mid-height.
		Box(box, 0.5f, 0.5f, 0.5f, 0.25f);
		Pick_up_object pick = box.AddComponent<Pick_up_object>();
		pick.position = new Vector3(0f, 0f, 0.2f);
		pick.rotation = new Vector3(0f, 90f, 0f);
		Make("IK_GOAL_LH", box.transform, -0.2f, 0.25f, 0f);
		Make("IK_GOAL_RH", box.transform, 0.2f, 0.25f, 0f);

		GameObject cop = Person("Cop", null, -6f, 0f, Fighting.Human_Types.Cop);
		cop.tag = "AI_enemy";
		cop.AddComponent<AI_police>();
		// The cop is tagged AI_enemy like the bandits but gets AI_police instead of Bandit, and
		// its RadarTarget is flagged Cops.
		cop.AddComponent<RadarTarget>().Cops = true;
		look looking = cop.AddComponent<look>();
		looking.a = cop.GetComponent<Animator>();
		// Head and Head_pose start at the same point, 2 units up. look is then given the player as
		// its target and switched on.
		looking.bs = new[] { new BodySegment_test { bone_target = Make("Head", cop.transform, 0f, 2f, 0f).transform, bone_original = Make("Head_pose", cop.transform, 0f, 2f, 0f).transform } };
		looking.target = player.transform;
		looking.use = true;

		GameObject reward = Make("Reward", null, 3f, 0f, 3f);
		Rewards rewards = reward.AddComponent<Rewards>();
		rewards.DurationTime = new Rewards.RewardsDuration { Days = 1 };
		// There are seven money entries, 100 to 700 in steps of 100, with a one-day duration.
		rewards.money = new[] { 100, 200, 300, 400, 500, 600, 700 };
		GameObject reward_icon = Make("Reward_icon", reward.transform);
		// The radar marker is the Reward_icon child, not the Reward object; this child is the
		// object listed in enemyTargets below.
		reward_icon.AddComponent<RadarTarget>();

		Characteristic gym = Make("Gym").AddComponent<Characteristic>();
		gym.disable_obj = Make("Gym_panel", hud);
		gym.line_old = Make("Line_old", gym.disable_obj.transform).AddComponent<Image>();
		gym.line_new = Make("Line_new", gym.disable_obj.transform).AddComponent<Image>();
		gym.text_name = Label("Text_gym", gym.disable_obj.transform);
		gym.colors = new[] { Color.white, Color.green, Color.red };
		// The two stats differ in name, removed_time, remove_value and pprefs_key.
		gym.gym_characteristics = new[] {
			new Characteristic.GYM_characteristic { name = "Muscles", removed_time = 30f, remove_value = 0.1f, pprefs_key = "gym_muscles" },
			new Characteristic.GYM_characteristic { name = "Power", removed_time = 45f, remove_value = 0.05f, pprefs_key = "gym_power" } };

		// The radar follows the player; its arrows come from a blank sprite prefab.
		Radar radar = Make("Radar", null, 0f, 20f, 0f).AddComponent<Radar>();
		Make("helpTransform", radar.transform);
		Make("RadarCamera", radar.transform).AddComponent<Camera>();
		Make("radarBG", radar.transform);
		radar.arrowPrefab = Make("Arrow");
		radar.arrowPrefab.AddComponent<SpriteRenderer>();
		Host.Prefab(radar.arrowPrefab);
		radar.arrowMat = new Material { name = "Arrow" };
		radar.mainTarget = player;
		// enemyTargets and enemyArrowColors match by index: reward icon green, pedestrian white,
		// cop blue. RadarTarget.RemoveTarget deletes by this same index from enemyTargets and from
		// the radar's target and borders lists.
		radar.enemyTargets = new List<GameObject> { reward_icon, ped, cop };
		radar.enemyArrowColors = new[] { Color.green, Color.white, Color.blue };
		radar.mainArrowColor = Color.white;
		radar.ArrowsTransparency = 1f;
		radar.radarDistance = 50f;
		radar.renderSize = 40f;
		radar.arrowsScale = 2f;
		radar.radarBGSize = 10f;
		radar.posX = radar.posY = 0.02f;
		radar.radarScale = 0.25f;
		radar.ratateSkin = true;
		radar.miniMapTexture = new RenderTexture(256, 256, 16) { name = "MiniMap" };
		radar.radarSkin = new Texture2D(256, 256) { name = "RadarSkin" };
		radar.miniMapMat = new Material { name = "MiniMap" };

		// An AI car with two bandits on a route built the way its ReNamer's context menu builds it.
		GameObject car = Make("AI_car", null, 20f, 0f, 0f);
		// The car is kinematic because CarControl moves it through its transform rather than
		// through forces.
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.AddComponent<HP_obj>();
		CarControl control = car.AddComponent<CarControl>();
		control.Wheel_coll = new WheelCollider[4];
		TSSimpleCar_Wheel[] wheels = new TSSimpleCar_Wheel[2];
		for (int i = 0; i < 4; i++)
		{
			// Even i is on the left (x -1) and odd i on the right (x 1). i 0 and 1 at z 1.5 form
			// the front pair. CarControl averages their steer angles, and only they get
			// TSSimpleCar_Wheel for the anti-roll bar.
			GameObject wheel = Make("Wheel_" + i, car.transform, i % 2 == 0 ? -1f : 1f, 0.4f, i < 2 ? 1.5f : -1.5f);
			control.Wheel_coll[i] = wheel.AddComponent<WheelCollider>();
			if (i < 2) wheels[i] = wheel.AddComponent<TSSimpleCar_Wheel>();
		}
		TSAntiRollBar antiRoll = car.AddComponent<TSAntiRollBar>();
		(antiRoll.wheel1, antiRoll.wheel2) = (wheels[0], wheels[1]);
		Car_AI_Missions driver = car.AddComponent<Car_AI_Missions>();
		driver.isDrive = true;
		driver.target = player.transform;
		driver.bandits = new Bandit[2];
		for (int i = 0; i < 2; i++)
		{
			driver.bandits[i] = Enemy("Car_bandit_" + i, car.transform, i == 0 ? -0.5f : 0.5f, 0f, player);
			// The bandits ride as kinematic children, so Bandit.Walk only turns them and Stand
			// changes nothing. Because they are aggressive, Bandit.Update takes its attack branch
			// whatever action holds.
			driver.bandits[i].GetComponent<Rigidbody>().isKinematic = true;
			driver.bandits[i].isAgressive = true;
			driver.bandits[i].action = Bandit.Action_States.Standing;
		}
		// waypoints starts as an empty list, and route.Add_Waypoints runs only after all four
		// points exist under Route. Each point is 0.5 up with motorSpeed 1.
		driver.waypoints = new List<Car_Patrol>();
		ReNamer route = Make("Route").AddComponent<ReNamer>();
		route.object_name = "Waypoint";
		route.scr_Car_AI_Missions = driver;
		Vector3[] points = { new Vector3(20f, 0f, 20f), new Vector3(40f, 0f, 40f), new Vector3(60f, 0f, 40f), new Vector3(60f, 0f, 60f) };
		foreach (Vector3 p in points) Make("Point", route.transform, p.x, 0.5f, p.z).AddComponent<Car_waypoint>().motorSpeed = 1f;
		route.Add_Waypoints();
	}

	/// <summary>Mission 1: sneak up on a rival dealer; the dealer stands 40 m away, past his 20 m sight.</summary>
	static GameObject Mission1(GameObject player)
	{
		GameObject root = Make("Mission_1");
		Transform t = root.transform;
		Mission_1 m = root.AddComponent<Mission_1>();
		m.won_Money = 500;
		// The dealer stands at (0, 40) under the mission root, and the bandit stands 8 units
		// nearer, at (6, 32).
		m.scr_bandit_dealer = Enemy("Dealer", t, 0f, 40f, player);
		m.scr_bandit = Enemy("Bandit", t, 6f, 32f, player);
		m.scr_bandit.patrol.isPatrol = true;
		m.scr_bandit.patrol.points = new Transform[6];
		// The six points have x values 6, 8, 10, 6, 8, 10 and z values 32 to 37. Point 0 is where
		// the bandit stands, so it waits there first and then walks to point 1.
		for (int i = 0; i < 6; i++) m.scr_bandit.patrol.points[i] = Make("Patrol_" + i, t, 6f + (i % 3) * 2f, 0f, 32f + i).transform;
		m.scr_bandit.escape_points = new[] { Make("Escape_0", t, 60f, 0f, 60f).transform, Make("Escape_1", t, -60f, 0f, 60f).transform };
		// The dealer shares the same array, so Run_Away with id 0 or 1 picks the same two points
		// for both.
		m.scr_bandit_dealer.escape_points = m.scr_bandit.escape_points;
		m.point_1 = Point("point_1", t, 0f, 10f);
		m.point_2 = Point("point_2", t, 5f, 25f);
		m.point_3 = Point("point_3", t, 0f, -10f);
		m.point_bandit = Point("point_bandit", t, 6f, 32f);
		m.poit_ray = Make("poit_ray", t, 0f, 1f, 15f);
		m.pointer_arrow = Make("pointer_arrow", t);
		// Camera_pos is an empty array, not null.
		m.Camera_pos = new Transform[0];
		m.cameras = new Mission_Cameras { cameras = new[] {
			Shots("Fly_1", t, m.scr_bandit_dealer.transform, new Vector3(20f, 10f, 20f), new Vector3(10f, 6f, 30f)),
			Shots("Fly_2", t, null, new Vector3(0f, 10f, -20f)) } };
		// Fly_1 follows the dealer over two shots. Fly_2 has no target and one shot, ends with
		// isBlack_in_Finish, and puts the player 8 units behind the origin afterwards.
		m.cameras.cameras[1].isBlack_in_Finish = true;
		m.cameras.cameras[1].player_pos_after = Make("Player_after", t, 0f, 0f, -8f).transform;
		m.messager = Messages(0, 1, 2, 3, 4, 5);
		m.noise_manager = new Noise_manager();
		// The root is handed to Host.Prefab only after it is fully wired. Start_Mission later
		// instantiates a copy and sends that copy Take_GTA_Controller and Take_Mission_manager.
		Host.Prefab(root);
		return root;
	}

	/// <summary>Mission 2: meet a dealer, see the drive-by from the car, follow the witness.</summary>
	static GameObject Mission2(GameObject player)
	{
		GameObject root = Make("Mission_2");
		Transform t = root.transform;
		Mission_2 m = root.AddComponent<Mission_2>();
		m.won_Money = 1000;
		m.sniper_target = Marked(Enemy("Dealer_2", t, 0f, 14f, player));
		// The sniper target gets 505 HP and a radar marker, and its chest point is 1.4 up.
		m.sniper_target.HP_enemy = 505f;
		m.sniper_target.shooting.target_body = Make("Chest", m.sniper_target.transform, 0f, 1.4f, 0f).transform;
		m.point_dealer_after = Make("Dealer_after", t, 0f, 0f, 12f).transform;
		m.Car_mission = Make("Car_mission", t, 10f, 0f, 12f);
		m.Car_mission.AddComponent<Animator>();
		m.driver = Make("Driver", m.Car_mission.transform).transform;
		m.driver.gameObject.AddComponent<Animator>();
		m.sniper = Enemy("Sniper", m.Car_mission.transform, 0f, 0f, player);
		// The sniper rides kinematic inside Car_mission, with its muzzle 0.6 to the left at chest
		// height.
		m.sniper.GetComponent<Rigidbody>().isKinematic = true;
		m.sniper.shooting.start_point_ray = Make("Muzzle", m.sniper.transform, -0.6f, 1.4f, 0f).transform;
		m.sniper.shooting.shoot_source = m.sniper.gameObject.AddComponent<AudioSource>();
		// Added after start_point_ray and shoot_source are set, and on an active object, so
		// GTA_WeaponManager's Awake runs at once. It needs the Bandit that Enemy added and links
		// itself into that Bandit's shooting.
		m.sniper.gameObject.AddComponent<GTA_WeaponManager>();
		m.witness = Marked(Enemy("Witness", t, -4f, 16f, player)).gameObject;
		// The witness has a single escape point, so only id 0 selects it directly; Bandit.Update
		// also falls back to entry 0.
		m.witness.GetComponent<Bandit>().escape_points = new[] { Make("Witness_escape", t, -40f, 0f, 40f).transform };
		m.witness_2 = Make("Witness_2", t, -20f, 0f, 20f);
		m.car_witness = Make("Car_witness", t, -22f, 0f, 20f);
		m.car_witness.AddComponent<Animator>();
		m.ray_caster = Make("Ray_caster", t).transform;
		// The order is the two meeting points, then the finish point.
		m.poiners = new[] { Point("point_1", t, 0f, 8f), Point("point_2", t, -4f, 14f), Point("point_finish", t, 0f, -10f) };
		m.camera_manager = new Mission_Cameras { cameras = new[] {
			Shots("Drive_by", t, m.Car_mission.transform, new Vector3(15f, 5f, 5f)),
			Shots("Talk", t, m.sniper_target.transform, new Vector3(3f, 2f, 10f)),
			Shots("Witness", t, m.witness.transform, new Vector3(-8f, 4f, 10f)),
			Shots("Witness_car", t, m.car_witness.transform, new Vector3(-15f, 5f, 12f)) } };
		// Only the Talk shot moves the player afterwards, to 10 units along z.
		m.camera_manager.cameras[1].player_pos_after = Make("Player_talk", t, 0f, 0f, 10f).transform;
		m.messager = Messages(6, 7, 8, 9, 10, 11);
		Host.Prefab(root);
		return root;
	}
}
