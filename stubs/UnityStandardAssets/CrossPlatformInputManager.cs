// Stand-in for Standard Assets' cross-platform input (not its code): reads the UnityEngine.Input stand-in.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return Input.GetAxis(name); }
		public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
	}
}
