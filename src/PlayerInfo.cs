/*
 * Keeps the player's saved progress in PlayerPrefs, with each key being the name of a
 * PlayerInfoType member. A lazily created singleton component seeds a full default profile in
 * StartPlayerInfo on the first run. That call should come before reads, because several defaults
 * are not zero: coins, the first stage, and in-game messages. Typed int, float and string getters
 * and setters wrap PlayerPrefs access for any key. Two checks compare stored values with the
 * achievement state and with the current match's largest shape.
 */
using UnityEngine;
using System;

public class PlayerInfo : MonoBehaviour
{
	public enum PlayerInfoType
	{
		IS_PLAYER_LOADED_ON_PREFS,
		COINS,
		CASH,
		IS_DOUBLE_EXP_ACTIVE,
		IS_TRIPLE_EXP_ACTIVE,
		DOUBLE_EXP_START_TIME,
		TRIPLE_EXP_START_TIME,
		DOUBLE_EXP_BONUS_HOURS,
		TRIPLE_EXP_BONUS_HOURS,
		REVIVE_POTIONS_COUNT,
		STAGE1_UNLOCKED,
		STAGE2_UNLOCKED,
		STAGE3_UNLOCKED,
		STAGE4_UNLOCKED,
		STAGE5_UNLOCKED,
		STAGE6_UNLOCKED,
		STAGE7_UNLOCKED,
		STAGE8_UNLOCKED,
		MATCH_NUMBER,
		ENDURANCE_HIGHSCORE,
		ENDURANCE_LONGEST_RUN,
		GREATEST_SHAPE_SIZE,
		DAILY_BONUS_TIME,
		WATCH_AD_TIME,
		SHOW_INGAME_MESSAGES
	}
	
	static PlayerInfo _instance;
	
	/// <summary>
	/// The first access creates a new GameObject named PlayerInfo that carries this component;
	/// later accesses return that same component.
	/// </summary>
	public static PlayerInfo instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (new GameObject("PlayerInfo", typeof(PlayerInfo))).GetComponent<PlayerInfo>();
			}
			return _instance;
		}
	}
	
	public void StartPlayerInfo()
	{
		Debug.Log(string.Format("inicia playerInfo"));
		
		// The presence of the flag key marks a seeded profile, not its value, which is seeded as
		// 0. So defaults are written only once and never overwrite existing progress.
		if (!PlayerPrefs.HasKey(PlayerInfoType.IS_PLAYER_LOADED_ON_PREFS.ToString()))
		{
			PlayerPrefs.SetInt(PlayerInfoType.IS_PLAYER_LOADED_ON_PREFS.ToString(), 0);
			// A new profile starts with 5000 coins and only stage 1 unlocked. Most other counters
			// start at 0, and in-game messages start on.
			PlayerPrefs.SetInt(PlayerInfoType.COINS.ToString(), 5000);
			PlayerPrefs.SetFloat(PlayerInfoType.CASH.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE1_UNLOCKED.ToString(), 1);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE2_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE3_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE4_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE5_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE6_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE7_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.STAGE8_UNLOCKED.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.IS_DOUBLE_EXP_ACTIVE.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.IS_TRIPLE_EXP_ACTIVE.ToString(), 0);
			PlayerPrefs.SetFloat(PlayerInfoType.DOUBLE_EXP_START_TIME.ToString(), 0);
			PlayerPrefs.SetFloat(PlayerInfoType.TRIPLE_EXP_START_TIME.ToString(), 0);
			PlayerPrefs.SetFloat(PlayerInfoType.DOUBLE_EXP_BONUS_HOURS.ToString(), 0);
			PlayerPrefs.SetFloat(PlayerInfoType.TRIPLE_EXP_BONUS_HOURS.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.REVIVE_POTIONS_COUNT.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.MATCH_NUMBER.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.GREATEST_SHAPE_SIZE.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.ENDURANCE_HIGHSCORE.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.ENDURANCE_LONGEST_RUN.ToString(), 0);
			PlayerPrefs.SetInt(PlayerInfoType.SHOW_INGAME_MESSAGES.ToString(), 1);

			// Both times are stored as DateTime strings set two days before now, a moment already
			// more than a day in the past.
			PlayerPrefs.SetString(PlayerInfoType.DAILY_BONUS_TIME.ToString(), DateTime.Now.AddDays(-2).ToString());
			PlayerPrefs.SetString(PlayerInfoType.WATCH_AD_TIME.ToString(), DateTime.Now.AddDays(-2).ToString());
		}
	}
	
	/// <summary>
	/// PlayerPrefs returns 0 (or 0f for floats) for a key that has not been written, so unseeded
	/// keys read as zero.
	/// </summary>
	public int GetPlayerInfo(PlayerInfoType p_infoType)
	{
		return PlayerPrefs.GetInt(p_infoType.ToString());
	}
	
	public float GetPlayerInfoF(PlayerInfoType p_infoType)
	{
		return PlayerPrefs.GetFloat(p_infoType.ToString());
	}
	
	public string GetPlayerInfoS(PlayerInfoType p_infoType)
	{
		return PlayerPrefs.GetString(p_infoType.ToString());
	}
	
	/// <summary>
	/// Writes straight to PlayerPrefs with no range check. Each key should be read back with the
	/// getter of the same type it was written with.
	/// </summary>
	public void SetPlayerInfo(PlayerInfoType p_infoType, int p_value)
	{
		PlayerPrefs.SetInt(p_infoType.ToString(), p_value);
	}
	
	public void SetPlayerInfoF(PlayerInfoType p_infoType, float p_value)
	{
		PlayerPrefs.SetFloat(p_infoType.ToString(), p_value);
	}
	
	public void SetPlayerInfoS(PlayerInfoType p_infoType, string p_value)
	{
		PlayerPrefs.SetString(p_infoType.ToString(), p_value);
	}
	
	/// <summary>
	/// Sets the chosen flag to 1 and stores, as a string, the time p_bonusHours from now under the
	/// matching start-time key. False selects double. For example, 2 hours at 10:00 stores 12:00 in
	/// local format.
	/// </summary>
	public void SetBonusExp(bool p_isTriple, float p_bonusHours)
	{
		if (p_isTriple)
		{
			PlayerPrefs.SetInt(PlayerInfoType.IS_TRIPLE_EXP_ACTIVE.ToString(), 1);
			PlayerPrefs.SetString(PlayerInfoType.TRIPLE_EXP_START_TIME.ToString(), System.DateTime.Now.AddHours(p_bonusHours).ToString());
		}
		else
		{
			PlayerPrefs.SetInt(PlayerInfoType.IS_DOUBLE_EXP_ACTIVE.ToString(), 1);
			PlayerPrefs.SetString(PlayerInfoType.DOUBLE_EXP_START_TIME.ToString(), System.DateTime.Now.AddHours(p_bonusHours).ToString());
		}
	}
	
	/// <summary>
	/// Works only while the achievement is still locked. It returns at the first stage flag equal
	/// to 0, so it unlocks only when all eight flags are nonzero.
	/// </summary>
	public void CheckAchievementUnlockAllArenas()
	{
		if (!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_ARENAS))
		{
			if (GetPlayerInfo(PlayerInfoType.STAGE1_UNLOCKED) == 0)
			return;
			
			if (GetPlayerInfo(PlayerInfoType.STAGE2_UNLOCKED) == 0)
			return;

			if (GetPlayerInfo(PlayerInfoType.STAGE3_UNLOCKED) == 0)
			return;

			if (GetPlayerInfo(PlayerInfoType.STAGE4_UNLOCKED) == 0)
			return;

			if (GetPlayerInfo(PlayerInfoType.STAGE5_UNLOCKED) == 0)
			return;

			if (GetPlayerInfo(PlayerInfoType.STAGE6_UNLOCKED) == 0)
			return;

			if (GetPlayerInfo(PlayerInfoType.STAGE7_UNLOCKED) == 0)
			return;
			
			if (GetPlayerInfo(PlayerInfoType.STAGE8_UNLOCKED) == 0)
			return;
			
			AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.UNLOCK_ALL_ARENAS);
			// Logs the achievement state read back right after unlocking.
			Debug.Log(AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_ARENAS));
		}
	}
	
	/// <summary>
	/// The record changes only on a strictly greater size. With 10 stored, a match size of 12
	/// writes 12, while a size of 10 leaves it unchanged.
	/// </summary>
	public void CheckGreatestShapeSize()
	{
		if (GameSceneManager.greatestShapeSizeOfTheMatch > PlayerPrefs.GetInt(PlayerInfoType.GREATEST_SHAPE_SIZE.ToString()))
		{
			Debug.Log("New Shape Record: " + GameSceneManager.greatestShapeSizeOfTheMatch);
			PlayerPrefs.SetInt(PlayerInfoType.GREATEST_SHAPE_SIZE.ToString(), GameSceneManager.greatestShapeSizeOfTheMatch);
		}
	}
}
