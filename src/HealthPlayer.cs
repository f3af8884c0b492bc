/*
 * Holds a player's current and maximum health; the cheat refills current health to the maximum.
 */
using UnityEngine;

public class HealthPlayer : MonoBehaviour {

	public int CurrentHealth = 100;
	public int MaxHealth = 100;

	public PlayerCotroller GetCurrentController()
	{
		return GetComponent<PlayerCotroller> ();
	}

	// Cheat: health back to full.
	public void AddGodMode()
	{
		CurrentHealth = MaxHealth;
	}
}
