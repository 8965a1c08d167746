/*
 * Game-play state of the game scene. It starts the shared singletons, copies the menu's choices
 * and connects the managers through events: drag input moves the star patterns, patterns and
 * selections feed the match, and match changes drive the GUI and the sound. Each Init method
 * subscribes its handlers before it initializes its manager. KOnEnable, KOnDisable and KUpdate
 * then pass each call on to the managers, and a static flag turns the next enable into a match
 * restart.
 */
using UnityEngine;

public class GameState : KState<GameSceneManager.State>
{
	/// <summary>
	/// Static, so it keeps its value across state changes. KOnEnable consumes it and clears it, so
	/// a requested restart is handled only once.
	/// </summary>
	public static bool _isRestartingGame = false;
	
	public StarsManager	starsManager;
	public GUIManager guiManager;
	
	public InputManager inputManager;
	public MatchManager matchManager;
	public DeviceManager deviceManager;
	public MatchTypeUIManager matchTypeUIManager;
	public MatchManager.MatchType _matchType;
	
	public string characterName;
	public int enemyIndex;
	public int stageIndex;

	public override void KInitialize()
	{
		base.KInitialize();
		
		// The shared singletons are initialised before any of this state's managers.
		CharInfo.instance.StartCharInfo();
		EnemyInfo.instance.KInitialize();
		PlayerInfo.instance.StartPlayerInfo();
		GamePrices.instance.KInitialize();
		AchievementsManager.instance.KInitialize();
		SoundManager.instance.KInitialize();
		
		// The menu's selections are copied into fields so the rest of this state reads them
		// locally.
		this._matchType = MenusSceneManager.matchType;
		characterName = MenusSceneManager.characterName;
		enemyIndex = MenusSceneManager.enemyIndex;
		stageIndex = MenusSceneManager.stageIndex;

		// The match-type UI runs first, so the HUD of the other mode is hidden before the other
		// managers start.
		matchTypeUIManager.KInitialize();
		deviceManager.KInitialize();
		
		InitMatchManager();
		InitStarsManager();
		
		guiManager.KInitialize();
		// Once the tutorial is dismissed, a star is created after a 0.3 delay.
		guiManager.onTutorialOkClicked += delegate(GUIManager obj) 
		{
			starsManager.CreateStarAfter(0.3f);
		};
		
		// For example, characterName "Nova" loads "WeaponSprites/wpNova".
		guiManager.SetWeaponSprite("WeaponSprites/wp"+characterName);
		
		InitInputManager();
		
	}
	
	private void InitMatchManager()
	{
		// Each handler below passes the match's value straight to the matching GUI element.
		matchManager.onChangeEnemyHealth += 
						delegate(MatchManager p_matchManager, float p_param, bool p_isLastHit)
						{
							guiManager.EnemyHealthBar_ChangeFraction(p_param, p_isLastHit);
						};
		
		matchManager.onChangePlayerHealth += 
						delegate(MatchManager p_matchManager, float p_param, bool p_isLastHit, bool p_willBlink)
						{
							guiManager.PlayerHealthBar_ChangeFraction( p_param, p_isLastHit, p_willBlink);
						};
		
		matchManager.onChangeSpecial += 
						delegate(MatchManager p_matchManager, float p_param)
						{
							guiManager.SpecialBar_ChangeFraction(p_param);
						};
						
		matchManager.onChangePoints += 
						delegate(MatchManager p_matchManager, float p_param)
						{
							guiManager.ChangePoints(p_param);
						};
		
		matchManager.onChangeTimeBar += 
						delegate(MatchManager p_matchManager, float p_param)
						{
							guiManager.TimeBar_ChangeFraction(p_param);
						};
						
		// Using the special weapon both flashes the screen and plays the weapon sound.
		matchManager.onSpecialWeaponUsed += 
						delegate(MatchManager p_matchManager)
						{
							guiManager.FlashManager_StartFlash();
							SoundManager.instance.PlayWeaponSound();
						};
		
		matchManager.onDamageDealt += 
						delegate(MatchManager p_matchManager, bool p_isOnPlayer, int p_damageType, float p_damageParam)
						{
							guiManager.DamageLabelManager_CreateDamageLabel(p_isOnPlayer, p_damageType, p_damageParam);
						};
		
		matchManager.onGameEnd += 
						delegate(MatchManager p_matchManager, bool p_isVictory)
						{
							guiManager.EndGameFade_SetFadeTween(p_isVictory);
						};
		
		matchManager.onInGameMassageCall += 
						delegate(MatchManager p_matchManager, int p_massageType, int p_massageParam)
						{
							guiManager.InGameMassage_CreateMassage(p_massageType, p_massageParam);
						};
		
		// The match type is set and every handler is attached before KInitialize, so events raised
		// during initialization already reach the GUI.
		matchManager.SetMatchType(_matchType);
		matchManager.KInitialize();
	}
	
	private void InitStarsManager()
	{
		// When a star pattern leaves the screen, the match scores it with the side it left by and
		// its size.
		starsManager.onStarPatternLeftScreen += 
						delegate(StarsManager p_StarsManager, System.Collections.Generic.List<Star> p_starsList, int p_side, int p_size)
						{
							matchManager.ProcessPattern(p_starsList, p_side, p_size);
						};
						
						
		starsManager.onAsteroidGotSelected += 
						delegate(StarsManager p_starsManager)
						{
							matchManager.AsteroidSelected();
						};
						
		starsManager.onBlackHoleGotSelected += 
						delegate(StarsManager p_starsManager)
						{
							matchManager.BlackHoleSelected();
						};
						
		// Breaking a shape resets the match's combo.
		starsManager.onBrokeShape += 
						delegate(StarsManager p_starsManager)
						{
							matchManager.ClearCombo();
						};

		starsManager.onInGameMassageCall += 
						delegate(StarsManager p_starsManager, int p_massageType, int p_massageParam)
						{
							guiManager.InGameMassage_CreateMassage(p_massageType, p_massageParam);
						};
						
		starsManager.onStarTapped += 
						delegate(StarsManager p_starsManager, Star.StarBonusType p_bonusType)
						{
							SoundManager.instance.PlayStarTapSound(p_bonusType);
						};
						
						
						
		starsManager.onPatternCompleted += 
						delegate(StarsManager p_starsManager, bool p_isCompleted){
							// InputManager turns the drag area off at each drag end; this turns it
							// back on when a pattern reports it is completed, or keeps it off
							// otherwise.
							inputManager.dragAreaManager.gameObject.SetActive(p_isCompleted);
						};

		starsManager.KInitialize(this._matchType);
	}
	
	private void InitInputManager()
	{
		inputManager.onMovePatternOnInputManager +=
						delegate(Vector2 p_vec)
						{
							starsManager.DragPattern(p_vec);
						};
				
		inputManager.onDragEnd +=
						delegate(InputManager p_inputManager, int p_direction) 
						{
							// The pattern's destination is always set, but the swipe sound plays
							// only when at least one pattern exists.
							starsManager.StarPatternManagerSetDestiny(p_direction);
							if(starsManager.GetPatternManagerCount() != 0)
							{
								SoundManager.instance.PlaySwipeSound(p_direction, starsManager.GetPatternHasBonus());
							}
						};
		
		inputManager.KInitialize();
	}
	
	public override void KOnEnable()
	{
		base.KOnEnable();
		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.GAME);
		guiManager.KOnEnable();
		starsManager.KOnEnable();
		inputManager.KOnEnable();
		matchManager.KOnEnable();
		
		// For a restart, the end-of-game fade is reset and the match is restarted, after the
		// managers have been enabled.
		if(GameState._isRestartingGame)
		{
			GameState._isRestartingGame = false;
			guiManager.endGameFade.ResetFade();
			matchManager.RestartMatch();
		}
		
		// Hides the Android progress dialog from the Etcetera plugin on every enable.
		EtceteraAndroid.hideProgressDialog();
	}
	
	public override void KOnDisable()
	{
		base.KOnDisable();
		guiManager.KOnDisable();
		starsManager.KOnDisable();
		inputManager.KOnDisable();
		matchManager.KOnDisable();
	}

	/// <summary>
	/// Each frame runs the stars first, then the GUI, then the match.
	/// </summary>
	public override void KUpdate()
	{
		base.KUpdate();
		
		starsManager.KUpdate();
		
		guiManager.KUpdate();
		
		matchManager.KUpdate();
	}
	
	public override void KOnGUI()
	{
		base.KOnGUI();
		
	}
}
