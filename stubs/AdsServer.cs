// Stand-in for the game's own-ads web server (http://ads.example/myAds/) that AdsMyGames asks for its banner and store link.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AdsServer
{
	public class Ad { public int number; public string storeId; }

	public Dictionary<int, Ad> lines = new Dictionary<int, Ad>();   // numberLine -> current ad
	public Dictionary<int, int> clicks = new Dictionary<int, int>(); // ad number -> clicks

	// A blank 1x1 8-bit grayscale PNG.
	static readonly byte[] blankPng = {
		0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A,
		0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x00, 0x00, 0x00, 0x00, 0x3A, 0x7E, 0x9B, 0x55,
		0x00, 0x00, 0x00, 0x0A, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0xF8, 0x0F, 0x00, 0x01, 0x01, 0x01, 0x00, 0xB1, 0x38, 0xF6, 0x14,
		0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82
	};

	public void Register() { Host.RegisterWWW("ads.example", Handle); }

	public byte[] Handle(string path, WWWForm form)
	{
		const string banner = "/myAds/AdsBaner_";
		if (path.StartsWith(banner) && path.EndsWith(".png"))
			return int.TryParse(path.Substring(banner.Length, path.Length - banner.Length - 4), out int n) && lines.ContainsKey(n) ? blankPng : null;
		if (path != "/myAds/sendClickAds.php" || form == null || !form.fields.TryGetValue("command", out string command))
			return null;
		string answer = null;
		switch (command)
		{
			case "internetConnect": answer = "online"; break;
			case "checkNewAds": answer = Line(form)?.number.ToString(); break;
			case "checkLinkGame": answer = Line(form)?.storeId; break;
			case "clickAds":
				if (form.fields.TryGetValue("numberAdsServer", out string s) && int.TryParse(s, out int number))
				{
					clicks[number] = (clicks.TryGetValue(number, out int count) ? count : 0) + 1;
					answer = "ok";
				}
				break;
		}
		return answer == null ? null : Encoding.UTF8.GetBytes(answer);
	}

	Ad Line(WWWForm form)
	{
		return form.fields.TryGetValue("numberLine", out string s) && int.TryParse(s, out int n) && lines.TryGetValue(n, out Ad ad) ? ad : null;
	}
}
