using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records unlocked achievements and logs each one once.
/// </summary>
public class StatsAndAchievements : MonoBehaviour {

	public static StatsAndAchievements Instance;

	public List<string> unlocked = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void UnlockAchievement(string achievementId)
	{
		if (unlocked.Contains (achievementId))
			return;
		unlocked.Add (achievementId);
		Debug.Log ("Achievement unlocked: " + achievementId);
	}
}
