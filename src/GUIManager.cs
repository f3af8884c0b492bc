using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The open windows: a zone's pop-up and the upgrade screen. While one is open the players are in
/// dialogue and the action ring is hidden.
/// </summary>
public class GUIManager : MonoBehaviour {

	public static GUIManager Instance;

	public EventSystem eventSystem;
	public GameObject giu_HP;
	public MindCarousel mindCarousel;
	public GameObject upgradeScrPrefab;

	public GameObject popUpScr;
	public GameObject upgradeScr;

	void Awake()
	{
		Instance = this;
	}

	public GameObject OpenWindow(GameObject windowPrefab)
	{
		GameObject window = Instantiate (windowPrefab, transform.position, transform.rotation, transform);
		SetInDialogue (true);
		mindCarousel.HideAllButtons ();
		return window;
	}

	void SetInDialogue(bool inDialogue)
	{
		GameManager.Instance.Player.BehaviorState.InDialogueZone = inDialogue;
		if (GameManager.Instance.Player2 != null)
			GameManager.Instance.Player2.BehaviorState.InDialogueZone = inDialogue;
	}

	public void CloseAll()
	{
		if (popUpScr != null)
			Destroy (popUpScr);
		if (upgradeScr != null)
			Destroy (upgradeScr);
		popUpScr = null;
		upgradeScr = null;
		SetInDialogue (false);
		mindCarousel.ShowAllButtons ();
	}

	public void AddRemoveUpgradeScreen()
	{
		if (upgradeScr != null) {
			CloseAll ();
			return;
		}
		upgradeScr = OpenWindow (upgradeScrPrefab);
		ShowPage (0);
	}

	/// <summary>
	/// "RightBumper" shows the next page, "LeftBumper" the previous one; the screen's children are
	/// its pages.
	/// </summary>
	public void SendUpgradeScrCommands(string command)
	{
		Transform pages = upgradeScr.transform;
		int now = 0;
		while (!pages.GetChild (now).gameObject.activeSelf)
			now++;
		if (command == "RightBumper")
			ShowPage ((now + 1) % pages.childCount);
		else if (command == "LeftBumper")
			ShowPage ((now + pages.childCount - 1) % pages.childCount);
	}

	void ShowPage(int pageNum)
	{
		for (int i = 0; i < upgradeScr.transform.childCount; i++)
			upgradeScr.transform.GetChild (i).gameObject.SetActive (i == pageNum);
	}
}
