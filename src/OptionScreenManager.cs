/*
 * Runs the options menu screen. It spawns a panel prefab under the UI root, wires that panel's
 * buttons, and slides it between three anchor transforms with a tween. The owning state calls
 * KInitialize once, then KOnEnable and KOnDisable on each visit. KOnEnable must run first, because
 * the slide and the like and site buttons all use the spawned panel. A busy flag blocks presses
 * and new slides while a slide runs, and exit slides switch the menu state when they finish.
 */
using System;
using UnityEngine;

public class OptionScreenManager : MonoBehaviour 
{
	public event Action<GameObject> Clicked;

	public EasyTouch easyTouch;
	public OptionReferences references;

	public GameObject optionPrefab;
	public GameObject optionGameObject;
	public Transform uiRoot;

	public Transform leftTransform;
	public Transform centerTransform;
	public Transform rightTransform;
	
	public Vector3 basePosition = new Vector3();
	public Vector3 destinyPosition = new Vector3();
	public float stateTweenDuration;

	public MenusSceneManager.State destinyState;

	/// <summary>
	/// True while a slide runs. SetStateTween and the store and back handlers return early while it
	/// is set, so a double tap cannot start two transitions.
	/// </summary>
	private bool _isStateTweenActive = false;
	public KTweenNodule stateTween = null;

	public CustomButton storeButton;
	public CustomButton backButton;
	public CustomButton likeButton;
	public CustomButton siteButton;

	//done in initialize
	public void KInitialize()
	{
		_isStateTweenActive = false;
	}

	public void KOnEnable()
	{
		LoadPrefab();
		SetStateTween(OptionScreenState.transitionType);
	}

	private void LoadPrefab()
	{
		// The panel is spawned at the right anchor, so an entry slide of type 2 starts from where
		// the panel already sits.
		optionGameObject = (GameObject)Instantiate(optionPrefab, rightTransform.position, Quaternion.identity);
		optionGameObject.transform.parent = uiRoot;
		optionGameObject.transform.localScale = Vector3.one;

		// The like and site buttons come from the spawned panel, so they are new objects on every
		// enable, unlike the store and back buttons set on this component.
		references = optionGameObject.transform.FindChild("OptionReferences").GetComponent<OptionReferences>();
		likeButton = references.likeButton;
		siteButton = references.siteButton;

		StartCustomButtons();
	}

	public void KOnDisable()
	{
		// The store and back buttons outlive the panel, so without these removals each later
		// KOnEnable would add another handler.
		DestroyObject(optionGameObject);

		backButton.onClick -= BackButtonClicked;
		storeButton.onClick -= StoreButtonClicked;

		likeButton.onClick -= LikeButtonClicked;
		siteButton.onClick -= SiteButtonClicked;
	}

	void OnDestroy() 
	{
		DestroyObject(optionGameObject);
	}

	public void KUpdate()
	{

	}

	private void StartCustomButtons()
	{
		storeButton.onClick += StoreButtonClicked;
		backButton.onClick  += BackButtonClicked;
		if(PlayerPrefs.HasKey("HAS_LIKED"))
			likeButton.gameObject.SetActive(false);
		likeButton.onClick += LikeButtonClicked;
		siteButton.onClick += SiteButtonClicked;
	}

	void StoreButtonClicked(string name)
	{
		if(_isStateTweenActive)
			return;
		EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");

		MenusSceneManager.previousState = MenusSceneManager.State.OPTION_SCREEN;
		
		destinyState = MenusSceneManager.State.STORE_SCREEN;
		// The store screen enters from the right (type 2) while this panel leaves to the left
		// (type 1), so both move the same way.
		StoreScreenState.transitionType = 2;
		SetStateTween(1);
	}

	void BackButtonClicked(string name)
	{
		if(_isStateTweenActive)
			return;
		EtceteraAndroid.showProgressDialog("Loading...", "Please wait a few seconds.");

		destinyState = MenusSceneManager.State.TITLE_SCREEN;
		TitleScreenState.transitionType = 4;
		SetStateTween(3);
	}

	void LikeButtonClicked(string name)
	{
		Debug.Log("REDIRECT TO FACEBOOK PAGE");
		Application.OpenURL("https://www.facebook.com/sampletitlepage?ref=profile");
		
		if(PlayerPrefs.HasKey("HAS_LIKED"))
			return;
		else
		{
			// Setting the key makes the 1500-coin reward one-off across sessions: later taps still
			// open the page but return at the HasKey check.
			PlayerPrefs.SetInt("HAS_LIKED", 1);
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+1500);	
			likeButton.gameObject.SetActive(false);
		}
	}

	void SiteButtonClicked(string name)
	{
		Application.OpenURL("http://www.sampletitle.example");
	}

	/// <summary>
	/// Transition types: 0 snaps to center, 1 goes center to left, 2 right to center, 3 center to
	/// right, and 4 left to center. Types 1 and 3 change to destinyState on finish, so destinyState
	/// must be set before them.
	/// </summary>
	public void SetStateTween(int p_transitionType)
	{
		if(_isStateTweenActive)
			return;

		_isStateTweenActive = true;

		if(p_transitionType == 0)
		{
			_isStateTweenActive = false;
			optionGameObject.transform.position = centerTransform.position;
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

		stateTween = KTween.Vector3To(
		basePosition,
		destinyPosition,
		stateTweenDuration, 
		KTweenEase.LINEAR, 
		(Vector3 p_vec)=>
		{
			// If the panel was destroyed mid-slide, the tween stops itself instead of moving a
			// destroyed object; Unity's null check is true for destroyed objects.
			if(optionGameObject == null)
			{
				stateTween.Stop();
				stateTween = null;
				return;
			}
			optionGameObject.transform.position = p_vec;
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
		else 
		{
			stateTween.onFinished += ()=>
			{
				_isStateTweenActive = false;
				stateTween = null;
			};
		}
	}
}
