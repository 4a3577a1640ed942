using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads "menu", then reads typed lines until input ends. "Type.Method [argument]" sends
/// that message to the first active object with a Type component, as a tapped button, a trigger or an
/// animation event would; "wait S" runs S seconds of frames. After each line it prints the texts that
/// changed on screen.
/// </summary>
public static class Program
{
	static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

	/// <summary>The ads the own-ads server advertises on line 0 (English) and line 1 (Russian).</summary>
	public static AdsServer Ads() => new AdsServer { lines = {
		[0] = new AdsServer.Ad { number = 3, storeId = "com.example.racing" },
		[1] = new AdsServer.Ad { number = 3, storeId = "com.example.racing" } } };

	public static void Main()
	{
		Scenes.Register();
		Ads().Register();
		Host.LoadScene("menu");
		Host.RunFrames(1);
		PrintTexts();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			if (words[0] == "wait")
				Host.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0].Contains('.'))
				Send(words[0], words.Length > 1 ? words[1] : null);
			else
				continue;
			PrintTexts();
		}
	}

	/// <summary>Sends Type.Method with its argument, then runs the frame it happened in.</summary>
	public static void Send(string typeAndMethod, string argument)
	{
		string[] parts = typeAndMethod.Split('.', 2);
		Type type = typeof(UI_Menu).Assembly.GetTypes().Concat(typeof(Host).Assembly.GetTypes()).FirstOrDefault(t => t.Name == parts[0]);
		Component target = type == null ? null : UnityEngine.Object.FindObjectOfType(type) as Component;
		if (target == null)
		{
			Console.WriteLine("no active " + parts[0]);
			return;
		}
		try { target.gameObject.SendMessage(parts[1], argument); }
		catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
		Host.RunFrames(1);
	}

	static void PrintTexts()
	{
		foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>())
		{
			string now = t.enabled && t.canvasRenderer.GetAlpha() > 0f ? t.text : null;
			if (shown.TryGetValue(t, out string before) && before == now) continue;
			shown[t] = now;
			if (!string.IsNullOrEmpty(now)) Console.WriteLine("  " + t.name + ": " + now);
		}
	}
}
