using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level HUD on the main camera: references the missions read, the player's HP and the shown
/// money; drives the lock picking and shows the Wasted panel on death.
/// </summary>
public class UI_element : MonoBehaviour {

	public Image image_noise_line;
	public Text text_briefing;
	public Text text_message;

	public Mission_Controller scr_Mission_Controller;

	public GameObject button_control_player;
	public Animator anim_image_warp;
	public GameObject Wasted_Panel;

	[HideInInspector]
	public Mission_Hacking lock_object;
	public Transform locks;

	public int pl_m;

	public static int HP_player;

	void Start () 
	{
		pl_m = PlayerPrefs.GetInt ("pl_m");
		HP_player = 100;
	}

	void Update () 
	{
		if (lock_object != null)
			lock_object.Comparison ();

		if (HP_player <= 0 && !Wasted_Panel.activeSelf)
			Wasted_Panel.SetActive (true);
	}

	public void Button_Unlock()
	{
		lock_object.Unlock ();
	}
}
