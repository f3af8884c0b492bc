// Stand-in for Unity's input, player prefs, camera, trigger colliders, audio and sprites (not Unity's
// code): plain, only the members the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Keys and mouse buttons by Unity's names ("w", "space", "left ctrl", "mouse 0").</summary>
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Vector3 mousePosition = new Vector3(Camera.width / 2, Camera.height / 2, 0);

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetButtonDown(string button) { return button == "Fire1" && (down.Contains("left ctrl") || down.Contains("mouse 0")); }

		public static float GetAxis(string axis)
		{
			if (axis == "Horizontal")
				return Pair("d", "right") - Pair("a", "left");
			if (axis == "Vertical")
				return Pair("w", "up") - Pair("s", "down");
			return 0;
		}

		static float Pair(string key1, string key2) { return held.Contains(key1) || held.Contains(key2) ? 1 : 0; }

		/// <summary>Host side: holds or lets go a key, a mouse button or a gamepad control.</summary>
		public static void SetKey(string name, bool pressed)
		{
			if (pressed ? held.Add(name) : held.Remove(name))
				(pressed ? down : up).Add(name);
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	/// <summary>Kept in a text file, one "int NAME=VALUE" or "string NAME=VALUE" a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, object> Prefs()
		{
			if (prefs != null)
				return prefs;
			prefs = new Dictionary<string, object>();
			if (File.Exists(Path))
				foreach (string line in File.ReadAllLines(Path)) {
					int space = line.IndexOf(' '), eq = line.IndexOf('=');
					if (space < 0 || eq < space)
						continue;
					string key = line.Substring(space + 1, eq - space - 1), value = line.Substring(eq + 1);
					prefs[key] = line.StartsWith("int ") ? (object)int.Parse(value, CultureInfo.InvariantCulture) : value;
				}
			return prefs;
		}

		static void Save()
		{
			File.WriteAllLines(Path, prefs.Select(p => (p.Value is int ? "int " : "string ") + p.Key + "=" + p.Value));
		}

		public static string GetString(string key) { object v; return Prefs().TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static int GetInt(string key) { object v; return Prefs().TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetString(string key, string value) { Prefs()[key] = value; Save(); }
		public static void SetInt(string key, int value) { Prefs()[key] = value; Save(); }
		public static void DeleteAll() { Prefs().Clear(); Save(); }
	}

	/// <summary>A top-down orthographic camera: screen x is world x, screen y is world z.</summary>
	public class Camera : Behaviour
	{
		internal const float width = 1920, height = 1080;
		public float orthographicSize = 5;

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float unit = 2 * orthographicSize / height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (screen.x - width / 2) * unit, c.y, c.z + (screen.y - height / 2) * unit);
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		internal virtual float Radius { get { return 0; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	/// <summary>No sound: the sources print what would play and how loud.</summary>
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play() { Console.WriteLine("[sound] " + (loop ? "loop " : "play ") + clip.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture)); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.WriteLine("[sound] play " + clip.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}
}
