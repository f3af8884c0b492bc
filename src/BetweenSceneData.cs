using UnityEngine;

/// <summary>
/// Marks an object carried from one scene to the next. The main menu destroys them on start.
/// </summary>
public class BetweenSceneData : MonoBehaviour {
}
