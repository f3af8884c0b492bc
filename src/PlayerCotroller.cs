using UnityEngine;

/// <summary>
/// Moves one player's character and holds its state. player_obj carries the CharacterMelee and may
/// be this object itself.
/// </summary>
public class PlayerCotroller : MonoBehaviour {

	[System.Serializable]
	public class BehaviorStates
	{
		public bool InDialogueZone;
		public bool IsGettingDemage;
		public bool IsShocked;
		public bool PreparingHardAttack;
		public bool isWaitingForNextAttack;
		public bool MeleeAttacking;
	}

	public GameObject player_obj;
	public bool ifSecondPlayer = false;
	public float speed = 5.0f;
	public float dashDistance = 3.0f;

	public BehaviorStates BehaviorState = new BehaviorStates();

	public CharacterMelee _melee;
	public HealthPlayer _HealthPlayer;

	void Awake()
	{
		_melee = player_obj.GetComponent<CharacterMelee> ();
		_HealthPlayer = GetComponent<HealthPlayer> ();
	}

	public void Move(Vector3 move)
	{
		transform.position += move * speed * Time.deltaTime;
	}

	public void Dash(Vector3 direction)
	{
		transform.position += direction.normalized * dashDistance;
	}
}
