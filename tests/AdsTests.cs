/*
 * Tests the menu's ad banner against the example's ad server. Prefs saved by earlier loads decide
 * each outcome. The first start only records itself. A later start shows the banner. A click opens
 * the store, saves the ad's number and is counted by the server. Closing the banner sets
 * tempClose, which later menu loads count down. An ad that was already clicked, or no server at
 * all, leaves the banner hidden.
 */
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// Builds the example's ad server and registers it before any scene loads; the first test keeps
	/// it to read its lines and click counts.
	/// </summary>
	static AdsServer Server()
	{
		AdsServer server = Program.Ads();
		server.Register();
		return server;
	}

	[Fact]
	public void A_new_ad_shows_its_banner_opens_the_store_counts_the_click_and_closes_for_closeAds_starts()
	{
		AdsServer server = Server();
		Load("menu");
		AdsMyGames ads = Find<AdsMyGames>();
		Host.RunFrames(5);
		Assert.Equal(1, PlayerPrefs.GetInt("firstStartGame"));
		Assert.False(ads.PanelBaner.activeSelf);

		Load("menu");
		ads = Find<AdsMyGames>();
		Host.RunFrames(5);
		Assert.True(ads.PanelBaner.activeSelf);
		Assert.Equal(1, ads.imageBanerAds.sprite.texture.width);
		Send("AdsMyGames.ButtonAds");
		Assert.Contains("market://details?id=com.example.racing", Host.openedURLs);
		Assert.Equal(3, PlayerPrefs.GetInt("numberAds"));
		Assert.False(ads.PanelBaner.activeSelf);
		// The click count is read only after two more frames, which gives the request made on the
		// click time to reach the server.
		Host.RunFrames(2);
		Assert.Equal(1, server.clicks[3]);

		// Gives the server's ad a new number, 4, which differs from the 3 saved as numberAds when
		// the first ad was clicked.
		server.lines[0].number = 4;
		Load("menu");
		Host.RunFrames(5);
		Send("AdsMyGames.ButtonClose");
		Assert.False(Find<AdsMyGames>().PanelBaner.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("tempClose"));
		Load("menu");
		Host.RunFrames(5);
		// The next menu load takes tempClose from 5 down to 4, and the banner stays hidden on that
		// load.
		Assert.Equal(4, PlayerPrefs.GetInt("tempClose"));
		Assert.False(Find<AdsMyGames>().PanelBaner.activeSelf);
	}

	[Fact]
	public void An_ad_already_clicked_and_an_unreachable_server_show_nothing()
	{
		PlayerPrefs.SetInt("firstStartGame", 1);
		PlayerPrefs.SetInt("numberAds", 3);
		Server();
		Host.SetSystemLanguage(SystemLanguage.Russian);
		Load("menu");
		Host.RunFrames(5);
		Assert.False(Find<AdsMyGames>().PanelBaner.activeSelf);

		// After Reset only the scenes are registered again and the ad server is not, so the menu's
		// request has nothing to answer it.
		Host.Reset();
		Scenes.Register();
		PlayerPrefs.SetInt("numberAds", 0);
		Load("menu");
		Host.RunFrames(5);
		Assert.False(Find<AdsMyGames>().PanelBaner.activeSelf);
		Assert.Contains(Host.log, l => l.StartsWith("Ошибка: "));
	}
}
