/*
 * Runs the store screen's horizontal item carousel and its slide transitions. KOnEnable
 * instantiates the store prefab, copies its references, subscribes to the swipe and back-button
 * events, and starts the entry slide set in StoreScreenState.transitionType. After a swipe,
 * KUpdate waits for the momentum to settle, snaps to the nearest item and raises
 * onStoreItemSelected with a 1-based index; tapping an item does the same directly. The panel's
 * clipOffset and localPosition stay in step through scrollviewBaseOffset. SetStateTween slides the
 * whole screen between anchors, and its exit slides change the scene state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreScreenManager : MonoBehaviour
{
	public EasyTouch easyTouch;
	public StoreScreenReferences references;
	public GameObject storeScreenPrefab;
	public GameObject storeScreenGameObject;
	public Transform uiRoot;
	public List<StoreBuyableItem> storeBuyables;
	public List<CustomButton> storeBuyablesButtons;
	public CustomButton storeUIButton;
	public CustomButton backButton;
	public Transform leftTransform;
	public Transform centerTransform;
	public Transform rightTransform;
	public Transform storeButtonOnTransform;
	public Transform storeButtonOffTransform;
	public Vector3 basePosition;
	public Vector3 destinyPosition;
	public float stateTweenDuration;
	public MenusSceneManager.State destinyState;
	public KTweenNodule stateTween;
	public KTweenNodule storeButtonTween;
	public float scrollviewBaseOffset;
	public float tweenDuration;
	/// <summary>
	/// Stored as a float so CalcItemIndexByOffset can round it. It holds a 1-based index into
	/// storeBuyables and storeBuyablesButtons.
	/// </summary>
	private float _currentItemIndex;
	private UIPanel _scrollPanel;
	public UIPanel storeItemBuyPanel;
	public UIScrollView scrollView;
	private UIWrapContent wrap;
	private int _childCount;
	/// <summary>
	/// Width of one item, taken from the wrap content's itemSize; one full cycle is _childCount
	/// times this width.
	/// </summary>
	private float _contentDistance;
	/// <summary>
	/// Blocks item taps while a snap tween runs, and is cleared when that tween finishes.
	/// </summary>
	private bool _isTweenActive;
	private Vector2 _destinyOffset;
	private Vector3 _destinyPosition;
	private KTweenNodule _scrollTween;
	public UIAnchor anchor;
	public Transform anchorPosition;
	/// <summary>
	/// Set when a swipe ends and read by KUpdate, which waits for the momentum to settle.
	/// </summary>
	private bool _releasedFinger;
	/// <summary>
	/// Stops SetStateTween and the back button from starting a second slide while one is running.
	/// </summary>
	private bool _isStateTweenActive;
	/// <summary>
	/// Sign of the momentum when it settled, which chooses the rounding in CalcItemIndexByOffset.
	/// </summary>
	private bool _isLeft;
	public event Action<GameObject> Clicked;
	public event Action<StoreScreenManager, int, string> onStoreItemSelected;
	
	public StoreScreenManager ()
	{
	}
	
	public void KInitialize ()
	{
		this._releasedFinger = false;
		this._isStateTweenActive = false;
	}
	
	public void KUpdate ()
	{
		//after a finger swipe, the scrollview moves with some momentum, doing the animation to the first item
		//we want it to go to the closest item, so we check when the momentum gets close to zero and reset it
		if (this._releasedFinger)
		{
			// A settled momentum is below 0.015 in magnitude. For example, -0.01 counts as settled
			// and marks the direction as left.
			if (Mathf.Abs (this.scrollView.currentMomentum.x) < 0.015f)
			{
				if (this.scrollView.currentMomentum.x < 0f)
				{
					this._isLeft = true;
				}
				else
				{
					this._isLeft = false;
				}

				this._releasedFinger = false;
				// Momentum is zeroed so the scroll view stops drifting while the tween moves the
				// panel.
				this.scrollView.currentMomentum = Vector2.zero;
				SetScrollViewTween ();
			}
		}
	}
	
	public void KOnEnable ()
	{
		// The prefab must load first, because StartCustomButtons and SetStateTween use the lists
		// and the object it fills.
		LoadPrefab ();
		EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler (SwipeStarted);
		EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler (TouchRelease);
		backButton.onClick += new Action<string> (BackButtonClicked);
		StartCustomButtons ();
		// The entry slide uses the static value set by the screen being left. A value of 0 places
		// the screen at the center with no animation.
		this.SetStateTween (StoreScreenState.transitionType);
	}
	
	public void KOnDisable ()
	{
		UnsubscribeEvent ();
	}
	
	private void OnDestroy ()
	{
		UnsubscribeEvent ();
	}
	
	private void UnsubscribeEvent ()
	{
		EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler (SwipeStarted);
		EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler (TouchRelease);
		backButton.onClick -= new Action<string> (BackButtonClicked);
		// Disabling also destroys the instantiated store prefab, so the next KOnEnable builds a
		// new one.
		UnityEngine.Object.DestroyObject (storeScreenGameObject);
	}
	
	private void LoadPrefab ()
	{
		// The prefab is spawned at the right anchor, then parented under the UI root with unit
		// scale.
		storeScreenGameObject = (GameObject)Instantiate (storeScreenPrefab, rightTransform.position, Quaternion.identity);
		storeScreenGameObject.transform.parent = uiRoot;
		storeScreenGameObject.transform.localScale = Vector3.one;
		// The prefab must contain a child named StoreScreenReferences that carries that component.
		references = storeScreenGameObject.transform.FindChild ("StoreScreenReferences").GetComponent<StoreScreenReferences> ();
		storeItemBuyPanel = references.storeItemBuyPanel;

		storeBuyables = references.storeBuyables;
		storeBuyablesButtons = references.storeBuyablesButtons;
		wrap = references.wrap;
		_scrollPanel = references.panel;
		scrollView = references.storeItemScrollView;
		anchor = references.anchor;
		anchorPosition = references.anchorPosition;
		// The item count is the number of direct children of the scroll panel. It is the wrap
		// period for both indices and offsets.
		_childCount = _scrollPanel.transform.childCount;
		_contentDistance = this.wrap.itemSize;
		_currentItemIndex = 1;
		_isTweenActive = false;
		// Resets to the first item: clipOffset x becomes zero and the panel sits at
		// scrollviewBaseOffset, keeping position x equal to minus clipOffset x plus that base.
		_scrollPanel.clipOffset = new Vector2 (0f, _scrollPanel.clipOffset.y);
		_scrollPanel.transform.localPosition = new Vector3 (_scrollPanel.clipOffset.x * -1f + scrollviewBaseOffset, _scrollPanel.transform.localPosition.y, 0f);
	}
	
	private void SwipeStarted (Gesture gesture)
	{
		this._releasedFinger = false;

		// A new swipe clears the release flag and cancels any running snap tween, so the finger
		// takes over.
		if (this._scrollTween != null)
		{
			this._scrollTween.Stop ();
			this._scrollTween = null;
		}
	}
	
	private void TouchRelease (Gesture gesture)
	{
		this._releasedFinger = true;
		SoundManager.instance.PlayMenuSwipeSound();
	}

	private void SetScrollViewTween ()
	{
		// The index must be computed from the current offset before SetDestiny reads the matching
		// button's position.
		this._isTweenActive = true;
		this.CalcItemIndexByOffset ();
		this.SetDestiny ();
		this.SetOffsetByDestiny ();

		if (this.onStoreItemSelected != null)
		{
			// The item name is the storeBuyables entry at the 0-based position of the 1-based
			// index.
			this.onStoreItemSelected (this, (int)_currentItemIndex, this.storeBuyables [(int)_currentItemIndex - 1].gameObject.name);
		}
	}
	
	private void BackButtonClicked (string name)
	{
		if (storeItemBuyPanel != null)
		{
			// Back is ignored while the buy panel is open or a slide is running.
			if (!storeItemBuyPanel.gameObject.activeSelf && !_isStateTweenActive)
			{
				EtceteraAndroid.showProgressDialog ("Loading...", "Please wait a few seconds.");
				SoundManager.instance.PlayButtonPressSound();
				// The previous state gets transitionType 4 for its entry. This screen leaves with
				// transition 3, which slides it right and changes state when done.
				destinyState = MenusSceneManager.previousState;
				if (MenusSceneManager.previousState == MenusSceneManager.State.CHARACTER_SELECT)
				{
					CharacterSelectState.transitionType = 4;
				}
				else if (MenusSceneManager.previousState == MenusSceneManager.State.ENEMY_SELECT)
				{
					EnemySelectState.transitionType = 4;
				}
				else if (MenusSceneManager.previousState == MenusSceneManager.State.STAGE_SELECT)
				{
					StageSelectState.transitionType = 4;
				}
				else if (MenusSceneManager.previousState == MenusSceneManager.State.OPTION_SCREEN)
				{
					OptionScreenState.transitionType = 4;
				}
				else if (MenusSceneManager.previousState == MenusSceneManager.State.TITLE_SCREEN)
				{
					TitleScreenState.transitionType = 4;
				}
				else if (MenusSceneManager.previousState == MenusSceneManager.State.ACHIEVEMENTS_SCREEN)
				{
					AchievementsScreenState.transitionType = 4;
				}

				SetStateTween (3);
			}
		}
	}
	
	private void StartCustomButtons ()
	{
		foreach (CustomButton button in storeBuyablesButtons)
		{
			button.onClick += delegate(string p_name)
			{
				// Taps are ignored while a snap tween runs or the buy panel is open. The name
				// prefix gives the index, so "04..." selects item 4, and the swipe sound plays
				// only when the index changes.
				if (!this._isTweenActive && !this.storeItemBuyPanel.gameObject.activeSelf) { 
					this._isTweenActive = true;
					if (this._currentItemIndex != int.Parse (p_name.Remove (2)))
					{
						SoundManager.instance.PlayMenuSwipeSound();
					}
					this._currentItemIndex = int.Parse (p_name.Remove (2));
					this.SetDestiny ();
					this.SetOffsetByDestiny ();

					if (this.onStoreItemSelected != null)
					{
						this.onStoreItemSelected (this, (int)_currentItemIndex, this.storeBuyables [(int)_currentItemIndex - 1].gameObject.name);
					}
				}
			};
		}
	}

	private void ResetOffset ()
	{
		// Wraps the clip offset into one cycle. For example, with 6 items of width 200, an offset
		// of 1300 becomes 100. The panel position is then recomputed to match.
		if (_scrollPanel.clipOffset.x >= _childCount * _contentDistance)
		{
			_scrollPanel.clipOffset = new Vector2 (_scrollPanel.clipOffset.x - _childCount * _contentDistance, _scrollPanel.clipOffset.y);
			_scrollPanel.transform.localPosition = new Vector3 (_scrollPanel.clipOffset.x * -1 + scrollviewBaseOffset, _scrollPanel.transform.localPosition.y, _scrollPanel.transform.localPosition.z);
		}
		else if (_scrollPanel.clipOffset.x < 0)
		{
			_scrollPanel.clipOffset = new Vector2 (_scrollPanel.clipOffset.x + _childCount * _contentDistance, _scrollPanel.clipOffset.y);
			_scrollPanel.transform.localPosition = new Vector3 (_scrollPanel.clipOffset.x * -1 + scrollviewBaseOffset, _scrollPanel.transform.localPosition.y, _scrollPanel.transform.localPosition.z);
		}
	}
	
	private void SetDestiny ()
	{
		// The target clip offset x is the selected button's local x. The panel position is that
		// value negated plus scrollviewBaseOffset, so a button at 400 with a base of 50 gives
		// -350.
		this._destinyOffset = new Vector2 (this.storeBuyablesButtons [(int)_currentItemIndex - 1].transform.localPosition.x,
									this._scrollPanel.clipOffset.y);
		this._destinyPosition = new Vector3 (this._destinyOffset.x * -1f + scrollviewBaseOffset, this._scrollPanel.transform.localPosition.y,
								this._scrollPanel.transform.localPosition.z);
	}
	
	private void SetOffsetByDestiny ()
	{
		// A running tween is stopped first so two tweens never write the panel in the same frame.
		if (this._scrollTween != null)
		{
			this._scrollTween.Stop ();
		}

		this._scrollTween = KTween.Vector3To (
							this._scrollPanel.transform.localPosition, 
							this._destinyPosition, 
							this.tweenDuration, 
							KTweenEase.LINEAR, 
							delegate(Vector3 p_vector)
		{
			// The callback returns if the panel was destroyed along with the prefab during the
			// tween.
			if (_scrollPanel == null)
			{
				return;
			}

			this._scrollPanel.transform.localPosition = new Vector3 (p_vector.x, this._scrollPanel.transform.localPosition.y, 
																this._scrollPanel.transform.localPosition.z);
			// Each step keeps clipOffset.x equal to minus position.x plus scrollviewBaseOffset.
			this._scrollPanel.clipOffset = new Vector2 (p_vector.x * -1f + scrollviewBaseOffset, this._scrollPanel.clipOffset.y);
		});
		this._scrollTween.onFinished += delegate
		{
			// On arrival, the offset is wrapped back into one cycle and taps are allowed again.
			ResetOffset ();
			this._isTweenActive = false;
		};
	}
	
	public void ItemBought (int p_index)
	{
		// p_index is 1-based, so the button is read at p_index - 1.
		Debug.Log (storeBuyablesButtons [p_index - 1].gameObject.name);
	}

	private void CalcItemIndexByOffset ()
	{
		// The offset is divided by the item width. For example, an offset of 430 with width 200
		// gives 2.15. Moving right, the ceiling gives 3; with left momentum, the ceiling of 3.15
		// gives 4.
		this._currentItemIndex = this._scrollPanel.clipOffset.x / this._contentDistance;

		if (this._isLeft)
		{
			this._currentItemIndex = Mathf.Ceil (this._currentItemIndex + 1.0f);
		}
		else
		{
			this._currentItemIndex = Mathf.Ceil (this._currentItemIndex);
		}

		// Brings the index back into 1.._childCount by adding or subtracting _childCount. With 11
		// items, 0 becomes 11 and 12 becomes 1.
		do
		{
			if ((int)Math.Round (this._currentItemIndex) <= 0)
			{
				this._currentItemIndex += this._childCount;
			}
			else if ((int)Math.Round (this._currentItemIndex) >= this._childCount + 1)
			{
				this._currentItemIndex -= this._childCount;
			}
		} while ((int)this._currentItemIndex <= 0 || (int)Math.Round (this._currentItemIndex) >= this._childCount + 1);
	}

	public void SetStateTween (int p_transitionType)
	{
		// Ignored while a slide is already running.
		if (_isStateTweenActive)
		{
			return;
		}
		
		_isStateTweenActive = true;

		// Type 0 places the screen at the center at once, parks the store button off-screen and
		// clears the guard.
		if (p_transitionType == 0)
		{
			storeScreenGameObject.transform.position = centerTransform.position;
			storeUIButton.gameObject.transform.position = storeButtonOffTransform.position;
			_isStateTweenActive = false;
			return;
		}
		// Type 1 slides center to left and type 3 slides center to right; both change to
		// destinyState when finished. Type 2 enters from the right and type 4 enters from the
		// left, both ending at the center. Any other value reuses the previous positions.
		if (p_transitionType == 1)
		{
			basePosition = centerTransform.position;
			destinyPosition = leftTransform.position;
		}
		
		if (p_transitionType == 2)
		{
			basePosition = rightTransform.position;
			destinyPosition = centerTransform.position;

			// The store button slides off on entry and back on at exit, unless the previous state
			// was the title screen.
			if (MenusSceneManager.previousState != MenusSceneManager.State.TITLE_SCREEN)
			{
				storeButtonTween = KTween.Vector3To (storeButtonOnTransform.position,
											 storeButtonOffTransform.position,
											 stateTweenDuration * 0.9f,
											 KTweenEase.LINEAR,
											 delegate (Vector3 p_vec) {
												storeUIButton.transform.position = p_vec;
											});
			}
		}
		
		if (p_transitionType == 3)
		{
			basePosition = centerTransform.position;
			destinyPosition = rightTransform.position;

			if (MenusSceneManager.previousState != MenusSceneManager.State.TITLE_SCREEN)
			{
				storeButtonTween = KTween.Vector3To (storeButtonOffTransform.position,
											 storeButtonOnTransform.position,
											 stateTweenDuration * 0.9f,
											 KTweenEase.LINEAR,
											 delegate (Vector3 p_vec) {
												storeUIButton.transform.position = p_vec;
											});
			}
		}
		
		if (p_transitionType == 4)
		{
			basePosition = leftTransform.position;
			destinyPosition = centerTransform.position;
		}
		
		stateTween = KTween.Vector3To (basePosition,
									 destinyPosition,
									 stateTweenDuration,
									 KTweenEase.LINEAR,
									 delegate (Vector3 p_vec) {
										// The anchor is repositioned every frame, and the callback
										// stops if the anchor was destroyed with the prefab.
										if (anchor == null)
										{
											return;
										}
										anchor.transform.position = anchorPosition.position;
										storeScreenGameObject.transform.position = p_vec;
		                             });
		// Exit types hand control to the scene state machine, while entry types snap the screen
		// exactly onto its destination.
		if (p_transitionType == 1 || p_transitionType == 3)
		{
			stateTween.onFinished += delegate {
				_isStateTweenActive = false;
				stateTween = null;
				
				KScene<MenusSceneManager.State>.instance.ChangeToState (destinyState);
			};
		}
		else
		{
			stateTween.onFinished += delegate {
				_isStateTweenActive = false;
				storeScreenGameObject.transform.position = destinyPosition;
				stateTween = null;
			};
		}
	}
}
