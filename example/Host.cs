/*
 * Drives the game without a window, from text. Start puts N named gamepads in InputManager, hooks
 * Engine's scene loads and has Scenes build the first scene, then runs one frame. Each later line
 * goes to Do, which turns it into held input, a UI click, frames of waiting, a reflected field
 * read or write, or a printout of the live hierarchy. Input commands press, step frames and
 * release through Hold, so the game sees the press and the release on separate frames. Any
 * exception a command throws is printed as an error, and reading goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene its argument names (menu, game, game N, coop N; N gamepads), then runs
/// one command a line from standard input.
/// </summary>
public static class Host
{
	public static void Main(string[] args)
	{
		if (Start(args))
			for (string line; (line = Console.ReadLine()) != null;)
				Do(line);
	}

	/// <summary>
	/// For an unknown scene name this prints the usage and returns false, so Main reads no
	/// commands. The second argument is the pad count: "coop 2" makes Gamepad 1 and Gamepad 2, and
	/// with no second argument there are none.
	/// </summary>
	public static bool Start(params string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "menu";
		int pads = args.Length > 1 ? int.Parse(args[1]) : 0;
		// Devices is cleared first, so a second Start does not keep the first one's gamepads.
		InputManager.Devices.Clear();
		for (int i = 1; i <= pads; i++)
			InputManager.Devices.Add(new InputDevice("Gamepad " + i));
		// Whenever Engine reports a loaded scene by name, any name but credits rebuilds the
		// single-player level, whatever level was named.
		Engine.sceneLoaded = name => {
			if (name != "credits")
				Scenes.Game(false);
		};
		if (scene == "menu")
			Scenes.Menu();
		else if (scene == "game" || scene == "coop")
			Scenes.Game(scene == "coop");
		else {
			Console.WriteLine("usage: menu | game [N] | coop [N]");
			return false;
		}
		Run(1);
		return true;
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	public static void Do(string line)
	{
		// Runs of spaces count as one separator, and a blank line does nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		try {
			switch (w[0]) {
			case "key":
				bool mouseButton = w.Length == 3 && w[1] == "mouse";
				// A trailing number is a frame count. "key left shift+w 5" gives last = 3, the key
				// "left shift+w" and a hold of 5 frames; splitting on '+' presses left shift and w
				// together. "key mouse 0" is kept whole as the key "mouse 0", the name a Mouse
				// binding reads, rather than the key "mouse" held for 0 frames.
				int last = w.Length > 2 && !mouseButton && int.TryParse(w[w.Length - 1], out _) ? w.Length - 1 : w.Length;
				string key = string.Join(" ", w, 1, last - 1);
				Hold(last < w.Length ? int.Parse(w[last]) : 1, pressed => Array.ForEach(key.Split('+'), k => Input.SetKey(k, pressed)));
				break;
			case "pad":
				// Pads are counted from 1 on the command line and from 0 in Devices.
				int pad = int.Parse(w[1]) - 1;
				if (pad < 0 || pad >= InputManager.Devices.Count)
					throw new Exception("no gamepad " + w[1]);
				// The control name is matched ignoring case, e.g. rightbumper; an unknown name
				// throws and is printed as an error.
				var control = Enum.Parse<InputControlType>(w[2], true);
				Hold(w.Length > 3 ? int.Parse(w[3]) : 1, pressed => InputManager.SetControl(pad, control, pressed));
				break;
			case "mouse":
				// Coordinates are parsed in the invariant culture, so the decimal separator is a
				// dot.
				Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
				Run(1);
				break;
			case "click":
				// With no name given, the EventSystem's selected object is clicked, so navigation
				// can choose the target.
				GameObject target = w.Length > 1 ? Find(w[1]) : UnityEngine.Object.FindObjectOfType<EventSystem>().currentSelectedGameObject;
				Button button = target == null ? null : target.GetComponent<Button>();
				if (button == null)
					throw new Exception("no button " + (w.Length > 1 ? w[1] : "selected"));
				// A button that is not interactable or not active and enabled is only reported,
				// not invoked.
				if (button.interactable && button.isActiveAndEnabled)
					button.onClick.Invoke();
				else
					Console.WriteLine(target.name + " can't be clicked now");
				Run(1);
				break;
			case "wait":
				// Seconds become frames at one fixed step per frame: with a fixed step of 0.02 s,
				// "wait 1.5" runs 75 frames.
				Run((int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime));
				break;
			case "set":
			case "get":
				// Everything after the path is the value, so it may hold spaces; get passes null,
				// which Inspect takes as a read.
				Inspect(w[1], w[0] == "set" ? string.Join(" ", w.Skip(2)) : null);
				break;
			case "show":
				EventSystem events = UnityEngine.Object.FindObjectOfType<EventSystem>();
				// Printing starts only from root objects, because Show descends into the children
				// itself.
				foreach (GameObject go in Engine.SceneObjects().Where(g => g.transform.parent == null))
					Show(go.transform, "", events == null ? null : events.currentSelectedGameObject);
				break;
			default:
				Console.WriteLine("unknown command: " + w[0] + " (key, pad, mouse, click, wait, set, get, show)");
				break;
			}
		} catch (Exception e) {
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>
	/// One more frame runs after the release, so the game gets a frame with the input up before the
	/// next command.
	/// </summary>
	static void Hold(int frames, Action<bool> set)
	{
		set(true);
		Run(frames);
		set(false);
		Run(1);
	}

	static GameObject Find(string name)
	{
		// When names repeat, the first object with that name is used.
		GameObject go = Engine.SceneObjects().FirstOrDefault(g => g.name == name);
		if (go == null)
			throw new Exception("no object named " + name + " in the scene");
		return go;
	}

	/// <summary>OBJECT.Component.field[.field...]: prints it, or sets it to value.</summary>
	static void Inspect(string path, string value)
	{
		string[] parts = path.Split('.');
		if (parts.Length < 3)
			throw new Exception("give OBJECT.Component.field");
		// The component is matched by its short type name; if an object has two of that type, the
		// first one is used.
		object owner = Find(parts[0]).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[1]);
		if (owner == null)
			throw new Exception("no component " + parts[1] + " on " + parts[0]);
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		for (int i = 2; i < parts.Length; i++) {
			// Each step looks the name up, public or not, on the runtime type of the current
			// value; when a field and a property both match, the field is used.
			FieldInfo field = owner.GetType().GetField(parts[i], all);
			PropertyInfo property = owner.GetType().GetProperty(parts[i], all);
			if (field == null && property == null)
				throw new Exception("no field " + parts[i] + " on " + owner.GetType().Name);
			if (i == parts.Length - 1 && value != null) {
				Type type = field != null ? field.FieldType : property.PropertyType;
				// The text goes through Convert.ChangeType, so numbers, bools and strings work; a
				// type it cannot make from a string throws, and Do prints the error.
				object converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
				if (field != null)
					field.SetValue(owner, converted);
				else
					property.SetValue(owner, converted);
				return;
			}
			// If this value is null, the next step's lookup throws, and Do prints that.
			owner = field != null ? field.GetValue(owner) : property.GetValue(owner);
		}
		// An array prints its elements joined with commas; any other value prints through
		// ToString.
		Console.WriteLine(path + " = " + (owner is Array ? string.Join(", ", ((Array)owner).Cast<object>()) : owner));
	}

	static void Show(Transform t, string indent, GameObject selected)
	{
		GameObject go = t.gameObject;
		// An inactive object is skipped together with all its children.
		if (!go.activeSelf)
			return;
		string line = indent + go.name + " " + t.position;
		Vector3 scale = t.localScale;
		// Scale is printed only when it differs from (1, 1, 1).
		if (scale.x != 1 || scale.y != 1 || scale.z != 1)
			line += " scale " + scale;
		Text text = go.GetComponent<Text>();
		if (text != null)
			line += " \"" + text.text + "\"";
		Image image = go.GetComponent<Image>();
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		// When an object has both, the Image's alpha is shown; a disabled Image is marked hidden,
		// but a disabled SpriteRenderer is not.
		if (image != null || sprite != null)
			line += " alpha " + (image != null ? image.color.a : sprite.color.a).ToString("0.##", CultureInfo.InvariantCulture) + (image != null && !image.enabled ? " (hidden)" : "");
		Button button = go.GetComponent<Button>();
		if (button != null)
			line += button.interactable ? " [button]" : " [button, not interactable]";
		if (selected == go)
			line += " <- selected";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), indent + "  ", selected);
	}
}
