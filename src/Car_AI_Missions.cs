/*
 * Drives a car along a list of waypoints, steering its front wheel colliders toward the current
 * point and setting motor input from that waypoint, moving on when within 3 units and stopping
 * after the last one. Separately, once its HP_obj health is zero it forces the listed bandits idle
 * and non-aggressive every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Car_AI_Missions : MonoBehaviour {

	private CarControl scr_CarControl;
	public bool isDrive;
	public Bandit[] bandits;

	public Transform target;
	HP_obj scr_HP_obj;

	private int cur_Waypoint;
	public List<Car_Patrol> waypoints;

	[HideInInspector]
	public Transform target_tracking;
	private bool isReverse;

	void Start () 
	{
		scr_CarControl = GetComponent<CarControl>();
		scr_HP_obj = GetComponent<HP_obj>();

		// target_tracking is what GetSteer aims at, and it starts at the first waypoint only when
		// the list is non-empty.
		if (waypoints.Count > 0)
			target_tracking = waypoints[cur_Waypoint].point;

		if (scr_HP_obj.HP <= 0)
			for (int i = 0; i < bandits.Length; i++) 
				bandits[i].target = target;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isDrive) 
		{
			if (Vector3.Distance(transform.position, waypoints[cur_Waypoint].point.position) < 3) 
			{
				if (cur_Waypoint < waypoints.Count - 1)
				{
					cur_Waypoint++;
					target_tracking = waypoints[cur_Waypoint].point;
				}
				else
					isDrive = false;
			}

			// On the last waypoint isDrive has just turned false, yet steering and Move still run
			// this frame, so Move sets motorInput to 0.
			GetSteer();
			Move();
		}

		if (scr_HP_obj.HP <= 0)
			for (int i = 0; i < bandits.Length; i++) 
			{
				bandits[i].action = Bandit.Action_States.Idle;
				bandits[i].isAgressive = false;
			}
	}

	void GetSteer()
	{

		Vector3 rel = transform.InverseTransformPoint(new Vector3(target_tracking.position.x, transform.position.y, target_tracking.position.z));
		// rel.x / rel.magnitude is the sideways share of the flattened direction: a point straight
		// ahead gives 0 and one directly to the right gives 1, so the wheels turn between 0 and
		// three times SteerAngle.
		float newSteer = scr_CarControl.SteerAngle * (rel.x / rel.magnitude);

		if (!isReverse) 
		{
			scr_CarControl.Wheel_coll[0].steerAngle = newSteer * 3;
			scr_CarControl.Wheel_coll[1].steerAngle = newSteer * 3;
		} 
		else 
		{
			scr_CarControl.Wheel_coll[0].steerAngle = -newSteer * 3;
			scr_CarControl.Wheel_coll[1].steerAngle = -newSteer * 3;
		}
	}

	void Move()
	{
		if (scr_CarControl.Speed <= scr_CarControl.maxSpeed & !isReverse) 
		{
			if (isDrive)
				scr_CarControl.motorInput = waypoints[cur_Waypoint].motorSpeed;
			else
				scr_CarControl.motorInput = 0;
		} 
		else 
			scr_CarControl.motorInput = -1;
	}
}

[System.Serializable]
public class Car_Patrol
{
	public string name;
	public Transform point;
	public float motorSpeed;
}
