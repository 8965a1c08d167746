using System.IO;
using Xunit;

public class StartTests
{
	static void StartPlayerInfo(Player p)
	{
		object info = p.T("PlayerInfo").GetProperty("instance").GetValue(null);
		info.GetType().GetMethod("StartPlayerInfo").Invoke(info, null);
	}

	[Fact]
	public void FirstStartSeedsThePlayerAndASecondStartKeepsChangedCoins()
	{
		string path = Path.Combine(Path.GetTempPath(), "start-test-" + System.Guid.NewGuid() + ".prefs");
		Player first = new Player(path);
		StartPlayerInfo(first);
		Assert.Equal(5000, first.Pref("COINS"));
		Assert.True((bool)first.Call("UnityEngine.PlayerPrefs", "HasKey", "IS_PLAYER_LOADED_ON_PREFS"));
		first.SetPref("COINS", 1234);
		first.Do("quit");

		Player second = new Player(path);
		StartPlayerInfo(second);
		Assert.Equal(1234, second.Pref("COINS"));
		File.Delete(path);
	}
}
