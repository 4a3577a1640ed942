/*
 * Editor context-menu tools. One renames each child to object_name_index; the other also rebuilds
 * the linked car's waypoint list from the children in order.
 */
using UnityEngine;

public class ReNamer : MonoBehaviour {

	public string object_name;
	public Car_AI_Missions scr_Car_AI_Missions;

	void Start () {

	}

	[ContextMenu("Rename")]
	public void ReName()
	{
		for (int i = 0; i < transform.childCount; i++) 	
			transform.GetChild(i).name = object_name + "_" + i;
		
	}

	[ContextMenu("Rename_&_AddWaypoints")]
	public void Add_Waypoints()
	{
		ReName();

		if (scr_Car_AI_Missions.waypoints.Count > 0)
			scr_Car_AI_Missions.waypoints.Clear();

		for (int i = 0; i < transform.childCount; i++) 
		{
			scr_Car_AI_Missions.waypoints.Add(new Car_Patrol());
			scr_Car_AI_Missions.waypoints[i].point = transform.GetChild(i).transform;

			// Every child needs a Car_waypoint component to supply its motorSpeed.
			scr_Car_AI_Missions.waypoints[i].motorSpeed = transform.GetChild(i).GetComponent<Car_waypoint>().motorSpeed;
		}
	}
}
