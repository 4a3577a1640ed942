/*
 * Shows mission texts on UI labels taken from the main camera's UI_element, stepping through one
 * shared index. A non-finishing call advances cur_id_text, writes the next test string or
 * localized text into either the message label or the briefing label, and restarts that label's
 * fade. A finishing call instead hands a message to Mission_Controller. Since this is not a
 * MonoBehaviour, its fade coroutines run on the behaviour passed in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class Mission_Message {

	public bool isLocalize_complete;
	public int[] id_message_text;

	/// <summary>
	/// Starts at -1 so the first call shows entry 0. Message and briefing calls share this counter,
	/// so call order decides which text each one gets.
	/// </summary>
	public int cur_id_text = -1;

	[Header ("--- For TEST ---")]
	public string[] test_message_text;

	[HideInInspector]
	public Text text_message;
	[HideInInspector]
	public Text text_talking;

	[HideInInspector]
	public Mission_Controller scr_Mission_Controller;

	private Coroutine fade_text, fade_talking;

	public void SendMessage_text(bool isFinish, MonoBehaviour t_MonoBehaviour, int t_money, bool isTalk)
	{
		if (!text_talking)
			text_talking = Camera.main.GetComponent<UI_element> ().text_briefing;

		if (!text_message)
			text_message = Camera.main.GetComponent<UI_element> ().text_message;

		if (!scr_Mission_Controller)
			scr_Mission_Controller = Camera.main.GetComponent<UI_element>().scr_Mission_Controller;

		if (!isFinish) {
		
			// Hides the message label instantly on every non-finishing call, briefing calls
			// included.
			text_message.CrossFadeAlpha (0, 0, true);

			if (!isLocalize_complete) {
				// Past the last entry the index stops and the label keeps its last text, yet the
				// fade still restarts.
				if (cur_id_text < test_message_text.Length - 1) {
					cur_id_text++;

					if (!isTalk)
						text_message.text = string.Empty + test_message_text [cur_id_text];
					else
						text_talking.text = string.Empty + test_message_text [cur_id_text];
				}

				if (isTalk) {
					// Stops the previous fade so it cannot hide this text.
					if (fade_talking != null) t_MonoBehaviour.StopCoroutine (fade_talking);
					fade_talking = t_MonoBehaviour.StartCoroutine (CrossFadeAlpha_talking_text ());
				}
				else {
					if (fade_text != null) t_MonoBehaviour.StopCoroutine (fade_text);
					fade_text = t_MonoBehaviour.StartCoroutine (CrossFadeAlpha_text ());
				}
			} 
			else {
				if (cur_id_text < id_message_text.Length - 1) {
					cur_id_text++;
					if (!isTalk)
						text_message.text = string.Empty + Localization.mission_text [id_message_text [cur_id_text]];
					else
						text_talking.text = string.Empty + Localization.mission_text [id_message_text [cur_id_text]];
				}

                if (isTalk) {
					if (fade_talking != null) t_MonoBehaviour.StopCoroutine (fade_talking);
					fade_talking = t_MonoBehaviour.StartCoroutine (CrossFadeAlpha_talking_text ());
				}
				else {
					if (fade_text != null) t_MonoBehaviour.StopCoroutine (fade_text);
					fade_text = t_MonoBehaviour.StartCoroutine (CrossFadeAlpha_text ());
				}
			}
		} 
		else 
		scr_Mission_Controller.add_Message(3, 0, 0);
	}

	IEnumerator CrossFadeAlpha_text()
	{
		text_message.gameObject.SetActive (true);
		text_message.CrossFadeAlpha (1, 0, true);
		// The label stays fully visible for 5.1 seconds and then fades out over 0.5 seconds.
		yield return new WaitForSeconds (5.0f + 0.1f);
		text_message.CrossFadeAlpha (0, 0.5f, true);
	}

	IEnumerator CrossFadeAlpha_talking_text()
	{
		text_talking.gameObject.SetActive (true);
		text_talking.CrossFadeAlpha (1, 0, true);
		yield return new WaitForSeconds (5.0f + 0.1f);
		text_talking.CrossFadeAlpha (0, 0.5f, true);
		yield return new WaitForSeconds (0.4f);
		// Deactivated once the fade is mostly done, about 5.5 seconds after it started.
		text_talking.gameObject.SetActive (false);
	}
}
