/*
 * Handles purchases of characters and per-character item upgrades on the character select screen,
 * checking prices from GamePrices against the coin balance in PlayerInfo. SetReferences binds the
 * scene widgets, and KOnEnable resets the pending-purchase state, refreshes every label and tint,
 * and attaches the button handlers. The buy buttons open one shared confirm panel, the parent of
 * okCharacterButton. Two flags and _itemType record which purchase is pending. The OK button
 * commits it by writing ownership and skills to CharInfo and debiting coins, and the NO button
 * cancels it. Afterwards the manager raises onCharacterBuy or onItemBuy so that the state can
 * refresh the other managers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectUnlockManager : MonoBehaviour
{
	#region Declarations
	#region Events
	/// <summary>
	/// Raised after each confirm of a character purchase, whether or not the player could afford
	/// it.
	/// </summary>
	public event System.Action<CharacterSelectUnlockManager> onCharacterBuy;
	/// <summary>
	/// Raised at the end of every OK click, whichever branch ran, including character purchases.
	/// </summary>
	public event System.Action<CharacterSelectUnlockManager> onItemBuy;
	#endregion
	#region Fields
	public List<UITexture> characterTextures;

	public UILabel coinLabel;
	public UILabel revivePotsLabel;
	public UIScrollView scrollView;

	//Buy Buttons
	public List<CustomButton> characterBuyButtons;
	public List<UILabel> characterPriceLabels;

	public CustomButton okSkillButton;
	public CustomButton okCharacterButton;
	public CustomButton noCharacterButton;
	public CustomButton weaponBuyButton;
	public CustomButton outfitBuyButton;
	public CustomButton acessoryBuyButton;

	//Item Textures
	public UITexture weaponTexture;
	public UISprite outfitTexture;
	public UISprite acessoryTexture;

	//Coin Textures
	public UITexture weaponCoinTexture;
	public UITexture outfitCoinTexture;
	public UITexture acessoryCoinTexture;

	//Price Labels
	public UILabel weaponPriceLabel;
	public UILabel outfitPriceLabel;
	public UILabel acessoryPriceLabel;

	//Colors
	public Color lockedColor;

	//Not Enough Coins Color
	public Color notEnoughCoinsColor;

	//Character buy button activation
	public bool _isCharacterBuyButtonActive;
	/// <summary>
	/// True while the confirm panel is open for an item upgrade; it blocks the character buy
	/// buttons and the other item buttons.
	/// </summary>
	public bool _isItemButButtonActive;
	public int _itemType;		//0 = Weapon / 1 = Outfit / 2 = Acessory
	/// <summary>
	/// Set only by UpdateWeaponNumber, to 1 or 2, and appended to "_WEAPON" to build the weapon
	/// price key.
	/// </summary>
	public int _weaponNumber;	//Weapon Index
	#endregion
	#endregion

	#region Methods
	public void KInitialize ()
	{
	}
	
	/// <summary>
	/// The flags are cleared so that a panel left pending when the screen was last shown cannot
	/// carry over into a purchase.
	/// </summary>
	public void KOnEnable ()
	{
		_isCharacterBuyButtonActive = false;
		_isItemButButtonActive = false;
		_itemType = 0;

		UpdateWeaponNumber();

		SetLockedTextures();

		UpdateCoinAmount();

		UpdateCharacterPriceLabels();
		UpdateItemPriceLabels();

		StartCustomButtons();
	}
	
	/// <summary>
	/// characterTextures is cleared and rebuilt from the UITexture on each character button, so it
	/// always matches the current references; every other field is simply replaced.
	/// </summary>
	public void SetReferences (CharacterSelectReferences p_references)
	{
		characterTextures.Clear();
		foreach(CustomButton cButton in p_references.characterButtons)
		{
			characterTextures.Add(cButton.gameObject.GetComponent<UITexture>());
		}

		characterBuyButtons = p_references.characterBuyButtons;

		okSkillButton = p_references.okSkillButton;
		okCharacterButton = p_references.okCharacterButton;
		noCharacterButton = p_references.noCharacterButton;
		weaponBuyButton = p_references.weaponBuyButton;
		outfitBuyButton = p_references.outfitBuyButton;
		acessoryBuyButton = p_references.acessoryBuyButton;

		// The weapon image is a UITexture, while the outfit and accessory images are UISprites on
		// their upgrade buttons.
		weaponTexture = p_references.weaponUpgradeButton.gameObject.GetComponent<UITexture>();
		outfitTexture = p_references.outfitUpgradeButton.gameObject.GetComponent<UISprite>();
		acessoryTexture = p_references.acessoryUpgradeButton.gameObject.GetComponent<UISprite>();

		weaponCoinTexture = p_references.weaponCoinTexture;
		outfitCoinTexture = p_references.outfitCoinTexture;
		acessoryCoinTexture = p_references.acessoryCoinTexture;

		weaponPriceLabel = p_references.weaponPriceLabel;
		outfitPriceLabel = p_references.outfitPriceLabel;
		acessoryPriceLabel = p_references.acessoryPriceLabel;

		characterPriceLabels = p_references.characterPriceLabels;

		coinLabel = p_references.coinLabel;
		revivePotsLabel = p_references.revivePotsLabel;

		scrollView = p_references.scrollView;
	}

	/// <summary>
	/// Returns the next weapon to sell: once UPGRADE_WEAPON_1 is above 0, weapon 2 is offered;
	/// otherwise weapon 1 is.
	/// </summary>
	public void UpdateWeaponNumber()
	{
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_1) > 0)
		{
			_weaponNumber = 2;
		}
		else
		{
			_weaponNumber = 1;
		}
	}

	/// <summary>
	/// Label i is priced with GamePrices.PriceType value i, so characterPriceLabels and
	/// characterBuyButtons must share an order that matches the first price types. A price equal to
	/// the coin count counts as affordable; for example, a price of 300 with 250 coins tints the
	/// label and hides the buy button.
	/// </summary>
	public void UpdateCharacterPriceLabels()
	{
		int coins = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS);

		for(int i = 0; i < characterPriceLabels.Count; i++)
		{
			//Update character Price
			characterPriceLabels[i].text = GamePrices.instance.GetPrice((GamePrices.PriceType) i).ToString("n0");

			if(float.Parse(characterPriceLabels[i].text) > coins)
			{
				//Change label color
				characterPriceLabels[i].color = notEnoughCoinsColor;

				//Deactivate Buy Button gameObject
				characterBuyButtons[i].gameObject.SetActive(false);
			}
			else
			{
				//Change label color to white
				characterPriceLabels[i].color = Color.white;

				//Activate Buy Button gameObject
				characterBuyButtons[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Item images are tinted white only when the current character is AVAILABLE; otherwise they
	/// get lockedColor.
	/// </summary>
	public void UpdateLockedItens()
	{
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE) > 0)
		{
			//Show every item
			weaponTexture.color = Color.white;
			outfitTexture.color = Color.white;
			acessoryTexture.color = Color.white;
		}
		else
		{
			//Hide every item
			weaponTexture.color = lockedColor;
			outfitTexture.color = lockedColor;
			acessoryTexture.color = lockedColor;
		}
	}

	public void UpdateItemPriceLabels()
	{
		int coins = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS);

		// The price keys are parsed from the upper-cased character name plus a suffix, for example
		// a name "Foo" with weapon number 2 gives "FOO_WEAPON2". Enum.Parse throws
		// ArgumentException if no matching PriceType member exists.
		GamePrices.PriceType weaponType = (GamePrices.PriceType)System.Enum.Parse(typeof(GamePrices.PriceType), MenusSceneManager.characterName.ToUpper() + "_WEAPON" + _weaponNumber);
		GamePrices.PriceType outfitType = (GamePrices.PriceType)System.Enum.Parse(typeof(GamePrices.PriceType), MenusSceneManager.characterName.ToUpper() + "_OUTFIT");
		GamePrices.PriceType acessoryType = (GamePrices.PriceType)System.Enum.Parse(typeof(GamePrices.PriceType), MenusSceneManager.characterName.ToUpper() + "_ACESSORY");

		//Update Item prices
		int weaponPrice = GamePrices.instance.GetPrice(weaponType);
		int outfitPrice = GamePrices.instance.GetPrice(outfitType);
		int acessoryPrice = GamePrices.instance.GetPrice(acessoryType);

		weaponPriceLabel.text = weaponPrice.ToString("n0");
		outfitPriceLabel.text = outfitPrice.ToString("n0");
		acessoryPriceLabel.text = acessoryPrice.ToString("n0");

		if(weaponPrice > coins)
		{
			//Change label color
			weaponPriceLabel.color = notEnoughCoinsColor;
			
			//Deactivate Buy Button gameObject
			weaponBuyButton.gameObject.SetActive(false);
		}
		else
		{
			//Change label color to white
			weaponPriceLabel.color = Color.white;
			
			//Activate Buy Button gameObject
			weaponBuyButton.gameObject.SetActive(true);
		}

		if(outfitPrice > coins)
		{
			//Change label color
			outfitPriceLabel.color = notEnoughCoinsColor;
			
			//Deactivate Buy Button gameObject
			outfitBuyButton.gameObject.SetActive(false);
		}
		else
		{
			//Change label color to white
			outfitPriceLabel.color = Color.white;
			
			//Activate Buy Button gameObject
			outfitBuyButton.gameObject.SetActive(true);
		}

		if(acessoryPrice > coins)
		{
			//Change label color
			acessoryPriceLabel.color = notEnoughCoinsColor;
			
			//Deactivate Buy Button gameObject
			acessoryBuyButton.gameObject.SetActive(false);
		}
		else
		{
			//Change label color to white
			acessoryPriceLabel.color = Color.white;
			
			//Activate Buy Button gameObject
			acessoryBuyButton.gameObject.SetActive(true);
		}

		//Update Item buttons / price coins
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_2) > 0)
		{
			weaponCoinTexture.gameObject.SetActive(false);
			weaponPriceLabel.gameObject.SetActive(false);
			weaponBuyButton.gameObject.SetActive(false);
		}
		else
		{
			// The buy button is not re-enabled in these branches, so the affordability decision
			// made above stands.
			weaponCoinTexture.gameObject.SetActive(true);
			weaponPriceLabel.gameObject.SetActive(true);
		}

		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_OUTFIT) > 0)
		{
			outfitCoinTexture.gameObject.SetActive(false);
			outfitPriceLabel.gameObject.SetActive(false);
			outfitBuyButton.gameObject.SetActive(false);
		}
		else
		{
			outfitCoinTexture.gameObject.SetActive(true);
			outfitPriceLabel.gameObject.SetActive(true);
		}

		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_ACESSORY) > 0)
		{
			acessoryCoinTexture.gameObject.SetActive(false);
			acessoryPriceLabel.gameObject.SetActive(false);
			acessoryBuyButton.gameObject.SetActive(false);
		}
		else
		{
			acessoryCoinTexture.gameObject.SetActive(true);
			acessoryPriceLabel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Attaches the click handlers that open, cancel and confirm the shared purchase panel.
	/// </summary>
	void StartCustomButtons()
	{
		foreach(CustomButton cButton in characterBuyButtons)
		{
			cButton.onClick += delegate(string p_name)
			{
				//Sound
				SoundManager.instance.PlayButtonPressSound();

				// While an item purchase is pending, the character buy buttons only play the
				// sound. They do not check the character flag or the skill panel.
				if(_isItemButButtonActive)
				{
					return;
				}

				//Show buy Character panel
				okCharacterButton.transform.parent.gameObject.SetActive(true);

				//Deactivate scroll
				scrollView.enabled = false;

				//Activate is character button
				_isCharacterBuyButtonActive = true;
			};
		}

		weaponBuyButton.onClick += delegate(string obj) {
			//Sound
			SoundManager.instance.PlayButtonPressSound();

			// An item purchase opens only when nothing is pending and neither the skill OK panel
			// nor the confirm panel is visible, so only one purchase can be pending at a time.
			if(!_isCharacterBuyButtonActive && !_isItemButButtonActive && !okSkillButton.transform.parent.gameObject.activeSelf && !okCharacterButton.transform.parent.gameObject.activeSelf)
			{
				//Activate is item button
				_isItemButButtonActive = true;
				_itemType = 0;
				
				//Show buy Character panel
				okCharacterButton.transform.parent.gameObject.SetActive(true);
				
				//Deactivate scroll
				scrollView.enabled = false;
			}
		};

		outfitBuyButton.onClick += delegate(string obj) {
			//Sound
			SoundManager.instance.PlayButtonPressSound();

			if(!_isCharacterBuyButtonActive && !_isItemButButtonActive && !okSkillButton.transform.parent.gameObject.activeSelf && !okCharacterButton.transform.parent.gameObject.activeSelf)
			{
				//Activate is item button
				_isItemButButtonActive = true;
				_itemType = 1;
	
				//Show buy Character panel
				okCharacterButton.transform.parent.gameObject.SetActive(true);
				
				//Deactivate scroll
				scrollView.enabled = false;
			}
		};

		acessoryBuyButton.onClick += delegate(string obj) {
			//Sound
			SoundManager.instance.PlayButtonPressSound();

			if(!_isCharacterBuyButtonActive && !_isItemButButtonActive && !okSkillButton.transform.parent.gameObject.activeSelf && !okCharacterButton.transform.parent.gameObject.activeSelf)
			{
				//Activate is item button
				_isItemButButtonActive = true;
				_itemType = 2;
				
				//Show buy Character panel
				okCharacterButton.transform.parent.gameObject.SetActive(true);
				
				//Deactivate scroll
				scrollView.enabled = false;
			}
		};

		// Cancelling charges nothing; it closes the panel, restores scrolling and clears both
		// pending flags.
		noCharacterButton.onClick += delegate(string obj) {
			//Sound
			SoundManager.instance.PlayButtonPressSound();
		
			//Deactivate buy Character panel
			okCharacterButton.transform.parent.gameObject.SetActive(false);

			//Activate scroll
			scrollView.enabled = true;

			//Deactivate buttons
			_isCharacterBuyButtonActive = false;
			_isItemButButtonActive = false;
		};

		// The scroll view is re-enabled before the branch, so every confirm path ends with
		// scrolling restored, including the item branches that close the panel in UnlockItem.
		okCharacterButton.onClick += delegate(string obj) {
			//Reactivate scroll
			scrollView.enabled = true;

			if(_isCharacterBuyButtonActive && !_isItemButButtonActive)
			{
				//Buy character
				int characterUnlockPrice = GamePrices.instance.GetPrice( (GamePrices.PriceType) System.Enum.Parse(typeof(GamePrices.PriceType), MenusSceneManager.characterName.ToUpper() + "_UNLOCK_PRICE"));

				if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) >= characterUnlockPrice)
				{
					//Debit coins
					CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.AVAILABLE, 1);
					// The coins are debited by the unlock price; for example, 1000 coins and a
					// price of 600 leave 400.
					PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) - characterUnlockPrice);
					CharInfo.instance.CheckAchievementUnlockAllCharacters();

                    CharInfo.instance.CheckAchievementReachLevel();
					
					//Sound
					SoundManager.instance.PlayUnlockItemSound();
				}
				else
				{
					//Sound - Error
					SoundManager.instance.PlayButtonPressSound();
				}

				//Update textures and labels
				SetLockedTextures();
				UpdateCoinAmount();
				UpdateCharacterPriceLabels();
				UpdateItemPriceLabels();
				UpdateLockedItens();

				//Deactivate buy Character panel
				okCharacterButton.transform.parent.gameObject.SetActive(false);

				//Deactivate buttons
				_isCharacterBuyButtonActive = false;

				if(null != onCharacterBuy)
				{
					onCharacterBuy(this);
				}
			}
			else if(!_isCharacterBuyButtonActive && _isItemButButtonActive && _itemType == 0)
			{
				//Buy weaapon upgrade
				if(_weaponNumber == 1)
				{
					// The weapon number chooses which ownership flag to set; recomputing it
					// afterwards moves the price labels on to the next weapon.
					UnlockItem("_WEAPON" + _weaponNumber, CharInfo.CharInfoType.UPGRADE_WEAPON_1);
				}
				else if(_weaponNumber == 2)
				{
					UnlockItem("_WEAPON" + _weaponNumber, CharInfo.CharInfoType.UPGRADE_WEAPON_2);
				}

				UpdateWeaponNumber();
				UpdateItemPriceLabels();
			}
			else if(!_isCharacterBuyButtonActive && _isItemButButtonActive && _itemType == 1)
			{
				//Buy outfit upgrade
				UnlockItem("_OUTFIT", CharInfo.CharInfoType.UPGRADE_OUTFIT);
			}
			else if(!_isCharacterBuyButtonActive && _isItemButButtonActive && _itemType == 2)
			{
				//Buy acessory upgrade
				UnlockItem("_ACESSORY", CharInfo.CharInfoType.UPGRADE_ACESSORY);
			}

			if(null != onItemBuy)
			{
				onItemBuy(this);
			}
		};
	}

	/// <summary>
	/// Looks up the price from the character name plus p_complement and only charges when coins are
	/// at least the price. Ownership of p_type is then set to 1 and a matching skill is raised,
	/// clamped to 0..15: weapon 1 adds 2 damage, weapon 2 adds 3 damage, the outfit adds 3 health
	/// and the accessory adds 3 luck. For example, damage 14 after weapon 1 becomes 16, which
	/// clamps to 15.
	/// </summary>
	private void UnlockItem(string p_complement, CharInfo.CharInfoType p_type)
	{
		int itemPrice = GamePrices.instance.GetPrice( (GamePrices.PriceType) System.Enum.Parse(typeof(GamePrices.PriceType), MenusSceneManager.characterName.ToUpper() + p_complement));
		
		if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) >= itemPrice)
		{
			//Debit coins
			CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, p_type, 1);
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) - itemPrice);
            CharInfo.instance.CheckAchievementUnlockAllContent();
			
			//Update Label	
			UpdateCoinAmount();
			
			//Sound
			SoundManager.instance.PlayUnlockItemSound();

			//Update skills
			if(p_type == CharInfo.CharInfoType.UPGRADE_WEAPON_1)
			{
				CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.DAMAGE_SKILL, Mathf.Clamp(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.DAMAGE_SKILL) + 2, 0, 15));
			}
			else if(p_type == CharInfo.CharInfoType.UPGRADE_WEAPON_2)
			{
				CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.DAMAGE_SKILL, Mathf.Clamp(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.DAMAGE_SKILL) + 3, 0, 15));
			}
			else if(p_type == CharInfo.CharInfoType.UPGRADE_OUTFIT)
			{
				CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.HEALTH_SKILL, Mathf.Clamp(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.HEALTH_SKILL) + 3, 0, 15));
			}
			else if(p_type == CharInfo.CharInfoType.UPGRADE_ACESSORY)
			{
				CharInfo.instance.SetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LUCK_SKILL, Mathf.Clamp(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LUCK_SKILL) + 3, 0, 15));
			}
		}

		//Deactivate buy Character panel
		okCharacterButton.transform.parent.gameObject.SetActive(false);

		//Deactivate buttons
		_isItemButButtonActive = false;
		
		UpdateCharacterPriceLabels();
		UpdateItemPriceLabels();
	}

	/// <summary>
	/// Writes the coin and revive potion counts using the "n0" format, which groups digits.
	/// </summary>
	public void UpdateCoinAmount()
	{
		coinLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
		revivePotsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString("n0");
	}

	/// <summary>
	/// Looks up each character by its texture object's name. Its buy button is matched by dropping
	/// the last five characters of the button parent's name, for example a parent named "Abc"
	/// followed by any five characters matches "Abc". Owned characters hide that parent and locked
	/// ones show it. A parent name shorter than five characters makes Remove throw.
	/// </summary>
	private void SetLockedTextures()
	{
		foreach(UITexture charTexture in characterTextures)
		{
			if(CharInfo.instance.GetCharacterInfoByName(charTexture.gameObject.name, CharInfo.CharInfoType.AVAILABLE) > 0)
			{
				//Character is unlocked
				//Set normal texture color
				charTexture.color = Color.white;

				//Deactivate character buy button
				foreach(CustomButton cButton in characterBuyButtons)
				{
					if(cButton.transform.parent.name.Remove(cButton.transform.parent.name.Length - 5) == charTexture.gameObject.name)
					{
						cButton.transform.parent.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				//Character is locked
				//Set opaque texture
				charTexture.color = lockedColor;

				//Activate character buy button
				foreach(CustomButton cButton in characterBuyButtons)
				{
					if(cButton.transform.parent.name.Remove(cButton.transform.parent.name.Length - 5) == charTexture.gameObject.name)
					{
						cButton.transform.parent.gameObject.SetActive(true);
					}
				}
			}
		}
	}
	#endregion
}
