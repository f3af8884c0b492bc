// Stand-in for Unity's UI, events, event system and scene manager (not Unity's code): plain, only
// the members the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }

		// A copied event calls the copies of the components it called.
		internal UnityEvent Copy(Func<object, object> remap)
		{
			var copy = new UnityEvent();
			foreach (UnityAction call in calls) {
				object target = remap(call.Target);
				copy.calls.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
			}
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	/// <summary>A click does nothing while the button is not interactable or not active.</summary>
	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}

	public class StandaloneInputModule : Behaviour
	{
		public string horizontalAxis = "Horizontal";
		public string verticalAxis = "Vertical";
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Tells the host, which builds the scene at the end of the frame.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Console.WriteLine("[scene] loading " + sceneName);
			Engine.LoadScene(sceneName);
		}
	}
}
