// Stand-in for InControl, a Unity input asset (not its code): a working replacement with only the
// members the game calls. Keys and mouse buttons read the UnityEngine.Input stand-in; a gamepad's
// controls are held there too, under "<device name> <control>".
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public enum Key { Shift, Space, Pad0, Escape, Tab, W, UpArrow, S, DownArrow, A, LeftArrow, D, RightArrow, O, L, G, H, Z, X, C, V, B }
	public enum Mouse { LeftButton, RightButton, MiddleButton, PositiveY, NegativeY, NegativeX, PositiveX }
	public enum InputControlType { Action1, Action2, Action3, Action4, Start, Back, Select, LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown, LeftBumper, RightBumper }
	public enum BindingSourceType { None, KeyBindingSource, MouseBindingSource, DeviceBindingSource }

	public class BindingListenOptions
	{
		public int MaxAllowedBindings;
	}

	public class PlayerActionSet
	{
		List<PlayerAction> actions = new List<PlayerAction>();
		BindingSourceType lastInputType;

		/// <summary>The device its gamepad bindings read; null: the active device.</summary>
		public InputDevice Device;
		public BindingListenOptions ListenOptions = new BindingListenOptions();

		/// <summary>The kind of binding that was last pressed.</summary>
		public BindingSourceType LastInputType
		{
			get {
				foreach (PlayerAction action in actions)
					foreach (Binding b in action.bindings)
						if (b.Names(this).Any(Input.GetKeyDown))
							lastInputType = b.type;
				return lastInputType;
			}
		}

		internal InputDevice ReadDevice { get { return Device ?? InputManager.ActiveDevice; } }

		/// <summary>
		/// This stub ignores the name, while real InControl keeps it as the action's Name.
		/// </summary>
		protected PlayerAction CreatePlayerAction(string name)
		{
			var action = new PlayerAction(this);
			actions.Add(action);
			return action;
		}

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
		}
	}

	class Binding
	{
		public BindingSourceType type;
		public string[] names;
		public InputControlType control;

		public IEnumerable<string> Names(PlayerActionSet set)
		{
			return type == BindingSourceType.DeviceBindingSource ? new[] { set.ReadDevice.Name + " " + control } : names;
		}
	}

	public class PlayerAction
	{
		internal List<Binding> bindings = new List<Binding>();
		PlayerActionSet set;

		internal PlayerAction(PlayerActionSet set) { this.set = set; }

		public void AddDefaultBinding(params Key[] keys)
		{
			foreach (Key key in keys)
				bindings.Add(new Binding { type = BindingSourceType.KeyBindingSource, names = KeyNames(key) });
		}

		public void AddDefaultBinding(Mouse button)
		{
			bindings.Add(new Binding { type = BindingSourceType.MouseBindingSource, names = new[] { "mouse " + (int)button } });
		}

		public void AddDefaultBinding(InputControlType control)
		{
			bindings.Add(new Binding { type = BindingSourceType.DeviceBindingSource, control = control });
		}

		static string[] KeyNames(Key key)
		{
			if (key == Key.Shift)
				return new[] { "left shift", "right shift" };
			return new[] { key == Key.Pad0 ? "[0]" : key.ToString().Replace("Arrow", "").ToLower() };
		}

		bool Any(System.Func<string, bool> state) { return bindings.Any(b => b.Names(set).Any(state)); }

		public bool IsPressed { get { return Any(Input.GetKey); } }
		public bool WasPressed { get { return Any(Input.GetKeyDown); } }
		public bool WasReleased { get { return !IsPressed && Any(Input.GetKeyUp); } }
		/// <summary>
		/// Here Value is only 0 or 1, so Move's X and Y are -1, 0 or 1; real InControl gives analog
		/// values from sticks.
		/// </summary>
		internal float Value { get { return IsPressed ? 1 : 0; } }
	}

	public class PlayerTwoAxisAction
	{
		PlayerAction negativeX, positiveX, negativeY, positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			this.negativeX = negativeX;
			this.positiveX = positiveX;
			this.negativeY = negativeY;
			this.positiveY = positiveY;
		}

		public float X { get { return positiveX.Value - negativeX.Value; } }
		public float Y { get { return positiveY.Value - negativeY.Value; } }
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");
		public string Name;
		public InputDevice(string name) { Name = name; }
	}

	public static class InputManager
	{
		static InputDevice active;
		/// <summary>
		/// This stub uses a plain list that Host clears and fills, while in real InControl Devices
		/// is read-only and devices come from attached hardware.
		/// </summary>
		public static List<InputDevice> Devices = new List<InputDevice>();

		/// <summary>The device last used, else the first one attached, else InputDevice.Null.</summary>
		public static InputDevice ActiveDevice { get { return Devices.Contains(active) ? active : Devices.Count > 0 ? Devices[0] : InputDevice.Null; } }

		/// <summary>Host side: holds or lets go a control of the device at index.</summary>
		public static void SetControl(int index, InputControlType control, bool pressed)
		{
			active = Devices[index];
			Input.SetKey(active.Name + " " + control, pressed);
		}
	}
}
