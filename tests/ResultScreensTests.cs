/*
 * Plays the game scene's won, lost and pause screens and checks what they show, pay and save.
 * Start sets the mode and opponent in the fresh copy before the session begins, runs any pref
 * setup, then loads the game scene as the menus do. Most tests skip the match itself: End enters a
 * result state directly, after fields such as score or match duration have been set. Boost writes
 * the two prefs that describe an experience boost, and Shows reports each missing part together
 * with the whole screen.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The won, lost and pause screens of the game scene (issue 8), played through the host.</summary>
public class ResultScreensTests
{
	/// <summary>A match of the mode against the opponent (Avarin, arena 1); prefs are set once the player exists.</summary>
	static Player Start(string p_mode, int p_enemy, Action<Player> p_prefs = null)
	{
		// The statics must be set in the new copy before the session starts, so they go in the
		// before hook.
		Player p = new Player(seed: 3, before: b => {
			b.Set("MenusSceneManager", "matchType", Enum.Parse(b.T("MatchManager+MatchType"), p_mode));
			b.Set("MenusSceneManager", "enemyIndex", p_enemy);
		});
		// Prefs are written after the player exists and before the level loads, so the scene reads
		// them.
		p_prefs?.Invoke(p);
		// As the menus do before they load the game.
		p.Set("SoundManager", "_hasLoaded", false);
		p.Call("UnityEngine.Application", "LoadLevel", 1);
		p.Do("wait 0.1");
		return p;
	}

	/// <summary>What GUIEndGameFade does once the end fade is over: the scene enters the result state.</summary>
	static string End(Player p, string p_state)
	{
		// The scene instance is reached through its static field.
		object scene = p.Get("GameSceneManager", "instance");
		scene.GetType().GetMethod("ChangeToState").Invoke(scene, new[] { Enum.Parse(p.T("GameSceneManager+State"), p_state) });
		// A short wait lets the result screen draw.
		return p.Do("wait 0.1");
	}

	static void Boost(Player p, string p_kind, double p_hoursLeft)
	{
		// The flag marks the boost active, and the stored time is the given number of hours from
		// now; a negative number gives a time in the past.
		p.SetPref("IS_" + p_kind + "_EXP_ACTIVE", 1);
		p.Call("UnityEngine.PlayerPrefs", "SetString", p_kind + "_EXP_START_TIME", DateTime.Now.AddHours(p_hoursLeft).ToString());
	}

	static void Shows(string p_screen, params string[] p_parts)
	{
		foreach (string part in p_parts)
		{
			// The message includes the whole screen, so a missing part can be read in context.
			Assert.True(p_screen.Contains(part), "no " + part + " in:\n" + p_screen);
		}
	}

	[Fact]
	public void WonShowsTheResultsAndContinuePaysAndReturnsToCharacterSelect()
	{
		Player p = Start("ARCADE", 3, q => {
			// Every opponent except 3 has high score 1, so 1234 becomes opponent 3's new high
			// score.
			q.SetPref("MATCH_NUMBER", 3);
			for (int i = 1; i <= 16; i++)
			{
				q.SetPref("ENEMY" + i + "_HIGHSCORE", i == 3 ? 0 : 1);
			}
		});
		p.Set("GameSceneManager", "score", 1234);
		p.Set("GameSceneManager", "healthBonus", 2);
		// This win earns 11 experience and 61 coins.
		Shows(End(p, "WON_MATCH_STATE"), "scoreLabel: \"1,234\"", "highScoreLabel: \"1,234\"", "expEarnedLabel: \"11\"",
		      "coinsEarnedLabel: \"61\"", "healthBonusLabel: \"2\"", "review prompt");
		Assert.Equal(1234, p.Pref("ENEMY3_HIGHSCORE"));
		Assert.Equal(1, p.Pref("DEFEAT_LVL_3_OPPONENT"));
		Assert.Equal(1, p.Pref("FINISH_ARCADE_MODE"));
		int coins = p.Pref("COINS");
		// Continue pays the coins and shows the level-up message on character select.
		Shows(p.Do("click continueButton", "wait 1"), "[menus: CHARACTER_SELECT]", "levelUpMessage");
		Assert.Equal(coins + 61, p.Pref("COINS"));
		// 11 experience covers level 1's 4 and leaves 7 at level 2.
		Assert.Equal(2, p.Pref("AvarinLEVEL"));
		Assert.Equal(7, p.Pref("AvarinEXP"));
	}

	[Fact]
	public void AfterAWonMatchCharacterSelectReachesTheStoreAndTheTitle()
	{
		Player p = Start("ARCADE", 2);
		End(p, "WON_MATCH_STATE");
		Shows(p.Do("click continueButton", "wait 1"), "[menus: CHARACTER_SELECT]");
		Shows(p.Do("click levelUpOkButton", "click storeButton", "wait 1"), "[menus: STORE_SCREEN]");
		Shows(p.Do("click backButton", "wait 1", "click backButton", "wait 1"), "[menus: TITLE_SCREEN]");
	}

	[Fact]
	public void LostArcadeRevivesWithFullHealthOrSellsPotionsAndRestarts()
	{
		Player p = Start("ARCADE", 2, q => q.SetPref("REVIVE_POTIONS_COUNT", 1));
		// Opponent 2 beats the player within 45 s. One potion is shown and can be used, and the
		// pause button is gone.
		Shows(p.Do("wait 45"), "[game: LOST_MATCH_STATE]", "titleLabel: \"Defeat\"", "revivePotsCount: \"1\"", "| useButton");
		Assert.StartsWith("no button pauseButton", p.Do("click pauseButton"));
		// Opponent 2 hits for 3 every 10 s: full health (10) lasts three more hits.
		Shows(p.Do("click useButton", "wait 35"), "[game: GAME_STATE]");
		Assert.Equal(0, p.Pref("REVIVE_POTIONS_COUNT"));
		// The second defeat comes 10 s later. Buy first shows the endurance hint instead of the
		// packs.
		string s = p.Do("wait 10", "click buyButton");
		Shows(s, "[game: LOST_MATCH_STATE]", "enduranceHintSprite=endurance-hint");
		Assert.DoesNotContain("revivePack1", s);
		Shows(p.Do("click enduranceHintOkButton", "click buyButton"), "revivePack1", "revivePack2", "revivePack3");
		// The unpaid purchase adds no potions.
		Shows(p.Do("click revivePack2"), "billing: purchase medium_revive_potion_pack (not paid)");
		Assert.Equal(0, p.Pref("REVIVE_POTIONS_COUNT"));
		// No closes the dialog and restart reloads the game scene.
		Shows(p.Do("click noButton", "click restartButton"), "load level 1");
	}

	[Fact]
	public void LostEnduranceShowsTheRunAndContinuePaysAndReturnsToTheTitle()
	{
		Player p = Start("ENDURANCE", 1);
		// The clock runs out; 65 s covers the end fade.
		string s = p.Do("wait 65");
		// The run lasted 61 s, shown as 01:01 and saved as the longest run.
		Shows(s, "titleLabel: \"Time's Up!\"", "enduranceRunTimeLabel: \"01:01\"", "enduranceLongestRunTimeLabel: \"01:01\"", "expEarnedLabel: \"1\"");
		// Endurance offers no revive.
		Assert.DoesNotContain("| useButton", s);
		Assert.Equal(61, p.Pref("ENDURANCE_LONGEST_RUN"));
		Shows(p.Do("click continueButton", "wait 1"), "[menus: TITLE_SCREEN]");
		Assert.Equal(1, p.Pref("AvarinEXP"));
	}

	[Fact]
	public void AVideoMutesTheSoundWhileItPlaysAndPays500()
	{
		Player p = Start("ARCADE", 2);
		Shows(End(p, "WON_MATCH_STATE"), "watchVideoSprite=ad-button-500-coins");
		float volumeDuringAd = -1;
		// The handler samples the sound volume at the moment the ad starts.
		p.T("VungleAndroidManager").GetEvent("onAdStartEvent").AddEventHandler(null, (Action)(() => volumeDuringAd = (float)p.Call("KSound", "GetVolume", 0)));
		int coins = p.Pref("COINS");
		// Watching pays 500, and the button moves on to the 300 offer.
		Shows(p.Do("click watchVideoButton"), "ads: video played", "watchVideoSprite=ad-button-300-coins");
		Assert.Equal(0f, volumeDuringAd);
		// The volume is back at 1 after the ad.
		Assert.Equal(1f, p.Call("KSound", "GetVolume", 0));
		Assert.Equal(coins + 500, p.Pref("COINS"));
	}

	[Fact]
	public void LikeOpensThePageAndPays1500Once()
	{
		Player p = Start("ARCADE", 1);
		// Opponent 1's tutorial is cleared first.
		p.Do("click tutorialOkButton");
		Shows(End(p, "LOST_MATCH_STATE"), "likeButton");
		int coins = p.Pref("COINS");
		string s = p.Do("click likeButton");
		Shows(s, "open URL");
		Assert.DoesNotContain("likeButton", s);
		// Liking pays 1,500 and sets the flag, which removes the button.
		Assert.Equal(coins + 1500, p.Pref("COINS"));
		Assert.Equal(1, p.Pref("HAS_LIKED"));
	}

	/// <summary>Waits for a peaked star of the kind and taps it.</summary>
	static string TapStar(Player p, string p_kind)
	{
		// Polls up to 100 times 0.2 s.
		for (int i = 0; i < 100; i++)
		{
			var m = Regex.Match(p.Do("wait 0.2"), "=" + p_kind + " \\((\\d+),(\\d+)\\)");
			// The point must also be listed as a bare "Star(Clone) (x,y)" entry, not only drawn
			// with the kind's sprite.
			if (m.Success && p.screen.Contains("Star(Clone) (" + m.Groups[1] + "," + m.Groups[2] + ")"))
			{
				return p.Do("tap " + m.Groups[1] + " " + m.Groups[2], "wait 0.3");
			}
		}
		throw new Exception("no " + p_kind + " peaked");
	}

	[Fact]
	public void PauseShowsTheBalanceTogglesMessagesAndResumesOrEnds()
	{
		Player p = Start("ARCADE", 1);
		string s = p.Do("click tutorialOkButton", "wait 3", "click pauseButton");
		// The pause screen shows the coin balance with group separators as n0 formats it, no
		// potions, and messages on.
		Shows(s, "[game: PAUSE_STATE]", "coinsLabel: \"" + p.Pref("COINS").ToString("n0") + "\"", "revivePotsLabel: \"0\"", "showTextSprite=in-game-text-on");
		Assert.DoesNotContain("Star(Clone)", s);
		// Toggling messages off saves 0.
		Shows(p.Do("click showTextButton"), "showTextSprite=in-game-text-off");
		Assert.Equal(0, p.Pref("SHOW_INGAME_MESSAGES"));
		// End session asks first, and no cancels.
		Shows(p.Do("click endSessionButton"), "okButton", "noButton");
		Assert.DoesNotContain("okButton", p.Do("click noButton"));
		Shows(p.Do("click resumeButton", "wait 0.5"), "[game: GAME_STATE]", "Star(Clone)");
		// With messages off, an asteroid hit shows no obstacle message.
		Assert.DoesNotContain("message=obstacle", TapStar(p, "asteroid"));
		p.Do("click pauseButton", "click showTextButton", "click resumeButton");
		// Turning them back on makes the next asteroid show it.
		Shows(TapStar(p, "asteroid"), "message=obstacle");
		// Ending the session returns to the title.
		Shows(p.Do("click pauseButton", "click endSessionButton", "click okButton", "wait 0.1"), "[menus: TITLE_SCREEN]");
	}

	[Fact]
	public void ContinueCarriesTheExperienceAcrossSeveralLevelsWithASkillPointEach()
	{
		// An active triple boost with an hour left.
		Player p = Start("ARCADE", 3, q => Boost(q, "TRIPLE", 1));
		int points = p.Pref("AvarinSKILL_POINTS");
		// 33 is three times the 11 of an unboosted win.
		Shows(End(p, "WON_MATCH_STATE"), "expEarnedLabel: \"33\"");
		p.Do("click continueButton");
		// 33 = 4 (level 1) + 10 (level 2) + 12 (level 3) + 7.
		Assert.Equal(4, p.Pref("AvarinLEVEL"));
		Assert.Equal(7, p.Pref("AvarinEXP"));
		Assert.Equal(points + 3, p.Pref("AvarinSKILL_POINTS"));
	}

	[Theory]
	[InlineData("ARCADE", "continueButton")]
	[InlineData("ENDURANCE", "restartButton")]
	public void TheExperienceStopsAtLevel30(string p_mode, string p_button)
	{
		// One short of two levels' experience from level 29: any award would pass level 30.
		Player p = Start(p_mode, 3, q => {
			q.SetPref("AvarinLEVEL", 29);
			q.SetPref("AvarinEXP", 54662 + 83634 - 1);
		});
		// A 600 s match raises the award.
		p.Set("GameSceneManager", "matchduration", 600f);
		End(p, p_mode == "ARCADE" ? "WON_MATCH_STATE" : "LOST_MATCH_STATE");
		// Arcade pays on continue and endurance on restart; either way the level stops at 30
		// without errors.
		Assert.DoesNotContain("errors", p.Do("click " + p_button));
		Assert.Equal(30, p.Pref("AvarinLEVEL"));
	}

	[Theory]
	[InlineData(0, 1, 22, 0, 1)]
	[InlineData(-1, 1, 11, 0, 1)]
	[InlineData(0, -1, 11, 0, 0)]
	public void ALiveBoostMultipliesTheExperienceAndAnExpiredOneClearsItsOwnFlag(int p_tripleHours, int p_doubleHours, int p_exp, int p_triple, int p_double)
	{
		// Each row gives the boosts' hours left (0 means no triple boost), the experience shown,
		// and the flags after.
		Player p = Start("ARCADE", 3, q => {
			if (p_tripleHours != 0)
			{
				Boost(q, "TRIPLE", p_tripleHours);
			}
			// A double boost alone doubles 11 to 22.
			Boost(q, "DOUBLE", p_doubleHours);
		});
		Shows(End(p, "WON_MATCH_STATE"), "expEarnedLabel: \"" + p_exp + "\"");
		Assert.Equal(p_triple, p.Pref("IS_TRIPLE_EXP_ACTIVE"));
		Assert.Equal(p_double, p.Pref("IS_DOUBLE_EXP_ACTIVE"));
	}

	[Fact]
	public void TheAdLadderPays500Then300Then100UntilTheDayIsOver()
	{
		Player p = Start("ARCADE", 2);
		End(p, "LOST_MATCH_STATE");
		// Watching four times on one screen pays 500, 300, 100 and then 100 again.
		foreach (int reward in new[] { 500, 300, 100, 100 })
		{
			int coins = p.Pref("COINS");
			p.Do("click watchVideoButton");
			Assert.Equal(coins + reward, p.Pref("COINS"));
		}
		// After the ladder, the stored ad time lies more than 23 h ahead.
		Assert.True(DateTime.Parse((string)p.Call("UnityEngine.PlayerPrefs", "GetString", "WATCH_AD_TIME")) > DateTime.Now.AddHours(23));
		// Moving it a minute into the past and reloading starts the ladder again at 500.
		p.Call("UnityEngine.PlayerPrefs", "SetString", "WATCH_AD_TIME", DateTime.Now.AddMinutes(-1).ToString());
		p.Call("UnityEngine.Application", "LoadLevel", 1);
		p.Do("wait 0.1");
		Shows(End(p, "LOST_MATCH_STATE"), "watchVideoSprite=ad-button-500-coins");
	}

	[Fact]
	public void ALaterResultScreensWatchVideoPaysTheLaddersNextStepOnce()
	{
		Player p = Start("ARCADE", 2);
		int step = 0;
		// Each round ends a fresh scene and watches once, so the ladder moves on across result
		// screens too.
		foreach ((string state, int reward) in new[] { ("WON_MATCH_STATE", 500), ("WON_MATCH_STATE", 300), ("LOST_MATCH_STATE", 100), ("LOST_MATCH_STATE", 100) })
		{
			End(p, state);
			int coins = p.Pref("COINS");
			Assert.DoesNotContain("errors", p.Do("click watchVideoButton"));
			Assert.Equal(coins + reward, p.Pref("COINS"));
			// The watched count goes 0, 1, 2, 2, since Math.Min holds it at 2.
			Assert.Equal(Math.Min(step++, 2), p.Pref("HAS_WATCHED_VIDEO"));
			// As the result screens' Restart does: a new game scene.
			p.Call("UnityEngine.Application", "LoadLevel", 1);
			p.Do("wait 0.1");
		}
	}

	[Fact]
	public void AnArcadeDefeatLeavesTheEnduranceRecordAlone()
	{
		Player p = Start("ARCADE", 2, q => q.SetPref("ENDURANCE_HIGHSCORE", 100));
		p.Set("GameSceneManager", "score", 5000);
		End(p, "LOST_MATCH_STATE");
		// An arcade defeat leaves the endurance high score unchanged.
		Assert.Equal(100, p.Pref("ENDURANCE_HIGHSCORE"));
	}

	[Fact]
	public void EverySecondDefeatShowsTheEnduranceHintFirstAndEachClickActsOnce()
	{
		// Four potions for four revives.
		Player p = Start("ARCADE", 2, q => q.SetPref("REVIVE_POTIONS_COUNT", 4));
		for (int i = 0; i < 4; i++)
		{
			string s = End(p, "LOST_MATCH_STATE");
			// The hint shows on every second defeat, when i is 1 and 3.
			Assert.Equal(i % 2 == 1, s.Contains("enduranceHintSprite=endurance-hint"));
			if (i % 2 == 1)
			{
				// While the hint shows, continue does nothing.
				Assert.DoesNotContain("load level", p.Do("click continueButton"));
				p.Do("click enduranceHintOkButton");
			}
			Shows(p.Do("click useButton"), "[game: GAME_STATE]");
			// Each revive uses one potion: 3, 2, 1, 0.
			Assert.Equal(3 - i, p.Pref("REVIVE_POTIONS_COUNT"));
		}
		p.Set("GoogleIAB", "paysForTests", true);
		End(p, "LOST_MATCH_STATE");
		// One click on pack 3 bills once.
		string bought = p.Do("click buyButton", "click revivePack3");
		Assert.Single(Regex.Matches(bought, "billing: purchase"));
		// Pack 3 adds 12 potions.
		Assert.Equal(12, p.Pref("REVIVE_POTIONS_COUNT"));
	}

	[Fact]
	public void TenEnduranceMinutesUnlockTheirAchievementAndRestartPaysTheExperience()
	{
		Player p = Start("ENDURANCE", 1);
		// A 600 s run with score 2000.
		p.Set("GameSceneManager", "matchduration", 600f);
		p.Set("GameSceneManager", "score", 2000);
		// Ten minutes show as 10:00 and earn 10 experience.
		Shows(End(p, "LOST_MATCH_STATE"), "enduranceRunTimeLabel: \"10:00\"", "highScoreLabel: \"2,000\"", "expEarnedLabel: \"10\"");
		Assert.Equal(1, p.Pref("TEN_MINS_IN_ENDURANCE"));
		Assert.Equal(2000, p.Pref("ENDURANCE_HIGHSCORE"));
		int coins = p.Pref("COINS");
		Shows(p.Do("click restartButton"), "load level 1");
		// Restart pays 100 coins.
		Assert.Equal(coins + 100, p.Pref("COINS"));
		Assert.Equal(2, p.Pref("AvarinLEVEL"));
		// 10 experience covers level 1's 4 and leaves 6 at level 2.
		Assert.Equal(6, p.Pref("AvarinEXP"));
	}
}
