// Stand-in for the SmartLocalization library's LanguageManager: loads Resources/Language.<code>.txt (key=value lines) and raises OnChangeLanguage.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static bool HasInstance { get { return instance != null; } }

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					instance = go.AddComponent<LanguageManager>();
					DontDestroyOnLoad(go);
				}
				return instance;
			}
		}

		public void ChangeLanguage(string languageCode)
		{
			string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Language." + languageCode + ".txt");
			if (!File.Exists(path))
			{
				Debug.Log("LanguageManager: language " + languageCode + " is not available");
				return;
			}
			Dictionary<string, string> table = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0 && !line.StartsWith("#"))
					table[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			texts = table;
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}
	}
}
