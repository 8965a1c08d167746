/*
 * Holds the game's price tables in memory, both keyed by PriceType: whole-number prices for
 * character, item, stage and enemy unlocks, and decimal prices for store items. KInitialize must
 * run before GetPrice or GetStorePrice, since both dictionaries stay null until it fills them.
 * Each PriceType member is added to only one of the two tables. Asking GetPrice for a STORE_ITEM
 * key, or GetStorePrice for any other key, therefore throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePrices : MonoBehaviour
{
	//--------------------------------------
	// INITIALIZATION
	//--------------------------------------	
	
	private static GamePrices _instance;
		
	//--------------------------------------
	// ENUMs
	//--------------------------------------
	
	public enum PriceType{
		/// <summary>
		/// One enum serves both tables, so a new member needs a matching Add in KInitialize or
		/// lookups for it throw.
		/// </summary>
		AVARIN_UNLOCK_PRICE, LYRA_UNLOCK_PRICE, GRAKE_UNLOCK_PRICE, KOVAR_UNLOCK_PRICE, NETANI_UNLOCK_PRICE, TEVORA_UNLOCK_PRICE, 
		AVARIN_WEAPON1, AVARIN_WEAPON2, AVARIN_OUTFIT, AVARIN_ACESSORY, LYRA_WEAPON1, LYRA_WEAPON2, LYRA_OUTFIT, LYRA_ACESSORY, 
		GRAKE_WEAPON1, GRAKE_WEAPON2, GRAKE_OUTFIT, GRAKE_ACESSORY, KOVAR_WEAPON1, KOVAR_WEAPON2, KOVAR_OUTFIT, KOVAR_ACESSORY, 
		NETANI_WEAPON1, NETANI_WEAPON2, NETANI_OUTFIT, NETANI_ACESSORY, TEVORA_WEAPON1, TEVORA_WEAPON2, TEVORA_OUTFIT, TEVORA_ACESSORY,
		STAGE1_UNLOCK_PRICE, STAGE2_UNLOCK_PRICE, STAGE3_UNLOCK_PRICE, STAGE4_UNLOCK_PRICE, STAGE5_UNLOCK_PRICE, STAGE6_UNLOCK_PRICE, 
		STAGE7_UNLOCK_PRICE, STAGE8_UNLOCK_PRICE, 
		ENEMY1_UNLOCK_PRICE, ENEMY2_UNLOCK_PRICE, ENEMY3_UNLOCK_PRICE, ENEMY4_UNLOCK_PRICE, ENEMY5_UNLOCK_PRICE, ENEMY6_UNLOCK_PRICE, 
		ENEMY7_UNLOCK_PRICE, ENEMY8_UNLOCK_PRICE, ENEMY9_UNLOCK_PRICE, ENEMY10_UNLOCK_PRICE, ENEMY11_UNLOCK_PRICE, ENEMY12_UNLOCK_PRICE, 
		ENEMY13_UNLOCK_PRICE, ENEMY14_UNLOCK_PRICE, ENEMY15_UNLOCK_PRICE, ENEMY16_UNLOCK_PRICE,
		STORE_ITEM1_PRICE, STORE_ITEM2_PRICE, STORE_ITEM3_PRICE, STORE_ITEM4_PRICE, STORE_ITEM5_PRICE, STORE_ITEM6_PRICE, STORE_ITEM7_PRICE,
		STORE_ITEM8_PRICE, STORE_ITEM9_PRICE, STORE_ITEM10_PRICE, STORE_ITEM11_PRICE
	}
		
	//--------------------------------------
	// PROPERTIES
	//--------------------------------------
	
	Dictionary<PriceType, int> _prices;	
	/// <summary>
	/// Both tables are null until KInitialize runs, and nothing shown changes them afterwards.
	/// </summary>
	Dictionary<PriceType, float> _storePrices;	
	
	//--------------------------------------
	// INITIALIZATION
	//--------------------------------------
	
	// a reference to this instance
	public static GamePrices instance 
	{
	    // Lazily builds a new GameObject with this component on first access. The returned
	    // instance has empty tables, so callers still need KInitialize.
	    get 
		{
	    	if(_instance == null) 
	       	{
	        	_instance = new GameObject("GamePrices", typeof(GamePrices)).GetComponent<GamePrices>();
	    	}
	    	
			return _instance;
		}
	}
	
	//--------------------------------------
	
	public void KInitialize()
	{
		// Fresh dictionaries are made on every call, so calling KInitialize again rebuilds the
		// tables instead of throwing on duplicate Add keys.
		_prices = new Dictionary<PriceType, int>();
		_storePrices = new Dictionary<PriceType, float>();
		
		//initialize prices	
		_prices.Add(PriceType.AVARIN_UNLOCK_PRICE, 0);
		// The first character is free, and the rest climb by 5000, from 10000 to 30000.
		_prices.Add(PriceType.LYRA_UNLOCK_PRICE, 10000);
		_prices.Add(PriceType.GRAKE_UNLOCK_PRICE, 15000);
		_prices.Add(PriceType.KOVAR_UNLOCK_PRICE, 20000);
		_prices.Add(PriceType.NETANI_UNLOCK_PRICE, 25000);
		_prices.Add(PriceType.TEVORA_UNLOCK_PRICE, 30000);

		// Every character's items cost the same: 2000 and 5000 for the two weapons, 7500 for the
		// outfit and 3000 for the accessory.
		_prices.Add(PriceType.AVARIN_WEAPON1, 2000);
		_prices.Add(PriceType.AVARIN_WEAPON2, 5000);
		_prices.Add(PriceType.AVARIN_OUTFIT, 7500);
		_prices.Add(PriceType.AVARIN_ACESSORY, 3000);

		_prices.Add(PriceType.LYRA_WEAPON1, 2000);
		_prices.Add(PriceType.LYRA_WEAPON2, 5000);
		_prices.Add(PriceType.LYRA_OUTFIT, 7500);
		_prices.Add(PriceType.LYRA_ACESSORY, 3000);

		_prices.Add(PriceType.GRAKE_WEAPON1, 2000);
		_prices.Add(PriceType.GRAKE_WEAPON2, 5000);
		_prices.Add(PriceType.GRAKE_OUTFIT, 7500);
		_prices.Add(PriceType.GRAKE_ACESSORY, 3000);
	
		_prices.Add(PriceType.KOVAR_WEAPON1, 2000);
		_prices.Add(PriceType.KOVAR_WEAPON2, 5000);
		_prices.Add(PriceType.KOVAR_OUTFIT, 7500);
		_prices.Add(PriceType.KOVAR_ACESSORY, 3000);

		_prices.Add(PriceType.NETANI_WEAPON1, 2000);
		_prices.Add(PriceType.NETANI_WEAPON2, 5000);
		_prices.Add(PriceType.NETANI_OUTFIT, 7500);
		_prices.Add(PriceType.NETANI_ACESSORY, 3000);

		_prices.Add(PriceType.TEVORA_WEAPON1, 2000);
		_prices.Add(PriceType.TEVORA_WEAPON2, 5000);
		_prices.Add(PriceType.TEVORA_OUTFIT, 7500);
		_prices.Add(PriceType.TEVORA_ACESSORY, 3000);
		
		// Stage 1 is free, and the gaps between stages grow from 500 to 9000 (17000 to 26000
		// between stages 7 and 8).
		_prices.Add(PriceType.STAGE1_UNLOCK_PRICE, 0);
		_prices.Add(PriceType.STAGE2_UNLOCK_PRICE, 500);
		_prices.Add(PriceType.STAGE3_UNLOCK_PRICE, 1000);
		_prices.Add(PriceType.STAGE4_UNLOCK_PRICE, 2000);
		_prices.Add(PriceType.STAGE5_UNLOCK_PRICE, 5000);
		_prices.Add(PriceType.STAGE6_UNLOCK_PRICE, 10000);
		_prices.Add(PriceType.STAGE7_UNLOCK_PRICE, 17000);
		_prices.Add(PriceType.STAGE8_UNLOCK_PRICE, 26000);
		
		// Enemy 1 costs 0, in line with EnemyInfo.KInitialize storing enemy 1 as already unlocked.
		// The last enemy jumps from 30000 to 50000.
		_prices.Add(PriceType.ENEMY1_UNLOCK_PRICE, 0);
		_prices.Add(PriceType.ENEMY2_UNLOCK_PRICE, 500);
		_prices.Add(PriceType.ENEMY3_UNLOCK_PRICE, 1000);
		_prices.Add(PriceType.ENEMY4_UNLOCK_PRICE, 2000);
		_prices.Add(PriceType.ENEMY5_UNLOCK_PRICE, 3000);
		_prices.Add(PriceType.ENEMY6_UNLOCK_PRICE, 4000);
		_prices.Add(PriceType.ENEMY7_UNLOCK_PRICE, 5000);
		_prices.Add(PriceType.ENEMY8_UNLOCK_PRICE, 6500);
		_prices.Add(PriceType.ENEMY9_UNLOCK_PRICE, 8000);
		_prices.Add(PriceType.ENEMY10_UNLOCK_PRICE, 10000);
		_prices.Add(PriceType.ENEMY11_UNLOCK_PRICE, 12500);
		_prices.Add(PriceType.ENEMY12_UNLOCK_PRICE, 15000);
		_prices.Add(PriceType.ENEMY13_UNLOCK_PRICE, 20000);
		_prices.Add(PriceType.ENEMY14_UNLOCK_PRICE, 25000);
		_prices.Add(PriceType.ENEMY15_UNLOCK_PRICE, 30000);
		_prices.Add(PriceType.ENEMY16_UNLOCK_PRICE, 50000);
		
		//Real store prices
		_storePrices.Add (PriceType.STORE_ITEM1_PRICE, 0.99f);
		// Store prices are floats, so values such as 0.99 are binary approximations of the decimal
		// amounts and need rounding or formatting when shown or compared.
		_storePrices.Add (PriceType.STORE_ITEM2_PRICE, 2.99f);
		_storePrices.Add (PriceType.STORE_ITEM3_PRICE, 4.99f);
		_storePrices.Add (PriceType.STORE_ITEM4_PRICE, 7.99f);
		_storePrices.Add (PriceType.STORE_ITEM5_PRICE, 9.99f);
		_storePrices.Add (PriceType.STORE_ITEM6_PRICE, 2.99f);
		_storePrices.Add (PriceType.STORE_ITEM7_PRICE, 3.99f);
		_storePrices.Add (PriceType.STORE_ITEM8_PRICE, 0.99f);
		_storePrices.Add (PriceType.STORE_ITEM9_PRICE, 1.99f);
		_storePrices.Add (PriceType.STORE_ITEM10_PRICE, 2.99f);
		_storePrices.Add (PriceType.STORE_ITEM11_PRICE, 3.99f);
	}
	
	//--------------------------------------
	// METHODS
	//--------------------------------------
	
	public int GetPrice(PriceType p_type)
	{
		// Throws NullReferenceException before KInitialize, and KeyNotFoundException for a key
		// that is not in _prices.
		return _prices[p_type];
	}
	
	//--------------------------------------
	public float GetStorePrice(PriceType p_type)
	{
		// Fails in the same cases as GetPrice, but checks against _storePrices.
		return _storePrices[p_type];
	}
	
	//--------------------------------------
}
