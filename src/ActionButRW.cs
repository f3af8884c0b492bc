using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button on the action ring; its click opens its zone's window.
/// </summary>
public class ActionButRW : MonoBehaviour {

	public string butText;
	public string butName;
	public CollideAndUseZone ZoneObj;
	public GameObject button;

	public void setText()
	{
		GetComponentInChildren<Text> ().text = butText;
	}

	public void DoIt()
	{
		ZoneObj.DoIt ();
	}
}
