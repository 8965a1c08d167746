/*
 * Chooses and starts the game's music and sound effects, loading clips from Resources and passing
 * them to KSound.Play2D on the background, effect or HUD layer. A lazily created singleton holds
 * the clips. KInitialize loads them once per process, guarded by a static flag, and should run
 * before any play call, since those calls read the loaded clips and lists. Effect choice depends
 * on MenusSceneManager.stageIndex, which maps each arena to one of three clip banks. Background
 * music keeps one current handle: switching tracks stops and drops it first, while KOnDisable and
 * KOnEnable pause and resume it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	public enum BackgroundType
	{
		TITLE,
		MENU,
		GAME,
		PAUSE,
		VICTORY,
		DEFEAT
	}
	
	static SoundManager _instance = null;
	/// <summary>
	/// The first access creates a GameObject named SoundManager carrying this component; later
	/// accesses return the same component.
	/// </summary>
	public static SoundManager instance{
		get{
			if (_instance == null){
				_instance = (new GameObject("SoundManager",typeof(SoundManager))).GetComponent<SoundManager>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// KInitialize refills these: 12 swipe clips in three banks of four, 24 tap clips in three
	/// banks of eight, and 4 obstacle-hit clips.
	/// </summary>
	public List<AudioClip> swipeClips;
	public List<AudioClip> tapClips;
	public List<AudioClip> tapObstacleClips;
	
	public AudioClip titleBackgroundMusic;
	public AudioClip menuBackgroundMusic;
	public AudioClip gameBackgroundMusic;
	public AudioClip pauseBackgroundMusic;
	public AudioClip victoryBackgroundMusic;
	public AudioClip defeatBackgroundMusic;
	public AudioClip tapBonusClip;
	public AudioClip swipeBonusClip;
	public AudioClip weaponClip;
	public AudioClip unlockItemClip;
	public AudioClip purchaseItemClip;
	public AudioClip menuSwipeClip;
	public AudioClip buttonPressClip;
	
	/// <summary>
	/// Handles returned by Play2D. _backgroundNodule holds the current music so it can be stopped,
	/// paused or resumed.
	/// </summary>
	KSoundNodule _backgroundNodule;
	KSoundNodule _swipeNodule;
	KSoundNodule _tapNodule;
	KSoundNodule _weaponNodule;
	KSoundNodule _unlockItemNodule;
	KSoundNodule _purchaseItemNodule;
	KSoundNodule _menuSwipeNodule;
	KSoundNodule _buttonPressNodule;

	/// <summary>
	/// Static and public, so it is shared across instances; while it is true, KInitialize returns
	/// at once.
	/// </summary>
	public static bool _hasLoaded = false;
	
	/// <summary>
	/// Lets a repeated MENU request keep the menu track playing instead of restarting it.
	/// </summary>
	bool _isPlayingMenu;
	
	public void KInitialize ()
	{
		// Only the first call gets past this check; every later call leaves the loaded clips and
		// current music untouched.
		if (!_hasLoaded)
        {
    		_hasLoaded = true;
		}
		else
		{
			return;
		}
		
		// Stops every nodule KSound still tracks before the fields below are reset.
		KSound.StopAllSounds();
		
		_isPlayingMenu = false;
		
		swipeClips = new List<AudioClip>();
		tapClips = new List<AudioClip>();
		tapObstacleClips = new List<AudioClip>();
		
		// Dropping the handle makes the next KOnEnable start fresh game music rather than resume
		// an old track.
		_backgroundNodule = null;
		
		titleBackgroundMusic = Resources.Load<AudioClip>("Sounds/OST-InGame/Other Tunes/Title");
		menuBackgroundMusic = Resources.Load<AudioClip>("Sounds/OST-InGame/Other Tunes/Menu");
		
		// The path is built from the stage index, so stageIndex 3 loads ".../Level
		// Tunes/Arena3BGM".
		gameBackgroundMusic = Resources.Load<AudioClip>("Sounds/OST-InGame/Level Tunes/Arena" + MenusSceneManager.stageIndex.ToString() + "BGM");
		
		victoryBackgroundMusic = Resources.Load<AudioClip>("Sounds/OST-InGame/Other Tunes/Victory!");
		defeatBackgroundMusic = Resources.Load<AudioClip>("Sounds/OST-InGame/Other Tunes/Defeat!");
		
		// Pause music reuses the menu clip rather than a clip of its own.
		pauseBackgroundMusic = menuBackgroundMusic;
		
		// Iterations 0–3 load A1–A4, 4–7 load B1–B4, and 8–11 load C1–C4. The list index is bank*4
		// + (number-1), which PlaySwipeSound relies on.
		for (int i = 0; i < 12; ++i)
		{
			if (i <= 3)
			{
				swipeClips.Add(Resources.Load<AudioClip>("Sounds/SFX/SwipeSFX/Shape Swipe A" + (i+1)));
			}
			else if (i >= 4 && i <= 7)
			{
				swipeClips.Add(Resources.Load<AudioClip>("Sounds/SFX/SwipeSFX/Shape Swipe B" + (i-3)));
			}
			else if (i >= 8 && i <= 11)
			{
				swipeClips.Add(Resources.Load<AudioClip>("Sounds/SFX/SwipeSFX/Shape Swipe C" + (i-7)));
			}
		}
		
		// The same layout in banks of eight: i = 8 loads "Star Tap B1" and i = 23 loads "Star Tap
		// C8".
		for (int i = 0; i < 24; ++i)
		{
			if (i <= 7)
			{
				tapClips.Add(Resources.Load<AudioClip>("Sounds/SFX/TapSFX/Star Tap A" + (i+1)));
			}
			else if (i >= 8 && i <= 15)
			{
				tapClips.Add(Resources.Load<AudioClip>("Sounds/SFX/TapSFX/Star Tap B" + (i-7)));
			}
			else if (i >= 16 && i <= 23)
			{
				tapClips.Add(Resources.Load<AudioClip>("Sounds/SFX/TapSFX/Star Tap C" + (i-15)));
			}
		}
		
		for (int i = 0; i < 4; ++i)
		{
			tapObstacleClips.Add(Resources.Load<AudioClip>("Sounds/SFX/TapSFX/Obstacle Hit " + (i+1)));
		}
		
		weaponClip = Resources.Load<AudioClip>("Sounds/SFX/Other SFX/Weapon Attack");
		tapBonusClip = Resources.Load<AudioClip>("Sounds/SFX/TapSFX/Bonus Icon Tap");
		swipeBonusClip = Resources.Load<AudioClip>("Sounds/SFX/SwipeSFX/Bonus Icon Swipe");
		unlockItemClip = Resources.Load<AudioClip>("Sounds/SFX/Other SFX/Unlock Item");
		purchaseItemClip = Resources.Load<AudioClip>("Sounds/SFX/Other SFX/Purchase Item");
		menuSwipeClip = Resources.Load<AudioClip>("Sounds/SFX/Other SFX/Swipe Menu Item");
		buttonPressClip = Resources.Load<AudioClip>("Sounds/SFX/Other SFX/Button Press");
	}
	
	/// <summary>
	/// Starts looping game music when there is no background handle; otherwise resumes the existing
	/// handle.
	/// </summary>
	public void KOnEnable () 
	{
		if (_backgroundNodule == null)
		{
			_backgroundNodule = KSound.Play2D(gameBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
		}
		else
		{
			_backgroundNodule.Play();
		}
	}
	
	/// <summary>
	/// Pauses without dropping the handle so that KOnEnable can resume the same track. It expects
	/// _backgroundNodule to be set already.
	/// </summary>
	public void KOnDisable () 
	{
		if (_backgroundNodule.isPlaying)
		{
			_backgroundNodule.Pause();
		}
	}
	
	/// <summary>
	/// p_direction picks a clip within a bank of four, so it is expected to be 0–3. A bonus swipe
	/// ignores both the direction and the stage.
	/// </summary>
	public void PlaySwipeSound (int p_direction, bool p_hasBonus)
	{
		if (p_hasBonus){
			_swipeNodule = KSound.Play2D(swipeBonusClip, false, (int)DefaultSoundLayers.SFX);
		}
		else
		{
			int index = 0;
			// Stages 6–8 use bank A (0), stages 3–4 use bank B (1), and stages 1, 2 and 5 use bank
			// C (2). Any other stage stays on A. For example, stage 4 with direction 2 gives 1*4+2
			// = 6, which is "Shape Swipe B3".
			if (MenusSceneManager.stageIndex == 6 || MenusSceneManager.stageIndex == 7 || MenusSceneManager.stageIndex == 8) 
			{
				index = 0;
			}
			else if (MenusSceneManager.stageIndex == 3 || MenusSceneManager.stageIndex == 4)
			{
				index = 1;
			}
			else if (MenusSceneManager.stageIndex == 1 || MenusSceneManager.stageIndex == 2 || MenusSceneManager.stageIndex == 5)
			{
				index = 2;
			}
			
			_swipeNodule = KSound.Play2D(swipeClips[index*4+p_direction], false, (int)DefaultSoundLayers.SFX);
		}
		
	}
	
	/// <summary>
	/// A plain star plays a random clip from the stage's bank of eight, using the same stage
	/// mapping as swipes. Asteroid and black hole play a random obstacle hit, and every other bonus
	/// type plays tapBonusClip.
	/// </summary>
	public void PlayStarTapSound (Star.StarBonusType p_bonusType)
	{		
		
		if (p_bonusType == Star.StarBonusType.NONE)
		{
			int index = 0;
			if (MenusSceneManager.stageIndex == 6 || MenusSceneManager.stageIndex == 7 || MenusSceneManager.stageIndex == 8) 
			{
				index = 0;
			}
			else if (MenusSceneManager.stageIndex == 3 || MenusSceneManager.stageIndex == 4)
			{
				index = 1;
			}
			else if (MenusSceneManager.stageIndex == 1 || MenusSceneManager.stageIndex == 2 || MenusSceneManager.stageIndex == 5)
			{
				index = 2;
			}
			
			// The integer Random.Range excludes its maximum, giving 0–7. For example, stage 1
			// (bank 2) with a roll of 5 gives index 21, which is "Star Tap C6".
			_tapNodule = KSound.Play2D(tapClips[index*8 + Random.Range(0,8)], false, (int)DefaultSoundLayers.SFX);
		}
		else if (p_bonusType == Star.StarBonusType.ASTEROID || p_bonusType == Star.StarBonusType.BLACKHOLE)
		{
			// Draws 0–3, one for each of the four obstacle-hit clips.
			_tapNodule = KSound.Play2D(tapObstacleClips[Random.Range(0,4)], false, (int)DefaultSoundLayers.SFX);
		}
		else
		{
			_tapNodule = KSound.Play2D(tapBonusClip, false, (int)DefaultSoundLayers.SFX);
		}
	}
	
	public void PlayWeaponSound()
	{
		_weaponNodule = KSound.Play2D(weaponClip, false, (int)DefaultSoundLayers.SFX);
	}
	
	public void PlayUnlockItemSound()
	{
		_unlockItemNodule = KSound.Play2D(unlockItemClip, false, (int)DefaultSoundLayers.SFX);
	}

	public void PlayPurchaseItemSound()
	{
		_unlockItemNodule = KSound.Play2D(purchaseItemClip, false, (int)DefaultSoundLayers.SFX);
	}
	
	public void PlayMenuSwipeSound()
	{
		// Menu swipes and button presses use the HUD_EFFECTS layer, so KSound applies that layer's
		// volume to them rather than the SFX volume.
		_menuSwipeNodule = KSound.Play2D(menuSwipeClip, false, (int)DefaultSoundLayers.HUD_EFFECTS);
	}
	
	public void PlayButtonPressSound()
	{
		_buttonPressNodule = KSound.Play2D(buttonPressClip, false, (int)DefaultSoundLayers.HUD_EFFECTS);
	}
	
	/// <summary>
	/// Every type except MENU stops and drops the current handle, then starts its track looping.
	/// MENU does this only when menu music is not already marked as playing.
	/// </summary>
	public void PlayBackgroundMusic (BackgroundType p_bgType)
	{
		if (p_bgType == BackgroundType.TITLE)
		{
			if (_backgroundNodule != null) 
			{
				_backgroundNodule.Stop();
				_backgroundNodule = null;
			}
			_backgroundNodule = KSound.Play2D(titleBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
		}
		else if (p_bgType == BackgroundType.MENU)
		{
			if (!_isPlayingMenu)
			{
				_isPlayingMenu = true;
				if (_backgroundNodule != null)
				{
					_backgroundNodule.Stop();
					_backgroundNodule = null;
				}
				_backgroundNodule = KSound.Play2D(menuBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
			}
		}
		else if (p_bgType == BackgroundType.GAME)
		{
			if (_backgroundNodule != null) 
			{
				_backgroundNodule.Stop();
				_backgroundNodule = null;
			}
			// Reloads the arena track so that a stage chosen after KInitialize plays its own
			// music.
			gameBackgroundMusic = Resources.Load<AudioClip>("Sounds/OST-InGame/Level Tunes/Arena" + MenusSceneManager.stageIndex.ToString() + "BGM");
			_backgroundNodule = KSound.Play2D(gameBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
		}
		else if (p_bgType == BackgroundType.VICTORY)
		{
			if (_backgroundNodule != null) 
			{
				_backgroundNodule.Stop();
				_backgroundNodule = null;
			}
			_backgroundNodule = KSound.Play2D(victoryBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
		}
		else if (p_bgType == BackgroundType.DEFEAT)
		{
			if (_backgroundNodule != null) 
			{
				_backgroundNodule.Stop();
				_backgroundNodule = null;
			}
			_backgroundNodule = KSound.Play2D(defeatBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
		}
		else if (p_bgType == BackgroundType.PAUSE)
		{
			if (_backgroundNodule != null) 
			{
				_backgroundNodule.Stop();
				_backgroundNodule = null;
			}
			_backgroundNodule = KSound.Play2D(pauseBackgroundMusic, true, (int)DefaultSoundLayers.BACKGROUND_MUSIC);
		}
		
		// Clearing the flag after any other track makes the next MENU request restart the menu
		// music.
		if (p_bgType != BackgroundType.MENU)
		{
			_isPlayingMenu = false;
		}
	}
	/// <summary>
	/// Returns the length in seconds of the last loaded arena clip, whatever track is actually
	/// playing.
	/// </summary>
	public float GetBackgroundMusicLenght()
	{
		return gameBackgroundMusic.length;
	}
}
