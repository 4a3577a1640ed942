/*
 * Drives one enemy each frame by a fixed priority. If it is aggressive and has a target, it faces
 * the target and closes in, then stands and hands the target to Fighting.AI_Attack. Otherwise,
 * after Run_Away it heads for an escape point, or away from the target, once its delay has passed.
 * Otherwise it walks a looping patrol with a pause at each point, and failing all of these it
 * stands. Movement only sets Rigidbody velocity, so kinematic bandits turn but stay put.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A bandit: attacks its target when aggressive, otherwise runs away, patrols or stands.
/// </summary>
public class Bandit : MonoBehaviour {

	public float HP_enemy = 100;
	public Transform target;
	public bool isAgressive;

	public enum Action_States
	{
		Idle,
		Standing,
		Patrol,
		Attack,
		Run_Away
	};
	public Action_States action;

	[System.Serializable]
	public class Patrol
	{
		public bool isPatrol;
		public int cur_patrol_id;
		public Transform[] points;
		public float wait_time = 2f;
	}
	public Patrol patrol = new Patrol ();

	public Shoot_action shooting = new Shoot_action ();

	public Transform[] escape_points;

	public float speed = 3f;
	public float attack_distance = 1.2f;

	private Fighting scr_Fighting;
	private Rigidbody rb;

	private Transform escape_point;
	private float run_time;
	private bool isWait;
	private bool isDead;

	void Start () 
	{
		scr_Fighting = GetComponent<Fighting> ();
		rb = GetComponent<Rigidbody> ();
	}

	void Update () 
	{
		if (isDead)
			return;

		if (isAgressive && target) 
		{
			LookAt_Rotation.Rotation (transform, target, 0);

			Vector3 dir = target.position - transform.position;
			dir.y = 0;

			if (dir.magnitude > attack_distance)
				Walk (dir);
			else 
			{
				Stand ();
				scr_Fighting.target = target.gameObject;
				scr_Fighting.AI_Attack (true);
			}
		} 
		else if (action == Action_States.Run_Away) 
		{
			// With no point picked it falls back to the first escape point. With no escape points
			// and no target, dir stays zero and the bandit stands.
			if (!escape_point && escape_points != null && escape_points.Length > 0)
				escape_point = escape_points [0];

			Vector3 dir = Vector3.zero;
			if (escape_point)
				dir = escape_point.position - transform.position;
			else if (target)
				dir = transform.position - target.position;
			dir.y = 0;

			// delay is in seconds: Run_Away(0, 3) called at time 10 starts walking at 13.
			if (Time.time >= run_time && dir.magnitude > 0.5f)
				Walk (dir);
			else
				Stand ();
		} 
		else if (patrol.isPatrol && patrol.points != null && patrol.points.Length > 0 && !isWait) 
		{
			Vector3 dir = patrol.points [patrol.cur_patrol_id].position - transform.position;
			dir.y = 0;

			// Within 0.5 of the point it starts Patrol_wait. isWait then stays true for wait_time,
			// so this branch is skipped and the coroutine starts once per arrival.
			if (dir.magnitude < 0.5f) 
			{
				Stand ();
				StartCoroutine ("Patrol_wait");
			} 
			else
				Walk (dir);
		} 
		else
			Stand ();
	}

	void Walk(Vector3 dir)
	{
		transform.rotation = Quaternion.LookRotation (dir);

		if (!rb.isKinematic)
			rb.velocity = dir.normalized * speed;
	}

	void Stand()
	{
		if (!rb.isKinematic)
			rb.velocity = Vector3.zero;
	}

	IEnumerator Patrol_wait()
	{
		isWait = true;
		yield return new WaitForSeconds (patrol.wait_time);

		if (patrol.points != null && patrol.points.Length > 0)
			patrol.cur_patrol_id = (patrol.cur_patrol_id + 1) % patrol.points.Length;

		isWait = false;
	}

	public void Run_Away(int id_escape, int delay)
	{
		action = Action_States.Run_Away;

		if (escape_points != null && id_escape < escape_points.Length)
			escape_point = escape_points [id_escape];

		run_time = Time.time + delay;
	}

	public void ApplyDamage(float dammage)
	{
		// Damage after death still lowers HP, but dead_action runs only once and Update returns
		// early from then on.
		HP_enemy -= dammage;

		if (HP_enemy <= 0 && !isDead) 
		{
			isDead = true;
			Stand ();
			isAgressive = false;
			action = Action_States.Idle;
			GetComponent<Fighting> ().dead_action (true);
		}
	}

	public void Take_target(Transform t)
	{
		target = t;
		isAgressive = true;
		GetComponent<Fighting> ().target = t.gameObject;
	}
}
