/*
 * Drives the character selection screen. It creates a prefab holding the UI and copies its widget
 * references. The player cycles through six character names by swiping a scroll view or pressing
 * the up and down buttons. Either way, the chosen index is written to
 * MenusSceneManager.characterName, onPlayerSelected fires, and the panel is tweened so the
 * matching button lines up with the clip offset. Screen changes go through SetStateTween, which
 * slides the whole prefab between the left, center and right anchors. When a slide ends, it
 * changes menu state, loads another scene or restores the widgets it hid. KOnEnable looks up the
 * saved name in the list that KInitialize fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelectManager : MonoBehaviour {

	public EasyTouch easyTouch;
	public CharacterSelectReferences references;

	public GameObject characterSelectPrefab;
	public GameObject characterSelectGameObject;
	
	public Transform uiRoot;

	/// <summary>
	/// Anchors the prefab slides between during screen transitions; SetStateTween maps each
	/// transition type to a start and end anchor.
	/// </summary>
	public Transform leftTransform;
	public Transform centerTransform;
	public Transform rightTransform;
	/// <summary>
	/// Start and end of the current slide, set by SetStateTween and reused by an incoming slide's
	/// finish handler to snap exactly into place.
	/// </summary>
	public Vector3 basePosition;
	public Vector3 destinyPosition;
	public float stateTweenDuration;
	/// <summary>
	/// Menu state to switch to once an outgoing LEFT or LEFT_FADE slide ends.
	/// </summary>
	public MenusSceneManager.State destinyState;

	public KTweenNodule stateTween;

	public CustomButton backButton;
	public CustomButton storeButton;

	public List<CustomButton> characterButtons;
	public CustomButton selectButton;
	public CustomButton upButton;
	public CustomButton downButton;

	public CustomButton okSkillButton;
	public CustomButton okCharacterButton;

	public GameObject weaponText;
	public GameObject outfitText;
	public GameObject acessoryText;

	public Transform expBar;

	public UIPanel panel;
	public UIWrapContent wrap;
	public UILabel nameLabel;
	public UIScrollView scrollView;

	public UIPanel levelUpPanel;
	public CustomButton levelUpOkButton;

	/// <summary>
	/// Overlay whose color is tweened from baseColor to destinyColor only during a FADE transition;
	/// it is reset to baseColor on each enable.
	/// </summary>
	public UITexture fadeTexture;
	public Color baseColor;
	public Color destinyColor;

	private KTweenNodule fadeTween;

	public event System.Action<GameObject> Clicked;
	public event System.Action< CharacterSelectManager, string > onPlayerSelected;
	public event System.Action< CharacterSelectManager > onSelectClicked;

	private KTweenNodule scrollviewTween;

	/// <summary>
	/// Spacing between list items, taken from the wrap content's item size; it converts between
	/// clip offset and character index.
	/// </summary>
	private float _contentSize;

	private bool _isTweenActive;

	/// <summary>
	/// Character names in list order; the same index also picks the button in characterButtons, so
	/// the two lists must line up.
	/// </summary>
	public List<string> _namesList;
	public int _currentNameIndex;

	public EasyTouch.SwipeType _swipeType;
	private bool _isSwiping;
	
	private Vector2 _destinyOffset;
	private Vector3 _destinyPosition;

	private bool _isStateTweenActive;

	public void KInitialize() {
		_releasedFinger = false;
		_isStateTweenActive = false;

		_namesList.Add("Avarin");
		_namesList.Add("Lyra");
		_namesList.Add("Grake");
		_namesList.Add("Kovar");
		_namesList.Add("Netani");
		_namesList.Add("Tevora");

		_currentNameIndex = 0;
	}

	public void KOnEnable() {

		LoadPrefab();

		EasyTouch.On_SwipeStart += SwipeStarted;
		EasyTouch.On_SwipeEnd += SwipeRelease;

		backButton.onClick += BackButtonClicked;
		storeButton.onClick += StoreButtonClicked;

		// Plays the entry slide chosen, through the static transitionType, by whichever screen
		// opened this one.
		SetStateTween((CharacterSelectState.TransitionType)CharacterSelectState.transitionType);

		// Finds the index of the saved character name; if no name matches, the index stays 0 as
		// LoadPrefab set it.
		for (int i=0; i < _namesList.Count; i++) {
			if (MenusSceneManager.characterName == _namesList [i]) {
				_currentNameIndex = i;
			}
		}
		_currentCharIndex = _currentNameIndex;
		UpdateSelectButtonState();
		
		// Scrolls straight to the saved character without tweening. Clip offset y is minus index
		// times item size, and the panel moves the opposite way; for example, index 2 with item
		// size 200 gives offset -400 and local y 400.
		panel.clipOffset = new Vector2(panel.clipOffset.x, _contentSize * -1 * _currentNameIndex);
		panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, panel.clipOffset.y * -1, 0); 

		if (MenusSceneManager.willShowLevelUpMassage) {
			levelUpPanel.gameObject.SetActive(true);
		}
		
		fadeTexture.color = baseColor;
	}

	private bool _releasedFinger;
	private float _currentCharIndex;
	private bool _isDown;

	/// <summary>
	/// After a swipe ends, waits until the scroll view's vertical momentum decays below 0.035, then
	/// snaps to a character, rounding in the direction the list was still moving.
	/// </summary>
	public void KUpdate() {

		if (_releasedFinger) {
			if (Mathf.Abs (scrollView.currentMomentum.y) < 0.035f) {
				_releasedFinger = false;

				// Negative momentum rounds the index down; anything else, including exactly zero,
				// rounds it up.
				if (scrollView.currentMomentum.y < 0) {
					_isDown = true;
				} else {
					_isDown = false;
				}

				// Momentum is cleared before the snap tween starts, so the scroll view does not
				// keep drifting under it.
				scrollView.currentMomentum = Vector2.zero;
				SetScrollViewTween();
			}
		}
	}

	public void KOnDisable() {
		UnsubscribeEvent ();
	}

	void OnDestroy() {
		UnsubscribeEvent ();
	}

	/// <summary>
	/// Called from both KOnDisable and OnDestroy. Besides removing the handlers, it destroys the
	/// prefab instance LoadPrefab created, so each enable builds a fresh copy.
	/// </summary>
	void UnsubscribeEvent() {
		EasyTouch.On_SwipeStart -= SwipeStarted;
		EasyTouch.On_SwipeEnd -= SwipeRelease;
		backButton.onClick -= BackButtonClicked;
		storeButton.onClick -= StoreButtonClicked;

		DestroyObject (characterSelectGameObject);
	}

	/// <summary>
	/// Creates the prefab at the right anchor, under the UI root at unit scale, then copies the
	/// widgets this manager uses from a child that must be named exactly CharacterSelectReferences.
	/// </summary>
	private void LoadPrefab() {
		characterSelectGameObject = (GameObject)Instantiate (characterSelectPrefab, rightTransform.position, Quaternion.identity);
		characterSelectGameObject.transform.parent = uiRoot;
		characterSelectGameObject.transform.localScale = Vector3.one;
		
		references = characterSelectGameObject.transform.FindChild ("CharacterSelectReferences").GetComponent< CharacterSelectReferences > ();

		scrollView = references.scrollView;
		characterButtons = references.characterButtons;
		selectButton = references.selectButton;
		upButton = references.upButton;
		downButton = references.downButton;
		okSkillButton = references.okSkillButton;
		okCharacterButton = references.okCharacterButton;
		panel = references.panel;
		wrap = references.wrap;
		nameLabel = references.nameLabel;
		weaponText = references.weaponText;
		outfitText = references.outfitText;
		acessoryText = references.acessoryText;
		expBar = references.expBar;

		
		levelUpPanel = references.levelUpPanel;
		levelUpOkButton = references.levelUpOkButton;

		_contentSize = wrap.itemSize;
		_isTweenActive = false;

		// Resets the index; KOnEnable recomputes it from the saved name right after this call
		// returns.
		_currentNameIndex = 0;
		_swipeType = EasyTouch.SwipeType.None;

		StartCustomButtons();
	}

	/// <summary>
	/// A new swipe cancels any running snap tween, so the drag is not overwritten by the animation.
	/// </summary>
	private void SwipeStarted(Gesture gesture) {
		_releasedFinger = false;
		if (scrollviewTween != null) {
			scrollviewTween.Stop();
			scrollviewTween = null;
		}
	}

	private void SwipeRelease(Gesture gesture) {
		_releasedFinger = true;
		SoundManager.instance.PlayMenuSwipeSound ();
	}

	/// <summary>
	/// Order matters: the index must be known before SetDestiny reads the matching button's
	/// position, and that destination must be known before the tween starts.
	/// </summary>
	private void SetScrollViewTween() {
		_isTweenActive = true;
		
		CalcCharIndexByOffset ();
		SetDestiny ();
		SetOffsetByDestiny ();
	}

	private void CalcCharIndexByOffset() {

		// Converts the clip offset to a fractional index. For example, offset -450 with item size
		// 200 gives 2.25, which floors to 2 when moving down and ceils to 3 otherwise.
		_currentCharIndex = -1 * panel.clipOffset.y / _contentSize;
		
		if (_isDown) {
			_currentCharIndex = Mathf.Floor(_currentCharIndex);
		} else {
			_currentCharIndex = Mathf.Ceil(_currentCharIndex);
		}

		// Wraps the index into the list range by whole list lengths; with six names, -1 becomes 5
		// and 6 becomes 0.
		while( true ) {
			if( System.Math.Round(_currentCharIndex) < 0 ) {
				_currentCharIndex += _namesList.Count;
			} else if( System.Math.Round(_currentCharIndex) >= _namesList.Count ) {
				_currentCharIndex -= _namesList.Count;
			}

			if (_currentCharIndex > -1 && _currentCharIndex < 0) {
				_currentCharIndex = 5;
				break;
			}

			if (_currentCharIndex >= 0 && System.Math.Round (_currentCharIndex) < _namesList.Count) {
				break;
			}
		}
		
		// Writes the pick back to shared menu state, where UpdateSelectButtonState and other
		// screens read it.
		MenusSceneManager.characterName = _namesList [(int)_currentCharIndex];
		
		if (onPlayerSelected != null) {
			onPlayerSelected( this, _namesList [(int)_currentCharIndex] );
		}
	}

	/// <summary>
	/// The destination clip offset y is the chosen button's local y, and the panel's local y is its
	/// negative, keeping the pair mirrored as elsewhere in this class.
	/// </summary>
	private void SetDestiny() {
		_destinyOffset = new Vector2 (panel.clipOffset.x, 
		                              characterButtons [(int)_currentCharIndex].transform.localPosition.y);
		
		_destinyPosition = new Vector3 (panel.clipOffset.x, _destinyOffset.y * -1, panel.transform.localPosition.z);
	}

	private void SetOffsetByDestiny() {

		if (scrollviewTween != null) {
			scrollviewTween.Stop ();
		}

		UpdateSelectButtonState ();

		// Duration scales with distance at 0.002 seconds per unit, so 400 units take 0.8 seconds.
		// Each step moves the panel and sets the clip offset to the negated y, keeping content and
		// clipping aligned.
		scrollviewTween = KTween.Vector3To(panel.transform.localPosition, _destinyPosition, Mathf.Abs( panel.transform.localPosition.y - _destinyPosition.y) * 0.002f, KTweenEase.QUAD_OUT, 
		                                   (Vector3 p_vector) => {
			
			// Skips updates once the panel is gone with the destroyed prefab.
			if (panel == null) {
				return;
			}
			
			panel.transform.localPosition = new Vector3(p_vector.x, p_vector.y, panel.transform.localPosition.z);
			panel.clipOffset = new Vector2(p_vector.x, p_vector.y * -1);  
		} );
		
		// Once settled, the offset is folded back into one list length by ResetOffset.
		scrollviewTween.onFinished += () => {
			ResetOffset();
			_isTweenActive = false;
		};
	}

	public void UpdateSelectButtonState() {
		// Select is shown only for characters whose AVAILABLE value is above zero.
		if (CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE) > 0) {
			selectButton.gameObject.SetActive(true);
		} else {
			selectButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ignored while a screen slide is running. Otherwise it leaves only when none of the
	/// character, skill or level-up popups is open.
	/// </summary>
	private void BackButtonClicked(string name) {
		
		if (_isStateTweenActive) {
			return;
		}
		// The progress dialog is shown before the popup check, so it also appears when the click
		// is then ignored.
		EtceteraAndroid.showProgressDialog ("Loading...","Please wait a few seconds.");

		if (!okCharacterButton.transform.parent.gameObject.activeSelf && 
		    !okSkillButton.transform.parent.gameObject.activeSelf && !levelUpPanel.gameObject.activeSelf) {
			SoundManager.instance.PlayButtonPressSound ();
			destinyState = MenusSceneManager.State.TITLE_SCREEN;

			// Tells the title screen to arrive from the left while this screen slides out to the
			// right.
			TitleScreenState.transitionType = (int)CharacterSelectState.TransitionType.RIGHT_FADE;

			SetStateTween (CharacterSelectState.TransitionType.LEFT_FADE);
		}
	}

	private void StoreButtonClicked(string name) {

		if (_isStateTweenActive) {
			return;
		}
		EtceteraAndroid.showProgressDialog ("Loading...","Please wait a few seconds.");

		if (!okCharacterButton.transform.parent.gameObject.activeSelf && 
		    !okSkillButton.transform.parent.gameObject.activeSelf && !levelUpPanel.gameObject.activeSelf) {
			SoundManager.instance.PlayButtonPressSound ();
			// Stores this screen as the previous state before switching to the store.
			MenusSceneManager.previousState = MenusSceneManager.State.CHARACTER_SELECT;
			destinyState = MenusSceneManager.State.STORE_SCREEN;

			// The store slides in from the right while this screen slides out to the left.
			StoreScreenState.transitionType = (int)CharacterSelectState.TransitionType.RIGHT;

			SetStateTween (CharacterSelectState.TransitionType.LEFT);
		}
	}

	private void StartCustomButtons() {

		selectButton.onClick += (string a) => {

			if (_isStateTweenActive) {
				return;
			}
			EtceteraAndroid.showProgressDialog ("Loading...","Please wait a few seconds.");

			SoundManager.instance.PlayButtonPressSound();

			if (!okCharacterButton.transform.parent.gameObject.activeSelf && 
			    !okSkillButton.transform.parent.gameObject.activeSelf && !levelUpPanel.gameObject.activeSelf) {

				// Arcade matches continue to enemy selection with a left slide. Any other match
				// type fades out and, when the slide ends, loads scene index 1.
				if (MenusSceneManager.matchType == MatchManager.MatchType.ARCADE) {
					destinyState = MenusSceneManager.State.ENEMY_SELECT;

					EnemySelectState.transitionType = (int)CharacterSelectState.TransitionType.RIGHT;

					SetStateTween (CharacterSelectState.TransitionType.LEFT);
				
				} else {

					SetStateTween (CharacterSelectState.TransitionType.FADE);

				}
			}
		};

		// Dismissing the level-up panel also clears the flag, so KOnEnable does not show it again.
		levelUpOkButton.onClick += (string a) => {
			levelUpPanel.gameObject.SetActive(false);
			MenusSceneManager.willShowLevelUpMassage = false;
		};

		// Up steps the index back by one and down steps it forward, wrapping at the list ends; for
		// example, up from 0 gives 5. Both are blocked while any popup is open.
		upButton.onClick += (string a) => {
			if (!okCharacterButton.transform.parent.gameObject.activeSelf && 
			    !okSkillButton.transform.parent.gameObject.activeSelf && !levelUpPanel.gameObject.activeSelf) {

				_currentCharIndex--;

				if (_currentCharIndex < 0) {
					_currentCharIndex += _namesList.Count;
				} else if( _currentCharIndex >= _namesList.Count ) {
					_currentCharIndex -= _namesList.Count;
				}
				
				_isTweenActive = true;

				MenusSceneManager.characterName = _namesList [(int)_currentCharIndex];

				if (onPlayerSelected != null) {
					onPlayerSelected( this, _namesList [(int)_currentCharIndex] );
				}
				
				SetDestiny ();
				SetOffsetByDestiny ();
				
				UpdateSelectButtonState();
			}
		};
		
		downButton.onClick += (string a) => {
			if (!okCharacterButton.transform.parent.gameObject.activeSelf && 
			    !okSkillButton.transform.parent.gameObject.activeSelf && !levelUpPanel.gameObject.activeSelf) {

				_currentCharIndex++;

				if (_currentCharIndex < 0) {
					_currentCharIndex += _namesList.Count;
				} else if( _currentCharIndex >= _namesList.Count ) {
					_currentCharIndex -= _namesList.Count;
				}
				
				MenusSceneManager.characterName = _namesList [(int)_currentCharIndex];
				
				if (onPlayerSelected != null) {
					onPlayerSelected( this, _namesList [(int)_currentCharIndex] );
				}
				
				_isTweenActive = true;
				
				SetDestiny ();
				SetOffsetByDestiny ();
				
				UpdateSelectButtonState();
			}
		};
	}

	/// <summary>
	/// Shifts the clip offset by one full list length (count times item size) when it leaves the
	/// range 0 to that length, then re-mirrors the panel. For example, with six items of 200, an
	/// offset of 1300 becomes 100.
	/// </summary>
	private void ResetOffset() {
		if (panel == null) {
			return;
		}
		if (panel.clipOffset.y >= _namesList.Count * _contentSize) {
			panel.clipOffset = new Vector2 (panel.clipOffset.x, 
			                                panel.clipOffset.y - _namesList.Count * _contentSize);
			
			panel.transform.localPosition = new Vector3 (panel.transform.localPosition.x, panel.clipOffset.y * -1, panel.transform.localPosition.z);
			
		} else if (panel.clipOffset.y < 0) {
			panel.clipOffset = new Vector2 (panel.clipOffset.x, 
			                                panel.clipOffset.y + _namesList.Count * _contentSize);
			
			panel.transform.localPosition = new Vector3 (panel.transform.localPosition.x, panel.clipOffset.y * -1, panel.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Slides the whole prefab between anchors. NONE snaps to center at once. LEFT, LEFT_FADE and
	/// FADE leave from center, while RIGHT and RIGHT_FADE arrive at center. A call made while a
	/// slide runs is ignored.
	/// </summary>
	public void SetStateTween(CharacterSelectState.TransitionType p_transitionType) {
		if (_isStateTweenActive) {
			return;
		}

		_isStateTweenActive = true;

		if (p_transitionType == CharacterSelectState.TransitionType.NONE) {
			characterSelectGameObject.transform.position = centerTransform.position;
			_isStateTweenActive = false;
			return;
		}

		switch (p_transitionType) {
		case CharacterSelectState.TransitionType.LEFT:
			basePosition = centerTransform.position;
			destinyPosition = leftTransform.position;
			break;
		case CharacterSelectState.TransitionType.RIGHT:
			basePosition = rightTransform.position;
			destinyPosition = centerTransform.position;
			break;
		case CharacterSelectState.TransitionType.LEFT_FADE:
			basePosition = centerTransform.position;
			destinyPosition = rightTransform.position;
			break;
		case CharacterSelectState.TransitionType.RIGHT_FADE:
			basePosition = leftTransform.position;
			destinyPosition = centerTransform.position;
			break;
		case CharacterSelectState.TransitionType.FADE:
			basePosition = centerTransform.position;
			destinyPosition = leftTransform.position;
			break;
		}

		// LEFT, RIGHT_FADE and FADE hide the weapon, outfit and accessory texts during the slide;
		// RIGHT and LEFT_FADE hide the experience bar instead.
		if (p_transitionType == CharacterSelectState.TransitionType.LEFT || 
			p_transitionType == CharacterSelectState.TransitionType.RIGHT_FADE ||
			p_transitionType == CharacterSelectState.TransitionType.FADE) {

			weaponText.SetActive(false);
			outfitText.SetActive(false);
			acessoryText.SetActive(false);

		} else {
			expBar.gameObject.SetActive(false);
		}

		stateTween = KTween.Vector3To (basePosition, destinyPosition, stateTweenDuration, KTweenEase.LINEAR, 
						(Vector3 p_vec) => {
							characterSelectGameObject.transform.position = p_vec;
						});

		if (p_transitionType == CharacterSelectState.TransitionType.FADE) {
			// The fade runs for 90 percent of the slide duration, so the overlay reaches
			// destinyColor before the slide finishes.
			fadeTween = KTween.ColorTo(baseColor, destinyColor, stateTweenDuration * 0.9f, KTweenEase.CUBIC_IN, 
		                                      (Color p_color) => {
				fadeTexture.color = p_color;
		});
		}

		// Outgoing slides end by switching menu state. FADE clears SoundManager._hasLoaded and
		// loads scene index 1. Incoming slides restore every hidden widget and snap to the
		// destination.
		if (p_transitionType == CharacterSelectState.TransitionType.LEFT ||
		    p_transitionType == CharacterSelectState.TransitionType.LEFT_FADE) {

			stateTween.onFinished += () => {
				_isStateTweenActive = false;
				stateTween = null;
				KScene<MenusSceneManager.State>.instance.ChangeToState(destinyState);
			};

		}  else if (p_transitionType == CharacterSelectState.TransitionType.FADE) {
			stateTween.onFinished += () => {
				_isStateTweenActive = false;
				SoundManager._hasLoaded = false;
				Application.LoadLevel(1);
			};
		} else {
			
			stateTween.onFinished += () => {
				_isStateTweenActive = false;

				weaponText.SetActive(true);
				outfitText.SetActive(true);
				acessoryText.SetActive(true);
				expBar.gameObject.SetActive(true);

				characterSelectGameObject.transform.position = destinyPosition;
				stateTween = null;
			};

		}
	}
}
