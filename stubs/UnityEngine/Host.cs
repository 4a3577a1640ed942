// The host's side of the engine stand-in, which Unity itself has no API for: run frames or seconds, register scenes, reset, set input, screen and system language, register WWW hosts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>One frame, and one fixed step, of simulated time.</summary>
		public const float FrameTime = 0.02f;

		/// <summary>What Graphics, GUIUtility and Gizmos would have drawn in the last frame.</summary>
		public static readonly List<string> drawn = new List<string>();
		/// <summary>Every address Application.OpenURL was given.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>Every line Debug.Log and Debug.LogError printed, errors also in errors.</summary>
		public static readonly List<string> log = new List<string>(), errors = new List<string>();

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
		/// <summary>A WWW request to http://hostName/... goes to handler(path, form); a null answer is a 404.</summary>
		public static void RegisterWWW(string hostName, Func<string, WWWForm, byte[]> handler) => webHosts[hostName] = handler;
		public static void LoadScene(string name) => LoadNow(name);
		/// <summary>Makes the object an asset, as a prefab is: not in the scene, only copied by Instantiate.</summary>
		public static void Prefab(GameObject go)
		{
			go.isAsset = true;
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
		}

		public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-3));

		public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
		public static void SetMouseButton(int button, bool held) { if (held) Input.buttons.Add(button); else Input.buttons.Remove(button); }
		public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
		/// <summary>The key counts as pressed down during the next frame only.</summary>
		public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetSystemLanguage(SystemLanguage language) => Application.systemLanguage = language;

		/// <summary>Clears every object, coroutine, scene, web host, input and record, and starts time again.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); routines.Clear(); destroyQueue.Clear(); pendingAwake.Clear();
			scenes.Clear(); webHosts.Clear(); drawn.Clear(); openedURLs.Clear(); log.Clear(); errors.Clear();
			Input.axes.Clear(); Input.buttons.Clear(); Input.keysDown.Clear(); Input.mousePosition = Vector3.zero;
			pendingLevel = null; now = 0; loading = false;
			SetScreen(1280, 720);
			Application.systemLanguage = SystemLanguage.English;
			AudioListener.pause = false;
			PlayerPrefs.Forget();
		}
	}
}
