/*
 * Handles the store screen's visuals. When shown, it loads the store and shared atlas textures,
 * assigns sprite names to eleven item buttons, fills the description, price and currency labels,
 * and builds colour and scale tweens that highlight the selected item. SetReferences must run
 * before KOnEnable, because KOnEnable indexes storeItemTextures through SetTweens.
 * StoreScreenState calls SetTweens and SetItemLabels with a 1-based item index whenever an item is
 * selected. KOnDisable empties the texture list and unloads the store atlas texture, so the next
 * enable must fill both again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreScreenGUIManager : MonoBehaviour
{
	public UIAtlas _storeScreenAtlas;
	public UIAtlas _sharedAtlas;
	public Color unselectedColor;
	public Color selectedColor;
	public Vector3 selectedScale;
	public float tweenDuration;
	public UILabel itemDescriptionLabel;
	public UILabel itemPriceLabel;
	public UILabel coinsLabel;
	public UILabel revivePotsLabel;
	public List<UISprite> storeItemTextures;
	public UISprite buyButton;
	/// <summary>
	/// 1-based index of the selected item; the tween callbacks subtract one before indexing
	/// storeItemTextures.
	/// </summary>
	private int _selectedStoreItem;
	private KTweenNodule selectedTween;
	private KTweenNodule unselectedTween;
	private KTweenNodule selectedScaleTween;
	private KTweenNodule unselectedScaleTween;
	private GameObject _atlasGO;

	public void KInitialize ()
	{
	}

	public void KOnEnable (StoreScreenReferences p_references)
	{
		// The screen opens on item 1: it is highlighted and its sprite is enlarged at once.
		// SetItemLabels does not read the name argument.
		SetTweens (1);
		SetItemLabels ("01_StarPackSmall", 1);
		storeItemTextures[0].transform.localScale = this.selectedScale;
		
		// Both atlas textures are loaded from Resources each time the screen opens, and only the
		// store texture is unloaded in KOnDisable.
		_storeScreenAtlas.spriteMaterial.mainTexture = (Texture2D)Resources.Load("Atlases/AtlasStoreTexture", typeof(Texture2D));
		_sharedAtlas.spriteMaterial.mainTexture = (Texture2D)Resources.Load("Atlases/AtlasSharedTexture", typeof(Texture2D));
		for (int i = 0; i < p_references.storeBuyablesButtons.Count; i++)
		{
			p_references.storeBuyablesButtons[i].GetComponent<UISprite>().atlas = _storeScreenAtlas;
		}
		// Fixed slot order: 0-4 are coin packs, 5-6 are XP boosts and 7-10 are revive packs,
		// matching the 1-based ranges in SetItemLabels. At least eleven buttons are required.
		p_references.storeBuyablesButtons[0].GetComponent<UISprite>().spriteName = "storeSmallCoins";
		p_references.storeBuyablesButtons[1].GetComponent<UISprite>().spriteName = "storeMediumCoins";
		p_references.storeBuyablesButtons[2].GetComponent<UISprite>().spriteName = "storeLargeCoins";
		p_references.storeBuyablesButtons[3].GetComponent<UISprite>().spriteName = "storeXLargeCoins";
		p_references.storeBuyablesButtons[4].GetComponent<UISprite>().spriteName = "storeXXLargeCoins";
		p_references.storeBuyablesButtons[5].GetComponent<UISprite>().spriteName = "store2xp7days";
		p_references.storeBuyablesButtons[6].GetComponent<UISprite>().spriteName = "store3xp7days";
		p_references.storeBuyablesButtons[7].GetComponent<UISprite>().spriteName = "storeSingleRevive";
		p_references.storeBuyablesButtons[8].GetComponent<UISprite>().spriteName = "storeSmallRevive";
		p_references.storeBuyablesButtons[9].GetComponent<UISprite>().spriteName = "storeMediumRevive";
		p_references.storeBuyablesButtons[10].GetComponent<UISprite>().spriteName = "storeLargeRevive";
		buyButton = p_references.buyButton.GetComponent<UISprite>();
		buyButton.atlas = _sharedAtlas;
		buyButton.spriteName = "buttonBuy";
	}
	
	public void KOnDisable ()
	{
		// Emptied because SetReferences appends on every enable; without this the list would keep
		// entries from earlier openings.
		storeItemTextures.Clear ();
		// The texture is released and the material reference is cleared while the screen is off;
		// KOnEnable loads it again.
		Resources.UnloadAsset(_storeScreenAtlas.spriteMaterial.mainTexture);
		_storeScreenAtlas.spriteMaterial.mainTexture = null;
	}
	
	public void SetReferences (StoreScreenReferences p_references)
	{
		for (int i = 0; i < p_references.storeBuyablesButtons.Count; i++)
		{
			// Appends rather than replaces, which is why KOnDisable must clear the list between
			// enables.
			storeItemTextures.Add (p_references.storeBuyablesButtons [i].gameObject.GetComponent<UISprite> ());
		}

		itemDescriptionLabel = p_references.itemDescriptionLabel;
		itemPriceLabel = p_references.itemPriceLabel;
		coinsLabel = p_references.coinsLabel;
		revivePotsLabel = p_references.revivePotsLabel;
	}
	
	public void UpdateCoinsLabel ()
	{
		coinsLabel.text = PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.COINS).ToString ("n0");
		revivePotsLabel.text = PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString ("n0");
	}
	
	public void SetItemLabels (string p_name, int p_index)
	{
		//For example, for 06_XPBoost (p_index = 6) it will be "Use these to level up your character much faster"
		if (p_index >= 1 && p_index <= 5)
		{
			itemDescriptionLabel.text = "Use these to unlock new characters, weapons, outfits, opponents, and arenas";
		}
		else if (p_index >= 6 && p_index <= 7)
		{
			itemDescriptionLabel.text = "Use these to level up your character much faster";
		}
		else if (p_index >= 8 && p_index <= 11)
		{
			itemDescriptionLabel.text = "Use these to refill your health and keep your score, XP, and star coins";
		}
		
		// The price comes from an enum member built from the index, so index 3 reads
		// STORE_ITEM3_PRICE. A missing member makes Enum.Parse throw.
		itemPriceLabel.text = "$ " + GamePrices.instance.GetStorePrice ((GamePrices.PriceType)Enum.Parse (typeof (GamePrices.PriceType), ("STORE_ITEM" + p_index.ToString () + "_PRICE")));
		UpdateCoinsLabel ();
	}
	
	public void SetTweens (int p_selectedIndex)
	{
		// Each call creates four new tweens with fixed endpoints. Each callback writes only while
		// a sprite has not yet reached its target, so sprites already in their final state are
		// left alone.
		this._selectedStoreItem = p_selectedIndex;

		this.selectedTween = KTween.ColorTo (this.unselectedColor, this.selectedColor, this.tweenDuration, KTweenEase.LINEAR, delegate (Color p_color)
		{
			if (storeItemTextures [_selectedStoreItem - 1].color != this.selectedColor)
			{
				storeItemTextures [_selectedStoreItem - 1].color = p_color;
			}
		});
		
		// Every sprite except the selected one fades toward unselectedColor, and sprites already
		// at that colour are skipped.
		this.unselectedTween = KTween.ColorTo (this.selectedColor, this.unselectedColor, this.tweenDuration, KTweenEase.LINEAR, delegate (Color p_color)
		{
			for (int i = 0; i < storeItemTextures.Count; i++)
			{
				if (storeItemTextures [i].color != this.unselectedColor && i != _selectedStoreItem - 1)
				{
					storeItemTextures [i].color = p_color;
				}
			}
		});
		
		// The selected sprite grows from Vector3.one to selectedScale.
		this.selectedScaleTween = KTween.Vector3To (Vector3.one, this.selectedScale, this.tweenDuration, KTweenEase.LINEAR, delegate (Vector3 p_vec)
		{
			if (storeItemTextures [_selectedStoreItem - 1].transform.localScale != this.selectedScale)
			{
				storeItemTextures [_selectedStoreItem - 1].transform.localScale = p_vec;
			}
		});
		
		// Every other sprite shrinks back to Vector3.one.
		this.unselectedScaleTween = KTween.Vector3To (this.selectedScale, Vector3.one, this.tweenDuration, KTweenEase.LINEAR, delegate (Vector3 p_vec)
		{
			for (int i = 0; i < storeItemTextures.Count; i++)
			{
				if (storeItemTextures [i].transform.localScale != Vector3.one && i != _selectedStoreItem - 1)
				{
					storeItemTextures [i].transform.localScale = p_vec;
				}
			}
		});
	}
}
