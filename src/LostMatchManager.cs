/*
 * Drives the end-of-match defeat screen for both arcade and endurance modes. KInitialize resets
 * the counters and wires every button once. KOnEnable then runs on each defeat: it reads the match
 * results, computes experience, coins and high score, subscribes to ad and billing events, and
 * fills the labels. KOnDisable and OnDestroy remove those subscriptions. Rewards reach persistent
 * storage in several ways. Endurance experience and coins are saved only when restart or continue
 * is pressed. Like and video rewards go through PlayerInfo and PlayerPrefs right away. Revive
 * potions are added when a purchase succeeds. Almost every button ignores clicks while the
 * endurance hint sprite is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LostMatchManager : MonoBehaviour {

	// Variáveis Públicas
	public UIPanel				lostMatchPanel;
	public UISprite				revivePotionBuyPanel;
	public UILabel				titleLabel;
	public UILabel				scoreLabel;
	public UILabel				highScoreLabel;
	public UILabel				expEarnedLabel;
	public UILabel				coinsEarnedLabel;
	public UILabel				revivePotsCount;
	public UILabel				revivePotPrice;
	public UILabel				revivePotText;
	public UILabel				coinsLabel;
	public UILabel				enduranceRunTimeLabel;
	public UILabel				enduranceLongestRunTimeLabel;
	public List<UILabel>		revivePotDescriptionLabels;
	public UISprite				revivePotSprite;
	public CustomButton			watchVideoButton;
	public UISprite				watchVideoSprite;
	public CustomButton			likeButton;
	public CustomButton			restartButton;
	public CustomButton			continueButton;
	public CustomButton			buyButton;
	public CustomButton			useButton;
	public CustomButton			noButton;
	public List<CustomButton>	revivePackButtons;
	public UISprite				enduranceHintSprite;
	public CustomButton			enduranceHintOkButton;
	public Color redColor;
	// Variáveis Privadas
	private int					score;
	/// <summary>
	/// Holds the greater of this match's score and the stored best, as worked out in SetHighScore.
	/// </summary>
	private int					highScore;
	/// <summary>
	/// In arcade this comes from the enemy's remaining health. In endurance SetEnduranceXP sets it.
	/// Only the endurance path adds it to the character.
	/// </summary>
	private int					expEarned;
	/// <summary>
	/// Always score divided by 20 and truncated. For example, 1,234 gives 61.
	/// </summary>
	private int					coinsEarned;
	private int					selectedPack;

	public string[]				productIdentifiers;
	//---------------------------------------------------------------------
	public void KInitialize()
	{
		this.score				= 0;
		this.highScore			= 0;
		this.expEarned			= 0;
		this.coinsEarned		= 0;
		this.selectedPack		= 1;
		// Handlers are added with +=, so this must run only once, or each click would fire several
		// times.
		StartCustomButtons ();
	}

	public void KOnDisable()
	{
		// The event subscriptions are paired with those in KOnEnable, so showing the panel again
		// does not stack handlers. Removing a handler that was never added does nothing.
		VungleAndroidManager.onAdStartEvent			-= vungleSDKwillShowAdEvent;
		VungleAndroidManager.onAdEndEvent			-= vungleAndroidAdEnd;
		VungleAndroidManager.onVideoViewEvent		-= vungleAndroidDismissedVideo;
		
		GoogleIABManager.purchaseSucceededEvent		-= AndroidPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent		-= AndroidPurchaseFailedEvent;
		
		lostMatchPanel.gameObject.SetActive (false);
		revivePotionBuyPanel.gameObject.SetActive (false);
	}
	
	public void KOnEnable()
	{
		// This runs before any result is read, on every defeat.
		PlayerInfo.instance.CheckGreatestShapeSize ();

		VungleAndroidManager.onAdStartEvent			+= vungleSDKwillShowAdEvent;
		VungleAndroidManager.onAdEndEvent			+= vungleAndroidAdEnd;
		VungleAndroidManager.onVideoViewEvent		+= vungleAndroidDismissedVideo;

		GoogleIABManager.purchaseSucceededEvent		+= AndroidPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent		+= AndroidPurchaseFailedEvent;
		if(MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE)
		{
			// 600 seconds is ten minutes. The achievement is unlocked only if it is still locked.
			if(GameSceneManager.matchduration>=600 && AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.TEN_MINS_IN_ENDURANCE)==false)
			{
				AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.TEN_MINS_IN_ENDURANCE);
			}
			this.titleLabel.text	= "Time's Up!";
			this.titleLabel.color = Color.white;
			// Minutes are floored here, e.g. 725 s gives 12 minutes, times HP per level (say 40)
			// times 0.1, which is 48. SetEnduranceXP then overwrites expEarned, so its value is
			// the one shown and awarded.
			this.expEarned = (int)(Mathf.FloorToInt(GameSceneManager.matchduration/60f)*CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL))*0.1f);
			this.scoreLabel.color = Color.white;
			this.highScoreLabel.color = Color.white;
			this.expEarnedLabel.color = Color.white;
			this.coinsEarnedLabel.color = Color.white;
			this.buyButton.gameObject.SetActive(false);
			this.useButton.gameObject.SetActive(false);
			foreach(UILabel label in this.revivePotDescriptionLabels){
				label.gameObject.SetActive(false);
			}
			this.revivePotSprite.gameObject.SetActive(false);
			SetEnduranceXP();
			CheckEnduranceLongestRun();
		}else{
			this.titleLabel.text	= "Defeat";
			this.titleLabel.color = Color.white;
			// Experience scales with the share of enemy health removed. For example, an enemy left
			// at 0.25 with an award of 200 gives (0.75 × 200) = 150.
			this.expEarned			= (int)((1.0f - GameSceneManager.enemyLivePercentual)*EnemyInfo.instance.GetEnemyExpAward(MenusSceneManager.enemyIndex));
			// This static flag flips on every arcade defeat. The hint therefore appears on every
			// second defeat, and the flag clears when it is shown.
			if(GameSceneManager.willShowEnduranceHint == true)
			{
				GameSceneManager.willShowEnduranceHint = false;
				this.enduranceHintSprite.gameObject.SetActive(true);
			}
			else
			{
				GameSceneManager.willShowEnduranceHint = true;
			}
		}

		this.score				= GameSceneManager.score;
		// CheckHighScore must run before SetHighScore. For endurance, CheckHighScore can save a
		// new record first, and SetHighScore then reads it back as the stored best.
		CheckHighScore();
		this.coinsEarned		= (int)(this.score/20f);
		this.selectedPack		= 1;

		this.lostMatchPanel.gameObject.SetActive (true);
		SetHighScore ();
		SetWatchVideoButton ();
		SetLikeButton ();
		// This increments the saved match counter on every defeat screen.
		CheckAskForReview ();
		SetLabels ();
	}
	private void OnDestroy()
	{
		VungleAndroidManager.onAdStartEvent			-= vungleSDKwillShowAdEvent;
		VungleAndroidManager.onAdEndEvent			-= vungleAndroidAdEnd;
		VungleAndroidManager.onVideoViewEvent		-= vungleAndroidDismissedVideo;
		GoogleIABManager.purchaseSucceededEvent		-= AndroidPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent		-= AndroidPurchaseFailedEvent;
	}

	private void CheckHighScore()
	{
		// Only endurance records are saved here. Arcade high scores are only read, in
		// SetHighScore.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE && this.score > PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_HIGHSCORE))
		{
			Debug.Log ("HIGH SCORE!!");
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_HIGHSCORE,this.score);
		}
	}

	private void SetHighScore()
	{
		// Arcade compares against the per-enemy best. Every other mode uses the endurance record.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{
			if (this.score > EnemyInfo.instance.GetEnemyHighScore(MenusSceneManager.enemyIndex)) {
				this.highScore = this.score;
			} else {
				this.highScore = EnemyInfo.instance.GetEnemyHighScore(MenusSceneManager.enemyIndex);
			}
		}else{
			if (this.score > PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_HIGHSCORE)) {
				this.highScore = this.score;
			} else {
				this.highScore = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_HIGHSCORE);
			}
		}
	}

	private void SetEnduranceXP()
	{
		// Triple experience takes priority over double. When the current time is past the stored
		// time, the flag is cleared and the base 0.1 rate is used. Otherwise the rate is 0.3 for
		// triple and 0.2 for double.
		if(PlayerPrefs.GetInt(PlayerInfo.PlayerInfoType.IS_TRIPLE_EXP_ACTIVE.ToString())==1)
		{
			if(DateTime.Now>DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS (PlayerInfo.PlayerInfoType.TRIPLE_EXP_START_TIME)))
			{
				PlayerPrefs.SetInt(PlayerInfo.PlayerInfoType.IS_TRIPLE_EXP_ACTIVE.ToString(),0);
				// Unlike KOnEnable, minutes are not floored here. For example, 725 s gives 12.08 ×
				// 40 × 0.1 = 48.3, which truncates to 48.
				expEarned = (int)((GameSceneManager.matchduration/60f)*CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL))*0.1f);

			}
			else
			{
				expEarned = (int)((GameSceneManager.matchduration/60f)*CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL))*0.3f);
			}
		}
		else if(PlayerPrefs.GetInt(PlayerInfo.PlayerInfoType.IS_DOUBLE_EXP_ACTIVE.ToString())==1)
		{
			if(DateTime.Now>DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS (PlayerInfo.PlayerInfoType.DOUBLE_EXP_START_TIME)))
			{
				PlayerPrefs.SetInt(PlayerInfo.PlayerInfoType.IS_DOUBLE_EXP_ACTIVE.ToString(),0);
				expEarned = (int)((GameSceneManager.matchduration/60f)*CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL))*0.1f);
				
			}
			else
			{
				expEarned = (int)((GameSceneManager.matchduration/60f)*CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL))*0.2f);
			}
		}else{
			expEarned = (int)((GameSceneManager.matchduration/60f)*CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL))*0.1f);
		}
		
	}

	private void SetLikeButton()
	{

		// The like button is offered only after an arcade defeat against enemy index 1, and only
		// until the HAS_LIKED key exists.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && MenusSceneManager.enemyIndex == 1 && PlayerPrefs.HasKey("HAS_LIKED") == false)
		{
			this.likeButton.gameObject.SetActive(true);
		}else{
			this.likeButton.gameObject.SetActive(false);
		}
	}

	private void SetWatchVideoButton()
	{
		// The sprite shows the next video reward, following VideoWatched's ladder. No key means
		// 500 coins is next, stage 0 means 300, and stages 1 and 2 mean 100.
		if(PlayerPrefs.HasKey("HAS_WATCHED_VIDEO"))
		{
			if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")==0)
			{
				this.watchVideoSprite.spriteName = "ad-button-300-coins";
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")==1)
			{
				this.watchVideoSprite.spriteName = "ad-button-100-coins";
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")==2){
				this.watchVideoSprite.spriteName = "ad-button-100-coins";
			}
		}else{
			this.watchVideoSprite.spriteName = "ad-button-500-coins";
		}
	}

	private void CheckAskForReview()
	{
		PlayerInfo.instance.SetPlayerInfo (PlayerInfo.PlayerInfoType.MATCH_NUMBER, PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.MATCH_NUMBER) + 1);

		// The review prompt appears once, when the counter reaches exactly four.
		if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.MATCH_NUMBER)==4)
		{
			Debug.Log("Fourth Match Finished");

			EtceteraAndroid.askForReviewNow("Do you like this game?", "Please review the game if you do!", false);
		}
	}

	private void CheckEnduranceLongestRun()
	{
		// The duration is floored to whole seconds before comparing and saving, so 59.9 s is
		// stored as 59.
		if(Mathf.FloorToInt(GameSceneManager.matchduration) > PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.ENDURANCE_LONGEST_RUN))
		{
			Debug.Log("New Longest Run");
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_LONGEST_RUN,Mathf.FloorToInt(GameSceneManager.matchduration));
		}
	}
	/// <summary>
	/// Vungle Android Implementation
	/// </summary>
	private void vungleSDKwillShowAdEvent() {
		Debug.Log("vungleSDKwillShowAdEvent");
		// Sound is muted while the ad plays. The end and dismiss handlers both restore it to 1.
		KSound.SetVolume(0f, 0);
		SetLabels();
	}
	
	private void vungleAndroidAdEnd() {
		KSound.SetVolume(1f, 0);
		// The reward is granted on the ad end event. The dismiss handler only restores volume and
		// logs.
		VideoWatched();
		
		SetLabels();
	}
	
	private void vungleAndroidDismissedVideo( double p_watched, double p_total )
	{
		KSound.SetVolume(1f, 0);
		Debug.Log ("Watched: " + p_watched.ToString() + "/" + p_total.ToString());
		SetLabels();
	}
	
	/// <summary>
	/// Vungle iOS Implementation
	/// </summary>
	private void vungleSDKwillCloseAdEvent( Dictionary<string,object> data ) {
		KSound.SetVolume(1f, 0);
		IDictionary dictionary = data;
		
		var completedView = dictionary["completedView"].ToString();
		Debug.Log ("completed view: " + completedView);
		
		if (completedView=="True" || completedView== "true")
		{
			VideoWatched();
		}
		SetLabels();
	}
	
	private void SetLabels()
	{
		this.scoreLabel.text		= this.score.ToString("n0");
		this.highScoreLabel.text	= this.highScore.ToString("n0");
		this.expEarnedLabel.text	= this.expEarned.ToString("n0");
		this.coinsEarnedLabel.text	= this.coinsEarned.ToString("n0");
		// Coins are read fresh from PlayerInfo, so rewards granted since the last call show up.
		this.coinsLabel.text		= PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
		
		this.revivePotsCount.text	= PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString();
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{
			// Exactly one of buy and use is shown. Use appears only when at least one potion is
			// owned, so the use handler never starts from a count of zero.
			if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)>0)
			{
				this.buyButton.gameObject.SetActive(false);
				this.useButton.gameObject.SetActive(true);
			}
			else
			{
				this.buyButton.gameObject.SetActive(true);
				this.useButton.gameObject.SetActive(false);
			}

			this.enduranceRunTimeLabel.parent.gameObject.SetActive(false);
		}else{
			// Only the minutes and seconds parts are formatted, so a run of an hour or more wraps.
			// For example, 3,725 s shows as 02:05.
			TimeSpan t = TimeSpan.FromSeconds( GameSceneManager.matchduration );
			this.enduranceRunTimeLabel.parent.gameObject.SetActive(true);
			this.enduranceRunTimeLabel.text = string.Format("{0:D2}:{1:D2}", 
			                                                t.Minutes, 
			                                                t.Seconds);
			t = TimeSpan.FromSeconds( PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_LONGEST_RUN) );
			this.enduranceLongestRunTimeLabel.text  = string.Format("{0:D2}:{1:D2}", 
			                                                        t.Minutes, 
			                                                        t.Seconds);
		}
	}
	
	private void StartCustomButtons()
	{
		this.restartButton.onClick += delegate(string a) 
		{
			// While the endurance hint is visible, clicks are swallowed until its OK button hides
			// it.
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			if(MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE)
			{
				int tempExp					= CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.EXP);
				int tempLevel				= CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL);
				// Level 30 is the cap. At the cap no experience is added, but coins are still
				// granted.
				if(tempLevel != 30)
				{
					tempExp										+= expEarned;
					
					// Experience carries over through as many levels as it covers, and each level
					// gives one skill point. For example, level 5 with 80 exp, plus 50 earned,
					// with 100 needed, becomes level 6 with 30 exp.
					while(tempLevel < 30 && tempExp >= CharInfo.instance.GetExpToLevelUp(tempLevel))
					{
						MenusSceneManager.willShowLevelUpMassage = true;
						tempExp				-= CharInfo.instance.GetExpToLevelUp(tempLevel);
						tempLevel						+= 1;
						CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.SKILL_POINTS,CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.SKILL_POINTS)+1);
					}
					CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.EXP,tempExp);
					CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL,tempLevel);
				}
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+coinsEarned);
				
				
			}
			SoundManager.instance.PlayButtonPressSound();
			SoundManager._hasLoaded = false;
			// The scene only reloads when the buy panel is closed. The rewards above are already
			// saved even if the reload is skipped.
			if(revivePotionBuyPanel.gameObject.activeSelf==false)
			{
				Application.LoadLevel(1);
			}
		};
		
		this.continueButton.onClick += delegate(string a) 
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			// The progress dialog is shown before any check, so it appears even when the level
			// load below is skipped.
			EtceteraAndroid.showProgressDialog("Loading...","Please wait a few seconds.");
			if(MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE)
			{
				int tempExp					= CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.EXP);
				int tempLevel				= CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL);
				if(tempLevel != 30)
				{
					tempExp														+= expEarned;
					
					while(tempLevel < 30 && tempExp >= CharInfo.instance.GetExpToLevelUp(tempLevel))
					{
						MenusSceneManager.willShowLevelUpMassage = true;
						tempExp				-= CharInfo.instance.GetExpToLevelUp(tempLevel);
						tempLevel						+= 1;
						CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.SKILL_POINTS,CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.SKILL_POINTS)+1);
					}
					CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.EXP,tempExp);
					CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName,CharInfo.CharInfoType.LEVEL,tempLevel);
				}
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+coinsEarned);
			}
			
			SoundManager.instance.PlayButtonPressSound();
			SoundManager._hasLoaded = false;
			if(revivePotionBuyPanel.gameObject.activeSelf==false)
			{
				// Continue loads scene index 0 and restart loads scene index 1. Otherwise both
				// handlers do the same work.
				Application.LoadLevel(0);
			}
		};
		
		this.buyButton.onClick += delegate(string a) 
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			SoundManager.instance.PlayButtonPressSound();
			
			// This only opens the buy panel. Closing it is left to the no button.
			if(revivePotionBuyPanel.gameObject.activeSelf==false)
			{
				revivePotionBuyPanel.gameObject.SetActive(true);
			}
			SetLabels();
			
		};
		
		this.useButton.onClick += delegate(string a) 
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			SoundManager.instance.PlayButtonPressSound();
			if(this.revivePotionBuyPanel.gameObject.activeSelf==false)
			{
				// This spends one potion and restarts play by switching the game scene back to
				// GAME_STATE.
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)-1);
				SetLabels();
				GameState._isRestartingGame = true;
				KScene<GameSceneManager.State>.instance.ChangeToState(GameSceneManager.State.GAME_STATE);
			}
			
		};
		
		this.noButton.onClick += delegate(string a) 
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			SoundManager.instance.PlayButtonPressSound();
			if(this.revivePotionBuyPanel.gameObject.activeSelf)
			{
				this.revivePotionBuyPanel.gameObject.SetActive(false);
			}
			SetLabels();
			
		};

		// The only handler that works while the hint is showing, since it is the one that hides
		// the hint.
		this.enduranceHintOkButton.onClick += delegate(string a) 
		{
			this.enduranceHintSprite.gameObject.SetActive(false);
			SetLabels();
			
		};

		this.revivePackButtons [0].onClick += delegate(string a)
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			SoundManager.instance.PlayButtonPressSound();
			// This only starts the purchase. Potions are added later, in
			// AndroidPurchaseSucceededEvent, and SetLabels here shows the count from before that.
			GoogleIAB.purchaseProduct("single_revive_potion_pack");
			SoundManager.instance.PlayPurchaseItemSound();
			SetLabels();
			
		};
		
		this.revivePackButtons [1].onClick += delegate(string a) 
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			SoundManager.instance.PlayButtonPressSound();
			GoogleIAB.purchaseProduct("medium_revive_potion_pack");
			SoundManager.instance.PlayPurchaseItemSound();
			SetLabels();
			
		};
		
		this.revivePackButtons [2].onClick += delegate(string a) 
		{
			if(this.enduranceHintSprite.gameObject.activeSelf)
			{
				return;
			}
			SoundManager.instance.PlayButtonPressSound();
			GoogleIAB.purchaseProduct("large_revive_potion_pack");
			SoundManager.instance.PlayPurchaseItemSound();
			SetLabels();
			
		};

		this.likeButton.onClick += LikeButtonClicked;
		
		this.watchVideoButton.onClick += WatchVideoButtonClicked;
	}
	
	private void LikeButtonClicked(string name)
	{
		// The page opens on every click. The 1,500-coin reward is paid only once, guarded by the
		// HAS_LIKED key.
		Application.OpenURL("https://www.facebook.com/examplegamepage?ref=profile");
		if(PlayerPrefs.HasKey("HAS_LIKED"))
		{
			return;
		}
		PlayerPrefs.SetInt("HAS_LIKED", 1);
		PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+1500);
		
		this.likeButton.gameObject.SetActive(false);
		
		this.coinsLabel.text=PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
		SetLabels();
	}
	
	private void WatchVideoButtonClicked(string p_name)
	{
		VungleAndroid.setAdOrientation( VungleAdOrientation.AutoRotate );
		// The reward is not granted here but by vungleAndroidAdEnd when the ad finishes.
		VungleAndroid.playAd( false, string.Empty );
		
		SetLabels();
	}
	
	private void AndroidPurchaseSucceededEvent( GooglePurchase p_purchase )
	{
		Debug.Log ("Purchase Succesfull");
		Debug.Log ("-------------------");
		Debug.Log ("Package Name: " + p_purchase.packageName);
		Debug.Log ("Product Id: " + p_purchase.productId);
		Debug.Log ("Order Id: " + p_purchase.orderId);
		// Pack sizes are 1, 6 and 12 potions. An unknown product id adds nothing but is still
		// consumed below.
		if(p_purchase.productId == "single_revive_potion_pack")
		{
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+1);
		}else if(p_purchase.productId == "medium_revive_potion_pack")
		{
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+6);
		}else if(p_purchase.productId == "large_revive_potion_pack")
		{
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+12);
		}
		// Consuming the product lets Google Play sell the same pack again.
		GoogleIAB.consumeProduct( p_purchase.productId );
		SetLabels();
	}
	
	private void AndroidPurchaseFailedEvent( string p_error )
	{
		Debug.Log ("Purchase Failed: " + p_error);
	}
	
	private void AndroidConsumePurchaseSucceededEvent( GooglePurchase p_purchase )
	{
		Debug.Log ("Consume Product Succesfull: " + p_purchase.productId);
	}
	
	private void AndroidConsumePurchaseFailedEvent( string p_error )
	{
		Debug.Log ("Consume Product Failed: " + p_error);
	}

	private void VideoWatched()
	{
		// The reward ladder works as follows. The first video ever pays 500 and stores stage 0.
		// Stage 0 pays 300 and moves to 1. Stage 1 pays 100 and moves to 2. Stage 2 pays 100 and
		// stays there.
		if(PlayerPrefs.HasKey("HAS_WATCHED_VIDEO"))
		{
			if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")==0)
			{
				PlayerPrefs.SetInt("HAS_WATCHED_VIDEO", 1);
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+300);
				this.coinsLabel.text=PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
				this.watchVideoSprite.spriteName = "ad-button-100-coins";
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")==1)
			{
				PlayerPrefs.SetInt("HAS_WATCHED_VIDEO", 2);
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+100);
				this.coinsLabel.text=PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
			}else if(PlayerPrefs.GetInt("HAS_WATCHED_VIDEO")==2){
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+100);
				this.coinsLabel.text=PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
			}
		}else{
			PlayerPrefs.SetInt("HAS_WATCHED_VIDEO", 0);
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+500);
			this.coinsLabel.text=PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
			this.watchVideoSprite.spriteName = "ad-button-300-coins";
		}
		// The stored time is pushed to one day from now only once it has passed. This throws if
		// the stored string cannot be parsed as a date.
		if(DateTime.Parse (PlayerInfo.instance.GetPlayerInfoS(PlayerInfo.PlayerInfoType.WATCH_AD_TIME))<DateTime.Now)
		{
			PlayerInfo.instance.SetPlayerInfoS(PlayerInfo.PlayerInfoType.WATCH_AD_TIME, DateTime.Now.AddDays(1).ToString());
		}
		SetLabels();
	}
}
