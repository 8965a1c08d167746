/*
 * Runs the character select screen as one state of the menus scene's state machine, and
 * coordinates four managers: selection, GUI, skill distribution and unlock. KInitialize attaches
 * handlers to selection and purchase events, then initializes the managers. The handlers keep
 * MenusSceneManager.characterName in step with the chosen character and refresh every dependent
 * view. KOnEnable enables the selection manager first and hands its references to the other three
 * managers before they are enabled.
 */
using UnityEngine;

public class CharacterSelectState : KState<MenusSceneManager.State>
{
	#region Declarations
	public CharacterSelectManager characterSelectManager;
	public CharacterSelectGUIManager characterGUIManager;
	public CharacterSelectSkillDistributionManager characterSkillDistributionManager;
	public CharacterSelectUnlockManager characterUnlockManager;

	public static int transitionType;

	public enum TransitionType
	{
		NONE = 0,
		LEFT = 1,
		RIGHT = 2,
		LEFT_FADE = 3,
		RIGHT_FADE = 4,
		FADE = 5
	}
	#endregion
	#region Methods
	public override void KInitialize()
	{
		base.KInitialize();

		// The name is stored in MenusSceneManager.characterName first, because the skill and
		// unlock calls below read the current character from that static.
		characterSelectManager.onPlayerSelected += delegate(CharacterSelectManager p_characterSelectManager, string p_name)
		{
			MenusSceneManager.characterName = p_name;
			characterGUIManager.SetNameLabel(p_name);
			characterGUIManager.SetWeaponButtonSprite();
			characterGUIManager.UpdateCharItemTextures();
			characterGUIManager.UpdatePurchaseBadge();
			characterGUIManager.ResetButtonsPosition();

			characterSkillDistributionManager.GetCharacterSkillsInfo(p_name);
			characterSkillDistributionManager.UpdateSkillDistributionLabels();

			// UpdateWeaponNumber has to run before UpdateItemPriceLabels, because the weapon price
			// key is built from the weapon number it sets.
			characterUnlockManager.UpdateWeaponNumber();
			characterUnlockManager.UpdateItemPriceLabels();
			characterUnlockManager.UpdateLockedItens();


		};
		
		// Arcade matches go on to enemy selection; any other match type loads scene index 1
		// directly.
		characterSelectManager.onSelectClicked += delegate(CharacterSelectManager obj)
		{
			if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
			{
				KScene<MenusSceneManager.State>.instance.ChangeToState(MenusSceneManager.State.ENEMY_SELECT);
			}
			else
			{
				Application.LoadLevel(1);
			}
		};
		characterSelectManager.KInitialize();

		characterSkillDistributionManager.KInitialize();
		
		// After a character purchase, the select button state and skill info are refreshed for the
		// character that is currently selected.
		characterUnlockManager.onCharacterBuy += delegate(CharacterSelectUnlockManager p_unlockManager)
		{
			characterSelectManager.UpdateSelectButtonState();
			characterSkillDistributionManager.GetCharacterSkillsInfo(MenusSceneManager.characterName);	
		};

		// The unlock manager raises onItemBuy after every confirm click, whichever purchase ran,
		// so this full item and skill refresh follows character purchases too.
		characterUnlockManager.onItemBuy += delegate(CharacterSelectUnlockManager p_unlockManager)
		{
			characterGUIManager.SetWeaponButtonSprite();
			characterGUIManager.UpdateCharItemTextures();
			characterGUIManager.UpdatePurchaseBadge();
			characterGUIManager.ResetButtonsPosition();
			characterSkillDistributionManager.GetCharacterSkillsInfo(MenusSceneManager.characterName);
			characterSkillDistributionManager.UpdateTempSkillTextures();
		};

		characterUnlockManager.KInitialize();
	}

	public override void KOnEnable()
	{
		base.KOnEnable();

		characterSelectManager.KOnEnable();

		// The selection manager is enabled first so that its references exist; each other manager
		// gets them through SetReferences before its own KOnEnable reads those fields.
		characterGUIManager.SetReferences(characterSelectManager.references);
		characterGUIManager.KOnEnable();

		characterSkillDistributionManager.SetReferences(characterSelectManager.references);
		characterSkillDistributionManager.KOnEnable();

		characterUnlockManager.SetReferences(characterSelectManager.references);
		characterUnlockManager.KOnEnable();
		
		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.MENU);

		EtceteraAndroid.hideProgressDialog();
	}
	
	/// <summary>
	/// Only the selection and GUI managers are disabled here; the skill and unlock managers get no
	/// disable call.
	/// </summary>
	public override void KOnDisable()
	{
		base.KOnDisable();

		characterSelectManager.KOnDisable();

		characterGUIManager.KOnDisable();
	}

	public override void KUpdate()
	{
		base.KUpdate();

		characterSelectManager.KUpdate();
	}
	
	public override void KOnGUI()
	{
		base.KOnGUI();
	}
	#endregion
}
