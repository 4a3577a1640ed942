using UnityEngine;
using System.Collections;

/// <summary>
/// Melee combo and hit-reaction driver shared by the player, cops, pedestrians and bandits. Combo
/// progress is kept as a pair of counters: rec_state counts presses, and cur_state is the step the
/// Animator plays through the Kick_State parameter.
/// </summary>
public class Fighting : MonoBehaviour 
{
	public enum Human_Types
	{ 
		Player, 
		Cop,
		Pedestrian,
		Bandit 
	};
	public Human_Types Human_Type;

	public GameObject Player;
	private GTA_Controller scr_GTA_Controller;
	private PedestrianController scr_PedestrianController;
	private Bandit scr_Bandit;

	public Animator anim;
	public int rec_state; //сколько было нажатий
	public int cur_state; //текущий стейт анимации
	public float Left_hand_dammage;
	public float Right_hand_dammage;

	public GameObject target; //цель для наведения
	public Transform agressor; //цель, нанесшая удар

	public bool isAddForce;

	private Rigidbody rb;
	private float addforce_value;

	public bool isCanNextState;
	public bool isExtraRotation;

	public AudioClip[] audioClip_kicks;
	public AudioSource audioSource;

	public enum Difficulty_levels
	{ 
		easy, 
		normal,
		high,
		immposible 
	};
	public Difficulty_levels fight_lvl;

	public float detect_distance=2;

	public bool isAI_can_kick;

	public bool isCanKick=true;

	void Start () 
	{
		// For the player this component sits on a child object, so the controller and Rigidbody
		// come from the Player reference; AI types read their own.
		if (Human_Type == Human_Types.Player) 
		{
			scr_GTA_Controller = Player.GetComponent<GTA_Controller> ();
			rb = Player.GetComponent<Rigidbody> ();
		} 
		else 
		{
			rb = GetComponent<Rigidbody> ();
		}

		if (Human_Type == Human_Types.Pedestrian) 
		{
			scr_PedestrianController = GetComponent<PedestrianController> ();
		}

		if (Human_Type == Human_Types.Bandit) 
		{
			scr_Bandit = GetComponent<Bandit> ();
		}

		anim = GetComponent<Animator> ();
		isCanKick = true;

		isAI_can_kick = true;
	}

	void Update () 
	{
		// The Animator is fed cur_state every frame, so any change to cur_state shows up in the
		// animation on the next Update.
		anim.SetInteger ("Kick_State", cur_state);

		if (isAddForce) 
		{
			// The push values only change inside these states; outside them the last value set
			// keeps being applied for as long as isAddForce stays true.
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Fists_Punch_Move_R") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Fists_Punch_Move_L")) 
			{
				addforce_value = 40;
			}
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Fists_Punch_Heavy2Idle")) 
			{
				addforce_value = 50;
			}
			rb.AddForce (this.transform.forward * addforce_value);
		}

		//корректируем стейт(проверяем длину комбо атаки)
		if (isCanNextState) 
		{
			//обнуляем, если цепочка длиной в три удара закончена
			if (cur_state > 3) 
			{
				isCanKick = false;

				StopCoroutine ("zeroing");
				StartCoroutine ("zeroing",0.3f);

				StopCoroutine ("CanMove");
				StartCoroutine ("CanMove",0f);
			}

			//проверяем удержание кнопки
			if (rec_state > cur_state) 
			{
				cur_state += 1;

				if (cur_state == 2) 
				{
					if (Human_Type == Human_Types.Player) 
					{
						StopCoroutine ("stop_add_force");
						StartCoroutine ("stop_add_force", 0.55f);
					}
					else 
					{
						//обнуляем, если кулаком не попадем с первого раза
						StopCoroutine ("zeroing");
						// AI gets a 2.3 s reset timer instead of the player's push window; if the
						// next press never comes, the combo falls back to 0.
						StartCoroutine ("zeroing",2.3f);

						rb.AddForce (this.transform.forward * 150);
					}
				}

				if (cur_state == 3) 
				{
					if (Human_Type == Human_Types.Player) 
					{
						StopCoroutine ("stop_add_force");
						StartCoroutine ("stop_add_force", 1.8f);
					}
					else 
					{
						//обнуляем, если кулаком не попадем с первого раза
						StopCoroutine ("zeroing");
						StartCoroutine ("zeroing",2.3f);

						rb.AddForce (this.transform.forward * 150);
					}
				}
			}
			//обнуляем, если mouse0 click был
			else 
			{
				isCanKick = false;

				StopCoroutine ("zeroing");
				StartCoroutine ("zeroing",0.3f);

				StopCoroutine ("CanMove");
				StartCoroutine ("CanMove",0.3f);
			}

			// Cleared so that each Event_kick advances the state machine only once.
			isCanNextState = false;
		}

		//наведение на врага когда уже объект нанесения (target) как цель
		if (target) 
		{
			if (Human_Type == Human_Types.Player) 
			{
				// Player turning speed while in melee; this runs every frame as long as a target
				// is held.
				scr_GTA_Controller.rotateValue_fight = 10;
			}

			if (isExtraRotation) 
			{
				ExtraRotations_Aim (2000f, target.transform);
			}
		}
	}

	/// <summary>
	/// Turns only around Y, so a target on a slope never tilts the body; the player's root object
	/// turns, not this child.
	/// </summary>
	public void ExtraRotations_Aim(float rotSpeed, Transform t_target)
	{
		if (Human_Type == Human_Types.Player) 
		{
			Quaternion look = Quaternion.LookRotation (t_target.position - Player.transform.position);
			Player.transform.rotation = Quaternion.Euler (Player.transform.rotation.eulerAngles.x, look.eulerAngles.y, Player.transform.rotation.eulerAngles.z);
		} 
		else 
		{
			Quaternion look = Quaternion.LookRotation (t_target.position - transform.position);
			transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, look.eulerAngles.y, transform.rotation.eulerAngles.z);
		}
	}

	public void Rec_button()
	{
		// A press is always counted, even in the middle of a combo; the -1 that AI_Attack sets is
		// treated like 0 and starts a new chain.
		rec_state ++;

		if(cur_state == 0 | cur_state == -1)
		{
			if (Human_Type == Human_Types.Player) 
			{
				StartCoroutine ("stop_add_force", 0.55f);
			}
			else 
			{
				//обнуляем, если кулаком не попадем с первого раза
				StopCoroutine ("zeroing");
				StartCoroutine ("zeroing",2.3f);

				rb.AddForce (this.transform.forward * 150);
			}

			cur_state = 1;
			//удар начался
		}

		if (Human_Type == Human_Types.Player) 
		{
			FindTarget ();
		}

		//буст для атаки ближнего боя (когда отошли)
		if (target && Vector3.Distance (transform.position, target.transform.position) < 1.3f) 
		{
			isExtraRotation = true;
		}
	}

	//анимация, которая проигрывается в моменте удара кулаком (yes)
	public void Event_kick(int i)
	{
		if (isCanKick) 
		{			
			float Damage = 0;

			//отменяем возможность двигаться, если она была
			StopCoroutine ("CanMove");

			if (Human_Type == Human_Types.Player) 
			{
				scr_GTA_Controller.isCanMove = false;
			}

			if (i != 4) 
			{
				//комбо 1, наносим стандартный урон, бьем правой
				if (i == 1) 
				{
					Damage = Right_hand_dammage;

					// Every landed step restarts a 2 s movement lock, so a long combo keeps the
					// attacker rooted until 2 s after the last punch.
					StartCoroutine ("CanMove",2f);
				}

				//комбо 2, наносим стандартный урон, бьем левой
				if (i == 2) 
				{
					Damage = Left_hand_dammage;

					StartCoroutine ("CanMove",2f);
				}

				//комбо 3, увеличенный урон в 1.7 раза, бьем правой
				if (i == 3) 
				{
					// The third step deals 1.7 times right-hand damage; for example, 10 right-hand
					// damage gives 17, cut to 17 by the int cast when the target is the player.
					Damage = Right_hand_dammage * 1.7f;

					StartCoroutine ("CanMove",2f);
				}

				//зануляем, если мертв target
				if (target) 
				{
					//зануляем, если враг был PedestrianController
					if (target.GetComponent<PedestrianController> () && target.GetComponent<PedestrianController> ().HP_enemy <= 0) 
					{
						gameObject.SendMessage ("Take_target_null");
					}

					//зануляем, если враг был Bandit
					else if (target.GetComponent<Bandit> () && target.GetComponent<Bandit> ().HP_enemy <= 0) 
					{
						gameObject.SendMessage ("Take_target_null");
					}
				}

				if (target) 
				{
					//если ударили очень близко, то есть на расстоянии 1.3 единиц
					if (Vector3.Distance (transform.position, target.transform.position) < 1.3f) 
					{
						//player
						if (target.tag == "Player") 
						{
							// The player's Fighting component sits on child 0 of the object tagged
							// Player, and the player's HP is the static kept on UI_element.
							target.transform.GetChild (0).SendMessage ("Take_Agressor", transform);
							UI_element.HP_player -= (int)Damage;
							target.transform.GetChild (0).SendMessage ("Take_dammage_anim", i);
						}

						//AI
						else 
						{
							//Take_Agressor
							if (Human_Type == Human_Types.Player) 
							{
								target.SendMessage ("Take_Agressor", Player.transform);
							}
							else 
							{
								target.SendMessage ("Take_Agressor", transform);
							}

							if (audioSource && audioClip_kicks.Length > 0) 
							{
								// The clip is indexed by combo step, so audioClip_kicks needs at
								// least four entries; clip 0 is the miss sound.
								audioSource.clip = audioClip_kicks [i];
								audioSource.Play ();
							}

							//отнимаем жизни
							target.SendMessage ("ApplyDamage", Damage);

							//дергаем анимку
							target.SendMessage("Take_dammage_anim",i);
						}
					} 
					//если вышли за радиус, то промах
					else 
					{
						if (audioSource && audioClip_kicks.Length > 0) 
						{
							audioSource.clip = audioClip_kicks [0];
							audioSource.Play ();
						}
					}
				} 
				else 
				{
					if (audioSource && audioClip_kicks.Length > 0) 
					{
						audioSource.clip = audioClip_kicks [0];
						audioSource.Play ();
					}
				}

				isCanNextState = true;

				//начинаем отсчет до того, как забудет target
				if (Human_Type == Human_Types.Player) 
				{
					// The player forgets its target 5 s after the last swing unless another swing
					// restarts the timer.
					StopCoroutine ("clean_target");
					StartCoroutine ("clean_target");
				}
			}

			//стейт не корректный, нужно обнулиться
			else 
			{
				//обнуляем, если mouse0 click был
				StopCoroutine ("zeroing");
				// The reset has zero delay, but it still happens at the next yield rather than at
				// once.
				StartCoroutine ("zeroing",0f);

				StartCoroutine ("CanMove",0.6f);
			}
		}

		//в любом случае, если кулак летит в пустоту (забиваем на таргет)
		if (Human_Type == Human_Types.Player) 
		{
			target = null;
		}
	}

	//анимация, которая проигрывается при получении удара
	public void Take_dammage_anim(int id_hit)
	{
		string anim_name = string.Empty;

		//отменяем возможность двигаться, если она была
		StopCoroutine ("CanMove");

		//анимация удара правой
		if (id_hit == 1) 
		{ 
			anim_name = "Hit_R";
			StartCoroutine ("CanMove",2);
		}

		//анимация удара левой
		if (id_hit == 2) 
		{ 
			anim_name = "Hit_L";
			StartCoroutine ("CanMove",2);
		}

		//анимация удара правой(сильный)
		if (id_hit == 3) 
		{ 
			anim_name = "Hit_R_Strong";
			StartCoroutine ("CanMove",2.3f);
		}

		//player
		if (Human_Type == Human_Types.Player) 
		{
			// anim_name is still empty when id_hit is outside 1–3.
			if (UI_element.HP_player > 0) 
			{
				anim.Play (anim_name);
			}
		}

		//if Pedestrian hit
		if (Human_Type == Human_Types.Pedestrian) 
		{
			//anim
			if (scr_PedestrianController.HP_enemy > 0) 
			{
				anim.Play (anim_name);

				//блокируем передвижение, пока сыпятся удары
				scr_PedestrianController.isCanMove = false;
			}

			//dead anim
			//if normal punch hit
			else if (id_hit == 1 || id_hit == 2) 
			{
				anim.SetInteger ("Dead_id",1);
				anim.Play ("Fists_Idle");
			}

			//if HEAVY punch hit
			else if (id_hit == 3)  
			{
				anim.SetInteger ("Dead_id",2);
				anim.Play ("Fists_Idle");
			}
		}

		//if Bandit hit
		if (Human_Type == Human_Types.Bandit) 
		{
			//anim
			if (scr_Bandit.HP_enemy > 0) 
			{
				anim.Play (anim_name);
			}

			//dead anim
			//if normal punch hit
			else if (id_hit == 1 || id_hit == 2) 
			{
				anim.SetInteger ("Dead_id",1);
				anim.Play ("Fists_Idle");
			}

			//if HEAVY punch hit
			else if (id_hit == 3)  
			{
				anim.SetInteger ("Dead_id",2);
				anim.Play ("Fists_Idle");
			}
		}

		// A hit interrupts a pending AI attack cycle and lets the next AI_Attack call start a new
		// one.
		if (!isAI_can_kick) 
		{
			StopCoroutine ("kick_action");
			isAI_can_kick = true;
		}

		//Bandit check if agressor hit him
		if (Human_Type == Human_Types.Bandit) 
		{
			// Relies on Take_Agressor having already run for this hit, as Event_kick sends it
			// before Take_dammage_anim; otherwise agressor could be null.
			if (agressor.gameObject != target) 
			{
				SendMessage ("Take_target", agressor);
			}
		}
	}

	//теперь запоминаем агрессора
	public void Take_Agressor(Transform t_agressor)
	{
		agressor = t_agressor;

		//поворот игрока к агрессору насильно (костыль)
		if (Human_Type == Human_Types.Player) 
		{
			Quaternion look = Quaternion.LookRotation (t_agressor.position - Player.transform.position);
			Player.transform.rotation = Quaternion.Euler (Player.transform.rotation.eulerAngles.x, look.eulerAngles.y, Player.transform.rotation.eulerAngles.z);
		}
		else 
		{
			Quaternion look = Quaternion.LookRotation (t_agressor.position - transform.position);
			transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, look.eulerAngles.y, transform.rotation.eulerAngles.z);
		}
	}

	//обнуляем target вызвавший нас с PedestrianController
	public void Take_target_null()
	{
		target = null;

		if (Human_Type != Human_Types.Player) 
		{
			AI_Attack (false);
		}
	}

	//поиск Target на определенном расстоянии, если он в игре
	void FindTarget()
	{
		if (Human_Type == Human_Types.Player) 
		{
			Collider[] colliders = Physics.OverlapSphere (transform.position, detect_distance);
			for (int i = 0; i < colliders.Length; i++) 
			{
				//pedestrian
				if (colliders [i].GetComponent<PedestrianController> ()) 
				{
					target = colliders [i].gameObject;
				}

				//bandit
				if (colliders [i].GetComponent<Bandit> () && colliders [i].tag == "AI_enemy") 
				{
					target = colliders [i].gameObject;
				}

				//cop
				if (colliders [i].GetComponent<AI_police> () && colliders [i].tag == "AI_enemy") 
				{
					target = colliders [i].gameObject;
				}
			}
		}
	}

	/// <summary>
	/// Opens the player's forward-push window for t seconds and arms the 2.3 s combo reset.
	/// </summary>
	IEnumerator stop_add_force(float t)
	{
		//обнуляем, если кулаком не попадем с первого раза
		StopCoroutine ("zeroing");
		StartCoroutine ("zeroing",2.3f);

		isAddForce = true;
		yield return new WaitForSeconds (t);
		isAddForce = false;
	}

	/// <summary>
	/// Reset point for the whole combo; every path that ends a chain goes through here.
	/// </summary>
	IEnumerator zeroing(float t)
	{
		yield return new WaitForSeconds (t);

		rec_state = 0;
		cur_state = 0;

		isCanKick = true;
	}

	IEnumerator clean_target()
	{
		yield return new WaitForSeconds (5.0f);
		target = null;
	}

	/// <summary>
	/// Gives movement back after t seconds. Bandits and cops have no flag here, and only extra
	/// rotation is cleared for them.
	/// </summary>
	IEnumerator CanMove(float t)
	{
		yield return new WaitForSeconds (t);

		if (Human_Type == Human_Types.Player) 
		{
			scr_GTA_Controller.isCanMove = true;
		}

		if (Human_Type == Human_Types.Pedestrian) 
		{
			scr_PedestrianController.isCanMove = true;
		}

		isExtraRotation = false;
	}

	//AI атакует
	public void AI_Attack(bool isAI_Attack)
	{
		//атакует
		if (isAI_Attack) 
		{
			//цикл A->B->C для атаки
			//действие выполняется каждый отрезок отдельно, как только предыдущее завершится
			if (isAI_can_kick) 
			{
				StopCoroutine ("kick_action");
				StartCoroutine ("kick_action", 0);

				//обнуляем
				cur_state = -1;

				isAI_can_kick = false;
			}
		} 
		//прекращаем атаковать
		else 
		{
			cur_state = 0;
			rec_state = 0;
			StopCoroutine ("kick_action");
			isAI_can_kick = true;
		}
	}

	//мы мертвы (запрещаем бить) или нет
	public void dead_action(bool t_isDead)
	{
		//отключаем удары
		if (t_isDead) 
		{
			StopCoroutine ("kick_action");
			isCanKick = false;
			isExtraRotation = false;
			isCanNextState = false;
		} 

		//включаем (ожидаем момента нанесения удара)
		else 
		{
			isCanKick = true;
		}
	}

	//anim kick
	IEnumerator kick_action(float k)
	{
		yield return new WaitForSeconds (k);

		float t = 0;

		//время ожидания до следующего нажатия

		//Easy
		if (fight_lvl == Difficulty_levels.easy) 
		{
			// The integer overload keeps the waits whole seconds: normal 2–3, high 1–3, impossible
			// 1–2.
			t = Random.Range (2, 6);
		}

		//Normal
		if (fight_lvl == Difficulty_levels.normal) 
		{
			t = Random.Range (2, 4);
		}

		//Hard
		if (fight_lvl == Difficulty_levels.high) 
		{
			t = Random.Range (1, 4);
		}

		//Hardcore
		if (fight_lvl == Difficulty_levels.immposible) 
		{
			t = Random.Range (1, 3);
		}

		yield return new WaitForSeconds (t);

		//количество нажатий

		//Easy
		if (fight_lvl == Difficulty_levels.easy) 
		{
			rec_state = Random.Range (1, 2);
		}

		//Normal
		if (fight_lvl == Difficulty_levels.normal) 
		{
			rec_state = Random.Range (1, 2);
		}

		//Hard
		if (fight_lvl == Difficulty_levels.high) 
		{
			rec_state = Random.Range (1, 3);
		}

		//Hardcore
		if (fight_lvl == Difficulty_levels.immposible) 
		{
			// The presses are fed straight into rec_state, so on impossible two presses queue a
			// two-punch chain; Rec_button then adds one more.
			rec_state = Random.Range (2, 3);
		}

		Rec_button ();

		yield return new WaitForSeconds (2.0f);

		isAI_can_kick = true;
	}
}
