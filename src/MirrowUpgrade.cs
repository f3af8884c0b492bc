/*
 * Marks the mirror as GameManager's interactive object while a player is inside its trigger. DoIt
 * marks it in use, and ReleaseIt spends attack experience on levels, opens combos and refreshes
 * the HUD experience.
 */
using UnityEngine;

/// <summary>
/// The mirror: A pressed starts a use, and A let go by the same player raises every attack whose
/// experience reaches its next level's price.
/// </summary>
public class MirrowUpgrade : MonoBehaviour {

	private PlayerCotroller interactedPlayer;
	private bool inUse = false;

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PlayerCotroller> () != null)
			GameManager.Instance.interactiveObject = this;
	}

	void OnTriggerExit(Collider other)
	{
		// Clears the slot only if it still holds this mirror, so an object set there since is
		// kept.
		if (other.GetComponent<PlayerCotroller> () != null && GameManager.Instance.interactiveObject == this)
			GameManager.Instance.interactiveObject = null;
	}

	public void SetInteractedPlayer(PlayerCotroller player)
	{
		interactedPlayer = player;
	}

	public bool GetInUse()
	{
		return inUse;
	}

	public bool CheckInteractedPlayers(PlayerCotroller player)
	{
		return player == interactedPlayer;
	}

	public void DoIt()
	{
		inUse = true;
	}

	public void ReleaseIt()
	{
		GameManager gm = GameManager.Instance;
		RaiseLevel (ref gm.levelOf_Attack1, ref gm.expa_Attack1, gm.prices_attack1);
		RaiseLevel (ref gm.levelOf_Attack2, ref gm.expa_Attack2, gm.prices_attack2);
		RaiseLevel (ref gm.levelOf_Attack3, ref gm.expa_Attack3, gm.prices_attack3);
		// Runs after all three raises, so combos match the new level total.
		gm.CheckComboLevels ();
		gm.hpBar.UpdateAllExpa ();
		inUse = false;
		interactedPlayer = null;
	}

	void RaiseLevel(ref int level, ref int expa, int[] prices)
	{
		// Raises at most one level per call, e.g. level 0, prices {0, 50, 100}, expa 70 gives
		// level 1, expa 20. No raise once level is the last price index.
		if (level + 1 < prices.Length && expa >= prices [level + 1]) {
			expa -= prices [level + 1];
			level++;
		}
	}
}
