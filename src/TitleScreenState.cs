/*
 * Title state of the menu scene's state machine. On initialize it starts the game's shared
 * singletons, grants a daily bonus when due, and starts Vungle. On enable it either redirects to
 * character select or shows the title screen.
 */
using UnityEngine;
using System;

public class TitleScreenState : KState<MenusSceneManager.State> 
{
	public TitleScreenManager 			screenManager;
	
	public DailyBonusManager 			bonusManager;
	
	public static int					transitionType;
	
	public override void KInitialize()
	{
		base.KInitialize();
		
		CharInfo.instance.StartCharInfo();
		
		EnemyInfo.instance.KInitialize();
		
		PlayerInfo.instance.StartPlayerInfo();
		
		GamePrices.instance.KInitialize();
		
		AchievementsManager.instance.KInitialize();
		
		SoundManager.instance.KInitialize();
		
		CharInfo.instance.CheckAchievementReachLevel();
		
		screenManager.KInitialize();
		
		// DateTime.Parse throws if the stored text is not a date. When the stored time has passed,
		// it grants 500 coins and stores now plus one day, e.g. claimed at 10:00, due again after
		// 10:00 next day.
		if(DateTime.Parse(PlayerInfo.instance.GetPlayerInfoS(PlayerInfo.PlayerInfoType.DAILY_BONUS_TIME)) < DateTime.Now)
		{
			bonusManager.CreateDailyBonusMessage();
			
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+500); 
					
			PlayerInfo.instance.SetPlayerInfoS(PlayerInfo.PlayerInfoType.DAILY_BONUS_TIME, 
					DateTime.Now.AddDays(1).ToString()); //daily bonus vai estar a 24 horas
		}		
		
		VungleAndroid.init("YOUR_VUNGLE_APP_ID");
	}
	
	public void vungleSDKhasCachedAdAvailableEvent()
	{  
		Debug.Log("vungleSDKhasCachedAdAvailableEvent");
	}
	
	public void playerAuthenticated()
	{
	}

	public override void KOnEnable()
	{
		base.KOnEnable();
		
		// A non-title start state is consumed once, then the scene jumps to character select with
		// the shutdown transition, which skips the slide.
		if(MenusSceneManager.startState != MenusSceneManager.State.TITLE_SCREEN)
		{
			MenusSceneManager.startState		= MenusSceneManager.State.TITLE_SCREEN;
			
			CharacterSelectState.transitionType = (int)CameraTransitionType.SHUTDOWNING_TRANSITION;
				
			KScene<MenusSceneManager.State>.instance.ChangeToState(MenusSceneManager.State.CHARACTER_SELECT);
		}
		else
		{
			screenManager.KOnEnable();
			
			SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.TITLE);
			
			EtceteraAndroid.hideProgressDialog();
			
			VungleAndroidManager.onCachedAdAvailableEvent 		+= vungleSDKhasCachedAdAvailableEvent;
		}
	}
	
	public override void KOnDisable()
	{
		base.KOnDisable();
		
		screenManager.KOnDisable();
		
		// Removing a handler that was never added, as in the redirect branch, does nothing.
		VungleAndroidManager.onCachedAdAvailableEvent 		-= vungleSDKhasCachedAdAvailableEvent;
	}
}
