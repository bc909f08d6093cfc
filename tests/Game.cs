using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GameHost;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test, as a new process would have: every static of the game as it was before
/// any test ran, a new data folder with the given saved progress, the log captured.
/// </summary>
static class Game
{
	static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot();

	public static StringWriter Log;

	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		var values = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(LevelManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					values.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
		}
		return values;
	}

	/// <summary>
	/// Saved progress as the game keeps it: the index of the furthest completed level.
	/// </summary>
	public static string Completed(int levelIndex) { return "LastLevelCompletedIndex\t" + levelIndex + "\n"; }

	public static string Reset(string prefs = "", string locale = "en_US.UTF-8")
	{
		foreach (KeyValuePair<FieldInfo, object> pair in statics)
			pair.Key.SetValue(null, pair.Value);
		Environment.SetEnvironmentVariable("LC_ALL", locale);
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), prefs);
		Log = new StringWriter();
		Console.SetOut(Log);
		Engine.Reset(folder);
		return folder;
	}

	public static Session Start(string prefs = "", bool touchOnly = false, string locale = "en_US.UTF-8")
	{
		return new Session(Reset(prefs, locale), touchOnly);
	}

	public static void Do(this Session session, params string[] commands)
	{
		foreach (string command in commands)
			session.Do(command);
	}

	public static GameObject Find(string name) { return Engine.Objects().Last(o => o.name == name); }

	public static T Get<T>() where T : Component { return Engine.Objects().Select(o => o.GetComponent<T>()).Last(c => c != null); }

	/// <summary>
	/// What the game has written to the device's PlayerPrefs file.
	/// </summary>
	public static string Saved() { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")); }
}
