using UnityEngine;

/// <summary>
/// Melee attacks and their combo: each hit adds its letter (X, Y, B, A) to combosRuleNow and counts
/// comboNum. The combo starts over when the window after a hit passes, after a third hit, and after
/// a magic cast.
/// </summary>
public class CharacterMelee : MonoBehaviour {

	public string combosRuleNow = "";
	public int comboNum = 0;

	public float attackTime = 0.3f;
	public float comboWindow = 0.6f;

	// Mana cost of magic 1 and magic 2.
	public int[] magicCost = { 20, 30 };

	private PlayerCotroller character;
	private float attackLeft = 0.0f;
	private float windowLeft = 0.0f;

	void Awake()
	{
		character = GetComponent<PlayerCotroller> ();
	}

	/// <summary>
	/// 0 = X (attack 1), 1 = Y (attack 2), 2 = B (attack 3), 3 = A (finisher).
	/// </summary>
	public void Melee(int kind)
	{
		combosRuleNow += "XYBA" [kind];
		comboNum++;
		character.BehaviorState.MeleeAttacking = true;
		character.BehaviorState.isWaitingForNextAttack = false;
		attackLeft = attackTime;
	}

	public void CastMagic(int magicNum)
	{
		int cost = magicCost [magicNum - 1];
		if (GameManager.Instance.manaNow >= cost) {
			GameManager.Instance.manaNow -= cost;
		}
		ResetCombo ();
	}

	void ResetCombo()
	{
		comboNum = 0;
		combosRuleNow = "";
		character.BehaviorState.isWaitingForNextAttack = false;
	}

	void Update()
	{
		if (attackLeft > 0.0f) {
			attackLeft -= Time.deltaTime;
			if (attackLeft <= 0.0f) {
				character.BehaviorState.MeleeAttacking = false;
				if (comboNum >= 3) {
					ResetCombo ();
				} else {
					character.BehaviorState.isWaitingForNextAttack = true;
					windowLeft = comboWindow;
				}
			}
		} else if (character.BehaviorState.isWaitingForNextAttack) {
			windowLeft -= Time.deltaTime;
			if (windowLeft <= 0.0f)
				ResetCombo ();
		}
	}
}
