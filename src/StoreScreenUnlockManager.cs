/*
 * Runs the in-app store on Android through the GoogleIAB plugin. KInitialize registers the product
 * identifiers and queries the inventory. KOnEnable subscribes to the plugin's static billing
 * events and wires the buy button, and KOnDisable removes those subscriptions. A buy click only
 * starts a purchase for the selected item. The purchase-succeeded callback later grants coins,
 * bonus experience or revive potions through PlayerInfo, then consumes the product.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoreScreenUnlockManager : MonoBehaviour
{
	//reference
	public UIScrollView				storeItemScrollView;
	public CustomButton 			buyButton;
	public List<CustomButton>		storeBuyablesButtons;
	
	//data
	public int						_selectedItemIndex;						public int selectedItemIndex 	{ get { return _selectedItemIndex; } set { _selectedItemIndex = value; } }
	
	public string[] productIdentifiers;
	
	//delegates
	public				event Action< StoreScreenUnlockManager, int> 	onItemBuy;
	/// <summary>
	/// Static, so every instance shares it; starts true and is set by the billing supported and
	/// not-supported callbacks.
	/// </summary>
	public static bool isAndroidBillingSuported = true;
	
	/// <summary>
	/// Values start at 1 and follow the order of productIdentifiers, so value n maps to array index
	/// n-1, e.g. Large_Star_Coin_Pack = 3 maps to "large_star_coin_pack" at index 2.
	/// </summary>
	public enum Purchase
	{
		Small_Star_Coin_Pack = 1,
		Medium_Star_Coin_Pack = 2,
		Large_Star_Coin_Pack = 3,
		XL_Star_Coin_Pack = 4,
		XXL_Star_Coin_Pack = 5,
		DoubleXP_7Days = 6,
		TripleXP_7Days = 7,		
		Single_Revive_Potion_Pack = 8,
		Small_Revive_Potion_Pack = 9,
		Medium_Revive_Potion_Pack = 10,
		Large_Revive_Potion_Pack = 11,

	}
	
	public void KInitialize()
	{
		String publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		productIdentifiers = new string[] 
		{
			"small_star_coin_pack", 
			"medium_star_coin_pack", 
			"large_star_coin_pack",
			"xl_star_coin_pack",
			"xxl_star_coin_pack",
			
			"double_xp_7_days",
			"triple_xp_7_days",
			
			"single_revive_potion_pack",
			"small_revive_potion_pack", 
			"medium_revive_potion_pack", 
			"large_revive_potion_pack",
		};
		GoogleIAB.init(publicKey);
		GoogleIAB.queryInventory( productIdentifiers );
	}
	
	public void KOnEnable()
	{
		_selectedItemIndex	= (int)Purchase.Small_Star_Coin_Pack;
		Debug.Log("registrando delegate");
		
		// These plugin events are static, so each handler added here must be removed in
		// KOnDisable, or this instance keeps receiving billing callbacks while disabled.
		GoogleIABManager.billingSupportedEvent += AndroidBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += AndroidBillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += AndroidQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += AndroidQueryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += AndroidPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += AndroidPurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += AndroidConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += AndroidConsumePurchaseFailedEvent;
		
		StartCustomButtons();
	}
	
	public void KOnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= AndroidBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= AndroidBillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= AndroidQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= AndroidQueryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= AndroidPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= AndroidPurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= AndroidConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= AndroidConsumePurchaseFailedEvent;
	}
	
	void AndroidBillingSupportedEvent()
	{
		isAndroidBillingSuported = true;
	}
	void AndroidBillingNotSupportedEvent( string error )
	{
		isAndroidBillingSuported = false;
	}
	void AndroidQueryInventoryFailedEvent( string error )
	{
	}
	void AndroidQueryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
	}
	
	/// <summary>
	/// Reads the current PlayerInfo value and writes it back with the pack's amount added, e.g. 500
	/// coins plus medium_star_coin_pack gives 10500. An unlisted identifier grants nothing, but
	/// listeners are still raised and the product is still consumed.
	/// </summary>
	void AndroidPurchaseSucceededEvent( GooglePurchase purchase )
	{
		switch(purchase.productId){
			
			case "small_star_coin_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+2000);
			break;
			
			case "medium_star_coin_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+10000);
			break;
			
			case "large_star_coin_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+30000);
			break;
			
			case "xl_star_coin_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+60000);
			break;
			
			case "xxl_star_coin_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS)+100000);
			break;
			
			case "double_xp_7_days":
			
				// The first argument is false for the double product and true for the triple one;
				// both use the same 168 duration.
				PlayerInfo.instance.SetBonusExp(false, 168); //7 dias
			break;
			
			case "triple_xp_7_days":
			
				PlayerInfo.instance.SetBonusExp(true, 168); //7 dias
			break;
			
			case "single_revive_potion_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+1);
			break;
				
			case "small_revive_potion_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+3);
			break;
			
			case "medium_revive_potion_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+6);
			break;
			
			case "large_revive_potion_pack":
			
				PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT, 
					PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT)+12);
			break;
		}
		
		if(onItemBuy != null)
		{
			onItemBuy(this, (int)Purchase.Small_Star_Coin_Pack);
		}
		
		// Consuming after the reward is granted lets Google Play sell the same product again; the
		// consume result handlers take no action.
		GoogleIAB.consumeProduct( purchase.productId );
	}
	
	void AndroidPurchaseFailedEvent( string error )
	{
	}
	void AndroidConsumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}
	void AndroidConsumePurchaseFailedEvent( string error )
	{
	}

	/// <summary>
	/// buyButton must be set here or in the inspector before KOnEnable, because StartCustomButtons
	/// attaches to it.
	/// </summary>
	public void SetReferences(StoreScreenReferences p_references)
	{
		buyButton					= p_references.buyButton;
		storeItemScrollView			= p_references.storeItemScrollView;
		storeBuyablesButtons		= p_references.storeBuyablesButtons;
	}
	
	//buttons
	public void StartCustomButtons()
	{
		buyButton.onClick += delegate (string a)
		{
			// Builds the price name from the selected index, e.g. 3 gives STORE_ITEM3_PRICE;
			// Enum.Parse throws ArgumentException if PriceType has no such member.
			float price = GamePrices.instance.GetStorePrice((GamePrices.PriceType)System.Enum.Parse(typeof(GamePrices.PriceType), "STORE_ITEM"+selectedItemIndex+"_PRICE"));
			
			// Index 1 selects productIdentifiers[0]; the reward arrives later through
			// AndroidPurchaseSucceededEvent.
			GoogleIAB.purchaseProduct( productIdentifiers[_selectedItemIndex-1] );
			
			SoundManager.instance.PlayPurchaseItemSound();
			
			storeItemScrollView.enabled = true;
			
			if(onItemBuy != null)
			{
				onItemBuy(this,  selectedItemIndex);
			}
		};
	}
}
