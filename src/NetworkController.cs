using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the level and tells every object once it is loaded.
/// </summary>
public class NetworkController : MonoBehaviour {

	public void StartServer()
	{
		DontDestroyOnLoad (gameObject);
		Application.LoadLevel ("testlevel");
		StartCoroutine (Level_loaded ());
	}

	IEnumerator Level_loaded()
	{
		yield return null;

		foreach (GameObject obj in FindObjectsOfType (typeof(GameObject)))
			obj.SendMessage ("OnNetworkLoadedLevel", null, SendMessageOptions.DontRequireReceiver);
	}
}
