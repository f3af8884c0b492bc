/*
 * Shared helpers that reset PlayerPrefs and start a scene, pass typed commands to Host, capture
 * printed output, and look up scene objects. Loaded and the console are shared state, so parallel
 * test runs are turned off.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and drives them with the commands a user types.</summary>
static class Play
{
	public static string Loaded;

	/// <summary>Fresh PlayerPrefs plus the given ones, then the scene; the scene loads are recorded.</summary>
	public static void Start(string scene, params (string key, object value)[] prefs)
	{
		// Every test uses one fixed prefs file, wiped here. Values must be int or string.
		Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs)
			if (value is int)
				PlayerPrefs.SetInt(key, (int)value);
			else
				PlayerPrefs.SetString(key, (string)value);
		// Fixes the culture so that language detection gives the same result on every machine.
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		Localization.Language = null;
		Loaded = null;
		Host.Start(scene.Split(' '));
		// Wraps the hook Host.Start installed so each load is recorded and still built.
		System.Action<string> build = Engine.sceneLoaded;
		Engine.sceneLoaded = name => { Loaded = name; build(name); };
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Host.Do(line);
	}

	/// <summary>What the commands print.</summary>
	public static string Printed(params string[] lines)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		// Console.Out is restored even when a command throws.
		try { Do(lines); } finally { Console.SetOut(console); }
		return printed.ToString();
	}

	/// <summary>
	/// Returns null when no object has that name, so Get&lt;T&gt;(name) and Text then throw.
	/// </summary>
	public static GameObject Obj(string name) { return Engine.SceneObjects().FirstOrDefault(g => g.name == name); }
	public static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	public static T Get<T>(string name) where T : class { return Obj(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }
	public static GameObject Selected { get { return Get<UnityEngine.EventSystems.EventSystem>().currentSelectedGameObject; } }
	public static GameManager Gm { get { return GameManager.Instance; } }
}
