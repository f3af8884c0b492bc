/*
 * Builds the menu and level scenes in code inside Engine.Load, creating objects with the game's
 * components and filling their inspector fields by hand. Small helpers make objects under a
 * parent, prefabs, labels, buttons wired to a callback and sized UI areas, and the two scene
 * builders chain them. Menu wires the main-menu and options buttons to MainMenu methods. Game sets
 * up GameManager, the GUI and HUD, one or two players, and three use-zones plus a mirror laid out
 * along x, each zone carrying the window prefab its button opens. References between objects are
 * set on each component as its object is made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using InControl;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds the scenes from the game's classes, with their inspector fields set as a
/// scene would. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Positions are local to the parent and lie on the ground plane: x and z are given, and y is
	/// always 0.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}

	/// <summary>
	/// The new object is passed through Engine.MakePrefab; fields that take a window or button
	/// template get this result.
	/// </summary>
	static GameObject Prefab(string name)
	{
		return Engine.MakePrefab(new GameObject(name));
	}

	static Text Label(string name, GameObject parent, string text)
	{
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// This returns the GameObject, not the Button, so callers that need the Button fetch it
	/// themselves.
	/// </summary>
	static GameObject Btn(string name, GameObject parent, UnityAction click)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Button>().onClick.AddListener(click);
		return go;
	}

	/// <summary>
	/// The rect starts at xMin and spans xMax - xMin, 20 high; for example, -20..20 gives a rect 40
	/// wide starting at -20.
	/// </summary>
	static GameObject Area(string name, GameObject parent, float xMin, float xMax)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>().rect = new Rect(xMin, 0, xMax - xMin, 20);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Each scene gets its own SoundManager with named clips and no sound data.
	/// </summary>
	static void Sound()
	{
		SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
		sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
		sound.mainMenuMusic = new AudioClip("mus_mainMenu");
		sound.sounds = new[] { new AudioClip("snd_uiNewGame"), new AudioClip("snd_levelUp") };
	}

	static GameObject Camera()
	{
		GameObject cam = Obj("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	static EventSystem Events(GameObject parent)
	{
		GameObject go = Obj("EventSystem", parent);
		StandaloneInputModule module = go.AddComponent<StandaloneInputModule>();
		module.horizontalAxis = "UIHorisontal";
		module.verticalAxis = "UIVertical";
		return go.AddComponent<EventSystem>();
	}

	public static void Menu()
	{
		Engine.Load(() => {
			// LocalizedText.tsv is read from the program's own folder before anything else is
			// built; if the file is missing, File.ReadAllText throws.
			DialogueManager.DisplaySettings.localizationSettings.localizedText =
				new LocalizedTextTable(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LocalizedText.tsv")));
			// The gamma effect sits on the menu camera and is handed to MainMenu below.
			CC_BrightnessContrastGamma gamma = Camera().AddComponent<CC_BrightnessContrastGamma>();
			EventSystem eventSystem = Events(null);
			Sound();
			Obj("StatsAndAchievements").AddComponent<StatsAndAchievements>();

			// GameSaver is made as a prefab, not a scene object, with LevelManager as its child;
			// MainMenu gets the prefab itself.
			GameObject saver = Prefab("GameSaver");
			saver.AddComponent<GameSaver>();
			Obj("LevelManager", saver).AddComponent<LevelManager>();

			GameObject canvas = Obj("Menu");
			MainMenu menu = canvas.AddComponent<MainMenu>();
			menu.gammaScript = gamma;
			menu.eventSystem = eventSystem;
			menu.GameSaverObj = saver;

			// MainScreen and OptionsScreen are sibling children of the menu object. Their buttons
			// call MainMenu directly, or through lambdas that pass a fixed argument.
			GameObject main = menu.MainScreen = Obj("MainScreen", canvas);
			menu.continueBut = Btn("Continue", main, menu.LoadGame);
			menu.newGameBut = Btn("NewGame", main, menu.StartGame);
			// arenaBut takes the Button component, while continueBut and newGameBut take the
			// GameObject.
			menu.arenaBut = Btn("Arena", main, () => menu.LoadSomeLevel("Arena")).GetComponent<Button>();
			Btn("Options", main, menu.ChangeVolumeOpen);
			Btn("Credits", main, menu.ShowCredits);
			Btn("ClearSave", main, menu.ClearSave);
			Btn("Quit", main, menu.QuitGame);
			Btn("LangLeft", main, () => menu.ChangeLanguage(-1));
			menu.textLang = Label("LangLabel", main, "langName");
			menu.textLang.gameObject.AddComponent<LocalizeUIText>();
			Btn("LangRight", main, () => menu.ChangeLanguage(1));
			// The cheat buttons sit under their own object, which MainMenu receives as
			// cheatButtons.
			menu.cheatButtons = Obj("CheatButtons", main);
			Btn("Level1", menu.cheatButtons, () => menu.LoadSomeLevel("level1"));

			GameObject options = menu.ChangeVolumeScreen = Obj("OptionsScreen", canvas);
			menu.ChangeVolumeScreenFirstBut = Btn("MusicUp", options, () => menu.ChangeVolumeMus(1));
			Btn("MusicDown", options, () => menu.ChangeVolumeMus(-1));
			menu.volumeMusLine = Obj("MusicBar", options);
			Btn("SoundUp", options, () => menu.ChangeVolumeSfx(1));
			Btn("SoundDown", options, () => menu.ChangeVolumeSfx(-1));
			menu.volumeSfxLine = Obj("SoundBar", options);
			Btn("RefreshVolumes", options, menu.RefreshVolumeLines);
			Btn("Difficulty", options, menu.ChangeDifficulty);
			menu.textDiff = Label("DifficultyLabel", options, "");
			Btn("Back", options, menu.ChangeVolumeBack);
		});
	}

	/// <summary>A level. Co-op adds the second player.</summary>
	public static void Game(bool coop)
	{
		Engine.Load(() => {
			GameManager gm = Obj("GameManager").AddComponent<GameManager>();
			// weaponsToUse, the three price tables and totalLevels replace their field defaults of
			// 0, no table and 10.
			gm.ifCoopMode = coop;
			gm.weaponsToUse = 1;
			gm.prices_attack1 = new[] { 0, 100, 250, 500 };
			gm.prices_attack2 = new[] { 0, 100, 250, 500 };
			gm.prices_attack3 = new[] { 0, 100, 250, 500 };
			gm.totalLevels = 4;
			gm.Camera = Camera().AddComponent<CameraController>();
			// The camera is placed 10 units up on y, above the ground plane the helpers use.
			gm.Camera.transform.position = new Vector3(0, 10, 0);
			Sound();

			GameObject gui = Obj("GUI");
			GUIManager guiManager = gui.AddComponent<GUIManager>();
			// The level's EventSystem is a child of GUI, while the menu's is a root object.
			guiManager.eventSystem = Events(gui);
			guiManager.giu_HP = Hud(gui);
			guiManager.mindCarousel = Obj("Ring", gui).AddComponent<MindCarousel>();
			// The ring's button lists start empty and are filled as players enter zones.
			guiManager.mindCarousel.buttonS = new List<GameObject>();
			guiManager.mindCarousel.buttonS_pos = new List<Vector3>();
			// The three labels are the upgrade screen's pages. GUIManager shows one child at a
			// time and the bumpers cycle through them, so RightBumper on page 3 wraps to page 1.
			guiManager.upgradeScrPrefab = Prefab("UpgradeScreen");
			for (int i = 1; i <= 3; i++)
				Label("Page" + i, guiManager.upgradeScrPrefab, "Upgrades, page " + i);

			gm.LvlUPPrefab = Prefab("LvlUP");
			LvlUP lvlUp = gm.LvlUPPrefab.AddComponent<LvlUP>();
			lvlUp.art = gm.LvlUPPrefab.AddComponent<SpriteRenderer>();
			// Every public GameObject field of LvlUP gets its own prefab with a SpriteRenderer,
			// named combo_ plus the field name.
			foreach (System.Reflection.FieldInfo combo in typeof(LvlUP).GetFields())
				if (combo.FieldType == typeof(GameObject)) {
					GameObject picture = Prefab("combo_" + combo.Name);
					picture.AddComponent<SpriteRenderer>();
					combo.SetValue(lvlUp, picture);
				}

			// Player 1 stands at the origin and player 2 one unit back on z; the second cursor
			// exists only in co-op.
			gm.Player = Player("Player", false, 0);
			gm.targetCursor = Obj("TargetCursor");
			if (coop) {
				gm.Player2 = Player("Player2", true, -1);
				gm.targetCursor2 = Obj("TargetCursor2");
			}

			// The zones sit 5 apart along x and use radius-1 triggers, so the players start
			// outside all of them.
			Zone("LineZone", 5, "Line game", LineGame());
			Zone("DartsZone", 10, "Darts", Darts());
			Zone("NamesZone", 15, "Names", NamePicker());
			Trigger(Obj("Mirror", null, 20)).AddComponent<MirrowUpgrade>();
		});
	}

	static GameObject Hud(GameObject gui)
	{
		GameObject hud = Obj("HUD", gui);
		HealthBar bar = hud.AddComponent<HealthBar>();
		bar.hp_mask = Obj("HPMask", hud, 104).transform;
		bar.ForegroundSprite = Obj("HPFore", bar.hp_mask.gameObject).transform;
		bar.BloodCorners = Obj("BloodCorners", hud).AddComponent<Image>();
		bar.DarkCorners = Obj("DarkCorners", hud).AddComponent<Image>();
		bar.EnergyArtBG_b = Obj("EnergyBG_b", hud).transform;
		bar.EnergyArt_b = Obj("Energy_b", hud).transform;
		bar.EnergyArt_g = Obj("Energy_g", hud).transform;
		bar.EnergyArtBG_r = Obj("EnergyBG_r", hud).transform;
		bar.EnergyArt_r = Obj("Energy_r", hud).transform;
		GameObject mana = Obj("ManaBar", hud);
		mana.AddComponent<ManaBar>().ForegroundSprite = Obj("ManaFore", mana).transform;
		return hud;
	}

	static PlayerCotroller Player(string name, bool second, float z)
	{
		GameObject go = Obj(name, null, 0, z);
		PlayerCotroller player = go.AddComponent<PlayerCotroller>();
		// player_obj is the player object itself, so PlayerCotroller finds CharacterMelee on the
		// same object.
		player.player_obj = go;
		player.ifSecondPlayer = second;
		go.AddComponent<InputController>().mouseTargetObj = Obj("MouseTarget", go);
		go.AddComponent<HealthPlayer>();
		go.AddComponent<CharacterMelee>();
		// This non-trigger collider is what the zones' trigger callbacks see when the player walks
		// in.
		go.AddComponent<SphereCollider>();
		return player;
	}

	/// <summary>
	/// Gives each zone and the mirror the same trigger sphere, radius 1.
	/// </summary>
	static GameObject Trigger(GameObject go)
	{
		SphereCollider trigger = go.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 1;
		return go;
	}

	static void Zone(string name, float x, string butText, GameObject window)
	{
		CollideAndUseZone zone = Trigger(Obj(name, null, x)).AddComponent<CollideAndUseZone>();
		zone.butText = butText;
		// The button is named after the zone (DartsZone gives DartsZoneButton); the ring adds and
		// removes it by that name.
		zone.butName = name + "Button";
		zone.windowPrefab = window;
		zone.actionButPrefab = Prefab(zone.butName);
		ActionButRW but = zone.actionButPrefab.AddComponent<ActionButRW>();
		// The Button calls ActionButRW.DoIt, and the Text on the same object is the one setText
		// fills.
		zone.actionButPrefab.AddComponent<Button>().onClick.AddListener(but.DoIt);
		zone.actionButPrefab.AddComponent<Text>();
		but.button = zone.actionButPrefab;
	}

	static GameObject LineGame()
	{
		GameObject window = Prefab("LineGame");
		MiniGameLine game = window.AddComponent<MiniGameLine>();
		// The safe zone, -20..20, lies inside the red zone, -100..100.
		game.RedZone = Area("RedZone", window, -100, 100);
		game.SafeZone = Area("SafeZone", window, -20, 20);
		game.begunok = Obj("Marker", window);
		game.tryesText = Label("Tries", window, "");
		// OK calls CalcSafeZone on this window's own MiniGameLine.
		game.buttonOK = Btn("OK", window, game.CalcSafeZone);
		return window;
	}

	static GameObject Darts()
	{
		GameObject window = Prefab("Darts");
		MiniGameDarts game = window.AddComponent<MiniGameDarts>();
		// Darts has a single target area, -33..33, and no OK button or tries label.
		game.SafeZone = Area("Target", window, -33, 33);
		game.begunok = Obj("Marker", window);
		return window;
	}

	static GameObject NamePicker()
	{
		GameObject window = Prefab("NamePicker");
		MobileUI picker = window.AddComponent<MobileUI>();
		// All three name buttons call SelectName, and each carries a Text with its name.
		picker.namesBut = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			picker.namesBut[i] = Btn("Name" + (i + 1), window, picker.SelectName);
			picker.namesBut[i].AddComponent<Text>().text = new[] { "Ana", "Bo", "Cy" }[i];
		}
		// ScrollContent is a child of Scroller.
		picker.scrollObj = Obj("Scroller", window);
		picker.scrollContent = Obj("ScrollContent", picker.scrollObj);
		Btn("Back", window, picker.GoBack);
		return window;
	}
}
