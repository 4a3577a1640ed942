using UnityEngine;

/// <summary>
/// Holds the player's control button.
/// </summary>
public class select_control : MonoBehaviour {

	public GameObject button_control_player;
}
