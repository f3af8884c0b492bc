/*
 * Shared state for the minigames: the zone that opened them, the moving marker begunok, and the
 * target SafeZone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;


public class MiniGameBase : MonoBehaviour {

	public CollideAndUseZone zone { get; set; }

	public GameObject begunok;
	public GameObject SafeZone;

}
