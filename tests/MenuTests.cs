/*
 * Runs the menu scene under a test host: each test loads the scene, seeds or reads PlayerPrefs,
 * calls UI_Menu, Localization and LocalizedText handlers by message name through Send, advances
 * time with RunFrames or RunSeconds, and then checks panels, label text and saved preferences.
 * Preferences set before Load decide what the menu shows when it starts. Preferences set after
 * Load only reach code that reads them later, such as the money label that eases toward its saved
 * amount.
 */
using System.Linq;
using SmartLocalization.Editor;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void Menu_buttons_show_their_panels_and_the_money_eases_to_the_saved_amount()
	{
		Load("menu");
		UI_Menu menu = Find<UI_Menu>();
		// This is set after the scene has loaded, so the label cannot show it yet; the checks
		// below expect "300$" only once time has run.
		PlayerPrefs.SetInt("pl_m", 300);
		// Without a First_run preference, the language chooser is open and the main menu is
		// hidden.
		Assert.True(menu.Choose_Lang.activeSelf);
		Assert.False(menu.Panel_MainMenu.activeSelf);

		// Button "2" leaves the chooser. It opens the main menu, gun and button panels in the same
		// call, but the chooser closes only after a frame runs. It also stores First_run = 1,
		// which makes later loads skip the chooser, as the next test relies on.
		Send("UI_Menu.Button_Click", "2");
		Assert.True(menu.Panel_MainMenu.activeSelf && menu.Panel_Gun.activeSelf && menu.Panel_Buttons.activeSelf);
		Host.RunFrames(1);
		Assert.False(menu.Choose_Lang.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("First_run"));
		Assert.Equal("UI_Off", menu.ASourse.clip.name);
		Assert.NotEqual("300$", menu.Text_money.text);
		// Three seconds is the time allowed for the eased money text to land exactly on "300$".
		Host.RunSeconds(3f);
		Assert.Equal("300$", menu.Text_money.text);

		// Button "1" swaps the main menu for options and "5" opens the reset panel. Button "4"
		// records the store search URL in Host.openedURLs and returns to the main menu.
		Send("UI_Menu.Button_Click", "1");
		Assert.True(menu.Panel_Options.activeSelf);
		Assert.False(menu.Panel_MainMenu.activeSelf);
		Send("UI_Menu.Button_Click", "5");
		Assert.True(menu.Panel_Reset.activeSelf);
		Send("UI_Menu.Button_Click", "4");
		Assert.Contains("market://search?q=pub:EltaZa", Host.openedURLs);
		Assert.True(menu.Panel_MainMenu.activeSelf);

		Send("UI_Menu.Button_Click", "3");
		Assert.True(menu.Panel_Bank.activeSelf);
		// Escape is read on the next frame, so the bank panel stays open until one frame has run.
		Host.PressKey(KeyCode.Escape);
		Host.RunFrames(1);
		Assert.False(menu.Panel_Bank.activeSelf);
		Assert.True(menu.Panel_MainMenu.activeSelf);

		// Both ads are expected to be loaded while the banner stays hidden in the menu.
		Assert.True(AdmobAd.Instance().isBannerLoaded && AdmobAd.Instance().isInterstitialLoaded);
		Assert.False(AdmobAd.Instance().isBannerVisible);

		// Button "0" replaces the menu with the level: a Mission_manager appears and UI_Menu is
		// gone.
		Send("UI_Menu.Button_Click", "0");
		Assert.NotNull(Find<Mission_manager>());
		Assert.Null(Find<UI_Menu>());
	}

	[Fact]
	public void Menu_labels_follow_the_saves_and_the_settings_are_saved_on_change()
	{
		// The ammo and clip keys for gun 5 feed the AK_47 label as "ammo:clip", giving "90:30".
		// The unsaved Glock shows "0:0". A bought gun's image is white and an unbought one is
		// black.
		PlayerPrefs.SetInt("First_run", 1);
		PlayerPrefs.SetInt("ammunition_GUN_5", 90);
		PlayerPrefs.SetInt("CLIP_GUN_5", 30);
		PlayerPrefs.SetInt("buy_gun_5", 1);
		Load("menu");
		UI_Menu menu = Find<UI_Menu>();
		Assert.False(menu.Choose_Lang.activeSelf);
		Assert.Equal("90:30", menu.Text_ammo_AK_47.text);
		Assert.Equal("0:0", menu.Text_ammo_Glock.text);
		Assert.Equal(Color.white, menu.im_AK_47.color);
		Assert.Equal(Color.black, menu.im_Glock.color);

		// With nothing saved, the slider starts at 30 and that value is written at once. The
		// stored value follows the slider's clamped value: 150 ends as 100 and 5 ends as 20.
		Assert.Equal(30f, menu.slider_traffic_density.value);
		Assert.Equal(30, PlayerPrefs.GetInt("slider_traffic_density_value"));
		Assert.Equal("Traffic density:30%", menu.Text_traffic_density.text);
		menu.slider_traffic_density.value = 150f;
		Assert.Equal(100, PlayerPrefs.GetInt("slider_traffic_density_value"));
		menu.slider_traffic_density.value = 5f;
		Assert.Equal(20, PlayerPrefs.GetInt("slider_traffic_density_value"));

		Assert.True(menu.Toggle_Sound.isOn);
		// Turning sound off stores Sound = 1 and pauses AudioListener. Reloading restores both the
		// toggle and the slider from the saves.
		menu.Toggle_Sound.isOn = false;
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.True(AudioListener.pause);

		Load("menu");
		menu = Find<UI_Menu>();
		Assert.False(menu.Toggle_Sound.isOn);
		Assert.Equal(20f, menu.slider_traffic_density.value);

		// Reset_Game clears progress keys such as the ammunition count but keeps First_run at 1,
		// and audio is unpaused on the next frame.
		Send("UI_Menu.Reset_Game");
		Assert.Equal(0, PlayerPrefs.GetInt("ammunition_GUN_5"));
		Assert.Equal(1, PlayerPrefs.GetInt("First_run"));
		Host.RunFrames(1);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void The_saved_language_loads_and_change_lang_moves_every_menu_text_through_all_languages()
	{
		// The order matches the index saved under "language": index 1 is the Russian entry and
		// index 7 is "Deutsch".
		string[] names = { "English", "Русский", "日本語", "한국어", "Português", "简体中文", "Français", "Deutsch", "Español", "Bahasa Indonesia", "Italiano", "Türkçe" };
		PlayerPrefs.SetInt("First_run", 1);
		Load("menu");
		UI_Menu menu = Find<UI_Menu>();
		Assert.Equal(names.Length, Find<Localization>().langs.Length);
		Assert.Equal("New game", menu.Text_Start.text);

		// Each change_lang adds one to the saved index and wraps around. Twelve presses bring 12 %
		// 12 = 0, which is English again.
		Send("Localization.change_lang");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Equal("Новая игра", menu.Text_Start.text);
		Assert.Equal("Русский", menu.Text_lang_name.text);
		Assert.Equal("Назад", menu.Text_back.text);

		// The loop covers indices 2 to 11 and then 12 % 12 = 0. It also requires each step to
		// change the start label, so no two neighbouring languages may share that text.
		for (int i = 2; i <= names.Length; i++)
		{
			string before = menu.Text_Start.text;
			Send("Localization.change_lang");
			Assert.Equal(i % names.Length, PlayerPrefs.GetInt("language"));
			Assert.Equal(names[i % names.Length], menu.Text_lang_name.text);
			Assert.NotEqual(before, menu.Text_Start.text);
		}
		Assert.Equal("New game", menu.Text_Start.text);
		// No log line may report a language as unavailable, so every language in the list must
		// load.
		Assert.DoesNotContain(Host.log, l => l.Contains("not available"));

		// Index 7 selects German, and Miss_State 1 turns the start label from "new game" into
		// "continue" ("Fortsetzen").
		PlayerPrefs.SetInt("language", 7);
		PlayerPrefs.SetInt("Miss_State", 1);
		Load("menu");
		Assert.Equal("Fortsetzen", Find<UI_Menu>().Text_Start.text);
	}

	[Fact]
	public void A_localized_label_shows_its_key_and_follows_a_language_change()
	{
		PlayerPrefs.SetInt("First_run", 1);
		Load("menu");
		LocalizedText label = Find<LocalizedText>();
		UnityEngine.UI.Text text = label.GetComponent<UnityEngine.UI.Text>();
		Assert.Equal("Rate the game", text.text);
		Send("Localization.change_lang");
		Assert.Equal("Оценить игру", text.text);

		// After the key is changed to one with no entry, the next language change leaves the Text
		// as null.
		label.localizedKey = "no_such_key";
		SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
		Assert.Null(text.text);
	}

	[Fact]
	public void Starting_the_server_loads_the_level_and_UI_Game_finds_the_NetworkController()
	{
		Load("menu");
		NetworkController nc = Find<NetworkController>();
		// StartServer loads the level, and the NetworkController found in the menu is the same
		// instance afterwards. UI_Game's private _nc field, read by reflection through Field,
		// points at it as well.
		Send("UI_Menu.StartServer");
		Host.RunFrames(1);
		Assert.NotNull(Find<Mission_manager>());
		Assert.Same(nc, Find<NetworkController>());
		Assert.Same(nc, Field(Find<UI_Game>(), "_nc"));
	}
}
