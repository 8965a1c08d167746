/*
 * Shows the title menu by instantiating a prefab under the UI root and copying its buttons. Each
 * button handler records a destination state and starts a slide through SetStateTween.
 * SetStateTween moves the title object between the left, center and right anchors while sliding
 * the back and store buttons on or off. When a forward slide finishes, it asks the scene's state
 * machine to switch to destinyState. A single flag blocks new clicks and transitions while a slide
 * runs.
 */
using UnityEngine;
using System;

public class TitleScreenManager : MonoBehaviour 
{	
	public EasyTouch easyTouch;
	
	public TitleReferences						references;
	
	public GameObject							titlePrefab;
	
	public GameObject							titleGameObject;
	
	public Transform 							uiRoot;
	
	public Transform							leftTransform;
	
	public Transform 							centerTransform;
	
	public Transform 							rightTransform;
	
	public Transform 							backButtonOnTransform;
	
	public Transform 							backButtonOffTransform;	
	
	public Transform 							storeButtonOnTransform;
	
	public Transform 							storeButtonOffTransform;	
	
	public Vector3								basePosition;
	
	public Vector3								destinyPosition;
	
	public float								stateTweenDuration;
	
	public MenusSceneManager.State				destinyState;
	
	public KTweenNodule 						stateTween;
	
	public KTweenNodule 						backButtonTween;
	
	public KTweenNodule	 						storeButtonTween;
	
	public CustomButton  						backUIButton;
	
	public CustomButton  						storeUIButton;
	
	public CustomButton							arcadeButton;
	
	public CustomButton 						enduranceButton;
	
	public CustomButton 						storeButton;
	
	public CustomButton 						optionsButton;
	
	public CustomButton 						achievementsButton;
	
	public CustomButton 						leaderboardsButton;
	
	/// <summary>
	/// True from the start of a tweened transition until its onFinished runs; click handlers and
	/// SetStateTween return early while it is set.
	/// </summary>
	bool 										_isStateTweenActive;
	
	public event Action<GameObject> Clicked;
	
	public void KInitialize()
	{
		_isStateTweenActive = false;
	}
	
	/// <summary>
	/// LoadPrefab must come first because SetStateTween moves titleGameObject; the transition type
	/// is a static set by whichever state handed control here.
	/// </summary>
	public void KOnEnable()
	{
		LoadPrefab();
		
		SetStateTween(TitleScreenState.transitionType);
	}

	/// <summary>
	/// Each enable instantiates a fresh copy, so disabling destroys it to keep copies from piling
	/// up under uiRoot.
	/// </summary>
	public void KOnDisable()
	{
		GameObject.DestroyObject(titleGameObject);
	}
	
	void OnDestroy()
	{
		GameObject.DestroyObject(titleGameObject);
	}
	
	public void KUpdate()
	{
	}

	//start prefab and button references
	void LoadPrefab()
	{
		titleGameObject					= (GameObject)Instantiate(titlePrefab, leftTransform.position, Quaternion.identity);
		// Reparenting keeps the world scale, which alters localScale, so it is reset to one to
		// take the root's scale.
		titleGameObject.transform.parent= uiRoot;
		titleGameObject.transform.localScale = Vector3.one;
		
		// The prefab needs a direct child named TitleReferences; otherwise FindChild returns null
		// and GetComponent throws.
		references						= titleGameObject.transform.FindChild("TitleReferences").GetComponent<TitleReferences>();
		
		arcadeButton 					= references.arcadeButton;
		
		enduranceButton					= references.enduranceButton;
		
		storeButton						= references.storeButton;
		
		optionsButton					= references.optionsButton;
		
		achievementsButton				= references.achievementsButton;
		
		leaderboardsButton				= references.leaderBoardsButton;
		
		// Hidden, and its handler below returns at once.
		leaderboardsButton.gameObject.SetActive(false);
		
		StartCustomButtons();
	}
	
	//buttons
	void StartCustomButtons()
	{
		
		// Each handler ignores clicks during a slide, then sets the destination and the next
		// state's static transitionType so that state plays its opening slide. The state change
		// itself happens when the PLAY_GAME slide finishes.
		arcadeButton.onClick += delegate (string a)
		{
			if(_isStateTweenActive)
			{
				return;
			}
			EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
			SoundManager.instance.PlayButtonPressSound();
			MenusSceneManager.matchType = MatchManager.MatchType.ARCADE;
			destinyState				= MenusSceneManager.State.CHARACTER_SELECT;
			CharacterSelectState.transitionType = (int)CameraTransitionType.OPENNING_TRANSITION;
			
			SetStateTween((int)CameraTransitionType.PLAY_GAME_TRANSITION);
		};
		
		enduranceButton.onClick += delegate (string a)
		{
			if(_isStateTweenActive)
			{
				return;
			}
			EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
			SoundManager.instance.PlayButtonPressSound();
			MenusSceneManager.matchType = MatchManager.MatchType.ENDURANCE;
			destinyState				= MenusSceneManager.State.CHARACTER_SELECT;	
			CharacterSelectState.transitionType = (int)CameraTransitionType.OPENNING_TRANSITION;
			
			SetStateTween((int)CameraTransitionType.PLAY_GAME_TRANSITION);
		};
		
		achievementsButton.onClick += delegate (string a) 
		{
			if(_isStateTweenActive)
			{
				return;
			}
			EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
			SoundManager.instance.PlayButtonPressSound();
			destinyState				= MenusSceneManager.State.ACHIEVEMENTS_SCREEN;
			AchievementsScreenState.transitionType = (int)CameraTransitionType.OPENNING_TRANSITION;
			
			SetStateTween((int)CameraTransitionType.PLAY_GAME_TRANSITION);
		};
		
		optionsButton.onClick += delegate (string a)
		{
			if(_isStateTweenActive)
			{
				return;
			}
			EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
			SoundManager.instance.PlayButtonPressSound();
			destinyState				= MenusSceneManager.State.OPTION_SCREEN;
			OptionScreenState.transitionType = (int)CameraTransitionType.OPENNING_TRANSITION;
			
			SetStateTween((int)CameraTransitionType.PLAY_GAME_TRANSITION);
		};
		
		storeButton.onClick += delegate (string a)
		{
			if(_isStateTweenActive)
			{
				return;
			}
			EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
			SoundManager.instance.PlayButtonPressSound();
			// Only the store path records the title as previousState; a STORE_SCREEN destination
			// also stops SetStateTween from sliding the store button in.
			MenusSceneManager.previousState 	= MenusSceneManager.State.TITLE_SCREEN;
			destinyState						= MenusSceneManager.State.STORE_SCREEN;
			StoreScreenState.transitionType		= (int)CameraTransitionType.OPENNING_TRANSITION;
			
			SetStateTween((int)CameraTransitionType.PLAY_GAME_TRANSITION);
		};
			
		leaderboardsButton.onClick += delegate (string a)
		{
			return;
		};
			
	}
	
	/// <summary>
	/// Maps the transition to a title slide: PLAY_GAME goes center to left and brings the back and
	/// store buttons on; OPENNING goes right to center; TO_RIGHT_SHORTMATCH goes center to right;
	/// TO_LEFT_PAGE goes left to center and sends the buttons off. Button slides last 0.9 of
	/// stateTweenDuration, e.g. 1.0 gives 0.9. Any other value reuses the previous base and destiny
	/// positions.
	/// </summary>
	public void SetStateTween(int p_transitionType)
	{
		if(_isStateTweenActive)
		{
			return;
		}
		else
		{
			_isStateTweenActive = true;
		}
	
		// Snaps everything into place without a tween, so the flag is cleared here because no
		// onFinished will run.
		if(p_transitionType == (int)CameraTransitionType.SHUTDOWNING_TRANSITION)
		{
			_isStateTweenActive 	= false;
			titleGameObject.transform.position	= centerTransform.position;
			backUIButton.gameObject.transform.position = backButtonOffTransform.position;
			storeUIButton.gameObject.transform.position = storeButtonOffTransform.position;
			return;
		}
		
		else if(p_transitionType == (int)CameraTransitionType.PLAY_GAME_TRANSITION)
		{
			basePosition																= centerTransform.position;
			destinyPosition																= leftTransform.position;
			backButtonTween 															= KTween.Vector3To(backButtonOffTransform.position, backButtonOnTransform.position, stateTweenDuration*0.9f, KTweenEase.LINEAR,
			delegate(Vector3 p_vec) 													
			{
				backUIButton.transform.position = p_vec;
			});
			
			if(destinyState != MenusSceneManager.State.STORE_SCREEN)
			{
				storeButtonTween 															= KTween.Vector3To(storeButtonOffTransform.position, storeButtonOnTransform.position, stateTweenDuration*0.9f, KTweenEase.LINEAR,
				delegate(Vector3 p_vec) 													
				{
					storeUIButton.transform.position = p_vec;
				});
			}
		}
		
		else if(p_transitionType == (int)CameraTransitionType.OPENNING_TRANSITION)
		{
			basePosition														= rightTransform.position;
			destinyPosition														= centerTransform.position;
		}
		
		else if(p_transitionType == (int)CameraTransitionType.TO_RIGHT_SHORTMATCH_TRANSITION)
		{
			basePosition														= centerTransform.position;
			destinyPosition														= rightTransform.position;
		}
			
		else if(p_transitionType == (int)CameraTransitionType.TO_LEFT_PAGE_TRANSITION)
		{
			basePosition														= leftTransform.position;
			destinyPosition														= centerTransform.position;
			backButtonTween 													= KTween.Vector3To(backButtonOnTransform.position, backButtonOffTransform.position, stateTweenDuration*0.9f, KTweenEase.LINEAR,
			delegate(Vector3 p_vec) 											
			{
				backUIButton.transform.position = p_vec;
			});
			
			// Skipped when the button already sits off, e.g. after a PLAY_GAME slide to the store,
			// which never brought it on.
			if(storeUIButton.transform.position != storeButtonOffTransform.position)
			{
				storeButtonTween 													= KTween.Vector3To(storeButtonOnTransform.position, storeButtonOffTransform.position, stateTweenDuration*0.9f, KTweenEase.LINEAR,
				delegate(Vector3 p_vec) 											
				{
					storeUIButton.transform.position = p_vec;
				});
			}
		}

		stateTween 																
			= KTween.Vector3To(basePosition, destinyPosition, stateTweenDuration, KTweenEase.LINEAR,
			delegate(Vector3 p_vec) 											
			{
				titleGameObject.transform.position 								= p_vec;
			});
		
		// Forward transitions hand off to the scene state machine. Others snap exactly to
		// destinyPosition and stay on the title.
		stateTween.onFinished													+= delegate()
		{
			_isStateTweenActive 												= false;
			
			if(p_transitionType == (int)CameraTransitionType.PLAY_GAME_TRANSITION || p_transitionType == (int)CameraTransitionType.TO_RIGHT_SHORTMATCH_TRANSITION)
			{
				stateTween														= null;
				KScene<MenusSceneManager.State>.instance.ChangeToState(destinyState);
			}
			
			else
			{
				titleGameObject.transform.position								= destinyPosition;
				stateTween														= null;
			}
		};
	}
}
