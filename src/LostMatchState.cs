/*
 * Connects the lost-match game state to LostMatchManager. Each lifecycle call runs the base state
 * logic first, then forwards initialize, enable and disable to the manager.
 */
using UnityEngine;

public class LostMatchState : KState<GameSceneManager.State>{
	
	// Variáveis Públicas
	public LostMatchManager lostManager;

	//---------------------------------------------------------------------
	public override void KInitialize()
	{
		base.KInitialize();
		this.lostManager.KInitialize();
	}
	
	public override void KOnEnable()
	{
		base.KOnEnable();
		this.lostManager.KOnEnable();
	}
	
	public override void KOnDisable()
	{
		base.KOnDisable();
		this.lostManager.KOnDisable();
	}
	
	public override void KUpdate()
	{
		base.KUpdate();
	}

	public override void KOnGUI()
	{
		base.KOnGUI();
	}
}
