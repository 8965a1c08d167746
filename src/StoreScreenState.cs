/*
 * Menu state for the store screen that owns its three managers and fixes the order in which they
 * are called. KInitialize wires the events: a selected item updates the GUI highlight, the labels
 * and the unlock manager's selected index, and a purchase refreshes the currency labels. On
 * enable, the screen manager must run first, because it instantiates the prefab whose references
 * the other two managers receive.
 */
using UnityEngine;

public class StoreScreenState : KState<MenusSceneManager.State>
{
	public StoreScreenManager storeScreenManager;
	public StoreScreenGUIManager storeGUIManager;
	public StoreScreenUnlockManager storeUnlockManager;
	/// <summary>
	/// Static so the state being left can set the entry transition before this state enables;
	/// StoreScreenManager.KOnEnable reads it.
	/// </summary>
	public static int transitionType = 0;
	
	public override void KInitialize ()
	{
		base.KInitialize ();
		this.storeScreenManager.onStoreItemSelected += delegate (StoreScreenManager p_manager, int p_index, string p_name)
		{
			this.storeGUIManager.SetTweens (p_index);
			this.storeGUIManager.SetItemLabels (p_name, p_index);
			this.storeUnlockManager.selectedItemIndex = p_index;
		};
		this.storeScreenManager.KInitialize ();
		this.storeUnlockManager.onItemBuy += delegate (StoreScreenUnlockManager p_unlockManager, int p_index)
		{
			this.storeGUIManager.UpdateCoinsLabel ();
		};
		this.storeUnlockManager.KInitialize ();
		this.storeGUIManager.KInitialize ();
	}
	
	public override void KOnEnable ()
	{
		base.KOnEnable ();
		this.storeScreenManager.KOnEnable ();
		this.storeGUIManager.SetReferences (storeScreenManager.references);
		this.storeGUIManager.KOnEnable (storeScreenManager.references);
		this.storeUnlockManager.SetReferences (storeScreenManager.references);
		this.storeUnlockManager.KOnEnable ();

		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.MENU);
		// Closes the progress dialog once the screen has been built.
		EtceteraAndroid.hideProgressDialog ();
	}
	
	public override void KOnDisable ()
	{
		base.KOnDisable ();
		this.storeScreenManager.KOnDisable ();
		this.storeGUIManager.KOnDisable ();
		this.storeUnlockManager.KOnDisable ();
	}
	
	public override void KUpdate ()
	{
		base.KUpdate ();
		
		// Only the screen manager needs per-frame work, to snap the carousel after a swipe.
		this.storeScreenManager.KUpdate ();
	}
}
