/*
 * Timing minigame. The marker slides horizontally at speedX per frame and reverses at the red
 * zone's edges. Each CalcSafeZone press counts a try, and counts a hit when the marker's x is
 * inside the safe zone's rect. The label shows tries out of maxTryes and the hit percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class MiniGameLine : MiniGameBase
{

	public GameObject RedZone;
	public GameObject buttonOK;

	public Text tryesText;

	private float xMin;
	private float xMax;

	private float xMinRed;
	private float xMaxRed;

	/// <summary>
	/// Current per-frame step; its sign flips at the red zone bounds.
	/// </summary>
	Vector3 speed = new Vector3(0.0f, 0.0f, 0.0f);

	public float speedX = 2.0f;

	public float maxTryes = 3.0f;

	public int tryes = 0;
	public float goodTryes = 0.0f;

	private bool ifStillInZone = false;


	void Start()
	{
		speed = new Vector3(speedX, 0.0f, 0.0f);

		// The percentage divides by maxTryes, not by tries so far: 2 hits out of 3 shows
		// 66.66667%.
		tryesText.text = tryes + "/" + maxTryes + "    " + (goodTryes / maxTryes * 100.0f) +"%";

		xMin = SafeZone.GetComponent<RectTransform>().rect.xMin;
		xMax = SafeZone.GetComponent<RectTransform>().rect.xMax;

		xMinRed = RedZone.GetComponent<RectTransform>().rect.xMin;
		xMaxRed = RedZone.GetComponent<RectTransform>().rect.xMax;

		GUIManager.Instance.eventSystem.SetSelectedGameObject (buttonOK);
	}

	/// <summary>
	/// After a press, further presses are ignored until Update sees the marker outside the safe
	/// zone, and all are ignored once maxTryes presses are counted.
	/// </summary>
	public void CalcSafeZone()
	{
		if (ifStillInZone || tryes >= maxTryes) {
			return;
		}

		ifStillInZone = true;

		tryes++;

		// Both bounds are exclusive, so x exactly at xMin or xMax counts as a miss.
		if (begunok.transform.localPosition.x > xMin) {
			if (begunok.transform.localPosition.x < xMax) {
				goodTryes++;
			}
		}

		tryesText.text = tryes + "/" + maxTryes + "    " + (goodTryes / maxTryes * 100.0f) +"%";
	}

	void Update()
	{
		// The step is per frame and not scaled by deltaTime.
		begunok.transform.position += speed;

		if (begunok.transform.localPosition.x > xMaxRed)
			speed = new Vector3 (-speedX, 0.0f, 0.0f);

		if (begunok.transform.localPosition.x < xMinRed)
			speed = new Vector3 (speedX, 0.0f, 0.0f);

		// Releases the press latch once the marker leaves the safe zone.
		if (ifStillInZone) {
			if (begunok.transform.localPosition.x < xMin || begunok.transform.localPosition.x > xMax) {
				ifStillInZone = false;
			}
		}
	}

}
