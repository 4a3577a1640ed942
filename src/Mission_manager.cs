/*
 * Start_Mission instantiates the mission at the index saved as Miss_State and sends the copy both
 * the controller and this manager. On a win, End_Mission adds the money to the saved and on-screen
 * totals and advances Miss_State by one.
 */
using UnityEngine;

/// <summary>
/// Starts the mission saved in Miss_State and books its result.
/// </summary>
public class Mission_manager : MonoBehaviour {

	public GameObject[] missions;
	public GTA_Controller scr_GTA_Controller;

	public void Start_Mission()
	{
		int id_mission = PlayerPrefs.GetInt ("Miss_State");

		// An index past the array, such as 2 with two missions, starts nothing.
		if (id_mission < missions.Length) 
		{
			GameObject mission = Instantiate (missions [id_mission]) as GameObject;
			mission.SendMessage ("Take_GTA_Controller", scr_GTA_Controller);
			mission.SendMessage ("Take_Mission_manager", this);
		}
	}

	public void End_Mission(bool isWin, int money)
	{
		if (isWin) 
		{
			PlayerPrefs.SetInt ("pl_m", PlayerPrefs.GetInt ("pl_m") + money);
			Camera.main.GetComponent<UI_element> ().pl_m += money;
			PlayerPrefs.SetInt ("Miss_State", PlayerPrefs.GetInt ("Miss_State") + 1);
		}
	}
}
