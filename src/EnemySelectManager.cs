/*
 * Runs the enemy select screen. It instantiates the UI prefab under the UI root and binds the
 * prefab's controls through EnemySelectReferences. It then turns EasyTouch swipes and button
 * presses into tweened scrolling over six rows of enemies, grouped three to a row in enemyButtons.
 * The selection lives in the static MenusSceneManager.enemyIndex (1-based) plus a remembered
 * choice per row, and the active row is re-derived from the selected button's name. Three flags
 * keep a row change, an enemy change and a screen transition from restarting while they run.
 * KOnEnable's steps run in a fixed order because later ones read what LoadPrefab binds, and
 * disabling destroys the prefab instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnemySelectManager : MonoBehaviour
{
    
    /// <summary>
    /// Easy Touch and the current swipe type.
    /// </summary>
    public EasyTouch easyTouch;
    /// <summary>
    /// Last direction reported during the current swipe; TouchUp acts on it and then resets it to
    /// None.
    /// </summary>
    EasyTouch.SwipeType _swipeType;

    /// <summary>
    /// The references.
    /// </summary>
    public EnemySelectReferences references;

    /// <summary>
    /// The UI manager prefab.
    /// </summary>
    public GameObject enemySelectPrefab;
    
    /// <summary>
    /// The UI manager game object.
    /// </summary>
    public GameObject enemySelectGameObject;
    
    /// <summary>
    /// The UIRoot Transform.
    /// </summary>
    public Transform uiRoot;
    
    /// <summary>
    /// The left transform (Left Position off of screen).
    /// </summary>
    public Transform leftTransform;
    
    /// <summary>
    /// The center transform (Center Position on the screen).
    /// </summary>
    public Transform centerTransform;
    
    /// <summary>
    /// The right transform (Right Position off of screen).
    /// </summary>
    public Transform rightTransform;
    
    /// <summary>
    /// The base position of the object.
    /// </summary>
    public Vector3 basePosition;
    
    /// <summary>
    /// The destination position of the object.
    /// </summary>
    public Vector3 destinyPosition;
    
    /// <summary>
    /// Transition Tween duration.
    /// </summary>
    public float stateTweenDuration;
    
    /// <summary>
    /// The destination state.
    /// </summary>
    public MenusSceneManager.State destinyState;
    
    /// <summary>
    /// The state tween.
    /// </summary>
    public KTweenNodule stateTween;
    
    /// <summary>
    /// The game objects of the enemy buttons.
    /// </summary>
    public List<GameObject> enemyGameObjects;
    /// <summary>
    /// Taken from the prefab and indexed by enemyIndex-1. Each button's name is parsed: its first
    /// character gives the row number, and the text after its first eight characters gives the
    /// enemy number.
    /// </summary>
    public List<CustomButton> enemyButtons;
    /// <summary>
    /// Unlike the other buttons, back and store are not rebound from the prefab, so they outlive it
    /// and are subscribed and unsubscribed explicitly on enable and disable.
    /// </summary>
    public CustomButton backButton;
    public CustomButton storeButton;
    public CustomButton continueButton;
    public CustomButton upButton;
    public CustomButton downButton;
    /// <summary>
    /// One panel per row, indexed by row-1; each scrolls horizontally, while mainPanel scrolls
    /// vertically between rows.
    /// </summary>
    public List<UIPanel> scrollViews;
    public UIPanel mainPanel;
    public UIWrapContent wrap;
    float _contentSize;
    /// <summary>
    /// _isTweenActive covers the vertical row tween and _isEnemyTweenActive the horizontal enemy
    /// tween; while either is set, swipes, touch-ups and enemy clicks are ignored.
    /// </summary>
    bool _isTweenActive, _isEnemyTweenActive;
    /// <summary>
    /// 1-based active row, kept in 1..6.
    /// </summary>
    public int _activeScrollView;
    int _selectedEnemy, _unselectedEnemy;
    /// <summary>
    /// Remembered enemyIndex per row (entry row-1), so returning to a row reselects the enemy last
    /// chosen there.
    /// </summary>
    public List<int> _enemySelectedByScrollView;
    
    /// <summary>
    /// The position tween duration.
    /// </summary>
    public float enemyPositionTweenDuration;
    
    /// <summary>
    /// The scale tween duration.
    /// </summary>
    public float enemyScaleTweenDuration;
    /// <summary>
    /// Scale given to the enemies of the active row that are not selected; the selected one grows
    /// back to Vector3.one.
    /// </summary>
    public Vector3 scaleTweenUnselectedVector;
    
    /// <summary>
    /// The scroll and scale tweens.
    /// </summary>
    KTweenNodule _masterScrollTween, _enemyUnselectedScaleTween, _enemySelectedScaleTween, _scrollTween;
    
    /// <summary>
    /// The swipe variables.
    /// </summary>
    bool _skippedSwipeSound, _isSwiping;
    public Vector2 swipeStartPosition;
    
    /// <summary>
    /// Set while the screen slides in or out; it blocks the back, store and continue buttons and
    /// any further SetStateTween.
    /// </summary>
    bool _isStateTweenActive;

    /// <summary>
    /// The on clicked event.
    /// </summary>
    public event Action<GameObject> Clicked;
    /// <summary>
    /// Raised whenever the selected enemy or row changes, so listeners can refresh from
    /// MenusSceneManager.enemyIndex.
    /// </summary>
    public event Action<EnemySelectManager> onEnemyClicked;

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public void KInitialize()
    {
        _isStateTweenActive = false;
        swipeStartPosition = Vector2.zero;
    }

    /// <summary>
    /// Is this method is called whenever the component object is enabled.
    /// </summary>
    public void KOnEnable()
    {
        // Cleared so the first SetEnemyTweens after enabling stays silent and only later ones play
        // the swipe sound.
        _skippedSwipeSound = false;
        // Emptied because StartCustomButtons refills it from the new prefab's buttons; without
        // this the list would keep the objects of the previously destroyed instance.
        enemyGameObjects.Clear();
        // Every visit starts on enemy 2, which matches the first row's entry set in SetVariables.
        MenusSceneManager.enemyIndex = 2;
        // LoadPrefab must come first: SetVariables reads wrap, and SetEnemyTweens reads
        // scrollViews, enemyButtons and enemyGameObjects, all bound there.
        LoadPrefab();
        SetVariables();
        SetEnemyTweens();
        // The entry direction comes from whichever screen navigated here, through the static
        // transitionType; 0 just places the prefab in the center.
        SetStateTween(EnemySelectState.transitionType);

        EasyTouch.On_TouchStart += TouchStart;
        EasyTouch.On_SwipeStart += SwipeStart;
        EasyTouch.On_Swipe += Swipe;
        EasyTouch.On_TouchUp += TouchUp;
        backButton.onClick += BackButtonClicked;
        storeButton.onClick += StoreButtonClicked;
    }

    /// <summary>
    /// This method is called whenever the component object is disabled.
    /// </summary>
    public void KOnDisable()
    {
        UnsubscribeEvents();
    }

    /// <summary>
    /// This method is called when the script is destroyed.
    /// </summary>
    void OnDestroy()
    {
        UnsubscribeEvents();
    }
    
    /// <summary>
    /// Runs on both disable and destroy; removing a handler that is not attached is a no-op for C#
    /// events, so the second call is harmless. Handlers on the prefab's own buttons are not
    /// removed, because those buttons are destroyed with the prefab here.
    /// </summary>
    void UnsubscribeEvents()
    {
        EasyTouch.On_TouchStart -= TouchStart;
        EasyTouch.On_SwipeStart -= SwipeStart;
        EasyTouch.On_Swipe -= Swipe;
        EasyTouch.On_TouchUp -= TouchUp;
        backButton.onClick -= BackButtonClicked;
        storeButton.onClick -= StoreButtonClicked;
        DestroyObject(enemySelectGameObject);
    }
    
    /// <summary>
    /// Loading the Prefab and setting the references.
    /// </summary>
    void LoadPrefab()
    {
        // A fresh instance is created on each enable; UnsubscribeEvents destroys it again.
        enemySelectGameObject = (GameObject)Instantiate(enemySelectPrefab, Vector3.zero, Quaternion.identity);
        enemySelectGameObject.transform.parent = uiRoot;
        enemySelectGameObject.transform.localScale = Vector3.one;
        // Needs a direct child named EnemySelectReferences; FindChild returns null otherwise, and
        // the GetComponent call then throws.
        references = enemySelectGameObject.transform.FindChild("EnemySelectReferences").GetComponent<EnemySelectReferences>();
        enemyButtons = references.enemyButtons;
        continueButton = references.continueButton;
        upButton = references.upButton;
        downButton = references.downButton;
        wrap = references.wrap;
        mainPanel = references.mainPanel;
        scrollViews = references.scrollViews;
        // Must follow the bindings above, since it hooks its handlers onto these buttons.
        StartCustomButtons();
    }
    
    void SetVariables()
    {
        _isTweenActive = false;
        _isEnemyTweenActive = false;
        // Row 1 with enemy 2 matches the enemyIndex set in KOnEnable.
        _activeScrollView = 1;
        _contentSize = wrap.itemSize;
        // Default choice per row: 2, 5, 8, 11 and 14 are the middle of rows 1 to 5 (row r holds
        // (r-1)*3+1 to r*3), and 16 is the first of row 6.
        _enemySelectedByScrollView.Clear();
        _enemySelectedByScrollView.Add(2);
        _enemySelectedByScrollView.Add(5);
        _enemySelectedByScrollView.Add(8);
        _enemySelectedByScrollView.Add(11);
        _enemySelectedByScrollView.Add(14);
        _enemySelectedByScrollView.Add(16);
    }
    
    /// <summary>
    /// Moves one row with wraparound and restores that row's remembered enemy. p_isUp decrements:
    /// from row 1 it reaches 0, and +6 gives 6; going down from 6 gives 7, and -6 gives 1. It must
    /// run before the main tween reads _activeScrollView for its target.
    /// </summary>
    void SetScrollView(bool p_isUp)
    {
        if(p_isUp)
        {
            _activeScrollView--;
            if(_activeScrollView < 1)
                _activeScrollView+=6;
            MenusSceneManager.enemyIndex = _enemySelectedByScrollView[_activeScrollView-1];
        }
        else
        {
            _activeScrollView++;
            if(_activeScrollView > 6)
                _activeScrollView-=6;
            MenusSceneManager.enemyIndex = _enemySelectedByScrollView[_activeScrollView-1];
        }

        if(onEnemyClicked!=null)
        {
            onEnemyClicked(this);
        }
    }
    
    /// <summary>
    /// p_scrollIndex is 1-based, like the row digit taken from a button name.
    /// </summary>
    void SetEnemySelected(int p_scrollIndex, int p_enemyIndex)
    {
        _enemySelectedByScrollView[p_scrollIndex-1] = p_enemyIndex;
        MenusSceneManager.enemyIndex = p_enemyIndex;
    }
    
    /// <summary>
    /// Records the main panel's clip offset at touch start, unless a swipe is still being handled.
    /// </summary>
    void TouchStart(Gesture gesture)
    {
        if(!_isSwiping)
        {
            swipeStartPosition = new Vector2(mainPanel.clipOffset.x, mainPanel.clipOffset.y);
        }
    }
    
    /// <summary>
    /// Starts a swipe only once. _isSwiping stays set until a row or enemy tween finishes, so later
    /// swipes before that don't reset _swipeType.
    /// </summary>
    void SwipeStart(Gesture gesture)
    {
        if(!_isSwiping)
        {
            _swipeType = EasyTouch.SwipeType.None;
            _isSwiping = true;
        }
    }
    
    /// <summary>
    /// Drags the panels live with the finger while no tween runs, then remembers the direction for
    /// TouchUp.
    /// </summary>
    void Swipe(Gesture gesture)
    {
        if(_isTweenActive || _isEnemyTweenActive)
            return;
        
        if(!_isSwiping)
            return;
        
        if(!_isTweenActive && !_isEnemyTweenActive)
        {
            // The fourth root of the frame's movement damps fast drags while keeping the sign. A y
            // delta of -16 gives 2, then -2; vertical moves are doubled, so the main clip offset y
            // goes up by 4.
            float Y = Mathf.Pow(Mathf.Abs(gesture.deltaPosition.y), 0.25f);
            float X = Mathf.Pow(Mathf.Abs(gesture.deltaPosition.x), 0.25f);
            
            if(gesture.deltaPosition.y < 0.0f)
                Y *= -1.0f;
            if(gesture.deltaPosition.x < 0.0f)
                X *= -1.0f;
            
            if(gesture.swipe == EasyTouch.SwipeType.Up || gesture.swipe == EasyTouch.SwipeType.Down)
            {
                mainPanel.clipOffset = new Vector2(mainPanel.clipOffset.x, mainPanel.clipOffset.y - Y*2.0f);
                // Position is kept as the negated clip offset, so the panel's clipped window stays
                // still while its content slides.
                mainPanel.transform.localPosition = new Vector3(mainPanel.clipOffset.x*-1,mainPanel.clipOffset.y*-1,0);
            }
            else if(gesture.swipe == EasyTouch.SwipeType.Left || gesture.swipe == EasyTouch.SwipeType.Right)
            {
                // Row 6 doesn't scroll sideways.
                if(_activeScrollView != 6)
                {
                    scrollViews[_activeScrollView-1].clipOffset = new Vector2(scrollViews[_activeScrollView-1].clipOffset.x - X*1.0f, scrollViews[_activeScrollView-1].clipOffset.y);
                    scrollViews[_activeScrollView-1].transform.localPosition = new Vector3(scrollViews[_activeScrollView-1].clipOffset.x*-1,scrollViews[_activeScrollView-1].transform.localPosition.y,0);
                }
            }
        }
        
        // Keeps only the latest direction, so a swipe that turns midway is judged by its last
        // frame.
        if(gesture.swipe == EasyTouch.SwipeType.Up)
        {
            _swipeType = EasyTouch.SwipeType.Up;
        }
        else if(gesture.swipe == EasyTouch.SwipeType.Down)
        {
            _swipeType = EasyTouch.SwipeType.Down;
        }
        else if(gesture.swipe == EasyTouch.SwipeType.Left)
        {
            _swipeType = EasyTouch.SwipeType.Left;
        }
        else if(gesture.swipe == EasyTouch.SwipeType.Right)
        {
            _swipeType = EasyTouch.SwipeType.Right;
        }
        else if(gesture.swipe == EasyTouch.SwipeType.None)
        {
            _swipeType = EasyTouch.SwipeType.None;
        }
    }
    
    void TouchUp(Gesture gesture)
    {
        // Realigns the active row with the selected enemy before anything else. For example, index
        // 7 reads the first character of enemyButtons[6]'s name, which discards any row the drag
        // wandered to.
        _activeScrollView = int.Parse(enemyButtons[MenusSceneManager.enemyIndex-1].gameObject.name.Remove(1));
        if(_isTweenActive || _isEnemyTweenActive)
            return;
        
        if(!_isSwiping)
            return;

        // Swipe up moves to the next row (p_isUp false) and swipe down to the previous one. First
        // the current row is snapped back to its selected enemy's x, undoing any sideways drag.
        if(_swipeType == EasyTouch.SwipeType.Up)
        {
            scrollViews[_activeScrollView-1].clipOffset = new Vector2(enemyButtons[MenusSceneManager.enemyIndex-1].transform.localPosition.x , scrollViews[_activeScrollView-1].clipOffset.y);
            scrollViews[_activeScrollView-1].transform.localPosition = new Vector3(enemyButtons[MenusSceneManager.enemyIndex-1].transform.localPosition.x*-1,scrollViews[_activeScrollView-1].transform.localPosition.y,0);
            SetMainScrollViewTween(false, false);
        }
        else if(_swipeType == EasyTouch.SwipeType.Down)
        {
            scrollViews[_activeScrollView-1].clipOffset = new Vector2(enemyButtons[MenusSceneManager.enemyIndex-1].transform.localPosition.x , scrollViews[_activeScrollView-1].clipOffset.y);
            scrollViews[_activeScrollView-1].transform.localPosition = new Vector3(enemyButtons[MenusSceneManager.enemyIndex-1].transform.localPosition.x*-1,scrollViews[_activeScrollView-1].transform.localPosition.y,0);
            SetMainScrollViewTween(true, false);
        }
        else if(_swipeType == EasyTouch.SwipeType.Left)
        {
            // Side swipes keep the row but still tween the main panel back onto it, undoing
            // vertical drift.
            SetMainScrollViewTween(true, true);
            if(_activeScrollView != 6 && !_isEnemyTweenActive)
            {
                // Row r holds indices (r-1)*3+1 to r*3, so a multiple of 3 is the row's last
                // enemy: from 3 a left swipe stays on 3, and from 2 it goes to 3.
                if (MenusSceneManager.enemyIndex % 3 != 0)
                {
                    MenusSceneManager.enemyIndex++;
                    _enemySelectedByScrollView[_activeScrollView-1] = MenusSceneManager.enemyIndex;
                }
                // Called even when the index didn't change, so the row slides back to the selected
                // enemy after a drag.
                SetEnemyTweens();

                if(onEnemyClicked!=null)
                {
                    onEnemyClicked(this);
                }
            }
        }
        else if(_swipeType == EasyTouch.SwipeType.Right)
        {
            SetMainScrollViewTween(true, true);
            if(_activeScrollView != 6 && !_isEnemyTweenActive)
            {
                // Remainder 1 marks the row's first enemy: from 4 a right swipe stays, and from 5
                // it goes to 4.
                if (MenusSceneManager.enemyIndex % 3 != 1)
                {
                    MenusSceneManager.enemyIndex--;
                    _enemySelectedByScrollView[_activeScrollView-1] = MenusSceneManager.enemyIndex;
                }
                SetEnemyTweens();

                if(onEnemyClicked!=null)
                {
                    onEnemyClicked(this);
                }
            }
        }
        else
        {
            // With no direction, the main panel snaps to the active row's y and the row to its own
            // clip offset, with no tween.
            mainPanel.clipOffset = new Vector2(mainPanel.clipOffset.x, scrollViews[_activeScrollView-1].transform.localPosition.y);
            mainPanel.transform.localPosition = new Vector3(mainPanel.clipOffset.x, mainPanel.clipOffset.y*-1,0);
            scrollViews[_activeScrollView-1].clipOffset = new Vector2(scrollViews[_activeScrollView-1].clipOffset.x, scrollViews[_activeScrollView-1].clipOffset.y);
            scrollViews[_activeScrollView-1].transform.localPosition = new Vector3(scrollViews[_activeScrollView-1].clipOffset.x*-1,scrollViews[_activeScrollView-1].transform.localPosition.y,0);
        }
        // The row is re-derived because SetScrollView may have changed enemyIndex.
        _activeScrollView = int.Parse(enemyButtons[MenusSceneManager.enemyIndex-1].gameObject.name.Remove(1));
        // Reset so that a later touch-up without a new direction falls into the snap branch.
        _swipeType = EasyTouch.SwipeType.None;
    }
    
    /// <summary>
    /// Tweens the main panel's clip offset over 0.75 s with cubic ease-out to the active row's y,
    /// changing the row first unless p_isSide. Ignored while a row tween is running. Its finish
    /// clears _isSwiping, which ends the swipe.
    /// </summary>
    void SetMainScrollViewTween(bool p_isUp, bool p_isSide)
    {   
        if(!_isTweenActive)
        {
            SoundManager.instance.PlayMenuSwipeSound();
            
            _isTweenActive = true;
            if(!p_isSide)
            {
                SetScrollView(p_isUp);
            }
            _masterScrollTween = KTween.Vector3To(mainPanel.clipOffset, new Vector3(mainPanel.clipOffset.x, scrollViews[_activeScrollView-1].transform.localPosition.y,0), 0.75f, KTweenEase.CUBIC_OUT, delegate(Vector3 p_vector)
                                                 {
                // The prefab may be destroyed on disable while the tween still runs, and a
                // destroyed Unity object compares equal to null.
                if(mainPanel == null)
                {
                    return;
                }
                mainPanel.clipOffset = new Vector2(p_vector.x, p_vector.y);
                mainPanel.transform.localPosition = new Vector3(p_vector.x, p_vector.y*-1,0);
            });
            _masterScrollTween.onFinished += delegate ()
            {
                if(mainPanel == null)
                {
                    return;
                }
                _isSwiping = false;
                _isTweenActive = false;
            };
        }
    }
    
    /// <summary>
    /// Starts three tweens for the active row, all lasting enemyScaleTweenDuration. The row's clip
    /// x moves to the selected button's x, the selected enemy grows from scaleTweenUnselectedVector
    /// to one, and the others shrink the opposite way. Only the grow tween's finish clears the flag
    /// and ends the swipe.
    /// </summary>
    void SetEnemyTweens()
    {
        if(!_isEnemyTweenActive)
        {
            if(_skippedSwipeSound)  SoundManager.instance.PlayMenuSwipeSound();
            else                    _skippedSwipeSound = true;
            
            _isEnemyTweenActive = true;
            
            _scrollTween = KTween.Vector3To(scrollViews[_activeScrollView-1].clipOffset,new Vector3(enemyButtons[MenusSceneManager.enemyIndex-1].transform.localPosition.x, scrollViews[_activeScrollView-1].clipOffset.y,0), enemyScaleTweenDuration, KTweenEase.CUBIC_OUT, delegate(Vector3 p_vector)
                                            {
                // These delegates read _activeScrollView on every update, not at creation, so they
                // act on whichever row is active at that frame.
                if(scrollViews[_activeScrollView-1] == null)
                {
                    return;
                }
                scrollViews[_activeScrollView-1].clipOffset = new Vector2(p_vector.x, scrollViews[_activeScrollView-1].clipOffset.y);
                scrollViews[_activeScrollView-1].transform.localPosition = new Vector3(p_vector.x*-1,scrollViews[_activeScrollView-1].transform.localPosition.y,0);
            });
            /// <summary>
            /// The Scale tweens.
            /// </summary>
            _enemySelectedScaleTween = KTween.Vector3To(scaleTweenUnselectedVector, Vector3.one, enemyScaleTweenDuration, KTweenEase.LINEAR, delegate(Vector3 p_vector)
                                                        {
                // Row r owns enemyGameObjects[(r-1)*3] to [r*3-1]; for example, row 2 is 3 to 5.
                for(int i = (_activeScrollView-1)*3; i < _activeScrollView*3; i++)
                {
                    if(enemyGameObjects[i] == null)
                        return;
                    // Skips an enemy already at full size, so it isn't shrunk and regrown when it
                    // stays selected.
                    if(int.Parse(enemyGameObjects[i].name.Remove(0,8)) == MenusSceneManager.enemyIndex && enemyGameObjects[i].transform.localScale != Vector3.one)
                    {
                        enemyGameObjects[i].transform.localScale = p_vector;
                    }
                }
            });
            _enemyUnselectedScaleTween = KTween.Vector3To(Vector3.one, scaleTweenUnselectedVector, enemyScaleTweenDuration, KTweenEase.LINEAR, delegate(Vector3 p_vector)
                                                         {
                for(int i = (_activeScrollView-1)*3; i < _activeScrollView*3; i++)
                {
                    if(enemyGameObjects[i] == null)
                        return;
                    // Likewise leaves enemies that are already shrunk alone, so they don't jump
                    // back to full size.
                    if(int.Parse(enemyGameObjects[i].name.Remove(0,8)) != MenusSceneManager.enemyIndex && enemyGameObjects[i].transform.localScale != scaleTweenUnselectedVector)
                    {
                        enemyGameObjects[i].transform.localScale = p_vector;
                    }
                }
            });
            _enemySelectedScaleTween.onFinished += delegate ()
            {
                _isSwiping = false;
                _isEnemyTweenActive = false;
            };
        }
    }
    
    /// <summary>
    /// When Back Button is Clicked
    /// </summary>
    void BackButtonClicked(string name)
    {
        if(_isStateTweenActive)
            return;
        EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
        SoundManager.instance.PlayButtonPressSound();
        destinyState = MenusSceneManager.State.CHARACTER_SELECT;
        // This screen slides from center to right (type 3), then character select enters from the
        // left (type 4).
        CharacterSelectState.transitionType = 4;
        SetStateTween(3);
    }
    
    /// <summary>
    /// When Store Button is Clicked
    /// </summary>
    void StoreButtonClicked(string name)
    {
        if(_isStateTweenActive)
            return;
        EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
        SoundManager.instance.PlayButtonPressSound();
        MenusSceneManager.previousState = MenusSceneManager.State.ENEMY_SELECT;
        destinyState = MenusSceneManager.State.STORE_SCREEN;
        // The store enters from the right while this screen leaves to the left (type 1).
        StoreScreenState.transitionType = 2;
        SetStateTween(1);
    }
    
    /// <summary>
    /// Defining the actions of the custom buttons.
    /// </summary>
    void StartCustomButtons()
    {
        continueButton.onClick += delegate(string obj) 
        {
            if(_isStateTweenActive)
                return;
            EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
            SoundManager.instance.PlayButtonPressSound();
            destinyState = MenusSceneManager.State.STAGE_SELECT;
            StageSelectState.transitionType = 2;
            SetStateTween(1);
        };
        // The up button moves to the previous row and the down button to the next, the reverse of
        // the swipe mapping in TouchUp.
        upButton.onClick += delegate(string obj) 
        {   
            SoundManager.instance.PlayButtonPressSound();
            if(!_isEnemyTweenActive)
                SetMainScrollViewTween(true, false);
        };
        downButton.onClick += delegate(string obj) 
        {
            SoundManager.instance.PlayButtonPressSound();
            if(!_isEnemyTweenActive)
                SetMainScrollViewTween(false, false);
        };
        
        /// <summary>
        /// Defining the actions of the enemy buttons.
        /// </summary>
        foreach(CustomButton button in enemyButtons)
        {
            // Fills enemyGameObjects in enemyButtons order, which the scale tweens index by row.
            enemyGameObjects.Add(button.gameObject);
            button.onClick += delegate(string p_name) 
            {
                // Ignores clicks during any row or enemy tween and on the enemy already selected.
                // The name gives the row (first character) and the enemy number (after the first
                // eight characters).
                if(!_isEnemyTweenActive && !_isTweenActive && int.Parse(p_name.Remove(0,8)) != MenusSceneManager.enemyIndex)
                {
                    SetEnemySelected(int.Parse(p_name.Remove(1)), int.Parse(p_name.Remove(0,8)));
                    _activeScrollView = int.Parse(p_name.Remove(1));
                    if(MenusSceneManager.enemyIndex != 16) SetEnemyTweens();

                    if(onEnemyClicked!=null)
                    {
                        onEnemyClicked(this);
                    }
                }
            };
        }
    }
    
    /// <summary>
    /// Initialize the tween objects.
    /// </summary>
    public void SetStateTween(int p_transitionType)
    {
        
        if(_isStateTweenActive)
            return;
        _isStateTweenActive = true;

        if(p_transitionType == 0)
        {
            // Cleared at once, since type 0 has no tween to finish.
            _isStateTweenActive = false;
            enemySelectGameObject.transform.position = centerTransform.position;
            return;
        }
        if(p_transitionType == 1)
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

        stateTween = KTween.Vector3To(basePosition, destinyPosition, stateTweenDuration, KTweenEase.LINEAR, delegate(Vector3 p_vec) 
                                      {
            enemySelectGameObject.transform.position = p_vec;
        });
        if(p_transitionType == 1 || p_transitionType == 3)
        {
            stateTween.onFinished += delegate()
            {
                _isStateTweenActive = false;
                stateTween = null;
                KScene<MenusSceneManager.State>.instance.ChangeToState(destinyState);
            };
        }
        else
        {
            stateTween.onFinished += delegate()
            {
                _isStateTweenActive = false;
                enemySelectGameObject.transform.position = destinyPosition;
                stateTween = null;
            };
        }
    }
}
