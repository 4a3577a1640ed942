using UnityEngine;

/// <summary>
/// The Wasted panel: hides itself after show_time and, after a death, gives the player full HP.
/// </summary>
public class Wasted : MonoBehaviour {

	public bool isMissionFail;
	public float show_time = 5f;

	private bool isShown;
	private float start_time;

	void Update () 
	{
		if (!isShown) 
		{
			isShown = true;
			start_time = Time.time;
		}

		if (Time.time >= start_time + show_time) 
		{
			if (!isMissionFail)
				UI_element.HP_player = 100;

			isMissionFail = false;
			isShown = false;
			gameObject.SetActive (false);
		}
	}
}
