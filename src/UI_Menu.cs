/*
 * Runs the main menu. Button_Click hides every panel and shows the group for the chosen id. Update
 * redraws money, ammo, gun icons and localized labels from PlayerPrefs every frame, and the sound
 * and traffic density settings are written back to PlayerPrefs. Start restores saved settings into
 * the controls and opens the language chooser on a first run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class UI_Menu : MonoBehaviour {

    public enum MenuState {
        MainMenu,
        CreateGame
    }
    public MenuState menuState;
    public NetworkController  _nc;

    /// <summary>
    /// Set by the first StartServer call so later clicks do nothing; only Start clears it.
    /// </summary>
    bool button_click;
    bool[] activePanel;

    /// <summary>
    /// Money as displayed, easing toward pl_m in Update instead of jumping to it.
    /// </summary>
    float temp_pl_m;
    int slider_traffic_density_value, pl_m, language;

    public string[] lang_ids;

    public Text Text_Checkmark;
    public Text Text_Start, Text_Options, Text_options_sound, Text_options_language;
    public Text Text_options_reset_game, Text_back, Text_menu_options_info, Text_yes, Text_no;
    public Text Text_money;
    public Text Text_ammo_Glock, Text_ammo_UZI, Text_ammo_Pump, Text_ammo_Dao, Text_ammo_AK_47, Text_ammo_M4, Text_ammo_RPG;
    public Text Text_free_money, Text_free_rate;
    public Text Text_traffic_density;
    public Text Text_lang_choose, Text_lang, Text_lang_name, Text_lang_back;

    public Slider slider_traffic_density;
    public Image im_Glock, im_UZI, im_Pump, im_Dao, im_AK_47, im_M4, im_RPG;

    public GameObject Panel_MainMenu, Panel_Options , Panel_Bank, Panel_Reset , Panel_Gun, Panel_Buttons, Icon_Bank, Icon_MoreGames, Panel_Black;
    public GameObject Choose_Lang;

    public Toggle Toggle_Sound;

    [Header("-----------Sounds-----------")]
    public AudioSource ASourse;
    //----------------------------------------
    [Header("-----------Music------------")]
    public AudioSource MSourse;
    /// <summary>
    /// UI_On is the default click sound; UI_Off replaces it only for case 2, the back action.
    /// </summary>
    public AudioClip UI_On, UI_Off;
    //----------------------------------------

    // Use this for initialization
    void Start () {
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.BANNER, AdmobAd.AdLayout.TOP);
        AdmobAd.Instance().LoadInterstitialAd(true);
        _nc = (NetworkController)FindObjectOfType(typeof(NetworkController));
        button_click = false;
        // Id 0 copies the stored sound setting into the toggle and audio listener without writing
        // anything.
        Switch_Options(0);
        pl_m = PlayerPrefs.GetInt("pl_m");
        temp_pl_m = pl_m;
        slider_traffic_density_value = PlayerPrefs.GetInt("slider_traffic_density_value");

        // GetInt gives 0 for a missing key, so 0 means never set and is replaced by 30, inside the
        // 20 to 100 range set next.
        if (slider_traffic_density_value == 0) { slider_traffic_density_value = 30; PlayerPrefs.SetInt("slider_traffic_density_value", slider_traffic_density_value);}
        slider_traffic_density.minValue = 20; slider_traffic_density.maxValue = 100;       
        slider_traffic_density.value = slider_traffic_density_value;

        // A First_run of 0, also the missing-key value, opens the language chooser;
        // Button_Click(2) later stores 1 so it stays closed.
        if (PlayerPrefs.GetInt("First_run") == 0) { Button_Click(6) ; } else { Choose_Lang.SetActive(false); }
    }
//------------------------------------------------------------------------------------
    void Update () {
        AdmobAd.Instance().HideBannerAd();
        pl_m = PlayerPrefs.GetInt("pl_m");
        // Lerp closes Time.deltaTime * 3 of the gap each frame, e.g. from 100 toward 200 with a
        // 0.02 s frame it reaches 106. It snaps once the remaining rise is under 5, and a drop
        // gives a negative gap, so it snaps at once when money falls.
        if (temp_pl_m != pl_m) { temp_pl_m = Mathf.Lerp(temp_pl_m, pl_m, Time.deltaTime * 3.0f); if (pl_m - temp_pl_m < 5) { temp_pl_m = pl_m; } }
        Text_traffic_density.text = Localization.text_traffic_density + ":" + slider_traffic_density.value + "%";
        Text_money.text = Mathf.Round(temp_pl_m) + "$";
        // Each label reads ammunition, a colon, then clip count; keys GUN_1 to GUN_7 follow the
        // order Glock, UZI, Pump, Dao, AK_47, M4, RPG.
        Text_ammo_Glock.text = PlayerPrefs.GetInt("ammunition_GUN_1") + ":" + PlayerPrefs.GetInt("CLIP_GUN_1");
        Text_ammo_UZI.text   = PlayerPrefs.GetInt("ammunition_GUN_2") + ":" + PlayerPrefs.GetInt("CLIP_GUN_2");
        Text_ammo_Pump.text  = PlayerPrefs.GetInt("ammunition_GUN_3") + ":" + PlayerPrefs.GetInt("CLIP_GUN_3");
        Text_ammo_Dao.text   = PlayerPrefs.GetInt("ammunition_GUN_4") + ":" + PlayerPrefs.GetInt("CLIP_GUN_4");
        Text_ammo_AK_47.text = PlayerPrefs.GetInt("ammunition_GUN_5") + ":" + PlayerPrefs.GetInt("CLIP_GUN_5");
        Text_ammo_M4.text    = PlayerPrefs.GetInt("ammunition_GUN_6") + ":" + PlayerPrefs.GetInt("CLIP_GUN_6");
        Text_ammo_RPG.text   = PlayerPrefs.GetInt("ammunition_GUN_7") + ":" + PlayerPrefs.GetInt("CLIP_GUN_7");
        // A buy_gun value of 0, unbought or never set, draws the icon black; any other value draws
        // it white.
        im_Glock.color = (PlayerPrefs.GetInt("buy_gun_1") == 0) ? Color.black : Color.white;
        im_UZI.color   = (PlayerPrefs.GetInt("buy_gun_2") == 0) ? Color.black : Color.white;
        im_Pump.color  = (PlayerPrefs.GetInt("buy_gun_3") == 0) ? Color.black : Color.white;
        im_Dao.color   = (PlayerPrefs.GetInt("buy_gun_4") == 0) ? Color.black : Color.white;
        im_AK_47.color = (PlayerPrefs.GetInt("buy_gun_5") == 0) ? Color.black : Color.white;
        im_M4.color    = (PlayerPrefs.GetInt("buy_gun_6") == 0) ? Color.black : Color.white;
        im_RPG.color   = (PlayerPrefs.GetInt("buy_gun_7") == 0) ? Color.black : Color.white;
        Replase_Text();
        if (Input.GetKeyDown(KeyCode.Escape) && Panel_Bank.activeSelf == true) Button_Click(2);
        // A stored Sound of 1 means muted; the listener is set to match every frame.
        if (PlayerPrefs.GetInt("Sound") == 1) AudioListener.pause = true;
        else AudioListener.pause = false;
    }
    //--------------------------------------------------------
    public void StartServer()     {
        if (!button_click)  {
            _nc.StartServer();
            button_click = true;
        }
    }
    //--------------------------------------------------------
    public void Button_Click(int id) {
        // Panels are all hidden first so each case turns on only what it needs; Choose_Lang and
        // Panel_Black change only where a case sets them.
        ASourse.clip = UI_On;
        Panel_MainMenu.SetActive(false);
        Panel_Options .SetActive(false);
        Panel_Bank    .SetActive(false);
        Panel_Reset   .SetActive(false);
        Panel_Gun     .SetActive(false);
        Panel_Buttons .SetActive(false);
        switch (id)
        {
            // Covers the menu with the black panel, hides both icons and loads the scene named
            // testlevel.
            case 0:
                Panel_Black.SetActive(true); Icon_Bank.SetActive(false); Icon_MoreGames.SetActive(false);
                Application.LoadLevel("testlevel");
                break;
            case 1:
                Panel_Options .SetActive(true);
                break;
            // Back: restores the main menu, gun and button panels, closes the language chooser and
            // marks the first run as done.
            case 2:
                ASourse.clip = UI_Off;
                Panel_MainMenu.SetActive(true); Panel_Gun.SetActive(true); Choose_Lang.SetActive(false); Panel_Buttons.SetActive(true);
                PlayerPrefs.SetInt("First_run",1);
                break;
            case 3:
                Panel_Bank    .SetActive(true);
                break;
            // The nested Button_Click(2) hides everything again, restores the menu and plays
            // UI_Off. The outer call then opens a store page and plays UI_Off a second time, since
            // the inner call left it as the clip.
            case 4:
                Panel_MainMenu.SetActive(true);
                Button_Click(2);
                Application.OpenURL("market://search?q=pub:EltaZa");
                break;
            case 5:
                Panel_Reset   .SetActive(true);
                break;
            case 6:
                Choose_Lang   .SetActive(true);
                break;
        }
        ASourse.Play();
    }
    //--------------------------------------------------------
    public void OnSliderDensityChange() { PlayerPrefs.SetInt("slider_traffic_density_value", (int)slider_traffic_density.value); }
    //--------------------------------------------------------
    IEnumerator Start_Game()
    {
        // Waits 0.15 seconds, then starts the server through the same one-time guard.
        yield return new WaitForSeconds(0.15f);
        StartServer();        
    }
    //--------------------------------------------------------
    public void Replase_Text() {
        // A Miss_State of 0 labels the button as a new game; any other value labels it continue.
        if (PlayerPrefs.GetInt("Miss_State") == 0) { Text_Start.text = Localization.menu_start_game; } else { Text_Start.text = Localization.menu_continue_game; }
        Text_Options.text = Localization.menu_options;
        Text_options_sound.text = Localization.menu_options_sound;
        Text_options_language.text = Localization.menu_options_language;
        Text_Checkmark.text = Localization.menu_language_name;
        Text_options_reset_game.text = Localization.menu_options_reset_game;
        Text_back.text = Localization.back;
        Text_menu_options_info.text = Localization.menu_options_info;
        Text_yes.text = Localization.yes;
        Text_no.text = Localization.no;
        Text_free_money.text = Localization.text_free_money_info;
        Text_free_rate.text = Localization.rate_game;
        Text_lang_choose.text = Localization.menu_language_choose;
        Text_lang.text = Localization.menu_options_language;
        Text_lang_name.text = Localization.menu_language_name;
        Text_lang_back.text = Localization.back;
    }
	//--------------------------------------------------------
    public void Reset_Game() { PlayerPrefs.DeleteAll(); Button_Click(2); Debug.Log("Game Reset completed"); }
    //--------------------------------------------------------
    public void Switch_Options(int id) {
        // Id 0 reads the stored setting into the toggle, id 1 writes the toggle back, other ids do
        // nothing; toggle on means sound on, stored as 0.
        switch (id)
        {
            case 0:
                if (PlayerPrefs.GetInt("Sound") == 1) { Toggle_Sound.isOn = false; AudioListener.pause = true; }
                else { Toggle_Sound.isOn = true; AudioListener.pause = false; }
                break;
            case 1:
                if (Toggle_Sound.isOn == false) { PlayerPrefs.SetInt("Sound", 1); AudioListener.pause = true; }
                else { PlayerPrefs.SetInt("Sound", 0); AudioListener.pause = false; }
                break;
        }
    }
    //--------------------------------------------------------
}                    
