/*
 * Drives the main menu: music, saved-state display, language and difficulty labels, volume steps,
 * and the scene each button loads after its fade. Start wipes PlayerPrefs, while Start2 rebuilds
 * the menu on the current prefs and language so that saved values can be checked. Quit is tested
 * in a separate process because it ends the process.
 */
using System.Diagnostics;
using System.IO;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void StartPlaysMusicAndShowsSavedStateInTheDetectedLanguage()
	{
		// Play.Start sets a German UI culture, so after the 0.4 wait the labels are in Deutsch.
		// With no prefs, Arena is locked, Continue is hidden, and NewGame is selected.
		Start("menu");
		Assert.Equal("mus_mainMenu", SoundManager.Instance.musicSource.clip.name);
		Assert.True(SoundManager.Instance.musicSource.loop);
		Assert.Equal(1, Obj("MusicBar").transform.localScale.x);
		Assert.False(Get<UnityEngine.UI.Button>("Arena").interactable);
		Assert.False(Obj("Continue").activeSelf);
		Assert.Equal("NewGame", Selected.name);
		Do("wait 0.4");
		Assert.Equal("Deutsch", Text("LangLabel"));
		Assert.Equal("SCHWER", Text("DifficultyLabel"));

		// A save makes Continue the selection, and HardMode_PT 1 turns the difficulty label to
		// NORMAL.
		Start("menu", ("IfArenaOpen", 1), ("HardMode_PT", 1), ("savedgame0", "SavedLevelName=\"level2\""));
		Assert.True(Get<UnityEngine.UI.Button>("Arena").interactable);
		Assert.Equal("Continue", Selected.name);
		Do("wait 0.4");
		Assert.Equal("NORMAL", Text("DifficultyLabel"));
	}

	[Fact]
	public void LanguageWithoutTextFallsBackToDefault()
	{
		Start("menu");
		// An en-US culture first picks "en", whose missing text shows the raw langName key, and
		// 0.2 later it falls back to Default.
		System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
		Localization.Language = null;
		Start2();
		Do("wait 0.2");
		Assert.Equal("en", Localization.Language);
		Assert.Equal("langName", Text("LangLabel"));
		Do("wait 0.2");
		Assert.Equal("Default", Localization.Language);
		Assert.Equal("HARD", Text("DifficultyLabel"));
	}

	/// <summary>
	/// Unlike Play.Start, this keeps PlayerPrefs, the culture and the Loaded hook as they are.
	/// </summary>
	static void Start2()
	{
		Scenes.Menu();
		Host.Run(1);
	}

	[Fact]
	public void LanguageCyclesWrapsRelabelsAndIsUsedAtTheNextStart()
	{
		// From Default, right gives es and left twice gives ko, so the list wraps; each choice is
		// saved to lang_PT and is read back at the next start.
		Start("menu", ("lang_PT", "Default"));
		Do("click LangRight");
		Assert.Equal("es", Localization.Language);
		Assert.Equal("DIFÍCIL", Text("DifficultyLabel"));
		Do("click LangLeft", "click LangLeft");
		Assert.Equal("ko", Localization.Language);
		Assert.Equal("어려움", Text("DifficultyLabel"));
		Assert.Equal("ko", PlayerPrefs.GetString("lang_PT"));
		Do("click LangRight");
		Assert.Equal("Default", Localization.Language);

		Do("click LangLeft");
		Localization.Language = null;
		Start2();
		Assert.Equal("ko", Localization.Language);
	}

	[Fact]
	public void DifficultyFlipsAndIsSaved()
	{
		Start("menu", ("lang_PT", "Default"));
		// Each click flips HardMode_PT, and the label reads NORMAL at 1 and HARD at 0.
		Do("click Options", "click Difficulty");
		Assert.Equal(1, PlayerPrefs.GetInt("HardMode_PT"));
		Assert.Equal("NORMAL", Text("DifficultyLabel"));
		Do("click Difficulty");
		Assert.Equal(0, PlayerPrefs.GetInt("HardMode_PT"));
		Assert.Equal("HARD", Text("DifficultyLabel"));
	}

	[Fact]
	public void OptionsOpenAndBackReturns()
	{
		Start("menu");
		Do("click Options");
		Assert.True(Obj("OptionsScreen").activeSelf);
		Assert.False(Obj("MainScreen").activeSelf);
		Assert.Equal("MusicUp", Selected.name);
		Do("click Back");
		Assert.True(Obj("MainScreen").activeSelf);
		Assert.False(Obj("OptionsScreen").activeSelf);
		Assert.Equal("NewGame", Selected.name);
	}

	[Fact]
	public void VolumesStepWithinZeroToOneAndAreRestored()
	{
		Start("menu");
		// Two MusicDown clicks take music from 1 to 0.8; SoundUp at 1 stays at 1, and twelve
		// SoundDown clicks stop at 0. Both values survive Start2.
		Do("click Options", "click MusicDown", "click MusicDown", "click SoundUp");
		Assert.Equal(0.8f, SoundManager.Instance.MusicVolume, 3);
		Assert.Equal(0.8f, Obj("MusicBar").transform.localScale.x, 3);
		Assert.Equal(1f, SoundManager.Instance.SfxVolume);
		for (int i = 0; i < 12; i++)
			Do("click SoundDown");
		Assert.Equal(0f, Obj("SoundBar").transform.localScale.x);

		Start2();
		Assert.Equal(0.8f, SoundManager.Instance.MusicVolume, 3);
		Assert.Equal(0f, SoundManager.Instance.SfxVolume);
	}

	[Fact]
	public void SavedVolumesReadAsFullWhereEmptyOrMissing()
	{
		// An empty saved music volume reads as 1.
		Start("menu", ("music_volume_PT", ""), ("sound_volume_PT", "0.3"));
		Assert.Equal(1f, SoundManager.Instance.MusicVolume);
		Assert.Equal(0.3f, SoundManager.Instance.SfxVolume);
	}

	[Fact]
	public void NewGameFadesKeepsSettingsResetsDialogueAndLoadsIntroOnce()
	{
		Start("menu", ("IfArenaOpen", 1), ("HardMode_PT", 1), ("music_volume_PT", "0.5"), ("savedgame0", "SavedLevelName=\"x\""));
		DialogueLua.SetItemField("item_weapon", "count", 2);
		int loads = 0;
		// This replaces the hook Play.Start installed, so it records Loaded itself and counts the
		// loads without building the scene.
		Engine.sceneLoaded = name => { loads++; Loaded = name; };
		Assert.Contains("snd_uiNewGame", Printed("click NewGame"));
		Do("wait 0.74");
		Assert.InRange(Get<CC_BrightnessContrastGamma>().brightness, -52f, -48f);
		// A second NewGame click during the fade must not start a second load: intro loads once,
		// after 2.5 seconds and before 2.8.
		Do("click NewGame", "wait 2.5");
		Assert.Null(Loaded);
		Do("wait 0.3");
		Assert.Equal("intro", Loaded);
		Assert.Equal(1, loads);
		// A new game erases only the save and the dialogue item fields; volume, arena and
		// difficulty prefs remain.
		Assert.Equal("", PlayerPrefs.GetString("savedgame0"));
		Assert.Equal("0.5", PlayerPrefs.GetString("music_volume_PT"));
		Assert.Equal(1, PlayerPrefs.GetInt("IfArenaOpen"));
		Assert.Equal(1, PlayerPrefs.GetInt("HardMode_PT"));
		Assert.Empty(DialogueLua.itemFields);
	}

	[Fact]
	public void ContinueLoadsTheSavedLevel()
	{
		Start("menu", ("savedgame0", "SavedLevelName=\"level2\" x=1"));
		// The bare click hits the selected Continue button, and Play's hook builds level2, so the
		// menu is replaced by the game.
		Do("click", "wait 3.6");
		Assert.Equal("level2", Loaded);
		Assert.NotNull(Get<GameManager>());
		Assert.Null(Get<MainMenu>());
	}

	[Fact]
	public void ArenaAndTheLevelButtonLoadWithoutResettingDialogue()
	{
		Start("menu", ("IfArenaOpen", 1));
		DialogueLua.SetItemField("item_weapon", "count", 2);
		Do("click Arena", "wait 3.6");
		Assert.Equal("Arena", Loaded);
		Assert.NotEmpty(DialogueLua.itemFields);
		Start("menu");
		Do("click Level1", "wait 3.6");
		Assert.Equal("level1", Loaded);
	}

	[Fact]
	public void CreditsLoadFromTheMenu()
	{
		Start("menu");
		Do("click Credits", "wait 3.6");
		Assert.True(SoundManager.Instance.ifCreditsFromMenu);
		Assert.Equal("credits", Loaded);
	}

	[Fact]
	public void ClearSaveWipesEverythingAndHidesContinue()
	{
		Start("menu", ("savedgame0", "SavedLevelName=\"level2\""), ("IfArenaOpen", 1));
		Assert.True(Obj("Continue").activeSelf);
		// Clearing unlocks achive_miss_0, resets IfArenaOpen and hides Continue.
		Do("click ClearSave");
		Assert.Contains("achive_miss_0", StatsAndAchievements.Instance.unlocked);
		Assert.Equal(0, PlayerPrefs.GetInt("IfArenaOpen"));
		Assert.False(Obj("Continue").activeSelf);
	}

	[Fact]
	public void QuitEndsTheProcess()
	{
		// The child gets its own temporary prefs file; the test gives it 30 seconds to exit with
		// code 0.
		var start = new ProcessStartInfo("dotnet", "Example.dll menu") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = System.AppContext.BaseDirectory };
		start.Environment["PLAYER_PREFS"] = Path.GetTempFileName();
		using (Process example = Process.Start(start)) {
			example.StandardInput.WriteLine("click Quit");
			example.StandardInput.Flush();
			Assert.True(example.WaitForExit(30000));
			Assert.Equal(0, example.ExitCode);
		}
	}
}
