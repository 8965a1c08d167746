/*
 * Game-scene state for a won match. It forwards initialize, enable and disable to the
 * WonMatchManager after the base handling, while update and GUI only call the base.
 */
using UnityEngine;

public class WonMatchState : KState<GameSceneManager.State>
{
	public WonMatchManager wonManager;

	public override void KInitialize ()
	{
		base.KInitialize ();
		
		wonManager.KInitialize();
	}

	public override void KOnEnable ()
	{
		base.KOnEnable();
		
		wonManager.KOnEnable();
	}
	
	public override void KUpdate ()
	{
		base.KUpdate ();
	}

	public override void KOnDisable ()
	{
		base.KOnDisable ();
		
		wonManager.KOnDisable();
	}
	
	public override void KOnGUI ()
	{
		base.KOnGUI ();
	}

}
