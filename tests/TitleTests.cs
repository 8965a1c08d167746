/*
 * Drives the title screen through the Player host and checks its text output: the button layout,
 * the daily bonus, each button's screen and the way back, reminder notifications, the analytics
 * session and a level achievement. Coin checks build on the 5000 that a new player is seeded with.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The title screen's jobs (issue 4), played through the host.</summary>
public class TitleTests
{
	[Fact]
	public void StartShowsTheTitleButtonsWithoutLeaderboards()
	{
		string screen = new Player().screen;
		Assert.Contains("[menus: TITLE_SCREEN]", screen);
		Assert.Contains("buttons: arcadeButton (480,495) | enduranceButton (480,425) | storeButton (480,355) | optionsButton (480,285) | achievementsButton (480,215)\n", screen);
		Assert.DoesNotContain("errors", screen);
	}

	[Fact]
	public void FirstStartGivesTheDailyBonus()
	{
		Player p = new Player();
		Assert.Contains("dailyBonusMessage=dailyBonus", p.Do("wait 1"));
		// The seeded 5000 plus a 500 daily bonus gives 5500.
		Assert.Equal(5500, p.Pref("COINS"));
	}

	[Fact]
	public void SecondStartTheSameDayGivesNoBonus()
	{
		string path = Path.Combine(Path.GetTempPath(), "title-test-" + System.Guid.NewGuid() + ".prefs");
		// A first start on a fresh file grants the bonus, and quitting keeps it for the next
		// Player on this path.
		new Player(path).Do("quit");
		Player p = new Player(path);
		File.Delete(path);
		Assert.DoesNotContain("dailyBonus", p.Do("wait 1"));
		// Coins stay at 5500, so the same-day start added no second 500.
		Assert.Equal(5500, p.Pref("COINS"));
	}

	[Theory]
	[InlineData("arcadeButton", "CHARACTER_SELECT", "ARCADE")]
	[InlineData("enduranceButton", "CHARACTER_SELECT", "ENDURANCE")]
	[InlineData("storeButton", "STORE_SCREEN", "ARCADE")]
	[InlineData("optionsButton", "OPTION_SCREEN", "ARCADE")]
	[InlineData("achievementsButton", "ACHIEVEMENTS_SCREEN", "ARCADE")]
	public void TitleButtonLeadsToItsScreenAndBack(string p_button, string p_state, string p_matchType)
	{
		Player p = new Player();
		// Only the endurance button changes matchType from ARCADE.
		Assert.Contains("[menus: " + p_state + "]", p.Do("click " + p_button, "wait 1"));
		Assert.Equal(p_matchType, p.Get("MenusSceneManager", "matchType").ToString());
		// After backButton the title buttons must be laid out again at their first positions.
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("click backButton", "wait 1"));
		Assert.Contains("arcadeButton (480,495)", p.screen);
	}

	[Fact]
	public void RemindersAreScheduledAtStartAndOnPauseAndOneDeliveredGivesCoins()
	{
		Player p = new Player();
		// Three reminders are scheduled at start and three more on pause.
		Assert.Equal(3, Regex.Matches(p.screen, "notification scheduled").Count);
		Assert.Equal(3, Regex.Matches(p.Do("pause"), "notification scheduled").Count);
		Assert.Contains("notification delivered", p.Do("notify"));
		// COINS ends 1500 above the 5000 seed.
		Assert.Equal(6500, p.Pref("COINS"));
	}

	[Fact]
	public void StartBeginsTheAnalyticsSession()
	{
		Assert.Contains("analytics: session started", new Player().screen);
	}

	[Fact]
	public void ALevelTenHeroUnlocksItsAchievementAtStart()
	{
		// Avarin is set to level 10 and available but not marked as loaded, so the start must pick
		// up these prefs and unlock REACH_LVL_10, shown on screen within 0.3 seconds.
		Player p = new Player(before: b => {
			b.SetPref("AvarinIS_CHAR_LOADED_ON_PREFS", 0);
			b.SetPref("AvarinLEVEL", 10);
			b.SetPref("AvarinAVAILABLE", 1);
		});
		Assert.DoesNotContain("errors", p.screen);
		Assert.Equal(1, p.Pref("REACH_LVL_10"));
		Assert.Contains("REACH_LVL_10=REACH_LVL_10", p.Do("wait 0.3"));
	}
}
