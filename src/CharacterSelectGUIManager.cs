/*
 * Drives a character-select screen where each of three upgrade slots (accessory, weapon, outfit)
 * has a button that slides aside to reveal a description text and preview the upgrade on the
 * character art. SetReferences wires in the scene objects and loads the portrait textures,
 * KOnEnable reads the selected character's upgrade data from CharInfo into button art, purchase
 * badges and item layers, and KOnDisable unloads those textures again. The three click handlers
 * share one pattern: check that no other panel is open and no slide is running, tween the button
 * and its text, flip the slot's clicked flag, and refresh the item layers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CharacterSelectGUIManager : MonoBehaviour
{
	public UILabel nameLabel;

	/// <summary>
	/// Center, Left and Right are anchor positions: opening a slot moves the button from Center to
	/// Left while its text moves from Right to Center, and closing reverses both.
	/// </summary>
	public Transform acessoryUpgradeCenter;
	public Transform acessoryUpgradeLeft;
	public Transform acessoryUpgradeRight;

	public Transform weaponUpgradeCenter;
	public Transform weaponUpgradeLeft;
    public Transform weaponUpgradeRight;
	
    public Transform outfitUpgradeCenter;
    public Transform outfitUpgradeLeft;
    public Transform outfitUpgradeRight;


	public CustomButton acessoryUpgradeButton;
	public CustomButton weaponUpgradeButton;
	public CustomButton outfitUpgradeButton;
	public CustomButton okSkillButton;
	public CustomButton okCharacterButton;

	/// <summary>
	/// One entry per character button, each expected to have children named Acessory, Outfit,
	/// Weapon1 and Weapon2, which the texture and visibility code look up by name.
	/// </summary>
	public List<GameObject> characterGameObjects;

	/// <summary>
	/// True while a slot is open; UpdateCharItemTextures reads these to show the upgrade as a
	/// preview on the character art.
	/// </summary>
	public bool _isAcessoryClicked;
	public bool _isWeaponClicked;
    public bool _isOutfitClicked;

	/// <summary>
	/// Set when a slide starts and cleared by a tween's onFinished, so a click during the 0.5 slide
	/// is ignored.
	/// </summary>
	public bool _isAcessoryMoving;
    public bool _isWeaponMoving;
    public bool _isOutfitMoving;

	public GameObject weaponText;
    public GameObject outfitText;
	public GameObject acessoryText;

	public UITexture weaponSprite;
	public UITexture weaponDescription;

	public UIPanel levelUpPanel;

	/// <summary>
	/// Mirrors whether CharInfo reports the upgrade as owned; while true the matching button's
	/// click handler does nothing.
	/// </summary>
	public bool _isAcessoryUnlocked;
	public bool _isWeaponUnlocked;
	public bool _isOutfitUnlocked;

	
	/// <summary>
	/// Hold the latest tween per slot; each click assigns the button tween and then the text tween,
	/// so the field ends up on the text tween.
	/// </summary>
	KTweenNodule _acessoryButtonTween;
	KTweenNodule _weaponButtonTween;
	KTweenNodule _outfitButtonTween;
	
	/* Other methods */
	public void KInitialize()
	{
	}

	/// <summary>
	/// Needs nameLabel, the upgrade buttons and characterGameObjects set, for example by
	/// SetReferences, before it runs.
	/// </summary>
	public void KOnEnable()
	{
		SetNameLabel(MenusSceneManager.characterName);

		// Every slot starts closed, not moving and not unlocked; UpdatePurchaseBadge below sets
		// the unlocked flags from CharInfo.
		_isAcessoryClicked = false;
		_isWeaponClicked = false;
        _isOutfitClicked = false;
		_isAcessoryMoving = false;
		_isWeaponMoving = false;
        _isOutfitMoving = false;

		_isAcessoryUnlocked = false;
		_isWeaponUnlocked = false;
		_isOutfitUnlocked = false;

        UpdateCharItemTextures();
        SetWeaponButtonSprite();
        UpdatePurchaseBadge();
        // Subscribes the click handlers; they check the unlocked flags, which UpdatePurchaseBadge
        // has already filled in.
        StartCustomButtons();
        SetNameLabel(MenusSceneManager.characterName);
        SetWeaponButtonSprite();
        UpdateCharItemTextures();
        UpdatePurchaseBadge();

        ResetButtonsPosition();
	}


	/// <summary>
	/// Releases the textures that LoadCharTextures assigned, per character, for the base image and
	/// the four item layers.
	/// </summary>
	public void KOnDisable()
	{
		foreach (var character in characterGameObjects)
		{
			Resources.UnloadAsset(character.GetComponent<UITexture>().mainTexture);
			Resources.UnloadAsset(character.transform.FindChild("Acessory").GetComponent<UITexture>().mainTexture);
			Resources.UnloadAsset(character.transform.FindChild("Outfit").GetComponent<UITexture>().mainTexture);
			Resources.UnloadAsset(character.transform.FindChild("Weapon1").GetComponent<UITexture>().mainTexture);
			Resources.UnloadAsset(character.transform.FindChild("Weapon2").GetComponent<UITexture>().mainTexture);
		}
	}

	/// <summary>
	/// Each texture path is built from the GameObject's name: the base portrait is
	/// PlayerSprites/&lt;name&gt; and the layers add -Acessory, -Outfit, -Weapon1 or -Weapon2.
	/// </summary>
	public void LoadCharTextures()
	{
        
        foreach (var character in characterGameObjects)
        {
            character.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("PlayerSprites/" + character.gameObject.name);
            character.transform.FindChild("Acessory").GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("PlayerSprites/" + character.gameObject.name + "-Acessory");
            character.transform.FindChild("Outfit").GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("PlayerSprites/" + character.gameObject.name + "-Outfit");
            character.transform.FindChild("Weapon1").GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("PlayerSprites/" + character.gameObject.name + "-Weapon1");
            character.transform.FindChild("Weapon2").GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("PlayerSprites/" + character.gameObject.name + "-Weapon2");
        }
	}

	/// <summary>
	/// Copies the scene references into this manager, rebuilds the character list from the given
	/// buttons and then loads their textures.
	/// </summary>
	public void SetReferences(CharacterSelectReferences p_references)
	{
		acessoryUpgradeButton = p_references.acessoryUpgradeButton;
		weaponUpgradeButton = p_references.weaponUpgradeButton;
        outfitUpgradeButton = p_references.outfitUpgradeButton;
		okSkillButton = p_references.okSkillButton;
		okCharacterButton = p_references.okCharacterButton;
		
		acessoryUpgradeCenter = p_references.acessoryUpgradeCenter;
		acessoryUpgradeLeft = p_references.acessoryUpgradeLeft;
		acessoryUpgradeRight = p_references.acessoryUpgradeRight;
		
		weaponUpgradeCenter = p_references.weaponUpgradeCenter;
		weaponUpgradeLeft = p_references.weaponUpgradeLeft;
        weaponUpgradeRight = p_references.weaponUpgradeRight;

        outfitUpgradeCenter = p_references.outfitUpgradeCenter;
        outfitUpgradeLeft = p_references.outfitUpgradeLeft;
        outfitUpgradeRight = p_references.outfitUpgradeRight;

		levelUpPanel = p_references.levelUpPanel;
		
		nameLabel = p_references.nameLabel;
		weaponText = p_references.weaponText;
        outfitText = p_references.outfitText;
		acessoryText = p_references.acessoryText;
		
		weaponDescription = p_references.weaponDescription;

		// The weapon button's own UITexture is used as the weapon sprite, so SetWeaponButtonSprite
		// changes the button's image.
		weaponSprite = weaponUpgradeButton.gameObject.GetComponent<UITexture>();

        // Cleared first so that repeated calls replace the character list rather than append to
        // it.
        this.characterGameObjects.Clear();

        foreach (var characterButton in p_references.characterButtons)
        {
            this.characterGameObjects.Add(characterButton.gameObject);
        }

	    this.LoadCharTextures();
	}
	
	public void SetNameLabel(string p_name)
	{
		nameLabel.text = p_name;
	}
	
	/// <summary>
	/// Picks the weapon upgrade art from the selected character's UPGRADE_WEAPON_1 value: 0 loads
	/// upgradeWeapon01-&lt;lowercased name&gt; with the first description, and any other value
	/// loads upgradeWeapon02 with the second.
	/// </summary>
	public void SetWeaponButtonSprite()
	{
		if (CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_1) == 0)
		{
			this.weaponSprite.mainTexture = Resources.Load("WeaponUpgrade/upgradeWeapon01-" + MenusSceneManager.characterName.ToLower()) as Texture;
            this.weaponDescription.mainTexture = Resources.Load("CharacterSelectItemDescription/weapon-upgrade-text") as Texture2D;
		}
		else
		{
			this.weaponSprite.mainTexture = Resources.Load("WeaponUpgrade/upgradeWeapon02-" + MenusSceneManager.characterName.ToLower()) as Texture;
            this.weaponDescription.mainTexture = Resources.Load("CharacterSelectItemDescription/weapon-upgrade-2-text") as Texture2D;
		}
		
	}

	/// <summary>
	/// Calls the click handler for each slot that is still open, which slides it back to its closed
	/// layout, subject to the same guards as a real click.
	/// </summary>
	public void ResetButtonsPosition()
	{
		if (_isAcessoryClicked)
		{
			AcessoryButtonClicked();
		}

        if (_isOutfitClicked)
        {
            OutfitButtonClicked();
        }

		if (_isWeaponClicked)
		{
			WeaponButtonClicked();
		}

	}

	/// <summary>
	/// For each slot, an owned upgrade (value above 0) turns on the button's Bagde child and sets
	/// the unlocked flag that blocks that button's click. The weapon slot is judged by
	/// UPGRADE_WEAPON_2, so owning only the first weapon upgrade leaves the weapon button usable.
	/// </summary>
	public void UpdatePurchaseBadge()
	{
		if (CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_2) > 0)
		{
			_isWeaponUnlocked = true;
			this.weaponUpgradeButton.transform.FindChild("Bagde").gameObject.SetActive(true);
		}
		else
		{
			_isWeaponUnlocked = false;
			this.weaponUpgradeButton.transform.FindChild("Bagde").gameObject.SetActive(false);
		}
		
		if (CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_OUTFIT) > 0)
		{
			_isOutfitUnlocked = true;
			this.outfitUpgradeButton.transform.FindChild("Bagde").gameObject.SetActive(true);
		}
		else
		{
			_isOutfitUnlocked = false;
			this.outfitUpgradeButton.transform.FindChild("Bagde").gameObject.SetActive(false);
		}		
		
		if (CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_ACESSORY) > 0)
		{
			_isAcessoryUnlocked = true;
			this.acessoryUpgradeButton.transform.FindChild("Bagde").gameObject.SetActive(true);
		}
		else
		{
			_isAcessoryUnlocked = false;
			this.acessoryUpgradeButton.transform.FindChild("Bagde").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets which item layers each character shows, combining owned upgrades with the open slot
	/// previews.
	/// </summary>
	public void UpdateCharItemTextures()
	{
		foreach (var character in characterGameObjects)
		{
			// This availability check reads the selected character, not the character being looped
			// over, so if the selected one is unavailable every character's item layers are
			// hidden.
			if (CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE) <= 0)
			{
				character.transform.FindChild("Weapon1").gameObject.SetActive(false);
				character.transform.FindChild("Weapon2").gameObject.SetActive(false);
                character.transform.FindChild("Outfit").gameObject.SetActive(false);
                character.transform.FindChild("Acessory").gameObject.SetActive(false);
			}
			else
			{
                //Weapon
				if (CharInfo.instance.GetCharacterInfoByName(character.gameObject.name, CharInfo.CharInfoType.UPGRADE_WEAPON_1) == 0
					&& _isWeaponClicked == true
					|| CharInfo.instance.GetCharacterInfoByName(character.gameObject.name, CharInfo.CharInfoType.UPGRADE_WEAPON_1) > 0
                    && _isWeaponClicked == false)
				{
					character.transform.FindChild("Weapon1").gameObject.SetActive(true);
				}
				else
				{
					character.transform.FindChild("Weapon1").gameObject.SetActive(false);
				}
				
				// Weapon2 shows when the second upgrade is owned, or when the first is owned and
				// the slot is open. With UPGRADE_WEAPON_1 = 1, opening the slot therefore swaps
				// Weapon1 for a Weapon2 preview.
				if (CharInfo.instance.GetCharacterInfoByName(character.gameObject.name, CharInfo.CharInfoType.UPGRADE_WEAPON_2) > 0
					|| (CharInfo.instance.GetCharacterInfoByName(character.gameObject.name, CharInfo.CharInfoType.UPGRADE_WEAPON_1) > 0
					&& _isWeaponClicked == true))
				{
					character.transform.FindChild("Weapon2").gameObject.SetActive(true);
				}
				else
				{
					character.transform.FindChild("Weapon2").gameObject.SetActive(false);
				}

                //Outfit
                if (CharInfo.instance.GetCharacterInfoByName(character.gameObject.name, CharInfo.CharInfoType.UPGRADE_OUTFIT) > 0
                    || _isOutfitClicked == true)
                {
                    character.transform.FindChild("Outfit").gameObject.SetActive(true);
                }
                else
                {
                    character.transform.FindChild("Outfit").gameObject.SetActive(false);
                }
				
                //Acessory
                if (CharInfo.instance.GetCharacterInfoByName(character.gameObject.name, CharInfo.CharInfoType.UPGRADE_ACESSORY) > 0
                    || _isAcessoryClicked == true)
                {
                    character.transform.FindChild("Acessory").gameObject.SetActive(true);
                }
                else
                {
                    character.transform.FindChild("Acessory").gameObject.SetActive(false);
                }
			}
		}
	}
	
    /*Buttons*/
	void AcessoryButtonClicked()
	{
		// Ignored while the character or skill confirmation (judged by each OK button's parent) or
		// the level-up panel is active, or while this slot is still sliding.
		if (	!okCharacterButton.transform.parent.gameObject.activeSelf
		    && 	!okSkillButton.transform.parent.gameObject.activeSelf
		    && 	!levelUpPanel.gameObject.activeSelf
		    && 	!_isAcessoryMoving)
		{
			SoundManager.instance.PlayButtonPressSound();
	
			_isAcessoryMoving = true;
			Vector3 _from;
			Vector3 _to;
			
			// The start and end points come from the clicked flag before it flips below: closed
			// means slide out to Left, open means slide back to Center.
			if (!_isAcessoryClicked)
			{
				_from = acessoryUpgradeCenter.localPosition;
				_to = acessoryUpgradeLeft.localPosition;
			}
			else
			{
				_from = acessoryUpgradeLeft.localPosition;
				_to = acessoryUpgradeCenter.localPosition;
			}
			
			_acessoryButtonTween = KTween.Vector3To(_from, _to, 0.5f, KTweenEase.LINEAR, delegate(Vector3 p_vector){
				acessoryUpgradeButton.gameObject.transform.localPosition = p_vector;
			});
			// Only the button tween clears the moving flag; the text tween started below runs for
			// the same 0.5 without its own handler.
			_acessoryButtonTween.onFinished += delegate ()
			{
				_isAcessoryMoving = false;
			};
			
			if (!_isAcessoryClicked)
			{
				_from = acessoryUpgradeRight.localPosition;
				_to = acessoryUpgradeCenter.localPosition;
			}
			else
			{
				_from = acessoryUpgradeCenter.localPosition;
				_to = acessoryUpgradeRight.localPosition;
			}
			
			_acessoryButtonTween = KTween.Vector3To(_from, _to, 0.5f, KTweenEase.LINEAR, delegate(Vector3 p_vector){
				acessoryText.transform.localPosition = p_vector;
			});
			
			// Flipped only after both tweens have been set up, because their directions depend on
			// the old value; UpdateCharItemTextures then reads the new value to show or hide the
			// preview.
			_isAcessoryClicked = !_isAcessoryClicked;
            this.UpdateCharItemTextures();
		}
	}
    /// <summary>
    /// Follows the same guard, slide and toggle steps as AcessoryButtonClicked, using the outfit
    /// anchors, text and flags.
    /// </summary>
    void OutfitButtonClicked()
    {
        if (!okCharacterButton.transform.parent.gameObject.activeSelf
            && !okSkillButton.transform.parent.gameObject.activeSelf
            && !levelUpPanel.gameObject.activeSelf
            && !_isOutfitMoving)
        {
            SoundManager.instance.PlayButtonPressSound();

            _isOutfitMoving = true;
            Vector3 _from;
            Vector3 _to;

            if (!_isOutfitClicked)
            {
                _from = outfitUpgradeCenter.localPosition;
                _to = outfitUpgradeLeft.localPosition;
            }
            else
            {
                _from = outfitUpgradeLeft.localPosition;
                _to = outfitUpgradeCenter.localPosition;
            }

            _outfitButtonTween = KTween.Vector3To(_from, _to, 0.5f, KTweenEase.LINEAR, delegate(Vector3 p_vector)
            {
                outfitUpgradeButton.gameObject.transform.localPosition = p_vector;
            });
            _outfitButtonTween.onFinished += delegate() 
            {
                _isOutfitMoving = false;
            };

            if (!_isOutfitClicked)
            {
                _from = outfitUpgradeRight.localPosition;
                _to = outfitUpgradeCenter.localPosition;
            }
            else
            {
                _from = outfitUpgradeCenter.localPosition;
                _to = outfitUpgradeRight.localPosition;
            }

            _outfitButtonTween = KTween.Vector3To(_from, _to, 0.5f, KTweenEase.LINEAR, delegate(Vector3 p_vector)
            {
                outfitText.transform.localPosition = p_vector;
            });

            // Flipped after the tween directions have been chosen, then used by
            // UpdateCharItemTextures to show or hide the outfit preview.
            _isOutfitClicked = !_isOutfitClicked;
            this.UpdateCharItemTextures();
        }
    }
	/// <summary>
	/// Follows the same steps as the other slots. The moving flag is cleared by the onFinished of
	/// both the button tween and the text tween, and both last 0.5.
	/// </summary>
	void WeaponButtonClicked()
	{
		if (	!okCharacterButton.transform.parent.gameObject.activeSelf
		    &&  !okSkillButton.transform.parent.gameObject.activeSelf
		    && 	!levelUpPanel.gameObject.activeSelf
			&& 	!_isWeaponMoving)
		{
			SoundManager.instance.PlayButtonPressSound();
			
			_isWeaponMoving = true;
			Vector3 _from;
			Vector3 _to;
			
			if (!_isWeaponClicked)
			{
				_from = weaponUpgradeCenter.localPosition;
				_to = weaponUpgradeLeft.localPosition;
			}
			else
			{
				_from = weaponUpgradeLeft.localPosition;
                _to = weaponUpgradeCenter.localPosition;
			}
			
			_weaponButtonTween = KTween.Vector3To(_from, _to, 0.5f, KTweenEase.LINEAR, delegate(Vector3 p_vector){
				weaponUpgradeButton.gameObject.transform.localPosition = p_vector;
			});
			
			_weaponButtonTween.onFinished += delegate()
			{
				_isWeaponMoving = false;
			};
			
			if (!_isWeaponClicked)
			{
				_from = weaponUpgradeRight.localPosition;
				_to = weaponUpgradeCenter.localPosition;
			}
			else
			{
                _from = weaponUpgradeCenter.localPosition;
                _to = weaponUpgradeRight.localPosition;
			}

			_weaponButtonTween = KTween.Vector3To(_from, _to, 0.5f, KTweenEase.LINEAR, delegate(Vector3 p_vector){
				weaponText.transform.localPosition = p_vector;
			});
			_weaponButtonTween.onFinished += delegate()
			{
				_isWeaponMoving = false;
			};
			
			// The new weapon flag decides which of Weapon1 and Weapon2 UpdateCharItemTextures
			// shows, as a preview of the next upgrade.
			_isWeaponClicked = !_isWeaponClicked;
            this.UpdateCharItemTextures();
		}
	}
	
	/// <summary>
	/// Adds one handler per upgrade button. Each one acts only when that upgrade is not yet owned
	/// and the selected character is available (AVAILABLE above 0); the string argument is ignored.
	/// </summary>
	void StartCustomButtons()
	{
		acessoryUpgradeButton.onClick += delegate(string a) 
		{
			if (!_isAcessoryUnlocked 
			    && CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE) > 0)
			{
				AcessoryButtonClicked();
			}
		};
		
		weaponUpgradeButton.onClick += delegate(string a) 
		{
			if (!_isWeaponUnlocked 
			    && CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE) > 0)
			{
				WeaponButtonClicked();
				
			}
		};

        outfitUpgradeButton.onClick += delegate(string a)
		{
            if (!_isOutfitUnlocked
				&& CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE) > 0)
			{
                OutfitButtonClicked();
			}
		};
	}
	
	
}
