/*
 * Switches a menu between a row of name buttons and a scroll panel. SelectName hides the names and
 * shows the scroller, and GoBackToNames reverses that and focuses the first name. GoBack returns
 * to the names, or closes everything through GUIManager when the names are already showing.
 */
using UnityEngine;

public class MobileUI : MonoBehaviour {

	public GameObject FirstBut; 

	public GameObject[] namesBut;

	public GameObject scrollObj;

	public GameObject scrollContent;

	private bool ifInScroller;

	void Awake()
	{
		// The first entry of namesBut replaces any inspector value for FirstBut, so namesBut needs
		// at least one element.
		FirstBut = namesBut [0];

	}

	// Use this for initialization
	void Start () {
		scrollObj.SetActive (false);
	}

	public void SelectName()
	{
		foreach (GameObject go in namesBut) {
			go.SetActive (false);
		}

		GUIManager.Instance.eventSystem.SetSelectedGameObject (scrollObj);
		scrollObj.SetActive (true);
		ifInScroller = true;
	}

	public void GoBackToNames()
	{
		foreach (GameObject go in namesBut) {
			go.SetActive (true);
		}

		GUIManager.Instance.eventSystem.SetSelectedGameObject (FirstBut);
		scrollObj.SetActive (false);
		ifInScroller = false;
	}

	public void GoBack()
	{
		if (ifInScroller) {
			GoBackToNames ();
		} else {
			GUIManager.Instance.CloseAll ();
		}
	}

	void Update()
	{
		
	}

}
