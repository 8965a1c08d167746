/*
 * Runs the stage select screen. It spawns a prefab holding a looping horizontal scroll view of
 * stage buttons, snaps that view to a stage after a tap or swipe, and slides the whole screen in
 * and out. After a swipe, KUpdate waits for the momentum to fade, derives the stage from the clip
 * offset and tweens to it; a tap parses the stage from the button name instead. Each snap records
 * MenusSceneManager.stageIndex and raises onStageSelected. KOnEnable must precede KUpdate, since
 * both use the spawned scroll view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageSelectManager : MonoBehaviour 
{
	//events
	public event Action<GameObject> Clicked;
	public event Action<StageSelectManager> onStageSelected;

	public EasyTouch easyTouch;
	public StageSelectReferences references;
	public List<CustomButton> stageButtons;
	
	public GameObject stageSelectPrefab;
	public GameObject stageSelectGameObject;
	public Transform uiRoot;
	
	public Transform leftTransform;
	public Transform centerTransform;
	public Transform rightTransform;
	
	public Vector3 basePosition = new Vector3();
	public Vector3 destinyPosition = new Vector3();
	public float stateTweenDuration;
	public MenusSceneManager.State destinyState;
	public KTweenNodule stateTween = null;
	public CustomButton backButton;
	public CustomButton storeButton;
	public CustomButton selectButton;
	public CustomButton upButton;
	public CustomButton downButton;
	
	
	public UIPanel panel;
	public UIScrollView scrollView;
	public UIWrapContent wrap;
	
	public Vector2 scrollviewBaseOffset = new Vector2();
	public float tweenDuration;

	/// <summary>
	/// Blocks stage taps while a snap tween runs; the snap's onFinished clears it.
	/// </summary>
	private bool _isTweenActive;
	private Vector2 _destinyOffset;
	private Vector3 _destinyPosition;
	
	private int _childCount;
	/// <summary>
	/// Width of one stage slot in scroll units, taken from the wrap content's item size.
	/// </summary>
	private int _contentDistance;
	
	/// <summary>
	/// One-based stage number. It is a float because CalcStageIndexByOffset divides the clip offset
	/// and then rounds up.
	/// </summary>
	private float _currentStageIndex = 0;

	public UITexture fadeTexture; 
	public Color baseColor;
	public Color destinyColor;
	private KTweenNodule _fadeTween = null;

	private KTweenNodule _scrollTween = null;

	/// <summary>
	/// Stays false until the first snap after enable, so the forced selection in KOnEnable makes no
	/// swipe sound while later stage changes play it.
	/// </summary>
	private bool _skippedSwipeSound = false;

	private bool _releasedFinger = false;
	/// <summary>
	/// Records the sign of the leftover momentum; when it is set, CalcStageIndexByOffset rounds one
	/// stage further.
	/// </summary>
	private bool _isLeft = false;
	private bool _isStateTweenActive = false;

	//done in initialize
	public void KInitialize()
	{
		_releasedFinger = false;
		_isStateTweenActive = false;
	}

	public void KUpdate()
	{	 
		if(_releasedFinger)
		{
			//See if momentum is below a value and restart scroll tween			
			if(Mathf.Abs(scrollView.currentMomentum.x)<0.035f)
			{
				// Momentum under 0.035 on x counts as stopped, and its sign decides which way a
				// partial slot rounds.
				if(scrollView.currentMomentum.x<0)
					_isLeft = true;
				else
					_isLeft = false;

				// Clearing the flag and the momentum makes the snap start once per release and
				// stops the view drifting against the tween.
				_releasedFinger = false;
				scrollView.currentMomentum = Vector2.zero;
				SetScrollViewTween();
			}

		}

	}

	//to be called
	public void KOnEnable()
	{
		// The prefab must exist before the textures, offsets and entry slide touch its buttons and
		// panel.
		LoadPrefab();
		LoadStageTextures();
		SetVariables();
		SetStateTween(StageSelectState.transitionType);


		// EasyTouch events are static, so these handlers are removed in both KOnDisable and
		// OnDestroy to keep them from reaching a destroyed manager.
		EasyTouch.On_SwipeStart += SwipeStarted;
		EasyTouch.On_SwipeEnd += SwipeRelease;

		backButton.onClick += BackButtonClicked;
		storeButton.onClick += StoreButtonClicked;
		selectButton.onClick+= SelectButtonClicked;
		
		foreach(CustomButton button in stageButtons)
		{
			button.onClick += StageButtonClicked;
		}

		_skippedSwipeSound = false;

		// Snaps to stage 1 and selects it; stageIndex is also set directly.
		StageButtonClicked("01_Arena");
		MenusSceneManager.stageIndex = 1;

		// Resets the fade overlay, which a type 5 exit leaves at destinyColor.
		fadeTexture.color = baseColor;

		EtceteraAndroid.hideProgressDialog();
	}
	
	public void KOnDisable()
	{
		EasyTouch.On_SwipeStart -= SwipeStarted;
		EasyTouch.On_SwipeEnd -= SwipeRelease;
		
		backButton.onClick -= BackButtonClicked;
		storeButton.onClick -= StoreButtonClicked;
		selectButton.onClick-= SelectButtonClicked;

		foreach(CustomButton button in stageButtons)
		{
			button.onClick -= StageButtonClicked;
		}

		// Destroying the prefab discards the stage and select buttons taken from it, which is why
		// they are unsubscribed first.
		DestroyObject(stageSelectGameObject);
	}

	void OnDestroy()
	{
		EasyTouch.On_SwipeStart -= SwipeStarted;
		EasyTouch.On_SwipeEnd -= SwipeRelease;
		
		backButton.onClick -= BackButtonClicked;
		storeButton.onClick -= StoreButtonClicked;

		DestroyObject(stageSelectGameObject);
	}

	void LoadPrefab()
	{
		stageSelectGameObject = (GameObject)Instantiate(stageSelectPrefab, rightTransform.position, Quaternion.identity);
		stageSelectGameObject.transform.parent = uiRoot;
		stageSelectGameObject.transform.localScale = Vector3.one;
		
		
		references = stageSelectGameObject.transform.FindChild("StageSelectReferences").GetComponent<StageSelectReferences>();
		
		stageButtons = references.stageButtons;
		selectButton = references.selectButton;
		panel = references.panel;
		// The scroll view shares the panel's object, and its enabled flag gates both swipes and
		// stage taps.
		scrollView = references.panel.gameObject.GetComponent<UIScrollView>();
		wrap = references.wrap;
	}

	void LoadStageTextures()
	{
		foreach(CustomButton button in stageButtons)
		{
			// The path uses the first two characters of the button name, so a button named
			// 01_Arena loads StageSprites/arenaSelect01.
			button.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("StageSprites/arenaSelect"+button.gameObject.name.Remove(2));
		}	
	}
	void UnloadStageTextures()
	{
		foreach(CustomButton button in stageButtons)
		{
			Resources.UnloadAsset(button.GetComponent<UITexture>().mainTexture);
		}
	}

	void SetVariables()
	{
		//sets variables
		_childCount = panel.transform.childCount;
		_contentDistance = wrap.itemSize;
		_currentStageIndex = 1;
		// Stage clicks are open, so the forced selection of stage 1 in KOnEnable runs.
		_isTweenActive = false;
		
		
		//reset offsets
		panel.clipOffset = new Vector2(0,panel.clipOffset.y);
		// clipOffset.x is 0 here, so the panel sits at the base offset, which matches the rule
		// that the position equals the base offset minus the clip offset.
		panel.transform.localPosition = new Vector3(panel.clipOffset.x + scrollviewBaseOffset.x, panel.transform.localPosition.y, 0);
	}

	void SetScrollViewTween()
	{
		// A swipe snap counts as the first change, so later taps play the swipe sound.
		_skippedSwipeSound = true;

		_isTweenActive = true;
		
		CalcStageIndexByOffset();
		SetDestiny();
		SetOffsetByDestiny();
		
		if(onStageSelected != null)
        {
            onStageSelected(this);
		}	
	}	

	void SwipeStarted(Gesture gesture)
	{
		if(!scrollView.enabled)
			return;

		_releasedFinger = false;

		if(_scrollTween != null)
		{
			_scrollTween.Stop();
			_scrollTween = null;
		}
	}

	void SwipeRelease(Gesture gesture)
	{
		if(!scrollView.enabled)
			return;

		_releasedFinger = true;
		SoundManager.instance.PlayMenuSwipeSound();
	}

	void StageButtonClicked(string p_name)
	{
		if(_isTweenActive)
			return;

		if(!scrollView.enabled)
			return;
		
		_isTweenActive = true;

		// A name starting with 03 gives stage 3, which SetDestiny reads from stageButtons at index
		// 2.
		_currentStageIndex = int.Parse(p_name.Remove(2));
		
		SetDestiny();
		SetOffsetByDestiny();

		// The sound plays only when the stage really changes, and the first change after enable is
		// silent.
		if((int)_currentStageIndex != MenusSceneManager.stageIndex)
		{
			if(_skippedSwipeSound)
				SoundManager.instance.PlayMenuSwipeSound();
			else
				_skippedSwipeSound = true;
		}
		
		MenusSceneManager.stageIndex = (int)_currentStageIndex;	
		
		if(onStageSelected != null)
        {
            onStageSelected(this);
		}		
	}

	void SelectButtonClicked(string p_name)
	{
		if(_isStateTweenActive)
			return;
		EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");

		SoundManager.instance.PlayButtonPressSound();
		
		// Type 5 needs no destinyState, because it loads a scene rather than changing menu state.
		SetStateTween(5);
	}


	void BackButtonClicked(string name)
	{
		if(_isStateTweenActive)
			return;
		EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");

		SoundManager.instance.PlayButtonPressSound();

		destinyState = MenusSceneManager.State.ENEMY_SELECT;
		// Enemy select enters from the left (type 4) while this screen leaves to the right (type
		// 3).
		EnemySelectState.transitionType = 4;
		SetStateTween(3);
	}

	void StoreButtonClicked(string name)
	{
		if(_isStateTweenActive)
			return;
		EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");

		SoundManager.instance.PlayButtonPressSound();

		MenusSceneManager.previousState = MenusSceneManager.State.STAGE_SELECT;
		
		destinyState = MenusSceneManager.State.STORE_SCREEN;
		// The store screen enters from the right (type 2) while this screen leaves to the left
		// (type 1).
		StoreScreenState.transitionType = 2;
		SetStateTween(1);
	}

	void ResetOffset()
	{
		// The snap's onFinished can arrive after KOnDisable destroyed the prefab and its panel.
		if(panel == null)
			return;

		//if transitioning creates an offset maior than the max offset we can have, reset thta offset
		//transition to the right
		if(panel.clipOffset.x > _childCount*_contentDistance-1)
		{
			panel.clipOffset = new Vector2(panel.clipOffset.x - _childCount*_contentDistance, panel.clipOffset.y);
			panel.transform.localPosition = new Vector3(panel.clipOffset.x*-1 + scrollviewBaseOffset.x, panel.transform.localPosition.y, panel.transform.localPosition.z);
		}
		//transition to the left
		else if(panel.clipOffset.x < 0)
		{
			panel.clipOffset = new Vector2(panel.clipOffset.x + _childCount*_contentDistance, panel.clipOffset.y);
			panel.transform.localPosition = new Vector3(panel.clipOffset.x*-1 + scrollviewBaseOffset.x, panel.transform.localPosition.y, panel.transform.localPosition.z);
		}	
	}

	void SetDestiny()
	{
		// The target clip offset is the chosen button's local x, and the target position is its
		// negation plus the base offset.
		_destinyOffset = new Vector2(stageButtons[(int)_currentStageIndex-1].transform.localPosition.x, panel.clipOffset.y);
		_destinyPosition = new Vector3(_destinyOffset.x*-1 + scrollviewBaseOffset.x, panel.transform.localPosition.y, panel.transform.localPosition.z);
	}

	void SetOffsetByDestiny()
	{
		if(_scrollTween != null)
			_scrollTween.Stop();
		
		// The duration is 0.001 per unit of distance, so a 500-unit move takes 0.5. Any snap still
		// running is stopped first rather than stacked.
		_scrollTween = 
		KTween.Vector3To(
		panel.transform.localPosition,
		_destinyPosition,
		Mathf.Abs(panel.transform.localPosition.x - _destinyPosition.x)*0.001f, 
		KTweenEase.LINEAR, 
		(Vector3 p_vector)=>
		{
			if(panel == null)
				return;
			panel.transform.localPosition = new Vector3(p_vector.x, panel.transform.localPosition.y, panel.transform.localPosition.z);
			// Keeps the clip offset equal to the negated position plus the base offset, the same
			// rule SetDestiny and ResetOffset use.
			panel.clipOffset = new Vector2(p_vector.x*-1 + scrollviewBaseOffset.x, panel.clipOffset.y);
		});
		
		_scrollTween.onFinished += ()=>
		{
			ResetOffset();
			_isTweenActive = false;
		};
	}

	void CalcStageIndexByOffset()
	{
		
		// With 4 stages of 500, an offset of 1230 gives 2.46, which rounds up to 3, or to 4 when
		// _isLeft adds one first. The loop then wraps out-of-range results by whole loops, so 0
		// becomes 4 and 5 becomes 1.
		_currentStageIndex = panel.clipOffset.x/_contentDistance;
		
		if(_isLeft)
			_currentStageIndex = Mathf.Ceil(_currentStageIndex+1);
		else
			_currentStageIndex = Mathf.Ceil(_currentStageIndex);
			
		
		do 
		{
			if( (int) System.Math.Round(_currentStageIndex) <= 0)
			{
				
				_currentStageIndex += _childCount;
				
			}
			else if((int) System.Math.Round(_currentStageIndex) >= _childCount+1)
			{
				
				_currentStageIndex -= _childCount;
			}
		}
		while((int)_currentStageIndex <= 0 || (int) System.Math.Round(_currentStageIndex) >= _childCount+1);
		
		// Set here too, so a swipe snap records the stage even though no button was tapped.
		MenusSceneManager.stageIndex = (int)_currentStageIndex;	
		
	}

	/// <summary>
	/// Transition types: 0 snaps to center, 1 goes center to left, 2 right to center, 3 center to
	/// right, and 4 left to center, with 1 and 3 changing to destinyState on finish. Type 5 also
	/// slides left, fades the overlay and then loads scene 1.
	/// </summary>
	public void SetStateTween(int p_transitionType)
	{
		if(_isStateTweenActive)
			return;

		_isStateTweenActive = true;

		if(p_transitionType == 0)
		{
			stageSelectGameObject.transform.position = centerTransform.position;

			_isStateTweenActive = false;

			return;
		}

		if(p_transitionType == 1 || p_transitionType == 5)
		{
			basePosition = centerTransform.position;
			destinyPosition = leftTransform.position;
		}
		
		if(p_transitionType == 2)
		{	
			basePosition = rightTransform.position;
			destinyPosition = centerTransform.position;
		}
		
		if(p_transitionType == 3)
		{
			basePosition = centerTransform.position;
			destinyPosition = rightTransform.position;
		}
		
		if(p_transitionType == 4)
		{
			basePosition = leftTransform.position;
			destinyPosition = centerTransform.position;
		}

		if(p_transitionType == 5)
		{
			_fadeTween = KTween.ColorTo(
				baseColor,
				destinyColor,
				stateTweenDuration*0.9f, 
				KTweenEase.CUBIC_IN, 
				(Color p_color)=>
				{
					fadeTexture.color = p_color;
				});
		}
		
		stateTween = KTween.Vector3To(
		basePosition,
		destinyPosition,
		stateTweenDuration, 
		KTweenEase.LINEAR, 
		(Vector3 p_vec)=>
		{
			stageSelectGameObject.transform.position = p_vec;
		});
		
		if(p_transitionType == 1 || p_transitionType == 3)
		{
			stateTween.onFinished += ()=>
			{
				_isStateTweenActive = false;
				stateTween = null;

				KScene<MenusSceneManager.State>.instance.ChangeToState(destinyState);
			};
		}
		else if(p_transitionType == 5)
		{
			stateTween.onFinished += ()=>
			{
				_isStateTweenActive = false;
				SoundManager._hasLoaded = false;

				Application.LoadLevel(1);
			};
		}
		else 
		{
			stateTween.onFinished += ()=>
			{
				_isStateTweenActive = false;	
				stageSelectGameObject.transform.position = destinyPosition;
				stateTween = null;
			};
		}
	}




}
