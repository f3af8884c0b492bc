/*
 * Darts minigame. Each frame the marker moves by normalized stick input times speed, plus a random
 * drift re-rolled every 0.1 to 0.7 s. Fire1 checks whether the marker lies within 33 units of its
 * parent's origin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System;

public class MiniGameDarts : MiniGameBase
{

	private float xMin;
	private float xMax;

	private float xMinRed;
	private float xMaxRed;

	private Vector3 m_MoveRandom = Vector3.zero;
	private float time = 0.5f;

	public float speed = 2.0f;

	void Start()
	{
		
		xMin = SafeZone.GetComponent<RectTransform>().rect.xMin;
		xMax = SafeZone.GetComponent<RectTransform>().rect.xMax;

		time = UnityEngine.Random.Range (0.1f, 0.7f);
		// Integer Range(-2, 2) yields -2 to 1 on each axis, so the drift is a unit direction, or
		// zero when both components are 0.
		m_MoveRandom = new Vector3(UnityEngine.Random.Range (-2, 2), UnityEngine.Random.Range (-2, 2), 0.0f).normalized;
	}

	public void CalcSafeZone()
	{
		float hit = 0.0f;
		// A hit is a local distance under 33; only the distance is printed.
		if (begunok.transform.localPosition.magnitude < 33.0f) {
			hit = 1.0f;
		}

		print (begunok.transform.localPosition.magnitude);
	}

	void Update()
	{
		
		float h = CrossPlatformInputManager.GetAxis("Horizontal");
		float v = CrossPlatformInputManager.GetAxis("Vertical");

		Vector3 move = v * Vector3.up + h * Vector3.right;
		// Movement is per frame, not scaled by deltaTime, so speed means world units per frame.
		move = move.normalized * speed;
		begunok.transform.position += move;

		begunok.transform.position += m_MoveRandom;

		time -= Time.deltaTime;

		if (time < 0) {
			time = UnityEngine.Random.Range (0.1f, 0.7f);
			m_MoveRandom = new Vector3(UnityEngine.Random.Range (-2, 2), UnityEngine.Random.Range (-2, 2), 0.0f).normalized;
		}

		if (CrossPlatformInputManager.GetButtonDown ("Fire1")) {
			
			CalcSafeZone ();
		}
	}

}
