/*
 * Builds the achievements screen each time its menu state is enabled: it instantiates the prefab
 * off to the right, parents it under the UI root, and reads the patch sprites through the prefab's
 * AchievementsReferences child. Patches are hidden for achievements whose value is 1. The back and
 * store buttons are hooked on enable and unhooked on disable. Each of them sets up the next
 * screen's entry slide, then tweens this screen off. Every move goes through SetStateTween, whose
 * busy flag blocks overlapping tweens and button clicks until the current tween finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsScreenManager : MonoBehaviour {

    #region var

    public EasyTouch easyTouch;

    // Reference to AchievementsReferences to modify references
    public AchievementsReferences references;

    // Prefab that's going to be instantiated
    public GameObject achievementsScreenPrefab;

    // GameObject that was instantiated from the prefab
    public GameObject achievementsScreenGameObject;

    // New canvas parent
    public Transform uiRoot;

    /// <summary>
    /// The three anchor points between which the screen slides; the off-screen ones sit left and
    /// right of the centre.
    /// </summary>
    public Transform leftTransform;
    public Transform centerTransform;
    public Transform rightTransform;

    // Starting position used by the transition and vector lerp
    public Vector3 basePosition;

    // Ending position used by the transition and vector lerp
    public Vector3 destinyPosition;

    /// <summary>
    /// Length of every slide tween in seconds, with linear easing.
    /// </summary>
    public float stateTweenDuration;

    /// <summary>
    /// State that the menu scene switches to when an outgoing tween (type 1 or 3) finishes.
    /// </summary>
    public MenusSceneManager.State destinyState;

    // KTween
    public KTweenNodule stateTween;

    // Back button of main achievements screen
    public CustomButton backButton;

    // New store button
    public CustomButton storeButton;

    // List of patches with themes
    private List<UISprite> _patches;

    // Boolean to flag if it's on tween
    private bool _isStateTweenActive;

    #endregion var

    #region delegates

//	 Main Menu delegates
    public event Action<GameObject> Clicked;

    #endregion delegates

    #region core

    public void KInitialize() {
        this._isStateTweenActive = false;
        AchievementsManager.instance.KInitialize();
    }

    public void KOnEnable() {
        // Load prefab
        this.LoadPrefab();

        // Add button callbacks
        this.backButton.onClick     += this.BackButtonClicked;
        this.storeButton.onClick    += this.StoreButtonClicked;

        // Init the badges with appropiate information
        this.InitAchievementsBadges();

        // AchievementsScreenState.transitionType is a static that the previous screen sets before
        // switching here, so the entry slide matches the direction that screen left in.
        this.SetStateTween(AchievementsScreenState.transitionType);
    }

    private void LoadPrefab() {
        // Instantiate the achievements screen gameobject
        this.achievementsScreenGameObject = (GameObject)Instantiate(this.achievementsScreenPrefab, rightTransform.position, Quaternion.identity);

        // Set new canvas parent
        this.achievementsScreenGameObject.transform.parent = this.uiRoot;
        // Reassigning parent keeps the world position but can change the scale, so the scale is
        // reset after parenting.
        this.achievementsScreenGameObject.transform.localScale = Vector3.one;

        // Set information for pages
        this.references = ((AchievementsReferences)this.achievementsScreenGameObject.transform.FindChild("AchievementsReferences").GetComponent("AchievementsReferences"));
        // Patch indices must line up with the enumeration order of
        // AchievementsManager.instance.achievements, which InitAchievementsBadges relies on.
        this._patches = this.references.patches;
    }

    /// <summary>
    /// Walks the achievements in enumeration order with a running index, so the patch list needs at
    /// least as many entries as there are achievements. For example, if the third achievement has
    /// value 1, patch 2 is disabled and the others stay visible.
    /// </summary>
    public void InitAchievementsBadges() {
        int number = 0;
        foreach (KeyValuePair<AchievementsManager.AchievementType, int> achievement in AchievementsManager.instance.achievements) {
            if (achievement.Value == 1) {
                this._patches[number].enabled = false;
            }

            number++;
        }
    }

    /// <summary>
    /// Removing the handlers matters because KOnEnable adds them again on every enable; otherwise
    /// one click would fire the callback once per past enable.
    /// </summary>
    public void KOnDisable() {
        this.backButton.onClick -= this.BackButtonClicked;
        this.storeButton.onClick -= this.StoreButtonClicked;

        DestroyObject(this.achievementsScreenGameObject);
    }

    private void OnDestroy() {
        DestroyObject(this.achievementsScreenGameObject);
    }

    #endregion core

    #region callbacks

    private void BackButtonClicked(string p_name) {
        // Clicks are ignored while a slide is running, so a double tap cannot start two
        // transitions.
        if (this._isStateTweenActive) {
            return;
        }
        EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
        this.destinyState                           = MenusSceneManager.State.TITLE_SCREEN;
        // Type 4 makes the title screen slide in from the left while this screen leaves to the
        // right with type 3.
        TitleScreenState.transitionType             = 4;

        this.SetStateTween(3);
    }

    private void StoreButtonClicked(string p_name) {
        if (this._isStateTweenActive) {
            return;
        }
        EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");
        MenusSceneManager.previousState             = MenusSceneManager.State.ACHIEVEMENTS_SCREEN;
        this.destinyState                           = MenusSceneManager.State.STORE_SCREEN;
        // Type 2 makes the store slide in from the right while this screen leaves to the left with
        // type 1.
        StoreScreenState.transitionType             = 2;

        this.SetStateTween(1);
    }

    #endregion callbacks

    #region external functions

    /// <summary>
    /// Chooses the start and end anchors from the transition type: 0 snaps to centre with no tween,
    /// 1 goes centre to left, 2 goes right to centre, 3 goes centre to right, and 4 goes left to
    /// centre. Any other value reuses whatever basePosition and destinyPosition held before.
    /// </summary>
    public void SetStateTween(int p_transitionType) {
        if (this._isStateTweenActive) {
            return;
        }

        // The flag is set before the type check, so type 0 has to clear it again itself.
        this._isStateTweenActive = true;

        if (p_transitionType == 0) {	// No transition
            this._isStateTweenActive = false;
            this.achievementsScreenGameObject.transform.position = this.centerTransform.position;
            return;
        }

        if (p_transitionType == 1) {	// Left transition needed
            basePosition = this.centerTransform.position;
            destinyPosition = this.leftTransform.position;
        }

        if (p_transitionType == 2) {	// Right transition needed
            basePosition = this.rightTransform.position;
            destinyPosition = this.centerTransform.position;
        }

        if (p_transitionType == 3) {	// Right transition needed
            basePosition = this.centerTransform.position;
            destinyPosition = this.rightTransform.position;
        }

        if (p_transitionType == 4) {	// Left transition needed
            basePosition = this.leftTransform.position;
            destinyPosition = this.centerTransform.position;
        }

        this.stateTween = KTween.Vector3To(basePosition,
                                      destinyPosition,
                                       stateTweenDuration,
                                         KTweenEase.LINEAR,
                                        (Vector3 p_vec) => {
			// If the screen object was destroyed mid-slide, for example by KOnDisable, the tween
			// stops itself instead of moving a missing transform.
			if (this.achievementsScreenGameObject == null && this.stateTween != null) {
				this.stateTween.Stop();
				this.stateTween = null;
				return;
			}
			if (this.achievementsScreenGameObject == null) {
				return;
			}
                                            this.achievementsScreenGameObject.transform.position = p_vec;
                                       });

        // Only the outgoing types 1 and 3 change the menu state when they finish; the incoming
        // types just release the busy flag.
        if (p_transitionType == 1 || p_transitionType == 3) {
            this.stateTween.onFinished += () => {
                this._isStateTweenActive = false;
                this.stateTween = null;
                KScene<MenusSceneManager.State>.instance.ChangeToState(this.destinyState);
            };
        }
        else {
            this.stateTween.onFinished += () => {
                this._isStateTweenActive = false;
                this.stateTween = null;
            };
        }
    }

    #endregion external functions
}
