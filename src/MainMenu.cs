/*
 * Runs the main menu: new game, continue, clear save, credits, quit, and a settings screen for
 * music and sound volume, language and difficulty. Preferences live in PlayerPrefs; volumes, the
 * arena unlock and difficulty are read out and written back around each wipe. Each scene change
 * passes the ifGotoScene latch, then a coroutine darkens the screen through gammaScript over 1.5 s
 * and waits 2 s. It then hands off to the GameSaver's LevelManager, to SceneManager for the arena,
 * or to GameSaver.LoadGame. Awake spawns GameSaverObj when no GameSaver is found.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PixelCrushers.DialogueSystem;

public class MainMenu : MonoBehaviour {

	public GameObject ChangeVolumeScreen;
	public GameObject ChangeVolumeScreenFirstBut;

	public GameObject volumeMusLine;
	public GameObject volumeSfxLine;

	public GameObject MainScreen;

	public GameObject continueBut;
	public Button arenaBut;
	public GameObject newGameBut;

	public CC_BrightnessContrastGamma gammaScript;

	/// <summary>
	/// Set by the first transition or quit request and not cleared in this class, so later button
	/// presses are ignored.
	/// </summary>
	private bool ifGotoScene = false;

	public EventSystem eventSystem;

	public GameSaver gameSaver;
	public GameObject GameSaverObj;

	public Text textLang;

	public Text textDiff;

	public GameObject cheatButtons;

	/// <summary>
	/// Localized strings looked up by the "HARD" and "NORMAL" keys from CheckDiffText.
	/// </summary>
	private LocalizedTextTable localizedTextTable;

	/// <summary>
	/// Position in the eight-language cycle: 0 Default, 1 es, 2 zh-CN, 3 de, 4 pt-BR, 5 fr, 6 ru, 7
	/// ko.
	/// </summary>
	[Space(10)]
	private int nowLandNum = 0;

	void Awake()
	{
		
		localizedTextTable = PixelCrushers.DialogueSystem.DialogueManager.DisplaySettings.localizationSettings.localizedText;

		ChangeVolumeScreen.SetActive(false);
		MainScreen.SetActive(true);

		gameSaver = FindObjectOfType<PixelCrushers.DialogueSystem.GameSaver> ();

		if (gameSaver == null) {

			gameSaver = Instantiate (GameSaverObj, Vector3.zero, new Quaternion (0, 0, 0, 0), transform.parent).GetComponent<PixelCrushers.DialogueSystem.GameSaver>();

		}
	}

	/// <summary>
	/// First maps the active Localization.Language to an index, falling back to Default for
	/// unlisted codes. A stored lang_PT then overrides both the language and the index. Without a
	/// stored choice, DoubleCheckLang finishes after a delay.
	/// </summary>
	void GetNowLang()
	{
		switch (Localization.Language) {
		case "en":
			nowLandNum = 0;
			break;
		case "es":
			nowLandNum = 1;
			break;
		case "zh-CN":
			nowLandNum = 2;
			break;
		case "de":
			nowLandNum = 3;
			break;
		case "pt-BR":
			nowLandNum = 4;
			break;
		case "fr":
			nowLandNum = 5;
			break;
		case "ru":
			nowLandNum = 6;
			break;
		case "ko":
			nowLandNum = 7;
			break;
		default:
			DialogueManager.SetLanguage ("Default");
			nowLandNum = 0;
			break;
		}

		string lang_PT = PlayerPrefs.GetString ("lang_PT");

		if (!string.IsNullOrEmpty (lang_PT)) {
			DialogueManager.SetLanguage (lang_PT);
			// List order matches the ChangeLanguage cases; a stored value not in the list gives
			// -1.
			nowLandNum = System.Array.IndexOf (new string[] { "Default", "es", "zh-CN", "de", "pt-BR", "fr", "ru", "ko" }, lang_PT);
			textDiff.text = localizedTextTable [CheckDiffText()];
			return;
		}

		StartCoroutine (DoubleCheckLang ());
	}

	/// <summary>
	/// Waits 0.3 s; if the language label still reads the placeholder "langName", it falls back to
	/// Default, then fills the difficulty label.
	/// </summary>
	IEnumerator DoubleCheckLang()
	{
		yield return new WaitForSeconds (0.3f);

		if (textLang.text == "langName") {
			DialogueManager.SetLanguage ("Default");
			nowLandNum = 0;
		}

		textDiff.text = localizedTextTable [CheckDiffText()];
	}

	/// <summary>
	/// The index wraps from 8 to 0 and from below 0 to 7, so stepping +1 from 7 (ko) reaches 0
	/// (Default). Afterwards every LocalizeUIText in the scene is re-localized, the labels are
	/// refreshed and the language is saved to lang_PT.
	/// </summary>
	public void ChangeLanguage(int step)
	{
		nowLandNum += step;

		if (nowLandNum == 8) {
			nowLandNum = 0;
		} else if (nowLandNum < 0) {
			nowLandNum = 7;
		}

		switch (nowLandNum) {
		case 0:
			DialogueManager.SetLanguage ("Default");
			break;
		case 1:
			DialogueManager.SetLanguage ("es");
			break;
		case 2:
			DialogueManager.SetLanguage ("zh-CN");
			break;
		case 3:
			DialogueManager.SetLanguage ("de");
			break;
		case 4:
			DialogueManager.SetLanguage ("pt-BR");
			break;
		case 5:
			DialogueManager.SetLanguage ("fr");
			break;
		case 6:
			DialogueManager.SetLanguage ("ru");
			break;
		case 7:
			DialogueManager.SetLanguage ("ko");
			break;
		default:
			DialogueManager.SetLanguage ("Default");
			break;
		}

		var localizedTextInScene = FindObjectsOfType<LocalizeUIText>();
		foreach (var localizedText in localizedTextInScene) {
			localizedText.LocalizeText();
		}

		textLang.text = Localization.Language;

		textDiff.text = localizedTextTable [CheckDiffText()];

		PlayerPrefs.SetString ("lang_PT", Localization.Language);

	}

	/// <summary>
	/// The key reads opposite to the stored flag: HardMode_PT of 0, which is also what GetInt
	/// returns for a missing key, gives "HARD"; any other value gives "NORMAL".
	/// </summary>
	string CheckDiffText()
	{
		if (PlayerPrefs.GetInt ("HardMode_PT") == 0) {
			return "HARD";
		} else
			return "NORMAL";
	}

	/// <summary>
	/// Flips the flag between 0 and 1; any stored value other than 0 becomes 0.
	/// </summary>
	public void ChangeDifficulty()
	{
		if (PlayerPrefs.GetInt ("HardMode_PT") == 0)
			PlayerPrefs.SetInt ("HardMode_PT", 1);
		else
			PlayerPrefs.SetInt ("HardMode_PT", 0);

		textDiff.text = localizedTextTable [CheckDiffText()];
	}

	// Use this for initialization
	void Start () {
		SoundManager.Instance.PlayMainMenu ();
		RefreshVolumeLines ();

		// Clears BetweenSceneData objects that survived from an earlier scene, so the menu starts
		// without them.
		foreach (BetweenSceneData carried in FindObjectsOfType<BetweenSceneData> ())
			Destroy (carried.gameObject);

		checkIfHasSave ();
	}

	/// <summary>
	/// The arena button is disabled unless IfArenaOpen is exactly 1. Continue is selected when save
	/// slot 0's string contains "SavedLevelName"; otherwise Continue is hidden and New Game is
	/// selected. Language is re-read on each call.
	/// </summary>
	void checkIfHasSave()
	{


		if (PlayerPrefs.GetInt ("IfArenaOpen") != 1) {
			arenaBut.interactable = false;
		}

		if (PlayerPrefs.GetString ("savedgame0").IndexOf ("SavedLevelName") == -1) {
			continueBut.SetActive (false);
			eventSystem.SetSelectedGameObject (newGameBut);
		} else {
			eventSystem.SetSelectedGameObject (continueBut);
		}

		GetNowLang ();
	}

	public void StartGame()
	{

		if (ifGotoScene)
			return;
		ifGotoScene = true;
		SoundManager.Instance.ifCreditsFromMenu = false;

		string music_volume_PT = PlayerPrefs.GetString ("music_volume_PT");
		string sound_volume_PT = PlayerPrefs.GetString ("sound_volume_PT");
		int IfArenaOpen = PlayerPrefs.GetInt ("IfArenaOpen");
		int HardMode_PT = PlayerPrefs.GetInt ("HardMode_PT");

		// Wipes every key and restores only the four values read above, so lang_PT and the save
		// slot are lost.
		PlayerPrefs.DeleteAll ();
		// Dialogue System variables are reset as well, so the intro starts from a blank state.
		PixelCrushers.DialogueSystem.PersistentDataManager.Reset ();

		PlayerPrefs.SetString ("music_volume_PT", music_volume_PT);
		PlayerPrefs.SetString ("sound_volume_PT", sound_volume_PT);

		PlayerPrefs.SetInt ("IfArenaOpen", IfArenaOpen);
		PlayerPrefs.SetInt ("HardMode_PT", HardMode_PT);

		SoundManager.Instance.PlaySoundByName("snd_uiNewGame", transform.position);
		StartCoroutine (GotoNewGame ());
	}

	/// <summary>
	/// Brightness moves linearly from 0 to -100 over 1.5 s (-50 at 0.75 s), advancing one frame per
	/// yield, then holds 2 s before loading "intro".
	/// </summary>
	IEnumerator GotoNewGame()
	{
		float fadeTime = 0.0f;
		while (fadeTime < 1.5f) {
			gammaScript.brightness = (fadeTime/1.5f)*-100;
			fadeTime += Time.deltaTime;
			yield return 0;
		}
			

		yield return new WaitForSeconds (2.0f);

		LevelManager myLevelManager = gameSaver.GetComponentInChildren<LevelManager>();

		myLevelManager.LoadLevel ("intro");
	}

	public void LoadSomeLevel(string someLevelName)
	{
		if (ifGotoScene)
			return;
		ifGotoScene = true;

		SoundManager.Instance.ifCreditsFromMenu = false;

		string music_volume_PT = PlayerPrefs.GetString ("music_volume_PT");
		string sound_volume_PT = PlayerPrefs.GetString ("sound_volume_PT");

		int IfArenaOpen = PlayerPrefs.GetInt ("IfArenaOpen");
		int HardMode_PT = PlayerPrefs.GetInt ("HardMode_PT");

		// Unlike StartGame, the Dialogue System's persistent data is not reset here.
		PlayerPrefs.DeleteAll ();

		PlayerPrefs.SetString ("music_volume_PT", music_volume_PT);
		PlayerPrefs.SetString ("sound_volume_PT", sound_volume_PT);

		PlayerPrefs.SetInt ("IfArenaOpen", IfArenaOpen);
		PlayerPrefs.SetInt ("HardMode_PT", HardMode_PT);

		StartCoroutine (GotoNewGame2 (someLevelName));
	}

	IEnumerator GotoNewGame2(string someLevelName)
	{
		float fadeTime = 0.0f;
		while (fadeTime < 1.5f) {
			gammaScript.brightness = (fadeTime/1.5f)*-100;
			fadeTime += Time.deltaTime;
			yield return 0;
		}


		yield return new WaitForSeconds (2.0f);

		// "Arena" loads as a scene directly; every other name goes through the GameSaver's
		// LevelManager.
		if (someLevelName == "Arena")
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Arena");
		}
		else
		{
		
			LevelManager myLevelManager = gameSaver.GetComponentInChildren<LevelManager>();

			myLevelManager.LoadLevel (someLevelName);
		}
	}

	/// <summary>
	/// Unlocks an achievement, wipes all PlayerPrefs including volumes and language, resets
	/// Dialogue System data, then rebuilds the button state. This path does not set ifGotoScene.
	/// </summary>
	public void ClearSave()
	{
		StatsAndAchievements.Instance.UnlockAchievement ("achive_miss_0");

		SoundManager.Instance.ifCreditsFromMenu = false;

		PlayerPrefs.DeleteAll ();
		PixelCrushers.DialogueSystem.PersistentDataManager.Reset ();

		checkIfHasSave ();
	}

	public void LoadGame()
	{


		if (ifGotoScene)
			return;
		ifGotoScene = true;
		SoundManager.Instance.ifCreditsFromMenu = false;
		SoundManager.Instance.PlaySoundByName("snd_uiNewGame", transform.position);
		StartCoroutine (GotoLoadGame ());
	}

	IEnumerator GotoLoadGame()
	{
		float fadeTime = 0.0f;
		while (fadeTime < 1.5f) {
			gammaScript.brightness = (fadeTime/1.5f)*-100;
			fadeTime += Time.deltaTime;
			yield return 0;
		}



		yield return new WaitForSeconds (2.0f);

		// Loads slot 0, the same slot checkIfHasSave inspects for "SavedLevelName".
		gameSaver.LoadGame (0);
	}

	public void QuitGame()
	{
		if (ifGotoScene)
			return;
		ifGotoScene = true;

		StartCoroutine (QuitAfterFrame ());

	}

	IEnumerator QuitAfterFrame()
	{
		// Lets the current frame finish before the game quits.
		yield return new WaitForEndOfFrame ();
		Application.Quit ();
	}

	/// <summary>
	/// Each step changes volume by 0.1, clamped to 0..1, so 0.95 plus one step gives 1.
	/// </summary>
	public void ChangeVolumeMus(int step)
	{
		float musicVolume = SoundManager.Instance.MusicVolume;
		musicVolume += step * 0.10f;
		musicVolume = Mathf.Clamp(musicVolume, 0.0f, 1.0f);
		SoundManager.Instance.ChangeMusVolume (musicVolume);

		RefreshVolumeLines ();
	}

	public void ChangeVolumeSfx(int step)
	{
		float sfxVolume = SoundManager.Instance.SfxVolume;
		sfxVolume += step * 0.10f;
		sfxVolume = Mathf.Clamp(sfxVolume, 0.0f, 1.0f);
		SoundManager.Instance.ChangeSfxVolume (sfxVolume);
		RefreshVolumeLines ();
	}

	/// <summary>
	/// Each bar's x scale equals its volume, so 0.5 shows a half-length bar.
	/// </summary>
	public void RefreshVolumeLines ()
	{
		volumeMusLine.transform.localScale = new Vector3 (SoundManager.Instance.MusicVolume, 1.0f, 1.0f);
		volumeSfxLine.transform.localScale = new Vector3 (SoundManager.Instance.SfxVolume, 1.0f, 1.0f);
	}

	/// <summary>
	/// Running checkIfHasSave again restores main-screen focus and re-reads the language.
	/// </summary>
	public void ChangeVolumeBack()
	{
		ChangeVolumeScreen.SetActive (false);
		MainScreen.SetActive (true);

		checkIfHasSave ();
	}

	/// <summary>
	/// The difficulty label is refreshed as the settings screen opens, and focus goes to its first
	/// button.
	/// </summary>
	public void ChangeVolumeOpen()
	{
		ChangeVolumeScreen.SetActive (true);

		textDiff.text = localizedTextTable [CheckDiffText()];

		MainScreen.SetActive (false);

		eventSystem.SetSelectedGameObject (ChangeVolumeScreenFirstBut);
	}

	public void ShowCredits()
	{
		if (ifGotoScene)
			return;
		ifGotoScene = true;
		// Only this path sets ifCreditsFromMenu to true; every other action sets it false.
		SoundManager.Instance.ifCreditsFromMenu = true;
		SoundManager.Instance.PlaySoundByName("snd_uiNewGame", transform.position);
		StartCoroutine (GotoCredits ());
	}

	IEnumerator GotoCredits()
	{
		float fadeTime = 0.0f;
		while (fadeTime < 1.5f) {
			gammaScript.brightness = (fadeTime/1.5f)*-100;
			fadeTime += Time.deltaTime;
			yield return 0;
		}



		yield return new WaitForSeconds (2.0f);

		LevelManager myLevelManager = gameSaver.GetComponentInChildren<LevelManager>();

		myLevelManager.LoadLevel ("credits");
	}

}
