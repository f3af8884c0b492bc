using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The level's shared state: the players, the HUD, mana, weapons, attack levels and their
/// experience, and the combos opened so far.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager instance;

	// Found when first asked, since HealthBar.Awake may run before this Awake.
	public static GameManager Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<GameManager> ();
			return instance;
		}
	}

	public PlayerCotroller Player;
	public PlayerCotroller Player2;
	public GameObject PlayerFly;
	public CameraController Camera;
	public HealthBar hpBar;

	public int manaNow = 60;
	public int manaMax = 60;
	public int weaponsToUse = 0;

	public int levelOf_Attack1 = 0;
	public int levelOf_Attack2 = 0;
	public int levelOf_Attack3 = 0;
	public int[] prices_attack1;
	public int[] prices_attack2;
	public int[] prices_attack3;
	public int expa_Attack1 = 0;
	public int expa_Attack2 = 0;
	public int expa_Attack3 = 0;
	public int totalLevels = 10;

	public bool IfRealWorld = false;
	public bool ifCoopMode = false;
	public bool ifGamepad = false;
	public bool isDead = false;
	public bool ifFlyMode = false;
	public bool Paused = false;

	// Opened combos, in the order attack levels open them (the fields of LvlUP).
	public bool XXB, XXA, YXX, BBA, XXY, BXX, XBB, XBY;
	private static readonly string[] combosOrder = { "XXB", "XXA", "YXX", "BBA", "XXY", "BXX", "XBB", "XBY" };

	public Vector3 FreeTargetVector;
	public Vector3 FreeTargetVector_2;

	public GameObject LvlUPPrefab;
	public GameObject targetCursor;
	public GameObject targetCursor2;

	// Set and cleared by the object the player stands at (the mirror).
	public MonoBehaviour interactiveObject;

	public Transform[] teleportPoints;
	public string firstLevelName = "level1";

	void Start()
	{
		hpBar.HideBloodCorners ();
	}

	public void Pause()
	{
		Paused = !Paused;
		Time.timeScale = Paused ? 0.0f : 1.0f;
	}

	public MonoBehaviour GetInteractiveObject()
	{
		return interactiveObject;
	}

	public void MoveTargetCursor(Vector3 dir, bool ifSecond)
	{
		if (dir.magnitude == 0.0f)
			return;
		PlayerCotroller player = ifSecond ? Player2 : Player;
		(ifSecond ? targetCursor2 : targetCursor).transform.position = player.transform.position + dir;
	}

	/// <summary>
	/// Opens one combo per attack level reached (the three levels added up), in combosOrder. The
	/// newly opened ones are shown two to a level-up effect at the player.
	/// </summary>
	public void CheckComboLevels()
	{
		int levels = levelOf_Attack1 + levelOf_Attack2 + levelOf_Attack3;
		List<string> opened = new List<string> ();
		for (int i = 0; i < combosOrder.Length && i < levels; i++) {
			FieldInfo combo = GetType ().GetField (combosOrder [i]);
			if (!(bool)combo.GetValue (this)) {
				combo.SetValue (this, true);
				opened.Add (combosOrder [i]);
			}
		}
		for (int i = 0; i < opened.Count; i += 2) {
			GameObject lvlUp = Instantiate (LvlUPPrefab, Player.transform.position, Player.transform.rotation);
			lvlUp.GetComponent<LvlUP> ().SetNewCombo (opened [i], i + 1 < opened.Count ? opened [i + 1] : string.Empty);
		}
	}

	// Cheats, reached only with InputController's CHEAT_BUTTONS.
	public void DoFlyMode()
	{
		ifFlyMode = !ifFlyMode;
		PlayerFly.SetActive (ifFlyMode);
		PlayerFly.transform.position = Player.transform.position;
	}

	public void AddGodWeaponMode()
	{
		weaponsToUse = 2;
		hpBar.CheckOpenWeapons ();
	}

	public void ToLevelOne()
	{
		SceneManager.LoadScene (firstLevelName);
	}

	public void DebugTeleportTo(int pointNum)
	{
		Player.transform.position = teleportPoints [pointNum].position;
	}
}
