/*
 * Shows a line from Localization.mission_if, adding " +N$" when money is positive. Each call
 * restarts a five-second timer that hides the line again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows a mission result line for a few seconds.
/// </summary>
public class Mission_Controller : MonoBehaviour {

	public Text text_mission;

	public void add_Message(int id_if, int money, int id_task)
	{
		if (money > 0)
			text_mission.text = Localization.mission_if [id_if] + " +" + money + "$";
		else
			text_mission.text = Localization.mission_if [id_if];

		text_mission.gameObject.SetActive (true);

		// Stopping first gives every new message its own full five seconds.
		StopCoroutine ("Hide_message");
		StartCoroutine ("Hide_message");
	}

	IEnumerator Hide_message()
	{
		yield return new WaitForSeconds (5f);
		text_mission.gameObject.SetActive (false);
	}
}
