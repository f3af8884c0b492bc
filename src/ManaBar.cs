/*
 * Once GameManager has a player, scales the bar's x each frame by manaNow over manaMax, e.g. 30 of
 * 120 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaBar : MonoBehaviour
{


	public Transform ForegroundSprite;

	private PlayerCotroller _character = null;

	private void Start()
	{
		_character = GameManager.Instance.Player;
	}

	// Update is called once per frame
	public void Update ()
	{
		if (_character == null) {
			return;
		}

		ForegroundSprite.localScale =  new Vector3((float)GameManager.Instance.manaNow/GameManager.Instance.manaMax, 1.0f, 1.0f);

	}


}
