/*
 * Keeps twelve achievement flags saved in PlayerPrefs, each stored as 0 or 1 under its enum
 * member's name, and mirrors them in the achievements dictionary. The singleton is created on
 * first access, and KInitialize must run before UnlockAchievement because it fetches the scene
 * object named "AchievementsReferences" that holds the popup sprites and anchor transforms.
 * Unlocking writes the flag and shows a message and the achievement's sprite at their anchors.
 * After 0.7 seconds it tweens both off screen over 0.8 seconds and hides them when the sprite's
 * tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager : MonoBehaviour 
{
	#region Enums

	/// <summary>
	/// Member order matters: KInitialize casts 0 to 11 to this enum, and UnlockAchievement picks
	/// the sprite by a member's integer value. Renaming a member changes its saved PlayerPrefs key.
	/// </summary>
	public enum AchievementType
	{
		UNLOCK_ALL_CHARACTERS,
		UNLOCK_ALL_OPPONENTS,
		UNLOCK_ALL_ARENAS,
		UNLOCK_ALL_CONTENT,
		CREATE_A_COMBO,
		EIGHT_SIDED_SHAPE,
		DEFEAT_LVL_3_OPPONENT,
		FINISH_ARCADE_MODE,
		TEN_MINS_IN_ENDURANCE,
		REACH_LVL_10,
		REACH_LVL_20,
		REACH_LVL_30
	}

	#endregion

	AchievementsUnlockReferences _unlockRefs;
	UISprite _unlockedMessage;
	Transform _achievementSpriteTransf;
	Transform _unlockedAchivementTransf;
	Transform _outOfScreenTransf;
	static AchievementsManager _instance;

	public Dictionary<AchievementType, int> achievements;

	public static AchievementsManager instance
	{
		get
		{
			if(_instance == null)
			{
				// The first access creates a new GameObject with this component and caches it;
				// later accesses return the cached one.
				_instance = new GameObject("AchievementsManager", typeof(AchievementsManager)).GetComponent<AchievementsManager>();
			}

			return _instance;
		}
	}

	public void KInitialize ()
	{
		_unlockRefs = GameObject.Find("AchievementsReferences").GetComponent<AchievementsUnlockReferences>();
		_unlockedMessage = _unlockRefs.unlockedMessage;
		_achievementSpriteTransf = _unlockRefs.achievementSpriteTransf;
		_unlockedAchivementTransf = _unlockRefs.unlockedAchivementTransf;
		_outOfScreenTransf = _unlockRefs.outOfScreenTransf;
		achievements = new Dictionary<AchievementType, int>();

		// The bound 12 matches the enum's member count, and each missing key is written as 0 so
		// that every flag exists in PlayerPrefs.
		for(int i = 0; i < 12; i++)
		{
			string key = ((AchievementType)i).ToString();

			if(!PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetInt(key, 0);
			}

			achievements.Add((AchievementType)i, PlayerPrefs.GetInt(key));
		}
	}

	public bool CheckIfAchievementIsUnlocked(AchievementType p_type)
	{
		// Reads PlayerPrefs rather than the dictionary, so it does not depend on KInitialize; any
		// nonzero value counts as unlocked.
		int unlocked = PlayerPrefs.GetInt(p_type.ToString());

		if(unlocked == 0) return false;
		return true;
	}

	public void UnlockAchievement(AchievementType p_type)
	{
		PlayerPrefs.SetInt(p_type.ToString(), 1);
		achievements[p_type] = 1;

		_unlockRefs.unlockedMessage.enabled = true;
		_unlockRefs.unlockedMessage.transform.position = _unlockedAchivementTransf.position;
		// The sprite is chosen by the enum's integer value, so CREATE_A_COMBO (4) uses list
		// element 4.
		UISprite achievementSprite = _unlockRefs.unlockAchievementsSprites[(int)p_type];
		achievementSprite.enabled = true;
		achievementSprite.transform.position = _achievementSpriteTransf.position;
		
		// Both tweens start from wherever the message and the sprite are when the delay ends.
		KTimer.WaitSeconds(0.7f, ()=>
		                   {
			KTween.Vector3To(
				_unlockedMessage.transform.position, 
				_outOfScreenTransf.position,
				0.8f,
				KTweenEase.CUBIC_OUT,
				(Vector3 p_pos)=>{
					_unlockedMessage.transform.position = p_pos;
				}
			);

			KTween.Vector3To(
				achievementSprite.transform.position,
				_outOfScreenTransf.position,
				0.8f,
				KTweenEase.CUBIC_OUT,
				(Vector3 p_pos)=>{
					achievementSprite.transform.position = p_pos;
				}
			).onFinished += ()=>{
				_unlockedMessage.enabled = false;
				achievementSprite.enabled = false;
			};
		});
	}
}
