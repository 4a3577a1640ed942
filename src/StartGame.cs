using UnityEngine;

/// <summary>
/// Holds the level's player.
/// </summary>
public class StartGame : MonoBehaviour {

	public GameObject Player;
}
