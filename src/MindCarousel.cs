/*
 * Keeps a ring of action buttons, each cloned from a prefab carrying an ActionButRW and keyed by
 * butName. After each add or remove, SetStartButPositions spreads the buttons evenly on a circle
 * of radius 300 and selects the last one. HideAllButtons and ShowAllButtons toggle every button
 * and switch the event system's StandaloneInputModule between dialog and normal UI axis names.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;



public class MindCarousel : MonoBehaviour {

	public List<GameObject> buttonS;
	/// <summary>
	/// Holds one position per button at the same index as buttonS; both lists are changed together.
	/// </summary>
	public List<Vector3> buttonS_pos;

	/// <summary>
	/// Angle offset subtracted from every button angle; it stays 0 in this class.
	/// </summary>
	private float baseRot = 0;

	void Awake()
	{

	}

	// Use this for initialization
	void Start ()
	{
		
	}

	public void HideAllButtons()
	{
		for (int i = 0; i < buttonS.Count; i++) {
			
			buttonS [i].SetActive (false);
		}

		StandaloneInputModule inputModule = GUIManager.Instance.eventSystem.gameObject.GetComponent<StandaloneInputModule> ();
		inputModule.horizontalAxis = "UIHorisontalInDialog";
		inputModule.verticalAxis = "UIVerticalInDialog";
	}

	public void ShowAllButtons()
	{
		for (int i = 0; i < buttonS.Count; i++) {

			buttonS [i].SetActive (true);
		}

		StandaloneInputModule inputModule = GUIManager.Instance.eventSystem.gameObject.GetComponent<StandaloneInputModule> ();
		inputModule.horizontalAxis = "UIHorisontal";
		inputModule.verticalAxis = "UIVertical";
	}

	/// <summary>
	/// Finds the first button whose ActionButRW.butName matches, then destroys it and drops its
	/// entries from both lists. An unknown name returns with nothing changed.
	/// </summary>
	public void removeButton(GameObject someBut, string butName)
	{

		GameObject foundBut;

		foundBut = null;
		int foundNum = 0;
		for (int i = 0; i < buttonS.Count; i++) {
			print (butName + "  " + buttonS[i].GetComponent<ActionButRW>().butName);
			if (buttonS[i].GetComponent<ActionButRW> ().butName == butName) {
				foundBut = buttonS[i];
				foundNum = i;
				break;
			}
		}

		if (foundBut == null)
			return;

		Destroy (foundBut);

		buttonS.RemoveAt (foundNum);
		buttonS_pos.RemoveAt (foundNum);

		SetStartButPositions ();

	}

	/// <summary>
	/// A butName already in the list is ignored. A new button gets the given text, name and zone,
	/// and is placed at index 1, right after the first button.
	/// </summary>
	public void addButton(GameObject someBut, CollideAndUseZone someObj , string butText, string butName)
	{
		int insertNum = 1;

		foreach (GameObject but in buttonS) {
			if (but.GetComponent<ActionButRW> ().butName == butName) {
				return;
			}
		}

		GameObject newBut = Instantiate(someBut, Vector3.zero, transform.rotation);

		newBut.transform.SetParent (transform, false);
		newBut.transform.localScale = Vector3.one;
		newBut.transform.rotation = transform.rotation;

		ActionButRW actionBut = newBut.GetComponent<ActionButRW> ();
		actionBut.butText = butText;
		actionBut.butName = butName;
		actionBut.setText ();
		actionBut.ZoneObj = someObj;

		// With zero or one button, index 1 is the end of the list, so Add is used instead of
		// Insert.
		if (insertNum >= buttonS.Count) {
			buttonS.Add (newBut);
			buttonS_pos.Add (new Vector3 (0.0f, 0.0f, 0.0f));
		} else {
			buttonS.Insert (insertNum, newBut);
			buttonS_pos.Insert(insertNum, new Vector3 (0.0f, 0.0f, 0.0f));
		}

		SetStartButPositions ();
	}

	private void SetStartButPositions()
	{
		if(buttonS.Count == 0)
		{
			return;
		}
		// 360 / Count is integer division: 4 buttons sit 90 degrees apart, and 7 buttons get 51
		// degrees each.
		float myarc = 360 / buttonS.Count;

		for (int i = 0; i < buttonS.Count; i++) {
			buttonS_pos[i] = Quaternion.Euler (0.0f, 0.0f, myarc * i-baseRot) * new Vector3 (300.0f, 0.0f, 0.0f);
			buttonS [i].transform.localPosition = buttonS_pos [i];
		}

		// Focus moves to the button of the last entry in the list.
		GUIManager.Instance.eventSystem.SetSelectedGameObject (buttonS [buttonS.Count - 1].GetComponent<ActionButRW>().button);
		
	}

	// Update is called once per frame
	void Update ()
	{ 
	}
}
