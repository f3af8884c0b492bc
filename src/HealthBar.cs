/*
 * Drives the player HUD. Each frame it turns the current controller's health fraction into a
 * sliding bar mask and a red corner overlay. At start it also scales three energy lines from
 * GameManager's level, price and experience data. Awake registers this component as
 * GameManager.Instance.hpBar before Start reads GameManager.Instance.Player. Update does nothing
 * until that player has been read.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
	#region Instance

	public Transform ForegroundSprite;

	public Transform hp_mask;

	public Image BloodCorners;
	public Image DarkCorners;

	public Transform EnergyArt_b;
	public Transform EnergyArt_g;
	public Transform EnergyArt_r;

	public Transform EnergyArtBG_r;
	public Transform EnergyArtBG_b;

	private PlayerCotroller _character = null;
	/// <summary>
	/// Local x of the health mask at full health; Update shifts the mask left from this point.
	/// </summary>
	private float basePosX = 104.0f;

	private void Awake()
	{
		GameManager.Instance.hpBar = this;
	}

	private void Start()
	{
		_character = GameManager.Instance.Player;
		UpdateAllExpa ();
		CheckOpenWeapons ();
	}

	#endregion

	/// <summary>
	/// The blue line and its background show only when weaponsToUse is above 0, and the red pair
	/// only when it is above 1; the green line is not toggled here.
	/// </summary>
	public void CheckOpenWeapons()
	{
		int weaponsToUse = GameManager.Instance.weaponsToUse;
		EnergyArt_r.gameObject.SetActive (weaponsToUse > 1);
		EnergyArtBG_r.gameObject.SetActive (weaponsToUse > 1);

		EnergyArt_b.gameObject.SetActive (weaponsToUse > 0);
		EnergyArtBG_b.gameObject.SetActive (weaponsToUse > 0);
	}

	public void UpdateAllExpa()
	{
		UpdateEnergyAttNoLerp (GameManager.Instance.levelOf_Attack1, GameManager.Instance.prices_attack1, GameManager.Instance.expa_Attack1, EnergyArt_b);
		UpdateEnergyAttNoLerp (GameManager.Instance.levelOf_Attack2, GameManager.Instance.prices_attack2, GameManager.Instance.expa_Attack2, EnergyArt_g);
		UpdateEnergyAttNoLerp (GameManager.Instance.levelOf_Attack3, GameManager.Instance.prices_attack3, GameManager.Instance.expa_Attack3, EnergyArt_r);
	}

	/// <summary>
	/// The target is the price for the level after the current one. For example, level 1 with
	/// prices {0,100,250} and expa 50 gives an x scale of 50/250 = 0.2. When the level is the last
	/// index of prices, the line is drawn full.
	/// </summary>
	void UpdateEnergyAttNoLerp(int someLev, int[] somePrices,int someExpa, Transform someLine)
	{
		if(somePrices.Length == someLev+1)
		{
			someLine.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			return;
		}

		int maxPrice = somePrices[someLev+1];

		someLine.localScale = new Vector3 (someExpa / (float)maxPrice, 1.0f, 1.0f);
	}

	// Update is called once per frame
	public void Update ()
	{
		if (_character == null) {
			return;
		}

		// Fraction of current to max health, read through the controller that GetCurrentController
		// returns.
		float healthPart = (float)_character._HealthPlayer.GetCurrentController()._HealthPlayer.CurrentHealth/_character._HealthPlayer.GetCurrentController()._HealthPlayer.MaxHealth;
		Color newBloodColor = new Color (1, 1, 1, 0);
		// At zero or below, the overlay stays transparent. From 0 up to 0.3, alpha rises as health
		// falls: 0.15 gives 1 - 0.15/0.3 = 0.5. Above 0.3 it is transparent.
		if (healthPart <= 0.0f) {

		} else if (healthPart <= 0.3f) {
			newBloodColor = new Color (1, 1, 1, 1 - healthPart / 0.3f);
		} else
			newBloodColor = new Color (1, 1, 1, 0);

		BloodCorners.color = newBloodColor;

		// 754 is the slide for an empty bar. At half health the slide is 377: the mask moves 377
		// left of basePosX and the foreground is offset 377 the other way.
		float slide = 754.0f * (1 - healthPart);

		hp_mask.localPosition = new Vector3 (basePosX, hp_mask.localPosition.y, 0.0f) + Vector3.left * slide;
		ForegroundSprite.localPosition = new Vector3 (slide, 0.0f, 0.0f);

	}

	/// <summary>
	/// Both corner overlays are enabled only while GameManager.Instance.IfRealWorld is false.
	/// </summary>
	public void HideBloodCorners()
	{
		DarkCorners.enabled = !GameManager.Instance.IfRealWorld;
		BloodCorners.enabled = !GameManager.Instance.IfRealWorld;
	}


}
