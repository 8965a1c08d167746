/*
 * Stores per-enemy progress (an unlocked flag and a high score for each of 16 enemies) in
 * PlayerPrefs and answers fixed lookups about those enemies by a 1-based index. Every saved value
 * is keyed by the name of an EnemyInfoType member. Values are read and written through
 * GetEnemyInfo and SetEnemyInfo, and KInitialize seeds the keys once on first run. Name, group,
 * tier and level come from the index in code, while HP, damage and experience come from
 * GeneralBalancing lists. The two achievement checks scan all 16 stored flags or scores and unlock
 * through AchievementsManager only when none of them is zero.
 */
using UnityEngine;
using System;

public class EnemyInfo : MonoBehaviour
{
	//--------------------------------------
	// INITIALIZATION
	//--------------------------------------	
	
	private static EnemyInfo _instance;
	
	// a reference to this instance
	public static EnemyInfo instance 
	{
	    // The component is created lazily, as a new GameObject carrying this component. This
	    // happens on first access, and again after the component has been destroyed, because
	    // Unity's == null is then true.
	    get 
		{
	    	if(_instance == null) 
	       	{
	        	_instance = new GameObject("EnemyInfo", typeof(EnemyInfo)).GetComponent<EnemyInfo>();
	    	}
	    	
			return _instance;
		}
	}
	
	public void KInitialize()
	{
		// The marker key makes seeding run once per saved profile. It is tested with HasKey rather
		// than by its value, so later calls leave stored progress untouched.
		if(!PlayerPrefs.HasKey(EnemyInfoType.IS_ENEMY_LOADED_ON_PREFS.ToString()))
		{
			PlayerPrefs.SetInt(EnemyInfoType.IS_ENEMY_LOADED_ON_PREFS.ToString(),1);
	
			//load enemies' bool
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY1_UNLOCKED.ToString(),1);
			// Enemies 2 to 16 start locked (0), while enemy 1, set just above, starts unlocked.
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY2_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY3_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY4_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY5_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY6_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY7_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY8_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY9_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY10_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY11_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY12_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY13_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY14_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY15_UNLOCKED.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY16_UNLOCKED.ToString(),0);
			
			//load enemies' highscore
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY1_HIGHSCORE.ToString(),0);
			// Like enemy 1 above, every high score starts at 0, which
			// CheckAchievementFinishArcadeMode reads as not yet done.
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY2_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY3_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY4_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY5_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY6_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY7_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY8_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY9_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY10_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY11_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY12_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY13_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY14_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY15_HIGHSCORE.ToString(),0);
			PlayerPrefs.SetInt(EnemyInfoType.ENEMY16_HIGHSCORE.ToString(),0);
		}
	}
	
	//--------------------------------------
	// ENUMs
	//--------------------------------------
	
	public enum EnemyInfoType
	{
		/// <summary>
		/// Member names are the PlayerPrefs keys (via ToString), so renaming one orphans saved
		/// data. The ENEMYn_HIGHSCORE pattern must also stay, because GetEnemyHighScore builds it
		/// as a string.
		/// </summary>
		IS_ENEMY_LOADED_ON_PREFS, ENEMY1_UNLOCKED, ENEMY2_UNLOCKED, ENEMY3_UNLOCKED, ENEMY4_UNLOCKED, ENEMY5_UNLOCKED, ENEMY6_UNLOCKED, ENEMY7_UNLOCKED, ENEMY8_UNLOCKED,
		ENEMY9_UNLOCKED, ENEMY10_UNLOCKED, ENEMY11_UNLOCKED, ENEMY12_UNLOCKED, ENEMY13_UNLOCKED, ENEMY14_UNLOCKED, ENEMY15_UNLOCKED, ENEMY16_UNLOCKED,
		ENEMY1_HIGHSCORE, ENEMY2_HIGHSCORE, ENEMY3_HIGHSCORE, ENEMY4_HIGHSCORE, ENEMY5_HIGHSCORE, ENEMY6_HIGHSCORE, ENEMY7_HIGHSCORE, ENEMY8_HIGHSCORE, ENEMY9_HIGHSCORE,
		ENEMY10_HIGHSCORE, ENEMY11_HIGHSCORE, ENEMY12_HIGHSCORE, ENEMY13_HIGHSCORE, ENEMY14_HIGHSCORE, ENEMY15_HIGHSCORE, ENEMY16_HIGHSCORE
	}
	
	//--------------------------------------
	// METHODS
	//--------------------------------------
	
	public int GetEnemyInfo(EnemyInfoType p_infoType)
	{
		// PlayerPrefs.GetInt returns 0 for a key that was never set, so before KInitialize every
		// enemy reads as locked with a score of 0.
		return PlayerPrefs.GetInt(p_infoType.ToString());
	}
	
	//--------------------------------------
	
	public void SetEnemyInfo(EnemyInfoType p_infoType, int p_value)
	{
		// Writes straight to PlayerPrefs with no range or value check.
		PlayerPrefs.SetInt(p_infoType.ToString(),p_value);
	}
	
	//--------------------------------------
	
	public string GetEnemyName(int p_enemyIndex)
	{
		// Indices fall into five groups of three (1–3, 4–6, 7–9, 10–12, 13–15). Every other value,
		// including 16, 0 and negatives, lands in the final branch.
		if(p_enemyIndex >= 1 && p_enemyIndex <= 3)
		{
			return "Blubot";
		}
		else if(p_enemyIndex >= 4 && p_enemyIndex <= 6)
		{
			return "FloorStormer";
		}
		else if(p_enemyIndex >= 7 && p_enemyIndex <= 9)
		{
			return "Mechilopod";
		}
		else if(p_enemyIndex >= 10 && p_enemyIndex <= 12)
		{
			return "Galborg";
		}
		else if(p_enemyIndex >= 13 && p_enemyIndex <= 15)
		{
			return "Dragek";
		}
		else
		{
			return "Crusherk";
		}
	}
	
	//--------------------------------------
	
	public string GetEnemyWeakness(int p_enemyIndex)
	{
		// Uses the same three-wide groups as GetEnemyName, each mapped to the next weapon number
		// (1–3 gives Weapon2, 13–15 gives Weapon6). Index 16 and out-of-range indices get "None".
		if(p_enemyIndex >= 1 && p_enemyIndex < 4)
		{
			return "Weapon2";
		}
		else if(p_enemyIndex >= 4 && p_enemyIndex < 7)
		{
			return "Weapon3";
		}
		else if(p_enemyIndex >= 7 && p_enemyIndex < 10)
		{
			return "Weapon4";
		}
		else if(p_enemyIndex >= 10 && p_enemyIndex < 13)
		{
			return "Weapon5";
		}
		else if(p_enemyIndex >= 13 && p_enemyIndex < 16)
		{
			return "Weapon6";
		}
		else
		{
			return "None";
		}
	}
	
	//--------------------------------------
	
	public string GetEnemyTripleWeakness(int p_enemyIndex)
	{
		// Shifted one weapon further than the method above, wrapping so that group 13–15 gets
		// Weapon1. Index 16 and out-of-range values again get "None".
		if(p_enemyIndex >= 1 && p_enemyIndex < 4)
		{
			return "Weapon3";
		}
		else if(p_enemyIndex >= 4 && p_enemyIndex < 7)
		{
			return "Weapon4";
		}
		else if(p_enemyIndex >= 7 && p_enemyIndex < 10)
		{
			return "Weapon5";
		}
		else if(p_enemyIndex >= 10 && p_enemyIndex < 13)
		{
			return "Weapon6";
		}
		else if(p_enemyIndex >= 13 && p_enemyIndex < 16)
		{
			return "Weapon1";
		}
		else
		{
			return "None";
		}
	}
	
	//--------------------------------------
	
	public int GetEnemyTier(int p_enemyIndex)
	{
		// Index 16 is special-cased because 16 % 3 is 1, which would otherwise give tier 1.
		if(p_enemyIndex == 16)
		{
			return 3;
		}
		else 
		{
			// This is the position within a group of three: 4 % 3 = 1, 5 % 3 = 2 and 6 % 3 = 0.
			// The zero is turned into 3 below, so tiers run 1, 2, 3 within each group.
			int l_tier = p_enemyIndex%3;
			
			if(l_tier == 0)
			{
				l_tier = 3;
			}
			
			return l_tier;
		}
	}
	
	//--------------------------------------
	
	public int GetEnemyHighScore(int p_enemyIndex)
	{
		// Builds the key name from the index, so 7 gives ENEMY7_HIGHSCORE. Enum.Parse throws
		// ArgumentException for an index with no matching member, such as 0 or 17.
		return GetEnemyInfo((EnemyInfoType)Enum.Parse(typeof(EnemyInfoType), "ENEMY" + p_enemyIndex.ToString() + "_HIGHSCORE"));
	}
	
	//--------------------------------------
	
	public void SetEnemyHighScore(int p_enemyIndex, int p_value)
	{
		// Builds the key the same way as GetEnemyHighScore and throws for the same unknown
		// indices.
		SetEnemyInfo((EnemyInfoType)Enum.Parse(typeof(EnemyInfoType), "ENEMY" + p_enemyIndex.ToString() + "_HIGHSCORE"), p_value);
	}
	
	//--------------------------------------
	
	public int GetEnemyLevel(int p_enemyIndex)
	{
		// Fixed table for indices 1–16; any other index falls to default and gets level 1, the
		// same as enemy 1.
		switch(p_enemyIndex)
		{
		case 1:
			return	1;
		case 2:
			return	6;
		case 3:
			return	10;
		case 4:
			return	12;
		case 5:
			return	15;
		case 6:
			return	17;
		case 7:
			return	20;
		case 8:
			return	21;
		case 9:
			return	22;
		case 10:
			return	24;
		case 11:
			return	26;
		case 12:
			return	28;
		case 13:
			return	30;
		case 14:
			return	33;
		case 15:
			return	35;
		case 16:
			return	40;
		default :
			return	1;
		}
	}
	
	//--------------------------------------
	
	public int GetEnemyHP(int p_enemyIndex)
	{
		// The lists are 0-based, so enemy index 1 reads element 0 and index 16 reads element 15.
		return GeneralBalancing.EnemyHealthPointsList[p_enemyIndex - 1];
	}
	
	//--------------------------------------
	
	public float GetEnemyDamage(int p_enemyIndex)
	{
		// Uses the same 1-based to 0-based shift as GetEnemyHP.
		return GeneralBalancing.EnemyAttackDamageList[p_enemyIndex - 1];
	}
	
	//--------------------------------------
	
	public int GetEnemyExpAward(int p_enemyIndex)
	{
		// Uses the same 1-based to 0-based shift as GetEnemyHP.
		return GeneralBalancing.EnemyEXPAwardList[p_enemyIndex - 1];
	}
	
	//--------------------------------------
	
	public void CheckAchievementUnlockAllOpponents()
	{
		// Skips the scan when the achievement is already unlocked. Otherwise it returns at the
		// first enemy whose stored flag is 0, so any nonzero value counts as unlocked, and all 16
		// must pass before UnlockAchievement is called.
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_OPPONENTS))
		{
			if(GetEnemyInfo(EnemyInfoType.ENEMY1_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY2_UNLOCKED) == 0)
			{
				return;
			}
			
			if(GetEnemyInfo(EnemyInfoType.ENEMY3_UNLOCKED) == 0)
			{
				return;
			}
			
			if(GetEnemyInfo(EnemyInfoType.ENEMY4_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY5_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY6_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY7_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY8_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY9_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY10_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY11_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY12_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY13_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY14_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY15_UNLOCKED) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY16_UNLOCKED) == 0)
			{
				return;
			}
			
			AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.UNLOCK_ALL_OPPONENTS);
		
		}
	}
	
	//--------------------------------------
	
	public void CheckAchievementFinishArcadeMode()
	{
		// Runs the same early-return scan as the unlock check, but over high scores: a score of 0
		// for any of the 16 enemies means the mode is not finished.
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.FINISH_ARCADE_MODE))
		{
			if(GetEnemyInfo(EnemyInfoType.ENEMY1_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY2_HIGHSCORE) == 0)
			{
				return;
			}
			
			if(GetEnemyInfo(EnemyInfoType.ENEMY3_HIGHSCORE) == 0)
			{
				return;
			}
			
			if(GetEnemyInfo(EnemyInfoType.ENEMY4_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY5_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY6_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY7_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY8_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY9_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY10_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY11_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY12_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY13_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY14_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY15_HIGHSCORE) == 0)
			{
				return;
			}
			if(GetEnemyInfo(EnemyInfoType.ENEMY16_HIGHSCORE) == 0)
			{
				return;
			}
			
			Debug.Log("Finish Arcade Mode");
			AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.FINISH_ARCADE_MODE);
			
		}
	}
	
	//--------------------------------------
	
	
}
