// Stand-in for the AdMob ad-service plugin's AdmobAd: keeps banner and interstitial state, shows nothing.
public class AdmobAd
{
	public enum BannerAdType { BANNER }
	public enum AdLayout { TOP }

	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }

	public bool isBannerLoaded { get; private set; }
	public bool isBannerVisible { get; private set; }
	public bool isInterstitialLoaded { get; private set; }

	public void LoadBannerAd(BannerAdType type, AdLayout layout) { isBannerLoaded = true; isBannerVisible = true; }
	public void LoadInterstitialAd(bool isHidden) { isInterstitialLoaded = true; }
	public void HideBannerAd() { isBannerVisible = false; }
}
