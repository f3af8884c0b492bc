/*
 * Drives the game and coop scenes with Play's typed commands and checks the HUD, movement, combat,
 * menus and mini-games, sometimes by setting GameManager fields directly and calling its methods.
 * Each test calls Start first, which wipes PlayerPrefs and rebuilds the scene, so no test depends
 * on another.
 */
using InControl;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	[Fact]
	public void HealthBarFollowsHealthExperienceAndWeapons()
	{
		Start("game");
		Do("set Player.HealthPlayer.CurrentHealth 15", "wait 0.02");
		Assert.Equal(0.5f, Get<UnityEngine.UI.Image>("BloodCorners").color.a, 3);
		Assert.Equal(104 - 754 * 0.85f, Obj("HPMask").transform.localPosition.x, 2);
		Do("set GameManager.GameManager.expa_Attack1 50", "set GameManager.GameManager.levelOf_Attack2 3", "set GameManager.GameManager.weaponsToUse 2");
		// The fields were set directly, so the HUD is refreshed by hand: 50 experience at level 0
		// shows the blue bar at 0.5, the cost of 100 the mirror test also uses; level 3 shows the
		// green bar full; two weapons show the red bar.
		Gm.hpBar.UpdateAllExpa();
		Gm.hpBar.CheckOpenWeapons();
		Assert.Equal(0.5f, Obj("Energy_b").transform.localScale.x);
		Assert.Equal(1f, Obj("Energy_g").transform.localScale.x);
		Assert.True(Obj("Energy_r").activeSelf);
		Do("set GameManager.GameManager.IfRealWorld true");
		Gm.hpBar.HideBloodCorners();
		Assert.False(Get<UnityEngine.UI.Image>("BloodCorners").enabled);
	}

	[Fact]
	public void ManaBarIsTheManaFraction()
	{
		Start("game");
		Do("set GameManager.GameManager.manaNow 15", "wait 0.02");
		// 15 of the 60 that the dash test divides by gives 0.25.
		Assert.Equal(0.25f, Obj("ManaFore").transform.localScale.x);
	}

	[Fact]
	public void ActionSetFollowsPadsAndCoop()
	{
		Start("game");
		Do("key d 10");
		Assert.Equal(1f, Obj("Player").transform.position.x, 3);

		// In "game 1" pad 1 drives Player, and using it hides the cursor; any key press switches
		// back to keyboard mode and shows the cursor again.
		Start("game 1");
		Do("pad 1 LeftStickRight 10");
		Assert.Equal(1f, Obj("Player").transform.position.x, 3);
		Assert.True(Gm.ifGamepad);
		Assert.False(Cursor.visible);
		Do("key w");
		Assert.False(Gm.ifGamepad);
		Assert.True(Cursor.visible);

		// In "coop 1" the keyboard moves Player (s gives z of -1) while pad 1 moves Player2.
		Start("coop 1");
		Do("pad 1 LeftStickRight 10", "key s 10");
		Assert.Equal(new Vector3(0, 0, -1), Obj("Player").transform.position);
		Assert.Equal(1f, Obj("Player2").transform.position.x, 3);

		// In "coop 2" pad 2 moves Player2 and pad 1 moves Player, so pad 2 leaves Player at x 0.
		Start("coop 2");
		Do("pad 2 LeftStickRight 10");
		Assert.Equal(0f, Obj("Player").transform.position.x);
		Assert.Equal(1f, Obj("Player2").transform.position.x, 3);
		Do("pad 1 LeftStickUp 10");
		Assert.Equal(1f, Obj("Player").transform.position.z, 3);
	}

	[Fact]
	public void MovementStopsWhenLetGoAndAimFollowsTheMouse()
	{
		Start("game");
		Do("key right 10", "wait 0.2");
		Assert.Equal(1f, Obj("Player").transform.position.x, 3);
		// A mouse at (1920, 540) puts the aim target two units right and the free aim vector along
		// +x.
		Do("mouse 1920 540");
		Assert.Equal(2f, Obj("MouseTarget").transform.localPosition.x, 3);
		Assert.Equal(Vector3.right.x, Gm.FreeTargetVector.x, 3);
	}

	[Fact]
	public void PauseStopsEverythingAndAttacksNeedTheirWeapons()
	{
		Start("game");
		CharacterMelee melee = Get<CharacterMelee>();
		Do("key escape", "key d 10", "key mouse 2");
		Assert.True(Gm.Paused);
		Assert.Equal(0f, Obj("Player").transform.position.x);
		Assert.Equal("", melee.combosRuleNow);
		// Mouse 1 adds nothing here, so the combo is X from mouse 0 and then Y from left shift.
		Do("key escape", "key mouse 1", "key mouse 0", "key left shift");
		Assert.Equal("XY", melee.combosRuleNow);
		// Each "wait 1" lets the previous combo expire. With weaponsToUse at 0, mouse 0 is ignored
		// but mouse 2 still starts a Y combo.
		Do("wait 1", "set GameManager.GameManager.weaponsToUse 0", "key mouse 0", "key mouse 2");
		Assert.Equal("Y", melee.combosRuleNow);
		Do("wait 1", "set GameManager.GameManager.weaponsToUse 2", "key mouse 1");
		Assert.Equal("B", melee.combosRuleNow);
	}

	[Fact]
	public void DashAndFinisherMagic()
	{
		Start("game");
		Do("key d+space");
		Assert.Equal(3.1f, Obj("Player").transform.position.x, 3);
		// Without XXA, the X X space finisher leaves mana at 60. With XXA it costs 20, resets
		// comboNum, and the bar shows 40/60.
		Do("key mouse 0", "wait 0.3", "key mouse 0", "key space");
		Assert.Equal(60, Gm.manaNow);
		Do("wait 1", "set GameManager.GameManager.XXA true", "key mouse 0", "wait 0.3", "key mouse 0", "key space", "wait 0.02");
		Assert.Equal(40, Gm.manaNow);
		Assert.Equal(0, Get<CharacterMelee>().comboNum);
		Assert.Equal(40f / 60, Obj("ManaFore").transform.localScale.x, 3);
	}

	[Fact]
	public void UpgradeScreenOpensPagesAndShuts()
	{
		Start("game");
		// From page 2, two presses of a land on page 3, so paging wraps around; tab opens and
		// closes the screen and toggles InDialogueZone.
		Do("key tab");
		Assert.True(Gm.Player.BehaviorState.InDialogueZone);
		Do("key d");
		Assert.True(Obj("Page2").activeSelf);
		Do("key a", "key a");
		Assert.True(Obj("Page3").activeSelf);
		Do("key tab");
		Assert.Null(GUIManager.Instance.upgradeScr);
		Assert.False(Gm.Player.BehaviorState.InDialogueZone);
	}

	[Fact]
	public void RingShowsTheZonesButtonsAndTheirWindowsCloseWithAOrB()
	{
		// With both players in range, the ring puts darts at +300 and line at -300 and selects the
		// line button.
		Start("coop 2");
		Do("pad 2 LeftStickRight 90", "key d 40");
		Assert.Equal(300f, Obj("DartsZoneButton").transform.localPosition.x, 3);
		Assert.Equal(-300f, Obj("LineZoneButton").transform.localPosition.x, 3);
		Assert.Equal("LineZoneButton", Selected.name);

		// While Player2 has the line game open, attacks and tab are ignored, the button hides, and
		// the event system reads the in-dialog horizontal axis.
		Do("click LineZoneButton", "key mouse 0", "key tab");
		Assert.NotNull(Obj("LineGame"));
		Assert.True(Gm.Player2.BehaviorState.InDialogueZone);
		Assert.Equal("", Get<CharacterMelee>().combosRuleNow);
		Assert.Null(GUIManager.Instance.upgradeScr);
		Assert.False(Obj("LineZoneButton").activeSelf);
		Assert.Equal("UIHorisontalInDialog", Get<UnityEngine.EventSystems.StandaloneInputModule>().horizontalAxis);
		Do("key space");
		Assert.Null(Obj("LineGame"));
		Assert.True(Obj("LineZoneButton").activeSelf);
		Assert.Equal("UIHorisontal", Get<UnityEngine.EventSystems.StandaloneInputModule>().horizontalAxis);
		Do("click DartsZoneButton", "pad 2 Action2");
		Assert.Null(GUIManager.Instance.popUpScr);

		// Walking out of the line zone removes its button while the darts button stays.
		Do("key d 30");
		Assert.Null(Obj("LineZoneButton"));
		Assert.Equal(300f, Obj("DartsZoneButton").transform.localPosition.x, 3);
	}

	[Fact]
	public void NamePickerGoesToTheScrollerAndBack()
	{
		Start("game");
		// Name2 swaps the list for the scroller; Back returns with Name1 selected, and a second
		// Back closes the picker.
		Do("key d 150", "click NamesZoneButton", "click Name2");
		Assert.False(Obj("Name1").activeSelf);
		Assert.True(Obj("Scroller").activeSelf);
		Do("click Back");
		Assert.True(Obj("Name2").activeSelf);
		Assert.Equal("Name1", Selected.name);
		Do("click Back");
		Assert.Null(Obj("NamePicker"));
	}

	[Fact]
	public void LineGameCountsGoodTriesInsideTheSafeZone()
	{
		Start("game");
		Do("key d 40", "click", "click OK", "click OK");
		Assert.Equal("1/3    33.333336%", Text("Tries"));
		// Polls up to 200 waits of 0.02 until the marker passes 40, checking that it stays within
		// ±104, and then presses OK.
		for (int i = 0; i < 200; i++) {
			float x = Obj("Marker").transform.localPosition.x;
			Assert.InRange(x, -104f, 104f);
			if (x > 40)
				break;
			Do("wait 0.02");
		}
		Do("click OK");
		Assert.Equal("2/3    33.333336%", Text("Tries"));
		Do("wait 0.02", "click OK", "wait 0.02", "click OK");
		Assert.Equal("3/3    33.333336%", Text("Tries"));
	}

	[Fact]
	public void DartsMarkerMovesAndAThrowPrintsItsDistance()
	{
		Start("game");
		Do("key d 100", "click");
		float x = Obj("Marker").transform.localPosition.x;
		Do("key left 5");
		Assert.InRange(Obj("Marker").transform.localPosition.x, x - 16, x - 4);
		// The printed distance is parsed with the invariant culture so it does not depend on the
		// process's culture settings. It must match the marker's distance from the origin within
		// 1.5.
		float thrown = float.Parse(Printed("key left ctrl"), System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(thrown - Obj("Marker").transform.localPosition.magnitude, -1.5f, 1.5f);
	}

	[Fact]
	public void MirrorRaisesAffordableAttacksAndShowsTheLevelUp()
	{
		Start("game");
		Do("key d 190", "set GameManager.GameManager.expa_Attack1 90", "key space");
		Assert.Equal(0, Gm.levelOf_Attack1);
		// 120 buys level 1 for 100 and leaves 20, which the bar shows out of 250; attack 3 at
		// exactly 100 also rises, attack 2 stays at 0, and the level-up sound, combo_XXA and a
		// LvlUP that is gone after 1.2 seconds follow.
		Do("set GameManager.GameManager.expa_Attack1 120", "set GameManager.GameManager.expa_Attack3 100");
		string printed = Printed("key space", "wait 0.02");
		Assert.Equal(1, Gm.levelOf_Attack1);
		Assert.Equal(20, Gm.expa_Attack1);
		Assert.Equal(0, Gm.levelOf_Attack2);
		Assert.Equal(1, Gm.levelOf_Attack3);
		Assert.Equal(20f / 250, Obj("Energy_b").transform.localScale.x, 3);
		Assert.Contains("snd_levelUp", printed);
		Assert.NotNull(Obj("combo_XXA"));
		Do("wait 1.2");
		Assert.Null(Obj("LvlUP"));
	}

	[Fact]
	public void OnlyThePlayerWhoPressedAFinishesTheMirror()
	{
		Start("coop 1");
		// Both players stand at the mirror. The pad's Action1 while space is held must not finish
		// it; the level rises only when space is released.
		Do("key d 190", "pad 1 LeftStickRight 190", "set GameManager.GameManager.expa_Attack1 100");
		Input.SetKey("space", true);
		Do("wait 0.02", "pad 1 Action1");
		int levelAfterTheOtherLetGo = Gm.levelOf_Attack1;
		Input.SetKey("space", false);
		Do("wait 0.02");
		Assert.Equal(0, levelAfterTheOtherLetGo);
		Assert.Equal(1, Gm.levelOf_Attack1);
	}

	[Fact]
	public void ComboGrowsThenStartsOverAfterItsWindowOrAThirdHit()
	{
		Start("game");
		CharacterMelee melee = Get<CharacterMelee>();
		// X then Y builds XY; 0.4 later the player waits for the next hit, and 0.6 after that
		// comboNum is back to 0.
		Do("key mouse 0", "wait 0.3", "key left shift");
		Assert.Equal("XY", melee.combosRuleNow);
		Assert.True(Gm.Player.BehaviorState.MeleeAttacking);
		Do("wait 0.4");
		Assert.True(Gm.Player.BehaviorState.isWaitingForNextAttack);
		Do("wait 0.6");
		Assert.Equal(0, melee.comboNum);
		Do("key mouse 0", "key mouse 0", "key mouse 0");
		Assert.Equal(3, melee.comboNum);
		Do("wait 0.4");
		Assert.Equal("", melee.combosRuleNow);
	}

	[Fact]
	public void CheckComboLevelsOpensOneComboPerLevelOnce()
	{
		Start("game");
		// Attack 1 at level 2 and attack 3 at level 1 open XXB, XXA and YXX but not BBA and spawn
		// two LvlUP objects. A second call opens nothing new, so the count stays 2.
		Gm.levelOf_Attack1 = 2;
		Gm.levelOf_Attack3 = 1;
		Gm.CheckComboLevels();
		Assert.True(Gm.XXB && Gm.XXA && Gm.YXX);
		Assert.False(Gm.BBA);
		Do("wait 0.02");
		Assert.Equal(2, Object.FindObjectsOfType<LvlUP>().Length);
		Gm.CheckComboLevels();
		Do("wait 0.02");
		Assert.Equal(2, Object.FindObjectsOfType<LvlUP>().Length);
	}
}
