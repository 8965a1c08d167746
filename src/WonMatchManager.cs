/*
 * Runs the won-match results panel. On enable it reads this match's results from GameSceneManager
 * statics, updates the opponent's high score, and works out experience, with any timed boost, and
 * coins. It then fills the labels and wires the buttons. Continue writes exp, levels, skill points
 * and coins to storage and reloads scene 0. Rewarded ads pay on a per-day ladder kept in the
 * "HAS_WATCHED_VIDEO" key and the WATCH_AD_TIME value, and a like button pays a one-time bonus.
 * WonMatchState calls KInitialize, then KOnEnable, and later KOnDisable, which hides the panel
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WonMatchManager : MonoBehaviour
{
	public UIPanel wonMatchPanel;
	
	public UILabel scoreLabel;
	public UILabel highScoreLabel;
	public UILabel expEarnedLabel;
	public UILabel coinsEarnedLabel;
	public UILabel coinsLabel;
	public UILabel revivePotsLabel;
	
	public UILabel healthBonusLabel;
	public UILabel timeBonusLabel;
	public UILabel specialBonusLabel;
	public UILabel pointsBonusLabel;
	public UILabel damageBonusLabel;
	
	public CustomButton continueButton;
	public CustomButton likeButton;
	public CustomButton watchVideoButton;
	public UISprite watchVideoSprite;
	
	//variables
	int score;
	/// <summary>
	/// These values are set in KOnEnable, shown by SetLabels, and read by the continue handler when
	/// it is clicked.
	/// </summary>
	int highScore;
	int expEarned;
	int coinsEarned;
	
	int healthBonus;
	int timeBonus;
	int specialBonus;
	int pointsBonus;
	int damageBonus;

	public void KInitialize ()
	{
		score = 0;
		highScore = 0;
		expEarned = 0;
		coinsEarned = 0;
		
		healthBonus = 0;
		timeBonus = 0;
		specialBonus = 0;
		pointsBonus = 0;
		damageBonus = 0;
		
		// When the stored reward window has ended, deleting the key resets the ad ladder so the
		// next video pays 500 again. DateTime.Parse throws on text it cannot read, so
		// WATCH_AD_TIME must hold a date string.
		if(System.DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS(PlayerInfo.PlayerInfoType.WATCH_AD_TIME)) < System.DateTime.Now){
			PlayerPrefs.DeleteKey("HAS_WATCHED_VIDEO");
		}
	}

	public void KOnEnable ()
	{
		PlayerInfo.instance.CheckGreatestShapeSize();
		
		// Each subscription here is matched by an unsubscription in KOnDisable and, as a level load
		// calls no KOnDisable, in OnDestroy. Without it, repeated visits would stack handlers and pay
		// ad rewards more than once.
		VungleAndroidManager.onAdStartEvent += vungleSDKwillShowAdEvent;
		
		VungleAndroidManager.onAdEndEvent += vungleAndroidAdEnd;
		VungleAndroidManager.onVideoViewEvent += vungleAndroidDismissedVideo;
		
		score = GameSceneManager.score;
		// The stored record is updated before it is read back, so the high-score label includes
		// this match. With a stored 900 and a score of 1,200, both labels show 1,200.
		if(score > EnemyInfo.instance.GetEnemyHighScore(MenusSceneManager.enemyIndex)){
			EnemyInfo.instance.SetEnemyHighScore(MenusSceneManager.enemyIndex, score);
		}
		highScore = EnemyInfo.instance.GetEnemyHighScore(MenusSceneManager.enemyIndex);
		
		// Triple takes precedence over double when both flags are set. Once its end time (stored as
		// *_START_TIME by SetBonusExp) has passed, the award falls back to the base value and the
		// expired boost's own flag is cleared.
		if(PlayerPrefs.GetInt(PlayerInfo.PlayerInfoType.IS_TRIPLE_EXP_ACTIVE.ToString()) == 1){
			// With a base award of 40, an active triple boost gives 120. Once its end time passes
			// the match gives 40 and only the triple flag is cleared, so a still-set double flag
			// applies from the next match.
			if(System.DateTime.Now > System.DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS(PlayerInfo.PlayerInfoType.TRIPLE_EXP_START_TIME))){
				PlayerPrefs.SetInt(PlayerInfo.PlayerInfoType.IS_TRIPLE_EXP_ACTIVE.ToString(), 0);
				expEarned = EnemyInfo.instance.GetEnemyExpAward(MenusSceneManager.enemyIndex);
			}else{
				expEarned = EnemyInfo.instance.GetEnemyExpAward(MenusSceneManager.enemyIndex) * 3;
			}
		}else{
			if(PlayerPrefs.GetInt(PlayerInfo.PlayerInfoType.IS_DOUBLE_EXP_ACTIVE.ToString()) == 1){
				if(System.DateTime.Now > System.DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS(PlayerInfo.PlayerInfoType.DOUBLE_EXP_START_TIME))){
					PlayerPrefs.SetInt(PlayerInfo.PlayerInfoType.IS_DOUBLE_EXP_ACTIVE.ToString(), 0);
					expEarned = EnemyInfo.instance.GetEnemyExpAward(MenusSceneManager.enemyIndex);
				}else{
					expEarned = EnemyInfo.instance.GetEnemyExpAward(MenusSceneManager.enemyIndex) * 2;
				}
			}else{
				expEarned = EnemyInfo.instance.GetEnemyExpAward(MenusSceneManager.enemyIndex);
			}
		}
		
		// Coins are score divided by 20, truncated: a score of 1,234 gives 61.7, which becomes 61.
		coinsEarned = (int)(score / 20f);
		healthBonus = GameSceneManager.healthBonus;
		timeBonus = GameSceneManager.timeBonus;
		specialBonus = GameSceneManager.specialBonus;
		pointsBonus = GameSceneManager.pointsBonus;
		damageBonus = GameSceneManager.damageBonus;
		wonMatchPanel.gameObject.SetActive(true);
		
		
		// Runs after every field above is assigned, because the labels show those values.
		SetLabels();
		StartCustomButtons();
		
		// The like offer appears only in arcade mode against enemy index 1, and only until
		// HAS_LIKED exists.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && MenusSceneManager.enemyIndex == 1 && !PlayerPrefs.HasKey("HAS_LIKED")){
			likeButton.gameObject.SetActive(true);
		}else{
			likeButton.gameObject.SetActive(false);
		}
		
		// The sprite shows what the next video will pay in VideoWatched: 500 with no key, 300 at
		// 0, and 100 at 1 or 2.
		if(PlayerPrefs.HasKey("HAS_WATCHED_VIDEO")){
			if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")  == 0){
				watchVideoSprite.spriteName = "ad-button-300-coins";
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO") == 1){
				watchVideoSprite.spriteName = "ad-button-100-coins";
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO") == 2){
				watchVideoSprite.spriteName = "ad-button-100-coins";
			}
		}else{
			watchVideoSprite.spriteName = "ad-button-500-coins";
		}
		
		//check achievements stuff
		if(EnemyInfo.instance.GetEnemyTier(MenusSceneManager.enemyIndex) == 3 
			&& !AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.DEFEAT_LVL_3_OPPONENT)){
				AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.DEFEAT_LVL_3_OPPONENT);
		}
		
		EnemyInfo.instance.CheckAchievementFinishArcadeMode();
		
		//review game
		PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.MATCH_NUMBER, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.MATCH_NUMBER) + 1);
		if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.MATCH_NUMBER) == 4){
		    EtceteraAndroid.askForReviewNow("Do you like this game?", "Please review the game if you do!", false );
		}
	}

	public void KOnDisable ()
	{
		VungleAndroidManager.onAdStartEvent -= vungleSDKwillShowAdEvent;
		
		VungleAndroidManager.onAdEndEvent -= vungleAndroidAdEnd;
		VungleAndroidManager.onVideoViewEvent -= vungleAndroidDismissedVideo;
		
		likeButton.onClick -= LikeButtonClicked;
		watchVideoButton.onClick -= WatchVideoButtonClicked;
		wonMatchPanel.gameObject.SetActive(false);
	}
	
	void OnDestroy(){
		VungleAndroidManager.onAdStartEvent -= vungleSDKwillShowAdEvent;
		VungleAndroidManager.onAdEndEvent -= vungleAndroidAdEnd;
		VungleAndroidManager.onVideoViewEvent -= vungleAndroidDismissedVideo;
	}

	void vungleSDKwillShowAdEvent(){
		Debug.Log("vungleSDKwillShowAdEvent");
		// Mutes sound while the ad plays. The end and view handlers restore it.
		KSound.SetVolume(0f, 0);
	}

	/// <summary>
	/// The reward is paid on the end event with no check of how much was watched.
	/// </summary>
	void vungleAndroidAdEnd(){
		
		KSound.SetVolume(1f, 0);
		VideoWatched();
	}
	
	/// <summary>
	/// Restores sound and logs the watched and total durations. No reward is paid here.
	/// </summary>
	void vungleAndroidDismissedVideo(double p_watched, double p_total){
		KSound.SetVolume(1f, 0);
		Debug.Log("Watched: " + p_watched + "/" + p_total);
	}
	
	/// <summary>
	/// Pays only when completedView reads "True" or "true", the first being how a bool prints.
	/// Indexing throws if the dictionary lacks that key.
	/// </summary>
	void vungleSDKwillCloseAdEvent(Dictionary<string, object> data){
		KSound.SetVolume(1f, 0);
		var dictionary = data as IDictionary;
		string completedView = dictionary["completedView"].ToString();
		Debug.Log("completed view: " + completedView);
		
		if(completedView == "True" || completedView == "true"){
			VideoWatched();
		}
	}
	
	void SetLabels(){
		scoreLabel.text = score.ToString("n0");
		highScoreLabel.text = highScore.ToString("n0");
		// At level 30 the label shows "Max Level", because the continue handler adds no exp at
		// that level.
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL) != 30){
			expEarnedLabel.text = expEarned.ToString("n0");		
		}else{
			expEarnedLabel.text = "Max Level";
		}
		
		coinsEarnedLabel.text = coinsEarned.ToString("n0");
		healthBonusLabel.text = healthBonus.ToString("n0");
		timeBonusLabel.text = timeBonus.ToString("n0");
		specialBonusLabel.text = specialBonus.ToString("n0");
		pointsBonusLabel.text = pointsBonus.ToString("n0");
		damageBonusLabel.text = damageBonus.ToString("n0");
		coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
		revivePotsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString("n0");
		
	}
	
	void StartCustomButtons(){
		// The handler ignores the button name and reads expEarned and coinsEarned when clicked,
		// after KOnEnable has set them.
		continueButton.onClick += (string a) => {
			SoundManager.instance.PlayButtonPressSound();
			
			EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
			int charExp = CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.EXP);
			int charLevel = CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL);
			
			// A single award can raise several levels. Each level consumes GetExpToLevelUp(current
			// level) and grants one skill point, and the remainder is carried over. The loop stops
			// at level 30, the cap.
			if(charLevel != 30){
				charExp += expEarned;
				// As an example, with level 5, exp 30, an award of 200 and costs of 100 for level
				// 5 and 120 for level 6: 230 becomes level 6 with 130, then level 7 with 10, and
				// two skill points are added.
				while(charLevel < 30 && charExp >= CharInfo.instance.GetExpToLevelUp(charLevel)){
					MenusSceneManager.willShowLevelUpMassage = true;
					charExp -= CharInfo.instance.GetExpToLevelUp(charLevel);
					charLevel ++;
					CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.SKILL_POINTS, CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.SKILL_POINTS) + 1);
				}
			
				CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.EXP, charExp);
				CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL, charLevel);
			}
			
			// Coins are paid even at max level, where no exp is added.
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS , PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + coinsEarned);
			
			SoundManager._hasLoaded = false;
			
			// MenusSceneManager's statics keep their values across the scene load, so the menu
			// scene can read startState.
			MenusSceneManager.startState = MenusSceneManager.State.CHARACTER_SELECT;
			Application.LoadLevel(0);
		};
		
		likeButton.onClick += LikeButtonClicked;
		watchVideoButton.onClick += WatchVideoButtonClicked;
	}
	
	/// <summary>
	/// The page opens on every click, but the 1,500 coins are credited only once. HAS_LIKED is
	/// written before the credit, so later clicks return early.
	/// </summary>
	void LikeButtonClicked(string name){
		Debug.Log("REDIRECT TO FACEBOOK PAGE");
		Application.OpenURL("https://www.facebook.com/examplegamepage?ref=profile");
		
		if(PlayerPrefs.HasKey("HAS_LIKED")){
			return;
		}else{
			PlayerPrefs.SetInt("HAS_LIKED", 1);
		}
		
		PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + 1500);
		
		likeButton.gameObject.SetActive(false);
		coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
	}
	
	/// <summary>
	/// Nothing is paid here. Rewards come from the ad event handlers once the ad reports back.
	/// </summary>
	void WatchVideoButtonClicked(string p_name){
		VungleAndroid.setAdOrientation(VungleAdOrientation.AutoRotate);
		VungleAndroid.playAd(false, string.Empty );
	}
	
	/// <summary>
	/// Ladder: with no key, pay 500 and set 0; at 0, pay 300 and set 1; at 1, pay 100 and set 2; at
	/// 2, pay 100 on every further video. The sprite moves to the next amount only when that amount
	/// changes.
	/// </summary>
	void VideoWatched(){
		if(PlayerPrefs.HasKey("HAS_WATCHED_VIDEO")){
			if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")  == 0){
				PlayerPrefs.SetInt("HAS_WATCHED_VIDEO", 1);
				
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + 300);
				
				coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
				watchVideoSprite.spriteName = "ad-button-100-coins";
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO") == 1){
				PlayerPrefs.SetInt("HAS_WATCHED_VIDEO", 2);
				
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + 100);
								
				coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO") == 2){
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + 100);
								
				coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
			}
		}else{
			PlayerPrefs.SetInt("HAS_WATCHED_VIDEO", 0);	
			
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + 500);
						
			coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
			
			watchVideoSprite.spriteName = "ad-button-300-coins";
		}
		
		// The one-day window starts with the first reward after the previous window ended. For
		// example, a reward at noon sets the end to noon the next day, and rewards before then
		// leave it unchanged.
		if(System.DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS(PlayerInfo.PlayerInfoType.WATCH_AD_TIME)) < System.DateTime.Now){
			PlayerInfo.instance.SetPlayerInfoS(PlayerInfo.PlayerInfoType.WATCH_AD_TIME, System.DateTime.Now.AddDays(1).ToString());
		}
	}
}
