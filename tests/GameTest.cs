using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine, its own PlayerPrefs file and the example's scenes.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Host.Reset();
		Scenes.Register();
	}

	protected static T Find<T>() where T : class => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	protected static GameObject Named(string name) => GameObject.Find(name);

	protected static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.RunFrames(1);
	}

	/// <summary>A typed line of the example: Type.Method [argument].</summary>
	protected static void Send(string typeAndMethod, string argument = null) => Program.Send(typeAndMethod, argument);

	protected static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
}
