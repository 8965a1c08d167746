/*
 * Stores each character's progress in PlayerPrefs under keys made of the character name followed
 * by a CharInfoType member name, so Avarin's level lives under "AvarinLEVEL". StartCharInfo fills
 * the fixed six-name roster and seeds each character's starting values once; later runs leave
 * saved values untouched. The getters and setters read and write those keys directly. The
 * level-indexed getters look up balancing tables with 1-based levels. The achievement checks read
 * the stored values and unlock through AchievementsManager, and two of them loop over the roster,
 * so StartCharInfo must have run on this instance first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharInfo : MonoBehaviour
{
	/// <summary>
	/// Each member's ToString() is part of a storage key, so renaming a member changes its key.
	/// Values saved under the old name are then no longer found, and reads return PlayerPrefs'
	/// default of 0.
	/// </summary>
	public enum CharInfoType{
		IS_CHAR_LOADED_ON_PREFS,
		AVAILABLE,
		LEVEL,
		EXP,
		SKILL_POINTS,
		HEALTH_SKILL,
		DAMAGE_SKILL,
		LUCK_SKILL,
		UPGRADE_WEAPON_1,
		UPGRADE_WEAPON_2,
		UPGRADE_OUTFIT,
		UPGRADE_ACESSORY
	}
	
	/// <summary>
	/// This field is assigned only in the instance getter. Unity's overloaded == reports a
	/// destroyed component as null, so after destruction the next access builds a fresh GameObject.
	/// </summary>
	static CharInfo _instance;
	
	/// <summary>
	/// Filled only by StartCharInfo. CheckAchievementUnlockAllContent and
	/// CheckAchievementReachLevel iterate it and rely on that call having happened.
	/// </summary>
	private List<string> charNames;
	
	public static CharInfo instance{
		get{
			if(_instance == null){
				_instance = new GameObject("CharInfo", typeof(CharInfo)).GetComponent<CharInfo>();
			}
			
			return _instance;
		}
	}
	
	public void StartCharInfo(){
		charNames = new List<string>();
		charNames.Add("Avarin");
		charNames.Add("Lyra");
		charNames.Add("Grake");
		charNames.Add("Kovar");
		charNames.Add("Netani");
		charNames.Add("Tevora");
		
		// Seeding follows the list order. Each name is handled independently, so adding a name
		// here without a branch in StartCharByName gives it the fallback values.
		foreach(string charName in charNames){
			StartCharByName(charName);
		}
	}
	
	public void StartCharByName(string p_name){
		// The marker key works only through its presence, and its stored 0 is never read here.
		// Once "AvarinIS_CHAR_LOADED_ON_PREFS" exists, every later call for Avarin skips seeding
		// and keeps the player's progress.
		if(!PlayerPrefs.HasKey(p_name + CharInfoType.IS_CHAR_LOADED_ON_PREFS.ToString())){
			PlayerPrefs.SetInt(p_name + CharInfoType.IS_CHAR_LOADED_ON_PREFS.ToString(), 0);
			
			// Avarin is the only roster name seeded as available. The others start locked at
			// preset levels and skills: Lyra 5, Grake 8, Kovar 11, Netani 15 and Tevora 18.
			if(p_name == "Avarin"){
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 1);
				PlayerPrefs.SetInt(p_name + CharInfoType.LEVEL.ToString(), 1);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 0);
			}else if(p_name == "Lyra"){
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LEVEL.ToString(), 5);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 1);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 3);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 2);
			}else if(p_name == "Grake"){
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LEVEL.ToString(), 8);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 5);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 3);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 2);
			}else if(p_name == "Kovar"){
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LEVEL.ToString(), 11);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 4);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 6);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 1);
			}else if(p_name == "Netani"){
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LEVEL.ToString(), 15);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 4);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 4);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 7);
			}else if(p_name == "Tevora"){
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LEVEL.ToString(), 18);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 6);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 6);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 6);
			}else{
				PlayerPrefs.SetInt(p_name + CharInfoType.AVAILABLE.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.HEALTH_SKILL.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.DAMAGE_SKILL.ToString(), 0);
				PlayerPrefs.SetInt(p_name + CharInfoType.LUCK_SKILL.ToString(), 0);
			}
			
			// These defaults apply to every seeded name, listed or not: zero exp, 3 skill points
			// and no upgrades.
			PlayerPrefs.SetInt(p_name + CharInfoType.EXP.ToString(), 0);
			PlayerPrefs.SetInt(p_name + CharInfoType.SKILL_POINTS.ToString(), 3);
			PlayerPrefs.SetInt(p_name + CharInfoType.UPGRADE_WEAPON_1.ToString(), 0);
			PlayerPrefs.SetInt(p_name + CharInfoType.UPGRADE_WEAPON_2.ToString(), 0);
			PlayerPrefs.SetInt(p_name + CharInfoType.UPGRADE_OUTFIT.ToString(), 0);
			PlayerPrefs.SetInt(p_name + CharInfoType.UPGRADE_ACESSORY.ToString(), 0);
		}
	}
	
	/// <summary>
	/// A key that was never written yields 0, so an unseeded or misspelled name reads as locked,
	/// level 0 with no upgrades. Names are matched case-sensitively.
	/// </summary>
	public int GetCharacterInfoByName(string p_name, CharInfoType p_infoType){
		return PlayerPrefs.GetInt(p_name + p_infoType.ToString());
	}
	
	/// <summary>
	/// No PlayerPrefs.Save call follows, so the value reaches disk only when PlayerPrefs next
	/// flushes.
	/// </summary>
	public void SetCharacterInfoByName(string p_name, CharInfoType p_infoType, int p_value){
		PlayerPrefs.SetInt(p_name + p_infoType.ToString(), p_value);
	}
	
	/// <summary>
	/// Levels are 1-based: level 1 reads element 0, and level 29 reads element 28, the cost of
	/// going from 29 to 30.
	/// </summary>
	public int GetExpToLevelUp(int p_level){
		return GeneralBalancing.CharacterEXPToLevelUpList[p_level - 1];
	}
	
	public int GetHPPerLevel(int p_level){
		return GeneralBalancing.CharacterHealthPointsPerLevelList[p_level - 1];
	}
	
	public float GetDamagePerLevel(int p_level){
		return GeneralBalancing.CharacterAttackDamagePerLevelList[p_level - 1];
	}
	
	public float GetWeaponDamagePerLevel(int p_level){
		return GeneralBalancing.ChatacterWeaponDamagePerLevelList[p_level - 1];
	}
	
	/// <summary>
	/// Any name outside the roster falls back to "Weapon1", the same weapon as Avarin.
	/// </summary>
	public string GetCharWeaponName(string p_charName){
		if(p_charName == "Avarin"){
			return "Weapon1";
		}else if(p_charName == "Lyra"){
			return "Weapon2";
		}else if(p_charName == "Grake"){
			return "Weapon3";
		}else if(p_charName == "Kovar"){
			return "Weapon4";
		}else if(p_charName == "Netani"){
			return "Weapon5";
		}else if(p_charName == "Tevora"){
			return "Weapon6";
		}else{
			return "Weapon1";
		}
	}
	
	/// <summary>
	/// The check stops at the first character whose AVAILABLE value is 0 and unlocks only when all
	/// six are nonzero. Once the achievement is unlocked, nothing is read at all.
	/// </summary>
	public void CheckAchievementUnlockAllCharacters(){
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_CHARACTERS)){
			if(GetCharacterInfoByName("Avarin", CharInfo.CharInfoType.AVAILABLE) == 0){
				return;
			}
			
			if(GetCharacterInfoByName("Lyra", CharInfo.CharInfoType.AVAILABLE) == 0){
				return;
			}
			
			if(GetCharacterInfoByName("Grake", CharInfo.CharInfoType.AVAILABLE) == 0){
				return;
			}
			
			if(GetCharacterInfoByName("Kovar", CharInfo.CharInfoType.AVAILABLE) == 0){
				return;
			}
			
			if(GetCharacterInfoByName("Netani", CharInfo.CharInfoType.AVAILABLE) == 0){
				return;
			}
			
			if(GetCharacterInfoByName("Tevora", CharInfo.CharInfoType.AVAILABLE) == 0){
				return;
			}
			
			AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.UNLOCK_ALL_CHARACTERS);
		}
	}

	/// <summary>
	/// Three other achievements must already be unlocked. After that, every roster character needs
	/// nonzero UPGRADE_WEAPON_2, UPGRADE_OUTFIT and UPGRADE_ACESSORY, and UPGRADE_WEAPON_1 is not
	/// checked.
	/// </summary>
	public void CheckAchievementUnlockAllContent(){
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_CHARACTERS)){
			return;
		}
		
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_OPPONENTS)){
			return;
		}
		
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.UNLOCK_ALL_ARENAS)){
			return;
		}
		
		foreach(string charName in charNames){
			if(GetCharacterInfoByName(charName, CharInfo.CharInfoType.UPGRADE_WEAPON_2) == 0){
				return;
			}
			
			if(GetCharacterInfoByName(charName, CharInfo.CharInfoType.UPGRADE_OUTFIT) == 0){
				return;
			}
			
			if(GetCharacterInfoByName(charName, CharInfo.CharInfoType.UPGRADE_ACESSORY) == 0){
				return;
			}
		}
		
		AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.UNLOCK_ALL_CONTENT);
	}

	/// <summary>
	/// A character counts only while available. Kovar is seeded at level 11 while locked, so he
	/// cannot unlock the level-10 achievement until his AVAILABLE value becomes nonzero.
	/// </summary>
	public void CheckAchievementReachLevel(){
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.REACH_LVL_10)){
			foreach(string charName in charNames){
				if(GetCharacterInfoByName(charName, CharInfo.CharInfoType.LEVEL) >= 10 
					&& GetCharacterInfoByName(charName, CharInfo.CharInfoType.AVAILABLE) > 0){
					AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.REACH_LVL_10);
				}
			}
		}
		
		// Each threshold is tested separately, so one call with an available level-30 character
		// unlocks all three level achievements that are still locked.
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.REACH_LVL_20)){
			foreach(string charName in charNames){
				if(GetCharacterInfoByName(charName, CharInfo.CharInfoType.LEVEL) >= 20
					&& GetCharacterInfoByName(charName, CharInfo.CharInfoType.AVAILABLE) > 0){
					AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.REACH_LVL_20);
				}
			}
		}
		
		if(!AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.REACH_LVL_30)){
			foreach(string charName in charNames){
				if(GetCharacterInfoByName(charName, CharInfo.CharInfoType.LEVEL) >= 30
					&& GetCharacterInfoByName(charName, CharInfo.CharInfoType.AVAILABLE) > 0){
					AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.REACH_LVL_30);
				}
			}
		}
	}
}
