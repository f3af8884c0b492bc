using UnityEngine;

/// <summary>
/// A trigger zone: a player inside puts its button on the action ring, and the button opens the
/// zone's window.
/// </summary>
public class CollideAndUseZone : MonoBehaviour {

	public GameObject actionButPrefab;
	public string butText;
	public string butName;
	public GameObject windowPrefab;

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PlayerCotroller> () != null)
			GUIManager.Instance.mindCarousel.addButton (actionButPrefab, this, butText, butName);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<PlayerCotroller> () != null)
			GUIManager.Instance.mindCarousel.removeButton (actionButPrefab, butName);
	}

	public void DoIt()
	{
		if (GUIManager.Instance.popUpScr != null || GUIManager.Instance.upgradeScr != null)
			return;
		GUIManager.Instance.popUpScr = GUIManager.Instance.OpenWindow (windowPrefab);
		MiniGameBase miniGame = GUIManager.Instance.popUpScr.GetComponent<MiniGameBase> ();
		if (miniGame != null)
			miniGame.zone = this;
	}
}
