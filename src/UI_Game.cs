/*
 * Keeps the scene's NetworkController, found in OnNetworkLoadedLevel; Update does nothing.
 */
using UnityEngine;

public class UI_Game : MonoBehaviour 
{
	public bool		showControls;
	private NetworkController	_nc;

	//------------------------------------------
	void	OnNetworkLoadedLevel() { _nc = (NetworkController)FindObjectOfType(typeof(NetworkController)); }
	//------------------------------------------
	void Update () 
	{
	}
}
