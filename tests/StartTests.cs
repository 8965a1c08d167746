/*
 * Checks that the player's saved data is seeded on a first start and kept on a later one, by
 * running code inside the Player host before the title screen starts. CoinsAfterStartPlayerInfo
 * points PlayerPrefs at a file, loads it, runs PlayerInfo.StartPlayerInfo through reflection and
 * returns COINS, while the test shares one temp file between two Player instances.
 */
using System.IO;
using Xunit;

public class StartTests
{
	/// <summary>Loads the PlayerPrefs file and starts the player's data, before the title does anything else.</summary>
	static int CoinsAfterStartPlayerInfo(Player p, string path)
	{
		p.Set("UnityEngine.PlayerPrefs", "path", path);
		p.Call("UnityEngine.PlayerPrefs", "Load");
		object info = p.T("PlayerInfo").GetProperty("instance").GetValue(null);
		info.GetType().GetMethod("StartPlayerInfo").Invoke(info, null);
		// The loaded flag must exist after the call, on the first start and on the second.
		Assert.True((bool)p.Call("UnityEngine.PlayerPrefs", "HasKey", "IS_PLAYER_LOADED_ON_PREFS"));
		return p.Pref("COINS");
	}

	[Fact]
	public void FirstStartSeedsThePlayerAndASecondStartKeepsChangedCoins()
	{
		string path = Path.Combine(Path.GetTempPath(), "start-test-" + System.Guid.NewGuid() + ".prefs");
		int coins = 0;
		// The before callback writes coins through the captured local, so the value can be checked
		// right after construction.
		Player first = new Player(path, before: p => coins = CoinsAfterStartPlayerInfo(p, path));
		Assert.Equal(5000, coins);
		first.SetPref("COINS", 1234);
		// Quitting lets the second Player, on the same path, read 1234 instead of the seeded 5000.
		first.Do("quit");

		new Player(path, before: p => coins = CoinsAfterStartPlayerInfo(p, path));
		Assert.Equal(1234, coins);
		File.Delete(path);
	}
}
